/*
 * Edits the zoom level and duration of a CameraZoomTo cutscene command. GetCommandData parses both
 * fields as floats and stores them as strings in a new record, so non-numeric text throws.
 * SetCommandData copies the stored strings back without checking them.
 */
using UnityEngine;
using UnityEngine.UI;

public class CameraZoomToInfoUIController : MonoBehaviour , ICutsceneCommandInfoUIController {
	public InputField zoomLevel;
	public InputField duration;
	
	public CutsceneCommandData GetCommandData() {
		CutsceneCommandData commandData = new CutsceneCommandData();
		commandData.commandType = typeof(CameraZoomTo);
		commandData.AddParam(CameraZoomTo.Params.ZoomLevel.ToString() , float.Parse(zoomLevel.text).ToString());
		commandData.AddParam(CameraZoomTo.Params.Duration.ToString() , float.Parse(duration.text).ToString());
		return commandData;
	}

	public void SetCommandData(CutsceneCommandData commandData) {
		zoomLevel.text = commandData.GetParam(CameraZoomTo.Params.ZoomLevel.ToString());
		duration.text = commandData.GetParam(CameraZoomTo.Params.Duration.ToString());
	}

	public GameObject GetGameObject() {
		return gameObject;
	}
}
