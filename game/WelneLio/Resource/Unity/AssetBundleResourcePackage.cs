/*
 * Gets a bundle from the loader on every call, loads one asset or all assets of a type from it,
 * and then unloads the bundle one frame later with Unload(false), so the loaded objects survive.
 * Nothing is cached between calls.
 */
using WelneLio.Loader;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using UnityEngine;

namespace WelneLio.Resource.Unity
{
    public class AssetBundleResourcePackage : IResourcePackage
    {
        IResourceLoader _loader;

        public AssetBundleResourcePackage(IResourceLoader loader)
        {
            this._loader = loader;
        }

        public Task<object> LoadAsync(string name, Type type) => this.LoadAsset(name, type);
        public Task<IEnumerable<object>> LoadAllAsync(Type type) => this.LoadAllAssets(type);

        async Task<object> LoadAsset(string name, Type type)
        {
            var value = await this._loader.LoadAsync();
            var assetBundle = value as AssetBundle;
            // If the loader produced something other than an AssetBundle, that value is returned
            // as the result as it is.
            if (assetBundle == null)
                return value;

            object loadedData;
            // A null or empty name loads the bundle's first listed asset.
            if (string.IsNullOrEmpty(name))
            {
                var names = assetBundle.GetAllAssetNames();
                loadedData = assetBundle.LoadAsset(names[0], type);
            }
            else
            {
                loadedData = assetBundle.LoadAsset(name, type);
            }

            // Unloading is put off by one frame and passes false, so the bundle's data is released
            // but the objects already loaded stay valid.
            WelneLio.TaskHelper.DelayFrame(1).GetAwaiter().OnCompleted(() => assetBundle.Unload(false));

            return loadedData;
        }

        async Task<IEnumerable<object>> LoadAllAssets(Type type)
        {
            var value = await this._loader.LoadAsync();
            // A direct cast, so a value that is not a bundle throws InvalidCastException, while a
            // null value returns null.
            var assetBundle = (AssetBundle)value;
            if (assetBundle == null)
                return null;

            var loadedDatas = assetBundle.LoadAllAssets(type);

            WelneLio.TaskHelper.DelayFrame(1).GetAwaiter().OnCompleted(() => assetBundle.Unload(false));

            return loadedDatas.Cast<object>();
        }
    }
}
