/*
 * A cutscene command that runs the mask transition effect and completes when the effect's promise
 * resolves. ProcessCommandData parses the mode and both durations from the command record. Start
 * then either instantiates a new effect prefab for the hide, or reuses an effect already in the
 * scene for the reveal.
 */
using System;
using DG.Tweening;
using FluxCore;
using RSG;
using UnityEngine;
using Zenject;

public class SomeTimeLaterTransition : CutsceneCommand {
	public bool isHideMode;

	public float transitionDuration = 1.5f;
	public float textDuration = 2f;

	public enum Params { IsHideMode, TransitionDuration, TextDuration}

	public override void Start() {
		base.Start();

		SomeTimeLaterTransEffect effect;
		 
		if (isHideMode) {
			GameObject go = UnityEngine.Object.Instantiate(Resources.Load("Prefabs/TransitionEffect/SomeTimeLater")) as GameObject;
			effect = go.GetComponentInChildren<SomeTimeLaterTransEffect>();
			
			effect.Initialize(Camera.main.transform, SomeTimeLaterTransEffect.Mode.Hide, transitionDuration, textDuration);
			effect.StartSequence().Then(() => {
				Complete();
			});
			
		} else {
			GameObject go =
				SingletonComponent<SceneResourceHolder>.Instance.GetGameObjectOnScene("SomeTimeLaterCanvas");
			// The reveal looks for an object named SomeTimeLaterCanvas. Passing true also finds
			// the effect on an inactive child. If the object or the effect is missing, an error is
			// logged, but the command still completes so the cutscene goes on.
			effect = go?.GetComponentInChildren<SomeTimeLaterTransEffect>(true);

			if (effect != null) {
				effect.Initialize(Camera.main.transform, SomeTimeLaterTransEffect.Mode.Reveal, transitionDuration, textDuration);
				effect.StartSequence().Then(() => {
					Complete();
				});
			} else {
				Debug.LogError("SomeTimeLaterTransEffect not found");
				Complete();
			}
		}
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

		// float.Parse and bool.Parse throw on a missing or malformed value; IsHideMode must read
		// as "true" or "false", in any letter case.
		transitionDuration = float.Parse(commandData.GetParam(Params.TransitionDuration.ToString()));
		textDuration = float.Parse(commandData.GetParam(Params.TextDuration.ToString()));
		isHideMode = bool.Parse(commandData.GetParam(Params.IsHideMode.ToString()));
	}
}
