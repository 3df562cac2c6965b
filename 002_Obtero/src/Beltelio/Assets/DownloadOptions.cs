namespace Beltelio.Assets
{
    /// <summary>
    /// What AssetBundleDownloader.BeginDownload does with the local cache.
    /// </summary>
    public enum DownloadOptions
    {
        /// <summary>Load the cached copy, downloading and caching it when there is none.</summary>
        CacheAndLoad,
        /// <summary>Always download, ignoring a cached copy.</summary>
        Download,
        /// <summary>Only make sure the bundle is cached; load nothing.</summary>
        CacheOnly,
        /// <summary>Download and load without writing the cache.</summary>
        NoCache,
    }
}
