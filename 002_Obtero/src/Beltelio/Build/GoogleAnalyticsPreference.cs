namespace Beltelio.Build
{
    /// <summary>
    /// Defines the Google Analytics Preference interface.
    /// </summary>
    public interface GoogleAnalyticsPreference : ISuitePreference
    {
        /// <summary>
        /// Gets or sets the Google Analytics tracking id.
        /// </summary>
        string googleAnalyticsTrackingId { get; set; }

        /// <summary>
        /// Gets the Google Analytics user id.
        /// </summary>
        string googleAnalyticsCustomerId { get; }

        /// <summary>
        /// Gets or sets the Google Analytics Sample Rate.
        /// </summary>
        float googleAnalyticsSampleRate { get; set; }
    }

}
