/*
 * Hosts the panel where the user picks a task command type from a dropdown and fills in its
 * fields. Picking a type loads that type's editor prefab from Resources and wires it in with
 * Zenject. Pressing Save passes that editor's command data to OnCommandSaved subscribers. Dropdown
 * index 0 is "None", and each later index n maps to taskCommandTypes[n - 1], so InitCommandTypes
 * must run before FillCommandTypeDropdown. At most one editor panel is live at a time: loading
 * another destroys the previous one, and Save is hidden whenever no panel is loaded. Editing
 * selects the type first and fills the panel's data one frame later.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using Zenject;

public class CSETaskCommandContainerController : MonoBehaviour
{
    /// <summary>
    /// Injects dependencies into each freshly instantiated editor panel so its [Inject] fields are
    /// set before its Start runs.
    /// </summary>
    [Inject]
    Factory taskCommandInfoUIFactory;

    public CSETaskCommandContainerView view;

    public Action<TaskCommandData> OnCommandSaved;

    /// <summary>
    /// Read by LoadCommandUI to build the prefab path, so it must be set before that call.
    /// </summary>
    private Type currentCommandType;

    /// <summary>
    /// Order here is the dropdown order after the leading "None" entry, so reordering changes which
    /// type each index selects.
    /// </summary>
    private List<Type> taskCommandTypes = new List<Type>();
    /// <summary>
    /// The loaded editor panel, or null when none is shown; Save does nothing while it is null.
    /// </summary>
    private ITaskCommandInfoUIController commandInfoController;

    private string path = "Prefabs/CutsceneEditor/TaskCommandInfoViews/";

    private void Start()
    {
        // Stays hidden until CreateNewCommand or EditCommand shows it.
        view.gameObject.SetActive(false);
        view.commandTypeDropdown.onValueChanged.AddListener(OnCommandTypeChanged);
        view.saveButton.onClick.AddListener(OnSaveButtonClicked);
        view.saveButton.gameObject.SetActive(false);

        InitCommandTypes();
        FillCommandTypeDropdown();
    }

    private void InitCommandTypes()
    {
        taskCommandTypes.Add(typeof(SetItemVisualState));
        taskCommandTypes.Add(typeof(CharacterKeepAfterCutscene));
        taskCommandTypes.Add(typeof(FoodUnlock));
        taskCommandTypes.Add(typeof(CharacterUnlock));
    }

    public void CreateNewCommand()
    {
        view.gameObject.SetActive(true);
        UnloadCommandInfoController();

        // Setting the value back to "None" fires OnCommandTypeChanged only if the value changes;
        // the unload above already leaves no panel either way.
        view.commandTypeDropdown.value = 0;
    }

    public void EditCommand(TaskCommandData commandData)
    {
        view.gameObject.SetActive(true);

        SetCommandType(commandData.commandType);
        // If this changes the dropdown value, OnCommandTypeChanged fires and loads the panel a
        // second time, so commandInfoController is only read on the next line, after that reload.
        view.commandTypeDropdown.value = CutsceneEditorUIHelper.GetDropdownIndex(view.commandTypeDropdown, commandData.commandType.ToString());
        // The panel's fields are filled one frame later (see SetCommandDataAfterStart), on the
        // controller captured here.
        StartCoroutine(SetCommandDataAfterStart(commandInfoController, commandData));
    }

    /// <summary>
    /// The panel's Start fills its dropdowns, so its data is set a frame later, after that Start.
    /// </summary>
    private IEnumerator SetCommandDataAfterStart(ITaskCommandInfoUIController controller, TaskCommandData commandData)
    {
        yield return null;
        controller.SetCommandData(commandData);
    }

    private void OnCommandTypeChanged(int value)
    {
        if (value > 0)
        {
            // Offset by one for the "None" entry, e.g. index 3 selects taskCommandTypes[2],
            // FoodUnlock.
            SetCommandType(taskCommandTypes[value - 1]);
        }
        else
        {
            UnloadCommandInfoController();
        }
    }

    private void OnSaveButtonClicked()
    {
        if (commandInfoController != null)
        {
            // Each press builds a fresh TaskCommandData from the panel's current controls.
            TaskCommandData commandData = commandInfoController.GetCommandData();
            if (OnCommandSaved != null)
            {
                OnCommandSaved(commandData);
            }
        }
    }

    private void SetCommandType(Type commandType)
    {
        currentCommandType = commandType;
        LoadCommandUI();
    }

    private void LoadCommandUI()
    {
        // Runs first so the previous panel is destroyed and Save is hidden even if the new prefab
        // is missing.
        UnloadCommandInfoController();

        // For a type outside any namespace such as CharacterUnlock, this loads
        // "Prefabs/CutsceneEditor/TaskCommandInfoViews/CharacterUnlockInfoUI".
        UnityEngine.Object prefabGO = Resources.Load(path + currentCommandType.ToString() + "InfoUI");
        if (prefabGO == null)
        {
            // With no prefab, no panel is shown and Save stays hidden.
            return;
        }

        GameObject infoUIViewGO = Instantiate(prefabGO, view.infoUIContainer.transform.parent) as GameObject;
        // Placed beside infoUIContainer at that container's sibling index, so the panel takes the
        // container's slot in the layout.
        infoUIViewGO.transform.SetSiblingIndex(view.infoUIContainer.transform.GetSiblingIndex());
        // Injection must happen before GetComponent and before the panel's Start, which uses
        // injected managers to fill its dropdowns.
        taskCommandInfoUIFactory.Create(infoUIViewGO);
        commandInfoController = infoUIViewGO.GetComponent<ITaskCommandInfoUIController>();
        view.saveButton.gameObject.SetActive(true);
    }

    private void UnloadCommandInfoController()
    {
        if (commandInfoController != null)
        {
            GameObject.Destroy(commandInfoController.GetGameObject());
            commandInfoController = null;
        }
        view.saveButton.gameObject.SetActive(false);
    }

    private void FillCommandTypeDropdown()
    {
        view.commandTypeDropdown.ClearOptions();
        List<Dropdown.OptionData> options = new List<Dropdown.OptionData>();
        // The placeholder at index 0 is why OnCommandTypeChanged subtracts one.
        options.Add(new Dropdown.OptionData() { text = "None" });

        foreach (Type type in taskCommandTypes)
        {
            options.Add(new Dropdown.OptionData()
            {
                text = type.ToString()
            });
        }

        view.commandTypeDropdown.AddOptions(options);
    }

    /// <summary>
    /// Same reset as CreateNewCommand, but leaves the panel's visibility unchanged.
    /// </summary>
    internal void Clear()
    {
        UnloadCommandInfoController();

        view.commandTypeDropdown.value = 0;
    }

    /// <summary>
    /// Create does not build anything; it injects the container's bindings into an already
    /// instantiated GameObject and its components.
    /// </summary>
    public class Factory : Factory<GameObject>
    {
        [Inject]
        private DiContainer container;

        public void Create(GameObject go)
        {
            container.InjectGameObject(go);
        }
    }
}
