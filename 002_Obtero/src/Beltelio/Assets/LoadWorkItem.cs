/*
 * Runs one asset-bundle load as a pooled job. Initialize fills in the request, then Load is
 * stepped as a coroutine that finds or downloads the bundle, optionally pulls one asset out of it,
 * and reports the result through Callback. A bundle already held by the AssetReferences service is
 * reused unless ForceDownload is set; otherwise it is fetched through Unity's WWW cache or through
 * AssetBundleDownloader. Progress is split into phases, so a caller polling it sees the download
 * and the asset load as one range from 0 to 1. ObjectPool calls Reset on Obtain and Cleanup on
 * Return, and the nested PoolActivator sets that pool up.
 */
using System;
using System.Collections;
using System.IO;
using Beltelio;
using Beltelio.Collections;
using Beltelio.Util;

// The pool of load jobs is set up by its activator, which ObjectPool finds through this attribute.
[assembly: PoolActivator(typeof(Beltelio.Assets.LoadWorkItem.PoolActivator), typeof(Beltelio.Assets.LoadWorkItem))]

namespace Beltelio.Assets {
    internal class LoadWorkItem : IReusable {
        private LoadWorkItem() {
        }

        private static LoadWorkItem Create() {
            return new LoadWorkItem();
        }

        /// <summary>
        /// Normalized by Initialize; a value of None here makes Load report Canceled without doing
        /// any work.
        /// </summary>
        public AssetBundleLoadOptions Options { get; private set; }
        public CancellationToken CancellationToken { get; private set; }
        public string Url { get; private set; }
        public int Version { get; private set; }
        public string AssetName { get; private set; }
        public Type AssetType { get; private set; }
        public AssetLoadCallback Callback { get; private set; }
        public float Progress { get; private set; }
        public bool Success { get { return Status == JobStatus.Success; } }
        public Exception Error { get; private set; }
        public string ErrorMessage { get; private set; }
        /// <summary>
        /// The setter is public so LoadingQueue can mark a job MissingAssetBundle without running
        /// Load.
        /// </summary>
        public JobStatus Status { get; set; }
        public bool IsCanceled { get { return Status == JobStatus.Canceled; } }

        /// <summary>
        /// Error and ErrorMessage are cleared here, not in Reset, so a pooled item must pass
        /// through Initialize before reuse. It returns the same instance so the call can chain
        /// after Obtain.
        /// </summary>
        public LoadWorkItem Initialize(string url, int version, string assetName, Type assetType, AssetBundleLoadOptions options, CancellationToken cancellationToken, AssetLoadCallback callback) {
            Url = url;
            Version = version;
            AssetName = assetName;
            AssetType = assetType;
            CancellationToken = cancellationToken;
            Callback = callback;
            Error = null;
            ErrorMessage = string.Empty;
            // HasFlag with a combined value needs both bits. When ReleaseCompressedData and
            // AssetBundleOnly are both set and Cache is not, the options collapse to None, which
            // Load treats as canceled. ReleaseCompressedData plus AssetBundleOnly plus Cache is
            // kept as given.
            Options = (options.HasFlag(AssetBundleLoadOptions.ReleaseCompressedData | AssetBundleLoadOptions.AssetBundleOnly) && !options.HasFlag(AssetBundleLoadOptions.Cache))
                ? AssetBundleLoadOptions.None
                : options;
            if (string.IsNullOrEmpty(AssetName)) {
                Options |= AssetBundleLoadOptions.AssetBundleOnly;
            }
            return this;
        }

