/*
 * Loads assets from AssetBundles on the Unity main thread through coroutines, keeping one shared
 * reference-counted table (_Refs) of loaded bundles and assets that every load and release goes
 * through. A load first tries the in-memory table and the local cache (FastLoad), then takes a
 * per-bundle and a per-asset lock, then runs a cache-policy check, and only then queues a download
 * on the shared LoadingQueue and polls its progress. Release calls lower the shared counts and set
 * a dirty flag so a deferred Resources.UnloadUnusedAssets can run. Calls made off the main thread
 * are posted to a list that a coroutine drains once a second. AssetContext records what one caller
 * loaded so it can later give back exactly that amount.
 */
using UnityEngine;
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using System.Net;
using Beltelio.Collections;
using Beltelio.Util;

namespace Beltelio.Assets
{
    /// <summary>
    /// 背景でAssetBundleのダウンロードやロードを大域的に管理するマネージャ。
    /// </summary>
    public static class AssetBundleManager
    {
        #region public static fields and properties

        /// <summary>
        /// メインスレッドでの処理ブロックを避けるため、非同期処理を行うか否か
        /// </summary>
        public static bool UseAsync { get; set; }

        /// <summary>
        /// 全体のローディング進捗状況を取得します。
        /// </summary>
        public static float TotalProgress
        {
            get
            {
                // Delegates to the shared queue, so every caller of the manager sees the same
                // figure.
                return _LoadingQueue.TotalProgress;
            }
        }

        /// <summary>
        /// 現在ローディング中のアイテムの進捗状況を取得します。
        /// </summary>
        public static float ItemProgress
        {
            get
            {
                return _LoadingQueue.ItemProgress;
            }
        }

        /// <summary>
        /// 現在ローディング中か否か
        /// </summary>
        public static bool IsLoading
        {
            get { return _LoadingQueue.IsLoading; }
        }

        #endregion public static fields and proeprties

        #region ctor and field initialization

        /// <summary>
        /// Runs once, on the thread that first touches the class. That thread is recorded as the
        /// main thread, and ThreadSafeInvoke runs work directly only on it. The dispatch coroutine
        /// started here loops forever and drains actions posted from other threads.
        /// </summary>
        static AssetBundleManager()
        {
            UseAsync = true;
            _MainThread = Thread.CurrentThread;
            
            // initialize service
            ServiceLocator.AddService<AssetReferences>(_Refs);

            // start background task
            ScriptRunner.StartCoroutine(DispatchOperations());
        }

        private static Thread _MainThread;
        /// <summary>
        /// Set when an asset Release returns true. StartCleanup schedules
        /// Resources.UnloadUnusedAssets only while it is set, and DelayedCleanup clears it
        /// afterwards.
        /// </summary>
        private static bool _Dirty;

        /// <summary>
        /// Holds actions posted from non-main threads. Post and DispatchOperations guard it with
        /// its SyncRoot lock.
        /// </summary>
        private static List<Action> _PendingPostActions = new List<Action>();

        /// <summary>
        /// Shared reference counts for every bundle and asset the manager hands out. The static
        /// constructor also registers it with ServiceLocator.
        /// </summary>
        private static AssetReferences _Refs = new AssetReferences();

        /// <summary>
        /// Shared by every load. The progress properties and CancelAll all read it.
        /// </summary>
        private static LoadingQueue _LoadingQueue = new LoadingQueue();

        #endregion ctor and field initialization

        #region public static method

        /// <summary>
        /// ローディングキューの処理をすべてキャンセルします。
        /// </summary>
        public static void CancelAll()
        {
            // Only the queue's own token is cancelled. Tokens that callers pass into DownloadAll
            // or Load are not touched here.
            if (_LoadingQueue.CancellationToken != null)
            {
                _LoadingQueue.CancellationToken.Cancel();
            }
        }

        /// <summary>
        /// These convenience overloads all download only bundles that are not already cached, and
        /// they fall back to DefaultDownloadErrorHandler, which only logs.
        /// </summary>
        public static Operation DownloadAll(IEnumerable<string> assetBundleNames)
        {
            return DownloadAll(assetBundleNames, true, DefaultDownloadErrorHandler, CancellationToken.None);
        }

        public static Operation DownloadAll(IEnumerable<string> assetBundleNames, CancellationToken cancellationToken)
        {
            return DownloadAll(assetBundleNames, true, DefaultDownloadErrorHandler, cancellationToken);
        }

        public static Operation DownloadAll(IEnumerable<string> assetBundleNames, AssetBundleDownloadErrorHandler errorHandler)
        {
            return DownloadAll(assetBundleNames, true, errorHandler, CancellationToken.None);
        }

