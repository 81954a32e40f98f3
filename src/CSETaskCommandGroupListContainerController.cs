/*
 * Lists a user's task command groups as prefab rows once the user confirms a name, which is stored
 * through the cutscene data manager. The list comes asynchronously from taskDataHandler.List; once
 * it arrives, the list button and name field lock. Each row routes edit and delete back here. Edit
 * hands the group to the command list controller, which after a save calls AddTaskCommandGroupItem
 * for new groups or Refresh for existing ones. Deleting removes a row only after the data handler
 * reports success.
 */
using System.Collections.Generic;
using UnityEngine;
using Zenject;

public class CSETaskCommandGroupListContainerController : MonoBehaviour
{
    [Inject]
    private CutsceneDataManager cutsceneDataManager;
    [Inject]
    private TaskCommandDataManager taskCommandDataManager;
    [Inject]
    private CSETaskDataHandler taskDataHandler;

    public CSETaskCommandGroupListContainerView view;
    public CSETaskCommandListContainerController commandListController;

    /// <summary>
    /// Set by AddTaskCommandGroupItem and EditTaskCommandGroupItem to the last row added or opened.
    /// </summary>
    private CSETaskCommandGroupListItemController currentEditGroupItem;
    private List<CSETaskCommandGroupListItemController> commandGroupItemList = new List<CSETaskCommandGroupListItemController>();

    private string path = "Prefabs/CutsceneEditor/TaskCommandEditor/TaskGroupListItem";

    private void Start()
    {
        // Adding stays disabled until a user name has been accepted.
        view.addButton.interactable = false;
        view.userName.text = cutsceneDataManager.GetUser();
        view.addButton.onClick.AddListener(OnAddButtonClicked);
        view.listButton.onClick.AddListener(OnListButtonClicked);
    }

    private void OnAddButtonClicked()
    {
        commandListController.NewTaskCommandGroup();
    }

    private void OnListButtonClicked()
    {
        // An empty name is ignored, so nothing is listed and Add stays disabled.
        if (!string.IsNullOrEmpty(view.userName.text))
        {
            cutsceneDataManager.SetUser(view.userName.text);
            LoadTaskCommandGroup();

            view.addButton.interactable = true;
        }
    }

    private void LoadTaskCommandGroup()
    {
        // Rows are built only when the asynchronous list arrives, and the user controls are locked
        // only then.
        taskDataHandler.List().Then(commandGroupList =>
        {
            foreach (ContentApiData<TaskCommandGroupData> item in commandGroupList)
            {
                // Each entry's data payload becomes one row, appended in the order the handler
                // returns them.
                commandGroupItemList.Add(CreateTaskCommandGroupListItem(item.data));
            }

            view.listButton.interactable = false;
            view.userName.interactable = false;
        });
    }

    public void AddTaskCommandGroupItem(TaskCommandGroupData data)
    {
        currentEditGroupItem = CreateTaskCommandGroupListItem(data);
        commandGroupItemList.Add(currentEditGroupItem);
    }

    public void EditTaskCommandGroupItem(CSETaskCommandGroupListItemController item)
    {
        currentEditGroupItem = item;
        commandListController.EditTaskCommandGroup(item.commandGroupData);
    }

    public void DeleteTaskCommandGroupItem(CSETaskCommandGroupListItemController item)
    {
        if (commandGroupItemList.Contains(item))
        {
            // The row stays in place if the delete reports failure.
            taskDataHandler.Delete(item.commandGroupData, success =>
            {
                if(success)
                {
                    commandGroupItemList.Remove(item);
                    Destroy(item.gameObject);
                }
            });                    
        }
    }

    private CSETaskCommandGroupListItemController CreateTaskCommandGroupListItem(TaskCommandGroupData data)
    {
        Object prefab = Resources.Load(path);
        GameObject listItemGo = Instantiate(prefab, view.content.gameObject.transform) as GameObject;
        CSETaskCommandGroupListItemController listItem = listItemGo.GetComponent<CSETaskCommandGroupListItemController>();
        listItem.SetTaskCommandGroupData(data);
        // Rows route their edit and remove clicks through this reference.
        listItem.containerController = this;

        return listItem;
    }

    public void Refresh(TaskCommandGroupData groupData)
    {
        foreach (CSETaskCommandGroupListItemController item in commandGroupItemList)
        {
            // Matches by group name, so every row whose group has that name is updated; if none
            // match, nothing changes.
            if(item.commandGroupData.name == groupData.name)
            {
                item.SetTaskCommandGroupData(groupData);
            }
        }
    }
}
