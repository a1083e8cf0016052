/*
 * Keeps the most recent items up to a fixed capacity, oldest first, in a ring over one array.
 * _head is the slot of the oldest item, and Count items follow it, wrapping to slot 0. Enqueue
 * overwrites the oldest item once the buffer is full, and Dequeue takes from the head. The
 * indexer, the enumerator and GetUnordered all read relative to _head.
 */
namespace GeneratedCommon.Collections;

using System;
using System.Collections;
using System.Collections.Generic;

public class FixedSizeCircularBuffer<T> : IEnumerable<T>
{
    public int Count { get; private set; }

    public int Capacity => this._buffer.Length;

    public bool IsEmpty => this.Count == 0;

    public bool IsFull => this.Capacity == this.Count;

    private T[] _buffer;
    private int _head;

    public FixedSizeCircularBuffer(int capacity)
    {
        if (!(capacity > 0)) throw new ArgumentNullException("容量は0以上を指定してください。");
        this._buffer = new T[capacity];
    }

    public void Enqueue(T item)
    {
        var end = this.GetIndex(this._head + this.Count);
        this._buffer[end] = item;

        // When full, the write above landed on the oldest item's slot, so the head moves on and
        // Count stays the same. Example: capacity 3, head 0 and count 3 write slot 0 and move the
        // head to 1.
        if (this.Count == this.Capacity) this._head = GetIndex(this._head + 1);
        else this.Count++;
    }

    public T Dequeue()
    {
        if (this.IsEmpty) throw new InvalidOperationException("要素がありません。");
        var elem = this._buffer[this._head];
        this._buffer[this._head] = default!;

        this._head = this.GetIndex(this._head + 1);
        this.Count--;
        return elem;
    }

    public T this[int index] => this._buffer[this.GetIndex(this._head + index)];

    public void Clear()
    {
        this._head = 0;
        this.Count = 0;
    }

    /// <summary>
    /// Wraps by a single subtraction, so it expects a value below twice the capacity.
    /// </summary>
    int GetIndex(int a) => a < this._buffer.Length ? a : a - this.Capacity;

    public IEnumerator<T> GetEnumerator()
    {
        var span = this._buffer;
        var i = this._head;
        var end = this.GetIndex(i + this.Count);

        // A full buffer has end equal to the head and so takes the wrapped branch: capacity 4,
        // head 2 and count 4 yield slots 2,3 and then 0,1.
        if (i < end)
        {
            while (i < end)
                yield return span[i++];
        }
        else
        {
            // 配列上で一週分回る場合を考慮する
            var count = this.Count;
            var rawCount = 0;
            while (i < span.Length && rawCount < count)
            {
                yield return span[i++];
                rawCount++;
            }

            var remaining = this.Count - rawCount;
            i = 0;
            while (i < remaining)
                yield return span[i++];
        }
    }

    IEnumerator IEnumerable.GetEnumerator() => this.GetEnumerator();

    /// <summary>
    /// The held items in slot order. Items that wrap past the end of a buffer that is not full
    /// are copied, since their slots are not contiguous.
    /// </summary>
    public ReadOnlySpan<T> GetUnordered() => this.IsFull ? this._buffer : this._head + this.Count <= this.Capacity ? this._buffer.AsSpan(this._head, this.Count) : System.Linq.Enumerable.ToArray(this);
}
