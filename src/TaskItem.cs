/*
 * Shows one quest's current task as a row in a tasks popup, with its star price, an optional step
 * slider or timer, and one action button. Init must run before Start, which sets a default layout,
 * subscribes to the quest manager's timed-task event and calls Fill to choose the layout from
 * quest state and task type. A click either starts a timed task or completes the task. When stars
 * are due, the flow goes through PlaySpendAnimation, which runs the star tweens and only then
 * invokes the callback that deducts stars, closes the popup and notifies the quest manager.
 */
using System;
using System.Linq;
using FluxCore;
using FluxCore.Adaptors;
using DG.Tweening;
using Zenject;
using UnityEngine;
using UnityEngine.UI;
using Ralrovan.Managers.ExchangeManager;
using Ralrovan.Managers.InventoryManager;
using Ralrovan.Managers.NetworkManager;
using com.calnero.core.objective;
using com.calnero.quests;
using com.calnero.managers.exchangeManager;
using com.calnero.managers.inventoryManager;
using com.calnero.managers.serverManager;
using com.calnero.localization;
using com.calnero.localization.ui;
using com.calnero.sounds;

public class TaskItem : MonoBehaviour
{
    public ActiveQuest ActiveQuest { get; private set; }

    public ActiveTask ActiveTask { get; private set; }

    [Inject]
    private PopupManager popupManager;

    [Inject]
    private ExtendedQuestManager extendedQuestManager;

    [Inject]
    private SoundManager soundManager;

    [SerializeField]
    private GameObject StarTweenUIObjectPrefab;

    [SerializeField]
    private SpriteCollection TaskIconCollection;

    [SerializeField]
    private Animator Animator;

    [Header("Main Child Objects")]
    [SerializeField]
    private Image TaskImage;

    [SerializeField]
    private Button TaskButton;

    [SerializeField]
    private Text StarButtonText;

    [SerializeField]
    private Text CoinButtonText;

    [SerializeField]
    private Text DoItText;

    [SerializeField]
    private Text TaskDescription;

    [Header("Mini Star Tween")]
    [SerializeField]
    private Image MiniStarTween;

    [SerializeField]
    private Text MiniStarTweenText;

    [Header("Timer Child Objects")]
    [SerializeField]
    private GameObject TimerArea;

    [SerializeField]
    private TimeDifferenceUI Timer;

    [SerializeField]
    private Animator TimerAnimator;

    [SerializeField]
    private GameObject StarArea;

    [SerializeField]
    private GameObject CoinArea;

    [SerializeField]
    private GameObject DoItArea;

    [SerializeField]
    private Image StarImage;

    [Header("Stepped Child Objects")]
    [SerializeField]
    private TaskItemSlider TaskItemSlider;

    private TasksPopup _tasksPopup;

    private int _starAmount;

    private PointerArrow _arrow;

    private bool _timedTask;

    private bool _stepQuest;

    /// <summary>
    /// Must be called before Start, because Start and Fill read ActiveQuest at once and every later
    /// flow closes or locks the popup through _tasksPopup.
    /// </summary>
    public void Init(ActiveQuest activeQuest, TasksPopup tasksPopup)
    {
        _tasksPopup = tasksPopup;
        ActiveQuest = activeQuest;
    }

    private void Start()
    {
        // The Button component starts disabled and stays so until SetInteraction(true) is called,
        // so the row ignores clicks until then.
        TaskButton.enabled = false;
        TaskButton.onClick.AddListener(OnTaskButtonClick);
        TaskDescription.text = SingletonComponent<LocalizationManager>.Instance.GetLocalizedString(ActiveQuest.questInfo.Name);
        // The icon key is "task_" plus the quest Id, so quest 7 looks up the sprite "task_7".
        TaskImage.sprite = TaskIconCollection.GetSprite("task_" + ActiveQuest.Id);
        TimerArea.SetActive(false);
        TaskButton.gameObject.SetActive(true);
        MiniStarTween.gameObject.SetActive(false);
        TaskItemSlider.gameObject.SetActive(false);
        TimerArea.gameObject.SetActive(false);
        CoinArea.gameObject.SetActive(false);
        StarArea.gameObject.SetActive(true);
        DoItArea.gameObject.SetActive(false);
        // Removed again in OnDestroy, so the manager does not keep calling Fill on a destroyed
        // row.
        extendedQuestManager.OnTimedTaskComplete += OnTimedTaskFinish;
        Fill();
    }

