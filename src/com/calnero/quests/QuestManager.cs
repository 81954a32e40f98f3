using System.Collections;
using System.Collections.Generic;
using System.Linq;
using com.calnero.core.objective;
using com.calnero.managers;
using FluxCore.DataGenerator;
using UnityEngine;

namespace com.calnero.quests
{
    /// <summary>
    /// The quests (collection "Quests") and the player's progress on them, kept in the flux data
    /// under "Quest": which quests are active and in what state, their tasks' states, and which
    /// quests were accepted and completed. Every change is saved and told to the quest subscribers,
    /// who are also told once the data is loaded.
    /// </summary>
    public class QuestManager : BaseManager<QuestManager>
    {
        private const string CollectionName = "Quests";
        private const string FluxDataKey = "Quest";

        public QuestCollection questCollection;

        public ActiveQuestCollection activeQuestCollection = new ActiveQuestCollection();

        public RequirementController requirementController;

        private readonly List<IQuestSubscriber> _subscribers = new List<IQuestSubscriber>();

        protected override IEnumerator InitializeManager()
        {
            if (requirementController == null)
            {
                requirementController = new RequirementController();
            }
            yield return DataManager.WaitForActivation();
            ReadCollection<QuestCollection>(CollectionName, collection => questCollection = collection);
            yield return new WaitWhile(IsWaitingAnyAsset);
            LoadFluxData();
            TellSubscribers(null);
            SetManagerReady();
        }

        /// <summary>
        /// Marks the accepted and completed quests and rebuilds the active ones with their tasks.
        /// </summary>
        protected override void LoadFluxData()
        {
            FluxQuestData data = DataManager.Instance.GetFluxData<FluxQuestData>(FluxDataKey);
            activeQuestCollection.GetActiveQuests().Clear();
            foreach (Quest quest in questCollection.Quests)
            {
                quest.isAccepted = data.acceptedQuests.Contains(quest.Id);
                quest.isCompleted = data.completedQuests.Contains(quest.Id);
                QuestStateType state;
                if (data.activeQuests.TryGetValue(quest.Id, out state))
                {
                    var activeQuest = new ActiveQuest(quest);
                    activeQuest.QuestState = state;
                    foreach (ActiveTask activeTask in activeQuest.ActiveTaskList)
                    {
                        TaskState taskState;
                        if (data.taskStates.TryGetValue(activeTask.TaskId, out taskState))
                        {
                            activeTask.State = taskState;
                        }
                    }
                    activeQuestCollection.GetActiveQuests().Add(activeQuest);
                }
            }
        }

        protected override void SaveFluxData(bool isImmediate)
        {
            var data = new FluxQuestData();
            foreach (Quest quest in questCollection.Quests)
            {
                if (quest.isAccepted)
                {
                    data.acceptedQuests.Add(quest.Id);
                }
                if (quest.isCompleted)
                {
                    data.completedQuests.Add(quest.Id);
                }
            }
            foreach (ActiveQuest activeQuest in activeQuestCollection.GetActiveQuests())
            {
                data.activeQuests[activeQuest.Id] = activeQuest.QuestState;
                foreach (ActiveTask activeTask in activeQuest.ActiveTaskList)
                {
                    data.taskStates[activeTask.TaskId] = activeTask.State;
                }
            }
            DataManager.Instance.SyncFluxData(FluxDataKey, data, isImmediate);
        }

        /// <summary>
        /// The quests that are neither completed nor active and whose requirements are met, in the
        /// order of the collection.
        /// </summary>
        public List<Quest> GetActivatableQuests()
        {
            return questCollection.Quests.Where(q => !q.isCompleted && activeQuestCollection.FindActiveQuestById(q.Id) == null
                && requirementController.IsSatisfied(q, questCollection)).ToList();
        }

        /// <summary>Activates the quest anew: it is new to the player and its tasks are ready.</summary>
        public ActiveQuest ActivateQuest(int questId)
        {
            Quest quest = questCollection.FindQuestById(questId);
            quest.isAccepted = false;
            quest.isCompleted = false;
            var activeQuest = new ActiveQuest(quest);
            activeQuestCollection.GetActiveQuests().Add(activeQuest);
            Refresh(activeQuest);
            return activeQuest;
        }

        /// <summary>Takes back the player's progress: no quest is accepted or completed any more.</summary>
        public void ResetQuestProgress()
        {
            foreach (Quest quest in questCollection.Quests)
            {
                quest.isAccepted = false;
                quest.isCompleted = false;
            }
            Refresh(null);
        }

        public void DeactivateQuest(int questId)
        {
            ActiveQuest activeQuest = activeQuestCollection.FindActiveQuestById(questId);
            if (activeQuest != null)
            {
                activeQuestCollection.GetActiveQuests().Remove(activeQuest);
                Refresh(activeQuest);
            }
        }

        /// <summary>The player takes the quest on: a new quest becomes Accepted.</summary>
        public void AcceptQuest(ActiveQuest activeQuest)
        {
            activeQuest.questInfo.isAccepted = true;
            if (activeQuest.QuestState == QuestStateType.Active)
            {
                activeQuest.QuestState = QuestStateType.Accepted;
            }
            Refresh(activeQuest);
        }

        /// <summary>Completes the quest and all its tasks, and takes it off the active quests.</summary>
        public void CompleteQuest(ActiveQuest activeQuest)
        {
            activeQuest.questInfo.isCompleted = true;
            activeQuest.QuestState = QuestStateType.Completed;
            foreach (ActiveTask activeTask in activeQuest.ActiveTaskList)
            {
                activeTask.State = TaskState.Completed;
            }
            activeQuestCollection.GetActiveQuests().Remove(activeQuest);
            Refresh(activeQuest);
        }

        /// <summary>Sets the state of a task of an active quest.</summary>
        public void SetTaskState(ActiveQuest activeQuest, ActiveTask activeTask, TaskState state)
        {
            activeTask.State = state;
            Refresh(activeQuest);
        }

        /// <summary>The ids of the active quests that are still new to the player.</summary>
        public List<int> GetNewQuestIds()
        {
            return activeQuestCollection.GetActiveQuests().Where(q => q.QuestState == QuestStateType.Active).Select(q => q.Id).ToList();
        }

        private void Refresh(ActiveQuest activeQuest)
        {
            Save();
            TellSubscribers(activeQuest);
        }

        private void TellSubscribers(ActiveQuest activeQuest)
        {
            foreach (IQuestSubscriber subscriber in _subscribers.ToList())
            {
                subscriber.QuestRefreshed(activeQuest);
            }
        }

        public override void AddDelegate(ISubscriber subscriber)
        {
            _subscribers.Add((IQuestSubscriber)subscriber);
        }

        public override void RemoveDelegate(ISubscriber subscriber)
        {
            _subscribers.Remove((IQuestSubscriber)subscriber);
        }
    }
}
