namespace Beltelio.Build
{
    /// <summary>
    /// Marks a build that includes the Google Play store billing plugin; it has no settings of its own.
    /// </summary>
    public interface AndroidGooglePlayStorePreference : ISuitePreference
    {
    }
}
