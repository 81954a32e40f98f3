using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using com.calnero.core.objective;
using com.calnero.managers;
using com.calnero.managers.inventoryManager;
using com.calnero.quests;
using Assets.Manager.TimeManager;
using FluxCore.Adaptors;
using UnityEngine;
using Zenject;

/// <summary>
/// The café's quest flow over QuestManager: activates the next quests of the chain, completes
/// tasks (running each task's command group), pays a finished quest's rewards and tells when it
/// ends an episode or an area, and times the timed tasks through TimeManager entries of its own
/// object (key "Task_" + task id), which MainSceneLoader rebinds on every start.
/// </summary>
public class ExtendedQuestManager : BaseManager<ExtendedQuestManager>, ITimeRegister
{
    /// <summary>The task parameter naming the task command group that completing the task runs.</summary>
    public const string TaskCommandGroupParameterName = "TaskCommandGroup";

    private const string TimerKeyPrefix = "Task_";
    private const int QuestRewardActionId = 200203;

    [Inject] private TaskCommandController _taskCommandController;
    [Inject] private EpisodeDataManager _episodeDataManager;

    /// <summary>The last quest of each episode, by episode id.</summary>
    public Dictionary<int, int> EpisodeLastQuest = new Dictionary<int, int>();

    /// <summary>A timed task's wait is over; the task id.</summary>
    public event Action<int> OnTimedTaskComplete;

    /// <summary>The last quest of an area's last episode is completed; the area id and the quest.</summary>
    public event Action<int, ActiveQuest> OnAreaComplete;

    /// <summary>The last quest of an episode is completed, and its area goes on; the episode id and the quest.</summary>
    public event Action<int, ActiveQuest> OnEpisodeComplete;

    protected override bool IsUseAssetLoader { get { return false; } }

    private QuestManager QuestManager
    {
        get { return QuestManager.Instance; }
    }

    protected override IEnumerator InitializeManager()
    {
        yield return QuestManager.WaitForActivation();
        yield return TaskTypeService.WaitForActivation();
        yield return TimeManager.WaitForActivation();
        _episodeDataManager.Init();
        List<Quest> quests = QuestManager.questCollection.Quests;
        foreach (EpisodeData episode in _episodeDataManager.GetEpisodeList())
        {
            List<Quest> episodeQuests = quests.FindAll(q => q.EpisodeId == episode.id);
            Quest lastQuest = episodeQuests.Find(q => !episodeQuests.Any(other => other.Requirements.Contains(q.Id)));
            if (lastQuest != null)
            {
                EpisodeLastQuest[episode.id] = lastQuest.Id;
            }
        }
        SetManagerReady();
    }

    #region Quests
    /// <summary>
    /// Activates every quest whose requirements are now completed; false when there was none.
    /// </summary>
    public bool ActivateNextQuest()
    {
        List<Quest> quests = QuestManager.GetActivatableQuests();
        foreach (Quest quest in quests)
        {
            QuestManager.ActivateQuest(quest.Id);
        }
        return quests.Count > 0;
    }

    /// <summary>
    /// Restarts the chain at the given quests: they are activated anew and every other quest is
    /// neither accepted nor completed. False when the list is empty.
    /// </summary>
    public bool ActivateNextQuest(List<int> questIds)
    {
        QuestManager.ResetQuestProgress();
        foreach (int questId in questIds)
        {
            QuestManager.ActivateQuest(questId);
        }
        return questIds.Count > 0;
    }

    /// <summary>
    /// The quests that must be completed before the quest, all the way back, in the order of the
    /// quest data; with includeQuest the quest itself too.
    /// </summary>
    public List<int> GetBackTraceQuests(int questId, bool includeQuest)
    {
        var backTrace = new HashSet<int>();
        var toVisit = new Stack<int>(QuestManager.questCollection.FindQuestById(questId).Requirements);
        while (toVisit.Count > 0)
        {
            int id = toVisit.Pop();
            if (backTrace.Add(id))
            {
                foreach (int requirement in QuestManager.questCollection.FindQuestById(id).Requirements)
                {
                    toVisit.Push(requirement);
                }
            }
        }
        if (includeQuest)
        {
            backTrace.Add(questId);
        }
        return QuestManager.questCollection.Quests.Where(q => backTrace.Contains(q.Id)).Select(q => q.Id).ToList();
    }

    /// <summary>
    /// The task command groups that the back-traced quests' tasks run, in the order they run.
    /// </summary>
    public List<string> GetBackTraceCutScenes(int questId, bool includeQuest)
    {
        return GetBackTraceQuests(questId, includeQuest)
            .SelectMany(id => QuestManager.questCollection.FindQuestById(id).Tasks.OrderBy(t => t.Order))
            .Select(t => t.GetParameter(TaskCommandGroupParameterName))
            .Where(group => group != null)
            .ToList();
    }

    /// <summary>The active quests in any of the given states.</summary>
    public List<ActiveQuest> GetActiveQuests(params QuestStateType[] states)
    {
        return QuestManager.activeQuestCollection.GetActiveQuests().Where(q => states.Contains(q.QuestState)).ToList();
    }
    #endregion

