using System;
using System.Buffers;
using System.Text;

namespace GeneratedCommon.Text
{
    public static class Utf8Decoder
    {
        /// <summary>
        /// Decodes the code point starting at index and returns the number of bytes it takes (1 to
        /// 4). A broken sequence takes 1 byte and decodes to U+FFFD.
        /// </summary>
        public static int TryDecode(ArraySegment<byte> data, int index, out uint decoded)
        {
            var status = Rune.DecodeFromUtf8(data.AsSpan(index), out var rune, out var size);
            decoded = status == OperationStatus.Done ? (uint)rune.Value : 0xFFFD;
            return Math.Max(size, 1);
        }

        /// <summary>
        /// False only for continuation bytes (10xxxxxx), so counting first bytes counts characters.
        /// </summary>
        public static bool IsFirstByte(byte b) => (b & 0xC0) != 0x80;
    }
}
