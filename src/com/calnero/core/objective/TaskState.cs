namespace com.calnero.core.objective
{
    /// <summary>
    /// Where a task stands: Ready to be done; a timed task is Timing until its wait is over, then
    /// TimeSuccess until it is claimed; Completed once done.
    /// </summary>
    public enum TaskState
    {
        Ready,
        Timing,
        TimeSuccess,
        Completed
    }
}
