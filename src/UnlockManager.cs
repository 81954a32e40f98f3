using System.Collections.Generic;
using FluxCore.DataGenerator;

/// <summary>
/// What the player has unlocked, by type and subtype, kept in the flux data under "Unlock" so it
/// survives a restart.
/// </summary>
public class UnlockManager : SingletonComponent<UnlockManager>
{
    private const string FluxDataKey = "Unlock";

    private FluxUnlockData Data
    {
        get { return DataManager.Instance.GetFluxData<FluxUnlockData>(FluxDataKey); }
    }

    public bool IsUnlocked(UnlockType type, int subType)
    {
        List<int> subTypes;
        return Data.unlocked.TryGetValue(type.ToString(), out subTypes) && subTypes.Contains(subType);
    }

    public void Unlock(UnlockType type, int subType)
    {
        if (IsUnlocked(type, subType))
        {
            return;
        }

        FluxUnlockData data = Data;
        List<int> subTypes;
        if (!data.unlocked.TryGetValue(type.ToString(), out subTypes))
        {
            subTypes = new List<int>();
            data.unlocked[type.ToString()] = subTypes;
        }
        subTypes.Add(subType);
        DataManager.Instance.SyncFluxData(FluxDataKey, data, false);
    }
}