        public static Operation DownloadAll(IEnumerable<string> assetBundleNames, AssetBundleDownloadErrorHandler errorHandler, CancellationToken cancellationToken)
        {
            return DownloadAll(assetBundleNames, true, errorHandler, cancellationToken);
        }

        /// <summary>
        /// 指定したAssetBundleをまとめてダウンロードします。
        /// </summary>
        public static Operation DownloadAll(IEnumerable<string> assetBundleNames, bool onlyNonCached, AssetBundleDownloadErrorHandler errorHandler, CancellationToken cancellationToken)
        {
            // The null check on errorHandler sits inside an iterator, so it runs when the
            // coroutine first steps, not during this call.
            return ScriptRunner.Run(DownloadAllImpl(assetBundleNames, onlyNonCached, errorHandler, cancellationToken), cancellationToken);
        }

        /// <summary>
        /// Starts one Load per bundle without waiting for it, then waits until every started load
        /// has completed and every failure has gone through errorHandler. A successful load is
        /// dropped from opNameMapping in its completion callback. A failed one stays there so the
        /// error loop can look up its name and metadata.
        /// </summary>
        private static IEnumerator DownloadAllImpl(IEnumerable<string> assetBundleNames, bool onlyNonCached, AssetBundleDownloadErrorHandler errorHandler, CancellationToken cancellationToken)
        {
            if (errorHandler == null)
            {
                throw new ArgumentNullException("errorHandler");
            }

            cancellationToken.ThrowIfCancellationRequested();

            int doneCount = 0;
            var loadingOps = new List<Operation>();
            var errorList = new List<Operation>();
            var opNameMapping = new Dictionary<Operation, string>();

            // PreparingData is always set. ForceDownload is added only when cached bundles must be
            // fetched again.
            var options = AssetBundleLoadOptions.PreparingData;
            if (!onlyNonCached)
            {
                options |= AssetBundleLoadOptions.ForceDownload;
            }

            int cachedCount = 0;
            // The sequence is counted here and enumerated again below, so the input must yield the
            // same items each time.
            int totalCount = assetBundleNames.Count();
            float lastProgress = 0f;

            foreach (var assetBundleName in assetBundleNames)
            {
                // A bundle that is already cached counts as fully done (1) in the progress sum
                // below.
                if (onlyNonCached && AssetBundleDatabase.IsCached(assetBundleName, options))
                {
                    cachedCount++;
                    continue;
                }

                // Load is called with a null asset name, so the asset id becomes "name/:". On
                // completion the callback moves a failure into errorList or clears the name
                // mapping on success, and in both cases counts the load as done.
                Operation loadOp = Load<UnityEngine.Object>(assetBundleName, null, options, cancellationToken).OnCompleted(op =>
                {
                    if (op.Exception != null)
                    {
                        errorList.Add(op);
                    }
                    else
                    {
                        opNameMapping.Remove(op);
                    }
                    doneCount++;
                });
                loadingOps.Add(loadOp);
                opNameMapping.Add(loadOp, assetBundleName);

                // Progress while loads are still being started is cached bundles plus the progress
                // of every started load, divided by all names. Example: 4 names, 1 cached, and two
                // started at 0.5 and 0 give (1 + 0.5 + 0) / 4 = 0.375.
                float progressSum = cachedCount;
                for (int i = 0; i < loadingOps.Count; i++)
                {
                    progressSum += loadingOps[i].Progress;
                }
                lastProgress = progressSum / totalCount;
                yield return new Progress(lastProgress);
            }

            // The loop keeps going while loads are still running. It also keeps going after the
            // last load has finished if failures from the callback have not yet been passed to
            // errorHandler.
            while (doneCount < loadingOps.Count || errorList.Count > 0)
            {
                if (errorList.Count > 0)
                {
                    // Copying and then clearing means failures reported while a handler runs are
                    // picked up in the next pass, not lost or handled twice.
                    var errors = errorList.ToArray();
                    errorList.Clear();

                    for (int i = 0; i < errors.Length; i++)
                    {
                        var error = errors[i];
                        IEnumerator handler = null;
                        // If a lookup or a handler fails, the exception is logged and skipped, so
                        // the remaining errors are still handled.
                        try
                        {
                            var name = opNameMapping[error];
                            opNameMapping.Remove(error);
                            var metadata = AssetBundleDatabase.Get(name);
                            handler = errorHandler(error.Exception, metadata);
                        }
                        catch (Exception e)
                        {
                            Debug.LogException(e);
                        }

                        if (handler != null)
                        {
                            // Waits for the handler's coroutine to finish before the next error,
                            // so handlers run one at a time in the order failures reached
                            // errorList.
                            yield return ScriptRunner.Run(handler).AsCoroutine();
                        }
                    }
                }

                float progressSum = 0f;
                for (int i = 0; i < loadingOps.Count; i++)
                {
                    progressSum += loadingOps[i].Progress;
                }
                // This phase divides by started loads only and leaves cached bundles out, so the
                // value can fall below the last first-phase value. It is clamped to at least that
                // value.
                float newProgress = progressSum / loadingOps.Count;
                if (newProgress < lastProgress)
                {
                    newProgress = lastProgress;
                }
                yield return new Progress(newProgress);
            }

            loadingOps.Clear();
            loadingOps = null;
            opNameMapping = null;
        }

