/*
 * Declares a disposable context that starts typed asset loads from named asset bundles, each
 * returning an Operation, and can unload assets.
 */
using System;

namespace Beltelio.Assets
{
    /// <summary>
    /// Loading context
    /// </summary>
    public interface IContext : IDisposable
    {
        /// <summary>
        /// The overloads differ only in whether load options and a cancellation token are passed;
        /// TAsset must derive from UnityEngine.Object.
        /// </summary>
        Operation<TAsset> BeginLoad<TAsset>(string assetBundleName, string assetName) where TAsset : UnityEngine.Object;
        Operation<TAsset> BeginLoad<TAsset>(string assetBundleName, string assetName, CancellationToken cancellationToken) where TAsset : UnityEngine.Object;
        Operation<TAsset> BeginLoad<TAsset>(string assetBundleName, string assetName, AssetBundleLoadOptions options) where TAsset : UnityEngine.Object;
        Operation<TAsset> BeginLoad<TAsset>(string assetBundleName, string assetName, AssetBundleLoadOptions options, CancellationToken cancellationToken) where TAsset : UnityEngine.Object;
        void UnloadAssets();
    }
}
