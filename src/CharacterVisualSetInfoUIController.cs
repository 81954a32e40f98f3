/*
 * Editor panel for a CharacterVisualSet cutscene command, built on the cutscene command interface
 * rather than the task one. It offers only task groups containing at least one
 * CharacterKeepAfterCutscene command, each listed once by name.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using Zenject;

public class CharacterVisualSetInfoUIController : MonoBehaviour, ICutsceneCommandInfoUIController
{
    [Inject]
    private TaskCommandDataManager taskCommandDataManager;

    public Dropdown taskCommandGroup;

    void Start()
    {
        FillTaskCommandGroupDropdown();
    }

    private void FillTaskCommandGroupDropdown()
    {
        taskCommandGroup.ClearOptions();

        List<Dropdown.OptionData> dropdownOptions = new List<Dropdown.OptionData>();

        foreach (TaskCommandGroupData groupData in taskCommandDataManager.dataCollection.taskCommandGroupList)
        {
            foreach (TaskCommandData commandData in groupData.commandDataList)
            {
                // For each CharacterSetVisual cutscene command, we expect to receive at least one 
                // CharacterKeepAfterCutscence command in the Task Commands.
                if (commandData.commandType == typeof(CharacterKeepAfterCutscene))
                {
                    dropdownOptions.Add(new Dropdown.OptionData()
                    {
                        text = groupData.name
                    });
                    // Stops at the first match so a group with several such commands is listed
                    // once.
                    break;
                }
            }
        }

        taskCommandGroup.AddOptions(dropdownOptions);
    }

    public CutsceneCommandData GetCommandData()
    {
        CutsceneCommandData data = new CutsceneCommandData();
        data.commandType = typeof(CharacterVisualSet);

        string groupName = taskCommandGroup.options[taskCommandGroup.value].text;
        // The value stored under TaskGroupId is the group's name.
        data.AddParam(CharacterVisualSet.Params.TaskGroupId.ToString(), groupName);

        return data;
    }

    public void SetCommandData(CutsceneCommandData commandData)
    {
        string groupName = commandData.GetParam(CharacterVisualSet.Params.TaskGroupId.ToString());

        FillTaskCommandGroupDropdown();

        // Reselects by group name after refilling, so renaming a group changes what this lookup
        // finds.
        taskCommandGroup.value =
            CutsceneEditorUIHelper.GetDropdownIndex(taskCommandGroup, groupName);
    }

    public GameObject GetGameObject()
    {
        return gameObject;
    }
}
