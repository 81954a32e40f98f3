namespace FluxCore
{
    /// <summary>
    /// The kinds of local notification; one of each kind can be scheduled at a time.
    /// </summary>
    public enum NotificationType
    {
        Life
    }
}