        /// <summary>
        /// Every exit, whether canceled, failed or finished, sets Status and then calls Callback
        /// once before the enumerator ends.
        /// </summary>
        public IEnumerator Load() {
            if (CancellationToken.IsCancellationRequested || Options == AssetBundleLoadOptions.None) {
                Status = JobStatus.Canceled;
                Callback(this, null, null);
                yield break;
            }

            var cache = Options.HasFlag(AssetBundleLoadOptions.Cache);
            var force = Options.HasFlag(AssetBundleLoadOptions.ForceDownload);
            var unload = Options.HasFlag(AssetBundleLoadOptions.ReleaseCompressedData);
            var abOnly = Options.HasFlag(AssetBundleLoadOptions.AssetBundleOnly);
            var unity = Options.HasFlag(AssetBundleLoadOptions.UseUnityCache);

            // Initialize adds AssetBundleOnly whenever AssetName is empty, so 2 here means a
            // download phase and an asset phase, each worth half of Progress.
            var phaseCount = abOnly || string.IsNullOrEmpty(AssetName) ? 1 : 2;

            var reference = ServiceLocator.GetService<AssetReferences>();
            // The key into AssetReferences is the file name of the URL path without its extension,
            // so a path ending in /bundles/chars.unity3d gives chars.
            var assetBundleName = Path.GetFileNameWithoutExtension(new Uri(Url).LocalPath);
            UnityEngine.AssetBundle assetBundle;
            var fromReferences = true;
            // ForceDownload skips the lookup. fromReferences stays true only for a bundle taken
            // from AssetReferences, and that flag later stops this job from unloading a bundle it
            // did not load.
            if (force || !reference.TryGetAssetBundle(assetBundleName, out assetBundle)) {
                fromReferences = false;
                if (unity) {
                    UnityEngine.WWW download;
                    if (cache) {
                        while (!UnityEngine.Caching.ready) yield return null;

                        // A cached copy is invalidated first only when ForceDownload is also set.
                        if (UnityEngine.Caching.IsVersionCached(Url, Version) && force) {
                            yield return ScriptRunner.StartCoroutine(InvalidateCache(Url, Version));
                        }
                        download = UnityEngine.WWW.LoadFromCacheOrDownload(Url, Version);
                    }
                    else {
                        download = new UnityEngine.WWW(Url);
                    }
                    while (!download.isDone) {
                        // Scales download progress into the first phase: with two phases, 0.6
                        // downloaded gives 0.3.
                        Progress = download.progress / phaseCount;
                        yield return null;
                    }
                    // Cancellation is checked only after the request finishes; a successful
                    // download is then unloaded together with its objects.
                    if (CancellationToken.IsCancellationRequested && download.error == null) {
                        download.assetBundle.Unload(true);
                        Status = JobStatus.Canceled;
                        download.Dispose();
                        Callback(this, null, null);
                        yield break;
                    }
                    if (download.error != null) {
                        ErrorMessage = download.error;
                        Status = JobStatus.NetworkError;
                        download.Dispose();
                        Callback(this, null, null);
                        yield break;
                    }
                    assetBundle = download.assetBundle;
                    download.Dispose();
                }
                else {
                    if (cache && force) {
                        AssetBundleDownloader.DeleteFromCache(assetBundleName);
                    }

                    // PreparingData takes precedence and only fills the cache. Otherwise Cache off
                    // gives NoCache, and the default both caches and loads.
                    var downloadOptions = DownloadOptions.CacheAndLoad;
                    if (Options.HasFlag(AssetBundleLoadOptions.PreparingData)) {
                        downloadOptions = DownloadOptions.CacheOnly;
                    }
                    else if (!cache) {
                        downloadOptions = DownloadOptions.NoCache;
                    }
                    var download = AssetBundleDownloader.BeginDownload(Url, Version, downloadOptions);
                    while (!download.IsCompleted) {
                        Progress = download.Progress / phaseCount;
                        yield return null;
                    }
                    // EndDownload failures are kept in Error so that the cancellation check below
                    // still runs first; a canceled job reports Canceled even if EndDownload threw.
                    try {
                        assetBundle = AssetBundleDownloader.EndDownload(download);
                    }
                    catch (Exception ex) {
                        Error = ex;
                        assetBundle = null;
                    }

                    if (CancellationToken.IsCancellationRequested) {
                        if (assetBundle != null) {
                            assetBundle.Unload(true);
                        }
                        Status = JobStatus.Canceled;
                        Callback(this, null, null);
                        yield break;
                    }
                    if (Error != null) {
                        ErrorMessage = Error.Message;
                        Status = JobStatus.NetworkError;
                        Callback(this, null, null);
                        yield break;
                    }
                }
            }

            // A null bundle is accepted only when the job is both AssetBundleOnly and
            // PreparingData; every other case ends as MissingAssetBundle.
            if (assetBundle == null && (!abOnly || !Options.HasFlag(AssetBundleLoadOptions.PreparingData))) {
                Status = JobStatus.MissingAssetBundle;
                Callback(this, null, null);
                yield break;
            }

            UnityEngine.Object asset = null;
            if (!abOnly) {
                if (AssetBundleManager.UseAsync) {
                    // For a component type, every GameObject in the bundle is loaded, and the
                    // component is taken from the first one whose name equals AssetName and that
                    // has the component.
                    var isComponent = typeof(UnityEngine.Component).IsAssignableFrom(AssetType);
                    var request = isComponent
                        ? assetBundle.LoadAllAssetsAsync(typeof(UnityEngine.GameObject))
                        : assetBundle.LoadAssetAsync(AssetName, AssetType);
                    while (!request.isDone) {
                        // This branch runs only with two phases, so asset loading fills the upper
                        // half: a request progress of 0.4 gives 0.5 + 0.2 = 0.7.
                        Progress = 0.5f + request.progress / phaseCount;
                        yield return null;
                    }
                    if (isComponent) {
                        var all = request.allAssets;
                        for (int i = 0; i < all.Length; i++) {
                            var go = all[i] as UnityEngine.GameObject;
                            if (go != null && go.name == AssetName) {
                                asset = go.GetComponent(AssetType);
                                if (asset != null) break;
                            }
                        }
                    }
                    else {
                        asset = request.asset;
                    }
                }
                else {
                    asset = AssetBundleManager.LoadFromAssetBundle(assetBundle, AssetName, AssetType);
                }

                if (CancellationToken.IsCancellationRequested) {
                    if (!fromReferences) {
                        assetBundle.Unload(true);
                    }
                    Status = JobStatus.Canceled;
                    Callback(this, null, null);
                    yield break;
                }
            }
            // ReleaseCompressedData unloads a bundle this job loaded but keeps loaded objects, and
            // the callback then receives a null bundle.
            if (unload && assetBundle != null) {
                if (!fromReferences) {
                    assetBundle.Unload(false);
                }
                assetBundle = null;
            }
            Progress = 1f;
            // Success means the result matches the mode. Bundle-only jobs succeed with no asset,
            // and asset jobs succeed only with a non-null asset. A missing asset gives
            // MissingAsset, yet the bundle is still passed to the callback.
            var success = (abOnly == ReferenceEquals(null, asset));
            if (success) {
                Status = JobStatus.Success;
            }
            else {
                Status = JobStatus.MissingAsset;
            }
            Callback(this, assetBundle, asset);
        }

