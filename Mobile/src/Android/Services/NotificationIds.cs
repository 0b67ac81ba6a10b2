/*
 * Fixed ids for Android notifications, one number for each kind.
 */
namespace Mobile.Android.Services
{
    public enum NotificationIds
    {
        RemoteAccessForegroundService = 1,
        AudioStreaming = 2,
        RunningFileOperationForeground = 3,
        FirstFileOperation = 4
    }
}
