/*
 * Keeps downloaded asset bundles as files in a directory under Application.persistentDataPath.
 * Each file's name encodes the bundle name, version, last access time and sliding expiry span, so
 * the index can be rebuilt by scanning the directory. The constructor creates that directory,
 * removes a separate temporary-cache folder, and fills an in-memory dictionary keyed by bundle
 * name from the parsed file names; every later lookup goes through that dictionary, not the disk.
 * Contains and Load drop expired entries when they find them, and Load renames the file to record
 * the new access time, which pushes the expiry forward. Stores replace any existing entry, either
 * synchronously or through a BeginStore/EndStore pair in which the new entry is indexed only once
 * EndStore finishes the write.
 */
using System;
using System.IO;
using System.Collections.Generic;
using System.Text;
using UnityEngine;
using Object = UnityEngine.Object;

namespace Beltelio.Assets
{
    public class AssetBundleCacheProvider : IAssetBundleCacheProvider
    {
        /// <summary>
        /// Directory holding one file per cached bundle; it ends in a slash, so file names are
        /// joined to it by plain string concatenation.
        /// </summary>
        string _cacheDirectoryPath;
        /// <summary>
        /// Marks a CacheItemProperty whose file name could not be parsed; such entries are never
        /// added to the dictionary.
        /// </summary>
        const int kInvalidCacheVersion = -1;
        /// <summary>
        /// Index of cached bundles keyed by bundle name, so it holds at most one entry per name;
        /// Store and EndStore overwrite entries and Delete removes them.
        /// </summary>
        Dictionary<string, CacheItemProperty> _cachedDictionary;

        public AssetBundleCacheProvider()
        {
            _cacheDirectoryPath = Application.persistentDataPath + "/ObteroABCache/";
            if (!Directory.Exists(_cacheDirectoryPath)) {
                Directory.CreateDirectory(_cacheDirectoryPath);
            }

            // This folder under the temporary cache path is removed whole at start-up; nothing
            // else in this class reads or writes it.
            string path = Application.temporaryCachePath + "/ObteroCache/";
            if (Directory.Exists(path)) {
                Directory.Delete(path, true);
            }

            SetupNameHash();
        }

        void SetupNameHash()
        {
            _cachedDictionary = new Dictionary<string, CacheItemProperty>();
            // Each file is parsed from its name alone; files that do not parse get version -1 and
            // are left out of the index, and if two files parse to the same bundle name, the one
            // enumerated last wins.
            foreach (string file in Directory.GetFiles(_cacheDirectoryPath)) {
                CacheItemProperty property = new CacheItemProperty(Path.GetFileName(file));
                if (property.version != kInvalidCacheVersion) {
                    _cachedDictionary[property.name] = property;
                }
            }
        }

        /// <summary>
        /// Returns true only for a live entry whose version matches exactly; as a side effect an
        /// expired entry is deleted from the index and the disk, so the next call finds no entry at
        /// all.
        /// </summary>
        public bool Contains(string assetBundleName, int version)
        {
            var property = GetCachedProperty(assetBundleName);
            if (property == null) {
                return false;
            }

            if (property.Expired) {
                Delete(property);
                return false;
            }

            // A different version, older or newer, counts as not cached, but the entry stays until
            // Store replaces it.
            if (property.version != version) {
                return false;
            }

            return true;
        }

        /// <summary>
        /// Returns null when there is no entry, when the entry has expired (it is deleted then), or
        /// when its file is gone from disk; otherwise it refreshes the access time and loads the
        /// bundle from the file's current name.
        /// </summary>
        public AssetBundle Load(string assetBundleName)
        {
            CacheItemProperty property = GetCachedProperty(assetBundleName);
            if (property == null) {
                return null;
            }

            if (property.Expired) {
                Delete(property);
                return null;
            }

            // The touch has to come before the path is built, because the rename changes
            // diskFileName and the path below is built from the updated value.
            UpdateCacheOnDisk(property);
            string path = _cacheDirectoryPath + property.diskFileName;
            if (!File.Exists(path)) {
                Delete(property);
                return null;
            }

            return AssetBundle.LoadFromFile(path);
        }

