namespace Beltelio.Build
{
    /// <summary>
    /// Marks the preference interfaces of the plugin suite that a build preference class
    /// implements beside IBuildPreference.
    /// </summary>
    public interface ISuitePreference
    {
    }
}
