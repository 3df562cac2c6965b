using System;

namespace Beltelio.Assets
{
    /// <summary>
    /// How a bundle and its asset are loaded. None is the empty set that LoadWorkItem treats as
    /// canceled; Default is a normal load whose bundle is kept in the cache.
    /// </summary>
    [Flags]
    public enum AssetBundleLoadOptions
    {
        None = 0,
        /// <summary>Keep the downloaded bundle in the local cache and read it from there.</summary>
        Cache = 1 << 0,
        /// <summary>Load only the bundle, no asset from it.</summary>
        AssetBundleOnly = 1 << 1,
        /// <summary>Unload the bundle once the asset is loaded, keeping the asset.</summary>
        ReleaseCompressedData = 1 << 2,
        /// <summary>Download even when a copy is cached or loaded.</summary>
        ForceDownload = 1 << 3,
        /// <summary>Only fill the cache (download ahead), load nothing.</summary>
        PreparingData = 1 << 4,
        /// <summary>Use the engine's own bundle cache instead of the custom downloader.</summary>
        UseUnityCache = 1 << 5,
        Default = Cache,
    }
}
