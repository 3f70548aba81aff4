/*
 * Defines four toast action activation types, numbered 0 to 3.
 */
namespace LiveSyncNET
{
    public enum ToastActionActivationType
    {
        Foreground = 0,
        Background = 1,
        Protocol = 2,
        System = 3,
    }
}
