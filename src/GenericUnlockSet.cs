/*
 * Runs only the unlock commands of a named task group as one cutscene step. GetCommandList fetches
 * the group's commands through the injected TaskCommandController and keeps those that are
 * UnlockCommand instances, in their original order. Start executes that filtered list as a group
 * and completes or rejects the step from the promise.
 */
using com.calnero.puzzlecafe;
using FluxCore.DataGenerator;
using com.calnero.quests;
using System.Collections.Generic;
using RSG;
using Zenject;

public class GenericUnlockSet : CutsceneCommand 
{
    public enum Params
    {
        TaskGroupId
    }

    [Inject]
    TaskCommandController taskCommandController;

    public string visualTaskGroupName = string.Empty;

    #region implemented abstract members of CutsceneCommand
    public override void Start()
    {

        base.Start();

        IPromise promise = TaskCommandController.ExecuteCommandGroup(GetCommandList());
        promise.Then(()=> Complete());
        promise.Catch(error => OnCompleted.Reject(error));

    }

    public override void Complete()
    {
        base.Complete();
    }
    public override CutsceneCommandResponse GetCommandResponse()
    {
        return null;
    }

    public override void ProcessCommandData()
    {
        if(commandData == null)return;
        visualTaskGroupName = commandData.GetParam(Params.TaskGroupId.ToString());
    }
    #endregion

    public List<TaskCommand> GetCommandList()
    {
        List<TaskCommand> unlockCommands = new List<TaskCommand>();

        List<TaskCommand> groupCommands =  taskCommandController.GetTaskCommandListOfGroup(visualTaskGroupName);
        foreach (TaskCommand taskCommand in groupCommands)
        {
            // Other command types in the group are skipped. A group with no unlock commands yields
            // an empty list, which is still executed.
            if(taskCommand is UnlockCommand)
            {
                unlockCommands.Add(taskCommand);
            }
        }

        return unlockCommands;
    }
}
