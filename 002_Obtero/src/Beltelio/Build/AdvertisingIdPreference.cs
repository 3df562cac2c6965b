namespace Beltelio.Build
{
    /// <summary>
    /// Marks a build that includes the advertising id plugin; it has no settings of its own.
    /// </summary>
    public interface AdvertisingIdPreference : ISuitePreference
    {
    }
}
