using System.Collections.Generic;

namespace com.calnero.quests
{
    /// <summary>
    /// The quests the player is on, in the order they were activated.
    /// </summary>
    public class ActiveQuestCollection
    {
        private readonly List<ActiveQuest> _activeQuests = new List<ActiveQuest>();

        /// <summary>The collection's own list: activating and deactivating change it.</summary>
        public List<ActiveQuest> GetActiveQuests()
        {
            return _activeQuests;
        }

        /// <summary>The active quest of that id, or null.</summary>
        public ActiveQuest FindActiveQuestById(int id)
        {
            return _activeQuests.Find(q => q.Id == id);
        }
    }
}
