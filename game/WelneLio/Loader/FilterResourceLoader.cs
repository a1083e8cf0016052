using System.Threading.Tasks;
using GeneratedCommon;
using GeneratedCommon.Tasks;

namespace WelneLio.Loader
{
    /// <summary>
    /// Wraps an untyped loader and casts its result to T on success.
    /// </summary>
    public abstract class FilterResourceLoader<T> : IResourceLoader<T>
    {
        IResourceLoader Loader { get; }

        public IResourceInfo ResourceInfo { get { return Loader.ResourceInfo; } }

        public FilterResourceLoader(IResourceLoader loader)
        {
            Loader = loader;
        }

        public virtual Task<T> LoadAsync()
        {
            // A result not of type T faults the task with an InvalidCastException.
            return Loader.LoadAsync().OnSuccess(r => (T)r);
        }

        Task<object> IResourceLoader.LoadAsync()
        {
            return LoadAsync().OnSuccess(r => (object)r);
        }
    }

    /// <summary>
    /// Wraps a typed loader whose output a subclass converts from TIn to TOut.
    /// </summary>
    public abstract class FilterResourceLoader<TIn, TOut> : IResourceLoader<TOut>
    {
        protected IResourceLoader<TIn> Loader { get; }

        public IResourceInfo ResourceInfo { get { return Loader.ResourceInfo; } }

        public FilterResourceLoader(IResourceLoader<TIn> loader)
        {
            Loader = loader;
        }

        public abstract Task<TOut> LoadAsync();

        Task<object> IResourceLoader.LoadAsync()
        {
            return LoadAsync().OnSuccess(r => (object)r);
        }
    }

    /// <summary>
    /// Starts both loaders together and lets a subclass combine their results.
    /// </summary>
    public abstract class MergeResourceLoader<T> : FilterResourceLoader<T>
    {
        public IResourceLoader<T> NextLoader { get; }

        public MergeResourceLoader(IResourceLoader<T> loader, IResourceLoader<T> nextLoader)
            : base(loader)
        {
            NextLoader = nextLoader;
        }

        public override Task<T> LoadAsync()
        {
            // Both loads are started before Merge awaits either, so they run at the same time.
            return Merge(base.LoadAsync(), NextLoader.LoadAsync());
        }

        protected abstract Task<T> Merge(Task<T> t1, Task<T> t2);
    }
}
