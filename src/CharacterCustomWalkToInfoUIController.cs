/*
 * Edits a CharacterCustomWalkTo cutscene command: a character name, a state name, a speed and a
 * target locator picked through a sibling locator selection component that Awake looks up.
 * GetCommandData packs the controls into a new command record, with the locator as JSON, and
 * SetCommandData unpacks a stored record into them.
 */
using UnityEngine;
using UnityEngine.UI;

public class CharacterCustomWalkToInfoUIController : MonoBehaviour , ICutsceneCommandInfoUIController{
	private CSELocatorSelectionController locatorSelectionController;
	
	public InputField characterName;
	public InputField stateName;
	public InputField speed;
	
	private void Awake() {
		locatorSelectionController = GetComponent<CSELocatorSelectionController>();
	}

	public CutsceneCommandData GetCommandData() {
		LocatorData locatorData = locatorSelectionController.GetLocatorData();
		
		CutsceneCommandData commandData = new CutsceneCommandData();
		commandData.commandType = typeof(CharacterCustomWalkTo);
		commandData.AddParam(CharacterCustomWalkTo.Params.CharacterName.ToString() , characterName.text);
		commandData.AddParam(CharacterCustomWalkTo.Params.StateName.ToString() , stateName.text);
		// Speed is stored exactly as typed, with no float parsing, so any text, including empty,
		// is accepted here.
		commandData.AddParam(CharacterCustomWalkTo.Params.Speed.ToString() , speed.text);
		commandData.AddParam(CharacterCustomWalkTo.Params.TargetLocator.ToString(),JsonSupport.Serialize<LocatorData>(locatorData));
		
		return commandData;
	}

	public void SetCommandData(CutsceneCommandData commandData) {
		characterName.text = commandData.GetParam(CharacterCustomWalkTo.Params.CharacterName.ToString());
		stateName.text = commandData.GetParam(CharacterCustomWalkTo.Params.StateName.ToString());
		speed.text = commandData.GetParam(CharacterCustomWalkTo.Params.Speed.ToString());
		LocatorData locatorData = JsonSupport.LoadFromString<LocatorData>(commandData.GetParam(CharacterCustomWalkTo.Params.TargetLocator.ToString()));
		// A record whose locator text does not load leaves the current locator selection
		// unchanged.
		if (locatorData != null) {
			locatorSelectionController.SetLocatorData(locatorData);
		}
	}


	public GameObject GetGameObject() {
		return gameObject;
	}
}