        /// <summary>
        /// Returns a snapshot array of the indexed names, so a caller can delete entries while
        /// looping over it, as EvictUnlistedCacheEntries does.
        /// </summary>
        public string[] GetCachedAssetBundle()
        {
            var names = new string[_cachedDictionary.Count];
            _cachedDictionary.Keys.CopyTo(names, 0);
            return names;
        }

        /// <summary>
        /// Removes any existing entry for the name, writes the bytes synchronously and only then
        /// indexes the new entry; if the write throws, the exception propagates and the name is
        /// left uncached.
        /// </summary>
        public void Store(string assetBundleName, int version, byte[] data, TimeSpan slidingExpiration)
        {
            CacheItemProperty property = GetCachedProperty(assetBundleName);
            if (property != null) {
                Delete(property);
            }

            property = new CacheItemProperty(assetBundleName, version, slidingExpiration);
            CreateCacheOnDisk(property, data);
            _cachedDictionary[property.name] = property;
        }

        /// <summary>
        /// The old entry is removed at once, but the new one is not indexed until EndStore runs, so
        /// between the two calls Contains reports the bundle as absent; the returned result must be
        /// passed to EndStore on this same instance.
        /// </summary>
        public IAsyncResult BeginStore(string assetBundleName, int version, byte[] data, TimeSpan slidingExpiration)
        {
            CacheItemProperty property = GetCachedProperty(assetBundleName);
            if (property != null) {
                Delete(property);
            }

            property = new CacheItemProperty(assetBundleName, version, slidingExpiration);
            IAsyncResult innerResult = BeginCreateCacheOnDisk(property, data);
            return new CacheAsyncResult(innerResult, property);
        }
        
        public void EndStore(IAsyncResult result)
        {
            if (result == null) {
                throw new ArgumentNullException("result");
            }

            // Only results made by BeginStore carry the CacheItemProperty needed to register the
            // entry, so any other IAsyncResult is rejected.
            CacheAsyncResult cacheResult = result as CacheAsyncResult;
            if (cacheResult == null) {
                throw new InvalidOperationException("Result type incorrect.");
            }

            CacheItemProperty property = cacheResult.ItemProperty;
            EndCreateCacheOnDisk(cacheResult.InnerResult, property);
            _cachedDictionary[property.name] = property;
        }

        public void Delete(string assetBundleName)
        {
            var property = GetCachedProperty(assetBundleName);
            if (property == null) {
                return;
            }

            Delete(property);
        }

        /// <summary>
        /// The index entry is removed first, so even when deleting the file fails and is only
        /// logged, the bundle is treated as uncached.
        /// </summary>
        void Delete(CacheItemProperty property)
        {
            _cachedDictionary.Remove(property.name);
            try {
                File.Delete(_cacheDirectoryPath + property.fileName);
            }
            catch (Exception ex) {
                Debug.LogWarning("Delete file failed, file name" + property.diskFileName + "Reason: " + ex);
            }
        }

        public void DeleteAll()
        {
            Trim(false);
        }

        public void Trim()
        {
            Trim(true);
        }

        /// <summary>
        /// Candidates are collected before any are deleted, because Delete removes from the
        /// dictionary and changing a Dictionary while enumerating its values throws
        /// InvalidOperationException; with checkExpire false every entry is removed.
        /// </summary>
        void Trim(bool checkExpire)
        {
            var tobeDeleted = new List<CacheItemProperty>();
            foreach (var property in _cachedDictionary.Values) {
                if (checkExpire) {
                    if (property.Expired) {
                        tobeDeleted.Add(property);
                    }
                } else {
                    tobeDeleted.Add(property);
                }
            }

            foreach (var property in tobeDeleted) {
                Delete(property);
            }
        }

