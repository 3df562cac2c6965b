namespace Beltelio.Build
{
    /// <summary>
	/// Defines the Google Play Game Services settings Preference interface.
    /// </summary>
    public interface GooglePlayGameServicesPreference : ISuitePreference
    {
        /// <summary>
        /// Gets or sets the Google Play Game Services app id.
        /// </summary>
        string googlePlayGameServicesAppId { get; set; }
    }

}
