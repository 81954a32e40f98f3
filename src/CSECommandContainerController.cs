/*
 * Edits one cutscene command at a time: a dropdown picks the command type, and a matching panel
 * prefab is loaded from Resources, injected and placed where the placeholder container sits. Start
 * builds the type list before the dropdown, because dropdown option i stands for list entry i-1.
 * Save and Add read the panel's data and pass it to OnCommandSaved with a flag telling the
 * listener whether to add a new item. At most one panel exists at a time, since loading one
 * destroys the previous one.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using Zenject;

public class CSECommandContainerController : MonoBehaviour
{
    /// <summary>
    /// Resources folder for command panels; a panel's prefab name is the command type's name
    /// followed by "InfoUI".
    /// </summary>
    private string path = "Prefabs/CutsceneEditor/CommandInfoViews/";
    
    [Inject]
    CSECommandContainerController.Factory commandInfoUIFactory;
    public CSECommandContainerView view;
    /// <summary>
    /// Raised by both buttons; the bool is false for Save and true for Add.
    /// </summary>
    public Action<CutsceneCommandData, bool> OnCommandSaved;
    Type currentCommandType;
    ICutsceneCommandInfoUIController commandInfoController;
    /// <summary>
    /// Position i here is dropdown option i+1, since option 0 is "None".
    /// </summary>
    List<Type> cutsceneCommandTypes = new List<Type>();

    // Start is called before the first frame update
    void Start()
    {
        view.gameObject.SetActive(false);
        view.commandTypeDropdown.onValueChanged.AddListener(OnCommandTypeChanged);
        view.saveButton.onClick.AddListener(OnSaveButtonClicked);
        view.saveButton.gameObject.SetActive(false);

        view.addButton.onClick.AddListener(OnAddButtonClicked);
        view.addButton.gameObject.SetActive(false);

        InitCommandTypes();
        FillCommandTypeDropdown();
    }

    void InitCommandTypes() 
    {
        cutsceneCommandTypes.Add(typeof(CameraToPoint));
        cutsceneCommandTypes.Add(typeof(CameraZoomTo));
        cutsceneCommandTypes.Add(typeof(CharacterCreateAndSet));
        cutsceneCommandTypes.Add(typeof(CharacterDestroy));
        cutsceneCommandTypes.Add(typeof(CharacterLookAt));
        cutsceneCommandTypes.Add(typeof(CharacterWalkTo));
        cutsceneCommandTypes.Add(typeof(CharacterCustomWalkTo));
        cutsceneCommandTypes.Add(typeof(CharacterWalkToWithCamera));
        cutsceneCommandTypes.Add(typeof(ItemVisualSet));
        cutsceneCommandTypes.Add(typeof(CharacterVisualSet));
        cutsceneCommandTypes.Add(typeof(StartDialog));
        cutsceneCommandTypes.Add(typeof(StartMatch3));
        cutsceneCommandTypes.Add(typeof(StartSkinSelection));
        cutsceneCommandTypes.Add(typeof(CharacterWave));
        cutsceneCommandTypes.Add(typeof(StartSkinSetSelection));
        cutsceneCommandTypes.Add(typeof(NewTaskIntroduce));
        cutsceneCommandTypes.Add(typeof(PlayerNameEnter));
        cutsceneCommandTypes.Add(typeof(CharacterPlayAnimation));
        cutsceneCommandTypes.Add(typeof(CharacterRotate));
        cutsceneCommandTypes.Add(typeof(SomeTimeLaterTransition));
        cutsceneCommandTypes.Add(typeof(CharacterSetDialogAnimation));
        cutsceneCommandTypes.Add(typeof(StartFoodUnlockProcess));
        cutsceneCommandTypes.Add(typeof(GenericUnlockSet));
        cutsceneCommandTypes.Add(typeof(CharacterSit));
        cutsceneCommandTypes.Add(typeof(PlayCustomMapAnimation));
        cutsceneCommandTypes.Add(typeof(CutsceneWait));
        cutsceneCommandTypes.Add(typeof(CharacterSpeechBalloon));
        cutsceneCommandTypes.Add(typeof(PetNameEnter));
        cutsceneCommandTypes.Add(typeof(SpawnCustomer));

        // Sorting by each type's full name gives the same order the dropdown options are built in,
        // which keeps indices in step.
        cutsceneCommandTypes.Sort((t1, t2) => t1.ToString().CompareTo(t2.ToString()));
    }

    public void CreateNewCommand()
    {
        view.gameObject.SetActive(true);
        // Unloaded directly because setting the value to 0 fires OnCommandTypeChanged only if the
        // value was not already 0.
        UnloadCommandInfoController();
        view.commandTypeDropdown.value = 0;
    }

    /// <summary>
    /// SetCommandType sets the dropdown value, which fires OnCommandTypeChanged and may load the UI
    /// again before the data is applied. If no prefab exists for the type, no controller is loaded
    /// and there is nothing to show the data in.
    /// </summary>
    public void EditCommand(CutsceneCommandData commandData)
    {
        view.gameObject.SetActive(true);
        SetCommandType(commandData.commandType);
        if (commandInfoController != null)
        {
            StartCoroutine(SetCommandDataAfterStart(commandInfoController, commandData));
        }
    }

    /// <summary>
    /// The panel's Start fills its dropdowns, so its data is set a frame later, after that Start.
    /// </summary>
    IEnumerator SetCommandDataAfterStart(ICutsceneCommandInfoUIController controller, CutsceneCommandData commandData)
    {
        yield return null;
        controller.SetCommandData(commandData);
    }

    void OnCommandTypeChanged(int value)
    {
        // Example: value 3 loads cutsceneCommandTypes[2], the third type in sorted order; 0 is
        // "None" and unloads the panel.
        if(value > 0) 
        {
            SetCommandType(cutsceneCommandTypes[value-1]);
        }
        else 
        {
            UnloadCommandInfoController();
        }
    }

    void OnSaveButtonClicked()
    {
        if(commandInfoController != null) 
        {
            CutsceneCommandData commandData = commandInfoController.GetCommandData();
            if (OnCommandSaved != null)
            {
                OnCommandSaved(commandData, false);
            }
        }
    }

    void OnAddButtonClicked()
    {
        if(commandInfoController != null) 
        {
            CutsceneCommandData commandData = commandInfoController.GetCommandData();
            if (OnCommandSaved != null)
            {
                OnCommandSaved(commandData, true);
            }
        }
    }

    void SetCommandType(Type commandType)
    {
        currentCommandType = commandType;
        // Setting the value here keeps the dropdown in step when the type comes from EditCommand
        // rather than from the dropdown itself.
        view.commandTypeDropdown.value = CutsceneEditorUIHelper.GetDropdownIndex(view.commandTypeDropdown, commandType.ToString());
        // LoadCommandUI reads currentCommandType, so the field must be set before this call.
        LoadCommandUI();
    }

    void LoadCommandUI()
    {
        UnloadCommandInfoController();
        // Null when no prefab has that name; the panel slot then stays empty and the buttons stay
        // hidden, as the unload above hid them.
        var commandUI = Resources.Load(path + currentCommandType.ToString() + "InfoUI");
        if(commandUI == null) 
        {
            return;
        }
        // Created under the placeholder's parent and moved to the placeholder's sibling index, so
        // the panel takes its slot in the layout and the placeholder shifts one place down.
        GameObject commandInfoGo = Instantiate(commandUI, view.infoUIContainer.transform.parent) as GameObject;

        commandInfoGo.transform.SetSiblingIndex(view.infoUIContainer.transform.GetSiblingIndex());

        // Injection runs before the controller is looked up, so the panel's injected members are
        // set before any call reaches it.
        commandInfoUIFactory.Create(commandInfoGo);

        commandInfoController = commandInfoGo.GetComponent<ICutsceneCommandInfoUIController>();
        view.saveButton.gameObject.SetActive(true);
        view.addButton.gameObject.SetActive(true);
    }  

    void UnloadCommandInfoController()
    {
        // With no panel loaded, only the buttons are hidden.
        if(commandInfoController != null) 
        {
            Destroy(commandInfoController.GetGameObject());
            commandInfoController = null;
        }
        view.saveButton.gameObject.SetActive(false);
        view.addButton.gameObject.SetActive(false);
    }

    void FillCommandTypeDropdown()
    {
        view.commandTypeDropdown.ClearOptions();
        List<Dropdown.OptionData> options = new List<Dropdown.OptionData>();
        options.Add(new Dropdown.OptionData { text = "None"});
        foreach (var type in cutsceneCommandTypes)
        {
            options.Add(new Dropdown.OptionData() { text = type.ToString()});
        }
        view.commandTypeDropdown.AddOptions(options);
    }

    public void Clear()
    {
        UnloadCommandInfoController();
        view.commandTypeDropdown.value = 0;
    }

    /// <summary>
    /// Injects an already created GameObject instead of building one, so its components get their
    /// dependencies from the container.
    /// </summary>
    public class Factory : Zenject.Factory<GameObject>
    {
        [Inject]
        DiContainer container;

        public void Create(GameObject go)
        {
            container.InjectGameObject(go);
        }
    }
}
