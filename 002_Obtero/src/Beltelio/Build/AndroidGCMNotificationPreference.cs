namespace Beltelio.Build
{
    /// <summary>
    /// Marks a build that includes the Android push notification (GCM) plugin; it has no settings of its own.
    /// </summary>
    public interface AndroidGCMNotificationPreference : ISuitePreference
    {
    }
}
