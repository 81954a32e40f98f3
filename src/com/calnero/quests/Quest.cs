using System;
using System.Collections.Generic;
using com.calnero.core.objective;
using com.calnero.managers.exchangeManager;
using Newtonsoft.Json;

namespace com.calnero.quests
{
    /// <summary>
    /// A quest as the quest data gives it: its name key, the episode it belongs to, the quests that
    /// must be completed before it, its tasks and its rewards; and whether the player has accepted
    /// and completed it.
    /// </summary>
    [Serializable]
    public class Quest
    {
        public int Id;
        public string Name;
        public int EpisodeId;
        public List<int> Requirements = new List<int>();
        public List<TaskInfo> Tasks = new List<TaskInfo>();
        public List<ExchangeData> Rewards = new List<ExchangeData>();

        [JsonIgnore]
        public bool isAccepted;

        [JsonIgnore]
        public bool isCompleted;
    }
}
