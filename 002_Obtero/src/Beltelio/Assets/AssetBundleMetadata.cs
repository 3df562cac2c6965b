/*
 * Immutable description of one bundle by name, version and download URL. It compares by value on
 * all three fields, and None is the empty value with a null name and URL and version 0.
 */
using UnityEngine;
using System;
using Beltelio.Util;

namespace Beltelio.Assets
{
    public struct AssetBundleMetadata
    {
        private readonly string _name;
        private readonly int _version;
        private readonly string _downloadUrl;

        public AssetBundleMetadata(string name, int version, string downloadUrl)
        {
            _name = name;
            _version = version;
            _downloadUrl = downloadUrl;
        }

        public string Name { get { return _name; }}

        public int Version { get { return _version; }}

        public string DownloadUrl { get { return _downloadUrl; }}

        public override bool Equals(object obj)
        {
            if (obj == null || !(obj is AssetBundleMetadata)) return false;
            var other = (AssetBundleMetadata)obj;
            return _name == other._name && _version == other._version && _downloadUrl == other._downloadUrl;
        }

        /// <summary>
        /// Hashes the same three fields that Equals compares, so equal values get equal hashes.
        /// </summary>
        public override int GetHashCode()
        {
            var h = 0;
            h = Hash.Combine(_name, h);
            h = Hash.Combine(_version, h);
            h = Hash.Combine(_downloadUrl, h);
            return h;
        }

        public static bool operator ==(AssetBundleMetadata left, AssetBundleMetadata right)
        {
            // Calls the static object.Equals, which boxes both values and reaches the Equals
            // override above.
            return AssetBundleMetadata.Equals(left, right);
        }

        public static bool operator !=(AssetBundleMetadata left, AssetBundleMetadata right)
        {
            return !(left == right);
        }

        public static AssetBundleMetadata None = new AssetBundleMetadata(null, 0, null);
    }
}
