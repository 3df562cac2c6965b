/*
 * Exposes build settings: bundle version, signature, API compatibility level, a count of scenes to
 * skip, and Android and iOS options; only three properties have setters.
 */
namespace Beltelio.Build
{
    public interface IBuildPreference
    {
        string bundleVersion { get; }
        string buildSignature { get; }
        ApiCompatibilityLevel apiCompatibilityLevel { get; }
        int skipScenesCount { get; set; }
        string androidBundleVersionCode { get; set; }
        bool androidUseAPKExpansionFiles { get; set; }
        bool androidUseObbCheckScene { get; }
        string iOSTargetOSVersionString { get; }
        iOSSdkVersion iOSSdkVersion { get; }
    }
}