        /// <summary>
        /// A WebException is logged as a warning and anything else as an error. The handler yields
        /// nothing, so the download continues at once.
        /// </summary>
        private static IEnumerator DefaultDownloadErrorHandler(Exception exception, AssetBundleMetadata assetBundle)
        {
            if (exception is WebException)
            {
                Debug.LogWarning(string.Format("網路環境錯誤：{0}, 版本 {1} \n原因：{2}", assetBundle.Name, assetBundle.Version, exception.Message));
            }
            else
            {
                Debug.LogError(string.Format("下載失敗：{0}, 版本 {1} \n未知的錯誤：{2}", assetBundle.Name, assetBundle.Version, exception.Message));
            }
            yield break;
        }

        /// <summary>
        /// WWWネットワークを介さないローカルなアセットを取得してみる。失敗したらnullを返す。
        /// ローカルにキャッシュが存在しない場合でも失敗します。
        /// </summary>
        public static TAsset FastLoad<TAsset>(string assetBundleName, string assetName) where TAsset : UnityEngine.Object
        {
            // The lookup order is: an asset already tracked in _Refs, then a bundle already
            // tracked, then the bundle taken from the local download cache if the database knows
            // it and its version is cached. No network is used, and any miss returns null.
            var assetId = GetAssetIdentifier(assetBundleName, assetName);
            TAsset tryAsset;
            AssetBundle tryAssetBundle = null;
            if (!_Refs.TryGetAsset<TAsset>(assetId, out tryAsset))
            {
                // ロード済みのアセットバンドルからアセットを読むことを試みる
                if (!_Refs.TryGetAssetBundle(assetBundleName, out tryAssetBundle))
                {
                    var assetBundleInfo = AssetBundleDatabase.Get(assetBundleName);
                    if (assetBundleInfo == AssetBundleMetadata.None)
                    {
                        // 未知のAssetBundleか未知のAsset
                        return null;
                    }

                    // 目的のアセットがキャッシュ内に存在しているか判定する
                    if (!AssetBundleDownloader.IsVersionCached(assetBundleName, assetBundleInfo.Version))
                    {
                        return null;
                    }

                    tryAssetBundle = AssetBundleDownloader.GetFromCache(assetBundleName);
                    if (object.ReferenceEquals(null, tryAssetBundle))
                    {
                        // NOTE: Cachingがfalse
                        return null;
                    }
                }

                tryAsset = (TAsset)LoadFromAssetBundle(tryAssetBundle, assetName, typeof(TAsset));
                if (object.ReferenceEquals(null, tryAsset))
                {
                    // NOTE: 指定したassetは存在しない
                    if (!_Refs.ContainsAssetBundle(assetBundleName))
                    {
                        // Only a bundle just taken from the cache is untracked at this point.
                        // Unloading it with true also drops anything loaded from it, while a
                        // tracked bundle is left to its reference count.
                        tryAssetBundle.Unload(true);
                    }
                    return null;
                }
            }
            else
            {
                // The asset was already tracked. This bundle lookup may fail and leave null, which
                // AddReferences ignores.
                _Refs.TryGetAssetBundle(assetBundleName, out tryAssetBundle);
            }

            // Every successful FastLoad adds one reference to the asset and, when it is known, one
            // to its bundle, so each call needs a matching release.
            AddReferences(assetBundleName, tryAssetBundle, assetId, tryAsset);
            return tryAsset;
        }

        /// <summary>
        /// AssetBundleを取得します。
        /// </summary>
        /// <param name="assetBundleName">アセットバンドル名</param>
        /// <param name="assetName">アセット名</param>
        public static Operation<TAsset> Load<TAsset>(string assetBundleName, string assetName, AssetBundleLoadOptions options, CancellationToken cancellationToken) where TAsset : UnityEngine.Object
        {
            // Unlike DownloadAll, this does not pass the token to ScriptRunner.Run. It goes only
            // to LoadImpl.
            return ScriptRunner.Run<TAsset>(LoadImpl<TAsset>(assetBundleName, assetName, options, cancellationToken));
        }

