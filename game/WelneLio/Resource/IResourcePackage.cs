using System;
using System.Collections.Generic;
using System.Threading.Tasks;

namespace WelneLio.Resource
{
    /// <summary>
    /// Asynchronously loads one named object of a given Type, or every object of that Type.
    /// </summary>
    public interface IResourcePackage
    {
        Task<object> LoadAsync(string name, Type type);
        Task<IEnumerable<object>> LoadAllAsync(Type type);
    }
}
