/*
 * Wraps another provider so that byte[] requests are met by loading TextAsset and taking its
 * bytes. Every other type goes straight to the inner provider. Dispose passes through to the inner
 * provider.
 */
using GeneratedCommon.Tasks;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using UnityEngine;

namespace WelneLio.Resource.Unity
{
    public class RawDataResourceProvider : IResourceProvider
    {
        private readonly IResourceProvider _inner;

        public RawDataResourceProvider(IResourceProvider inner)
        {
            this._inner = inner;
        }

        public void Dispose()
        {
            this._inner.Dispose();
        }

        public Task<IEnumerable<T>> LoadAllAsync<T>(string path)
        {
            if (typeof(T) == typeof(byte[]))
            {
                // byte[] is not an asset type Unity can load, so the request is turned into a
                // TextAsset load.
                var r = this._inner.LoadAllAsync<TextAsset>(path);
                // A null task from the inner provider, which means not found, is passed back as
                // null; otherwise each TextAsset is mapped to its bytes.
                return r?.OnSuccess(x => x.Select(y => (T)(object)y.bytes));
            }

            return this._inner.LoadAllAsync<T>(path);
        }

        public Task<T> LoadAsync<T>(string path)
        {
            if (typeof(T) == typeof(byte[]))
            {
                var r = this._inner.LoadAsync<TextAsset>(path);
                // The double cast is needed because T is only known at run time to be byte[].
                return r?.OnSuccess(x => (T)(object)x.bytes);
            }

            return this._inner.LoadAsync<T>(path);
        }
    }
}
