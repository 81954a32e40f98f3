namespace FluxCore
{
    /// <summary>
    /// A local notification of one kind and the text it shows.
    /// </summary>
    public class NotificationInformationGeneral
    {
        public NotificationType type;
        public string text;

        public NotificationInformationGeneral(NotificationType type)
        {
            this.type = type;
        }
    }
}
