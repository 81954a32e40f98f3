/*
 * Builds and runs groups of task commands. GetTaskCommandListOfGroup finds a named group, creates
 * one command per data entry through the Zenject factory, and attaches that entry as the command's
 * data. ExecuteCommandGroup starts every command in the list in turn, without waiting, and returns
 * a promise that resolves once all of them resolve. The static SetExecuteInstantly overloads set
 * the flag on each command in a list or a list of lists.
 */
using RSG;
using System;
using System.Collections.Generic;
using UnityEngine;
using Zenject;

public class TaskCommandController
{
    public class Factory : Factory<string, TaskCommand>
    {
        [Inject]
        DiContainer container;

        /// <summary>
        /// Resolves the type from its name through the container; the as cast gives null when the
        /// resolved object is not a TaskCommand.
        /// </summary>
        public TaskCommand Create(string type)
        {
            return container.Resolve(Type.GetType(type)) as TaskCommand;
        }
    }

    [Inject]
    Factory taskCommandFactory;
    [Inject]
    TaskCommandDataManager taskCommandDataManager;

    public void Init()
    {
    }

	public static void SetExecuteInstantly(List<List<TaskCommand>> commandGroupList, bool value)
	{
		foreach(var commandList in commandGroupList)
		{
			SetExecuteInstantly(commandList, value);
		}
	}

	public static void SetExecuteInstantly(List<TaskCommand> commandList, bool value)
	{
		foreach(var command in commandList)
		{
			command.executeInstantly = value;
		}
	}

	public static IPromise ExecuteCommandGroup(List<TaskCommand> commandList)
	{
		// A null or empty list resolves at once, so callers can chain on it without checking.
		if(commandList == null || commandList.Count <= 0)
		{
			return Promise.Resolved();
		}

		var promises = new List<IPromise>();

		foreach(var command in commandList)
		{
			// Every command is started before any result is awaited, so the commands in a group
			// run side by side rather than in order.
			promises.Add(command.Execute());	
		}

		return Promise.All(promises);
	}

	public List<TaskCommand> GetTaskCommandListOfGroup(string taskGroupName)
	{
		// The group must exist; an unknown name gives null here and the loop below then fails.
		var taskCommandGroupData = taskCommandDataManager.GetTaskCommandGroupDataByName(taskGroupName);

		var commandList = new List<TaskCommand>();
		foreach(var taskCommandData in taskCommandGroupData.commandDataList)
		{
			var command = taskCommandFactory.Create(taskCommandData.commandType.ToString());
			command.commandData = taskCommandData;
			commandList.Add(command);
		}

		return commandList;
	}
}
