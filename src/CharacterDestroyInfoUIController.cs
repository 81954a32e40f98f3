/*
 * Editor panel for a CharacterDestroy cutscene command: GetCommandData copies the typed character
 * name into a new command's CharacterName parameter, and SetCommandData copies it back into the
 * field.
 */
using UnityEngine;
using UnityEngine.UI;

public class CharacterDestroyInfoUIController : MonoBehaviour, ICutsceneCommandInfoUIController
{
    public InputField characterName;

    public CutsceneCommandData GetCommandData()
    {
        var commandData = new CutsceneCommandData();
        commandData.commandType = typeof(CharacterDestroy);

        // The name is stored exactly as typed, with no check against any character list.
        commandData.AddParam(CharacterDestroy.Params.CharacterName.ToString(), characterName.text);

        return commandData;
    }

    public void SetCommandData(CutsceneCommandData commandData)
    {
        characterName.text = commandData.GetParam(CharacterDestroy.Params.CharacterName.ToString());
    }

    public GameObject GetGameObject()
    {
        return gameObject;
    }
}
