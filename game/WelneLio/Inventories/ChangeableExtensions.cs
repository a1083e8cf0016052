/*
 * Convenience wrappers turn a single item, an id or a sequence into an InventoryItemChangedArg and
 * hand it to IChangeable.Change, passing the deferred flag through. Each single change returns the
 * ActionDisposable that Change gives back. The batch overloads apply their args in sequence order
 * and gather the non-null results into one CompositeDisposable, so a single Dispose releases them
 * all.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reactive.Disposables;
using GeneratedCommon.Common;

namespace WelneLio.Inventories
{
    public static class ChangeableExtensions
    {
        public static ActionDisposable Add<T>(this IChangeable<T> x, T item, bool deferred = false)
        {
            return x.Change(InventoryItemChangedArg.Add(item), deferred);
        }

        public static ActionDisposable Remove<T>(this IChangeable<T> x, T item, bool deferred = false)
        {
            return x.Change(InventoryItemChangedArg.Remove(item), deferred);
        }

        /// <summary>
        /// Builds the arg from the id alone, with no item instance; T is inferred from x because
        /// the id carries no item type.
        /// </summary>
        public static ActionDisposable Remove<T>(this IChangeable<T> x, Identity id, bool deferred = false)
        {
            return x.Change(InventoryItemChangedArg.Remove<T>(id), deferred);
        }

        public static ActionDisposable Update<T>(this IChangeable<T> x, T item, bool deferred = false)
        {
            return x.Change(InventoryItemChangedArg.Update(item), deferred);
        }


        public static ActionDisposable Reset<T>(this IChangeable<T> x, IEnumerable<T> items, bool deferred = false)
        {
            return x.Change(InventoryItemChangedArg.Reset(items), deferred);
        }

        /// <summary>
        /// Resets a single-value holder to item.
        /// </summary>
        public static ActionDisposable Reset<T>(this IChangeable<T> x, T item, bool deferred)
        {
            return x.Change(InventoryItemChangedArg.Reset(new[] { item }), deferred);
        }

        public static IDisposable Change<T>(this IChangeable<T> x, IEnumerable<IInventoryItemChangedArg<T>> args, bool deferred)
        {
            // Created only when the first non-null result arrives. If args is empty, or every
            // Change returns a null ActionDisposable, the method returns null rather than an empty
            // composite.
            CompositeDisposable disposable = null;
            foreach (var arg in args)
            {
                var actionDisposable = x.Change(arg, deferred);
                if (!actionDisposable.IsNull)
                {
                    disposable = disposable ?? new CompositeDisposable();
                    disposable.Add(actionDisposable);
                }
            }
            return disposable;
        }

        public static IDisposable Change<T, TArg>(this IChangeable<T> x, TArg[] args, bool deferred) where TArg : IInventoryItemChangedArg<T>
        {
            return x.Change(args.Cast<IInventoryItemChangedArg<T>>(), deferred);
        }

        public static ActionDisposable Clear<T>(this IChangeable<T> x, bool deferred = false)
        {
            // The cast makes Reset use its sequence overload for the null item list.
            return x.Change(InventoryItemChangedArg.Reset<T>((IEnumerable<T>)null), deferred);
        }

    }
}
