/*
 * Executes every task command of the task group named in command data as one cutscene step. The
 * step completes when the group's promise resolves and rejects OnCompleted with its error when the
 * promise fails.
 */
using com.calnero.puzzlecafe;
using FluxCore.DataGenerator;
using com.calnero.quests;
using System.Collections.Generic;
using RSG;
using Zenject;

public class ItemVisualSet : CutsceneCommand 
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
        // A missing key leaves the group name empty, and that empty name is what GetCommandList
        // looks up.
        visualTaskGroupName = commandData.GetParam(Params.TaskGroupId.ToString());
    }
    #endregion

    public List<TaskCommand> GetCommandList()
    {
        return taskCommandController.GetTaskCommandListOfGroup(visualTaskGroupName);
    }

    /// <summary>
    /// This overload uses its argument and not the field, so it can fetch any group's commands
    /// without changing this command's state.
    /// </summary>
    public List<TaskCommand> GetCommandList(string visualTaskGroupName)
    {

        return taskCommandController.GetTaskCommandListOfGroup(visualTaskGroupName);
    }
}
