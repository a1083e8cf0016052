namespace GeneratedCommon.Collections;

using System.Collections;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.Threading;

/// <summary>
/// 泥臭いキーのあるスレッドセーフなHashSet
/// </summary>
public struct ConcurrentSet<T> : IEnumerable<T>
{
    /// <summary>
    /// Created once, atomically, on first use, so a default instance works without a constructor.
    /// Each value is stored as both its own key and its value.
    /// </summary>
    private ConcurrentDictionary<T, T> _inner;

    private ConcurrentDictionary<T, T> Inner => LazyInitializer.EnsureInitialized(ref this._inner);

    public bool TryAdd(T value) => this.Inner.TryAdd(value, value);

    public bool TryRemove(T value) => this.Inner.TryRemove(value, out _);

    public bool Contains(T value) => this.Inner.ContainsKey(value);

    public IEnumerator<T> GetEnumerator() => this.Inner.Keys.GetEnumerator();

    IEnumerator IEnumerable.GetEnumerator() => this.GetEnumerator();
}