        /// <summary>
        /// AssetBundleをDBから参照して取得するコルーチンを起動する
        /// </summary>
        private static IEnumerator LoadImpl<TAsset>(string assetBundleName, string assetName, AssetBundleLoadOptions options, CancellationToken cancellationToken) where TAsset : UnityEngine.Object
        {
            TAsset targetAsset;

            // The synchronous FastLoad shortcut is tried only when caching is allowed and neither
            // a forced download nor the Unity cache is requested. On a hit the asset is yielded
            // and no locks are taken.
            if (options.HasFlag(AssetBundleLoadOptions.Cache)
                && !options.HasFlag(AssetBundleLoadOptions.ForceDownload)
                && !options.HasFlag(AssetBundleLoadOptions.UseUnityCache))
            {
                targetAsset = FastLoad<TAsset>(assetBundleName, assetName);
                if (!object.ReferenceEquals(null, targetAsset))
                {
                    yield return targetAsset;
                    yield break;
                }
            }

            var assetId = GetAssetIdentifier(assetBundleName, assetName);

            // A lock is taken on the bundle name first and then on the asset id, and they are
            // released in reverse at the end, so concurrent loads of the same bundle or asset run
            // one after another. If the lock is busy this waits for Acquire. In either case the
            // token gets a callback that releases the lock on cancellation.
            var abLock = Collections.Parallel.AcquireLock(assetBundleName);
            if(!abLock.IsAquired)
            {
                yield return ScriptRunner.StartCoroutine(abLock.Acquire().ContinueWith(() =>
                {
                    cancellationToken.Register(()=>
                    {
                        abLock.Release();
                    });
                }));
            }
            else
            {
                cancellationToken.Register(()=>
                {
                    abLock.Release();
                });
            }

            var asLock = Collections.Parallel.AcquireLock(assetId);
            if(!asLock.IsAquired)
            {
                yield return ScriptRunner.StartCoroutine(asLock.Acquire().ContinueWith(()=>
                {
                    cancellationToken.Register(()=>
                    {
                        asLock.Release();
                    });
                }));
            }
            else
            {
                cancellationToken.Register(()=>
                {
                    asLock.Release();
                });
            }

            // This check comes only after both locks are held. If the token was already cancelled,
            // the callbacks registered above have already released the locks.
            cancellationToken.ThrowIfCancellationRequested();

            Exception exception = null;
            // A true result means the cache-policy check already found the asset or bundle and
            // raised its count, so AddReferences is not called on that path.
            if (!TryLoadByGlobalCachePolicy<TAsset>(assetBundleName, assetName, options, out targetAsset))
            {
                // default cache policyを満たしていなかった時だけローディングキューに入れる
                bool done = false;
                // The callback sets done and, on success, stores the result and records its
                // references. A missing bundle or asset only logs a warning and leaves the result
                // null. Cancellation and other failures set exception, which is thrown after the
                // locks are released.
                _LoadingQueue.Enqueue<TAsset>(assetBundleName, assetName, options, cancellationToken, (LoadWorkItem task, AssetBundle assetBundle, UnityEngine.Object asset) =>
                {
                    done = true;
                    if (task.Success)
                    {
                        targetAsset = (TAsset)asset;
                        AddReferences(assetBundleName, assetBundle, assetId, asset);
                    }
                    else if (task.Status == JobStatus.MissingAssetBundle)
                    {
                        Debug.LogWarning(string.Format("指定的AssetBundle下載失敗：{0}\n可能是不存在於資料庫中。", assetBundleName));
                    }
                    else if (task.Status == JobStatus.MissingAsset)
                    {
                        Debug.LogWarning(string.Format("AssetBundle{0}中{1}的Asset不存在。", assetBundleName, assetName));

                        // Unload the asset bundle in case of not existing referenced asset bundle.
                        if (!_Refs.ContainsAssetBundle(assetBundleName) && assetBundle != null)
                        {
                            assetBundle.Unload(true);
                        }
                    }
                    else
                    {
                        if (task.IsCanceled)
                        {
                            exception = new OperationCanceledException();
                        }
                        else if (!task.IsCanceled)
                        {
                            // Falls back to a WebException built from the message when the task
                            // carries no exception object.
                            exception = task.Error ?? new WebException(task.ErrorMessage);
                        }
                    }
                });

                // Polls the queue on each step until the callback sets done. A progress of 0
                // reuses one Progress instance so nothing is allocated on every step.
                Progress zeroProgress = null; // Zero Alloc
                while (!done)
                {
                    var prog = _LoadingQueue.QueryProgress(assetBundleName, assetName);
                    if (prog == 0f)
                    {
                        if (zeroProgress == null) zeroProgress = new Progress(0f);
                        yield return zeroProgress;
                    }
                    else
                    {
                        yield return new Progress(prog);
                    }
                }
                zeroProgress = null; // Zero Alloc
            }

            // Released in reverse order of acquisition. This happens before the exception is
            // thrown, so a failed load does not keep holding the locks.
            asLock.Release();
            abLock.Release();

            if(exception != null)
            {
                throw exception;
            }

            // This is null when the queue reported a missing bundle or asset, or when the cache
            // policy matched only the bundle.
            yield return targetAsset;
        }

