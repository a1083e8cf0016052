using System;
using System.Threading.Tasks;
using System.Collections.Generic;

namespace WelneLio.Resource
{
    /// <summary>
    /// Rewrites each path with the converter before passing it to the inner provider.
    /// </summary>
    public class PathConversionResourceProvider : FilterResourceProvider
    {
        Func<string, string> _converter;

        public PathConversionResourceProvider(IResourceProvider provider, Func<string, string> converter)
            : base(provider)
        {
            _converter = converter;
        }

        public override Task<T> LoadAsync<T>(string path)
        {
            return base.LoadAsync<T>(_converter(path));
        }

        public override Task<IEnumerable<T>> LoadAllAsync<T>(string path)
        {
            return base.LoadAllAsync<T>(_converter(path));
        }
    }
}
