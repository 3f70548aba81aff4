/*
 * Toast notification event types: zero means no event, three values are dismissals.
 */
namespace LiveSyncNET
{
    public enum ToastNotificationEventType
    {
        NO_EVENT = 0,
        ACTIVATED = 1,
        DISMISSED_USER_CANCELED = 2,
        DISMISSED_APPLICATION_HIDDEN = 3,
        DISMISSED_TIMED_OUT = 4,
    }
}
