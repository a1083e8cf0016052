/*
 * Filter provider that meets string requests by loading a TextAsset from Inner and taking its
 * text. Other types go to the base class for single loads and straight to Inner for LoadAllAsync.
 */
using GeneratedCommon.Tasks;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using UnityEngine;

namespace WelneLio.Resource.Unity
{
    public class StringResourceProvider : FilterResourceProvider
    {
        public StringResourceProvider(IResourceProvider provider) : base(provider)
        {
        }

        public override Task<T> LoadAsync<T>(string path)
        {
            if (typeof(T) == typeof(string))
            {
                // The load goes to Inner, not through the base, so the filter's own steps for the
                // base path are not run for string requests.
                var r = this.Inner.LoadAsync<TextAsset>(path);
                // A null task from Inner is passed back as null.
                return r?.OnSuccess(x => (T)(object)x.text);
            }

            return base.LoadAsync<T>(path);
        }

        public override Task<IEnumerable<T>> LoadAllAsync<T>(string path)
        {
            if (typeof(T) == typeof(string))
            {
                var r = this.Inner.LoadAllAsync<TextAsset>(path);
                return r?.OnSuccess(x => x.Select(y => (T)(object)y.text));
            }

            // Non-string multi-loads call Inner directly, not base.LoadAllAsync.
            return this.Inner.LoadAllAsync<T>(path);
        }
    }
}
