using System.Threading.Tasks;

namespace WelneLio.Resource
{
    /// <summary>
    /// Resource provider that can also asynchronously write an object to a path.
    /// </summary>
    public interface IWritableResourceProvider : IResourceProvider
    {
        Task WriteAsync(string path, object obj);
    }
}
