/*
 * Editor panel for a SomeTimeLaterTransition command, with two durations and a hide-mode toggle
 * moved to and from the command's parameters.
 */
using UnityEngine;
using UnityEngine.UI;

public class SomeTimeLaterInfoUIController : MonoBehaviour, ICutsceneCommandInfoUIController
{
    public InputField transitionDuration;
    public InputField textDuration;
    public Toggle isHideMode;

    public CutsceneCommandData GetCommandData()
    {
        var commandData = new CutsceneCommandData();
        commandData.commandType = typeof(SomeTimeLaterTransition);

        // float.Parse throws on empty or non-numeric text, and the parsed value is re-formatted,
        // so "0.50" becomes "0.5".
        var transitionDuration = float.Parse(this.transitionDuration.text);
        commandData.AddParam(SomeTimeLaterTransition.Params.TransitionDuration.ToString(), transitionDuration.ToString());
        var textDuration = float.Parse(this.textDuration.text);
        commandData.AddParam(SomeTimeLaterTransition.Params.TextDuration.ToString(), textDuration.ToString());
        // bool.ToString gives "True" or "False", which bool.Parse in SetCommandData reads back.
        commandData.AddParam(SomeTimeLaterTransition.Params.IsHideMode.ToString(), isHideMode.isOn.ToString());

        return commandData;
    }

    public void SetCommandData(CutsceneCommandData commandData)
    {
        transitionDuration.text = commandData.GetParam(SomeTimeLaterTransition.Params.TransitionDuration.ToString());
        textDuration.text = commandData.GetParam(SomeTimeLaterTransition.Params.TextDuration.ToString());
        // bool.Parse throws if the stored text is not a boolean string.
        isHideMode.isOn = bool.Parse(commandData.GetParam(SomeTimeLaterTransition.Params.IsHideMode.ToString()));
    }

    public GameObject GetGameObject()
    {
        return gameObject;
    }
}
