namespace Beltelio.Build
{
    /// <summary>
	/// Marks a build preference as one for the advertising id; it asks for no settings of its own.
    /// </summary>
    public interface AdvertisingIdPreference : ISuitePreference
    {
    }
}
