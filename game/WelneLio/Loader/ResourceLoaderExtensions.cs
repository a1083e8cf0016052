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
            // With no further loader the loader stands alone; otherwise builds a right-nested chain
            // so the bytes come out in sequence order.
            if (!loaders.Any()) return loader;
            var first = loaders.First();
            var rest = loaders.Skip(1);
            return new SplitedBinaryResourcesLoader(loader, rest.Any() ? Merge(first, rest) : first);
        }
    }
}
