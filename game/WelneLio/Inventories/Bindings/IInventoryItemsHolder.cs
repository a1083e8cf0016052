/*
 * Contracts for containers built per item and refreshed with the name of a changed property, and
 * for a holder that keeps containers by int id. The delegates create a container from an item and
 * apply an update to an existing one.
 */
using WelneLio.Inventories;

#nullable enable

namespace WelneLio.Inventories.Bindings
{
    public delegate void UpdateAction<Item, ItemContainer>(Item newItem, string propertyName, ItemContainer container);
    public delegate ItemContainer CreateFunc<Item, ItemContainer>(Item item);

    public interface IItemContainer
    {
        void InvalidateData(IIdentifiable newItem, string propertyName);
    }

    public interface IItemContainer<Item> : IItemContainer
    {
        void InvalidateData(Item newItem, string propertyName);
    }

    public interface IItemsHolder<ItemContainer>
    {
        void Add(int id, ItemContainer itemContainer);
        void Remove(int id);
        ItemContainer this[int id] { get; }
        int Count { get; }
    }
}
