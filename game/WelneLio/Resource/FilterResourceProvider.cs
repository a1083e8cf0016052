using System;
using System.Threading.Tasks;
using System.Collections.Generic;

namespace WelneLio.Resource
{
    /// <summary>
    /// Base for providers that wrap another; subclasses hook BeginLoad, OnLoading and EndLoad
    /// around the inner task.
    /// </summary>
    public abstract class FilterResourceProvider : IResourceProvider
    {
        public IResourceProvider Inner { get; }

        public FilterResourceProvider(IResourceProvider provider)
        {
            Inner = provider;
        }

        public virtual Task<T> LoadAsync<T>(string path)
        {
			// The inner load is started here, before any BeginLoad delay, so the delay postpones
			// only when the result is observed.
			return Load(path, Inner.LoadAsync<T>(path));
        }

        public virtual Task<IEnumerable<T>> LoadAllAsync<T>(string path)
        {
			return Load(path, Inner.LoadAllAsync<T>(path));
        }

		protected Task<T> Load<T>(string path, Task<T> loadingTask)
		{
			// Null from the inner provider is passed through as "not found" rather than wrapped.
			if (loadingTask == null) return null;
			return LoadInternal(path, loadingTask);
		}

		private async Task<T> LoadInternal<T>(string path, Task<T> loadingTask)
		{
			// OnLoading sees the combined task, so a subclass can wrap both the pre-load wait and
			// the inner load.
			var result = await OnLoading(path, BeginLoad(path, loadingTask));
			return await EndLoad(path, result);
		}

		private async Task<T> BeginLoad<T>(string path, Task<T> loadingTask)
		{
			await BeginLoad(path);
			return await loadingTask;
		}

		protected virtual Task BeginLoad(string path)
		{
			return Task.CompletedTask;
        }

		protected virtual Task<T> OnLoading<T>(string path, Task<T> t)
		{
			return t;
        }

		protected virtual Task<T> EndLoad<T>(string path, T result)
		{
			return Task.FromResult(result);
        }

		public virtual void Dispose()
		{
			Inner.Dispose();
		}
	}
}
