/*
 * Start loads the scene named Match3Scene through the injected loading manager and does not call
 * Complete here; the command data carries no parameters.
 */
using FluxCore;
using RSG;
using UnityEngine;
using Zenject;

public class StartMatch3 : CutsceneCommand {
	[Inject] private LoadingManager loadingManager;

	public override void Start() {
		base.Start();

		loadingManager.Load("Match3Scene", null);
	}

	public override void Complete() {
		base.Complete();
	}

	public override CutsceneCommandResponse GetCommandResponse() {
		return null;
	}

	public override void ProcessCommandData() {
		if (commandData == null) {
			return;
		}
	}
}
