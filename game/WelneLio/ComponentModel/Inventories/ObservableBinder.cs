/*
 * Binder strategies used by the Bind extensions. Each keeps a target list sorted ascending by its
 * selector, finds entries by binary search, replaces them on update, inserts new ones at their
 * sorted place, and optionally caps the list at Max by dropping from the front or the back. The
 * WithDispose variant disposes targets it removes or replaces, while the WithoutDispose variant
 * only removes them. The static ObservableBinder factory picks the variant, and Max can later be
 * changed through ChangeMax, which rebuilds the list.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using GeneratedCommon;
using WelneLio.ComponentModel.Inventories.Binders;
using WelneLio.Inventories;

namespace WelneLio.ComponentModel.Inventories
{
    public static class ObservableBinder
    {
        /// <summary>
        /// Create returns a binder that never disposes targets; CreateWithDispose requires
        /// IDisposable targets and disposes them.
        /// </summary>
        public static ObservableBinder<TSource, TSource> Create<TSource>(ISelector<TSource, TSource> selector, int? max = null, bool removeFirst = false)
            where TSource : IIdentifiable
            => new ObservableBinderWithoutDispose<TSource, TSource>(selector, max, removeFirst);
        
        public static ObservableBinder<TSource, TTarget> Create<TSource, TTarget>(ISelector<TSource, TTarget> selector, int? max = null, bool removeFirst = false)
            where TSource : IIdentifiable
            => new ObservableBinderWithoutDispose<TSource, TTarget>(selector, max, removeFirst);

        public static ObservableBinder<TSource, TTarget> CreateWithDispose<TSource, TTarget>(ISelector<TSource, TTarget> selector, int? max = null, bool removeFirst = false)
            where TSource : IIdentifiable where TTarget : IDisposable
            => new ObservableBinderWithDispose<TSource, TTarget>(selector, max, removeFirst);
    }

    internal partial class ObservableBinderWithDispose<TSource, TTarget> : ObservableBinder<TSource, TTarget>
        where TTarget : IDisposable
    {
        public ObservableBinderWithDispose(ISelector<TSource, TTarget> selector, int? max, bool removeFirst) : base(selector, max, removeFirst)
        {
        }

        public override void AddOrUpdate(IList<TTarget> collection, TSource item)
        {
            // A non-negative result is the found position; a negative one is the complement of the
            // insertion point, e.g. -3 means "insert at 2", since ~(-3) is 2.
            var index = IndexOf(collection, item);

            if (index >= 0)
            {
                var oldInstance = collection[index];
                // The selector gets the current instance so it can update it in place; the old one
                // is disposed only if a different object comes back.
                var instance = Selector.Select(item, oldInstance);

                if (!ReferenceEquals(instance, oldInstance))
                    oldInstance.Dispose();
                
                collection[index] = instance;
            }
            else
            {
                index = ~index;
                
                // With no Max, this comparison is false and the list grows without limit.
                if (collection.Count >= Max)
                {
                    if (RemoveFirst)
                    {
                        // RemoveFirst keeps the highest-sorted entries, so an item that would land
                        // at the front of a full list is skipped. With Max 3 and [2,5,8], a new 1
                        // is skipped, while a new 6 (index 2) drops the 2 and lands at index 1,
                        // giving [5,6,8].
                        if (index == 0)
                            return;

                        collection[0]?.Dispose();
                        collection.RemoveAt(0);
                        // Removing the front entry shifts every later position down by one.
                        index--;
                    }
                    else
                    {
                        // Otherwise the lowest-sorted entries are kept: with Max 3 and [2,5,8], a
                        // new 9 (index 3) is skipped, and a new 4 drops the 8, giving [2,4,5].
                        if (index >= Max)
                            return;

                        var lastIndex = collection.Count - 1;
                        collection[lastIndex]?.Dispose();
                        collection.RemoveAt(lastIndex);
                    }
                }

                collection.Insert(index, Selector.Select(item));
            }
        }

        public override void Remove(IList<TTarget> collection, TSource item)
        {
            var index = IndexOf(collection, item);
            Remove(collection, index);
        }

        public override void Remove(IList<TTarget> collection, Identity id)
        {
            var index = IndexOf(collection, id);
            Remove(collection, index);
        }

        private static void Remove(IList<TTarget> collection, int index)
        {
            // A negative index means the item was not found, so nothing happens.
            if (!(index >= 0)) return;
            collection[index].Dispose();
            collection.RemoveAt(index);
        }
    }

    internal partial class ObservableBinderWithoutDispose<TSource, TTarget> : ObservableBinder<TSource, TTarget>
    {
        public ObservableBinderWithoutDispose(ISelector<TSource, TTarget> selector, int? max, bool removeFirst) : base(selector, max, removeFirst)
        {
        }

        /// <summary>
        /// Same placement and capping as the disposing variant, but dropped or replaced targets are
        /// left alone.
        /// </summary>
        public override void AddOrUpdate(IList<TTarget> collection, TSource item)
        {
            var index = IndexOf(collection, item);

            if (index >= 0)
            {
                var oldItem = collection[index];
                var newItem = Selector.Select(item, oldItem);
                collection[index] = newItem;
            }
            else
            {
                index = ~index;
                if (collection.Count >= Max)
                {
                    if (RemoveFirst)
                    {
                        if (index == 0)
                            return;

                        collection.RemoveAt(0);
                        index--;
                    }
                    else
                    {
                        if (index >= Max)
                            return;

                        collection.RemoveAt(collection.Count - 1);
                    }
                }

                collection.Insert(index, Selector.Select(item));
            }
        }

        public override void Remove(IList<TTarget> collection, TSource item)
        {
            var index = IndexOf(collection, item);
            Remove(collection, index);
        }

        public override void Remove(IList<TTarget> collection, Identity id)
        {
            var index = IndexOf(collection, id);
            Remove(collection, index);
        }

        private static void Remove(IList<TTarget> collection, int index)
        {
            if (!(index >= 0))
            {
                return;
            }

            collection.RemoveAt(index);
        }
    }



    public abstract class ObservableBinder<TSource, TTarget>
    {
        public abstract void AddOrUpdate(IList<TTarget> collection, TSource item);
        public abstract void Remove(IList<TTarget> collection, TSource item);
        public abstract void Remove(IList<TTarget> collection, Identity id);

        /// <summary>
        /// Only ChangeMax can set this after construction, and it also rebuilds the list.
        /// </summary>
        public int? Max { get; private set; }
        public bool RemoveFirst { get; }

        protected ISelector<TSource, TTarget> Selector { get; }

        internal ObservableBinder(ISelector<TSource, TTarget> selector, int? max, bool removeFirst)
        {
            Selector = selector;
            Max = max;
            RemoveFirst = removeFirst;
        }

        /// <summary>
        /// The list must already be sorted consistently with Selector.Compare for the binary search
        /// to be correct.
        /// </summary>
        public int IndexOf(IList<TTarget> collection, TSource item) => collection.BinarySearch(item, Selector.Compare);
        public int IndexOf(IList<TTarget> collection, Identity id) => collection.BinarySearch(id, Selector.Compare);
        
        public IEnumerable<TTarget> Select(IEnumerable<TSource> sourceItems)
        {
            // Returns null for null input, which the binder-based Bind uses to skip AddRange.
            return GetBindingTargets(sourceItems)?.Select(x => Selector.Select(x));
        }
        
        public abstract void Reset(IList<TTarget> collection, IEnumerable<TSource> sourceItems);

        protected IEnumerable<TSource> GetBindingTargets(IEnumerable<TSource> sourceItems)
        {
            if (sourceItems == null)
                return null;

            // With Max set, the items are sorted ascending and then cut the same way AddOrUpdate
            // trims: the last Max with RemoveFirst, otherwise the first Max. For example, 5 items
            // with Max 2 and RemoveFirst give Skip(3); a Max larger than the count makes Skip
            // negative, so all items are kept.
            if (Max.HasValue)
            {
                var array = sourceItems.ToArray();
                Array.Sort(array, Selector.Comparer);
                return RemoveFirst
                    ? array.Skip(array.Length - Max.Value)
                    : array.Take(Max.Value);
            }
            else
            {
                return sourceItems.OrderBy(x => x, Selector.Comparer);
            }
        }


        /// <summary>
        /// The new limit only takes effect through Reset, which is given the full current source
        /// items.
        /// </summary>
        public void ChangeMax(int? max, IList<TTarget> collection, IEnumerable<TSource> sourceItems)
        {
            Max = max;
            Reset(collection, sourceItems);
        }
    }
}
