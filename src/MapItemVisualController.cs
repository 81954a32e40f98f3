/*
 * Holds an item's data and routes visual commands to whichever of its skin, repair and base child
 * controllers exist. It supplies the template name that the interaction helpers check. Locator
 * groups come from the first present controller, in the order base, skin, repair. It can also
 * place a timed-quest indicator on the world canvas above the item's collider bounds.
 */
using RSG;
using System.Collections.Generic;
using UnityEngine;
using com.calnero.core.objective;
using GameEventManager;

public class MapItemVisualController : MonoBehaviour
{
    public MapItemSkinController skinController;
    public MapItemRepairController repairController;
    public MapItemBaseVisualController baseVisualController;

    private ItemData _itemData;

    private int _itemId;

    public string ItemTemplateName
    {
        // Before SetItemData is called, the parent object's name serves as the template name.
        get { return _itemData != null ? _itemData.templateName : transform.parent.gameObject.name; }
    }

    public ItemData GetItemData()
    {
        return _itemData;
    }

    public void SetItemData(ItemData itemData)
    {
        _itemData = itemData;
    }

    void Awake()
    {
        // Inactive children count; each field stays null when no such child exists.
        skinController = gameObject.GetComponentInChildren<MapItemSkinController>(true);
        repairController = gameObject.GetComponentInChildren<MapItemRepairController>(true);
        baseVisualController = gameObject.GetComponentInChildren<MapItemBaseVisualController>(true);
    }

    public bool IsSkinnedItem()
    {
        // True only after a skin index has been set on the skin controller.
        if (skinController != null)
            return skinController.ActiveSkinIndex >= 0;

        return false;
    }

    [ContextMenu("GetActiveLocatorGroups")]
    public List<MapLocatorGroupComponent> GetActiveLocatorGroups()
    {
        // The first controller present wins, even if its list is empty.
        if (baseVisualController != null) return baseVisualController.GetLocators();

        if (skinController != null) return skinController.GetLocators();

        if (repairController != null) return repairController.GetLocators();

        return new List<MapLocatorGroupComponent>();
    }

    public MapLocatorGroupComponent GetLastActiveGroupComponent(IItemVisualBase itemBase)
    {
        // Returns null when no active group belongs to itemBase.
        return GetActiveLocatorGroups().Find(c => c.ItemVisual == itemBase);
    }

    public IPromise ExecuteVisualCommand(SetItemVisualState command, Dictionary<string, string> parameters)
    {
        IPromise promise = null;

        // The object is activated only for Visible states.
        if (command.data.visualState != MapItemVisualStates.Invisible &&
            command.data.visualState == MapItemVisualStates.Visible)
            gameObject.SetActive(true);

        if (SetItemVisualState.IsRepairCommand(command.data.commandType))
        {
            // Switching to a repair index or a skin hides the base visual non-instantly.
            if (command.data.commandType == VisualCommandTypes.SetRepairIndex && baseVisualController)
                baseVisualController.SetVisualState(MapItemVisualStates.Invisible, false);

            if (repairController)
                promise = repairController.ExecuteCommand(command);
        }

        // If a command type matches more than one category, the later controller's promise
        // replaces the earlier one.
        if (SetItemVisualState.IsSkinCommand(command.data.commandType))
        {
            if (command.data.commandType == VisualCommandTypes.SetSkin && baseVisualController)
                baseVisualController.SetVisualState(MapItemVisualStates.Invisible, false);

            if (skinController)
                promise = skinController.ExecuteCommand(command);
        }

        if (SetItemVisualState.IsBaseCommand(command.data.commandType) && baseVisualController)
            promise = baseVisualController.ExecuteCommand(command);

        // Resolves at once when no controller handled the command.
        return promise == null ? Promise.Resolved() : promise;
    }

	private TimedQuestMapIndicator _timedQuestMapIndicator;
	
	[ContextMenu("Show Indicator")]
	public void ShowIndicator(ActiveTask activeTask)
	{
		// Only one indicator per item; later calls do nothing while it exists.
		if (_timedQuestMapIndicator != null)
			return;
		
		 var worldCanvas = GameObject.Find("WorldCanvas");

		 var indicatorPrefab = Resources.Load<TimedQuestMapIndicator>("TimedQuestMapIndicator");
		 
		 //Setup
		 _timedQuestMapIndicator = Instantiate(indicatorPrefab, worldCanvas.transform);
		 
		 
		 _timedQuestMapIndicator.SetTask(activeTask);

		 var bounds = TorrerenGameObjectExtensions.GetMaxBoundsByCollider(this.gameObject);
		 
		 var pos = bounds.center;

		 // Moves to the bottom of the bounds, then up 95% of the height. With a center y of 10 and
		 // y extents of 2, the result is 8 + 3.8 = 11.8.
		 pos.y -= bounds.extents.y;
		 pos.y += bounds.extents.y	* 2 * 0.95f;

		 _timedQuestMapIndicator.transform.position = pos;
	}
}
