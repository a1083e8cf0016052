/*
 * A struct equality comparer for bytes that compares values directly and hashes through
 * byte.GetHashCode.
 */
using System.Collections.Generic;

namespace GeneratedCommon.Serialization
{
    internal struct ByteComparer : IEqualityComparer<byte>
    {
        public bool Equals(byte x, byte y) => x == y;
        public int GetHashCode(byte obj) => obj.GetHashCode();
    }
}