    private void Fill()
    {
        // Relies on the ordering of QuestStateType. Any state below Completed gets its current
        // task and a price. Completed or later hides the button and shows the last task's price.
        if (ActiveQuest.QuestState < QuestStateType.Completed)
        {
            ActiveTask = extendedQuestManager.GetActiveTask(ActiveQuest);
            // _starAmount is what a click charges. The TimeSuccess branch later resets it to 0, so
            // the final step costs nothing.
            _starAmount = ActiveTask.TaskInfo.Price.Value;
            StarButtonText.text = _starAmount.ToString();
            // More than one task makes this a stepped quest. For example, 3 tasks with 1 completed
            // start the slider at 1 of 3, and CompleteTask advances it by one.
            if (ActiveQuest.ActiveTaskList.Count > 1)
            {
                _stepQuest = true;
                int completedTaskCount = ActiveQuest.ActiveTaskList.FindAll((ActiveTask activeTask) => activeTask.State == TaskState.Completed).Count;
                TaskItemSlider.gameObject.SetActive(true);
                TaskItemSlider.Init(completedTaskCount, ActiveQuest.ActiveTaskList.Count);
            }
            if (ActiveTask.TaskInfo.Type == 1)
            {
                // The pointer arrow is added only when the manager returns at most one quest for
                // Accepted..Completed. OnTaskButtonClick destroys it on the first click.
                if (extendedQuestManager.GetActiveQuests(QuestStateType.Accepted, QuestStateType.Completed).Count <= 1)
                {
                    _arrow = PointerArrow.AddArrow(TaskButton.transform as RectTransform, PointerArrow.Direction.Up, 25);
                }
            }
            else if (ActiveTask.TaskInfo.Type == PayXStarWaitYMinute.TaskType)
            {
                _timedTask = true;
                // Refreshing first makes the branches below read the current timer state, not a
                // stale one.
                extendedQuestManager.RefreshTimedTaskStatus(ActiveTask);
                if (ActiveTask.State == TaskState.Ready)
                {
                    TimerArea.SetActive(true);
                    // The Y parameter is read as minutes, so "1.5" shows a static 90-second
                    // duration before the timer starts. float.Parse throws if the value is not
                    // numeric.
                    float waitSeconds = float.Parse(ActiveTask.TaskInfo.TaskParameters.Find((TaskParameter taskParameter) => taskParameter.Key == PayXStarWaitYMinute.YParameterName).Value) * 60f;
                    Timer.SetTimeSpan(TimeSpan.FromSeconds(waitSeconds));
                }
                else if (ActiveTask.State == TaskState.Timing)
                {
                    TimerArea.SetActive(true);
                    TimerAnimator.enabled = true;
                    // The remaining time is the finish time minus server time, truncated to whole
                    // seconds. When it runs out, the callback closes the whole popup.
                    Timer.SetCountdown((int)(extendedQuestManager.GetCountdownFinishTimeOfTask(ActiveTask) - Timestamp.GetServerDateTime()).TotalSeconds, 0.5f);
                    Timer.SetCompleteCallback(delegate
                    {
                        _tasksPopup.Close();
                    });
                    CoinArea.gameObject.SetActive(true);
                    StarArea.gameObject.SetActive(false);
                    DoItArea.gameObject.SetActive(false);
                    CoinButtonText.text = "2000";
                }
                else if (ActiveTask.State == TaskState.TimeSuccess)
                {
                    // The wait is over. Clearing the callback stops the old countdown from closing
                    // the popup, and a zero price makes CompleteTask skip the spend animation.
                    TimerArea.SetActive(false);
                    Timer.SetCompleteCallback(null);
                    _starAmount = 0;
                    CoinArea.gameObject.SetActive(false);
                    StarArea.gameObject.SetActive(false);
                    DoItArea.gameObject.SetActive(true);
                    DoItText.text = "Do!";
                }
            }
            else
            {
                Debug.LogError("Unknown task type for " + ActiveQuest + " " + ActiveTask.TaskInfo.Type);
            }
        }
        else
        {
            TaskButton.gameObject.SetActive(false);
            // Uses the price of the task with the highest Order. Last() throws if the quest has no
            // tasks.
            _starAmount = (from activeTask in ActiveQuest.ActiveTaskList
                            orderby activeTask.TaskInfo.Order
                            select activeTask).Last().TaskInfo.Price.Value;
            StarButtonText.text = _starAmount.ToString();
        }
    }

