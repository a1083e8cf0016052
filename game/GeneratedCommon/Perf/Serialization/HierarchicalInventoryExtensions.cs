/*
 * Turns a map selector and a rank into a function that reads the changed key out of an Indexes
 * value and reports it as a reset, an update or a removal of that map's item.
 */
using System;
using System.Linq;
using GeneratedCommon.CommonTypes;
using WelneLio.Inventories;

namespace GeneratedCommon.Perf.Serialization
{
    internal static class HierarchicalInventoryExtensions
    {
        public static Func<TThis, Indexes, InventoryItemChangedArg<TValue>> GetChangeSelector<TThis, TValue>(this Func<TThis, Map<int, TValue>> mapSelector, int rank)
        {
            return (a, i) => {
                i.Deconstruct(out var i1, out var i2, out var i3, out var i4);
                var map = mapSelector.Invoke(a);

                // rank picks which of the four index components is the key. For example, rank 2
                // with components (3, 7, -1, -1) looks up key 7. A rank outside 1 to 4 throws only
                // when the selector runs.
                switch (rank) {
                case 1:
                    return GetChangeArg<TValue>(map, i1);

                case 2:
                    return GetChangeArg<TValue>(map, i2);

                case 3:
                    return GetChangeArg<TValue>(map, i3);

                case 4:
                    return GetChangeArg<TValue>(map, i4);

                default:
                    throw new NotSupportedException();
                }
            };
        }

        private static InventoryItemChangedArg<TValue> GetChangeArg<TValue>(Map<int, TValue> map, int i)
        {
            // -1 marks a change to the whole map, so every current value is reported as one reset.
            if (i == -1)
                return InventoryItemChangedArg.Reset(map?.Select(x => x.Value) ?? Enumerable.Empty<TValue>());

            if (map.TryGetValue(i, out var value))
                return InventoryItemChangedArg.Update(value);

            return InventoryItemChangedArg.Remove<TValue>(new Identity(i));
        }
    }
}
