using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Editor panel for a CutsceneWait step. Its single duration must be a valid float.
/// </summary>
public class CutsceneWaitInfoUIController : MonoBehaviour, ICutsceneCommandInfoUIController
{
    public InputField duration;

    public CutsceneCommandData GetCommandData()
    {
        var commandData = new CutsceneCommandData();
        commandData.commandType = typeof(CutsceneWait);

        // float.Parse throws on empty or non-numeric text. Parsing first also stores the number in
        // a normalised form.
        var time = float.Parse(duration.text);
        commandData.AddParam(CutsceneWait.Params.Duration.ToString(), time.ToString());

        return commandData;
    }

    public void SetCommandData(CutsceneCommandData commandData)
    {
        duration.text = commandData.GetParam(CutsceneWait.Params.Duration.ToString());
    }

    public GameObject GetGameObject()
    {
        return gameObject;
    }
}
