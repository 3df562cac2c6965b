namespace Beltelio.Build
{
    /// <summary>
	/// Marks a build preference as one for the Google Play store; it asks for no settings of its own.
    /// </summary>
    public interface AndroidGooglePlayStorePreference : ISuitePreference
    {
    }
}
