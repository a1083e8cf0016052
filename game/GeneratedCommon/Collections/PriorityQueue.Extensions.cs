/*
 * Helpers for items that report their own priority: each asks the item for its current priority
 * and passes both to the queue's Enqueue or Update.
 */
namespace GeneratedCommon.Collections;

public static class PriorityQueueExtensions
{
    /// <summary>
    /// 要素自身を優先度の元に追加します。
    /// </summary>
    public static void Enqueue<T, TPriority>(this IPriorityQueue<T, TPriority> queue, T item)
        where T : IPrioritySource<TPriority>
    {
        queue.Enqueue(item.GetPriority(), item);
    }

    /// <summary>
    /// 保持する要素の優先度を要素自身から更新します。
    /// </summary>
    public static void Update<T, TPriority>(this IPriorityQueue<T, TPriority> queue, T item)
        where T : IPrioritySource<TPriority>
    {
        queue.Update(item.GetPriority(), item);
    }
}
