/*
 * Editor panel for a StartDialog command that stores one typed value as the DialogId parameter and
 * loads it back.
 */
using UnityEngine;
using UnityEngine.UI;

public class StartDialogInfoUIController : MonoBehaviour, ICutsceneCommandInfoUIController
{
    public InputField characterName;

    public CutsceneCommandData GetCommandData()
    {
        var commandData = new CutsceneCommandData();
        commandData.commandType = typeof(StartDialog);

        // The field named characterName holds the dialog id; its text is stored unchanged.
        commandData.AddParam(StartDialog.Params.DialogId.ToString(), characterName.text);

        return commandData;
    }

    public void SetCommandData(CutsceneCommandData commandData)
    {
        characterName.text = commandData.GetParam(StartDialog.Params.DialogId.ToString());
    }

    public GameObject GetGameObject()
    {
        return gameObject;
    }
}
