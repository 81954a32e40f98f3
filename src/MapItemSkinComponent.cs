/*
 * Holds the visuals found beneath one skin object, including inactive ones. It applies either
 * Appear/Disappear animations or a direct state to all of them, merging the per-visual promises
 * into one.
 */
using System.Collections.Generic;
using UnityEngine;
using RSG;
using PuzzleCafe;
using System.Linq;

public class MapItemSkinComponent : MonoBehaviour
{
    private List<IItemVisualBase> visualList = new List<IItemVisualBase>();

    private void Awake()
    {
        // InitVisuals is public, so an owner can fill the list before this object's Awake runs.
        InitVisuals();
    }

    public void InitVisuals()
    {
        IItemVisualBase[] itemVisualArray = gameObject.GetComponentsInChildren<IItemVisualBase>(true);
        if (itemVisualArray != null && itemVisualArray.Length > 0)
        {
            visualList.AddRange(itemVisualArray);
        }
    }

    public IPromise AppearDisappear(SetItemVisualState command)
    {
        var promises = new List<IPromise>();
        for (var i = 0; i < visualList.Count; i++)
        {
            // Each visual gets its list index; states other than Visible and Invisible add no
            // promise and change nothing.
            if (command.data.visualState == MapItemVisualStates.Visible)
            {
                promises.Add(visualList[i].Appear(i));
            }
            else if (command.data.visualState == MapItemVisualStates.Invisible)
            {
                promises.Add(visualList[i].Disappear(i));
            }
        }

        return Promise.All(promises);
    }

    public IPromise SetVisualState(MapItemVisualStates visualState, bool instant)
    {
        if (visualState == MapItemVisualStates.Visible)
        {
            // Becoming visible activates this object first; hiding leaves it active and only
            // changes the visuals.
            gameObject.SetActive(true);
        }

        var promises = new List<IPromise>();
        for (var i = 0; i < visualList.Count; i++)
        {
            promises.Add(visualList[i].SetVisualState(visualState, instant));
        }

        return Promise.All(promises);
    }

    public List<IItemVisualBase> GetVisualList()
    {
        return visualList;
    }
}
