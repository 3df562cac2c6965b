namespace Beltelio.Build
{
    /// <summary>
    /// Marks a build that includes the Android local notification plugin; it has no settings of its own.
    /// </summary>
    public interface AndroidLocalNotificationPreference : ISuitePreference
    {
    }
}
