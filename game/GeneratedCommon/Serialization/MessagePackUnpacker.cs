/*
 * Decodes one MessagePack value from a ReadBuffer and moves the buffer past what was read. Unpack
 * returns a boxed value and recurses for array and map elements; arrays become object[] and maps
 * become a CompactDictionary keyed by string. UnpackNumber reads a single scalar as a Number and
 * rejects other markers.
 */
using GeneratedCommon.Collections;
using GeneratedCommon.Text;
using BrateVo.Bcl;
using System;
using System.Collections.Generic;
using System.Text;

namespace GeneratedCommon.Serialization
{
    public static class MessagePackUnpacker
    {
        public static object Unpack(ref ReadBuffer data)
        {
            // A negative result means no byte was available, and this is reported as
            // FormatException.
            int b = data.ReadByte();
            if (b < 0) throw new FormatException();

            // The range checks depend on the marker layout. Positive fixint, fixmap, fixarray and
            // fixstr occupy ascending ranges, so each test needs only an upper bound, and negative
            // fixints fill the top. For example, 0x93 lands in the fixarray range and b & 0xF
            // gives 3 elements.
            if (b <= MessagePackCode.MaxFixInt) return (long)b;
            if (b <= MessagePackCode.MaxFixMap) return UnpackMap(b & 0xF, ref data);
            if (b <= MessagePackCode.MaxFixArray) return UnpackArray(b & 0xF, ref data);
            if (b <= MessagePackCode.MaxFixStr) return UnpackString(b & 0x1F, ref data);
            if (b >= MessagePackCode.MinNegativeFixInt) return (long)(sbyte)b;
            switch (b)
            {
                case MessagePackCode.Nil: return null;
                case MessagePackCode.False: return false;
                case MessagePackCode.True: return true;
                // Fixints and the 8-bit forms are boxed as long; the wider forms box whatever the
                // ReadBuffer readers return.
                case MessagePackCode.UInt8: return (long)data.ReadByte();
                case MessagePackCode.UInt16: return data.ReadUInt16();
                case MessagePackCode.UInt32: return data.ReadUInt32();
                case MessagePackCode.UInt64: return data.ReadUInt64();
                case MessagePackCode.Int8: return (long)(sbyte)data.ReadByte();
                case MessagePackCode.Int16: return data.ReadInt16();
                case MessagePackCode.Int32: return data.ReadInt32();
                case MessagePackCode.Int64: return data.ReadInt64();
                case MessagePackCode.Single: return data.ReadSingle();
                case MessagePackCode.Double: return data.ReadDouble();
                case MessagePackCode.Str8: return UnpackString(data.ReadByte(), ref data);
                case MessagePackCode.Str16: return UnpackString(data.ReadUInt16(), ref data);
                // The 32-bit lengths are read as signed ints, so a length of 2^31 or more arrives
                // negative; arrays and maps reject that with FormatException.
                case MessagePackCode.Str32: return UnpackString(data.ReadInt32(), ref data);
                case MessagePackCode.Bin8: return UnpackBinary(data.ReadByte(), ref data);
                case MessagePackCode.Bin16: return UnpackBinary(data.ReadUInt16(), ref data);
                case MessagePackCode.Bin32: return UnpackBinary(data.ReadInt32(), ref data);
                case MessagePackCode.Array16: return UnpackArray(data.ReadUInt16(), ref data);
                case MessagePackCode.Array32: return UnpackArray(data.ReadInt32(), ref data);
                case MessagePackCode.Map16: return UnpackMap(data.ReadUInt16(), ref data);
                case MessagePackCode.Map32: return UnpackMap(data.ReadInt32(), ref data);
                default: break;
            }
            // Markers not handled above, such as the ext family, yield null, and nothing after the
            // marker byte is read.
            return null;
        }

        public static Number UnpackNumber(ref ReadBuffer data)
        {
            int b = data.ReadByte();
            if (b < 0) throw new FormatException();

            // The sbyte cast leaves 0..127 unchanged and maps 0xE0..0xFF to -32..-1.
            if (b <= MessagePackCode.MaxFixInt) return (Number)(long)(sbyte)b;
            if (b >= MessagePackCode.MinNegativeFixInt) return (Number)(long)(sbyte)b;
            // Nil gives the default Number and booleans are converted. Strings, binaries and
            // containers throw InvalidOperationException after their marker byte has already been
            // consumed.
            return (b) switch
            {
                MessagePackCode.Nil => default,
                MessagePackCode.False => (Number)false,
                MessagePackCode.True => (Number)true,
                MessagePackCode.UInt8 => (Number)data.ReadByte(),
                MessagePackCode.UInt16 => (Number)data.ReadUInt16(),
                MessagePackCode.UInt32 => (Number)data.ReadUInt32(),
                MessagePackCode.UInt64 => (Number)data.ReadUInt64(),
                MessagePackCode.Int8 => (Number)(long)(sbyte)data.ReadByte(),
                MessagePackCode.Int16 => (Number)data.ReadInt16(),
                MessagePackCode.Int32 => (Number)data.ReadInt32(),
                MessagePackCode.Int64 => (Number)data.ReadInt64(),
                MessagePackCode.Single => (Number)data.ReadSingle(),
                MessagePackCode.Double => (Number)data.ReadDouble(),
                _ => throw new InvalidOperationException(),
            };
        }

        private static string UnpackString(int len, ref ReadBuffer data)
            => data.ReadString(Encoding.UTF8, len);
        private static byte[] UnpackBinary(int len, ref ReadBuffer data)
            => data.ReadBytes(len);
        private static object[] UnpackArray(int len, ref ReadBuffer data)
        {
            if (len < 0) throw new FormatException();
            var list = new List<object>();
            for (int i = 0; i < len; i++) list.Add(Unpack(ref data));
            return list.ToArray();
        }
        private static CompactDictionary<string, object, StringEqualityComparer> UnpackMap(int len, ref ReadBuffer data)
        {
            if (len < 0) throw new FormatException();
            var keys = new List<string>();
            var values = new List<object>();
            // Both key and value are always read so the stream stays aligned. A pair whose key is
            // not a string is dropped, so the dictionary can hold fewer than len entries.
            for (int i = 0; i < len; i++)
            {
                var key = Unpack(ref data) as string;
                var val = Unpack(ref data);
                if (key != null)
                {
                    keys.Add(key);
                    values.Add(val);
                }
            }
            // Pairs are gathered first so the dictionary can be created with the exact number of
            // entries that were kept.
            var dict = new CompactDictionary<string, object, StringEqualityComparer>(keys.Count);
            for (int i = 0; i < keys.Count; i++)
            {
                dict.Add(keys[i], values[i]);
            }
            return dict;
        }
    }
}
