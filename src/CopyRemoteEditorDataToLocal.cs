/*
 * Tool that, for a non-empty user name, sets that user and pulls cutscenes and task groups from
 * the remote store. Each handler's UpdateDataFromRemote replaces its manager's collection, and
 * both managers save to local storage once both downloads finish.
 */
using System.Collections.Generic;
using RSG;
using UnityEngine;
using UnityEngine.UI;
using Zenject;

/// <summary>
/// A tool script that will copy remote cutscene editor data to local.
/// </summary>
public class CopyRemoteEditorDataToLocal : MonoBehaviour {

	[Inject]
	private CutsceneDataManager cutsceneDataManager;

	[Inject]
	private TaskCommandDataManager taskCommandDataManager;

	[Inject]
	private CSECutsceneDataHandler cutsceneDataHandler;

	[Inject]
	private CSETaskDataHandler taskDataHandler;

	public InputField userName;

	public Button copyButton;

	private void Start() {
		copyButton.onClick.AddListener(OnCopyButtonClicked);
	}

	private void OnCopyButtonClicked() {
		if (!string.IsNullOrEmpty(userName.text)) {
			cutsceneDataManager.SetUser(userName.text);

			// These two plain promises carry the typed downloads into Promise.All, so the managers
			// are saved only after both updates resolve. If either one never resolves, nothing is
			// saved.
			Promise cutscenesLoaded = new Promise();
			Promise tasksLoaded = new Promise();

			Promise[] promises = new Promise[] { cutscenesLoaded, tasksLoaded };

			cutsceneDataHandler.UpdateDataFromRemote().Then((List<CutsceneData> data) => {
				cutscenesLoaded.Resolve();
			});

			taskDataHandler.UpdateDataFromRemote().Then((List<TaskCommandGroupData> data) => {
				tasksLoaded.Resolve();
			});

			Promise.All(promises).Then(() => {
				cutsceneDataManager.Save();
				taskCommandDataManager.Save();
			});
		}
	}
}
