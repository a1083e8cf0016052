/*
 * Indexes every asset in the loaded bundles under a key taken from its path, then serves sync and
 * async loads by looking up the key and calling the matching AssetBundle load method.
 * AddAssetBundleAsync has to run before a name can be found. A name that is not in the index gives
 * null rather than a task or an object, so callers must check for null before awaiting. A later
 * bundle with an asset under the same key replaces the earlier entry.
 */
using WelneLio.Loader;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using UnityEngine;

namespace WelneLio.Resource.Unity
{
    public class AssetBundleCacheManager : AssetCacheManager
    {
        public AssetBundleCacheManager(StringComparer keyComparer = null)
            : base(keyComparer)
        {
        }

        /// <summary>
        /// Awaits the loader, then registers each asset name in the bundle under the key that
        /// AssetInfo.GetKeyName derives from it.
        /// </summary>
        public override async Task AddAssetBundleAsync(IResourceLoader<AssetBundle> loader)
        {
            var assetBundle = await loader.LoadAsync();
            foreach (var path in assetBundle.GetAllAssetNames())
            {
                var info = new AssetInfo(assetBundle, path);
                this.SetAssetCache(info.GetKeyName(), info);
            }
        }

        public override Task<T> LoadAsync<T>(string name)
        {
            // The lookup runs synchronously, before any task exists, so a missing key returns a
            // null Task instead of a task that holds null.
            if (!TryGetAssetCache(name, out var info))
                return null;
            return LoadAsyncInternal();

            async Task<T> LoadAsyncInternal()
            {
                var r = await info.AssetBundle.LoadAssetAsync<T>(info.Path);
                // T has no constraint, so the cast goes through object; a type mismatch throws
                // InvalidCastException when the task is awaited.
                return (T)(object)r.asset;
            }
        }

        public override Task<IEnumerable<T>> LoadAllAsync<T>(string name)
        {
            if (!TryGetAssetCache(name, out var info))
                return null;
            return LoadAllAsyncInternal();

            async Task<IEnumerable<T>> LoadAllAsyncInternal()
            {
                var r = await info.AssetBundle.LoadAssetWithSubAssetsAsync<T>(info.Path);
                // A null allAssets array gives a null sequence, not an empty one.
                return r.allAssets?.Cast<T>();
            }
        }

        public override UnityEngine.Object Load(string name, Type type)
        {
            if (!TryGetAssetCache(name, out var info))
                return null;
            return info.AssetBundle.LoadAsset(info.Path, type);
        }

        public override T[] LoadAll<T>(string name)
        {
            if (!TryGetAssetCache(name, out var info))
                return null;

            var result = info.AssetBundle.LoadAssetWithSubAssets(info.Path, typeof(T));
            // LoadAssetWithSubAssets returns the main asset and its sub-assets of type T, cast
            // into a new array.
            return result?.Cast<T>().ToArray();
        }
    }
}
