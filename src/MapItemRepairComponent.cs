using System.Collections.Generic;
using UnityEngine;
using RSG;
using PuzzleCafe;
using System.Linq;

/// <summary>
/// One repair stage; its visuals are collected once, whether InitVisuals or Awake runs first.
/// </summary>
public class MapItemRepairComponent : MonoBehaviour
{
    private InteractionItemRegister itemInteractionRegister;
    private List<IItemVisualBase> visualList = new List<IItemVisualBase>();
    private bool isVisualsInited = false;

    private void Awake()
    {
        if (isVisualsInited)
        {
            return;
        }
        InitVisuals();
    }

    /// <summary>
    /// The controller calls this early on inactive stages, whose Awake has not run; the flag then
    /// keeps Awake, or a second call after Awake, from adding the visuals a second time.
    /// </summary>
    public void InitVisuals()
    {
        if (isVisualsInited)
        {
            return;
        }
        IItemVisualBase[] itemVisualArray = gameObject.GetComponentsInChildren<IItemVisualBase>(true);
        if (itemVisualArray != null && itemVisualArray.Length > 0)
        {
            visualList.AddRange(itemVisualArray);
        }
        isVisualsInited = true;
    }

    public IPromise SetVisualState(MapItemVisualStates visualState, bool instant)
    {
        if (visualState == MapItemVisualStates.Visible)
        {
            // Showing activates the stage object first; hiding only tweens the visuals and leaves
            // the object active.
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
