/*
 * Provider that passes loads to an AssetCacheManager after putting RootPath in front of the path.
 * The full path must equal a key made by AssetInfo.GetKeyName, or the manager returns null.
 */
using System;
using System.Collections.Generic;
using System.Threading.Tasks;
using UnityEngine;

namespace WelneLio.Resource.Unity
{
    public class LocalAssetBundleResourceProvider : IResourceProvider, IDisposable
    {
        private AssetCacheManager _assetBundleCacheManager;

        public string RootPath { get; set; }

        string GetFullPath(string path)
        {
            // RootPath "bundles" and path "ui/icon" give "bundles/ui/icon"; a null RootPath leaves
            // the path as it is.
            return this.RootPath != null ? this.RootPath + "/" + path : path;
        }

        public LocalAssetBundleResourceProvider(AssetCacheManager assetBundleCacheManager)
        {
            this._assetBundleCacheManager = assetBundleCacheManager;
        }

        public Task<T> LoadAsync<T>(string path)
        {
            return this._assetBundleCacheManager.LoadAsync<T>(this.GetFullPath(path));
        }

        public Task<IEnumerable<T>> LoadAllAsync<T>(string path)
        {
            return this._assetBundleCacheManager.LoadAllAsync<T>(this.GetFullPath(path));
        }

        /// <summary>
        /// Does nothing; the cache manager is not released here.
        /// </summary>
        public void Dispose()
        {
        }
    }
}
