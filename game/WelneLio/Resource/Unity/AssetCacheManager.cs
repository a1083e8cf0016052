/*
 * Base for managers that map an asset key to the bundle and in-bundle path that hold the asset.
 * Subclasses fill the map through SetAssetCache and read it through TryGetAssetCache, and callers
 * can test for a key with ExistsAsset. Keys compare with ordinal, case-insensitive rules unless
 * another comparer is passed in. AssetInfo.GetKeyName derives a key from the part of the path
 * after the marker folder, without its extension.
 */
using WelneLio.Loader;
using System;
using System.Buffers;
using System.Collections.Generic;
using System.Threading.Tasks;
using UnityEngine;

namespace WelneLio.Resource.Unity
{
    public abstract class AssetCacheManager
    {
        /// <summary>
        /// Marker folder name. Only the part of a path after its last occurrence becomes the key.
        /// </summary>
        private const string ResourcesDirectoryName = "ResourcesOfAssetBundleSource";
        readonly Dictionary<string, AssetInfo> _dataBase;

        public abstract Task AddAssetBundleAsync(IResourceLoader<AssetBundle> loader);
        public abstract Task<T> LoadAsync<T>(string name);
        public abstract Task<IEnumerable<T>> LoadAllAsync<T>(string name);

        public abstract UnityEngine.Object Load(string name, Type type);

        protected AssetCacheManager(StringComparer keyComparer = null)
        {
            // With the default comparer, "UI/Icon" and "ui/icon" name the same entry.
            _dataBase = new Dictionary<string, AssetInfo>(keyComparer ?? StringComparer.OrdinalIgnoreCase);
        }

        protected bool TryGetAssetCache(string key, out AssetInfo value)
        {
            return this._dataBase.TryGetValue(key, out value);
        }

        public bool ExistsAsset(string key)
        {
            return this._dataBase.ContainsKey(key);
        }

        protected void SetAssetCache(string key, AssetInfo value)
        {
            // Uses the indexer, so a duplicate key overwrites the earlier entry instead of
            // throwing.
            this._dataBase[key] = value;
        }

        /// <summary>
        /// The base returns null; subclasses override it to load.
        /// </summary>
        public virtual T[] LoadAll<T>(string name)
        {
            return null;
        }

        /// <summary>
        /// Pairs a bundle with the asset path inside it, which is the value stored for each key.
        /// </summary>
        protected readonly struct AssetInfo
        {
            public AssetBundle AssetBundle { get; }
            public string Path { get; }

            public AssetInfo(AssetBundle assetBundle, string path)
            {
                
                AssetBundle = assetBundle;
                Path = path;
            }

            public string GetKeyName()
            {
                var str = this.Path;
                // Example: "assets/resourcesofassetbundlesource/ui/icon.png" gives first index 36,
                // and the key is "ui/icon". A path without the marker keeps its whole folder path.
                var markerIndex = str.LastIndexOf(ResourcesDirectoryName, StringComparison.OrdinalIgnoreCase);
                var firstIndex = markerIndex < 0 ? 0 : markerIndex + ResourcesDirectoryName.Length + 1;
                // The extension is cut at the last '.'; a path with no '.' after firstIndex gives
                // a negative length, and AsSpan throws ArgumentOutOfRangeException.
                var lastIndex = str.LastIndexOf('.');
                var span = str.AsSpan(firstIndex, lastIndex - firstIndex);

                var pool = ArrayPool<char>.Shared;
                // Rent can hand back a larger array, so only the first span.Length chars are
                // copied and read.
                var result = pool.Rent(span.Length);
                for (var i = 0; i < span.Length; i++)
                {
                    var c = span[i];
                    // Backslashes become '/', so keys use one separator whatever form the path
                    // had.
                    if (c == '\\') c = '/';
                    result[i] = c;
                }

                var str2 = new string(result, 0, span.Length);
                // The string already holds its own copy of the chars, so the buffer can go back to
                // the pool.
                pool.Return(result);
                return str2;
            }
        }
    }
}
