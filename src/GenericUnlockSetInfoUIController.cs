/*
 * Editor panel for a GenericUnlockSet command. On Start it lists, by name, the task command groups
 * from the injected TaskCommandDataManager that contain an unlock command, and the chosen group
 * name is stored as the TaskGroupId parameter.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using Zenject;

public class GenericUnlockSetInfoUIController : MonoBehaviour, ICutsceneCommandInfoUIController
{
    [Inject]
    private TaskCommandDataManager taskCommandDataManager;

    public Dropdown taskCommandGroup;

    private void Start()
    {
        FillTaskCommandGroupDropdown();
    }

    private void FillTaskCommandGroupDropdown()
    {
        taskCommandGroup.ClearOptions();

        var optionList = new List<Dropdown.OptionData>();
        foreach (var groupData in taskCommandDataManager.dataCollection.taskCommandGroupList)
        {
            foreach (var commandData in groupData.commandDataList)
            {
                //it must be an unlock command
                if (commandData.commandType.IsSubclassOf(typeof(UnlockCommand)))
                {
                    optionList.Add(new Dropdown.OptionData() { text = groupData.name });
                    // Stops at the first match, so each group is listed at most once.
                    break;
                }
            }
        }

        taskCommandGroup.AddOptions(optionList);
    }

    public CutsceneCommandData GetCommandData()
    {
        var commandData = new CutsceneCommandData();
        commandData.commandType = typeof(GenericUnlockSet);

        var taskCommandGroupName = taskCommandGroup.options[taskCommandGroup.value].text;
        // The group's name is what goes into TaskGroupId.
        commandData.AddParam(GenericUnlockSet.Params.TaskGroupId.ToString(), taskCommandGroupName);

        return commandData;
    }

    public void SetCommandData(CutsceneCommandData commandData)
    {
        var taskCommandGroupName = commandData.GetParam(GenericUnlockSet.Params.TaskGroupId.ToString());

        FillTaskCommandGroupDropdown();
        // The dropdown is refilled first, so the saved name is matched against the current groups.
        taskCommandGroup.value = CutsceneEditorUIHelper.GetDropdownIndex(taskCommandGroup, taskCommandGroupName);
    }

    public GameObject GetGameObject()
    {
        return gameObject;
    }
}
