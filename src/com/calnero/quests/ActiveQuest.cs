/*
 * Wraps a Quest with progress state: a new one starts Active, with one Ready ActiveTask per quest
 * task in ascending Order.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using com.calnero.core.objective;
using com.calnero.managers.exchangeManager;

namespace com.calnero.quests
{
    /// <summary>
    /// A quest the player is on: its state and its tasks with their progress.
    /// </summary>
    [Serializable]
    public class ActiveQuest
    {
        public Quest questInfo;
        public QuestStateType QuestState;
        public List<ActiveTask> ActiveTaskList = new List<ActiveTask>();

        public int Id
        {
            get { return questInfo.Id; }
        }

        public ActiveQuest(Quest quest)
        {
            questInfo = quest;
            QuestState = QuestStateType.Active;
            // OrderBy is stable, so tasks with equal Order keep the quest's sequence.
            ActiveTaskList = quest.Tasks.OrderBy(t => t.Order).Select(t => new ActiveTask(t, TaskState.Ready)).ToList();
        }

        public List<ExchangeData> GetRewards()
        {
            // The quest's own list is returned, not a copy.
            return questInfo.Rewards;
        }

        public override string ToString()
        {
            return "Quest " + Id + " (" + QuestState + ")";
        }
    }
}
