namespace Beltelio.Build
{
    /// <summary>
	/// Marks a build preference as one for Google Play services; it asks for no settings of its own.
    /// </summary>
    public interface GooglePlayServicesPreference : ISuitePreference
    {
    }
}
