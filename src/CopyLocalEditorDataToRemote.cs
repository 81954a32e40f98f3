/*
 * Tool that pushes every local cutscene and task group to the remote store under a user name typed
 * into a field. On click with a non-empty name, it sets that user on the cutscene manager and
 * calls each handler's SaveOrUpdate without a callback. All requests start together and are not
 * awaited. Each entry that already exists remotely raises its own confirmation prompt.
 */
using UnityEngine;
using UnityEngine.UI;
using Zenject;

/// <summary>
/// A tool script that will copy local cutscene editor data to remote.
/// </summary>
public class CopyLocalEditorDataToRemote : MonoBehaviour {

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

			foreach (CutsceneData cutsceneData in cutsceneDataManager.cutsceneDataCollection.cutsceneList) {
				cutsceneDataHandler.SaveOrUpdate(cutsceneData, null);
			}

			foreach (TaskCommandGroupData taskCommandGroupData in taskCommandDataManager.dataCollection.taskCommandGroupList) {
				taskDataHandler.SaveOrUpdate(taskCommandGroupData, null);
			}
		}
	}
}
