/*
 * Encodes values in the MessagePack format and appends them to a WriteBuffer passed by reference.
 * The object overload routes each value by its runtime type to a typed overload. Lists and
 * dictionaries write a count header and then recurse for every element, so nested containers are
 * written depth-first. The integer overloads hand off to one another to pick the shortest
 * encoding, and every multi-byte length or value goes out big-endian through the Write helpers,
 * which reverse the bytes of a local copy via Swap.
 */
using BrateVo.Bcl;
using System;
using System.Collections;
using System.Text;

namespace GeneratedCommon.Serialization
{
    public static class MessagePackPacker
    {
        /// <summary>
        /// Type tests run in order and the first match wins; anything unmatched, such as a char or
        /// an enum, is written as the string from ToString. A byte[] matches IList, so it is
        /// written as an array of integers, not as binary.
        /// </summary>
        public static void Pack(ref WriteBuffer buffer, object o)
        {
            if (o == null) PackNull(ref buffer);
            else if (o is int i) Pack(ref buffer, i);
            else if (o is byte b) Pack(ref buffer, b);
            else if (o is bool bo) Pack(ref buffer, bo);
            else if (o is string s) Pack(ref buffer, s);
            else if (o is long l) Pack(ref buffer, l);
            else if (o is double d) Pack(ref buffer, d);
            else if (o is float f) Pack(ref buffer, f);
            else if (o is IList lst) Pack(ref buffer, lst);
            else if (o is IDictionary dict) Pack(ref buffer, dict);
            else if (o is uint ui) Pack(ref buffer, ui);
            else if (o is ulong ul) Pack(ref buffer, ul);
            else if (o is short sh) Pack(ref buffer, sh);
            else if (o is ushort us) Pack(ref buffer, us);
            else if (o is sbyte sb) Pack(ref buffer, sb);
            else Pack(ref buffer, o.ToString());
        }

        private static void WriteByte(ref WriteBuffer buffer, byte b) => buffer.Write(b);

        #region Write

        /// <summary>
        /// 0xC0 is the MessagePack nil marker.
        /// </summary>
        public static void PackNull(ref WriteBuffer buffer) => WriteByte(ref buffer, 0xC0);

        private static void Pack(ref WriteBuffer buffer, IList list)
        {
            var count = list.Count;
            // The header size follows the element count: below 16 the count is folded into a
            // single fixarray byte, below 65536 it is an Array16 marker plus a big-endian ushort,
            // and otherwise Array32 plus a uint. For example, 3 items give MinFixArray + 3
            // followed by the three items.
            if (count < 16)
            {
                WriteByte(ref buffer, (byte)(MessagePackCode.MinFixArray + count));
            }
            else if (count < 65536)
            {
                WriteByte(ref buffer, MessagePackCode.Array16);
                Write(ref buffer, (ushort)count);
            }
            else
            {
                WriteByte(ref buffer, MessagePackCode.Array32);
                Write(ref buffer, (uint)count);
            }
            foreach (var entry in list)
            {
                Pack(ref buffer, entry);
            }
        }

        private static void Pack(ref WriteBuffer buffer, IDictionary dict)
        {
            var count = dict.Count;
            if (count < 16)
            {
                WriteByte(ref buffer, (byte)(MessagePackCode.MinFixMap + count));
            }
            else if (count < 65536)
            {
                WriteByte(ref buffer, MessagePackCode.Map16);
                Write(ref buffer, (ushort)count);
            }
            else
            {
                WriteByte(ref buffer, MessagePackCode.Map32);
                Write(ref buffer, (uint)count);
            }

            // Pairs are written key first, then value, in the order Keys enumerates them, and each
            // value is looked up through the indexer. The number of pairs emitted has to equal the
            // count already written in the header.
            foreach (var key in dict.Keys)
            {
                Pack(ref buffer, key);
                Pack(ref buffer, dict[key]);
            }
        }

        public static void Pack(ref WriteBuffer buffer, bool val)
        {
            WriteByte(ref buffer, val ? (byte)MessagePackCode.True : (byte)MessagePackCode.False);
        }

