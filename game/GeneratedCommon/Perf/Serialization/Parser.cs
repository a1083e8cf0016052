/*
 * Parser is a forward-only reader of MessagePack-coded fields. Each Read consumes one value from
 * its ReadBuffer through MessagePackUnpacker, and Number.TryGet reports whether that value fits
 * the requested type. Fields must be read in the order they were written, and a value is consumed
 * even when its conversion fails. As a ref struct holding the ReadBuffer by value, it advances
 * only its own copy, never the buffer passed to the constructor.
 */
using System;
using GeneratedCommon.Serialization;

namespace GeneratedCommon.Perf.Serialization
{
    public ref struct Parser
    {
        private ReadBuffer _buffer;

        public Parser(ReadOnlySpan<byte> buffer)
        {
            _buffer = new ReadBuffer(buffer);
        }

        public Parser(ReadBuffer buffer) => _buffer = buffer;

        public Number ReadNumber() => MessagePackUnpacker.UnpackNumber(ref _buffer);

        public bool Read(out bool x) => ReadNumber().TryGet(out x);

        public bool Read(out byte x) => ReadNumber().TryGet(out x);

        public bool Read(out sbyte x) => ReadNumber().TryGet(out x);

        public bool Read(out ushort x) => ReadNumber().TryGet(out x);

        public bool Read(out short x) => ReadNumber().TryGet(out x);

        public bool Read(out uint x) => ReadNumber().TryGet(out x);

        public bool Read(out int x) => ReadNumber().TryGet(out x);

        public bool Read(out ulong x) => ReadNumber().TryGet(out x);

        public bool Read(out long x) => ReadNumber().TryGet(out x);

        public bool Read(out float x) => ReadNumber().TryGet(out x);

        public bool Read(out double x) => ReadNumber().TryGet(out x);

        public bool Read(out TimeSpan x)
        {
            // A TimeSpan is stored as a single number, its tick count.
            if (ReadNumber().TryGet(out long ticks))
            {
                x = TimeSpan.FromTicks(ticks);
                return true;
            }
            else
            {
                x = default;
                return false;
            }
        }


        public bool Read(out DateTimeOffset x)
        {
            short minutes = 0;
            // A DateTimeOffset takes two consecutive values: ticks, then the offset in minutes. If
            // reading the ticks fails, && skips the minutes read and leaves that value in the
            // buffer.
            var nValid = Read(out long ticks) && Read(out minutes);
            if (nValid)
            {
                x = new DateTimeOffset(ticks, TimeSpan.FromMinutes(minutes));
                return true;
            }
            else
            {
                x = default;
                return false;
            }
        }

        public bool Read(out bool? x) => ReadNumber().TryGet(out x);

        public bool Read(out byte? x) => ReadNumber().TryGet(out x);

        public bool Read(out sbyte? x) => ReadNumber().TryGet(out x);

        public bool Read(out ushort? x) => ReadNumber().TryGet(out x);

        public bool Read(out short? x) => ReadNumber().TryGet(out x);

        public bool Read(out uint? x) => ReadNumber().TryGet(out x);

        public bool Read(out int? x) => ReadNumber().TryGet(out x);

        public bool Read(out ulong? x) => ReadNumber().TryGet(out x);

        public bool Read(out long? x) => ReadNumber().TryGet(out x);

        public bool Read(out float? x) => ReadNumber().TryGet(out x);

        public bool Read(out double? x) => ReadNumber().TryGet(out x);

        public bool Read(out TimeSpan? x)
        {
            if (Read(out TimeSpan t))
            {
                x = t;
                return true;
            }
            else
            {
                x = default;
                return false;
            }
        }

        public bool Read(out DateTimeOffset? x)
        {
            if (Read(out DateTimeOffset t))
            {
                x = t;
                return true;
            }
            else
            {
                x = default;
                return false;
            }
        }


        public bool Read(out string x)
        {
            // Nil gives null and still returns true; any other non-string value makes the cast
            // throw InvalidCastException.
            x = (string) MessagePackUnpacker.Unpack(ref _buffer);
            return true;
        }

        public bool ReadNull()
        {
            var unpacked = MessagePackUnpacker.Unpack(ref _buffer);
            // Consumes one whole value of any type and throws InvalidOperationException unless
            // that value was nil.
            if (unpacked != null) throw new InvalidOperationException();
            return true;
        }

        public bool PeekNull() => MessagePackUnpacker.PeekNull(ref _buffer);

        public byte PeekByte() => MessagePackUnpacker.PeekByte(ref _buffer);

        /// <summary>
        /// Consumes a whole numeric value, header and payload, not just one byte, and discards
        /// whether it fit in an int; a non-numeric code throws from UnpackNumber.
        /// </summary>
        public void SkipByte() => Read(out int _);
    }
}
