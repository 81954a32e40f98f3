/*
 * Shows an item as a series of repair stages, each a MapItemRepairComponent child. At most one
 * stage is tracked as active through activeRepairIndex, which is -1 while none is. Only the active
 * stage's visuals are in this controller's interaction register, and press, hold and locator
 * queries read that stage alone. ExecuteCommand maps SetRepairIndex to showing one stage and
 * hiding the rest, and CompleteRepair to hiding every stage.
 */
using RSG;
using UnityEngine;
using FluxCore;
using PuzzleCafe;
using System.Collections.Generic;
using com.calnero.sounds;

public class MapItemRepairController : MonoBehaviour, IItemVisualController {
    MapItemVisualController mainController;
    private InteractionItemRegister itemInteractionRegister;
    private List<MapItemRepairComponent> repairStateList = new List<MapItemRepairComponent>();
    private int activeRepairIndex = -1;

    private void Awake()
    {
        mainController = GetComponentInParent<MapItemVisualController>();
        InitVisuals();
        InitInteraction();
    }

    public void InitVisuals()
    {
        MapItemRepairComponent[] repairStateArray = gameObject.GetComponentsInChildren<MapItemRepairComponent>(true);
        if (repairStateArray != null && repairStateArray.Length > 0)
        {
            repairStateList.AddRange(repairStateArray);
            foreach (MapItemRepairComponent repairState in repairStateArray)
            {
                // Stages that start inactive have not run Awake yet, so their visuals are
                // collected here before this controller reads them.
                repairState.InitVisuals();
            }

            // Only stage 0 is checked; if it is inactive at start, the index stays -1 even when a
            // later stage is active.
            if (repairStateList[0].gameObject.activeInHierarchy)
            {
                activeRepairIndex = 0;
            }
        }
    }

    public void InitInteraction() {
        itemInteractionRegister = new InteractionItemRegister();
        itemInteractionRegister.mainController = mainController;
        ItemInteractionManager.Instance.Register(itemInteractionRegister);
        itemInteractionRegister.OnPressed += OnPressed;
        itemInteractionRegister.OnHoldEnd += OnHoldEnd;

        // With no active stage, nothing is registered until the first SetRepairState.
        if (activeRepairIndex >= 0)
        {                 
            itemInteractionRegister.AddItems(repairStateList[activeRepairIndex].GetVisualList());
        }
    }

    void OnPressed(IItemVisualBase item) {
        if (!ItemInteractionVisualHelper.IsInteractable(mainController.ItemTemplateName))
            return;

        ItemInteractionVisualHelper.OnPress(item);
        SoundManager.Instance.PlaySound("9");
    }

    void OnHoldEnd(IItemVisualBase item) {
        if (item == null)
        {
            return;
        }

        if (!ItemInteractionVisualHelper.IsInteractable(mainController.ItemTemplateName))
            return;

        // Assumes a stage is active, because activeRepairIndex is used directly as a list index.
        foreach (IItemVisualBase other in repairStateList[activeRepairIndex].GetVisualList())
        {
            ItemInteractionVisualHelper.OnPress(other);
        }
    }

    public IPromise ExecuteCommand(SetItemVisualState command)
    {
        if (command.data.commandType == VisualCommandTypes.SetRepairIndex)
        {
            string indexStr;
            // A missing or empty index leaves everything as it is and resolves; a non-numeric one
            // makes int.Parse throw a FormatException. For example, index "2" calls
            // SetRepairState(2, ...).
            command.data.parameters.TryGetValue("index", out indexStr);
            if (!string.IsNullOrEmpty(indexStr))
            {
                return SetRepairState(int.Parse(indexStr), command.executeInstantly);
            }
        }
        else if (command.data.commandType == VisualCommandTypes.CompleteRepair)
        {
            return CompleteRepairState(command.executeInstantly);
        }

        return Promise.Resolved();
    }

    public IPromise SetRepairState(int repairIndex, bool instant)
    {
        if (!ItemInteractionVisualHelper.IsAnimatable(mainController.ItemTemplateName)) {
            instant = true;
        }

        var promises = new List<IPromise>();
        for (var i = 0; i < repairStateList.Count; i++)
        {
            if (i == repairIndex)
            {
                // With three stages and repairIndex 1, stage 1 is shown and stages 0 and 2 are
                // hidden.
                promises.Add(repairStateList[i].SetVisualState(MapItemVisualStates.Visible, instant));
            }
            else
            {
                promises.Add(repairStateList[i].SetVisualState(MapItemVisualStates.Invisible, instant));
            }
        }

        // The register is swapped only on a real change, so the same visuals are not added twice;
        // repairIndex must then be a valid list index.
        if (activeRepairIndex != repairIndex) {
            if (activeRepairIndex >= 0)
            {
                itemInteractionRegister.RemoveItems(repairStateList[activeRepairIndex].GetVisualList());
            }
            itemInteractionRegister.AddItems(repairStateList[repairIndex].GetVisualList());
        }

        activeRepairIndex = repairIndex;

        return Promise.All(promises);
    }

    public IPromise CompleteRepairState(bool instant)
    {
        // Hides every stage but leaves activeRepairIndex and the registered visuals unchanged.
        return SetVisualState(MapItemVisualStates.Invisible, instant);
    }

    public IPromise SetVisualState(MapItemVisualStates visualState, bool instant)
    {
        if (!ItemInteractionVisualHelper.IsAnimatable(mainController.ItemTemplateName)) {
            // Non-animatable templates are always switched instantly.
            instant = true;
        }

        if (repairStateList != null)
        {
            var promises = new List<IPromise>();
            for (var i = 0; i < repairStateList.Count; i++)
            {
                promises.Add(repairStateList[i].SetVisualState(visualState, instant));
            }

            return Promise.All(promises);
        }

        return Promise.Resolved();
    }

    public List<MapLocatorGroupComponent> GetLocators()
    {
        var activeLocatorList = new List<MapLocatorGroupComponent>();
        // Visibility is not checked here, only that some stage is active.
        if(activeRepairIndex > -1)
        {
            MapLocatorGroupComponent locatorGroup = null;
            foreach(IItemVisualBase itemVisual in repairStateList[activeRepairIndex].GetVisualList())
            {
                locatorGroup = itemVisual.GetMapLocatorGroup();
                if(locatorGroup != null && locatorGroup.IsActive())
                {
                    activeLocatorList.Add(itemVisual.GetMapLocatorGroup());
                }
            }
        }

        return activeLocatorList;
    }
}
