using System.Linq;
using System.Collections.Generic;

namespace WelneLio.Loader
{
    public static class ResourceLoaderExtensions
    {
        /// <summary>
        /// Joins split parts in order; First throws if the sequence is empty.
        /// </summary>
        public static IResourceLoader<byte[]> Merge(this IEnumerable<IResourceLoader<byte[]>> loaders)
        {
            var loader = loaders.First();
            return loader.Merge(loaders.Skip(1));
        }

        public static IResourceLoader<byte[]> Merge(this IResourceLoader<byte[]> loader, IEnumerable<IResourceLoader<byte[]>> loaders)
        {
            // Needs at least one further loader; builds a right-nested chain so the bytes come out
            // in sequence order.
            var first = loaders.First();
            var rest = loaders.Skip(1);
            return new SplitedBinaryResourcesLoader(loader, rest.Any() ? Merge(first, rest) : first);
        }
    }
}
