namespace GeneratedCommon.Collections;

/// <summary>
/// PriorityQueueの内部状態を保持します。
/// This class is mutable resource.
/// </summary>
public struct PriorityQueueItemState<TPriority>
{
    internal TPriority Priority;
    /// <summary>
    /// This is the item's slot in the queue's heap array. Each item has one such state, so one
    /// queue at a time can track it.
    /// </summary>
    internal int Index;

    internal PriorityQueueItemState(TPriority priority, int index)
    {
        this.Priority = priority;
        this.Index = index;
    }
}
