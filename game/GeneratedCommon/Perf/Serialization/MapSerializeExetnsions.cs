/*
 * Writes and reads an int-keyed Map either whole or one entry at a time, chosen by the first
 * component of the Indexes. A whole map goes out as a count followed by key and value pairs, or as
 * a null marker. A single entry goes out as its value alone. The value shape struct handles each
 * value with the remaining indexes.
 */
using System.Collections.Generic;
using GeneratedCommon.Collections;
using GeneratedCommon.CommonTypes;

namespace GeneratedCommon.Perf.Serialization
{
    public static class MapSerializeExetnsions
    {
        public static void WriteMap<T, TWrite>(ref Formatter f, ref Map<int, T> x, Indexes i = default) where TWrite : struct, SWrite<T>
        {
            i.Deconstruct(out var rank, out var indexes);
            TWrite shapes = default;

            if (rank != -1) {
                // A key no longer held is written as null, which ReadMap takes as its removal; x
                // must be non-null when rank is set.
                if (!x.TryGetValue(rank, out var value)) {
                    f.WriteNull();
                    return;
                }
                shapes.Write(ref f, ref value, indexes);
                return;
            }

            if (x == null) {
                f.WriteNull();
                return;
            }

            // For example, the map {2: a, 5: b} is written as 2, then 2, a, 5, b, in the map's
            // enumeration order.
            f.Write(x.Count);

            foreach (var kv in x) {
                kv.Deconstruct(out var key, out var value);
                f.Write(key);
                shapes.Write(ref f, ref value, indexes);
            }
        }

        public static bool ReadMap<T, TRead>(ref Parser p, ref Map<int, T> x, Indexes i = default) where TRead : struct, SRead<T>
        {
            i.Deconstruct(out var rank, out var indexes);
            TRead shapes = default;

            if (rank != -1) {
                if (p.PeekNull()) {
                    p.ReadNull();
                    x.Remove(rank);
                    return true;
                }

                // The entry for rank is read in place through the reference GetOrAddValueRef
                // returns, so x must already exist.
                return shapes.Read(ref p, ref x.GetOrAddValueRef(rank), indexes);
            }

            if (p.PeekNull()) {
                p.ReadNull();
                x = null;
                return true;
            }

            if (p.Read(out int count)) {
                // A whole read builds a new map rather than merging into x. It returns true once
                // the count is read, whatever the reads of the entries report.
                x = new Map<int, T>();

                for (int index = 0; index < count; index++) {
                    p.Read(out int key);
                    shapes.Read(ref p, ref x.GetOrAddValueRef(key), indexes);
                }

                return true;
            }

            x = null;
            return false;
        }
    }
}
