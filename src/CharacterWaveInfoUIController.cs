/*
 * Editor panel for a CharacterWave command that copies one typed character name to and from the
 * command's CharacterName parameter; nothing else is stored.
 */
using UnityEngine;
using UnityEngine.UI;

public class CharacterWaveInfoUIController : MonoBehaviour, ICutsceneCommandInfoUIController
{
    public InputField characterName;

    public CutsceneCommandData GetCommandData()
    {
        var commandData = new CutsceneCommandData();
        commandData.commandType = typeof(CharacterWave);

        // Stored as typed, with no check against the character list.
        commandData.AddParam(CharacterWave.Params.CharacterName.ToString(), characterName.text);

        return commandData;
    }

    public void SetCommandData(CutsceneCommandData commandData)
    {
        characterName.text = commandData.GetParam(CharacterWave.Params.CharacterName.ToString());
    }

    public GameObject GetGameObject()
    {
        return gameObject;
    }
}
