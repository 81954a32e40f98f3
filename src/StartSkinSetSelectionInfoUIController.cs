/*
 * Editor panel for the StartSkinSetSelection command. It copies the single SkinSetId parameter
 * between an input field and command data as raw text.
 */
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// StartSkinSetSelection command info ui controller.
/// </summary>
public class StartSkinSetSelectionInfoUIController : MonoBehaviour, ICutsceneCommandInfoUIController {
	public InputField skinsetId;

	public CutsceneCommandData GetCommandData() {
		CutsceneCommandData commandData = new CutsceneCommandData();
		commandData.commandType = typeof(StartSkinSetSelection);

		commandData.AddParam(StartSkinSetSelection.Params.SkinSetId.ToString(), skinsetId.text);
		return commandData;
	}

	public void SetCommandData(CutsceneCommandData commandData) {
		// Loading overwrites whatever the field holds with the stored parameter value.
		skinsetId.text = commandData.GetParam(StartSkinSetSelection.Params.SkinSetId.ToString());
	}

	public GameObject GetGameObject() {
		return this.gameObject;
	}
}
