/*
 * Loads one resource described by an IResourceInfo; the generic interface hides LoadAsync behind a
 * version with a typed result.
 */
using System.Threading.Tasks;
using GeneratedCommon;

namespace WelneLio.Loader
{
    public interface IResourceLoader
    {
        IResourceInfo ResourceInfo { get; }
        Task<object> LoadAsync();
    }
    
    public interface IResourceLoader<T> : IResourceLoader
    {
        new Task<T> LoadAsync();
    }
}
