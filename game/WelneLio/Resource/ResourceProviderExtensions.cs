using System;
using System.Threading.Tasks;
using System.Collections.Generic;
using WelneLio.Loader;

namespace WelneLio.Resource
{
    public static class ResourceProviderExtensions
	{
		/// <summary>
		/// Turns a null "not found" task into an exception.
		/// </summary>
		static Task<T> LoadAsync<T>(this IResourceProvider provider, string path)
            where T : class
		{
			return LoadAsync(path, new Func<string, Task<T>>(provider.LoadAsync<T>));
        }

		static Task<IEnumerable<T>> LoadAllAsync<T>(this IResourceProvider provider, string path)
		{
			return LoadAsync(path, new Func<string, Task<IEnumerable<T>>>(provider.LoadAllAsync<T>));
        }

        /// <summary>
        /// Every failure, including a missing resource, is rewrapped as ResourceLoaderException
        /// carrying the path; a null task is reported as not found.
        /// </summary>
        public static async Task<T> LoadAsync<T>(string path, Func<string, Task<T>> loadAsync)
            where T : class
        {
            try
            {
                var loadTask = loadAsync(path);
                if (loadTask == null)
                {
                    throw new ResourceLoaderException("リソースが見つかりませんでした。", path);
                }
                else
                {
                    return await loadTask;
                }
            }
            catch (Exception ex)
            {
                throw new ResourceLoaderException(ex.Message, path, ex);
            }
        }
	}
}
