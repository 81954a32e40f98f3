/*
 * A cutscene command that starts the dialog named by its DialogId parameter. It completes when the
 * dialog manager reports a dialog end to a private subscriber.
 */
using System;
using FluxCore;
using UnityEngine;

public class StartDialog : CutsceneCommand {
	public string dialogId;
	
	public enum Params { DialogId }

	public override void Start() {
		base.Start();

		var subscriber = new DialogSub();
		SingletonComponent<DialogManager>.Instance.AddDelegate(subscriber);
		// The end handler is set before StartDialog is called, so an end reported during that call
		// is still caught. The subscriber unregisters itself before the command completes.
		subscriber.OnDialogEnd = () => {
			SingletonComponent<DialogManager>.Instance.RemoveDelegate(subscriber);
			Complete();
		};
		
		SingletonComponent<DialogManager>.Instance.StartDialog(dialogId);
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

		dialogId = commandData.GetParam(Params.DialogId.ToString());
	}



	private class DialogSub : IDialogSubscriber {
		public Action OnDialogEnd;
		
		public void CancelSubscription() {
		}

		public void DialogEnded(Dialog dialog) {
			OnDialogEnd?.Invoke();
		}

		public void DialogStarted(Dialog dialog) {
		}

		public void SpeechPassed(Speech speech) {
		}

		public void SpeechStarted(Speech speech) {
		}

		public void Subscribe() {
		}
	}
}
