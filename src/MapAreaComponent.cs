/*
 * Indexes the MapItemBase components under this area by their GameObject names and serves lookups
 * from that index. An editor context-menu action logs the sprite paths used by the area's visuals.
 * The index is filled once in Awake and is public, so other code may read or change it afterwards.
 */
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

public class MapAreaComponent : MonoBehaviour
{
    public Dictionary<string, MapItemBase> mapItemDict = new Dictionary<string, MapItemBase>();

    private void Awake()
    {
        // Passing false skips inactive objects, so items whose GameObject is inactive at Awake are
        // never indexed; the area's own GameObject is searched too.
        MapItemBase[] mapItemArray = gameObject.GetComponentsInChildren<MapItemBase>(false);
        IndexItems(mapItemArray);
    }

    private void IndexItems(MapItemBase[] mapItems)
    {
        if (mapItems == null)
            return;

        for (int i = 0; i < mapItems.Length; i++)
        {
            // When items share a name, each one overwrites the previous entry, so the last one
            // found wins.
            mapItemDict[mapItems[i].gameObject.name] = mapItems[i];
        }
    }

    public MapItemBase GetMapItem(string name)
    {
        if (mapItemDict != null && mapItemDict.ContainsKey(name))
        {
            return mapItemDict[name];
        }

        return null;
    }

    public bool HasItem(string itemName)
    {
        return mapItemDict.ContainsKey(itemName);
    }

    public List<MapItemBase> GetItemList()
    {
        List<MapItemBase> returnList = new List<MapItemBase>();
        foreach (KeyValuePair<string, MapItemBase> entry in mapItemDict)
        {
            returnList.Add(entry.Value);
        }

        return returnList;
    }

    public MapItemBase GetItem(string name)
    {
        foreach (KeyValuePair<string, MapItemBase> entry in mapItemDict)
        {
            // Gives the same result as GetMapItem by scanning every entry; a null name matches no
            // key and returns null.
            if (entry.Key == name)
            {
                return entry.Value;
            }
        }
        return null;
    }

    [ContextMenu("List Atlas Paths")]
    private void ListAtlasPathsEditor()
    {
        SpriteItemVisual[] spriteItemVisuals = gameObject.GetComponentsInChildren<SpriteItemVisual>(true);
        NonItemSpriteVisual[] nonItemSpriteVisuals = gameObject.GetComponentsInChildren<NonItemSpriteVisual>(true);

        List<string> spritePath = new List<string>();

        spriteItemVisuals.ToList().ForEach(v => spritePath.AddRange(v.spritePaths));
        nonItemSpriteVisuals.ToList().ForEach(v => spritePath.AddRange(v.spritePaths));

        Debug.Log(string.Join("\n", spritePath.ToArray()));
    }
}
