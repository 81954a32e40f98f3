using com.calnero.core.objective;
using FluxCore.Adaptors;
using UnityEngine;

/// <summary>
/// Marker on the "WorldCanvas" above a map item counting down a timed task; it removes itself when
/// the wait is over.
/// </summary>
public class TimedQuestMapIndicator : MonoBehaviour
{
    [SerializeField] private TimeDifferenceUI Timer;

    public void SetTask(ActiveTask activeTask)
    {
        var finishTime = ExtendedQuestManager.Instance.GetCountdownFinishTimeOfTask(activeTask);
        Timer.SetCountdown((int)(finishTime - Timestamp.GetServerDateTime()).TotalSeconds, 0.5f);
        Timer.SetCompleteCallback(() => Destroy(gameObject));
    }
}