        /// <summary>
        /// for AssetBundle and Asset
        /// </summary>
        private static void AddReferences(string assetBundleName, AssetBundle assetBundle, string assetId, UnityEngine.Object asset)
        {
            // エラー時にはnullが入ってくることがあるので、nullは無視
            if (!object.ReferenceEquals(null, assetBundle))
            {
                // A bundle that is already tracked gets one more reference, and a new one starts
                // being tracked. The same rule applies to the asset below, keyed by its asset id.
                if (_Refs.ContainsAssetBundle(assetBundleName))
                {
                    // 既存のアセットバンドルを参照
                    _Refs.AddAssetBundleRef(assetBundleName);
                }
                else
                {
                    // 新規に取得した場合
                    _Refs.TrackAssetBundle(assetBundleName, assetBundle);
                }
            }

            if (!object.ReferenceEquals(null, asset))
            {
                if (_Refs.ContainsAsset(assetId))
                {
                    // 既にロード済み場合は参照カウントを増やす
                    _Refs.AddAssetRef(assetId);
                }
                else
                {
                    // 新規にロードしたアセットの場合
                    _Refs.TrackAsset(assetId, asset);
                }
            }
        }

        /// <summary>
        /// Decides from seven conditions whether the request can be served from what _Refs already
        /// holds. The first two decisions only set needDownloadAssetBundle and needLoadAsset.
        /// cEither reads those flags, so its value depends on whether those two actions have
        /// already run when it is checked. The last two decisions take the asset from _Refs and
        /// raise the counts. The method returns true on any hit, including a bundle-only hit with a
        /// null asset.
        /// </summary>
        private static bool TryLoadByGlobalCachePolicy<TAsset>(string assetBundleName, string assetName, AssetBundleLoadOptions options, out TAsset asset) where TAsset : UnityEngine.Object
        {
            TAsset target = null;
            var assetBundleInfo = AssetBundleDatabase.Get(assetBundleName);
            var assetId = GetAssetIdentifier(assetBundleName, assetName);
            var dt = new DecisionTable();

            bool needLoadAsset = false;
            bool needDownloadAssetBundle = false;
            bool cacheHit = false;

            // Raises the asset's count only when the asset is found.
            Action loadFromRefs = ()=>{
                if(_Refs.TryGetAsset<TAsset>(assetId, out target))
                {
                    _Refs.AddAssetRef(assetId);
                    cacheHit = true;
                }
            };

            // Raises the bundle's count. This decision is only paired with c1, so the bundle is
            // already tracked.
            Action returnTrue = ()=>{
                _Refs.AddAssetBundleRef(assetBundleName);
                cacheHit = true;
            };

            var c0 = dt.AddCondition(()=> _Refs.ContainsAsset(assetId));
            var c1 = dt.AddCondition(()=> _Refs.ContainsAssetBundle(assetBundleName));
            // Asks Unity's Caching by the download URL and version from the database entry.
            var c2 = dt.AddCondition(()=> Caching.IsVersionCached(assetBundleInfo.DownloadUrl, assetBundleInfo.Version));
            var c3 = dt.AddCondition(()=> options.HasFlag(AssetBundleLoadOptions.Cache));
            var c4 = dt.AddCondition(()=> options.HasFlag(AssetBundleLoadOptions.ForceDownload));
            var c5 = dt.AddCondition(()=> options.HasFlag(AssetBundleLoadOptions.ReleaseCompressedData));
            var c6 = dt.AddCondition(()=> options.HasFlag(AssetBundleLoadOptions.AssetBundleOnly));

            var cEither = dt.AddCondition(()=> !(needLoadAsset || needDownloadAssetBundle));

            dt.MakeDecision(() =>
            {
                needDownloadAssetBundle = true;
            }).When(c4.IsTrue).When(c3.IsTrue, c2.IsFalse)
                .When(c1.IsTrue, c5.IsTrue).When(c1.IsFalse, c5.IsFalse).When(c1.IsFalse, c5.IsTrue, c0.IsFalse);

            dt.MakeDecision(() =>
            {
                needLoadAsset = true;
            }).When(c4.IsTrue).When(c0.IsFalse).Except(c6.IsTrue);

            dt.MakeDecision(loadFromRefs).When(cEither.IsTrue).Except(c6.IsTrue);
                
            dt.MakeDecision(returnTrue).When(cEither.IsTrue, c1.IsTrue); 

            dt.Execute();

            asset = cacheHit ? target : null;

            return cacheHit;
        }