        public static unsafe void Pack(ref WriteBuffer buffer, sbyte val)
        {
            // Values from -32 through 127 fit in a single fixint byte whose bit pattern is the
            // value itself, so -5 becomes 0xFB. Smaller values take two bytes: the Int8 marker,
            // then the value.
            if (val >= -32)
            {
                WriteByte(ref buffer, unchecked((byte)val));
            }
            else
            {
                // The two bytes are laid out in address order inside a stack ushort and written
                // together, so host byte order does not matter here.
                ushort buf;
                byte* b = (byte*)&buf;
                *b = MessagePackCode.Int8;
                b[1] = unchecked((byte)val);
                buffer.Write(b, 2);
            }
        }

        public static unsafe void Pack(ref WriteBuffer buffer, byte val)
        {
            // Values up to MaxFixInt are their own single-byte encoding. Larger ones get the UInt8
            // marker, so 200 becomes UInt8 followed by 0xC8.
            if (val <= MessagePackCode.MaxFixInt)
            {
                WriteByte(ref buffer, val);
            }
            else
            {
                ushort buf;
                byte* b = (byte*)&buf;
                *b = MessagePackCode.UInt8;
                b[1] = val;
                buffer.Write(b, 2);
            }
        }

        public static void Pack(ref WriteBuffer buffer, short val)
        {
            // Non-negative values take the unsigned path and -128..-1 take the sbyte path. The
            // rest are written as Int16 with their two's-complement bits, so -300 becomes Int16
            // followed by 0xFE 0xD4.
            if (val >= 0)
            {
                Pack(ref buffer, (ushort)val);
            }
            else if (val >= -128)
            {
                Pack(ref buffer, (sbyte)val);
            }
            else
            {
                WriteByte(ref buffer, MessagePackCode.Int16);
                Write(ref buffer, unchecked((ushort)val));
            }
        }

        public static void Pack(ref WriteBuffer buffer, ushort val)
        {
            if (val < 256)
            {
                Pack(ref buffer, (byte)val);
            }
            else
            {
                WriteByte(ref buffer, MessagePackCode.UInt16);
                Write(ref buffer, val);
            }
        }

        public static void Pack(ref WriteBuffer buffer, int val)
        {
            // This follows the same cascade as short with one more tier: -32768..-129 use Int16
            // and anything lower uses Int32, so -100 takes two bytes and -40000 takes five.
            if (val >= 0)
            {
                Pack(ref buffer, (uint)val);
            }
            else if (val >= -128)
            {
                Pack(ref buffer, (sbyte)val);
            }
            else if (val >= -32768)
            {
                WriteByte(ref buffer, MessagePackCode.Int16);
                Write(ref buffer, unchecked((ushort)val));
            }
            else
            {
                WriteByte(ref buffer, MessagePackCode.Int32);
                Write(ref buffer, unchecked((uint)val));
            }
        }

        public static void Pack(ref WriteBuffer buffer, uint val)
        {
            // Below 256 the byte overload uses 1 or 2 bytes, below 65536 it takes 3 bytes, and
            // otherwise 5. So 256 already needs UInt16 followed by 0x01 0x00.
            if (val < 256u)
            {
                Pack(ref buffer, (byte)val);
            }
            else if (val < 65536u)
            {
                WriteByte(ref buffer, MessagePackCode.UInt16);
                Write(ref buffer, (ushort)val);
            }
            else
            {
                WriteByte(ref buffer, MessagePackCode.UInt32);
                Write(ref buffer, val);
            }
        }

