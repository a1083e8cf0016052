using System.Threading.Tasks;
using System.Collections.Generic;

namespace WelneLio.Resource
{
    /// <summary>
    /// Path-keyed object cache with first-in, first-out eviction once the capacity is exceeded.
    /// </summary>
    public class MemoryResourceProvider : IWritableResourceProvider
    {
        readonly int _inMemoryObjectCapacity;
        readonly int _overflowedItemsRemoveCount;
        Queue<string> _loadedPathQueue = new Queue<string>();
        Dictionary<string, object> _bufferDic = new Dictionary<string, object>();

        public MemoryResourceProvider(int inMemoryObjectCapacity = int.MaxValue, int removeCount = 1)
        {
            _inMemoryObjectCapacity = inMemoryObjectCapacity;
            // Clamped to at least 1 and at most the capacity; e.g. capacity 10, removeCount 50
            // gives 10.
            _overflowedItemsRemoveCount = System.Math.Min(System.Math.Max(1, removeCount), _inMemoryObjectCapacity);
        }

        public Task<T> LoadAsync<T>(string path)
        {
            // A miss returns null rather than a task, which is how callers detect "not here".
            if (!_bufferDic.ContainsKey(path)) return null;

            // An entry stored as another type is dropped, so the next load refetches it with the
            // asked-for type.
            if (!(_bufferDic[path] is T))
            {
                _bufferDic.Remove(path);
                return null;
            }

            return Task.FromResult((T)_bufferDic[path]);
        }

        public Task<IEnumerable<T>> LoadAllAsync<T>(string path)
        {
            return LoadAsync<IEnumerable<T>>(path);
        }

        public async Task WriteAsync(string path, object obj)
        {
            // Null results are never cached.
            if (obj == null) return;
            var initialCount = _bufferDic.Count;
            _bufferDic[path] = obj;

            // Only new keys are queued; overwriting an existing path keeps its original queue
            // position.
            if (initialCount < _bufferDic.Count)
            {
                CheckCapacity(path);
            }
        }

        void CheckCapacity(string path)
        {
            // With unlimited capacity nothing is queued, so the queue cannot grow without bound.
            if (_inMemoryObjectCapacity == int.MaxValue) return;

            _loadedPathQueue.Enqueue(path);

            if (_loadedPathQueue.Count <= _inMemoryObjectCapacity) return;

            // Evicts a batch, e.g. capacity 100 and removeCount 10 drops the 10 oldest on the
            // 101st entry.
            for (var i = 0; i < _overflowedItemsRemoveCount; ++i)
            {
                var removePath = _loadedPathQueue.Dequeue();
                _bufferDic.Remove(removePath);
            }
        }

        public void Dispose()
        {
            _loadedPathQueue.Clear();
            _bufferDic.Clear();
        }
    }
}