        /// <summary>
        /// Requests the same URL and version with CRC values 1, 2, 3 and so on, yields each
        /// request, and stops at the first one that reports an error.
        /// </summary>
        private IEnumerator InvalidateCache(string url, int version) {
            UnityEngine.WWW www;
            uint dummyCrc = 0;
            do {
                dummyCrc++;
                www = UnityEngine.WWW.LoadFromCacheOrDownload(url, version, dummyCrc);
                yield return www;
            } while (www.error == null);
        }

        /// <summary>
        /// Called by ObjectPool.Return: drops the token and the callback so a pooled item holds no
        /// reference to its last caller.
        /// </summary>
        void IReusable.Cleanup() {
            CancellationToken = CancellationToken.None;
            Callback = null;
        }

        /// <summary>
        /// Called by ObjectPool.Obtain before the item is handed out; Status returns to
        /// NotCompleted so a reused item never looks finished.
        /// </summary>
        void IReusable.Reset() {
            Url = AssetName = null;
            Version = 0;
            Progress = 0f;
            Options = AssetBundleLoadOptions.None;
            Status = JobStatus.NotCompleted;
        }

        /// <summary>
        /// ObjectPool creates this by reflection when Obtain or Return finds no pool; its
        /// constructor sets up 32 slots with Create as the factory.
        /// </summary>
        internal class PoolActivator {
            public PoolActivator() {
                ObjectPool<LoadWorkItem>.Initialize(Create, 32);
            }
        }
    }
}
