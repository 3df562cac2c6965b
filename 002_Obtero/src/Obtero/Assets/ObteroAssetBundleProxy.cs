/*
 * Connects the game to the Beltelio AssetBundleManager. It registers bundle names, versions and
 * download URLs from a bundle list and totals the size still to download. It also downloads
 * bundles with retry dialogs, maps Resources paths to bundle names, and hands out a load context
 * that adds a retry dialog to failed loads. UpdateAssetBundleInfo fills _sAssetBundles, which the
 * parameterless DownloadAll and DownlaodAll download, so it has to run first. During a download,
 * HandleDownloadError appends failed names to _sErrorList and DownloadAllImpl drains that list
 * into retry passes. _sCancellationToken holds the token of the latest DownloadAll so the
 * disk-full path can cancel it.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Text.RegularExpressions;
using System.IO;
using System.Runtime.InteropServices;
using Beltelio;
using Beltelio.Assets;
using Obtero.Logic;
using Obtero.Models.Data;
using Obtero.Service;
using UnityEngine;

namespace Obtero.Assets
{
    static class ObteroAssetBundleProxy
    {
        /// <summary>
        /// Holds names of bundles that failed in the current pass. HandleDownloadError fills it and
        /// DownloadAllImpl empties it before each retry.
        /// </summary>
        private static List<string> _sErrorList = new List<string>();
        /// <summary>
        /// Bundle names registered by UpdateMetadata. The assetBundles property returns this same
        /// set, so callers share it.
        /// </summary>
        private static HashSet<string> _sAssetBundles = new HashSet<string>();
        /// <summary>
        /// Both patterns capture a type group and an id group, which
        /// MapResourcePathToAssetBundleName joins as type_id.
        /// </summary>
        private static Regex _sResourceToAssetBundleMapPattern =
            new Regex(@"/AvatarAnimation/(.+/)?(?<type>\w+)/[^/]+[a-zA-Z]_(?<id>[0-9_]+)$");
        private static Regex _avatarHeadResourceToAssetBundleMapPattern = 
            new Regex(@"/PlayerAvatarAnimation/(.+/)?(?<type>head)/(?<id>[0-9]+)/");
		private static Dictionary<string, string> _sMapCache = new Dictionary<string, string>();
		private static CancellationToken _sCancellationToken;

        /// <summary>
        /// Sum of sizes of listed bundles that are not yet cached. Each UpdateAssetBundleInfo call
        /// recomputes it.
        /// </summary>
        private static long _downloadSize = 0;

        public static long wifiThresholdSize { get; private set; }

        static ObteroAssetBundleProxy()
        {
            // Runs before any member of the class is first used, so every download and load
            // through this proxy sees UseAsync off.
            AssetBundleManager.UseAsync = false;
        }

        public static IContext GetContext()
        {
            // Each call returns a fresh context wrapping its own inner AssetBundleManager context.
            // Disposing it disposes that inner context.
            return new ErrorHandlingContext();
        }

        public static void SetWifiThresholdSize(long size)
        {
            wifiThresholdSize = size;
        }

        public static void UpdateAssetBundleInfo(List<AssetbundleData> assetbundles)
        {
            // Both the total and the registered set start over, so bundles missing from this list
            // drop out.
            _downloadSize = 0;
            _sAssetBundles.Clear();
            var options = AssetBundleLoadOptions.PreparingData;

            for (int i = 0; i < assetbundles.Count; ++i)
            {
                AssetbundleData data = assetbundles[i];
                UpdateMetadata(data.name, data.version);
                // 既に DL r済みなサイズは足さない
                // 但し仕様上、マスタデータと共に２つバージョンのアセットバンドルもDLするため、実際の DL sizeより大きい値が表示される場合がある。
                if (!AssetBundleDatabase.IsCached(data.name, options))
                {
                	// Only bundles not cached under PreparingData add to the total. Example: sizes
                	// 100, 200 and 50 with the 200 one cached give 150.
                	_downloadSize += data.size;
				}
            }

			// Passes only the names registered above, so a bundle whose metadata Set threw is
			// treated as unlisted too.
			AssetBundleManager.RemoveUnlistedAssetBundles(_sAssetBundles.ToArray());
        }

        public static void UpdateMetadata(string assetBundleName, int version)
        {
            // Null or empty names are skipped without registering or reporting anything.
            if (string.IsNullOrEmpty(assetBundleName))
            {
                return;
            }

            string url = BuildDownloadUrl(assetBundleName, version);

            try
            {
                AssetBundleDatabase.Set(assetBundleName, version, url);
            }
            catch (Exception e)
            {
                // A failed Set is reported with no-op callbacks, and the name is not added to
                // _sAssetBundles.
                ErrorServiceGenerated.New().Report(
                    "AssetBundleDatabase.Set: throw Exception",
                    message: e.Message,
                    onSuccess: () => { },
                    onFailure: metadata => { });
                return;
            }

            if (!_sAssetBundles.Contains(assetBundleName))
            {
                _sAssetBundles.Add(assetBundleName);
            }
        }

        public static HashSet<string> assetBundles
		{ 
			get { return _sAssetBundles; }
		}

        public static long GetDownloadSize()
        {
            return _downloadSize;
        }

		public static Operation DownloadAll()
		{
			return DownloadAll((IEnumerable<string>) _sAssetBundles);
		}

        /// <summary>
        /// Same as the parameterless DownloadAll, but uses the caller's token instead of a new one.
        /// </summary>
        public static Operation DownlaodAll(CancellationToken cancellationToken)
        {
            return DownloadAll((IEnumerable<string>)_sAssetBundles, cancellationToken);
        }

        public static Operation DownloadAll(IEnumerable<string> assetBundleNames)
        {
            return DownloadAll(assetBundleNames, new CancellationToken());
        }

        public static Operation DownloadAll(IEnumerable<string> assetBundleNames, CancellationToken cancellationToken)
        {
            // Stored statically so HandleDownloadError can cancel it. A later DownloadAll call
            // replaces it.
            _sCancellationToken = cancellationToken;
            return ScriptRunner.Run(DownloadAllImpl(assetBundleNames, cancellationToken));
        }
	    
	    public static string MapResourcePathToAssetBundleName(string path)
        {
            if (string.IsNullOrEmpty(path))
            {
                return string.Empty;
            }
            
            if (_sMapCache.ContainsKey(path))
            {
                return _sMapCache[path];
            }

            // Paths containing "head/" go to the head pattern and all others to the general one.
            // Example: ".../AvatarAnimation/body/anim_12_3" gives type body and id 12_3, and
            // ".../PlayerAvatarAnimation/head/7/face" gives type head and id 7.
            var match = (path.IndexOf("head/") >= 0) ?
			    _avatarHeadResourceToAssetBundleMapPattern.Match(path) :
			    _sResourceToAssetBundleMapPattern.Match(path);
            if (!match.Success || !match.Groups["type"].Success || !match.Groups["id"].Success)
			{
				// A path that fits neither pattern uses its last segment, so "UI/icon" maps to
				// "icon".
				return Path.GetFileName(path);
			}

            var type = match.Groups["type"].Value;
            var id = match.Groups["id"].Value;

            // Gives body_12_3 and head_7 for the examples above.
            string assetBundleName = string.Format("{0}_{1}", type, id);

            return assetBundleName;
        }

        private static IEnumerator DownloadAllImpl(IEnumerable<string> assetBundleNames, CancellationToken cancellationToken)
        {
            // Reports progress while the first pass runs. HandleDownloadError records each failure
            // during the pass.
            var download = AssetBundleManager.DownloadAll(assetBundleNames, HandleDownloadError, cancellationToken);
            while (!download.IsCompleted)
            {
                yield return new Beltelio.Progress(download.Progress);
            }

            // Retries only the failed names, pass after pass, and ends once a pass finishes with
            // no new failures. Nothing caps the number of passes.
            while (_sErrorList.Count > 0)
            {
                var errors = _sErrorList.ToArray();
                _sErrorList.Clear();

                download = AssetBundleManager.DownloadAll(errors, HandleDownloadError, cancellationToken);
                while (!download.IsCompleted)
                {
                    yield return new Beltelio.Progress(download.Progress);
                }
            }
        }

        private static IEnumerator HandleDownloadError(Exception error, AssetBundleMetadata assetBundle)
        {
            // Only the first failure of a pass opens a dialog. Later failures in the same pass are
            // just queued for retry.
            var needPopup = _sErrorList.Count == 0;
            _sErrorList.Add(assetBundle.Name); 

            if (needPopup)
            {
                var done = false; // popup の done。dialog が閉じたら done
                // Keeps the low 16 bits of the exception's HRESULT. An IOException with either
                // checked value takes the disk-full branch.
                var hResult = Marshal.GetHRForException(error) & 0xffff;
                if (error is IOException && (hResult == 39 || hResult == 112))
                {
                    // Cancels all bundle work and the current DownloadAll token before showing the
                    // disk-full dialog.
                    AssetBundleManager.CancelAll();
                    _sCancellationToken.Cancel();
                    SystemMessageManager.Instance.OpenDialog(
                        Localization.instance.Get("disk_full_dialog_title"),
                        Localization.instance.Get("disk_full_dialog_message"),
                        SystemMessageManager.DialogButtonType.Ok,
                        () =>
                        {
                            // retry
                            UnityEngine.Caching.CleanCache();
                            // OK clears Unity's cache, the downloader cache and the application
                            // cache, then reloads TopScene.
                            AssetBundleDownloader.ClearCache();
                            ApplicationLogic.ClearCache();
                            SceneManager.Instance.ReloadScene(typeof(TopScene));
                            done = true;
                        },
                        SeId.Button,
                        SystemMessageManager.DialogButtonType.None,
                        () =>
                        {
                            // NOT retry
                            SceneManager.Instance.ReloadScene(typeof(TopScene));
                            done = true;
                        },
                        SeId.Button);
                }
                else
                {
                    // ディスクフル以外
                    SystemMessageManager.Instance.OpenDialog(
                        Localization.instance.Get("connection_error_title"),
                        Localization.instance.Get("connection_error_message"),
                        SystemMessageManager.DialogButtonType.Ok,
                        () =>
                        // retry
                        {
                            // OK only closes the dialog. The failed name is already queued, so
                            // DownloadAllImpl retries it in its next pass.
                            done = true;
                        },
                        SeId.Button);
                }

                // The handler keeps running until one of the dialog's button callbacks sets done.
                while (!done)
                {
                    yield return null;
                }
            }
            yield break;
        }

		private static string BuildDownloadUrl(string assetBundleName, int version)
		{
			// Example: bundle chara_1 at version 3 gives Config.ASSET_BUNDLE_URL followed by
			// "chara_1.unity3d?version=3".
			string filename = string.Format("{0}.unity3d?version={1}", assetBundleName, version);

			return Config.ASSET_BUNDLE_URL + filename;
		}

        private static void HandleAssetBundleError<TAsset>(ErrorContext<TAsset> context)
        {
            // Only a faulted operation logs its exception and opens the dialog. The dialog's OK
            // button calls context.Retry.
            if (context.Operation.Status == OperationStatus.Faulted)
            {
                Debug.LogException(context.Operation.Exception);
                SystemMessageManager.Instance.OpenDialog(
					Localization.instance.Get("connection_error_title"),
					Localization.instance.Get("connection_error_message"),
					SystemMessageManager.DialogButtonType.Ok,
					() => { context.Retry(); },
					SeId.Button);
            }
        }

        private class ErrorHandlingContext : IContext
        {
            private IContext _innerContext;
            private AssetBundleLoadOptions _options;

            /// <summary>
            /// Loads use the Cache option unless an overload passes other options, and
            /// CancellationToken.None unless a token is given.
            /// </summary>
            public ErrorHandlingContext()
            {
                _options = AssetBundleLoadOptions.Cache;
                _innerContext = AssetBundleManager.GetContext(_options);
            }
            
            public Operation<TAsset> BeginLoad<TAsset>(string assetBundleName, string assetName) where TAsset : UnityEngine.Object
            {
                return BeginLoad<TAsset>(assetBundleName, assetName, CancellationToken.None);
            }

            public Operation<TAsset> BeginLoad<TAsset>(string assetBundleName, string assetName, CancellationToken cancellationToken) where TAsset : UnityEngine.Object
            {
                return BeginLoad<TAsset>(assetBundleName, assetName, _options, cancellationToken);
            }

            public Operation<TAsset> BeginLoad<TAsset>(string assetBundleName, string assetName, AssetBundleLoadOptions options) where TAsset : UnityEngine.Object
            {
                return BeginLoad<TAsset>(assetBundleName, assetName, options, CancellationToken.None);
            }

            public Operation<TAsset> BeginLoad<TAsset>(string assetBundleName, string assetName, AssetBundleLoadOptions options,
                CancellationToken cancellationToken) where TAsset : UnityEngine.Object
            {

                // Packs the arguments into one state object. WrapRun then builds the operation
                // from it through CreateOperation, with HandleAssetBundleError as the error
                // handler.
                var invokeState = new LoadInvokeState()
                {
                    AssetBundleName = assetBundleName,
                    AssetName = assetName,
                    CancellationToken = cancellationToken,
                    Options = options
                };

                return ErrorContext<TAsset>.WrapRun(state => CreateOperation<TAsset>((LoadInvokeState)state), invokeState, ObteroAssetBundleProxy.HandleAssetBundleError);
            }

            private class LoadInvokeState
            {
                public string AssetBundleName;
                public string AssetName;
                public AssetBundleLoadOptions Options;
                public CancellationToken CancellationToken;
            }

            private Operation<TAsset> CreateOperation<TAsset>(LoadInvokeState invokeState) where TAsset : UnityEngine.Object
            {
                return _innerContext.BeginLoad<TAsset>(
                    invokeState.AssetBundleName,
                        invokeState.AssetName,
                        invokeState.Options,
                        invokeState.CancellationToken).OnCompleted(op =>
                {
                    if (op.Success)
                    {
                        // Runs after each successful load. Outside the editor, the Conditional
                        // attribute removes this call.
                        ReassignShaders();
                    }
                });
            }

            [System.Diagnostics.Conditional("UNITY_EDITOR")]
            void ReassignShaders()
            {
                // Groups materials with unsupported shaders by shader name. Each name is then
                // looked up once with Shader.Find and assigned to all of its materials.
                var materials =
                    from material in Resources.FindObjectsOfTypeAll<Material>()
                    where !material.shader.isSupported
                    group material by material.shader.name into materialsByShader
                    select materialsByShader;

                foreach (var materialsByShader in materials)
                {
                    UnityEngine.Debug.Log(string.Format("Reassign Shader \"{0}\"", materialsByShader.Key));
                    var shader = UnityEngine.Shader.Find(materialsByShader.Key);
                    foreach (var material in materialsByShader)
                    {
                        material.shader = shader;
                    }
                }
            }

            public void UnloadAssets()
            {
                // UnloadAssets and Dispose both forward straight to the inner AssetBundleManager
                // context.
                _innerContext.UnloadAssets();
            }

            public void Dispose()
            {
                _innerContext.Dispose();
            }
        }
    }
}
