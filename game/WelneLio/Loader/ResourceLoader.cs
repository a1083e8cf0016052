using System.Threading.Tasks;
using GeneratedCommon;
using GeneratedCommon.Tasks;

namespace WelneLio.Loader
{
    /// <summary>
    /// Base for typed loaders that also exposes an untyped object result.
    /// </summary>
    public abstract class ResourceLoader<T> : IResourceLoader<T>
    {
        public abstract Task<T> LoadAsync();
        public IResourceInfo ResourceInfo { get; }

        public ResourceLoader(IResourceInfo info)
        {
            ResourceInfo = info;
        }

        Task<object> IResourceLoader.LoadAsync()
        {
            return LoadAsync().OnSuccess(r => (object)r);
        }
    }
}