        /// <summary>
        /// Returns null when the id is not tracked and does not change any reference count.
        /// </summary>
        private static TAsset GetAsset<TAsset>(string assetId) where TAsset : UnityEngine.Object
        {
            TAsset asset = null;
            _Refs.TryGetAsset<TAsset>(assetId, out asset);
            return asset;
        }

        /// <summary>
        /// Drops one reference to the bundle through the bounded overload below.
        /// </summary>
        public static void ReleaseCompressedData(string assetBundleName)
        {
            ReleaseCompressedData(assetBundleName, 1);
        }

        /// <summary>
        /// Runs on the main thread, directly or after posting. It releases up to count references
        /// but stops as soon as the bundle is no longer tracked. Example: with count 2, at most two
        /// Release calls are made, and fewer if the bundle stops being tracked sooner. When Release
        /// returns true, Unload(true) also destroys the objects loaded from the bundle.
        /// </summary>
        private static void ReleaseCompressedData(string assetBundleName, int count)
        {
            ThreadSafeInvoke(()=>
            {
                // 全部リリースしていい内容ではないので、ロード済みセットに含まれているのが確定
                // したらやめる
                while (_Refs.ContainsAssetBundle(assetBundleName) && --count >= 0)
                {
                    AssetBundle assetBundle;
                    if (_Refs.Release(assetBundleName, out assetBundle))
                    {
                        assetBundle.Unload(true);
                    }
                }
            });
        }


        /// <summary>
        /// Cache eviction is left to AssetBundleDownloader. The loaded-bundle counts in _Refs are
        /// not changed.
        /// </summary>
        public static void RemoveUnlistedAssetBundles(string[] necessaries)
        {
            AssetBundleDownloader.EvictUnlistedCacheEntries(necessaries);
        }

        /// <summary>
        /// Drops one bundle reference and one asset reference, matching one earlier load that
        /// tracked both. Asset memory is reclaimed only by the deferred cleanup that RequestCleanup
        /// schedules while _Dirty is set.
        /// </summary>
        public static void ReleaseLoadedObject(string assetBundleName, string assetName)
        {
            ReleaseCompressedData(assetBundleName);

            var assetId = GetAssetIdentifier(assetBundleName, assetName);
            ReleaseLoadedObject(assetId, 1);
        }

        /// <summary>
        /// Uses the same bounded loop as the bundle overload. Each Release that returns true sets
        /// _Dirty so a later cleanup will run.
        /// </summary>
        private static void ReleaseLoadedObject(string assetId, int count)
        {
            ThreadSafeInvoke(()=>
            {
                // 全部リリースしていい内容ではないので、ロード済みセットに含まれているのが確定
                // したらやめる
                while (_Refs.ContainsAsset(assetId) && --count >= 0)
                {
                    if (_Refs.Release<UnityEngine.Object>(assetId))
                    {
                        _Dirty = true;
                    }
                }
            });
        }

        /// <summary>
        /// Runs StartCleanup on the main thread, either directly or through the posted-action
        /// queue.
        /// </summary>
        private static void RequestCleanup()
        {
            ThreadSafeInvoke(StartCleanup);
        }

        private static void StartCleanup()
        {
            if (_Dirty)
            {
                ScriptRunner.StartCoroutine(DelayedCleanup());
            }
        }

        /// <summary>
        /// Waits for the end of the frame, then waits for Resources.UnloadUnusedAssets to finish
        /// before clearing _Dirty.
        /// </summary>
        private static IEnumerator DelayedCleanup()
        {
            yield return new WaitForEndOfFrame();
            yield return Resources.UnloadUnusedAssets();
            _Dirty = false;
        }

        #endregion public static method

        #region private and internal methods

        /// <summary>
        /// アセットのキー文字列を取得します
        /// </summary>
        private static string GetAssetIdentifier(string assetBundleName, string assetName)
        {
            // Example: bundle "ui" and asset "icon" give "ui/:icon". A null asset name, as used by
            // DownloadAll, gives "ui/:".
            return string.Format("{0}/:{1}", assetBundleName, assetName);
        }

