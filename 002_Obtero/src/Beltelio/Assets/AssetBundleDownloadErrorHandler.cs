using System;
using System.Collections;

namespace Beltelio.Assets
{
    /// <summary>
    /// Handles a bundle that AssetBundleManager.DownloadAll failed to download; the routine it
    /// returns (may be null) is run to its end before the download carries on.
    /// </summary>
    public delegate IEnumerator AssetBundleDownloadErrorHandler(Exception exception, AssetBundleMetadata assetBundle);
}
