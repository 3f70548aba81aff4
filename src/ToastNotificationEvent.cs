namespace LiveSyncNET
{
    /// <summary>
    /// A toast notification event, as the dll hands it to ToastCallback.
    /// </summary>
    public class ToastNotificationEvent
    {
        public ToastNotificationEventType eventType;
    }
}
