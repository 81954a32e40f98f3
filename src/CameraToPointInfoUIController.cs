/*
 * Edits the parameters of a CameraToPoint cutscene command. GetCommandData reads a duration field
 * and a locator from a sibling locator selection component into a new command record, and
 * SetCommandData writes a stored record back into those controls. The locator travels as JSON
 * text, and the component is looked up in Awake, so Awake must run before either method.
 */
using UnityEngine;
using UnityEngine.UI;

public class CameraToPointInfoUIController : MonoBehaviour, ICutsceneCommandInfoUIController {
	private CSELocatorSelectionController locatorSelectionController;
	
	public InputField duration;

	
	private void Awake() {
		locatorSelectionController = GetComponent<CSELocatorSelectionController>();
	}

	public CutsceneCommandData GetCommandData() {
		LocatorData locatorData = locatorSelectionController.GetLocatorData();
		
		CutsceneCommandData commandData = new CutsceneCommandData();
		
		commandData.commandType = typeof(CameraToPoint);
		commandData.AddParam(CameraToPoint.Params.Duration.ToString() , float.Parse(duration.text).ToString());
		commandData.AddParam(CameraToPoint.Params.TargetLocator.ToString(),JsonSupport.Serialize<LocatorData>(locatorData));
		return commandData;
	}

	public void SetCommandData(CutsceneCommandData commandData) {
		duration.text = commandData.GetParam(CameraToPoint.Params.Duration.ToString());
		LocatorData locatorData = JsonSupport.LoadFromString<LocatorData>(commandData.GetParam(CameraToPoint.Params.TargetLocator.ToString()));
		if (locatorData != null) {
			locatorSelectionController.SetLocatorData(locatorData);
		}
	}

	public GameObject GetGameObject() {
		return gameObject;
		
	}
}
