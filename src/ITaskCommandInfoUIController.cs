using UnityEngine;

/// <summary>
/// The editor's panel for one task command type: shows a command's parameters and builds the
/// command data from what was entered.
/// </summary>
public interface ITaskCommandInfoUIController
{
    void SetCommandData(TaskCommandData commandData);

    TaskCommandData GetCommandData();

    GameObject GetGameObject();
}
