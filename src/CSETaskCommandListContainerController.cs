/*
 * Edits one task command group: a name field, a list of command rows built from a prefab, and
 * Save. Rows come from the group's commandDataList on edit, or from the command panel's
 * OnCommandSaved event. currentEditCommandItem decides whether saved data adds a row (null, after
 * Add) or replaces an existing row's data (after Edit). commandItemList is kept in the same order
 * as the rows under content through ItemUp and ItemDown, and Save copies that order into the
 * group. Saving checks existence first, then saves or updates, then has the group list add a row
 * or refresh.
 */
using System.Collections.Generic;
using UnityEngine;
using Zenject;

public class CSETaskCommandListContainerController : MonoBehaviour
{
    [Inject]
    private TaskCommandDataManager taskCommandDataManager;
    [Inject]
    private CSETaskDataHandler taskDataHandler;

    public CSETaskCommandListContainerView view;
    public CSETaskCommandContainerController commandContainer;
    public CSETaskCommandGroupListContainerController commandGroupContainer;

    /// <summary>
    /// Null after Clear until NewTaskCommandGroup or EditTaskCommandGroup sets it; Save needs it
    /// set.
    /// </summary>
    private TaskCommandGroupData commandGroupData;
    private CSETaskCommandListItemController currentEditCommandItem;
    private List<CSETaskCommandListItemController> commandItemList =
       new List<CSETaskCommandListItemController>();

    private string path = "Prefabs/CutsceneEditor/TaskCommandEditor/TaskCommandListItem";

    private void Start()
    {
        view.gameObject.SetActive(false);
        view.addButton.onClick.AddListener(OnAddButtonClicked);
        view.saveButton.onClick.AddListener(OnSaveButtonClicked);
        // Saved commands from the type panel arrive in OnCommandSaved.
        commandContainer.OnCommandSaved += OnCommandSaved;
    }

    public void ItemDown(CSETaskCommandListItemController listItemController)
    {
        int currentIndex = listItemController.gameObject.transform.GetSiblingIndex();
        int rowCount = listItemController.gameObject.transform.parent.childCount;

        // The last row does not move.
        if (currentIndex < rowCount - 1)
        {
            int nextIndex = currentIndex + 1;
            listItemController.gameObject.transform.SetSiblingIndex(nextIndex);
            commandItemList.Remove(listItemController);
            // Example with rows A,B,C,D,E and C at index 2: removal gives A,B,D,E, and inserting
            // at 3 gives A,B,D,C,E, matching the new sibling order.
            commandItemList.Insert(nextIndex, listItemController);
        }
    }

    public void ItemUp(CSETaskCommandListItemController listItemController)
    {
        int currentIndex = listItemController.gameObject.transform.GetSiblingIndex();
        int rowCount = listItemController.gameObject.transform.parent.childCount;

        // The first row does not move.
        if (currentIndex > 0)
        {
            int previousIndex = currentIndex - 1;
            listItemController.gameObject.transform.SetSiblingIndex(previousIndex);
            commandItemList.Remove(listItemController);
            // Example with A,B,C and C at index 2: removal gives A,B, and inserting at 1 gives
            // A,C,B.
            commandItemList.Insert(previousIndex, listItemController);
        }
    }

    public void DeleteCommandItem(CSETaskCommandListItemController commandItem)
    {
        if (commandItemList.Contains(commandItem))
        {
            commandItemList.Remove(commandItem);
            Destroy(commandItem.gameObject);
        }
    }

    public void EditCommandItem(CSETaskCommandListItemController commandItem)
    {
        currentEditCommandItem = commandItem;
        commandContainer.EditCommand(commandItem.commandData);
    }

    public void EditTaskCommandGroup(TaskCommandGroupData commandGroupData)
    {
        view.gameObject.SetActive(true);

        // Clear nulls commandGroupData, so the assignment below must come after it.
        Clear();

        foreach (TaskCommandData data in commandGroupData.commandDataList)
        {
            // Rows hold the same TaskCommandData objects as the group's list.
            CreateCommandListItem(data);
        }

        this.commandGroupData = commandGroupData;
        view.taskCommandGroupName.text = commandGroupData.name;
    }

    public void NewTaskCommandGroup()
    {
        view.gameObject.SetActive(true);

        Clear();

        // A fresh group whose name is taken from the name field on save.
        commandGroupData = new TaskCommandGroupData();
    }

    private void OnCommandSaved(TaskCommandData commandData)
    {
        if (currentEditCommandItem == null)
        {
            // The new row becomes current, so saving the same panel again updates that row instead
            // of adding another.
            CSETaskCommandListItemController listItem = CreateCommandListItem(commandData);
            currentEditCommandItem = listItem;
        }
        else
        {
            currentEditCommandItem.SetCommandData(commandData);
        }
    }

    private CSETaskCommandListItemController CreateCommandListItem(TaskCommandData commandData)
    {
        Object prefab = Resources.Load(path);
        GameObject listItemGo = Instantiate(prefab, view.content.gameObject.transform) as GameObject;
        CSETaskCommandListItemController commandListItem =
            listItemGo.GetComponent<CSETaskCommandListItemController>();

        commandListItem.containerController = this;
        commandListItem.SetCommandData(commandData);
        commandItemList.Add(commandListItem);

        return commandListItem;
    }

    private void OnAddButtonClicked()
    {
        commandContainer.CreateNewCommand();
        // Reset after opening a blank panel so the next save adds a new row.
        currentEditCommandItem = null;
    }

    private void OnSaveButtonClicked()
    {
        // Rebuilt from the rows in their current order, so deleted or moved rows are reflected.
        commandGroupData.commandDataList.Clear();
        foreach (CSETaskCommandListItemController commandItem in commandItemList)
        {
            commandGroupData.commandDataList.Add(commandItem.commandData);
        }

        commandGroupData.name = view.taskCommandGroupName.text;

        // Existence is read before SaveOrUpdate so the result can tell a new group from an updated
        // one.
        taskDataHandler.IsExist(commandGroupData).Then(exists =>
        {
            taskDataHandler.SaveOrUpdate(commandGroupData, success =>
            {
                if (success)
                {
                    if(!exists)
                    {
                        // A new group gets a row in the group list.
                        commandGroupContainer.AddTaskCommandGroupItem(commandGroupData);

                    }
                    else
                    {
                        // An existing group's row is relabelled through a name match.
                        commandGroupContainer.Refresh(commandGroupData);
                    }
                }
            });
        });
    }
    
    private void Clear()
    {
        commandContainer.view.gameObject.SetActive(false);
        commandContainer.Clear();
        // Copied first because DeleteCommandItem removes from commandItemList during the loop.
        CSETaskCommandListItemController[] itemList = commandItemList.ToArray();
        for (int i = 0; i < itemList.Length; i++)
        {
            DeleteCommandItem(itemList[i]);
        }
        // Placeholder text; saving without editing it stores this text as the name.
        view.taskCommandGroupName.text = "Enter Task Group Name";
        commandGroupData = null;
        currentEditCommandItem = null;
    }
}
