/*
 * Editor panel for a CharacterWalkTo command: a typed character name plus a target chosen through
 * a CSELocatorSelectionController on the same GameObject. The locator data is stored as a JSON
 * string and read back on load.
 */
using UnityEngine;
using UnityEngine.UI;

public class CharacterWalkToInfoUIController : MonoBehaviour, ICutsceneCommandInfoUIController
{
    public InputField characterName;

    private CSELocatorSelectionController locatorSelectionController;

    private void Awake()
    {
        // Cached in Awake because GetCommandData and SetCommandData both use it; the component
        // must sit on this same GameObject.
        locatorSelectionController = GetComponent<CSELocatorSelectionController>();
    }

    public CutsceneCommandData GetCommandData()
    {
        var locatorData = locatorSelectionController.GetLocatorData();

        var commandData = new CutsceneCommandData();
        commandData.commandType = typeof(CharacterWalkTo);

        commandData.AddParam(CharacterWalkTo.Params.CharacterName.ToString(), characterName.text);

        commandData.AddParam(CharacterWalkTo.Params.TargetLocator.ToString(), JsonSupport.Serialize(locatorData));

        return commandData;
    }

    public void SetCommandData(CutsceneCommandData commandData)
    {
        characterName.text = commandData.GetParam(CharacterWalkTo.Params.CharacterName.ToString());

        var locatorData = JsonSupport.LoadFromString<LocatorData>(commandData.GetParam(CharacterWalkTo.Params.TargetLocator.ToString()));
        // When deserialization yields null, the current locator selection is left unchanged.
        if (locatorData != null)
        {
            locatorSelectionController.SetLocatorData(locatorData);
        }
    }

    public GameObject GetGameObject()
    {
        return gameObject;
    }
}
