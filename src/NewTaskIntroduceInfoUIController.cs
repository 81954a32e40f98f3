/*
 * Editor panel for a NewTaskIntroduce command, which carries no parameters: GetCommandData returns
 * only the command type, and SetCommandData has nothing to load.
 */
using UnityEngine;
using UnityEngine.UI;

public class NewTaskIntroduceInfoUIController : MonoBehaviour, ICutsceneCommandInfoUIController
{
    public CutsceneCommandData GetCommandData()
    {
        var commandData = new CutsceneCommandData();
        commandData.commandType = typeof(NewTaskIntroduce);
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
