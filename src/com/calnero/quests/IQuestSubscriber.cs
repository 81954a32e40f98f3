namespace com.calnero.quests
{
    /// <summary>
    /// Told by QuestManager whenever an active quest changes.
    /// </summary>
    public interface IQuestSubscriber : ISubscriber
    {
        void QuestRefreshed(ActiveQuest quest);
    }
}
