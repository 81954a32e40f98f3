/*
 * Edits a CharacterCreateAndSet cutscene command: a character name, three rotation components and
 * a position locator chosen through a sibling locator selection component found in Awake.
 * GetCommandData builds a new command record from the controls, and SetCommandData loads a stored
 * record back into them, using the same parameter keys.
 */
using UnityEngine;
using UnityEngine.UI;

public class CharacterCreateAndSetInfoUIController : MonoBehaviour , ICutsceneCommandInfoUIController{
	private CSELocatorSelectionController locatorSelectionController;
	
	public InputField characterName;
	public InputField rotationX;
	public InputField rotationY;
	public InputField rotationZ;
	

	private void Awake() {
		locatorSelectionController = GetComponent<CSELocatorSelectionController>();
	}

	public CutsceneCommandData GetCommandData() {
		LocatorData locatorData = locatorSelectionController.GetLocatorData();
		
		CutsceneCommandData commandData = new CutsceneCommandData();
		commandData.commandType = typeof(CharacterCreateAndSet);
		// The name is stored exactly as typed, with no parsing.
		commandData.AddParam(CharacterCreateAndSet.Params.CharacterName.ToString() , characterName.text);
		// Each rotation value is parsed and printed again, so the record holds the float's own
		// string form, e.g. "090" becomes "90"; text that is not a number throws and no record is
		// returned.
		commandData.AddParam(CharacterCreateAndSet.Params.RotationX.ToString() , float.Parse(rotationX.text).ToString());
		commandData.AddParam(CharacterCreateAndSet.Params.RotationY.ToString() , float.Parse(rotationY.text).ToString());
		commandData.AddParam(CharacterCreateAndSet.Params.RotationZ.ToString() , float.Parse(rotationZ.text).ToString());		
		
		commandData.AddParam(CharacterCreateAndSet.Params.PositionLocator.ToString(),JsonSupport.Serialize<LocatorData>(locatorData));
		
		return commandData;
	}

	public void SetCommandData(CutsceneCommandData commandData) {
		characterName.text = commandData.GetParam(CharacterCreateAndSet.Params.CharacterName.ToString());
		rotationX.text = commandData.GetParam(CharacterCreateAndSet.Params.RotationX.ToString());
		rotationY.text = commandData.GetParam(CharacterCreateAndSet.Params.RotationY.ToString());
		rotationZ.text = commandData.GetParam(CharacterCreateAndSet.Params.RotationZ.ToString());
		LocatorData locatorData = JsonSupport.LoadFromString<LocatorData>(commandData.GetParam(CharacterCreateAndSet.Params.PositionLocator.ToString()));
		// A record whose locator text does not load leaves the current locator selection as it is.
		if (locatorData != null) {
			locatorSelectionController.SetLocatorData(locatorData);
		}
		
	}

	public GameObject GetGameObject() {
		return gameObject;
	}
}
