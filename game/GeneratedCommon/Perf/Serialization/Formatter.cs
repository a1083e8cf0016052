/*
 * Packs values into a pooled write buffer in MessagePack form by handing each one to
 * MessagePackPacker. Each Write overload appends one item. Nullable and string overloads write a
 * single null marker when there is no value, and otherwise reuse the plain overload so both forms
 * share one encoding. TimeSpan and DateTimeOffset are reduced to integers before packing.
 * GetMemory exposes the result once writing is done. The code in this document passes the struct
 * by ref, so appends made by a callee stay in the caller's copy.
 */
#nullable enable
using System;
using System.Runtime.CompilerServices;
using GeneratedCommon.Collections;

namespace GeneratedCommon.Perf.Serialization
{
    public struct Formatter
    {
        /// <summary>
        /// The formatter's only state. Every Write passes it by ref, so the packer appends to this
        /// field in place.
        /// </summary>
        WriteBuffer _buffer;

        /// <summary>
        /// Creates the buffer with the given initial capacity.
        /// </summary>
        public Formatter(int capacity)
            => _buffer = new WriteBuffer(capacity);

        public void WriteNull()
            => MessagePackPacker.PackNull(ref _buffer);

        public void Write(Boolean x)
            => MessagePackPacker.Pack(ref _buffer, x);

        public void Write(Byte x)
            => MessagePackPacker.Pack(ref _buffer, x);

        public void Write(SByte x)
            => MessagePackPacker.Pack(ref _buffer, x);

        public void Write(UInt16 x)
            => MessagePackPacker.Pack(ref _buffer, x);

        public void Write(Int16 x)
            => MessagePackPacker.Pack(ref _buffer, x);

        public void Write(UInt32 x)
            => MessagePackPacker.Pack(ref _buffer, x);

        public void Write(Int32 x)
            => MessagePackPacker.Pack(ref _buffer, x);

        public void Write(UInt64 x)
            => MessagePackPacker.Pack(ref _buffer, x);

        public void Write(Int64 x)
            => MessagePackPacker.Pack(ref _buffer, x);

        public void Write(Single x)
            => MessagePackPacker.Pack(ref _buffer, x);

        public void Write(Double x)
            => MessagePackPacker.Pack(ref _buffer, x);

        /// <summary>
        /// Only the tick count goes out, as an Int64, so a reader must read an Int64 and rebuild
        /// the TimeSpan from it.
        /// </summary>
        public void Write(TimeSpan x)
            => MessagePackPacker.Pack(ref _buffer, x.Ticks);

        /// <summary>
        /// Writes two consecutive items, first the UTC-relative ticks and then the offset in
        /// minutes, and a reader must take them in that order.
        /// </summary>
        public void Write(DateTimeOffset x)
        {
            MessagePackPacker.Pack(ref _buffer, x.Ticks);
            // DateTimeOffset offsets are whole minutes, so the Int16 cast is exact: +05:30 becomes
            // 330 and -08:00 becomes -480.
            MessagePackPacker.Pack(ref _buffer, (Int16)x.Offset.TotalMinutes);
        }

        /// <summary>
        /// Writes the null marker for an empty value, or delegates to the Boolean overload. Every
        /// nullable overload below follows the same pattern.
        /// </summary>
        public void Write(Boolean? x)
        {
            if (!x.HasValue)
                WriteNull();
            else
                Write(x.GetValueOrDefault());
        }

        public void Write(Byte? x)
        {
            if (!x.HasValue)
                WriteNull();
            else
                Write(x.GetValueOrDefault());
        }

        public void Write(SByte? x)
        {
            if (!x.HasValue)
                WriteNull();
            else
                Write(x.GetValueOrDefault());
        }

        public void Write(UInt16? x)
        {
            if (!x.HasValue)
                WriteNull();
            else
                Write(x.GetValueOrDefault());
        }

        public void Write(Int16? x)
        {
            if (!x.HasValue)
                WriteNull();
            else
                Write(x.GetValueOrDefault());
        }

        public void Write(UInt32? x)
        {
            if (!x.HasValue)
                WriteNull();
            else
                Write(x.GetValueOrDefault());
        }

        public void Write(Int32? x)
        {
            if (!x.HasValue)
                WriteNull();
            else
                Write(x.GetValueOrDefault());
        }

        public void Write(UInt64? x)
        {
            if (!x.HasValue)
                WriteNull();
            else
                Write(x.GetValueOrDefault());
        }

        public void Write(Int64? x)
        {
            if (!x.HasValue)
                WriteNull();
            else
                Write(x.GetValueOrDefault());
        }

        public void Write(Single? x)
        {
            if (!x.HasValue)
                WriteNull();
            else
                Write(x.GetValueOrDefault());
        }

        public void Write(Double? x)
        {
            if (!x.HasValue)
                WriteNull();
            else
                Write(x.GetValueOrDefault());
        }

        public void Write(TimeSpan? x)
        {
            if (!x.HasValue)
                WriteNull();
            else
                Write(x.GetValueOrDefault());
        }

        /// <summary>
        /// A null value takes one item, but a present value takes two (ticks and minutes), so a
        /// reader must test for null before expecting the pair.
        /// </summary>
        public void Write(DateTimeOffset? x)
        {
            if (!x.HasValue)
                WriteNull();
            else
                Write(x.GetValueOrDefault());
        }

        /// <summary>
        /// A null reference becomes the MessagePack null marker, so it stays distinguishable from
        /// an empty string.
        /// </summary>
        public void Write(String x)
        {
            if (x == null)
                WriteNull();
            else
                MessagePackPacker.Pack(ref _buffer, x);
        }

        /// <summary>
        /// Returns whatever the buffer has accumulated, as given by the buffer's own GetMemory.
        /// </summary>
        public PoolMemory GetMemory()
            => _buffer.GetMemory();
    }
}
