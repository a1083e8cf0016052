using System;
using System.Linq;
using System.Threading.Tasks;
using GeneratedCommon;
using GeneratedCommon.Tasks;

namespace WelneLio.Loader
{
    /// <summary>
    /// Joins two binary parts into one array, first part first.
    /// </summary>
    public class SplitedBinaryResourcesLoader : MergeResourceLoader<byte[]>
    {
        public SplitedBinaryResourcesLoader(IResourceLoader<byte[]> loader, IResourceLoader<byte[]> nextLoader)
            : base(loader, nextLoader)
        {
        }

        protected override async Task<byte[]> Merge(Task<byte[]> t1, Task<byte[]> t2)
        {
            var data1 = await t1;
            // Both parts are already running; awaiting in order only fixes the order in which
            // their bytes are joined.
            var data2 = await t2;
            return data1.Concat(data2).ToArray();
        }
    }
}
