namespace com.calnero.quests
{
    /// <summary>
    /// Decides whether a quest may be activated: every quest it requires must be completed.
    /// </summary>
    public class RequirementController
    {
        public bool IsSatisfied(Quest quest, QuestCollection questCollection)
        {
            return quest.Requirements.TrueForAll(id => questCollection.FindQuestById(id).isCompleted);
        }
    }
}
