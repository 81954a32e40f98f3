/*
 * Editor panel for a SpawnCustomer command without parameters: the produced command has only its
 * type set, and SetCommandData ignores its input.
 */
using UnityEngine;

public class SpawnCustomerInfoUIController : MonoBehaviour, ICutsceneCommandInfoUIController
{
    public CutsceneCommandData GetCommandData()
    {
        var commandData = new CutsceneCommandData();
        commandData.commandType = typeof(SpawnCustomer);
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
