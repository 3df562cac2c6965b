namespace Beltelio.Build
{
    /// <summary>
    /// Marks a build that includes the Google Play services plugin; it has no settings of its own.
    /// </summary>
    public interface GooglePlayServicesPreference : ISuitePreference
    {
    }
}
