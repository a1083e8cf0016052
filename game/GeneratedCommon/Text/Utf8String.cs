using System;
using System.Globalization;
using System.Text;

namespace GeneratedCommon.Text
{
    /// <summary>
    /// A view of UTF-8 bytes inside an array, read without building a string first. The bytes are
    /// not copied, so the array must stay unchanged while the view is used.
    /// </summary>
    public readonly struct Utf8String
    {
        readonly ArraySegment<byte> _buffer;

        public Utf8String(ArraySegment<byte> buffer) => _buffer = buffer;
        public Utf8String(byte[] array, int offset, int count) : this(new ArraySegment<byte>(array, offset, count)) { }
        public Utf8String(byte[] array) : this(new ArraySegment<byte>(array)) { }

        public int Length => _buffer.Count;
        public byte this[int index] => _buffer.Array[_buffer.Offset + index];
        public ArraySegment<byte> Buffer => _buffer;

        static readonly byte[] TrueBytes = Encoding.ASCII.GetBytes("true");
        static readonly byte[] FalseBytes = Encoding.ASCII.GetBytes("false");
        static readonly byte[] NullBytes = Encoding.ASCII.GetBytes("null");

        public bool EqualsTrue() => _buffer.AsSpan().SequenceEqual(TrueBytes);
        public bool EqualsFalse() => _buffer.AsSpan().SequenceEqual(FalseBytes);
        public bool EqualsNull() => _buffer.AsSpan().SequenceEqual(NullBytes);

        /// <summary>
        /// The bytes as a decimal integer; FormatException when they are not one. A value above
        /// long.MaxValue comes back with the bits of the ulong, so a cast to ulong restores it.
        /// </summary>
        public long GetInt() => long.TryParse(_buffer.AsSpan(), NumberStyles.AllowLeadingSign, CultureInfo.InvariantCulture, out var v)
            ? v : unchecked((long)ulong.Parse(_buffer.AsSpan(), NumberStyles.None, CultureInfo.InvariantCulture));

        public double GetFloat() => double.Parse(_buffer.AsSpan(), NumberStyles.Float, CultureInfo.InvariantCulture);

        /// <summary>
        /// Reads "yyyy/MM/dd HH:mm:ss" as Japan time (+09:00), the form the JSON writer gives.
        /// </summary>
        public DateTimeOffset DateTimeParse() =>
            new DateTimeOffset(DateTime.ParseExact(ToString(), "yyyy/MM/dd HH:mm:ss", CultureInfo.InvariantCulture), TimeSpan.FromHours(9));

        public override string ToString() => _buffer.Array == null ? "" : Encoding.UTF8.GetString(_buffer.Array, _buffer.Offset, _buffer.Count);
    }
}
