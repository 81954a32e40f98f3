/*
 * Runs a cutscene's commands either in list order or as a dependency graph, driven by each
 * command's completion promise. Every completion re-enters CheckForCommandTrigger, which starts
 * whatever has become ready. When nothing is ready and every command is Completed, OnComplete
 * resolves. Command state is shared with CutsceneCommand: the cutscene marks picked commands
 * Inited, and the commands set Started and Completed themselves.
 */
using System.Collections.Generic;
using UnityEngine;
using RSG;

/// <summary>
/// Runs a list of commands as steps, resolving OnComplete once all have completed and rejecting it
/// when one fails.
/// </summary>
public class Cutscene
{
    public enum State
    {
        Idle,
        Started,
        Paused,
        Completed,
    }

    public List<CutsceneCommand> commandList = new List<CutsceneCommand>();
    public State CurrentState;
    public string CutSceneId;
    public Promise OnComplete;

    public IPromise Start()
    {
        OnComplete = new Promise();
        CurrentState = State.Started;
        // With an empty command list, nothing is ready and every command counts as complete, so
        // OnComplete resolves before Start returns.
        CheckForCommandTrigger();
        return OnComplete;
    }

    private void CheckForCommandTrigger()
    {
        // Pausing only stops new commands from starting. Running commands carry on, and their
        // completions stop here until Resume checks again.
        if (CurrentState == State.Paused)
            return;

        List<CutsceneCommand> readyToStartCommands = GetNextCommands();
        if (readyToStartCommands != null && readyToStartCommands.Count > 0)
        {

            List<IPromise> commandPromises = new List<IPromise>();
            foreach (CutsceneCommand command in readyToStartCommands)
            {
                command.Start();
                // A rejection from any command rejects the whole cutscene, while the other running
                // commands are left alone.
                command.OnCompleted
                    .Then(() => { CheckForCommandTrigger(); })
                    .Catch(error =>
                    {
                        LogManager.sendLogErrorEvent( "Cutscene Promise Catch. error.Message : " + error.Message + " stack : " + error.StackTrace, FluxCore.LogPriority.CRITICAL );
                        Debug.LogError(error.Message + " stack : " + error.StackTrace);
                        OnComplete.Reject(error);
                    });
            }
        }
        else
        {
            // If nothing is ready but a command is still running, the cutscene waits, and that
            // command's completion calls back in.
            if (CheckIfAllCommandsCompleted())
            {
                Complete();
            }
        }
    }

    private List<CutsceneCommand> GetNextCommands()
    {

        List<CutsceneCommand> readyToStartCommandList = new List<CutsceneCommand>();
        if (commandList != null && commandList.Count > 0)
        {
            // Requirement mode applies to the whole list once any command has a requirement, so
            // commands with empty requirement lists all start together on the first pass.
            bool usesRequirements = CheckIfCutsceneUsesRequirements();
            for (int i = 0; i < commandList.Count; i++)
            {
                // Marking picked commands Inited keeps later passes from starting them again.
                if (commandList[i].CurrentState == CutsceneCommand.State.Idle && commandList[i].CurrentState != CutsceneCommand.State.Inited)
                {
                    if (!usesRequirements)
                    {
                        commandList[i].CurrentState = CutsceneCommand.State.Inited;
                        readyToStartCommandList.Add(commandList[i]);
                        // Without requirements, only the first idle command is taken, so commands
                        // run in list order, each starting when the previous one completes.
                        break;
                    }
                    // Example: A has id 1, and B and C both require 1. A starts first, A's
                    // completion starts B and C together, and the cutscene completes once both
                    // finish.
                    if (CheckIfRequirementsComplete(commandList[i]))
                    {
                        commandList[i].CurrentState = CutsceneCommand.State.Inited;
                        readyToStartCommandList.Add(commandList[i]);
                    }
                }
            }
        }
        return readyToStartCommandList;
    }

    private CutsceneCommand GetCommandWithId(int id)
    {
        foreach (CutsceneCommand item in commandList)
        {
            if (item.commandData.id == id)
            {
                return (item);
            }
        }
        return (null);
    }

    private bool CheckIfRequirementsComplete(CutsceneCommand cutsceneCommand)
    {
        // Every requirement id must match a command in commandList, because a missing id gives
        // null from GetCommandWithId, which the state check then dereferences.
        List<int> requirements = cutsceneCommand.commandData.GetRequirementList();
        for (int i = 0; i < requirements.Count; i++)
        {
            CutsceneCommand requirementCommand = GetCommandWithId(requirements[i]);
            if (requirementCommand.CurrentState == CutsceneCommand.State.Completed)
                continue;
            else
                return (false);
        }
        return (true);
    }

    private bool CheckIfCutsceneUsesRequirements()
    {
        foreach (CutsceneCommand item in commandList)
        {
            if (item.commandData.GetRequirementList().Count > 0)
                return true;
        }
        return false;
    }

    private bool CheckIfAllCommandsCompleted()
    {
        foreach (CutsceneCommand item in commandList)
        {
            if (item.CurrentState != CutsceneCommand.State.Completed)
            {
                Debug.LogWarning("Command waiting to complete : " + item.commandData.id + " command type : " + item.GetType());
                return (false);
            }
        }
        return (true);
    }

    public void Pause()
    {
        CurrentState = State.Paused;
    }

    public void Resume()
    {
        CurrentState = State.Started;
        CheckForCommandTrigger();
    }

    public void Complete()
    {
        CurrentState = State.Completed;
        if (OnComplete != null)
        {
            OnComplete.Resolve();
        }
    }
}
