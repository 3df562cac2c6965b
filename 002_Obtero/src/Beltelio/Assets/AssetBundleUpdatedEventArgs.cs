/*
 * Event data that carries a bundle's metadata from before and after an update.
 */
using UnityEngine;
using System;

namespace Beltelio.Assets
{
    public class AssetBundleUpdatedEventArgs : EventArgs
    {
        private readonly AssetBundleMetadata _old;
        private readonly AssetBundleMetadata _new;

        /// <summary>
        /// Both values are stored as given and neither is checked.
        /// </summary>
        public AssetBundleUpdatedEventArgs(AssetBundleMetadata old, AssetBundleMetadata @new)
        {
            _old = old;
            _new = @new;
        }

        public AssetBundleMetadata Old { get { return _old; }}
        public AssetBundleMetadata New { get { return _new; }}
    }
}
