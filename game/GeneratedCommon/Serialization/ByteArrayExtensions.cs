/*
 * Decodes big-endian integers and IEEE floating-point values from a byte array at a given offset.
 * Each signed reader copies the bytes in reverse order into a local through a byte pointer, which
 * gives the big-endian value on a little-endian host. The unsigned readers reinterpret those bits,
 * and the float and double readers reinterpret the 32- or 64-bit integer bits.
 */
namespace GeneratedCommon.Serialization
{
    internal static class ByteArrayExtensions
    {
        public static unsafe short ReadInt16(this byte[] data, int index)
        {
            short dst = 0;                     // Число, куда будет идти подмена
            // The last input byte lands at the lowest address, so the bytes 0x01 0x02 at index
            // give 0x0102, which is 258. Ordinary array indexing is used, so index + 1 past the
            // end throws IndexOutOfRangeException.
            byte* pDst = (byte*)&dst;
            *pDst = data[index + 1];
            *(pDst + 1) = data[index];
            return dst;
        }

        public static ushort ReadUInt16(this byte[] data, int index)
        {
            return unchecked((ushort)ReadInt16(data, index));
        }

        public static unsafe int ReadInt32(this byte[] data, int index)
        {
            int dst = 0;                     // Число, куда будет идти подмена
            byte* pDst = (byte*)&dst;
            *pDst = data[index + 3];
            *(pDst + 1) = data[index + 2];
            *(pDst + 2) = data[index + 1];
            *(pDst + 3) = data[index];
            return dst;
        }

        public static uint ReadUInt32(this byte[] data, int index)
        {
            return unchecked((uint)ReadInt32(data, index));
        }

        public static unsafe long ReadInt64(this byte[] data, int index)
        {
            long dst = 0;                     // Число, куда будет идти подмена
            byte* pDst = (byte*)&dst;
            *pDst = data[index + 7];
            *(pDst + 1) = data[index + 6];
            *(pDst + 2) = data[index + 5];
            *(pDst + 3) = data[index + 4];
            *(pDst + 4) = data[index + 3];
            *(pDst + 5) = data[index + 2];
            *(pDst + 6) = data[index + 1];
            *(pDst + 7) = data[index];
            return dst;
        }

        public static ulong ReadUInt64(this byte[] data, int index)
        {
            return unchecked((ulong)ReadInt64(data, index));
        }

        public static unsafe float ReadSingle(this byte[] data, int index)
        {
            int b = ReadInt32(data, index);
            // This is a bit reinterpretation, not a numeric conversion: the four bytes are taken
            // as the IEEE 754 single itself.
            return *(float*)&b;
        }

        public static unsafe double ReadDouble(this byte[] data, int index)
        {
            long d = ReadInt64(data, index);
            return *(double*)&d;
        }
    }
}
