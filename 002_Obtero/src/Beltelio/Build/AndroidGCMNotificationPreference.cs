namespace Beltelio.Build
{
    /// <summary>
	/// Marks a build preference as one for Android push notifications (GCM); it asks for no settings of its own.
    /// </summary>
    public interface AndroidGCMNotificationPreference : ISuitePreference
    {
    }
}
