using System.Threading.Tasks;
using System.Collections.Generic;
using GeneratedCommon.Tasks;

namespace WelneLio.Resource
{
    /// <summary>
    /// Wraps a provider with a memory cache and shares one in-flight load per path, so concurrent
    /// callers of the same path await the same task.
    /// </summary>
    public class BufferedResourceProvider : FilterResourceProvider
    {
        readonly IWritableResourceProvider _cacheProvider;
        Dictionary<string, Task<object>> _loadingTasks = new Dictionary<string, Task<object>>();


        /// <summary>
        /// capacity and removeCount go straight to the inner MemoryResourceProvider; the default
        /// capacity turns off eviction.
        /// </summary>
        public BufferedResourceProvider(IResourceProvider provider, int capacity = int.MaxValue, int removeCount = 1)
            : base(provider)
        {
            _cacheProvider = new MemoryResourceProvider(capacity, removeCount);
        }

        public override Task<T> LoadAsync<T>(string path)
        {
            // A cache hit returns before taking the lock; the cache returns null, not a failed
            // task, on a miss.
            var task = _cacheProvider.LoadAsync<T>(path);
            if (task != null)
            {
                return task;
            }

            lock (_loadingTasks)
            {
                var loadingTask = GetLoadingTask(path);

                if (loadingTask != null)
                {
                    // A pending load started for another T is cast on success, so a type mismatch
                    // surfaces as an InvalidCastException in the returned task.
                    return loadingTask.OnSuccess(r => (T)r);
                }
                else
                {
                    var baseTask = base.LoadAsync<T>(path);
                    // Null means the inner provider has nothing for this path; nothing is
                    // registered, so the next call asks again.
                    if (baseTask == null) return null;

                    AddLoadingTask(path, baseTask);
                    return baseTask;
                }
            }
        }

        public override Task<IEnumerable<T>> LoadAllAsync<T>(string path)
        {
            var task = _cacheProvider.LoadAllAsync<T>(path);
            if (task != null)
            {
                return task;
            }

            lock (_loadingTasks)
            {
                var loadingTask = GetLoadingTask(path);

                if (loadingTask != null)
                {
                    return loadingTask.OnSuccess(r => (IEnumerable<T>)r);
                }
                else
                {
                    var baseTask = base.LoadAllAsync<T>(path);
                    if (baseTask == null) return null;

                    AddLoadingTask(path, baseTask);
                    return baseTask;
                }
            }
        }

        void AddLoadingTask<T>(string path, Task<T> loadingTask)
        {
            // Stored as Task<object> so loads of any T can share the one dictionary; Add throws if
            // the path is already pending, which the caller's lock and lookup prevent.
            _loadingTasks.Add(path, loadingTask.OnSuccess(r => (object)r));

            // Only successful results are written to the cache; failures are not cached, so a
            // later call retries.
            loadingTask.FireNoThrow(resource =>
            {
                _cacheProvider.WriteAsync(path, resource.Result).FireAndForget();
            });

            // The entry is removed whether the load succeeds or fails, so a failed path can be
            // loaded again.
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
            // Runs from a continuation, outside the caller's lock, so it takes the lock itself.
            lock (_loadingTasks)
            {
                _loadingTasks.Remove(path);
            }
        }

        public override void Dispose()
        {
            lock (_loadingTasks)
            {
                _loadingTasks.Clear();

                base.Dispose();
                _cacheProvider.Dispose();
            }
        }
    }
}
