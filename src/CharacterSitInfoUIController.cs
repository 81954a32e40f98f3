/*
 * Editor panel for a CharacterSit command that chooses a character, an area, an item in that area
 * and an instant flag. Area and item data come from managers injected by Zenject, and both the
 * area and item dropdowns start with a "None" option at index 0. Choosing an area refills the item
 * dropdown with that area's items. The command stores the item's numeric id rather than its name,
 * so SetCommandData works back from the id to the item and its area before selecting both.
 */
using System.Collections.Generic;
using com.calnero.puzzlecafe;
using UnityEngine;
using UnityEngine.UI;
using Zenject;

public class CharacterSitInfoUIController : MonoBehaviour, ICutsceneCommandInfoUIController
{
    /// <summary>
    /// Filled by Zenject; Start reads areaDataManager, so injection has to happen before Start
    /// runs.
    /// </summary>
    [Inject]
    private ItemDataManager itemDataManager;
    [Inject]
    private AreaDataManager areaDataManager;
    [Inject]
    private AreaLoader areaLoader;

    public Dropdown characterDropdown;
    public Dropdown areaId;
    public Dropdown itemId;
    public Toggle instant;

    private void Start()
    {
        FillCharacterDropdown();
        FillAreaDropdown();

        //add listeners
        areaId.onValueChanged.AddListener(OnAreaChanged);
    }

    private void OnAreaChanged(int areaIndex)
    {
        // Index 0 is the "None" entry, which has no items to list.
        if (areaIndex > 0)
            FillItemDropdown();
        else
            itemId.ClearOptions();
    }

    private void FillAreaDropdown()
    {
        areaId.ClearOptions();

        var optionList = new List<Dropdown.OptionData>();
        optionList.Add(new Dropdown.OptionData() {text = "None"});

        var areaList = areaDataManager.GetAreaList();
        foreach (var areaInfo in areaList)
        {
            optionList.Add(new Dropdown.OptionData() {text = areaInfo.templateName});
        }

        areaId.AddOptions(optionList);
    }

    private void FillItemDropdown()
    {
        itemId.ClearOptions();

        var optionList = new List<Dropdown.OptionData>();
        optionList.Add(new Dropdown.OptionData() { text = "None" });

        // The area is looked up by the selected template name, and its id then selects the item
        // list.
        var areaData = areaDataManager.GetAreaByTemplateName(areaId.options[areaId.value].text);
        var itemList = itemDataManager.GetItemListByAreaId(areaData.id);
        foreach (var itemInfo in itemList)
        {
            optionList.Add(new Dropdown.OptionData() { text = itemInfo.templateName });
        }

        itemId.AddOptions(optionList);
    }

    public void FillCharacterDropdown()
    {
        var characterList = CSECharacterHelper.GetCharacterList();

        characterDropdown.ClearOptions();

        var optionList = new List<Dropdown.OptionData>();
        foreach (var character in characterList)
        {
            optionList.Add(new Dropdown.OptionData() { text = character });
        }

        characterDropdown.AddOptions(optionList);
    }

    public CutsceneCommandData GetCommandData()
    {
        var commandData = new CutsceneCommandData();
        commandData.commandType = typeof(CharacterSit);

        var character = characterDropdown.options[characterDropdown.value].text;
        commandData.AddParam(CharacterSit.Params.CharacterName.ToString(), character);

        var areaTemplateName = areaId.options[areaId.value].text;
        var areaData = areaDataManager.GetAreaByTemplateName(areaTemplateName);

        var itemTemplateName = itemId.options[itemId.value].text;
        // The item template name is resolved within the chosen area's id.
        var itemData = itemDataManager.GetItemByTemplateName(itemTemplateName, areaData.id);

        commandData.AddParam(CharacterSit.Params.ItemId.ToString(), itemData.id.ToString());
        // bool.ToString writes "True" or "False".
        commandData.AddParam(CharacterSit.Params.Instant.ToString(), instant.isOn.ToString());

        return commandData;
    }

    public void SetCommandData(CutsceneCommandData commandData)
    {
        var character = commandData.GetParam(CharacterSit.Params.CharacterName.ToString());
        FillCharacterDropdown();
        characterDropdown.value = CutsceneEditorUIHelper.GetDropdownIndex(characterDropdown, character);

        instant.isOn = commandData.GetParamOrFalse(CharacterSit.Params.Instant.ToString());

        // int.Parse throws on empty or non-numeric ItemId text.
        var itemIdValue = int.Parse(commandData.GetParam(CharacterSit.Params.ItemId.ToString()));
        var itemData = itemDataManager.GetItemById(itemIdValue);
        var areaData = areaDataManager.GetAreaById(itemData.areaId);

        FillAreaDropdown();
        areaId.value = CutsceneEditorUIHelper.GetDropdownIndex(areaId, areaData.templateName);
        // Called directly so the item list for the selected area is filled before the item index
        // is looked up; setting value alone notifies only on a change, and only after Start.
        OnAreaChanged(areaId.value);
        itemId.value = CutsceneEditorUIHelper.GetDropdownIndex(itemId, itemData.templateName);
        
    }

    public GameObject GetGameObject()
    {
        return gameObject;
    }
}
