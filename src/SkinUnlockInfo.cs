/*
 * Keeps each item's skin state, keyed by the item id as a string. unlockInfo lists the unlocked
 * skin indices of each item, and selectionInfo holds the chosen one. An item counts as skinned
 * once any of its skins is unlocked, and a skin can be selected only after it has been unlocked.
 * The static copy helpers build new dictionaries and lists, so a copy can change without touching
 * its source.
 */
using System;
using System.Collections.Generic;

public class SkinUnlockInfo
{
    public Dictionary<string, List<int>> unlockInfo = new Dictionary<string, List<int>>();
    public Dictionary<string, int> selectionInfo = new Dictionary<string, int>();
    
    public bool IsSkinUnlocked(int itemId, int skinIndex)
    {
        if ((unlockInfo.ContainsKey(itemId.ToString()) && unlockInfo[itemId.ToString()].Contains(skinIndex)))
        {
            return true;
        }

        return false;
    }

    public bool IsItemSkinned(int itemId)
    {
        return unlockInfo.ContainsKey(itemId.ToString());
    }

    public void UnlockSkin(int itemId, int skinIndex)
    {
        // Never adds a duplicate index. The first unlock for an item creates its list.
        if (!IsSkinUnlocked(itemId, skinIndex))
        {
            if (unlockInfo.ContainsKey(itemId.ToString()))
            {
                unlockInfo[itemId.ToString()].Add(skinIndex);
            }
            else
            {
                unlockInfo[itemId.ToString()] = new List<int>(){skinIndex};
            }
        }
    }

    public void SetSkinSelected(int itemId, int skinIndex)
    {
        // Selecting a locked skin is ignored without any signal.
        if (IsSkinUnlocked(itemId, skinIndex))
        {
            selectionInfo[itemId.ToString()] = skinIndex;
        }
    }

    public int GetSkinSelected(int itemId)
    {
        if (selectionInfo.ContainsKey(itemId.ToString()))
        {
            return selectionInfo[itemId.ToString()];
        }

        // -1 means no skin has been selected for this item.
        return -1;
    }

    public static Dictionary<string, int> CreateCopyOfSelectionInfo(Dictionary<string, int> data)
    {
        if (data != null)
        {
            var copy = new Dictionary<string, int>();
            foreach (var entry in data)
            {
                copy.Add(entry.Key, entry.Value);
            }
            return copy;
        }

        // A null input returns null.
        return data;
    }

    public static Dictionary<string, List<int>> CreateCopyOfUnlockInfo(Dictionary<string, List<int>> data)
    {
        if (data != null)
        {
            var copy = new Dictionary<string, List<int>>();
            foreach (var entry in data)
            {
                // A new list per entry, so adding to a copied item's list leaves the source alone.
                var newList = new List<int>();
                foreach (var skinIndex in entry.Value)
                {
                    newList.Add(skinIndex);
                }
                copy.Add(entry.Key, newList);
            }
            return copy;
        }

        return data;   
    }
}
