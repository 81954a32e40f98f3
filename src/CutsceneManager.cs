using System;
using FluxCore;
using RSG;
using Zenject;

public class CutsceneManager {
	[Inject] CutsceneCommand.Factory cutsceneCommandFactory;
	[Inject] CutsceneDataManager cutsceneDataManager;
	[Inject] CharacterManager characterManager;
	[Inject] private CutsceneSignal cutsceneSignal;
	public static CutsceneManager Instance;
	
	public Cutscene currentCutscene;

	public CutsceneManager() {
		Instance = this;
	}

	/// <summary>
	/// Returns null for an unknown name. Each call builds new command instances from the factory,
	/// keyed by the command type name.
	/// </summary>
	public Cutscene GetCutscene(string cutsceneName) {
		CutsceneData data = cutsceneDataManager.GetCutsceneDataByName(cutsceneName);
		Cutscene cutscene = null;
		if (data != null) {
			cutscene = new Cutscene();
			cutscene.CutSceneId = data.name;
			foreach (var commandData in data.commandDataList) {
				CutsceneCommand command = cutsceneCommandFactory.Create(commandData.commandType.ToString());
				command.commandData = commandData;
				command.cutsceneName = cutsceneName;
				cutscene.commandList.Add(command);
			}
		}

		return cutscene;
	}
	
	public Cutscene GetCutscene(CutsceneData cutsceneData) {
		Cutscene cutscene = null;
		if (cutsceneData != null) {
			cutscene = new Cutscene();
			cutscene.CutSceneId = cutsceneData.name;
			foreach (var commandData in cutsceneData.commandDataList) {
				CutsceneCommand command = cutsceneCommandFactory.Create(commandData.commandType.ToString());
				command.commandData = commandData;
				command.cutsceneName = cutsceneData.name;
				cutscene.commandList.Add(command);
			}
		}

		return cutscene;
	}

	
	/// <summary>
	/// Plays cutscene with matching name
	/// </summary>
	/// <param name="cutsceneName"></param>
	public IPromise PlayCutsceneByName(string cutsceneName) {
		Cutscene cutscene = GetCutscene(cutsceneName);
		if (cutscene != null) {
			SetCutScene(cutscene);
			return StartCutscene();
		}

		return Promise.Resolved();
	}
	
	/// <summary>
	/// Plays cutscene with a given cutscene data
	/// </summary>
	/// <param name="cutsceneData"></param>
	public IPromise PlayCutSceneByData(CutsceneData cutsceneData) {
		Cutscene cutscene = GetCutscene(cutsceneData);
		SetCutScene(cutscene);
		return StartCutscene();
	}
	
	/// <summary>
	/// Sets current cutscene , could only be executed of there's no running cutscene at the moment and current cutscene is null
	/// </summary>
	/// <param name="cutscene"></param>
	/// <returns></returns>
	public bool SetCutScene(Cutscene cutscene) {
		if (currentCutscene != null) {
			return false;
		}

		currentCutscene = cutscene;

		return true;
	}
	
	/// <summary>
	/// Starts current cutscene from beginning if it is idle
	/// </summary>
	public IPromise StartCutscene() {
		if (currentCutscene == null) {
			// Rejected promises here carry the reason in Exception.Source, not in Message.
			return Promise.Rejected(new Exception {Source = "CutsceneManager.StartCutscene Current Cutscene is null"});
		}

		if (currentCutscene.CurrentState == Cutscene.State.Idle) {
			UnityEngine.Debug.Log("CutsceneManager cutscene started : " + currentCutscene.CutSceneId);
			// Fires the cutscene signal and disables item interaction before the first command
			// runs, and AfterCutsceneComplete undoes both.
			BeforeCutsceneStart();
			IPromise result;
			try {
				result = currentCutscene.Start();
			} catch {
				// A first step that throws as it starts frees the slot too, and the error goes on.
				OnCutsceneComplete();
				throw;
			}
			// Clearing currentCutscene on completion or failure is what lets the next SetCutScene
			// succeed.
			result.Then(OnCutsceneComplete);
			result.Catch(error => OnCutsceneComplete());
			return result;
		}

		return Promise.Rejected(
			new Exception {Source = "CutsceneManager.StartCutscene Current CutsceneState is not Idle"});
	}


	/// <summary>
	/// Gets called when the cutscene is completed
	/// </summary>
	private void OnCutsceneComplete() {
		UnityEngine.Debug.Log("CutScene Completed");
		currentCutscene = null;
		AfterCutsceneComplete();
	}

	/// <summary>
	/// Pause current cutscene , returns false if there's no cutscene running or if the current cutscene is not started
	/// </summary>
	/// <returns></returns>
	public bool PauseCutscene() {
		if (currentCutscene == null) {
			return false;
		}

		if (currentCutscene.CurrentState == Cutscene.State.Started) {
			UnityEngine.Debug.Log("CutsceneManager cutscene paused : " + currentCutscene.CutSceneId);
			currentCutscene.Pause();
			return true;
		}

		return false;
	}

	/// <summary>
	/// Resumes Current cutscene , returns false if there's no cutscene running or the cutscene is not paused
	/// </summary>
	/// <returns></returns>
	public bool ResumeCutscene() {
		if (currentCutscene == null) {
			return false;
		}

		if (currentCutscene.CurrentState == Cutscene.State.Paused) {
			UnityEngine.Debug.Log("CutsceneManager cutscene resumed : " + currentCutscene.CutSceneId);
			currentCutscene.Resume();
			return true;
		}

		return false;
	}

	private void BeforeCutsceneStart() {
		cutsceneSignal.Fire(true);
		SingletonComponent<ItemInteractionManager>.Instance.IsEnabled = false;
	}
	
	private void AfterCutsceneComplete() {
		cutsceneSignal.Fire(false);
		SingletonComponent<ItemInteractionManager>.Instance.IsEnabled = true;
	}

	/// <summary>
	/// Is there any Cutscene running?
	/// </summary>
	/// <returns></returns>
	public bool IsAnyCutsceneRunning() {
		// True for any set cutscene, including one that is paused or not yet started.
		return (currentCutscene != null);
	}
}

public class CutsceneSignal : Signal<CutsceneSignal, bool> {
}
