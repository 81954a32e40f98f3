using System;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Shows a duration on its label: a fixed time span, or a countdown on the real clock refreshed
/// every tick seconds. When the countdown reaches zero the complete callback runs once.
/// </summary>
public class TimeDifferenceUI : MonoBehaviour
{
    /// <summary>
    /// The label the time is written to; this object's own Text when left empty.
    /// </summary>
    [SerializeField] private Text Label;

    private bool _isCounting;
    private float _endTime;
    private float _tick;
    private float _nextRefreshTime;
    private Action _onComplete;

    /// <summary>
    /// Counts down from the given seconds. A negative value counts as zero; the callback runs on
    /// the next update, so it may still be set after this call.
    /// </summary>
    public void SetCountdown(int seconds, float tick)
    {
        _endTime = Time.unscaledTime + Mathf.Max(0, seconds);
        _tick = tick;
        _isCounting = true;
        ShowRemaining();
    }

    /// <summary>
    /// Shows a fixed duration and stops any countdown.
    /// </summary>
    public void SetTimeSpan(TimeSpan timeSpan)
    {
        _isCounting = false;
        Show(timeSpan);
    }

    /// <summary>
    /// Runs when the countdown reaches zero; null removes it.
    /// </summary>
    public void SetCompleteCallback(Action onComplete)
    {
        _onComplete = onComplete;
    }

    private void Update()
    {
        if (!_isCounting)
        {
            return;
        }
        if (Time.unscaledTime >= _endTime)
        {
            _isCounting = false;
            Show(TimeSpan.Zero);
            if (_onComplete != null)
            {
                _onComplete();
            }
        }
        else if (Time.unscaledTime >= _nextRefreshTime)
        {
            ShowRemaining();
        }
    }

    private void ShowRemaining()
    {
        _nextRefreshTime = Time.unscaledTime + _tick;
        Show(TimeSpan.FromSeconds(Mathf.Ceil(Mathf.Max(0f, _endTime - Time.unscaledTime))));
    }

    /// <summary>
    /// Minutes and seconds, with the hours in front from one hour on ("4:05", "1:02:03").
    /// </summary>
    private void Show(TimeSpan timeSpan)
    {
        if (Label == null)
        {
            Label = GetComponent<Text>();
        }
        Label.text = timeSpan.TotalHours >= 1
            ? string.Format("{0}:{1:00}:{2:00}", (int)timeSpan.TotalHours, timeSpan.Minutes, timeSpan.Seconds)
            : string.Format("{0}:{1:00}", timeSpan.Minutes, timeSpan.Seconds);
    }
}