        public static void Pack(ref WriteBuffer buffer, long val)
        {
            // Negative values narrow step by step through Int8, Int16 and Int32, with Int64 last;
            // non-negative values go through the ulong overload.
            if (val >= 0L)
            {
                Pack(ref buffer, (ulong)val);
            }
            else if (val >= -128L)
            {
                Pack(ref buffer, (sbyte)val);
            }
            else if (val >= -32768L)
            {
                WriteByte(ref buffer, MessagePackCode.Int16);
                Write(ref buffer, unchecked((ushort)val));
            }
            else if (val >= -2147483648L)
            {
                WriteByte(ref buffer, MessagePackCode.Int32);
                Write(ref buffer, unchecked((uint)val));
            }
            else
            {
                WriteByte(ref buffer, MessagePackCode.Int64);
                Write(ref buffer, unchecked((ulong)val));
            }
        }

        public static void Pack(ref WriteBuffer buffer, ulong val)
        {
            // This adds a 9-byte UInt64 form above the uint range, so 4294967296 needs UInt64 plus
            // eight bytes.
            if (val < 256UL)
            {
                Pack(ref buffer, (byte)val);
            }
            else if (val < 65536UL)
            {
                WriteByte(ref buffer, MessagePackCode.UInt16);
                Write(ref buffer, (ushort)val);
            }
            else if (val < 4294967296UL)
            {
                WriteByte(ref buffer, MessagePackCode.UInt32);
                Write(ref buffer, (uint)val);
            }
            else
            {
                WriteByte(ref buffer, MessagePackCode.UInt64);
                Write(ref buffer, val);
            }
        }

        private static unsafe void Swap(byte* x, int i, int j)
        {
            byte v = x[i];
            x[i] = x[j];
            x[j] = v;
        }

        public static unsafe void Pack(ref WriteBuffer buffer, float val)
        {
            WriteByte(ref buffer, MessagePackCode.Single);
            // The raw IEEE 754 bits are reinterpreted as a uint so that Write reverses them to
            // big-endian; no numeric conversion happens.
            Write(ref buffer, *(uint*)&val);
        }

        public static unsafe void Pack(ref WriteBuffer buffer, double val)
        {
            WriteByte(ref buffer, MessagePackCode.Double);
            Write(ref buffer, unchecked((ulong)*(long*)&val));
        }

        public static void Pack(ref WriteBuffer buffer, string val)
        {
            // The header holds the UTF-8 byte count, not the character count, so "é" counts as 2.
            // A null string reaches GetByteCount, which throws ArgumentNullException; the object
            // overload writes nil instead.
            var size = Encoding.UTF8.GetByteCount(val);
            // Under 32 bytes the length is folded into the fixstr marker. After that, Str8, Str16
            // and Str32 carry a 1-, 2- or 4-byte length.
            if (size < 32)
            {
                WriteByte(ref buffer, (byte)(MessagePackCode.MinFixStr + size));
            }
            else if (size < 256)
            {
                WriteByte(ref buffer, MessagePackCode.Str8);
                WriteByte(ref buffer, (byte)size);
            }
            else if (size < 65536)
            {
                WriteByte(ref buffer, MessagePackCode.Str16);
                Write(ref buffer, (ushort)size);
            }
            else
            {
                WriteByte(ref buffer, MessagePackCode.Str32);
                Write(ref buffer, (uint)size);
            }
            buffer.Write(val, Encoding.UTF8);
        }

        public static unsafe void Write(ref WriteBuffer buffer, ushort val)
        {
            // val is a by-value copy, so swapping its bytes in place leaves the caller's value
            // untouched. On a little-endian host it turns 0x1234 into 0x12 0x34 in the output.
            byte* v = (byte*)&val;
            Swap(v, 0, 1);
            buffer.Write(v, 2);
        }

        public static unsafe void Write(ref WriteBuffer buffer, uint val)
        {
            byte* v = (byte*)&val;
            Swap(v, 0, 3);
            Swap(v, 1, 2);
            buffer.Write(v, 4);
        }

        public static unsafe void Write(ref WriteBuffer buffer, ulong val)
        {
            byte* v = (byte*)&val;
            Swap(v, 0, 7);
            Swap(v, 1, 6);
            Swap(v, 2, 5);
            Swap(v, 3, 4);
            buffer.Write(v, 8);
        }
        #endregion
    }
}
