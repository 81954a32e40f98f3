using com.calnero.core.objective;
using FluxCore.Adaptors;
using UnityEngine;
using UnityEngine.UI;
using Zenject;

/// <summary>
/// The wait of a paid timed task: counts down to its end and closes then, or on OK or the cross.
/// Opened from the task list, closing it opens the list again.
/// </summary>
public class TimedTaskPopup : BasePopup
{
    [Inject]
    private ExtendedQuestManager _extendedQuestManager;

    [SerializeField]
    private TimeDifferenceUI Timer;

    [SerializeField]
    private Button OkButton;

    [SerializeField]
    private Button CloseButton;

    private bool _isFromTaskList;

    /// <summary>
    /// Called right after Show: the timing task, and whether the task list opened it.
    /// </summary>
    public void Init(ActiveTask activeTask, bool isFromTaskList)
    {
        _isFromTaskList = isFromTaskList;
        Timer.SetCountdown((int)(_extendedQuestManager.GetCountdownFinishTimeOfTask(activeTask) - Timestamp.GetServerDateTime()).TotalSeconds, 0.5f);
        Timer.SetCompleteCallback(Close);
    }

    private void Start()
    {
        OkButton.onClick.AddListener(Close);
        CloseButton.onClick.AddListener(Close);
    }

    public override void OnEscapePressed()
    {
        Close();
    }

    private void Close()
    {
        PopupManager.Hide(this);
        if (_isFromTaskList)
        {
            TaskMenu.Create();
        }
    }
}
