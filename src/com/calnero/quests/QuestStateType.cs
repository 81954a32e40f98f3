namespace com.calnero.quests
{
    /// <summary>
    /// Where an active quest stands, in order: Active when it has just been activated and is new
    /// to the player, Accepted once the player has taken it on, Completed when its tasks are done.
    /// </summary>
    public enum QuestStateType
    {
        Active,
        Accepted,
        Completed
    }
}