        /// <summary>
        /// Records the new access time by renaming the file to a name built from that time. A call
        /// within one second of the last access is skipped, so two loads 0.4 s apart rename the
        /// file only once. If the rename fails, the entry is dropped from the index.
        /// </summary>
        void UpdateCacheOnDisk(CacheItemProperty property)
        {
            if ((DateTime.UtcNow - property.lastAccessDate).TotalSeconds < 1d) {
                return;
            }

            property.UpdateAccessDate();

            string newFileName = property.fileName;
            try {
                File.Move(_cacheDirectoryPath + property.diskFileName, _cacheDirectoryPath + newFileName);
                property.UpdateDiskName(newFileName);
            } catch (Exception ex) {
                Debug.LogWarning("Rename file failed, file name" + property.diskFileName + "Reason: " + ex);
                _cachedDictionary.Remove(property.name);
            }
        }

        /// <summary>
        /// The access date is stamped before the name is computed because fileName embeds
        /// lastAccessDate; that same name then becomes diskFileName.
        /// </summary>
        void CreateCacheOnDisk(CacheItemProperty property, byte[] data)
        {
            property.UpdateAccessDate();

            string fileName = property.fileName;
            try {
                File.WriteAllBytes(_cacheDirectoryPath + fileName, data);
            } catch {
                property.UpdateDiskName(fileName);
                Delete(property);
                throw;
            }

            property.UpdateDiskName(fileName);
        }
        
        /// <summary>
        /// Starts an asynchronous write with no callback, passing the stream and file name in
        /// AsyncState as a KeyValuePair so that EndCreateCacheOnDisk can close the stream and
        /// record the name; here the stream is closed only if creating it or starting the write
        /// fails.
        /// </summary>
        IAsyncResult BeginCreateCacheOnDisk(CacheItemProperty property, byte[] data)
        {
            property.UpdateAccessDate();

            string fileName = property.fileName;
            FileStream stream = null;
            try {
                // The directory is created again if it has vanished since the constructor ran,
                // since File.Create fails when the directory is missing.
                if (!Directory.Exists(_cacheDirectoryPath)) {
                    Directory.CreateDirectory(_cacheDirectoryPath);
                }

                stream = File.Create(_cacheDirectoryPath + fileName);
                return stream.BeginWrite(data, 0, data.Length, null, new KeyValuePair<Stream, string>(stream, fileName));
            } catch {
                if (stream != null) {
                    stream.Close();
                }

                throw;
            }
        }

        /// <summary>
        /// If the write failed, the stream is closed and the entry deleted before the exception is
        /// rethrown; if it succeeded, the stream is closed and diskFileName is set.
        /// </summary>
        void EndCreateCacheOnDisk(IAsyncResult result, CacheItemProperty property)
        {
            if (result == null) {
                throw new ArgumentNullException("result");
            }

            if (result.AsyncState == null) {
                throw new InvalidOperationException("Invalid async result.");
            }

            // This unboxes the state set in BeginCreateCacheOnDisk; any other kind of AsyncState
            // would throw InvalidCastException here.
            KeyValuePair<Stream, string> state = (KeyValuePair<Stream, string>)result.AsyncState;
            Stream stream = state.Key;
            string fileName = state.Value;
            try {
                stream.EndWrite(result);
            } catch {
                if (stream != null) {
                    stream.Close();
                    property.UpdateDiskName(fileName);
                    Delete(property);
                }

                throw;
            }
            
            stream.Close();
            property.UpdateDiskName(fileName);
        }

        CacheItemProperty GetCachedProperty(string assetBundleName)
        {
            if (_cachedDictionary.ContainsKey(assetBundleName)) {
                return _cachedDictionary[assetBundleName];
            }

            return null;
        }

        /// <summary>
        /// Metadata of one cached bundle, round-tripped through its file name: fileName builds
        /// name___version___lastAccessDate.ToBinary()___expiry ticks, and the one-argument
        /// constructor parses that form back. For example, a bundle at the 250-day default span
        /// ends its name in 216000000000000 ticks.
        /// </summary>
        class CacheItemProperty
        {
            private static string[] fileNameSeparator = new string[] { "___" };

