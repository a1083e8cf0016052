/*
 * ReadBuffer walks a read-only byte span from the front. Each read re-slices the span past the
 * bytes it took, so the only state is the unread remainder. Multi-byte numbers are read with
 * MemoryMarshal in the machine's native byte order, which matches what WriteBuffer writes.
 */
using System;
using System.Runtime;
using System.Runtime.CompilerServices;
using System.Runtime.InteropServices;
using GeneratedCommon.Collections;
using GeneratedCommon.Perf.Serialization;

namespace GeneratedCommon.Perf.Serialization
{
    public ref struct ReadBuffer
    {
        private ReadOnlySpan<byte> Array;

        public bool IsEmpty => Array.Length == 0;

        public ReadBuffer(ReadOnlySpan<byte> a) => Array = a;

        public ReadBuffer(byte[] array, int offset, int last)
            => Array = new Span<byte>(array, offset, last - offset);

        private static T ThrowFormatException<T>() => throw new FormatException();

        public byte PeekByte()
        {
            if (IsEmpty) return ThrowFormatException<byte>();
            return Array[0];
        }

        public byte ReadByte()
        {
            if (IsEmpty) return ThrowFormatException<byte>();
            var r = Array[0];
            Array = Array.Slice(1);
            return r;
        }

        public unsafe string ReadString(int length)
        {
            if (length == 0) return "";
            // length counts bytes of UTF-16 text, so it must be even. For example, 6 bytes become
            // a 3-char string, copied straight into the new string's memory.
            if (length < 0 || (length & 1) != 0 || length > Array.Length)
                return ThrowFormatException<string>();
            var str = new string('\0', (length / 2));
            fixed (char* p = str)
            {
                var dest = new Span<byte>(p, length);
                Array.Slice(0, length).CopyTo(dest);
                Array = Array.Slice(length);
            }

            return str;
        }

        public byte[] ReadBytes(int length)
        {
            var span = new byte[length];
            // There is no explicit bounds check here: a length larger than what remains makes
            // Slice throw ArgumentOutOfRangeException.
            Array.Slice(0, length).CopyTo(span);
            Array = Array.Slice(length);
            return span;
        }

        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        private unsafe T Read<T>() where T : unmanaged
        {
            // MemoryMarshal.Read throws ArgumentOutOfRangeException when fewer than sizeof(T)
            // bytes remain, so the slice never moves past the end.
            var v = MemoryMarshal.Read<T>(Array);
            Array = Array.Slice(sizeof(T));
            return v;
        }

        public ushort ReadUInt16() => Read<ushort>();

        public uint ReadUInt32() => Read<uint>();

        public ulong ReadUInt64() => Read<ulong>();

        public short ReadInt16() => Read<short>();

        public int ReadInt32() => Read<int>();

        public long ReadInt64() => Read<long>();

        public float ReadSingle()
        {
            var v = Read<uint>();
            // Reinterprets the raw bits instead of converting the number, mirroring how
            // MessagePackPacker writes floats.
            return Unsafe.As<uint, float>(ref v);
        }

        public double ReadDouble()
        {
            var v = Read<ulong>();
            return Unsafe.As<ulong, double>(ref v);
        }
    }
}
