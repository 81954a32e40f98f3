using FluxCore.DataGenerator;

/// <summary>
/// Which tutorials the player has completed, kept in the flux data under "Tutorial" so they survive
/// a restart.
/// </summary>
public class TutorialManager : SingletonComponent<TutorialManager>
{
    private const string FluxDataKey = "Tutorial";

    private FluxTutorialData Data
    {
        get { return DataManager.Instance.GetFluxData<FluxTutorialData>(FluxDataKey); }
    }

    public bool IsTutorialComplete(TutorialDataType type)
    {
        return Data.completedTutorials.Contains(type.ToString());
    }

    public void CompleteTutorial(TutorialDataType type)
    {
        if (IsTutorialComplete(type))
        {
            return;
        }

        FluxTutorialData data = Data;
        data.completedTutorials.Add(type.ToString());
        DataManager.Instance.SyncFluxData(FluxDataKey, data, false);
    }
}
