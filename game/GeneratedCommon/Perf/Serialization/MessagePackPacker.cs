/*
 * Writes values into a WriteBuffer using MessagePack type codes. Pack(object) switches on the
 * runtime type and hands off to a typed overload, and lists and dictionaries recurse through it
 * for their items. The integer overloads route through each other so that each number takes the
 * smallest code that holds it. Multi-byte payloads are copied from memory, so they come out in the
 * machine's native byte order, the same order ReadBuffer reads. Strings are written as UTF-16 code
 * units behind a length header that counts bytes.
 */
using System.Collections;
using System.Runtime.CompilerServices;
using System.Runtime.InteropServices;
using GeneratedCommon.Collections;

namespace GeneratedCommon.Perf.Serialization
{
    public static class MessagePackPacker
    {
        public static void Pack(ref WriteBuffer buffer, object o)
        {
            // Cases are tried in order. Arrays, byte arrays included, match IList and are packed
            // element by element. Any type not listed, such as an enum or a char, is packed as the
            // string from its ToString.
            switch (o)
            {
                case null:
                    PackNull(ref buffer);
                    break;
                case int x:
                    Pack(ref buffer, x);
                    break;
                case byte x:
                    Pack(ref buffer, x);
                    break;
                case bool x:
                    Pack(ref buffer, x);
                    break;
                case string x:
                    Pack(ref buffer, x);
                    break;
                case long x:
                    Pack(ref buffer, x);
                    break;
                case double x:
                    Pack(ref buffer, x);
                    break;
                case float x:
                    Pack(ref buffer, x);
                    break;
                case IList x:
                    Pack(ref buffer, x);
                    break;
                case IDictionary x:
                    Pack(ref buffer, x);
                    break;
                case uint x:
                    Pack(ref buffer, x);
                    break;
                case ulong x:
                    Pack(ref buffer, x);
                    break;
                case short x:
                    Pack(ref buffer, x);
                    break;
                case ushort x:
                    Pack(ref buffer, x);
                    break;
                case sbyte x:
                    Pack(ref buffer, x);
                    break;
                default:
                    Pack(ref buffer, o.ToString());
                    break;
            }
        }

        private static void WriteByte(ref WriteBuffer buffer, byte b) => buffer.Write(b);

        public static void PackNull(ref WriteBuffer buffer) => WriteByte(ref buffer, 0xc0);

        private static void Pack(ref WriteBuffer buffer, IList list)
        {
            var len = list.Count;
            // array
            if (len < 16)
            {
                // Up to 15 items fit in the header byte itself; for example, 3 items give 0x93.
                // Longer lists use a code byte followed by a 2- or 4-byte count.
                WriteByte(ref buffer, (byte) ((byte) 0x90 + len));
            }
            else if (len < 65536)
            {
                WriteByte(ref buffer, 0xdc);
                MessagePackPacker.Write(ref buffer, (ushort) len);
            }
            else
            {
                WriteByte(ref buffer, 0xdd);
                MessagePackPacker.Write(ref buffer, (uint) len);
            }

            // Each element goes through Pack(object), so nested lists and maps are written
            // depth-first, right after their header.
            foreach (var e in list) Pack(ref buffer, e);
        }

        private static void Pack(ref WriteBuffer buffer, IDictionary dict)
        {
            var len = dict.Count;
            // map
            if (len < 16)
            {
                WriteByte(ref buffer, (byte) ((byte) 0x80 + len));
            }
            else if (len < 65536)
            {
                WriteByte(ref buffer, 0xde);
                MessagePackPacker.Write(ref buffer, (ushort) len);
            }
            else
            {
                WriteByte(ref buffer, 0xdf);
                MessagePackPacker.Write(ref buffer, (uint) len);
            }

            foreach (var key in dict.Keys)
            {
                // Each key is written just before its value, so a map header of n entries is
                // followed by 2n packed items.
                Pack(ref buffer, key);
                Pack(ref buffer, dict[key]);
            }
        }

        public static void Pack(ref WriteBuffer buffer, bool val) => WriteByte(ref buffer, val ? (byte) 0xc3 : (byte) 0xc2);

        public static unsafe void Pack(ref WriteBuffer buffer, sbyte val)
        {
            // Values from -32 to 127 fit in one byte; for example, -5 is written as 0xfb. Lower
            // values take the 0xd0 code plus the byte, so -100 gives 0xd0 0x9c.
            if (val >= -32) WriteByte(ref buffer, (byte) val);
            else
            {
                var d = stackalloc byte[2];
                d[0] = 0xd0;
                d[1] = (byte) val;
                buffer.Write(d, 2);
            }
        }

        public static unsafe void Pack(ref WriteBuffer buffer, byte val)
        {
            // Values 0 to 127 fit in one byte. Values 128 to 255 need the 0xcc code first, so 200
            // gives 0xcc 0xc8.
            if (val <= 127) WriteByte(ref buffer, val);
            else
            {
                var d = stackalloc byte[2];
                d[0] = 0xcc;
                d[1] = val;
                buffer.Write(d, 2);
            }
        }

        public static void Pack(ref WriteBuffer buffer, short val)
        {
            // Non-negative values take the unsigned path and small negatives take the sbyte path,
            // so only -32768 to -129 reach 0xd1 with two bytes.
            if (val >= 0) Pack(ref buffer, (ushort) val);
            else if (val >= -128) Pack(ref buffer, (sbyte) val);
            else
            {
                WriteByte(ref buffer, 0xd1);
                Write(ref buffer, (ushort) val);
            }
        }

