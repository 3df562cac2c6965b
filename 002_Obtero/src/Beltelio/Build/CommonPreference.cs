namespace Beltelio.Build
{
    /// <summary>
	/// Defines the common Preference interface.
    /// </summary>
    public interface CommonPreference : ISuitePreference
    {    
        /// <summary>
        /// Gets a value indicating whether allow HTTP download in iOS platform.
        /// </summary>
        bool iOSAllowHTTPDownload { get; }
    }
}
