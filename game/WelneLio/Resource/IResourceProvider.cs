using System;
using System.Collections.Generic;
using System.Threading.Tasks;

namespace WelneLio.Resource
{
    /// <summary>
    /// Disposable source that asynchronously loads one typed resource, or every typed resource,
    /// from a path.
    /// </summary>
    public interface IResourceProvider : IDisposable
    {
        Task<T> LoadAsync<T>(string path);
        Task<IEnumerable<T>> LoadAllAsync<T>(string path);
    }
}
