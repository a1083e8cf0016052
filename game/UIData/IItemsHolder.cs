using System.Collections.Generic;

namespace UIData
{
    /// <summary>
    /// Makes the container for an item placed at index.
    /// </summary>
    public delegate ItemContainer CreateFunc<Item, ItemContainer>(Item item, int index);

    /// <summary>
    /// Brings a container up to date; oldItem is default when the container was just made, and
    /// propertyName is null when the whole item changed.
    /// </summary>
    public delegate void UpdateAction<Item, ItemContainer>(Item oldItem, Item newItem, int index, string propertyName,
        ItemContainer container);

    public interface IItemContainer
    {
        void InvalidateData(object oldItem, object newItem, int index, string propertyName);
    }

    public interface IItemContainer<Item>
    {
        void InvalidateData(Item oldItem, Item newItem, int index, string propertyName);
    }

    /// <summary>
    /// Containers kept by position, in the order of the bound items.
    /// </summary>
    public interface IItemsHolder<ItemContainer> : IEnumerable<ItemContainer>
    {
        ItemContainer this[int index] { get; }
        int Count { get; }
        void Insert(ItemContainer itemContainer, int index);
        void RemoveAt(int index);
    }
}
