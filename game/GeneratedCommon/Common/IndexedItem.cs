namespace GeneratedCommon.Common
{
    /// <summary>
    /// An item with its position in the sequence it came from.
    /// </summary>
    public readonly struct IndexedItem<T>
    {
        public T Item { get; }
        public int Index { get; }

        public IndexedItem(T item, int index)
        {
            Item = item;
            Index = index;
        }
    }
}
