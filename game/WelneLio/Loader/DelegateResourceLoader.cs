using System;
using System.Threading.Tasks;
using GeneratedCommon;

namespace WelneLio.Loader
{
    /// <summary>
    /// A loader whose work is supplied as a delegate, which receives this loader's ResourceInfo.
    /// </summary>
    public class DelegateResourceLoader<T> : ResourceLoader<T>
    {
        public Func<IResourceInfo, Task<T>> LoadAsyncFunc { get; }

        /// <summary>
        /// Creates the loader with no ResourceInfo, so the delegate receives null.
        /// </summary>
        public DelegateResourceLoader(Func<IResourceInfo, Task<T>> loadAsyncFunc)
            : this(loadAsyncFunc, null)
        {
        }

        public DelegateResourceLoader(
            Func<IResourceInfo, Task<T>> loadAsyncFunc,
            ResourceInfo info)
            : base(info)
        {
            LoadAsyncFunc = loadAsyncFunc;
        }

        public override Task<T> LoadAsync()
        {
            return LoadAsyncFunc(ResourceInfo);
        }
    }
}
