/*
 * Encodes one Indexes relative to the previous one written. A mode header is written only when the
 * mode differs from the current one. Intra mode writes the full index, and the rank modes write a
 * single biased offset for one of the first three components. Read keeps the incoming mode unless
 * the next byte is a header.
 */
#nullable enable
using System;

namespace GeneratedCommon.Perf.Serialization
{
    public static class IndexesDeltaExtensions
    {
        public static IndexesDeltaMode Write(this ref Formatter f, Indexes i, Indexes prev, IndexesDeltaMode mode)
        {
            // Indexes.Delta picks the mode by comparing against the previous index.
            var newMode = i.Delta(prev);
            if (newMode != mode)
            {
                // The mode goes out as its SByte value widened to Int32. Read recognises a header
                // only by a first byte of 0xfc or above.
                Int32 m = (SByte) newMode;
                SerializeExetnsions.Write(ref f, ref m, default(Indexes));
            }

            if (newMode == IndexesDeltaMode.Intra)
            {
                InternalIndexesExtensions.Write(ref f, ref i);
                return newMode;
            }

            var (v1, v2, v3, v4) = i;

            // Only the first three components of the previous index take part, because the rank
            // modes cover only those ranks.
            var (p1, p2, p3, _) = prev;
            Int32 diff;
            switch (newMode)
            {
                case IndexesDeltaMode.Rank1:
                    diff = v1 - p1;
                    break;
                case IndexesDeltaMode.Rank2:
                    diff = v2 - p2;
                    break;
                case IndexesDeltaMode.Rank3:
                    diff = v3 - p3;
                    break;
                default:
                    throw new InvalidOperationException();
            }

            // The difference is biased by 64 and sent as a UInt16: a diff of -1 is sent as 63, and
            // a diff of 3 as 67.
            f.Write((UInt16) (diff + 64));

            return newMode;
        }

        public static IndexesDeltaMode Read(this ref Parser p, out Indexes i, Indexes prev, IndexesDeltaMode mode)
        {
            // The byte is peeked rather than consumed, so when it is not a header it stays in
            // place for the index or offset read.
            var byteHeader = p.PeekByte();
            if (byteHeader >= 0xfc)
            {
                mode = (IndexesDeltaMode) (SByte) byteHeader;
                p.SkipByte();
            }

            if (mode == IndexesDeltaMode.Intra)
            {
                InternalIndexesExtensions.Read(ref p, out i);
                return mode;
            }

            p.Read(out UInt16 diff);

            // Reverses the bias applied when writing: a received 67 gives d = 3, and 63 gives -1.
            var d = (Int16) diff - 64;

            var (p1, p2, p3, _) = prev;

            Int32 v1, v2, v3;
            switch (mode)
            {
                case IndexesDeltaMode.Rank1:
                    v1 = p1 + d;
                    v2 = p2;
                    v3 = p3;
                    break;
                case IndexesDeltaMode.Rank2:
                    v1 = p1;
                    v2 = p2 + d;
                    v3 = p3;
                    break;
                case IndexesDeltaMode.Rank3:
                    v1 = p1;
                    v2 = p2;
                    v3 = p3 + d;
                    break;
                default:
                    throw new InvalidOperationException();
            }

            // The rebuilt index takes the previous index's length, capped at three. For example,
            // prev (4, 7) in Rank2 mode with d = 3 becomes (4, 10).
            i = prev.Length switch
            {
                1 => new Indexes(v1),
                2 => new Indexes(v1, v2),
                _ => new Indexes(v1, v2, v3),
            };
            return mode;
        }
    }
}
