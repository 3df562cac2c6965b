namespace Beltelio.Build
{
    /// <summary>
    /// Marks a build that includes the URL scheme plugin; it has no settings of its own.
    /// </summary>
    public interface URLSchemePreference : ISuitePreference
    {
    }
}
