using FluxCore.DataGenerator;
using UnityEngine;

/// <summary>
/// The player's level: the next level to play, from 1. It is the level of the common flux data
/// ("Common"), which the save choice and the friend lists show.
/// </summary>
public class MockScoreManager : SingletonComponent<MockScoreManager>
{
    private const string FluxDataKey = "Common";

    private FluxCommonData Data
    {
        get { return DataManager.Instance.GetFluxData<FluxCommonData>(FluxDataKey); }
    }

    public int GetLevel()
    {
        return Mathf.Max(1, Data.Level);
    }

    /// <summary>
    /// After a win: moves to the next level and saves it at once, so the win is kept even if the
    /// game closes before the reward screen ends.
    /// </summary>
    public void IncreaseAndCommitLevel()
    {
        FluxCommonData data = Data;
        data.Level = GetLevel() + 1;
        DataManager.Instance.SyncFluxData(FluxDataKey, data, false);
    }

    /// <summary>
    /// Writes the level into the common data and sends it at once; a new player's level 1 is
    /// written the first time.
    /// </summary>
    public void Submit()
    {
        FluxCommonData data = Data;
        data.Level = GetLevel();
        DataManager.Instance.SyncFluxData(FluxDataKey, data, true);
    }
}
