using System;
using System.Collections.Concurrent;

namespace WelneLio.Pooling
{
    /// <summary>
    /// Hands out returned objects before creating new ones with the factory.
    /// </summary>
    public class ObjectPool<T>
    {
        private readonly ConcurrentBag<T> _objects = new ConcurrentBag<T>();
        private readonly Func<T> _factory;

        public ObjectPool(Func<T> factory)
        {
            _factory = factory;
        }

        public T GetObject() => _objects.TryTake(out var item) ? item : _factory();

        public void PutObject(T item) => _objects.Add(item);
    }
}
