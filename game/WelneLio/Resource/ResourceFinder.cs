using System;
using System.Linq;
using System.Threading.Tasks;
using GeneratedCommon.Tasks;
using System.Collections.Generic;
using WelneLio.Loader;

namespace WelneLio.Resource
{
    /// <summary>
    /// Checks the cache and provider first, then falls back to a package lookup, sharing one
    /// in-flight task per path.
    /// </summary>
    public class ResourceFinder : IResourceProvider
    {
        ResourceProviderGroup _resourceProviderGroup = new ResourceProviderGroup();
        readonly IWritableResourceProvider _cacheProvider;
        public IResourceProvider ResourceProvider { get; }
        public Func<string, Task<IResourcePackage>> GetPackageAsync { get; }
        Dictionary<string, Task<object>> _loadingTasks = new Dictionary<string, Task<object>>();

        public ResourceFinder(
            IResourceProvider provider,
            Func<string, Task<IResourcePackage>> getPackageAsync)
            : this(provider, new MemoryResourceProvider(), getPackageAsync)
        {
        }


        public ResourceFinder(
            IResourceProvider provider,
            IWritableResourceProvider cacheProvider,
            Func<string, Task<IResourcePackage>> getPackageAsync)
        {
            ResourceProvider = provider;
            GetPackageAsync = getPackageAsync;
            _cacheProvider = cacheProvider;

            // The cache goes first in the group so cached results win over the provider.
            if (_cacheProvider != null) _resourceProviderGroup.Children.Add(_cacheProvider);
            _resourceProviderGroup.Children.Add(provider);
        }

        public Task<T> LoadAsync<T>(string path)
        {
            lock (_loadingTasks)
            {
                var loadingTask = GetLoadingTask(path);
                if (loadingTask != null)
                {
                    return loadingTask.OnSuccess(item => (T)item);
                }

                var task = _resourceProviderGroup.LoadAsync<T>(path);
                if (task != null)
                {
                    // Group results are not written back to the cache; only package loads reach
                    // OnLoaded.
                    AddLoadingTask(path, task.OnSuccess(r => (object)r));
                    return task;
                }

                // No provider had the path, so it is fetched through GetPackageAsync and cached on
                // success.
                var packageTask = LoadFromLoader(path, typeof(T));
                AddLoadingTask(path, packageTask, OnLoaded);
                return packageTask.OnSuccess(item => (T)item);
            }
        }

        public Task<IEnumerable<T>> LoadAllAsync<T>(string path)
        {
            lock (_loadingTasks)
            {
                var loadingTask = GetLoadingTask(path);
                if (loadingTask != null)
                {
                    return loadingTask.OnSuccess(r => (IEnumerable<T>)r);
                }

                var task = _resourceProviderGroup.LoadAllAsync<T>(path);
                if (task != null)
                {
                    AddLoadingTask(path, task.OnSuccess(result => (object)result));
                    return task;
                }

                var packageTask = LoadAllFromLoader<T>(path);
                AddLoadingTask(path, packageTask.OnSuccess(result => (object)result), OnLoaded);
                return packageTask;
            }
        }

        async Task<object> LoadFromLoader(string path, Type type)
        {
            var package = await GetPackageAsync(path);
            if (package == null)
            {
                // Thrown inside the task, so the caller sees a faulted task rather than null.
                throw new ResourceLoaderException("該当する IResourceInfo が見つかりませんでした。", path);
            }

            // The null first argument is passed as shown; the type tells the package what to
            // produce.
            return await package.LoadAsync(null, type);
        }

        async Task<IEnumerable<T>> LoadAllFromLoader<T>(string path)
        {
            var package = await GetPackageAsync(path);
            if (package == null)
            {
                throw new ResourceLoaderException("該当する IResourceInfo が見つかりませんでした。", path);
            }

            return await package.LoadAllAsync(typeof(T)).OnSuccess(result =>
            {
                // Items not of type T are filtered out silently; a null result is an error.
                if (result != null) return ((IEnumerable<object>)result).OfType<T>();
                throw new ResourceLoaderException("該当リソースの読み込みに失敗しました。", path);
            });
        }

        /// <summary>
        /// バッファに追加する場合はロード処理をユーザー側で制御するため、ここでは追加しないことに注意。
        /// </summary>
        /// <param name="path">Path.</param>
        /// <param name="loadingTask">Loading task.</param>
        void AddLoadingTask(string path, Task<object> loadingTask, Action<string, object> onLoaded = null)
        {
            // Throws on a duplicate path; callers check GetLoadingTask under the same lock first.
            _loadingTasks.Add(path, loadingTask);

            if (onLoaded != null) loadingTask.FireNoThrow(resource => onLoaded(path, resource.Result));

            // Removal runs on success or failure, so a failed path is retried on the next call.
            loadingTask
                .Then(_ =>
                {
                    RemoveLoadingTask(path);
                })
                .FireAndForget();
        }

        Task<object> GetLoadingTask(string path)
        {
            _loadingTasks.TryGetValue(path, out Task<object> task);
            return task;
        }

        void RemoveLoadingTask(string path)
        {
            lock (_loadingTasks)
            {
                _loadingTasks.Remove(path);
            }
        }

        void OnLoaded(string path, object resource)
        {
            // No-op when the finder was built with a null cache.
            _cacheProvider?.WriteAsync(path, resource).FireAndForget();
        }

        public void Dispose()
        {
            lock (_loadingTasks)
            {
                _loadingTasks.Clear();
                // Disposes the cache and the provider through the group.
                _resourceProviderGroup.Dispose();
            }
        }
    }
}
