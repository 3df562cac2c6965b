/*
 * Holds a static registry of asset bundle metadata and a static downloader that fetches bundles
 * with WWW, keeps them in an AssetBundleCacheProvider and loads them. AssetBundleDatabase maps
 * bundle names to a version and download URL, refuses version downgrades and raises
 * AssetBundleUpdated when an entry is replaced. AssetBundleDownloader creates one cache provider
 * in its static constructor and exposes cache queries and eviction on it. Each BeginDownload
 * returns an AsyncDownload that serves from the cache when it can; otherwise a coroutine takes a
 * per-bundle lock, downloads, writes to the cache asynchronously and loads. Callers wait on the
 * operation, then call EndDownload once for the bundle or the stored exception.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using Beltelio.Util;
using UnityEngine;

namespace Beltelio.Assets
{
    public static class AssetBundleDatabase
    {

        /// <summary>
        /// Keyed by metadata name, so there is at most one entry per bundle; only Set writes to it.
        /// </summary>
        private static Dictionary<string, AssetBundleMetadata> _AssetBundleInfos = new Dictionary<string, AssetBundleMetadata>();
        /// <summary>
        /// Backing delegate for AssetBundleUpdated; the event is internal, so only code in this
        /// assembly can subscribe.
        /// </summary>
        private static EventHandler<AssetBundleUpdatedEventArgs> _AssetBundleUpdated;

        internal static event EventHandler<AssetBundleUpdatedEventArgs> AssetBundleUpdated {
            add
            {
                _AssetBundleUpdated += value;
            }
            remove
            {
                _AssetBundleUpdated -= value;
            }
        }

        /// <summary>
        /// Rejects an empty name or URL and versions below 1. Setting metadata equal to the stored
        /// entry does nothing and raises no event; a lower version throws; any other change
        /// replaces the entry and raises AssetBundleUpdated with the old and new metadata. A first
        /// insert raises no event.
        /// </summary>
        public static void Set(string name, int version, string downloadUrl)
        {
            if (string.IsNullOrEmpty(name)) {
                throw new System.ArgumentException("The name should exitsts.", "name");
            }

            if (string.IsNullOrEmpty(downloadUrl)) {
                throw new System.ArgumentException("The download URL should exists.", "downloadUrl");
            }

            if (version <= 0) {
                throw new System.ArgumentOutOfRangeException("version", "The version number should be greater than zero.");
            }

            AssetBundleMetadata newItem = new AssetBundleMetadata(name, version, downloadUrl);
            if (_AssetBundleInfos.ContainsKey(newItem.Name)) {
                var oldInfo = _AssetBundleInfos[newItem.Name];
                if (oldInfo == newItem) {
                    return;
                }
                
                if (newItem.Version < oldInfo.Version) {
                    throw new System.ArgumentException("AssetBundleDatabase.Set: version cannot be lower than the old one's. " +
                        "Name: " + name + " " +
                        "Old version: " + oldInfo.Version + " " +
                        "New version: " + newItem.Version);
                }

                _AssetBundleInfos[newItem.Name] = newItem;
                
                if (_AssetBundleUpdated != null) {
                    var ea = new AssetBundleUpdatedEventArgs(oldInfo, newItem);
                    // The sender is null because there is no instance to pass.
                    _AssetBundleUpdated(null, ea);
                }
            } else {
                _AssetBundleInfos[newItem.Name] = newItem;
            }
        }

        /// <summary>
        /// Returns AssetBundleMetadata.None rather than null for unknown names, so callers compare
        /// against None.
        /// </summary>
        public static AssetBundleMetadata Get(string name)
        {
            if (_AssetBundleInfos.ContainsKey(name)) {
                return _AssetBundleInfos[name];
            }

            return AssetBundleMetadata.None;
        }

        /// <summary>
        /// With UseUnityCache the check asks Unity's Caching by URL and version; otherwise it asks
        /// this project's file cache by bundle name and exact version, which also deletes that
        /// entry if it has expired.
        /// </summary>
        public static bool IsCached(string name, AssetBundleLoadOptions options)
        {
            var info = Get(name);
            if (info == AssetBundleMetadata.None) {
                return false;
            }

            var url = info.DownloadUrl;
            var version = info.Version;

            if (options.HasFlag(AssetBundleLoadOptions.UseUnityCache)) {
                return Caching.IsVersionCached(url, version);
            } else {
                return AssetBundleDownloader.IsVersionCached(info.Name, version);
            }
        }

    }

    public static class AssetBundleDownloader
    {
        static IAssetBundleCacheProvider _sCacheProvider;
        /// <summary>
        /// Used by the BeginDownload overload without an explicit expiration; a new value applies
        /// only to downloads begun afterwards.
        /// </summary>
        public static TimeSpan DefaultSlidingExpiration;

        /// <summary>
        /// Runs on first use of the class, which is when the provider creates its directory,
        /// removes the temporary folder and scans existing files.
        /// </summary>
        static AssetBundleDownloader()
        {
            DefaultSlidingExpiration = TimeSpan.FromDays(250);
            _sCacheProvider = new AssetBundleCacheProvider();
        }

        public static IAsyncOperation BeginDownload(string url, int version, DownloadOptions options = DownloadOptions.CacheAndLoad)
        {
            return new AsyncDownload(url, version, options, DefaultSlidingExpiration);
        }

        public static IAsyncOperation BeginDownload(string url, int version, TimeSpan expiration)
        {
            return new AsyncDownload(url, version, DownloadOptions.CacheAndLoad, expiration);
        }

        /// <summary>
        /// Accepts only operations made by BeginDownload. End throws if the operation is unfinished
        /// or already ended, and an error recorded during the download is rethrown here, so the
        /// caller gets either the bundle (null for options that don't load) or an exception.
        /// </summary>
        public static AssetBundle EndDownload(IAsyncOperation result)
        {
            var asyncNet = result as AsyncDownload;
            if (asyncNet == null) {
                throw new System.ArgumentException("result is not supported.");
            }

            asyncNet.End();
            if (asyncNet.Exception != null) {
                throw asyncNet.Exception;
            }

            return asyncNet.Result;
        }

        public static bool IsVersionCached(string name, int version)
        {
            return _sCacheProvider.Contains(name, version);
        }

        public static AssetBundle GetFromCache(string name)
        {
            return _sCacheProvider.Load(name);
        }

        public static void DeleteFromCache(string assetBundleName) 
        {
            _sCacheProvider.Delete(assetBundleName);
        }

        public static void ClearCache()
        {
            _sCacheProvider.DeleteAll();
        }

        public static void EvictExpiredCacheEntries()
        {
            _sCacheProvider.Trim();
        }

        /// <summary>
        /// Deletes every cached bundle whose name is not in necessaries; Enumerable.Except compares
        /// by set, so duplicates in either array do not matter, and the name array is a snapshot,
        /// so deleting inside the loop does not disturb the enumeration.
        /// </summary>
        public static void EvictUnlistedCacheEntries(string[] necessaries)
        {
            string[] cachedNames = _sCacheProvider.GetCachedAssetBundle();
            foreach (string name in System.Linq.Enumerable.Except(cachedNames, necessaries)) {
                _sCacheProvider.Delete(name);
            }
        }

        /// <summary>
        /// Each call adds another handler that trims expired entries when the app resumes, so
        /// calling it twice trims twice on every resume.
        /// </summary>
        public static void SetupLifetimeServices()
        {
            Singleton<ApplicationManager>.Instance.onPause += delegate(bool isPause) {
                if (!isPause) {
                    _sCacheProvider.Trim();
                }
            };
        }

        /// <summary>
        /// The cache key comes from the URL: the query string is cut off, then the directory and
        /// extension are dropped, so bundles/ui_main.unity3d?v=4 gives ui_main; two URLs with the
        /// same file name share one cache entry.
        /// </summary>
        static string GetAssetBundleNameFromUrl(string url)
        {
            var pos = url.IndexOf('?');
            if (pos != -1) {
                url = url.Substring(0, pos);
            }

            return System.IO.Path.GetFileNameWithoutExtension(url);
        }

        /// <summary>
        /// Status moves from 0 (running) to 1 (set by Complete) to 2 (set by End); IsCompleted is
        /// true only in state 1.
        /// </summary>
        class AsyncDownload : IAsyncOperation
        {
            int _completionStatus;
            const int NOT_COMPLETED = 0;
            const int COMPLETED = 1;
            const int END_INVOKED = 2;

            string _assetBundleName;
            string _url;
            int _version;
            DownloadOptions _options;
            TimeSpan _expiration;
            WWW _www;

            Coroutine _routine;

            internal AsyncDownload(string url, int version, DownloadOptions options, TimeSpan expiration)
            {
                _url = url;
                _version = version;
                _options = options;
                _expiration = expiration;
                _assetBundleName = GetAssetBundleNameFromUrl(url);

                // Cache fast path: unless the option is Download, a matching cached version
                // completes the operation here with no coroutine, so Yield returns null. With
                // CacheAndLoad, a load that returns null falls through to a fresh download.
                if (_options != DownloadOptions.Download &&
                    _sCacheProvider.Contains(_assetBundleName, version)) {
                    if (_options == DownloadOptions.CacheAndLoad) {
                        Result = _sCacheProvider.Load(_assetBundleName);
                    }
                    if ((_options == DownloadOptions.CacheOnly) || Result != null) {
                        // No lock has been taken on this path, so none is passed.
                        Complete(null, null);
                        return;
                    }
                }

                _routine = ScriptRunner.StartCoroutine(DownloadWorker());
            }

            public AssetBundle Result { get; private set; }

            public Exception Exception { get; private set; }

            public bool IsCompleted
            {
                get
                {
                    return _completionStatus == COMPLETED;
                }
            }

            public float Progress
            {
                get
                {
                    if (_completionStatus == COMPLETED) {
                        return 1f;
                    }
                    if (_www != null) {
                        return _www.progress;
                    }
                    return 0;
                }
            }

            /// <summary>
            /// Returns the coroutine to yield on from another coroutine; it is null when the
            /// operation completed in the constructor, and yielding null resumes on the next frame.
            /// </summary>
            public object Yield()
            {
                return _routine;
            }

            IEnumerator DownloadWorker()
            {
                // The lock is waited for while another download holds it. It is keyed by bundle
                // name, and the cache is checked again once it is held.
                var aorLock = Beltelio.Collections.Parallel.AcquireLock("dl" + _assetBundleName);
                // If another download of the same name holds the lock, this coroutine waits on
                // Acquire before going on.
                if (!aorLock.IsAquired) {
                    yield return ScriptRunner.StartCoroutine(aorLock.Acquire());
                }

                // The cache is checked again now, since a concurrent download of the same bundle
                // may have stored it while this one waited.
                if (_options != DownloadOptions.Download &&
                    _sCacheProvider.Contains(_assetBundleName, _version)) {
                    if (_options == DownloadOptions.CacheAndLoad) {
                        Result = _sCacheProvider.Load(_assetBundleName);
                    }
                    if ((_options == DownloadOptions.CacheOnly) || Result != null) {
                        Complete(null, aorLock);
                        yield break;
                    }
                }

                _www = new WWW(_url);
                yield return _www;

                // A WWW error becomes a WebException stored on the operation, and nothing is
                // cached.
                if (_www.error != null) {
                    Complete(new System.Net.WebException(_www.error), aorLock);
                } else {
                    // Caching
                    if (_options != DownloadOptions.Download) {
                        IAsyncResult cachingAr = null;
                        try {
                            // BeginStore can throw synchronously, for example when the file cannot
                            // be created; that ends the operation with the exception.
                            cachingAr = _sCacheProvider.BeginStore(_assetBundleName, _version, _www.bytes, _expiration);
                        } catch (Exception x) {
                            Complete(x, aorLock);
                            yield break;
                        }

                        // The write is polled once per frame instead of blocking the main thread
                        // on its wait handle.
                        while (cachingAr != null && !cachingAr.IsCompleted) {
                            yield return null;
                        }

                        try {
                            // If EndStore throws, the whole download fails even though the bytes
                            // arrived, and Result stays unset.
                            _sCacheProvider.EndStore(cachingAr);
                        } catch (Exception x) {
                            Complete(x, aorLock);
                            yield break;
                        }
                    }

                    // Loading
                    if (_options == DownloadOptions.CacheAndLoad) {
                        Result = _www.assetBundle;
                    }

                    Complete(null, aorLock);
                }
            }

            /// <summary>
            /// Marks completion, records the exception (null on success), disposes the WWW and
            /// releases the per-bundle lock when one was taken; each exit path of DownloadWorker
            /// after the lock calls it, so waiting downloads of the same bundle can proceed.
            /// </summary>
            void Complete(Exception exception, System.Nullable<Beltelio.Collections.Parallel.Lock> lck)
            {
                _completionStatus = COMPLETED;
                Exception = exception;
                if (_www != null) {
                    _www.Dispose();
                }
                if (lck.HasValue) {
                    lck.Value.Release();
                }
            }

            /// <summary>
            /// A CacheAndLoad operation that finished without an error but also without a bundle is
            /// reported as FileNotFoundException.
            /// </summary>
            internal void End()
            {
                if (_completionStatus == END_INVOKED) {
                    throw new System.InvalidOperationException("End has already been called.");
                }

                if (!IsCompleted) {
                    throw new System.InvalidOperationException("Operation not completed");
                }

                if (_options == DownloadOptions.CacheAndLoad && Exception == null && object.ReferenceEquals(null, Result)) {
                    throw new System.IO.FileNotFoundException("Asset bundle file missing, maybe evicted by system.");
                }
                // After this, a second End throws and IsCompleted returns false.
                _completionStatus = END_INVOKED;
            }
        }
    }
}