        /// <summary>
        /// Compares against the thread captured in the static constructor. Off that thread the
        /// action is queued and runs later from DispatchOperations, within about a second, so
        /// callers must not expect it to have run when this returns.
        /// </summary>
        private static void ThreadSafeInvoke(Action action)
        {
            if (Thread.CurrentThread != (System.Object)_MainThread)
            {
                Post(action);
            }
            else
            {
                action();
            }
        }

        private static void Post(Action postAction)
        {
            lock (((ICollection)_PendingPostActions).SyncRoot)
            {
                _PendingPostActions.Add(postAction);
            }
        }

        /// <summary>
        /// Loops once a second. It takes a snapshot of the queued actions under the lock and clears
        /// the list, then runs them outside the lock so an action can post more work. An exception
        /// from one action is logged and the rest still run.
        /// </summary>
        private static IEnumerator DispatchOperations()
        {
            while (true)
            {
                if (_PendingPostActions.Count > 0)
                {
                    Action[] processList = null;
                    lock (((ICollection)_PendingPostActions).SyncRoot)
                    {
                        processList = _PendingPostActions.ToArray();
                        _PendingPostActions.Clear();
                    }

                    int count = processList.Length;
                    for (int i = 0; i < count; i++)
                    {
                        var action = processList[i];
                        try
                        {
                            action();
                        }
                        catch (Exception e)
                        {
                            Debug.LogException(e);
                        }
                    }
                }

                yield return new WaitForSeconds(1);
            }
        }

        #endregion

        /// <summary>
        /// For Component types, every GameObject in the bundle is loaded and the first whose name
        /// equals assetName and carries the component is used. Other types use LoadAsset by name.
        /// Returns null when nothing matches.
        /// </summary>
        public static UnityEngine.Object LoadFromAssetBundle(AssetBundle assetBundle, string assetName, Type assetType)
        {
            UnityEngine.Object asset = null;
            if (typeof(UnityEngine.Component).IsAssignableFrom(assetType))
            {
                var gameObjects = assetBundle.LoadAllAssets<GameObject>();
                foreach (var go in gameObjects)
                {
                    if(go.name == assetName)
                    {
                        asset = go.GetComponent(assetType);
                        if(asset != null)
                        {
                            break;
                        }
                    }
                }
            }
            else
            {
                asset = assetBundle.LoadAsset(assetName, assetType);
            }
            return asset;
        }

        /// <summary>
        /// Uses the Default options unless others are given. Each call creates an independent
        /// context.
        /// </summary>
        public static IContext GetContext()
        {
            return GetContext(AssetBundleLoadOptions.Default);
        }

        public static IContext GetContext(AssetBundleLoadOptions options)
        {
            return new AssetContext(options);
        }

        /// <summary>
        /// Counts, per bundle and per asset id, how many references its own successful loads added
        /// to the shared table, so UnloadAssets or Dispose can give back exactly those. Once
        /// unloaded it refuses new loads.
        /// </summary>
        private class AssetContext : IContext
        {
            private AssetBundleLoadOptions _options;
            /// <summary>
            /// Read by ThrowIfDisposed and UnloadAssets. The finalizer may run UnloadAssets on
            /// another thread.
            /// </summary>
            private volatile bool _disposed;
            private Dictionary<string, int> _localAssetBundles;
            private Dictionary<string, int> _localAssets;

            public AssetContext() : this(AssetBundleLoadOptions.Default)
            {

            }

            public AssetContext(AssetBundleLoadOptions options)
            {
                _options = options;
            }

            #region IContext members

            public Operation<TAsset> BeginLoad<TAsset>(string assetBundleName, string assetName)
                where TAsset : UnityEngine.Object
            {
                return BeginLoad<TAsset>(assetBundleName, assetName, CancellationToken.None);
            }

            public Operation<TAsset> BeginLoad<TAsset>(string assetBundleName, string assetName, AssetBundleLoadOptions options)
                where TAsset : UnityEngine.Object
            {
                return BeginLoad<TAsset>(assetBundleName, assetName, options, CancellationToken.None);
            }

            public Operation<TAsset> BeginLoad<TAsset>(string assetBundleName, string assetName, CancellationToken cancellationToken)
                where TAsset : UnityEngine.Object
            {
                return BeginLoad<TAsset>(assetBundleName, assetName, _options, cancellationToken);
            }

