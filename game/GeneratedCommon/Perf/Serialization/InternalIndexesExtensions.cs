/*
 * Writes and reads an Indexes in full: its length, then each component in order, up to seven. Read
 * consumes values in the same order Write emits them. Read stops with false at the first value it
 * cannot read.
 */
#nullable enable
using System.Diagnostics;

namespace GeneratedCommon.Perf.Serialization
{
    static class InternalIndexesExtensions
    {
        public static void Write(this ref Formatter f, ref Indexes i)
        {
            var length = i.Length;
            // The length goes first, so Read knows how many components follow.
            SerializeExetnsions.Write(ref f, ref length, default(Indexes));

            // An empty index is just its length of 0.
            if (length == 0)
                return;

            // All seven slots are deconstructed, but only the first length of them are written.
            var (v1, v2, v3, v4, v5, v6, v7) = i;
            
            SerializeExetnsions.Write(ref f, ref v1, default(Indexes));
            if (length == 1)
                return;
            
            SerializeExetnsions.Write(ref f, ref v2, default(Indexes));
            if (length == 2)
                return;
            
            SerializeExetnsions.Write(ref f, ref v3, default(Indexes));
            if (length == 3)
                return;
            
            SerializeExetnsions.Write(ref f, ref v4, default(Indexes));
            if (length == 4)
                return;
            
            SerializeExetnsions.Write(ref f, ref v5, default(Indexes));
            if (length == 5)
                return;
            
            SerializeExetnsions.Write(ref f, ref v6, default(Indexes));
            if (length == 6)
                return;
            
            SerializeExetnsions.Write(ref f, ref v7, default(Indexes));
            if (length == 7)
                return;
            
            // Reaching this point means the length was above 7. Components past the seventh are
            // not written, and the assertion only checks this in debug builds.
            Debug.Assert(length <= 7);
        }

        public static bool Read(this ref Parser p, out Indexes i)
        {
            // Presetting i means every early false return still leaves a defined value,
            // Indexes.Empty.
            i = Indexes.Empty;

            if (!p.Read(out int length))
                return false;

            if (length == 0)
            {
                // A length of 0 yields default rather than Indexes.Empty.
                i = default;
                return true;
            }

            // Each failed read returns false with i still Empty, after any earlier values have
            // already been consumed.
            if (!p.Read(out int v1))
                return false;
            if (length == 1)
            {
                i = new Indexes(v1);
                return true;
            }

            if (!p.Read(out int v2))
                return false;
            if (length == 2)
            {
                i = new Indexes(v1, v2);
                return true;
            }

            if (!p.Read(out int v3))
                return false;
            if (length == 3)
            {
                i = new Indexes(v1, v2, v3);
                return true;
            }

            if (!p.Read(out int v4))
                return false;
            if (length == 4)
            {
                i = new Indexes(v1, v2, v3, v4);
                return true;
            }

            if (!p.Read(out int v5))
                return false;
            if (length == 5)
            {
                i = new Indexes(v1, v2, v3, v4, v5);
                return true;
            }

            if (!p.Read(out int v6))
                return false;
            if (length == 6)
            {
                i = new Indexes(v1, v2, v3, v4, v5, v6);
                return true;
            }

            if (!p.Read(out int v7))
                return false;
            if (length == 7)
            {
                i = new Indexes(v1, v2, v3, v4, v5, v6, v7);
                return true;
            }

            // For a length above 7, seven values are consumed and the method returns true with i
            // still Empty.
            Debug.Assert(length <= 7);

            return true;
        }
    }
}
