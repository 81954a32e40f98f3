/*
 * Editor panel for a cutscene item visual set command, listing every task command group by name in
 * a dropdown. GetCommandData stores the chosen group's name under the TaskGroupId param, and
 * SetCommandData refills the list and reselects that name.
 */
using com.calnero.core.gui;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using Zenject;

public class ItemVisualSetInfoUIController : MonoBehaviour, ICutsceneCommandInfoUIController
{
    [Inject] private TaskCommandDataManager taskCommandDataManager;

    public Dropdown taskCommandGroup;

    private void Start()
    {
        FillTaskCommandGroupDropdown();
    }

    void FillTaskCommandGroupDropdown()
    {
        taskCommandGroup.ClearOptions();
        var options = new List<Dropdown.OptionData>();

        // Options follow the order of the collection's group list.
        foreach (TaskCommandGroupData taskCommandGroupData in taskCommandDataManager.dataCollection.taskCommandGroupList)
        {
            options.Add(new Dropdown.OptionData()
            {
                text = taskCommandGroupData.name
            });
        }
        taskCommandGroup.AddOptions(options);
    }

    public CutsceneCommandData GetCommandData()
    {
        CutsceneCommandData commandData = new CutsceneCommandData();
        commandData.commandType = typeof(ItemVisualSet);
        string taskCommandGroupName = taskCommandGroup.options[taskCommandGroup.value].text;
        // The value stored is the group's name text, so SetCommandData can match it straight back
        // against the option texts.
        commandData.AddParam(ItemVisualSet.Params.TaskGroupId.ToString(), taskCommandGroupName);

        return commandData;
    }

    public void SetCommandData(CutsceneCommandData commandData)
    {
        string taskCommandGroupName = commandData.GetParam(ItemVisualSet.Params.TaskGroupId.ToString());

        // Refilling first keeps the option list current before the name is matched to an index.
        FillTaskCommandGroupDropdown();
        taskCommandGroup.value = CutsceneEditorUIHelper.GetDropdownIndex(taskCommandGroup, taskCommandGroupName);
    }

    public GameObject GetGameObject()
    {
        return gameObject;
    }
}
