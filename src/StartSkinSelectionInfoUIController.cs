/*
 * Editor panel for the StartSkinSelection command. It copies the single ItemId parameter between
 * an input field and command data.
 */
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// StartSkinSelection command info ui controller.
/// </summary>
public class StartSkinSelectionInfoUIController : MonoBehaviour, ICutsceneCommandInfoUIController {
	public InputField itemId;

	public CutsceneCommandData GetCommandData() {
		CutsceneCommandData commandData = new CutsceneCommandData();
		commandData.commandType = typeof(StartSkinSelection);

		// The field text is stored as is, so an empty field gives an empty id.
		commandData.AddParam(StartSkinSelection.Params.ItemId.ToString(), itemId.text);
		return commandData;
	}

	public void SetCommandData(CutsceneCommandData commandData) {
		itemId.text = commandData.GetParam(StartSkinSelection.Params.ItemId.ToString());
	}

	public GameObject GetGameObject() {
		return this.gameObject;
	}
}