    #region Tasks
    /// <summary>The quest's first task, by order, that is not completed.</summary>
    public ActiveTask GetActiveTask(ActiveQuest activeQuest)
    {
        return activeQuest.ActiveTaskList.OrderBy(t => t.TaskInfo.Order).FirstOrDefault(t => t.State != TaskState.Completed);
    }

    /// <summary>
    /// Completes the task and runs its task command group. The task's last quest is then completed:
    /// its rewards are paid, an episode or area it ends is told, and the next quests are activated.
    /// </summary>
    public void CompleteTask(ActiveTask activeTask)
    {
        ActiveQuest activeQuest = FindQuestOfTask(activeTask);
        if (activeQuest.QuestState == QuestStateType.Active)
        {
            QuestManager.AcceptQuest(activeQuest);
        }
        TimeManager.Instance.deleteTimeEntryLog(gameObject, TimerKeyPrefix + activeTask.TaskId);
        QuestManager.SetTaskState(activeQuest, activeTask, TaskState.Completed);

        string group = activeTask.TaskInfo.GetParameter(TaskCommandGroupParameterName);
        if (group != null)
        {
            TaskCommandController.ExecuteCommandGroup(_taskCommandController.GetTaskCommandListOfGroup(group));
        }

        if (activeQuest.ActiveTaskList.TrueForAll(t => t.State == TaskState.Completed))
        {
            CompleteQuest(activeQuest);
        }
    }

    private void CompleteQuest(ActiveQuest activeQuest)
    {
        foreach (var reward in activeQuest.GetRewards())
        {
            InventoryManager.Instance.Process(reward, QuestRewardActionId, activeQuest.Id);
        }
        QuestManager.CompleteQuest(activeQuest);

        if (EpisodeLastQuest.ContainsValue(activeQuest.Id))
        {
            EpisodeData episode = _episodeDataManager.GetEpisodeById(EpisodeLastQuest.First(pair => pair.Value == activeQuest.Id).Key);
            bool isAreaEnd = _episodeDataManager.GetEpisodeList().Last(e => e.areaId == episode.areaId) == episode;
            if (isAreaEnd)
            {
                if (OnAreaComplete != null)
                {
                    OnAreaComplete(episode.areaId, activeQuest);
                }
            }
            else if (OnEpisodeComplete != null)
            {
                OnEpisodeComplete(episode.id, activeQuest);
            }
        }
        ActivateNextQuest();
    }

    private ActiveQuest FindQuestOfTask(ActiveTask activeTask)
    {
        return QuestManager.activeQuestCollection.GetActiveQuests().Find(q => q.ActiveTaskList.Contains(activeTask));
    }
    #endregion

    #region Timed tasks
    /// <summary>
    /// Starts the wait of a paid timed task, then calls back.
    /// </summary>
    public void StartQuestTimer(ActiveTask activeTask, Action callback)
    {
        TimeManager.Instance.startTimeEntry(gameObject, TimerKeyPrefix + activeTask.TaskId, TaskTypeService.Instance.GetWaitSeconds(activeTask.TaskInfo), false);
        QuestManager.SetTaskState(FindQuestOfTask(activeTask), activeTask, TaskState.Timing);
        callback();
    }

    /// <summary>When the wait of a timing task is over, on the server clock.</summary>
    public DateTime GetCountdownFinishTimeOfTask(ActiveTask activeTask)
    {
        TimeEntry entry = TimeManager.Instance.getActiveEntryLog(gameObject, TimerKeyPrefix + activeTask.TaskId);
        return entry != null ? entry.beginDate.AddSeconds(entry.durationSeconds) : Timestamp.GetServerDateTime();
    }

    /// <summary>
    /// A timing task whose wait is over, or whose timer is gone, becomes TimeSuccess.
    /// </summary>
    public void RefreshTimedTaskStatus(ActiveTask activeTask)
    {
        if (activeTask.State == TaskState.Timing && GetCountdownFinishTimeOfTask(activeTask) <= Timestamp.GetServerDateTime())
        {
            TimeManager.Instance.deleteTimeEntryLog(gameObject, TimerKeyPrefix + activeTask.TaskId);
            QuestManager.SetTaskState(FindQuestOfTask(activeTask), activeTask, TaskState.TimeSuccess);
        }
    }

    public void onTimeFinish(string subscribeKey, int callTimes = 1)
    {
        int taskId = int.Parse(subscribeKey.Substring(TimerKeyPrefix.Length));
        ActiveQuest activeQuest = QuestManager.activeQuestCollection.GetActiveQuests().Find(q => q.ActiveTaskList.Any(t => t.TaskId == taskId));
        if (activeQuest == null)
        {
            return;
        }
        ActiveTask activeTask = activeQuest.ActiveTaskList.Find(t => t.TaskId == taskId);
        if (activeTask.State == TaskState.Timing)
        {
            QuestManager.SetTaskState(activeQuest, activeTask, TaskState.TimeSuccess);
        }
        if (OnTimedTaskComplete != null)
        {
            OnTimedTaskComplete(taskId);
        }
    }
    #endregion

    public override void AddDelegate(ISubscriber subscriber)
    {
    }

    public override void RemoveDelegate(ISubscriber subscriber)
    {
    }
}
