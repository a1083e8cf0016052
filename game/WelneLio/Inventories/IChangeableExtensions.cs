/*
 * Applies a change given as a loose object, either one IInventoryItemChangedArg<T> or an array of
 * them. It always passes deferred as true and returns only the non-null ActionDisposables
 * produced.
 */
using System.Collections.Generic;
using System.Linq;
using GeneratedCommon.Common;

namespace WelneLio.Inventories
{
    public static class IChangeableExtensions
    {
        /// <summary>
        /// Shared result for null input or a null disposable; it has zero length, so nothing can be
        /// written through it.
        /// </summary>
        static readonly ActionDisposable[] EmptyDisposables = new ActionDisposable[0];

        public static ActionDisposable[] Change<T>(this IChangeable<T> x, object difference)
        {
            if (difference == null)
                return EmptyDisposables;

            // Any array is cast to IInventoryItemChangedArg<T>[], and the cast throws for other
            // element types. ToArray drains the lazy iterator, so every change is applied before
            // the method returns.
            if (difference is System.Array)
                return Change(x, (IInventoryItemChangedArg<T>[])difference).ToArray();
            else
                return Change(x, (IInventoryItemChangedArg<T>)difference);
        }

        static ActionDisposable[] Change<T>(IChangeable<T> x, IInventoryItemChangedArg<T> difference)
        {
            var disposable = x.Change(difference, true);
            if (disposable.IsNull)
                return EmptyDisposables;
            return new[] { disposable };
        }

        /// <summary>
        /// An iterator, so no change is applied until it is enumerated.
        /// </summary>
        static IEnumerable<ActionDisposable> Change<T>(IChangeable<T> x, IInventoryItemChangedArg<T>[] difference)
        {
            for (int i = 0; i < difference.Length; i++)
            {
                var d = difference[i];
                var disposable = x.Change(d, true);
                if (!disposable.IsNull)
                    yield return disposable;
            }
        }
    }
}
