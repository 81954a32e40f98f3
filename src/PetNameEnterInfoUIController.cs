/*
 * Editor panel for a PetNameEnter command with no parameters; it produces only the command type,
 * and loading sets nothing.
 */
using UnityEngine;

public class PetNameEnterInfoUIController : MonoBehaviour, ICutsceneCommandInfoUIController
{
    public CutsceneCommandData GetCommandData()
    {
        var commandData = new CutsceneCommandData();
        commandData.commandType = typeof(PetNameEnter);
        return commandData;
    }

    public void SetCommandData(CutsceneCommandData commandData)
    {
    }

    public GameObject GetGameObject()
    {
        return gameObject;
    }
}
