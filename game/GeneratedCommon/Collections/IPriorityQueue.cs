/*
 * Contracts for a priority queue with enqueue, dequeue, removal and priority update; for items
 * that expose their queue bookkeeping as a ref to a state struct; and for items that compute their
 * own priority.
 */
using GeneratedCommon.Data;
using WelneLio.Inventories;

#nullable enable

namespace GeneratedCommon.Collections
{
    public interface IPriorityQueueItem<TPriority>
    {
        ref PriorityQueueItemState<TPriority> State { get; }
    }

    public interface IPriorityQueue<T, TPriority>
    {
        void Enqueue(TPriority priority, T elem);
        bool TryDequeue(out T value);
        bool Remove(T elem);
        void Update(TPriority newPriority, T elem);
        T First { get; }
        int Count { get; }
    }

    public interface IPrioritySource<TPriority> : IPriorityQueueItem<TPriority>
    {
        TPriority GetPriority();
    }
}
