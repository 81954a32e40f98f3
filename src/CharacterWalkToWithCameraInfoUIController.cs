/*
 * Editor panel for a CharacterWalkToWithCamera command, built like the walk-to panel: a character
 * name field and a locator picked through a CSELocatorSelectionController on this GameObject,
 * saved as JSON in the TargetLocator parameter.
 */
using UnityEngine;
using UnityEngine.UI;

public class CharacterWalkToWithCameraInfoUIController : MonoBehaviour, ICutsceneCommandInfoUIController
{
    public InputField characterName;

    private CSELocatorSelectionController locatorSelectionController;

    private void Awake()
    {
        // GetComponent searches only this GameObject; the reference is cached here and used by
        // both data methods.
        locatorSelectionController = GetComponent<CSELocatorSelectionController>();
    }

    public CutsceneCommandData GetCommandData()
    {
        var locatorData = locatorSelectionController.GetLocatorData();

        var commandData = new CutsceneCommandData();
        commandData.commandType = typeof(CharacterWalkToWithCamera);

        commandData.AddParam(CharacterWalkToWithCamera.Params.CharacterName.ToString(), characterName.text);

        commandData.AddParam(CharacterWalkToWithCamera.Params.TargetLocator.ToString(), JsonSupport.Serialize(locatorData));

        return commandData;
    }

    public void SetCommandData(CutsceneCommandData commandData)
    {
        characterName.text = commandData.GetParam(CharacterWalkToWithCamera.Params.CharacterName.ToString());

        var locatorData = JsonSupport.LoadFromString<LocatorData>(commandData.GetParam(CharacterWalkToWithCamera.Params.TargetLocator.ToString()));
        // A null result from JsonSupport skips SetLocatorData, which keeps whatever locator was
        // already selected.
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
