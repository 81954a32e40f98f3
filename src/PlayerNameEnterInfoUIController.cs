/*
 * Editor panel for a PlayerNameEnter command; it has no parameters, so it produces only the
 * command type, and loading does nothing.
 */
using UnityEngine;

public class PlayerNameEnterInfoUIController : MonoBehaviour, ICutsceneCommandInfoUIController
{
    public CutsceneCommandData GetCommandData()
    {
        var commandData = new CutsceneCommandData();
        commandData.commandType = typeof(PlayerNameEnter);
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
