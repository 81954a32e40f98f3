/*
 * Keeps every task command group in memory, loaded from a JSON resource, and gives name-based
 * lookup, insert-or-replace, and delete. Groups are matched by name, and the first match wins.
 * Init must run first, because dataCollection stays null until it is loaded. Save writes through
 * JsonSupport using the bare path, while loading adds the Resources folder prefix.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

public class TaskCommandDataManager
{
    public TaskCommandGroupDataCollection dataCollection;
    string path = "TaskCommandGroupInfo";
    
    public void Init()
    {
        LoadCommandGroupDataCollection();
    }

	public void ForceUpdateDataCollection(List<TaskCommandGroupData> taskCommandGroupList)
	{
        // The old list is emptied before the swap, so any holder of the old list reference sees it
        // cleared.
        dataCollection.taskCommandGroupList.Clear();
		dataCollection.taskCommandGroupList = taskCommandGroupList;
	}

    public void AddUpdateTaskCommandGroup(TaskCommandGroupData data)
    {
        var group = dataCollection.taskCommandGroupList.FirstOrDefault(cs => cs.name == data.name);

        if (group != null)
        {
            // Replaces the group in place so that its position in the list is kept.
            dataCollection.taskCommandGroupList[dataCollection.taskCommandGroupList.IndexOf(group)] = data;
        }
        else
        {
            dataCollection.taskCommandGroupList.Add(data);
        }
    }

    public void DeleteTaskCommandGroup(TaskCommandGroupData commandGroupData)
    {
        var group = dataCollection.taskCommandGroupList.FirstOrDefault(cs => cs.name == commandGroupData.name);

        if (group != null)
        {
            dataCollection.taskCommandGroupList.Remove(group);
        }
    }

    public TaskCommandGroupData GetTaskCommandGroupDataByName(string name)
    {
        return dataCollection.taskCommandGroupList.FirstOrDefault(cs => cs.name == name);
    }

    public bool HasTaskCommandGroup(string name)
    {
        var data = dataCollection.taskCommandGroupList.FirstOrDefault(cs => cs.name == name);

        if (data != null)
        {
            return true;
        }
        return false;
    }

    void LoadCommandGroupDataCollection()
    {
        dataCollection = JsonSupport.LoadFromResources<TaskCommandGroupDataCollection>("AssetLoader/Collections/" + this.path, null);
    }

    /// <summary>
    /// Reloads from the resource and discards any unsaved in-memory edits.
    /// </summary>
    public void RefreshTaskCommandDataFromAssets()
    {
        dataCollection = JsonSupport.LoadFromResources<TaskCommandGroupDataCollection>("AssetLoader/Collections/" + this.path, null);
    }

    public void Save()
    {
        JsonSupport.Save(this.path, dataCollection, false);
    }

}
