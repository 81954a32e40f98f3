/*
 * Editor panel for a CharacterLookAt command that moves two free-text fields, the character name
 * and the target locator, between the input fields and the command's CharacterName and
 * TargetLocator parameters.
 */
using UnityEngine;
using UnityEngine.UI;

public class CharacterLookAtInfoUIController : MonoBehaviour, ICutsceneCommandInfoUIController
{
    public InputField characterName;
    public InputField targetLocator;

    public CutsceneCommandData GetCommandData()
    {
        var commandData = new CutsceneCommandData();
        commandData.commandType = typeof(CharacterLookAt);

        commandData.AddParam(CharacterLookAt.Params.CharacterName.ToString(), characterName.text);

        // The locator is stored exactly as typed; nothing here checks that it exists.
        commandData.AddParam(CharacterLookAt.Params.TargetLocator.ToString(), targetLocator.text);

        return commandData;
    }

    public void SetCommandData(CutsceneCommandData commandData)
    {
        characterName.text = commandData.GetParam(CharacterLookAt.Params.CharacterName.ToString());
        targetLocator.text = commandData.GetParam(CharacterLookAt.Params.TargetLocator.ToString());
    }

    public GameObject GetGameObject()
    {
        return gameObject;
    }
}
