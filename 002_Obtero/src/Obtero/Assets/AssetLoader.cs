/*
 * Loads a Unity asset by Resources path and falls back to an asset bundle when Resources has no
 * such asset. Callers create an item with CommonLoadingItem.FromResourcesPath, run Load as a
 * coroutine, read Result, and call Unload when done. ResourcesLoadingItem owns the fallback
 * AssetBundleLoadingItem and forwards Result and Unload to it. The bundle item starts its own load
 * as soon as it is constructed, so its Load only waits for work already in flight.
 */
using System;
using System.Collections;
using Beltelio;
using Beltelio.Assets;
using UnityEngine;

namespace Obtero.Assets
{
    public abstract class CommonLoadingItem<TResult> where TResult : UnityEngine.Object
    {
        public virtual TResult Result { get; protected set; }

        protected CommonLoadingItem()
        {
        }

        public static CommonLoadingItem<TResult> FromResourcesPath(string path)
        {
            return new ResourcesLoadingItem<TResult>(path);
        }

        public abstract IEnumerator Load();
        public abstract void Unload(bool force);
    }

    internal class ResourcesLoadingItem<TResult> : CommonLoadingItem<TResult> where TResult : UnityEngine.Object
    {
        private TResult _result = null;
        private string _path = null;

        private AssetBundleLoadingItem<TResult> _assetBundleLoadingItem = null;

        public ResourcesLoadingItem(string resourcePath)
        {
            _path = resourcePath;
        }
        
        public override TResult Result
        {
            get
            {
                // Once the bundle fallback exists its Result wins, even while that is still null
                // because its load has not finished.
                return _assetBundleLoadingItem != null ? _assetBundleLoadingItem.Result : _result;
            }
            protected set
            {
                _result = value;
            }
        }
        
        public override IEnumerator Load()
        {
            // Waits out any scene load in progress before touching Resources.
            while (SceneManager.Instance.isLoadingScene)
            {
                yield return null;
            }
            
            _result = Resources.Load<TResult>(_path);
            if (_result == null)
            {
                // Resource からロードできなかったらアセットバンドルを検索。
                var asset = AssetInfo.FromResourcesPath(_path);
                // AssetInfo.FromResourcesPath turns the same path into the bundle name and asset
                // name for the fallback.
                _assetBundleLoadingItem = new AssetBundleLoadingItem<TResult>(asset);
                yield return _assetBundleLoadingItem.Load();
            }

            yield break;
        }

        public override void Unload(bool force)
        {
            // Unload ではアセットバンドル側は直接開放しない。
            // AssetBundleManager.HiddenCache に依存しているため、
            // 不要になったAssetBundleは、AssetBundleManager.UnloadUnusedAssetBundle() / UnloadAllAssetBundle() に任せる。
            if (_assetBundleLoadingItem != null)
            {
                _assetBundleLoadingItem.Unload(force);
            }
            
            // Without force the Resources asset stays in memory and only this item's reference is
            // dropped.
            if (_result != null)
            {
                if (force == true)
                {
                    Resources.UnloadAsset(_result);
                }
            }
            _result = null;
        }
    }

    internal class AssetBundleLoadingItem<TResult> : CommonLoadingItem<TResult> where TResult : UnityEngine.Object
    {
        private AssetInfo _assetInfo;
        private Coroutine _coroutine;
        private CancellationToken _cancellationToken;

        public AssetBundleLoadingItem(AssetInfo assetInfo)
        {
            _assetInfo = assetInfo;

            // FastLoad is tried synchronously first. Only when it returns null does an async
            // cached load start, with a token so that Unload can cancel it.
            Result = AssetBundleManager.FastLoad<TResult>(_assetInfo.AssetBundleName, _assetInfo.AssetName);
            if (Result == null)
            {
                _cancellationToken = new CancellationToken();
                _coroutine = AssetBundleManager.Load<TResult>(
                    _assetInfo.AssetBundleName,
                    _assetInfo.AssetName,
                    AssetBundleLoadOptions.Cache,
                    _cancellationToken)
                    .ContinueWith(op =>
                    {
                        // On failure Result stays null. The token is cleared either way, so a
                        // later Unload does not cancel a finished load.
                        if (op.Success)
                        {
                            Result = op.Result;
                        }
                        _cancellationToken = null;
                    })
                    .AsCoroutine();
            }
        }
        
        public override IEnumerator Load()
        {
            // When FastLoad succeeded _coroutine is null, so this yields null once and ends.
            yield return _coroutine;
        }
        
        public override void Unload(bool force)
        {
            if (Result != null)
            {
                // A loaded object is handed back to AssetBundleManager rather than destroyed here.
                AssetBundleManager.ReleaseLoadedObject(_assetInfo.AssetBundleName, _assetInfo.AssetName);
                Result = null;
            }

            if (_cancellationToken != null)
            {
                _cancellationToken.Cancel();
                _cancellationToken = null;
            }
        }
    }
}
