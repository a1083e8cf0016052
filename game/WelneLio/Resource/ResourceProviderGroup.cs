using System.Threading.Tasks;
using System.Collections.Generic;

namespace WelneLio.Resource
{
    /// <summary>
    /// Children are asked in order; the first non-null task wins even if it later fails, with no
    /// fallback to the next child.
    /// </summary>
    public class ResourceProviderGroup : IResourceProvider
    {
        List<IResourceProvider> _list = new List<IResourceProvider>();
        public IList<IResourceProvider> Children { get { return _list; } }

		public Task<T> LoadAsync<T>(string path)
		{
			return LoadFromChildren<T>(path);
		}

		public Task<IEnumerable<T>> LoadAllAsync<T>(string path)
		{
			return LoadAllFromChildren<T>(path);
		}

		Task<T> LoadFromChildren<T>(string path)
		{
			foreach(var provider in _list)
			{
				var task = provider.LoadAsync<T>(path);
				if(task != null)
				{
					return task;
				}
			}
			// Null means no child knows the path.
			return null;
		}

		Task<IEnumerable<T>> LoadAllFromChildren<T>(string path)
		{
			foreach (var provider in _list)
			{
				var task = provider.LoadAllAsync<T>(path);
				if (task != null)
				{
					return task;
				}
			}
			return null;
		}

		public void Dispose()
		{
			foreach(var provider in Children)
			{
				provider.Dispose();
            }
		}
    }
}
