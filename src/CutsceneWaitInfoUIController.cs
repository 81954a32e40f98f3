using System.Globalization;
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

        // float.Parse throws on empty or non-numeric text. The field is read in the user's culture
        // and the number is stored in the invariant one, which CutsceneWait reads.
        var time = float.Parse(duration.text);
        commandData.AddParam(CutsceneWait.Params.Duration.ToString(), time.ToString(CultureInfo.InvariantCulture));

        return commandData;
    }

    public void SetCommandData(CutsceneCommandData commandData)
    {
        duration.text = float.Parse(commandData.GetParam(CutsceneWait.Params.Duration.ToString()), CultureInfo.InvariantCulture).ToString();
    }

    public GameObject GetGameObject()
    {
        return gameObject;
    }
}
