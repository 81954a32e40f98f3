using System.Collections.Generic;
using UnityEngine;

namespace com.calnero.quests
{
    /// <summary>
    /// Every quest of the game, read from the "Quests" collection.
    /// </summary>
    public class QuestCollection : ScriptableObject
    {
        public List<Quest> Quests = new List<Quest>();

        /// <summary>The quest of that id, or null.</summary>
        public Quest FindQuestById(int id)
        {
            return Quests.Find(q => q.Id == id);
        }
    }
}
