/*
 * Declares a cache for downloaded asset bundles, keyed by bundle name and an integer version, with
 * synchronous and Begin/End asynchronous storing under a sliding expiration, trimming, and
 * deletion.
 */
using System;

namespace Beltelio.Assets
{
    interface IAssetBundleCacheProvider
    {
        bool Contains(string assetBundleName, int version);
        UnityEngine.AssetBundle Load(string assetBundleName);
        string[] GetCachedAssetBundle();
        void Store(string assetBundleName, int version, byte[] data, TimeSpan slidingExpiration);
        IAsyncResult BeginStore(string assetBundleName, int version, byte[] data, TimeSpan slidingExpiration);
        void EndStore(IAsyncResult result);
        void Delete(string assetBundleName);
        void Trim();
        void DeleteAll();
    }
}