            public CacheItemProperty(string fileName)
            {
                // The split must give exactly four parts, so a bundle name that itself contains
                // ___ yields more parts and its file is rejected.
                var splits = fileName.Split(fileNameSeparator, StringSplitOptions.None);
                if (splits.Length != 4) {
                    Debug.LogError("Can not parse this file name, something wrong..." + fileName);
                    version = kInvalidCacheVersion;
                } else {
                    try {
                        this.name = splits[0];
                        this.version = int.Parse(splits[1]);
                        this.lastAccessDate = DateTime.FromBinary(long.Parse(splits[2]));
                        _expireTimeSpan = TimeSpan.FromTicks(long.Parse(splits[3]));
                        this.diskFileName = fileName;
                    } catch (Exception ex) {
                        Debug.LogError("Can not parse this file name, something wrong..." + fileName);
                        Debug.LogError("Exception: " + ex);
                        version = kInvalidCacheVersion;
                    }
                }
            }

            /// <summary>
            /// A new entry has no diskFileName until a write sets it.
            /// </summary>
            public CacheItemProperty(string aName, int aVersion, TimeSpan aSlidingExpiration)
            {
                this.name = aName;
                this.version = aVersion;
                _expireTimeSpan = aSlidingExpiration;
                UpdateAccessDate();
            }

            public string name { get; private set; }
            public DateTime lastAccessDate { get; private set; }
            /// <summary>
            /// A zero span means the entry never expires; otherwise each access moves the expiry,
            /// so with a 250-day span a bundle last loaded on day 10 expires after day 260.
            /// </summary>
            public DateTime expireDate
            {
                get
                {
                    if (_expireTimeSpan == TimeSpan.Zero) {
                        return DateTime.MaxValue;
                    } else {
                        return lastAccessDate + _expireTimeSpan; //Note: Sliding!
                    }
                }
            }
            TimeSpan _expireTimeSpan;
            public int version { get; private set; }
            public string diskFileName { get; private set; }

            /// <summary>
            /// A last access time later than the current time also counts as expired.
            /// </summary>
            public bool Expired
            {
                //Note: Ignore DateTime.UtcNow.Kind
                get { return DateTime.UtcNow > expireDate || lastAccessDate > DateTime.UtcNow; }
            }

            /// <summary>
            /// Built from the current values on every read, so after UpdateAccessDate it differs
            /// from diskFileName until the file is renamed or written.
            /// </summary>
            public string fileName
            {
                get
                {
                    StringBuilder sb = new StringBuilder(name);
                    sb.Append(fileNameSeparator[0]);
                    sb.Append(version);
                    sb.Append(fileNameSeparator[0]);
                    sb.Append(lastAccessDate.ToBinary());
                    sb.Append(fileNameSeparator[0]);
                    sb.Append(_expireTimeSpan.Ticks);
                    return sb.ToString();
                }
            }

            public void UpdateDiskName(string fileName)
            {
                diskFileName = fileName;
            }

            public void UpdateAccessDate()
            {
                lastAccessDate = DateTime.UtcNow;
            }
        }

        /// <summary>
        /// Wraps the FileStream's IAsyncResult, forwarding its status members unchanged, and
        /// carries the CacheItemProperty from BeginStore to EndStore.
        /// </summary>
        class CacheAsyncResult : IAsyncResult
        {
            readonly IAsyncResult _innerResult;
            readonly CacheItemProperty _itemProperty;

            public CacheAsyncResult(IAsyncResult innerResult, CacheItemProperty property)
            {
                if (innerResult == null) {
                    throw new ArgumentNullException("innerResult");
                }

                if (property == null) {
                    throw new ArgumentNullException("property");
                }

                _innerResult = innerResult;
                _itemProperty = property;
            }

            public object AsyncState
            {
                get
                {
                    return _innerResult.AsyncState;
                }
            }

            public System.Threading.WaitHandle AsyncWaitHandle
            {
                get
                {
                    return _innerResult.AsyncWaitHandle;
                }
            }

            public bool CompletedSynchronously
            {
                get
                {
                    return _innerResult.CompletedSynchronously;
                }
            }

            public bool IsCompleted
            {
                get
                {
                    return _innerResult.IsCompleted;
                }
            }

            public CacheItemProperty ItemProperty
            {
                get
                {
                    return _itemProperty;
                }
            }

            public IAsyncResult InnerResult
            {
                get
                {
                    return _innerResult;
                }
            }
        }
    }
}
