using UnityEngine;

/// <summary>
/// The settings panel of one cutscene command type in the editor: fills itself from a command's
/// data and gives the edited data back.
/// </summary>
public interface ICutsceneCommandInfoUIController
{
    CutsceneCommandData GetCommandData();
    void SetCommandData(CutsceneCommandData commandData);
    GameObject GetGameObject();
}
