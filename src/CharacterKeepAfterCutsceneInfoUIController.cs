/*
 * Editor panel for a CharacterKeepAfterCutscene task command. It collects the character, cutscene
 * name, whether the character is kept, and where: a seat item (Sit) picked by area then item, or a
 * locator (Stand) picked through a CSELocatorSelectionController on the same object, plus a Y
 * rotation. GetCommandData turns the controls into string params. SetCommandData refills the
 * dropdowns and selects stored values by their text. The sit and locator sections are shown or
 * hidden by OnKeepTypeChanged, and the whole keep area by the toggle.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using com.calnero.puzzlecafe;
using Zenject;

public class CharacterKeepAfterCutsceneInfoUIController : MonoBehaviour, ITaskCommandInfoUIController
{
    [Inject]
    private ItemDataManager itemDataManager;
    [Inject]
    private AreaDataManager areaDataManager;
    [Inject]
    private AreaLoader areaLoader;

    public InputField cutsceneName;

    public Dropdown characterDropdown;
    public Dropdown keepTypeDropdown;
    public Toggle keepToggle;

    public GameObject sitItemSelectionArea;
    public Dropdown areaId;
    public Dropdown itemId;
    public GameObject keepArea;

    public GameObject locatorSelectionArea;
    private CSELocatorSelectionController locatorSelectionController;

    public InputField rotationY;

    /// <summary>
    /// Set by SetCommandData; when true before Start, Start skips forcing the Sit section visible.
    /// </summary>
    public bool isCommandDataSet;

    void Awake()
    {
        // Fetched in Awake so it is ready for SetCommandData and GetCommandData regardless of
        // Start.
        locatorSelectionController = GetComponent<CSELocatorSelectionController>();
    }

    void Start()
    {
        FillCharacterDropdown();
        FillKeepTypeDropdown();

        if(!isCommandDataSet)
        {
            // Index 0 is Sit from FillKeepTypeDropdown, so the item section shows and the locator
            // section hides.
            OnKeepTypeChanged(0);
        }

        FillAreaDropdown();

        areaId.onValueChanged.AddListener(OnAreaChanged);
        keepTypeDropdown.onValueChanged.AddListener(OnKeepTypeChanged);
        keepToggle.onValueChanged.AddListener(OnKeepToggleChanged);
    }

    void OnAreaChanged(int areaIndex)
    {
        // Index 0 is the "None" area, which clears the item choices instead of looking up an area.
        if(areaIndex > 0)
        {
            FillItemDropdown();
        }
        else
        {
            itemId.ClearOptions();
        }
    }

    void OnKeepTypeChanged(int index)
    {
        // Matches option text against the enum names; text matching neither leaves both sections
        // unchanged.
        if (keepTypeDropdown.options[index].text == CharacterKeepAfterCutscene.KeepType.Sit.ToString())
        {
            sitItemSelectionArea.SetActive(true);
            locatorSelectionArea.SetActive(false);
        }
        else if (keepTypeDropdown.options[index].text == CharacterKeepAfterCutscene.KeepType.Stand.ToString())
        {
            sitItemSelectionArea.SetActive(false);
            locatorSelectionArea.SetActive(true);
        }
    }

    void OnKeepToggleChanged(bool value)
    {
        keepArea.gameObject.SetActive(keepToggle.isOn);
    }

    public void FillCharacterDropdown()
    {
        // No "None" entry here, so index 0 is the first character.
        List<string> characterList = CSECharacterHelper.GetCharacterList();
        characterDropdown.ClearOptions();

        List<Dropdown.OptionData> options = new List<Dropdown.OptionData>();
        foreach (string characterName in characterList)
        {
            options.Add(new Dropdown.OptionData() { text = characterName });
        }
        
        characterDropdown.AddOptions(options);
    }

    private void FillKeepTypeDropdown()
    {
        keepTypeDropdown.ClearOptions();
        List<Dropdown.OptionData> options = new List<Dropdown.OptionData>();

        options.Add(new Dropdown.OptionData() { text = CharacterKeepAfterCutscene.KeepType.Sit.ToString() });
        options.Add(new Dropdown.OptionData() { text = CharacterKeepAfterCutscene.KeepType.Stand.ToString() });

        keepTypeDropdown.AddOptions(options);
    }

    private void FillAreaDropdown()
    {
        areaId.ClearOptions();

        List<Dropdown.OptionData> options = new List<Dropdown.OptionData>();
        // "None" at index 0 stands for no area; OnAreaChanged never looks it up.
        options.Add(new Dropdown.OptionData() { text = "None" });

        foreach (AreaData area in areaDataManager.GetAreaList())
        {
            options.Add(new Dropdown.OptionData()
            {
                text = area.templateName
            });
        }
        areaId.AddOptions(options);
    }

    private void FillItemDropdown()
    {
        itemId.ClearOptions();

        List<Dropdown.OptionData> options = new List<Dropdown.OptionData>();

        options.Add(new Dropdown.OptionData() { text = "None" });

        // The selected area's template name is resolved to its id, and only that area's items are
        // listed; this runs only when an area other than "None" is selected.
        List<ItemData> itemList = itemDataManager.GetItemListByAreaId(areaDataManager.GetAreaByTemplateName(areaId.options[areaId.value].text).id);
        foreach (ItemData item in itemList)
        {
            options.Add(new Dropdown.OptionData()
            {
                text = item.templateName
            });
        }

        itemId.AddOptions(options);
    }

    public GameObject GetGameObject()
    {
        return gameObject;
    }

    public TaskCommandData GetCommandData()
    {
        TaskCommandData commandData = new TaskCommandData();
        // The runtime command type this data drives.
        commandData.commandType = typeof(CharacterKeepAfterCutscene);

        commandData.AddParam(CharacterKeepAfterCutscene.Params.CharacterName.ToString(),
            characterDropdown.options[characterDropdown.value].text);

        commandData.AddParam(CharacterKeepAfterCutscene.Params.CutsceneName.ToString(),
            cutsceneName.text);

        // Stored as "True" or "False", which SetCommandData reads back with bool.Parse.
        commandData.AddParam(CharacterKeepAfterCutscene.Params.Keep.ToString(),
            keepToggle.isOn.ToString());

        commandData.AddParam(CharacterKeepAfterCutscene.Params.KeepType.ToString(),
            keepTypeDropdown.options[keepTypeDropdown.value].text);

        // Without keep the runtime reads no target and no rotation, so none is stored.
        if (!keepToggle.isOn)
        {
            return commandData;
        }

        if(keepTypeDropdown.options[keepTypeDropdown.value].text ==
            CharacterKeepAfterCutscene.KeepType.Sit.ToString())
        {
            // In Sit mode the item is found by its template name within the selected area, and its
            // id is stored.
            int areaIdInt = areaDataManager.GetAreaByTemplateName(areaId.options[areaId.value].text).id;

            commandData.AddParam(CharacterKeepAfterCutscene.Params.ItemId.ToString(),
                itemDataManager.GetItemByTemplateName(itemId.options[itemId.value].text, areaIdInt).id.ToString());
        }
        else
        {
            // In Stand mode the chosen locator is stored as JSON.
            LocatorData locatorData = locatorSelectionController.GetLocatorData();
            commandData.AddParam(CharacterKeepAfterCutscene.Params.TargetLocator.ToString(),
                JsonSupport.Serialize(locatorData));
        }

        // Non-numeric rotation text makes float.Parse throw, so no data is returned.
        commandData.AddParam(CharacterKeepAfterCutscene.Params.RotationY.ToString(),
            float.Parse(rotationY.text).ToString());

        return commandData;
    }

    public void SetCommandData(TaskCommandData commandData)
    {
        isCommandDataSet = true;
        string characterName = commandData.GetParam(CharacterKeepAfterCutscene.Params.CharacterName.ToString());
        string keepType = commandData.GetParam(CharacterKeepAfterCutscene.Params.KeepType.ToString());

        // CutsceneName is optional; without it the field keeps its current text.
        if(commandData.HasParam(CharacterKeepAfterCutscene.Params.CutsceneName.ToString()))
        {
            cutsceneName.text =
                commandData.GetParam(CharacterKeepAfterCutscene.Params.CutsceneName.ToString());
        }

        // Refilled before selecting so the stored character name can be found among the options.
        FillCharacterDropdown();
        characterDropdown.value = CutsceneEditorUIHelper.GetDropdownIndex(characterDropdown, characterName);

        keepToggle.isOn = bool.Parse(commandData.GetParam(CharacterKeepAfterCutscene.Params.Keep.ToString()));
        // Called directly so the keep area matches the toggle even if setting isOn fired no change
        // event.
        OnKeepToggleChanged(keepToggle.isOn);

        if (keepToggle.isOn)
        {
            FillKeepTypeDropdown();
            keepTypeDropdown.value = CutsceneEditorUIHelper.GetDropdownIndex(keepTypeDropdown, keepType);
            // Called directly for the same reason, so the Sit or Stand section matches the stored
            // type.
            OnKeepTypeChanged(keepTypeDropdown.value);

            // The stored item id leads to the item and then its area; the area must be selected
            // and its items listed before the item can be selected.
            if (keepType == CharacterKeepAfterCutscene.KeepType.Sit.ToString())
            {
                var itemId = int.Parse(commandData.GetParam(
                    CharacterKeepAfterCutscene.Params.ItemId.ToString()));

                var item = itemDataManager.GetItemById(itemId);
                var area = areaDataManager.GetAreaById(item.areaId);

                FillAreaDropdown();
                areaId.value = CutsceneEditorUIHelper.GetDropdownIndex(
                    areaId, area.templateName);
                // Fills itemId with that area's items, which the next line selects from.
                OnAreaChanged(areaId.value);

                this.itemId.value = CutsceneEditorUIHelper.GetDropdownIndex(this.itemId, item.templateName);
            }
            else
            {
                LocatorData locatorData = JsonSupport.LoadFromString<LocatorData>(
                    commandData.GetParam(CharacterKeepAfterCutscene.Params.TargetLocator.ToString()));

                // If the JSON gives no locator, the current locator selection is left as it is.
                if (locatorData != null)
                {
                    locatorSelectionController.SetLocatorData(locatorData);
                }
            }
        }

        // RotationY exists only when keep was on at save time; otherwise the field keeps its text.
        if (commandData.HasParam(CharacterKeepAfterCutscene.Params.RotationY.ToString()))
        {
            rotationY.text = commandData.GetParam(CharacterKeepAfterCutscene.Params.RotationY.ToString());
        }
    }
}
