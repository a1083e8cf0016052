/*
 * A lock-guarded binary heap whose root is the item the comparer ranks highest. Every item carries
 * its own priority and its current heap slot in its State. Remove and Update locate an item by
 * that stored slot instead of searching, and Swap and PopHeapIndex keep the slot in step as items
 * move. Whenever an operation may change the root, the subject _firstChanged publishes a
 * notification, and TakeAsync uses it to let a caller wait for the root to change.
 */
namespace GeneratedCommon.Collections;

using GeneratedCommon;
using GeneratedCommon.Tasks;
using WelneLio;
using System;
using System.Collections.Generic;
using System.Reactive.Subjects;
using System.Threading;
using System.Threading.Tasks;

/// <summary>
/// The priority type is the item type itself, ordered by ComparableComparer&lt;T&gt;.
/// </summary>
public class PriorityQueue<T> : PriorityQueue<T, T, ComparableComparer<T>>
    where T : class, IComparable<T>, IEquatable<T>, IPriorityQueueItem<T>
{
    public PriorityQueue() : base(capacity: 128)
    {
    }
}

public class PriorityQueue<T, TPriority, TComparer> : IPriorityQueue<T, TPriority>
    where T : class, IEquatable<T>, IPriorityQueueItem<TPriority>
    where TComparer : struct, IComparer<TPriority>
{
    private ResizableArray<T> _buffer;

    private readonly object _sync = new object();
    private readonly Subject<Null> _firstChanged = new Subject<Null>();

    public PriorityQueue(int capacity = 128)
    {
        this._buffer = new ResizableArray<T>(capacity);
    }

    private static int Compare(T a, T b) => default(TComparer).Compare(a.State.Priority, b.State.Priority);

    private static bool Equals(T a, T b) => a.Equals(b);

    /// <summary>
    /// Swaps the two slots, then swaps the items' stored indices so that each item's Index names
    /// the slot it now occupies.
    /// </summary>
    private static void Swap(ref T a, ref T b)
    {
        var t = b;
        var u = a;
        a = t;
        b = u;

        ref var ai = ref a.State.Index;
        ref var bi = ref b.State.Index;
        var i = b.State.Index;
        var j = a.State.Index;
        ai = i;
        bi = j;
    }

    private static bool PushHeap(ref ResizableArray<T> array, TPriority priority, T elem)
    {
        var size = array.Count;

        elem.State.Priority = priority;
        elem.State.Index = size;

        array.Add(elem);

        // Returns true when the new item rose to the root, including the first item added to an
        // empty heap.
        return PushHeapIndex(ref array, size);
    }

    /// <summary>
    /// 先頭の値が変更されたかどうかを返します。
    /// </summary>
    private static bool PushHeapIndex(ref ResizableArray<T> array, int startIndex)
    {
        var child = startIndex;
        while (child != 0)
        {
            var parent = (child - 1) / 2;
            ref var a = ref array[child];
            ref var b = ref array[parent];
            // Sift-up: a child moves above its parent only while it ranks strictly higher, so an
            // equal child stays below its parent.
            if (!(Compare(a, b) > 0))
            {
                break;
            }
            Swap(ref a, ref b);
            child = parent;
        }
        return child == 0;
    }

    private static void PopHeap(ref ResizableArray<T> array) => PopHeapIndex(ref array, 0);

    private static void PopHeapIndex(ref ResizableArray<T> array, int startIndex)
    {
        var newSize = array.Count - 1;
        if (newSize < startIndex) throw new IndexOutOfRangeException();

        // The removed item gets index -1 so that IndexOf no longer matches it. The last item then
        // fills its slot and is re-sifted, and the tail slot is dropped.
        array[startIndex].State.Index = -1;
        array[startIndex] = array[newSize];
        array[startIndex].State.Index = startIndex;
        UpdateHeapIndex(ref array, startIndex);
        array.RemoveLast();
    }

    /// <summary>
    /// 先頭の値が変更されたかどうかを返します。
    /// </summary>
    private static bool UpdateHeapIndex(ref ResizableArray<T> array, int startIndex)
    {
        // A raised priority sifts up; otherwise the item sifts down, swapping with the
        // higher-ranked child while that child ranks above it.
        if (startIndex > 0 && Compare(array[startIndex], array[(startIndex - 1) / 2]) > 0)
        {
            return PushHeapIndex(ref array, startIndex);
        }

        var size = array.Count;
        var root = startIndex;

        while (2 * root + 1 < size)
        {
            var child = 2 * root + 1;

            if (child != size - 1 && Compare(array[child], array[child + 1]) < 0)
                child++;

            ref var a = ref array[root];
            ref var b = ref array[child];
            if (!(Compare(a, b) < 0))
            {
                break;
            }
            Swap(ref a, ref b);
            root = child;
        }
        // Any update at the root reports a change, even if the same item stays there.
        return startIndex == 0;
    }

    public void Enqueue(TPriority priority, T elem)
    {
        lock (this._sync)
        {
            if (PushHeap(ref this._buffer, priority, elem))
                this._firstChanged.OnNext(null);
        }
    }

    public bool TryDequeue(out T value)
    {
        return this.TryDequeue(out value, out _);
    }

    public bool TryDequeue(out T first, out Optional<T> second)
    {
        lock (this._sync)
        {
            if (this.TryGetFirst(out first))
            {
                PopHeap(ref this._buffer);
                // second is the new root after removal, or empty if the queue is now empty.
                second = this.Count == 0 ? default(Optional<T>) : this.First;
                return true;
            }
            else
            {
                second = default;
                return false;
            }
        }
    }

    public void Dequeue()
    {
        lock (this._sync)
        {
            if (this.Count == 0) return; // 感知なし
            // Removing the root always changes it, so a notification follows.
            PopHeap(ref this._buffer);
            this._firstChanged.OnNext(null);
        }
    }

    public bool TryGetFirst(out T value)
    {
        lock (this._sync)
        {
            if (this.Count == 0)
            {
                value = default!;
                return false;
            }
            else
            {
                value = this.First;
                return true;
            }
        }
    }

    public T First => this._buffer[0];

    public int Count => this._buffer.Count;

    public Task TakeAsync(Optional<T> first, CancellationToken cancellationToken)
    {
        lock (this._sync)
        {
            // Note: 先頭がすでに変更されている可能性もあるが、すでに値が入れ替わった時点で待機は無意味なので考えなくて良い。

            // すでに先頭の要素が待っているものと同じかどうかを見る
            if (first.HasValue)
            {
                // Priorities that are equal under the comparer count as the same root, so a
                // different item with an equal priority does not end the wait.
                if (this.Count == 0 || Compare(first.GetValueOrDefault(), this.First) != 0) // Compare(WaitingFirst, newFirst) == 0 => newFirst == WaitingFirst
                    return Task.CompletedTask;
            }
            else
            {
                // 状態が異なる場合は終了する
                if (this.Count != 0)
                    return Task.CompletedTask;
            }

            // 最初の値になるまで待つ
            return this._firstChanged.ToFirstTask(cancellationToken);
        }
    }

    public bool Remove(T elem)
    {
        lock (this._sync)
        {
            var i = IndexOf(ref this._buffer, elem);
            // The root goes through Dequeue so that the change is published; Dequeue takes the
            // lock again, which Monitor allows on the same thread.
            if (i == 0)
            {
                this.Dequeue();
            }
            else if (i > 0) // 最適化
            {
                // A deeper item is removed without a notification.
                PopHeapIndex(ref this._buffer, i);
            }
            else
            {
                return false;
            }
            return true;
        }
    }

    public void Update(TPriority newPriority, T elem)
    {
        lock (this._sync)
        {
            var i = IndexOf(ref this._buffer, elem);
            if (i >= 0) // Note: `IndexOf`で存在しない場合は-1が返る
            {
                // The new priority is written in place and the item is re-sifted; an item not held
                // in this queue is ignored.
                this._buffer[i].State.Priority = newPriority;
                if (UpdateHeapIndex(ref this._buffer, i))
                {
                    this._firstChanged.OnNext(null);
                }
            }
        }
    }

    /// <summary>
    /// 要素が保持するインデックスで要素を探します。
    /// </summary>
    private static int IndexOf(ref ResizableArray<T> array, T elem)
    {
        // Note: この関数は削除・変更・更新に使う。よく確認してから修正しよう。

        var ind = elem.State.Index;

        // The stored Index is trusted only if its slot holds an equal item. This rejects stale
        // indices from items that were moved out or removed.
        if (ind >= 0 && ind < array.Count)
        {
            // インデックスでの一致を確認する
            if (Equals(array[ind], elem))
                return ind;
        }

        return -1;
    }
}