    private void OnTaskButtonClick()
    {
        // Disabled at once, so a second tap cannot start the spend or completion flow twice.
        TaskButton.enabled = false;
        if (_arrow != null)
        {
            UnityEngine.Object.Destroy(_arrow.gameObject);
        }
        if (_timedTask)
        {
            // Ready pays and starts the timer. Timing reopens the timed-task popup. Any other
            // state, such as TimeSuccess, completes the task.
            if (ActiveTask.State == TaskState.Ready)
            {
                StartTimedTask();
            }
            else if (ActiveTask.State == TaskState.Timing)
            {
                _tasksPopup.Close();
                popupManager.Show<TimedTaskPopup>().Init(ActiveTask, true);
            }
            else
            {
                CompleteTask();
            }
        }
        else
        {
            CompleteTask();
        }
    }

    private void OnTimedTaskFinish(int taskId)
    {
        // The event fires for every timed task, so only this row's task triggers a refill. A row
        // of a completed quest has no active task.
        if (ActiveTask != null && taskId == ActiveTask.TaskId)
        {
            // Re-running Fill rebuilds the row from the task's new state without recreating it.
            Fill();
        }
    }

    private void CompleteTask()
    {
        // Locks the whole popup for the flow. PlaySpendAnimation unlocks it when its tween
        // completes, while the free path simply closes the popup.
        _tasksPopup.SetInteraction(interactable: false);
        int taskId = extendedQuestManager.GetActiveTask(ActiveQuest).TaskId;
        LogManager.Instance.logAction(200201, taskId);
        if (_stepQuest)
        {
            TaskItemSlider.IncreaseValue();
        }
        if (_starAmount > 0)
        {
            // The order inside the callback is: deduct stars, close the popup, complete the task
            // in the manager, then log completion.
            PlaySpendAnimation(delegate
            {
                InventoryManager.Instance.Process(new ExchangeData(ExchangeType.BUY, (int)ScoreType.Star, -1 * _starAmount), 200201, taskId);
                _tasksPopup.Close();
                extendedQuestManager.CompleteTask(ActiveTask);
                LogManager.Instance.logAction(200202, ActiveTask.TaskId);
            });
        }
        else
        {
            LogManager.Instance.logAction(200202, ActiveTask.TaskId);
            _tasksPopup.Close();
            extendedQuestManager.CompleteTask(ActiveTask);
        }
    }

    private void StartTimedTask()
    {
        PlaySpendAnimation(delegate
        {
            InventoryManager.Instance.Process(new ExchangeData(ExchangeType.BUY, (int)ScoreType.Star, -1 * _starAmount));
            _tasksPopup.Close();
            // Starting the timer takes a callback. There the state is refreshed, and
            // TimedTaskPopup opens only if the task really entered Timing.
            extendedQuestManager.StartQuestTimer(ActiveTask, delegate
            {
                extendedQuestManager.RefreshTimedTaskStatus(ActiveTask);
                if (ActiveTask.State == TaskState.Timing)
                {
                    popupManager.Show<TimedTaskPopup>().Init(ActiveTask, false);
                }
                else
                {
                    Debug.Log("TimedTaskPopup didnt open for " + ActiveTask + " timer finished.");
                }
            });
        });
    }

