using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;

using WelneLio.Loader;
using UnityEditor;
using UnityEngine;

namespace WelneLio.Resource.Unity
{
    /// <summary>
    /// Editor cache: bundles are not loaded. The asset paths of the bundle named by the loader's
    /// ResourceInfo come from the AssetDatabase, and assets are loaded from it at those paths.
    /// </summary>
    public class AssetDatabaseCacheManager : AssetCacheManager
    {
        #region Overrides

        /// <inheritdoc/>
        public override Task AddAssetBundleAsync(IResourceLoader<AssetBundle> loader)
        {
            // The bundle's name is the last segment of the URL, e.g. "http://x/ui?v=2" gives "ui".
            foreach (var path in AssetDatabase.GetAssetPathsFromAssetBundle(loader.ResourceInfo.ToFolderPath()))
            {
                var info = new AssetInfo(null, path);
                this.SetAssetCache(info.GetKeyName(), info);
            }
            return Task.CompletedTask;
        }

        /// <inheritdoc/>
        public override UnityEngine.Object Load(string name, Type type)
        {
            if (!TryGetAssetCache(name, out var info))
                return null;
            return AssetDatabase.LoadAssetAtPath(info.Path, type);
        }

        /// <inheritdoc/>
        public override Task<IEnumerable<T>> LoadAllAsync<T>(string name)
        {
            if (!TryGetAssetCache(name, out var info))
                return null;
            return Task.FromResult(AssetDatabase.LoadAllAssetsAtPath(info.Path).OfType<T>());
        }

        /// <inheritdoc/>
        public override Task<T> LoadAsync<T>(string name)
        {
            if (!TryGetAssetCache(name, out var info))
                return null;
            return Task.FromResult((T)(object)AssetDatabase.LoadAssetAtPath(info.Path, typeof(T)));
        }

        #endregion
    }
}
