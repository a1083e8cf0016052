using System;
using System.Collections.Generic;
using System.Threading.Tasks;

using WelneLio.Loader;
using UnityEngine;

namespace WelneLio.Resource.Unity
{
    /// <summary>
    /// Every override throws NotSupportedException, so this type only fills the AssetCacheManager
    /// slot; any caller that actually loads or adds bundles through it fails immediately.
    /// </summary>
    public class AssetDatabaseCacheManager : AssetCacheManager
    {
        #region Overrides

        /// <inheritdoc/>
        public override Task AddAssetBundleAsync(IResourceLoader<AssetBundle> loader)
        {
            // Bundles are never accepted, so no later Load call can find them.
            throw new NotSupportedException();
        }

        /// <inheritdoc/>
        public override UnityEngine.Object Load(string name, Type type)
        {
            throw new NotSupportedException();
        }

        /// <inheritdoc/>
        public override Task<IEnumerable<T>> LoadAllAsync<T>(string name)
        {
            throw new NotSupportedException();
        }

        /// <inheritdoc/>
        public override Task<T> LoadAsync<T>(string name)
        {
            throw new NotSupportedException();
        }

        #endregion
    }
}
