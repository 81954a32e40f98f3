using Zenject;

/// <summary>
/// Fired with (isEnter, isCutsceneRunning) when the skin selection panel opens or closes; also
/// remembers whether a selection is open.
/// </summary>
public class SkinSelectionSignal : Signal<SkinSelectionSignal, bool, bool>
{
    private bool isInSelection;

    public bool IsInSelection()
    {
        return isInSelection;
    }

    public void EnterSelection(bool isCutsceneRunning)
    {
        isInSelection = true;
        Fire(true, isCutsceneRunning);
    }

    public void ExitSelection(bool isCutsceneRunning)
    {
        isInSelection = false;
        Fire(false, isCutsceneRunning);
    }
}
