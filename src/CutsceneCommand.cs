/*
 * Base class for cutscene steps, created by name through the nested Zenject factory. Subclasses
 * override ProcessCommandData and GetCommandResponse, whose base versions throw, and call Complete
 * when done. Start must run before Complete, because Start creates the OnCompleted promise that
 * Complete resolves.
 */
using System;
using UnityEngine;
using RSG;

public class CutsceneCommand
{
    public enum State
    {
        Idle,
        Started,
        Completed,
        Inited
    }

    public class Factory : Zenject.Factory<string, CutsceneCommand>
    {
        [Zenject.Inject]
        private Zenject.DiContainer container = null;
        public CutsceneCommand Create(string type)
        {
            // The type string must be a name Type.GetType can resolve. A resolved object that is
            // not a CutsceneCommand yields null.
            return container.Resolve(Type.GetType(type)) as CutsceneCommand;
        }
    }
    public string cutsceneName;
    public CutsceneCommandData commandData;
    public State CurrentState ;
    public Promise<CutsceneCommandResponse> OnStarted;
    public Promise OnCompleted;

    public CutsceneCommand(CutsceneCommandData commandData)
    {
        this.commandData = commandData;
    }

	public CutsceneCommand ()
	{

	}

	public virtual void Start()
    {
        ProcessCommandData();
		CurrentState = State.Started;
        OnStarted = new Promise<CutsceneCommandResponse>();
        OnCompleted = new Promise();
        Debug.Log("Command Started " +this.GetType() +" for cutscene : "+cutsceneName);
		OnStarted.Resolve( GetCommandResponse() );
    }

	public virtual void Update ()
	{
	}

    public virtual void Complete()
    {
		// State is set before resolving, so Cutscene's completion handler already sees this
		// command as Completed.
		CurrentState = State.Completed;
        Debug.Log("Command Completed " +this.GetType() +" for cutscene : "+cutsceneName);
	
		OnCompleted.Resolve();
    }

	public virtual CutsceneCommandResponse GetCommandResponse()
	{
		throw new System.Exception("GetCommandResponse not implemented");
	}

    public virtual void ProcessCommandData()
    {
        throw new System.Exception("ProcessParams not implemented");
    }
}
