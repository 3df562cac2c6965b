namespace Beltelio.Build
{
    /// <summary>
	/// Marks a build preference as one for Android local notifications; it asks for no settings of its own.
    /// </summary>
    public interface AndroidLocalNotificationPreference : ISuitePreference
    {
    }
}