    private void PlaySpendAnimation(Action callback)
    {
        // The check uses the negative price, so a price of 5 checks a BUY of -5 stars. If it
        // fails, the popup closes, NoStarPopup appears and the callback never runs, so nothing is
        // deducted or completed.
        if (ExchangeManager.Instance.CheckExchangeValidity(new ExchangeData(ExchangeType.BUY, (int)ScoreType.Star, -1 * _starAmount)).isValid)
        {
            soundManager.PlaySound("3");
            int starIndex = 0;
            // Spawns price minus one extra stars, 0.2 s apart. The loop leaves starIndex at price
            // minus one, or at 0 for a price of 0 or 1, so the main star always goes last. With a
            // price of 5, four stars start at 0, 0.2, 0.4 and 0.6 s and the main one at 0.8 s.
            for (starIndex = 0; starIndex < _starAmount - 1; starIndex++)
            {
                GameObject starTweenUI = UnityEngine.Object.Instantiate(StarTweenUIObjectPrefab, _tasksPopup.transform, worldPositionStays: false);
                // Each star starts at the Star drop-float terminal, jumps onto the mini star in
                // 0.75 s and is destroyed on arrival.
                starTweenUI.transform.position = DropFloatController.Terminals[DropFloatTerminalType.Star].transform.position;
                DOTween.Sequence().AppendInterval(starIndex * 0.2f).Append(starTweenUI.transform.DOJump(MiniStarTween.transform.position, 2f, 1, 0.75f).SetEase(Ease.InQuad))
                    .AppendCallback(delegate
                    {
                        UnityEngine.Object.Destroy(starTweenUI);
                    });
            }
            GameObject mainStarTweenUI = UnityEngine.Object.Instantiate(StarTweenUIObjectPrefab, _tasksPopup.transform, worldPositionStays: false);
            mainStarTweenUI.transform.position = DropFloatController.Terminals[DropFloatTerminalType.Star].transform.position;
            // Only the main star's sequence continues after landing. It fades the button over 0.2
            // s, hides it, shows the price text and lifts it 15 units in 0.15 s. Only at the end
            // is interaction restored and the callback run.
            DOTween.Sequence().AppendInterval(starIndex * 0.2f).Append(mainStarTweenUI.transform.DOJump(MiniStarTween.transform.position, 2f, 1, 0.75f).SetEase(Ease.InQuad))
                .AppendCallback(delegate
                {
                    UnityEngine.Object.Destroy(mainStarTweenUI);
                })
                .Append(TaskButton.image.DOFade(0f, 0.2f))
                .AppendCallback(delegate
                {
                    TaskButton.gameObject.SetActive(false);
                    MiniStarTween.gameObject.SetActive(true);
                    // The label uses TaskInfo.Price directly, not _starAmount.
                    MiniStarTweenText.text = "-" + ActiveTask.TaskInfo.Price.Value.ToString();
                })
                .Append(MiniStarTween.rectTransform.DOMoveY(MiniStarTween.rectTransform.position.y + 15f, 0.15f))
                .OnComplete(delegate
                {
                    _tasksPopup.SetInteraction(interactable: true);
                    MiniStarTween.gameObject.SetActive(false);
                    callback();
                });
        }
        else
        {
            _tasksPopup.Close();
            popupManager.Show<NoStarPopup>();
        }
    }

    private void OnDestroy()
    {
        extendedQuestManager.OnTimedTaskComplete -= OnTimedTaskFinish;
    }

    public void SetInteraction(bool value)
    {
        // Toggles only the Button component, so the button stays visible but ignores clicks while
        // disabled.
        TaskButton.enabled = value;
    }

    public void PlayEnterAnimation()
    {
        Animator.SetTrigger("Enter");
    }

    public void PlayExitAnimation()
    {
        Animator.SetBool("Exit", value: true);
        // The 0.5 s delay lets the Exit animation play before the object is destroyed. OnDestroy
        // then unsubscribes the event.
        UnityEngine.Object.Destroy(base.gameObject, 0.5f);
    }
}
