/*
 * Thin typed layer over ReferenceCounter for the manager's shared table. Bundles go through the
 * AssetBundle-typed calls keyed by bundle name, and assets go through the Object-typed calls keyed
 * by asset id.
 */
using UnityEngine;
using Beltelio.Util;

namespace Beltelio.Assets
{
    /// <summary>
    /// ロード済みアセットを管理する参照カウンタ
    /// 経路はAssetBundleManagerから用いる以外は直接操作しないので外部からのアクセスができません
    /// </summary>
    internal class AssetReferences : ReferenceCounter
    {
        #region accessor for AssetBundle

        public bool TryGetAssetBundle(string assetBundleName, out AssetBundle assetBundle)
        {
            return TryGetObject<AssetBundle>(assetBundleName, out assetBundle);
        }

        public bool ContainsAssetBundle(string assetBundleName)
        {
            return ContainsKey<AssetBundle>(assetBundleName);
        }

        #endregion

        #region accessor for asset

        /// <summary>
        /// Assets are stored as UnityEngine.Object and cast on the way out. asset is null when the
        /// id is not tracked, and asking for the wrong type throws InvalidCastException.
        /// </summary>
        public bool TryGetAsset<TAsset>(string assetId, out TAsset asset) where TAsset : UnityEngine.Object
        {
            asset = null;
            UnityEngine.Object rawObject;
            var result = TryGetObject<UnityEngine.Object>(assetId, out rawObject);
            if (result)
            {
                asset = (TAsset)rawObject;
            }
            return result;
        }

        public bool ContainsAsset(string assetId)
        {
            return ContainsKey<UnityEngine.Object>(assetId);
        }

        public void AddAssetRef(string assetId)
        {
            AddRef<UnityEngine.Object>(assetId);
        }

        public void AddAssetBundleRef(string assetBundleName)
        {
            AddRef<AssetBundle>(assetBundleName);
        }

        #endregion

        /// <summary>
        /// Track starts counting a new entry and AddRef raises an existing one. The manager checks
        /// Contains first to choose between them.
        /// </summary>
        public void TrackAsset(string assetId, UnityEngine.Object target)
        {
            Track<UnityEngine.Object>(assetId, target);
        }

        public void TrackAssetBundle(string assetBundleName, AssetBundle target)
        {
            Track<AssetBundle>(assetBundleName, target);
        }
    }
}
