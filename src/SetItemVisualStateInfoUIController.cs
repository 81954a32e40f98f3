/*
 * Editor panel for a task command that sets a map item's visual state. Start fills the area,
 * visual state and command type dropdowns, and choosing a real area fills the item dropdown with
 * that area's items. GetCommandData turns the chosen area and item names into ids and adds the
 * state and command type names plus one free-form parameter pair. SetCommandData parses the stored
 * ids and reselects each dropdown, areas before items.
 */
using System.Collections.Generic;
using System;
using com.calnero.puzzlecafe;
using UnityEngine;
using UnityEngine.UI;
using Zenject;

public class SetItemVisualStateInfoUIController : MonoBehaviour, ITaskCommandInfoUIController
{
    [Inject] private ItemDataManager itemDataManager;
    [Inject] private AreaDataManager areaDataManager;
    [Inject] private AreaLoader areaLoader;

    public Dropdown areaId;
    public Dropdown itemId;
    public Dropdown visualCommandType;
    public Dropdown mapItemVisualState;
    public InputField paramName;
    public InputField paramValue;

    void Start()
    {
        FillAreaDropdown();
        FillMapItemVisualStateDropdown();
        FillVisualCommandTypeDropdown();

        // Listeners are attached after the fills, so filling in Start runs no handler.
        areaId.onValueChanged.AddListener(OnAreaChanged);
        itemId.onValueChanged.AddListener(OnItemChanged);
        mapItemVisualState.onValueChanged.AddListener(OnVisualStateChanged);
        visualCommandType.onValueChanged.AddListener(OnVisualCommandTypeChanged);
    }

    private void OnVisualCommandTypeChanged(int index)
    {
    }

    private void OnVisualStateChanged(int index)
    {
    }

    private void OnItemChanged(int index)
    {
    }

    private void OnAreaChanged(int areaIndex)
    {
        // Index 0 is the "None" entry added first in FillAreaDropdown, so only a real area fills
        // the item list, and "None" empties it.
        if (areaIndex > 0)
        {
            FillItemDropdown();
        }
        else
        {
            itemId.ClearOptions();
        }
    }

    void FillVisualCommandTypeDropdown()
    {
        visualCommandType.ClearOptions();
        var options = new List<Dropdown.OptionData>();

        // Options are the enum's names, stored and matched back as text rather than as numbers.
        string[] commandTypeNames = Enum.GetNames(typeof(VisualCommandTypes));

        foreach (string name in commandTypeNames)
        {
            options.Add(new Dropdown.OptionData()
            {
                text = name
            });
        }
        visualCommandType.AddOptions(options);
    }

    void FillMapItemVisualStateDropdown()
    {
        mapItemVisualState.ClearOptions();
        var options = new List<Dropdown.OptionData>();

        string[] visualStateNames = Enum.GetNames(typeof(MapItemVisualStates));

        foreach (string name in visualStateNames)
        {
            options.Add(new Dropdown.OptionData()
            {
                text = name
            });
        }
        mapItemVisualState.AddOptions(options);
    }

    void FillItemDropdown()
    {
        itemId.ClearOptions();
        var options = new List<Dropdown.OptionData>();

        // The leading "None" entry puts every real item at index 1 or higher.
        options.Add(new Dropdown.OptionData() { text = "None" });

        // The area is found again from the selected option's template name, the same lookup
        // GetCommandData uses.
        int areaId = areaDataManager.GetAreaByTemplateName(this.areaId.options[this.areaId.value].text).id;
        List<ItemData> itemList = itemDataManager.GetItemListByAreaId(areaId);
        foreach (ItemData itemData in itemList)
        {
            options.Add(new Dropdown.OptionData()
            {
                text = itemData.templateName
            });
        }
        itemId.AddOptions(options);
    }

    void FillAreaDropdown()
    {
        areaId.ClearOptions();
        var options = new List<Dropdown.OptionData>();

        options.Add(new Dropdown.OptionData() { text = "None" });

        List<AreaData> areaList = areaDataManager.GetAreaList();
        foreach (AreaData areaData in areaList)
        {
            options.Add(new Dropdown.OptionData()
            {
                text = areaData.templateName
            });
        }
        areaId.AddOptions(options);
    }

    public TaskCommandData GetCommandData()
    {
        TaskCommandData taskCommandData = new TaskCommandData();

        taskCommandData.commandType = typeof(SetItemVisualState);
        int areaId = areaDataManager.GetAreaByTemplateName(this.areaId.options[this.areaId.value].text).id;
        taskCommandData.AddParam(SetItemVisualState.Params.AreaId.ToString(), areaId.ToString());
        // The item's template name is resolved to an id together with the chosen area's id.
        taskCommandData.AddParam(SetItemVisualState.Params.ItemId.ToString(), itemDataManager.GetItemByTemplateName(itemId.options[itemId.value].text, areaId).id.ToString());
        taskCommandData.AddParam(SetItemVisualState.Params.MapItemVisualState.ToString(), mapItemVisualState.options[mapItemVisualState.value].text);
        taskCommandData.AddParam(SetItemVisualState.Params.VisualCommandType.ToString(), visualCommandType.options[visualCommandType.value].text);
        // The free-form pair is added under whatever name the field holds; SetCommandData restores
        // it only when that name is "index".
        taskCommandData.AddParam(paramName.text, paramValue.text);

        return taskCommandData;
    }

    public void SetCommandData(TaskCommandData commandData)
    {
        // int.Parse throws FormatException if a stored id is not a whole number.
        AreaData areaData = areaDataManager.GetAreaById(int.Parse(commandData.GetParam(SetItemVisualState.Params.AreaId.ToString())));
        ItemData itemData = itemDataManager.GetItemById(int.Parse(commandData.GetParam(SetItemVisualState.Params.ItemId.ToString())));
        string visualState = commandData.GetParam(SetItemVisualState.Params.MapItemVisualState.ToString());
        string commandType = commandData.GetParam(SetItemVisualState.Params.VisualCommandType.ToString());

        // Order matters: the area has to be selected and OnAreaChanged run before the item index
        // is looked up, because the item options exist only after FillItemDropdown.
        FillAreaDropdown();
        areaId.value = CutsceneEditorUIHelper.GetDropdownIndex(areaId, areaData.templateName);
        // Called directly because setting value raises onValueChanged only when the index actually
        // changes, so an unchanged area would otherwise leave the item list unfilled.
        OnAreaChanged(areaId.value);
        itemId.value = CutsceneEditorUIHelper.GetDropdownIndex(itemId, itemData.templateName);
        FillMapItemVisualStateDropdown();
        mapItemVisualState.value = CutsceneEditorUIHelper.GetDropdownIndex(mapItemVisualState, visualState);
        FillVisualCommandTypeDropdown();
        visualCommandType.value = CutsceneEditorUIHelper.GetDropdownIndex(visualCommandType, commandType);

        if (commandData.HasParam("index"))
        {
            paramName.text = "index";
            paramValue.text = commandData.GetParam("index");
        }
    }

    public GameObject GetGameObject()
    {
        return gameObject;
    }
}