            /// <summary>
            /// Local counts change only when the load succeeds, inside the completion callback.
            /// </summary>
            public Operation<TAsset> BeginLoad<TAsset>(string assetBundleName, string assetName, AssetBundleLoadOptions options, CancellationToken cancellationToken)
                where TAsset : UnityEngine.Object
            {
                ThrowIfDisposed();

                var queue = AssetBundleManager.Load<TAsset>(assetBundleName, assetName, options, cancellationToken);
                var op = queue.OnCompleted(op2 =>
                {
                    if (op2.Success)
                    {
                        UpdateLocalReferenceCounts<TAsset>(assetBundleName, assetName, options);
                    }
                });

                return op;
            }

            /// <summary>
            /// Sets to zero any local count whose bundle or asset is no longer tracked at all, so
            /// UnloadAssets does not release entries that have already been removed. The keys are
            /// copied first because the dictionaries are written while looping.
            /// </summary>
            private void SyncLocalReferenceCounts()
            {
                if (_localAssetBundles != null)
                {
                    foreach (var assetBundleName in new List<string>(_localAssetBundles.Keys))
                    {
                        if (!_Refs.ContainsAssetBundle(assetBundleName))
                        {
                            _localAssetBundles[assetBundleName] = 0;
                        }
                    }
                }

                if (_localAssets != null)
                {
                    foreach (var assetId in new List<string>(_localAssets.Keys))
                    {
                        if (!_Refs.ContainsAsset(assetId))
                        {
                            _localAssets[assetId] = 0;
                        }
                    }
                }
            }

            /// <summary>
            /// A bundle reference is counted only when ReleaseCompressedData is not requested, and
            /// an asset reference only when AssetBundleOnly is not requested. In both cases _Refs
            /// must currently track the entry.
            /// </summary>
            private void UpdateLocalReferenceCounts<TAsset>(string assetBundleName, string assetName, AssetBundleLoadOptions options) where TAsset : UnityEngine.Object
            {
                SyncLocalReferenceCounts();

                if (!options.HasFlag(AssetBundleLoadOptions.ReleaseCompressedData))
                {
                    if (_Refs.ContainsAssetBundle(assetBundleName))
                    {
                        if (_localAssetBundles == null)
                        {
                            _localAssetBundles = new Dictionary<string, int>();
                        }
                        if (!_localAssetBundles.ContainsKey(assetBundleName))
                        {
                            _localAssetBundles.Add(assetBundleName, 0);
                        }
                        ++_localAssetBundles[assetBundleName];
                    }
                }

                var assetId = AssetBundleManager.GetAssetIdentifier(assetBundleName, assetName);
                if (!options.HasFlag(AssetBundleLoadOptions.AssetBundleOnly))
                {
                    if (_Refs.ContainsAsset(assetId))
                    {
                        if (_localAssets == null)
                        {
                            _localAssets = new Dictionary<string, int>();
                        }
                        if (!_localAssets.ContainsKey(assetId))
                        {
                            _localAssets.Add(assetId, 0);
                        }
                        ++_localAssets[assetId];
                    }
                }
            }

            /// <summary>
            /// Gives back every non-zero local count through the manager's bounded release methods,
            /// then requests a cleanup and marks the context disposed. Later calls do nothing. When
            /// called from the finalizer this runs off the main thread, so the releases are posted
            /// instead of run directly.
            /// </summary>
            public void UnloadAssets()
            {
                if(_disposed)
                {
                    return;
                }

                if (_localAssetBundles != null)
                {
                    foreach (var assetBundleName in _localAssetBundles)
                    {
                        var count = assetBundleName.Value;
                        if (count == 0)
                        {
                            continue;
                        }
                        AssetBundleManager.ReleaseCompressedData(assetBundleName.Key, count);
                    }
                    _localAssetBundles = null;
                }

                if (_localAssets != null)
                {
                    foreach (var assetId in _localAssets)
                    {
                        var count = assetId.Value;
                        if (count == 0)
                        {
                            continue;
                        }
                        AssetBundleManager.ReleaseLoadedObject(assetId.Key, count);
                    }
                    _localAssets = null;
                }

                AssetBundleManager.RequestCleanup();

                _disposed = true;
            }

            #endregion

            #region IDisposable members

            public void Dispose()
            {
                Dispose(true);
            }

            /// <summary>
            /// Dispose and the finalizer release in the same way. SuppressFinalize is called only
            /// on explicit disposal, so the finalizer does not run again afterwards.
            /// </summary>
            private void Dispose(bool disposing)
            {
                UnloadAssets();
                if (disposing)
                {
                    GC.SuppressFinalize(this);
                }
            }

            ~AssetContext()
            {
                Dispose(false);
            }

            #endregion

            #region private methods

            private void ThrowIfDisposed()
            {
                if (_disposed)
                {
                    throw new ObjectDisposedException("AssetContext");
                }
            }

            #endregion
        }
    }
}
