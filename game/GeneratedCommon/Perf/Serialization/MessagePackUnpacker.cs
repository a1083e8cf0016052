/*
 * Reads MessagePack-coded values back from a ReadBuffer, each read consuming the bytes of one
 * value. Unpack returns a boxed object for the codes it handles and builds object arrays and
 * string-keyed CompactDictionary maps recursively. UnpackNumber accepts only nil, booleans and
 * numeric codes and returns a Number. String lengths are byte counts handed to
 * ReadBuffer.ReadString, which matches how MessagePackPacker writes strings.
 */
using System;
using GeneratedCommon.Serialization;
using System.Runtime;
using System.Runtime.CompilerServices;
using System.Runtime.InteropServices;
using GeneratedCommon.Collections;
using GeneratedCommon.Text;

namespace GeneratedCommon.Perf.Serialization
{
    public static class MessagePackUnpacker
    {
        public static bool PeekNull(ref ReadBuffer data)
        {
            // Looks at the byte without consuming it, so callers can test for nil before choosing
            // how to read; an empty buffer throws FormatException.
            var b = data.PeekByte();
            return b == 0xc0;
        }

        public static byte PeekByte(ref ReadBuffer data) => data.PeekByte();

        public static object Unpack(ref ReadBuffer data)
        {
            var b = data.ReadByte();

            switch (b)
            {
                case var _ when b < 0:
                    throw new FormatException();
                // Positive fixints are widened to long. Fixmap, fixarray and fixstr carry their
                // count in the low bits: 0x93 is an array of 3 items, and 0xa6 is a string of 6
                // bytes.
                case var _ when b <= 0x7f:
                    return (long) b;
                case var _ when b <= 0x8f:
                    return UnpackMap(b & 0x0f, ref data);
                case var _ when b <= 0x9f:
                    return UnpackArray(b & 0x0f, ref data);
                case var _ when b <= 0xbf:
                    return UnpackString(b & 0x1f, ref data);
                // Negative fixints, 0xe0 to 0xff, become -32 to -1 through the sbyte cast; for
                // example, 0xfb becomes -5.
                case var _ when b >= 0xe0:
                    return (long) (sbyte) b;
                default:
                    switch (b)
                    {
                        case 0xc0: return null;
                        // c1 is unused
                        case 0xc2: return false;
                        case 0xc3: return true;

                        // Only the one-byte forms are widened to long. Wider codes come back boxed
                        // as the type they were read as, such as ushort for 0xcd, so callers
                        // cannot assume a single numeric type.
                        case 0xcc: return (long) data.ReadByte();
                        case 0xcd: return data.ReadUInt16();
                        case 0xce: return data.ReadUInt32();
                        case 0xcf: return data.ReadUInt64();
                        case 0xd0: return (long) (sbyte) data.ReadByte();
                        case 0xd1: return data.ReadInt16();
                        case 0xd2: return data.ReadInt32();
                        case 0xd3: return data.ReadInt64();
                        case 0xca: return data.ReadSingle();
                        case 0xcb: return data.ReadDouble();
                        case 0xd9: return UnpackString(data.ReadByte(), ref data);
                        case 0xda: return UnpackString(data.ReadUInt16(), ref data);
                        // Four-byte lengths are read as signed ints, so a count above int.MaxValue
                        // arrives negative; ReadString and the array and map readers throw
                        // FormatException for it.
                        case 0xdb: return UnpackString(data.ReadInt32(), ref data);
                        case 0xc4: return UnpackBinary(data.ReadByte(), ref data);
                        case 0xc5: return UnpackBinary(data.ReadUInt16(), ref data);
                        case 0xc6: return UnpackBinary(data.ReadInt32(), ref data);
                        case 0xdc: return UnpackArray(data.ReadUInt16(), ref data);
                        case 0xdd: return UnpackArray(data.ReadInt32(), ref data);
                        case 0xde: return UnpackMap(data.ReadUInt16(), ref data);
                        case 0xdf: return UnpackMap(data.ReadInt32(), ref data);
                    }

                    // Codes not listed above, such as 0xc1, return null.
                    return null;
            }
        }
        
        
        private static Number ThrowFormatException() => throw new FormatException();
        private static Number ThrowInvalidOperationException() => throw new InvalidOperationException();

        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public static Number UnpackNumber(ref ReadBuffer data)
        {
            var b = data.ReadByte();

            switch (b)
            {
                // Nil gives the default Number. Fixints come back as sbyte, which covers both 0 to
                // 127 and -32 to -1.
                case 0xc0: 
                    return default;
                case var _ when b <= 0x7f:
                    return (sbyte) b;
                case var _ when b >= 0xe0:
                    return (sbyte) b;
                default:
                    switch (b)
                    {
                        // c1 is unused
                        case 0xc2: return false;
                        case 0xc3: return true;

                        case 0xcc: return data.ReadByte();
                        case 0xcd: return data.ReadUInt16();
                        case 0xce: return data.ReadUInt32();
                        case 0xcf: return data.ReadUInt64();
                        case 0xd0: return (sbyte) data.ReadByte();
                        case 0xd1: return data.ReadInt16();
                        case 0xd2: return data.ReadInt32();
                        case 0xd3: return data.ReadInt64();
                        case 0xca: return data.ReadSingle();
                        case 0xcb: return data.ReadDouble();
                    }

                    // Any non-numeric code, such as a string, array or map, throws
                    // InvalidOperationException after its type byte has already been consumed.
                    return ThrowInvalidOperationException();
            }
        }

        private static string UnpackString(int len, ref ReadBuffer data) => data.ReadString(len);

        private static byte[] UnpackBinary(int len, ref ReadBuffer data) => data.ReadBytes(len);

        private static object[] UnpackArray(int len, ref ReadBuffer data)
        {
            if (len < 0) throw new FormatException();
            // The starting size is capped at 65535 and doubles on demand up to len, so a large
            // declared count is not allocated in full before its elements are read. For example,
            // len 100000 starts at 65535 and grows to 100000 when i reaches 65535.
            var array = new object[Math.Min(len, ushort.MaxValue)];
            for (int i = 0; i < len; i++)
            {
                if (i == array.Length)
                    Array.Resize(ref array, (int) Math.Min(len, 2L * i));
                array[i] = Unpack(ref data);
            }
            return array;
        }

        private static CompactDictionary<string, object, StringEqualityComparer>
            UnpackMap(int len, ref ReadBuffer data)
        {
            if (len < 0) throw new FormatException();
            var map = new CompactDictionary<string, object, StringEqualityComparer>(Math.Min(len, ushort.MaxValue));

            for (int i = 0; i < len; i++)
            {
                // The value is read even when the key is not a string, which keeps the buffer
                // positioned at the next entry; such entries are then left out of the map.
                var key = Unpack(ref data) as string;
                var value = Unpack(ref data);
                if (key != null)
                {
                    map.Add(key, value);
                }
            }

            return map;
        }
    }
}