        public static void Pack(ref WriteBuffer buffer, ushort val)
        {
            if (val < 256) Pack(ref buffer, (byte) val);
            else
            {
                WriteByte(ref buffer, 0xcd);
                Write(ref buffer, val);
            }
        }

        public static void Pack(ref WriteBuffer buffer, int val)
        {
            // Examples: 300 is non-negative, goes to Pack(uint), is above 255 and becomes 0xcd
            // plus two bytes. -5 goes to Pack(sbyte) and becomes one byte. -1000 takes 0xd1 plus
            // two bytes, and anything below -32768 takes 0xd2 plus four bytes.
            switch (val)
            {
                case var _ when val >= 0:
                    Pack(ref buffer, (uint) val);
                    break;
                case var _ when val >= -128:
                    Pack(ref buffer, (sbyte) val);
                    break;
                case var _ when val >= -32768:
                    WriteByte(ref buffer, 0xd1);
                    Write(ref buffer, (ushort) val);
                    break;
                default:
                    WriteByte(ref buffer, 0xd2);
                    Write(ref buffer, (uint) val);
                    break;
            }
        }

        public static void Pack(ref WriteBuffer buffer, uint val)
        {
            switch (val)
            {
                case var _ when val < 256:
                    Pack(ref buffer, (byte) val);
                    break;
                case var _ when val < 65536:
                    WriteByte(ref buffer, 0xcd);
                    Write(ref buffer, (ushort) val);
                    break;
                default:
                    WriteByte(ref buffer, 0xce);
                    Write(ref buffer, val);
                    break;
            }
        }

        public static void Pack(ref WriteBuffer buffer, long val)
        {
            // Same ladder as Pack(int) with one more tier: values below -2147483648 take 0xd3 plus
            // eight bytes.
            switch (val)
            {
                case var _ when val >= 0:
                    Pack(ref buffer, (ulong) val);
                    break;
                case var _ when val >= -128:
                    Pack(ref buffer, (sbyte) val);
                    break;
                case var _ when val >= -32768:
                    WriteByte(ref buffer, 0xd1);
                    Write(ref buffer, (ushort) val);
                    break;
                case var _ when val >= -2147483648:
                    WriteByte(ref buffer, 0xd2);
                    Write(ref buffer, (uint) val);
                    break;
                default:
                    WriteByte(ref buffer, 0xd3);
                    Write(ref buffer, (ulong) val);
                    break;
            }
        }

        public static void Pack(ref WriteBuffer buffer, ulong val)
        {
            // Each tier uses the smallest unsigned code. For example, 70000 is at least 65536 but
            // below 4294967296, so it becomes 0xce plus four bytes.
            switch (val)
            {
                case var _ when val < 256:
                    Pack(ref buffer, (byte) val);
                    break;
                case var _ when val < 65536:
                    WriteByte(ref buffer, 0xcd);
                    Write(ref buffer, (ushort) val);
                    break;
                case var _ when val < 4294967296:
                    WriteByte(ref buffer, 0xce);
                    Write(ref buffer, (uint) val);
                    break;
                default:
                    WriteByte(ref buffer, 0xcf);
                    Write(ref buffer, val);
                    break;
            }
        }

        public static unsafe void Pack(ref WriteBuffer buffer, float val)
        {
            WriteByte(ref buffer, 0xca);
            // The pointer cast reinterprets the float's bits as a uint without any numeric
            // conversion, so the four bytes written are its raw IEEE 754 pattern.
            Write(ref buffer, *(uint*) &val);
        }

        public static unsafe void Pack(ref WriteBuffer buffer, double val)
        {
            WriteByte(ref buffer, 0xcb);
            Write(ref buffer, (ulong) *(long*) &val);
        }

        public static void Pack(ref WriteBuffer buffer, string val)
        {
            // The header counts bytes, two per char, because WriteBuffer.Write(string) emits each
            // UTF-16 code unit as two bytes; a 3-char string gets header 0xa6 and six bytes. A
            // null here would throw on Length, so nulls must go through Pack(object) or PackNull.
            WriteStringLength(ref buffer, val.Length * 2);
            buffer.Write(val);
        }

        private static void WriteStringLength(ref WriteBuffer buffer, int len)
        {
            // Because len counts bytes, the one-byte form covers only strings of up to 15 chars.
            // For example, 20 chars give 40 bytes, written as 0xd9 and then 40.
            if (len < 32)
            {
                WriteByte(ref buffer, (byte) (0xa0 + len));
            }
            else if (len < 256)
            {
                WriteByte(ref buffer, 0xd9);
                WriteByte(ref buffer, (byte) len);
            }
            else if (len < 65536)
            {
                WriteByte(ref buffer, 0xda);
                Write(ref buffer, (ushort) len);
            }
            else
            {
                WriteByte(ref buffer, 0xdb);
                Write(ref buffer, (uint) len);
            }
        }

        public static unsafe void Write(ref WriteBuffer buffer, ushort val)
        {
            var d = (byte*) &val;
            buffer.Write(d, 2);
        }

        public static unsafe void Write(ref WriteBuffer buffer, uint val)
        {
            var d = (byte*) &val;
            buffer.Write(d, 4);
        }

        public static unsafe void Write(ref WriteBuffer buffer, ulong val)
        {
            var d = (byte*) &val;
            buffer.Write(d, 8);
        }
    }
}
