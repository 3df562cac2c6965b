namespace Beltelio.Build
{
    /// <summary>
	/// Marks a build preference as one for the URL scheme the application opens with; it asks for no settings of its own.
    /// </summary>
    public interface URLSchemePreference : ISuitePreference
    {
    }
}
