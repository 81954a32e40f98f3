/*
 * Cheat for the spin timer. Prepare fills its fields with the spin manager's current interval and
 * remaining time, and adds buttons that open the spin popup or clear the time entry. Apply writes
 * both fields back to the manager.
 */
using com.calnero.managers.cheatManager;
using Zenject;

public class CheatSpin : BaseCheat
{
    [Inject] private PopupManager _popupManager;

    [Inject] private SpinManager _spinManager;

    public override void ApplyCheat()
    {
        // Calling Value on a null argument, which comes from unparsable text, throws
        // InvalidOperationException. CheatView's Apply handler shows that in an error popup.
        this._spinManager.SetTimeInterval(this.GetIntArgument("TimeIntervalAsSeconds").Value);
        this._spinManager.SetRemainingTime(this.GetFloatArgument("RemainingTime").Value);
    }

    public override void Prepare()
    {
        this.SetButtonArgument("OpenIfReady", () =>
        {
            // The spin popup opens only when a spin is ready. Otherwise the press does nothing.
            if (this._spinManager.IsSpinReady())
            {
                this._popupManager.Show<SpinPopup>();
                this._popupManager.Hide<CheatPopup>();
            }
        });
        this.SetButtonArgument("ResetTimeEntery",
            () => { this._spinManager.DeleteTimeEntry(); });
        this.SetIntArgument("TimeIntervalAsSeconds", this._spinManager.GetTimeInterval());
        this.SetFloatArgument("RemainingTime", (float) this._spinManager.GetRemainingTime());
    }
}
