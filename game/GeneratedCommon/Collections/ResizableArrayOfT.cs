namespace GeneratedCommon.Collections;

using System;

/// <summary>
/// A growable array held by value; pass it by ref. The indexer returns the slot itself.
/// </summary>
public struct ResizableArray<T>
{
    private T[] _array;

    public int Count { get; private set; }

    public ResizableArray(int capacity)
    {
        this._array = new T[capacity];
        this.Count = 0;
    }

    public ref T this[int index] => ref this._array[index];

    /// <summary>
    /// A full array doubles its capacity.
    /// </summary>
    public void Add(T item)
    {
        if (this.Count == this._array.Length) Array.Resize(ref this._array, Math.Max(4, this._array.Length * 2));
        this._array[this.Count++] = item;
    }

    /// <summary>
    /// The freed slot is cleared so it does not keep the item alive.
    /// </summary>
    public void RemoveLast() => this._array[--this.Count] = default!;
}
