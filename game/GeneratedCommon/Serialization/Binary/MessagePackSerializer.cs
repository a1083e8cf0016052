/*
 * Writes values into a WriteBuffer as MessagePack through MessagePackPacker. Serialize handles
 * null, the built-in numeric types, bool, string and time values directly. Anything else is looked
 * up in TypeRepository and written as an enum integer, a count-prefixed array, the wrapped value
 * of an alias, or a record. A record is written as an optional discriminator, then a ulong bitmask
 * of its non-null fields, then only those fields in Fields order. A reader therefore needs the
 * same field list to map values back. Full returns the bytes written so far.
 */
using System;
using System.Collections;
using GeneratedCommon.Reflection;

namespace GeneratedCommon.Serialization.Binary
{
    internal class MessagePackSerializer : ISerializer
    {
        private WriteBuffer _buffer;

        public MessagePackSerializer()
        {
            _buffer = new WriteBuffer(512);
        }

        /// <summary>
        /// Nested Serialize calls all append to this one buffer, so Full covers the whole value
        /// written.
        /// </summary>
        public ArraySegment<byte> Full => _buffer.Full;

        private void Pack(long val) => MessagePackPacker.Pack(ref _buffer, val);

        public void Dispose()
        {
        }

        /// <summary>
        /// Writes a Number by its type tag, and a tag with no case writes nothing. TimeSpan is
        /// written from the Long value. The date kinds are converted back to DateTime or
        /// DateTimeOffset and written as milliseconds.
        /// </summary>
        public void SerializeNumber(Number value)
        {
            switch (value.Type)
            {
                case NumberType._null:
                    MessagePackPacker.PackNull(ref _buffer);
                    break;

                case NumberType._int:
                    MessagePackPacker.Pack(ref _buffer, value.Int);
                    break;

                case NumberType._double:
                    MessagePackPacker.Pack(ref _buffer, value.Double);
                    break;

                case NumberType._long:
                    MessagePackPacker.Pack(ref _buffer, value.Long);
                    break;

                case NumberType._byte:
                    MessagePackPacker.Pack(ref _buffer, value.Byte);
                    break;

                case NumberType._bool:
                    MessagePackPacker.Pack(ref _buffer, value.Bool);
                    break;

                case NumberType._TimeSpan:
                    MessagePackPacker.Pack(ref _buffer, value.Long);
                    break;

                case NumberType._DateTime:
                    PackDateTime((DateTime)value);
                    break;

                case NumberType._DateTimeOffset:
                    PackDateTime((DateTimeOffset)value);
                    break;

                case NumberType._float:
                    MessagePackPacker.Pack(ref _buffer, value.Float);
                    break;

                case NumberType._uint:
                    MessagePackPacker.Pack(ref _buffer, value.Uint);
                    break;

                case NumberType._ulong:
                    MessagePackPacker.Pack(ref _buffer, value.Ulong);
                    break;

                case NumberType._short:
                    MessagePackPacker.Pack(ref _buffer, value.Short);
                    break;

                case NumberType._ushort:
                    MessagePackPacker.Pack(ref _buffer, value.Ushort);
                    break;

                case NumberType._sbyte:
                    MessagePackPacker.Pack(ref _buffer, value.Sbyte);
                    break;
            }
        }

        public void Serialize(object value)
        {
            switch (value)
            {
                case null:
                    MessagePackPacker.PackNull(ref _buffer);
                    return;

                case int v:
                    MessagePackPacker.Pack(ref _buffer, v);
                    return;

                case double v:
                    MessagePackPacker.Pack(ref _buffer, v);
                    return;

                case long v:
                    MessagePackPacker.Pack(ref _buffer, v);
                    return;

                case byte v:
                    MessagePackPacker.Pack(ref _buffer, v);
                    return;

                case bool v:
                    MessagePackPacker.Pack(ref _buffer, v);
                    return;

                case string v:
                    MessagePackPacker.Pack(ref _buffer, v);
                    return;

                // TimeSpan goes out as its tick count.
                case TimeSpan v:
                    MessagePackPacker.Pack(ref _buffer, v.Ticks);
                    return;

                case DateTime v:
                    PackDateTime(v);
                    return;

                case DateTimeOffset v:
                    PackDateTime(v);
                    return;

                case float v:
                    MessagePackPacker.Pack(ref _buffer, v);
                    return;

                case uint v:
                    MessagePackPacker.Pack(ref _buffer, v);
                    return;

                case ulong v:
                    MessagePackPacker.Pack(ref _buffer, v);
                    return;

                case short v:
                    MessagePackPacker.Pack(ref _buffer, v);
                    return;

                case ushort v:
                    MessagePackPacker.Pack(ref _buffer, v);
                    return;

                case sbyte v:
                    MessagePackPacker.Pack(ref _buffer, v);
                    return;
            }

            // Boxing a Nullable<T> gives the inner value or null, so nullable infos never reach
            // this point.
            var t = value.GetType();
            var ti = TypeRepository.Get(t);
            // An empty type writes no bytes, not even nil.
            if (ti.IsEmptyType())
                return;

            if (ti.IsEnum())
            {
                // Enums go out as their integer value, widened to long.
                Pack(Convert.ToInt64(value));
                return;
            }

            // Items are written by their own runtime types, not the array's element info, and a
            // null item becomes nil.
            if (ti.IsArray())
            {
                var v = (IList)value;
                Pack(v.Count);
                foreach (var item in v)
                {
                    Serialize(item);
                }
                return;
            }

            // The wrapper adds nothing to the output; only the wrapped value is written.
            if (value is ITypeAlias alias)
            {
                var v = alias.Value;
                Serialize(v);
                return;
            }

            // A child record is prefixed with its discriminator, so a reader can pick the concrete
            // type before reading the fields.
            if (ti.IsChild)
            {
                Pack(ti.Discriminator.Value);
            }

            var accessor = ti.GetAccessor(value);
            var cti = (ComplexTypeInfo)ti;
            // Bit i marks field i, in Fields order, as non-null. Example: fields A=5, B=null and
            // C="x" give flag 0b101 = 5, followed by 5 and "x". After 64 shifts the bit is zero,
            // so only the first 64 fields can be flagged.
            var flag = 0UL;
            {
                ulong bit = 1UL;
                foreach (var item in cti.Fields)
                {
                    var val = accessor.Get(item.Index);
                    if (val != null) flag |= bit;
                    bit <<= 1;
                }
            }
            MessagePackPacker.Pack(ref _buffer, flag);

            foreach (var item in cti.Fields)
            {
                // This path must agree with the bitmask: Get must return null exactly when
                // GetNumber reports IsNull, or the values written won't match the flags.
                if (item.IsNumber && accessor is IRecordNumberAccessor number)
                {
                    var num = number.GetNumber(item.Index);
                    if (!num.IsNull)
                        SerializeNumber(num);
                    continue;
                }

                {
                    var val = accessor.Get(item.Index);
                    // Null fields are skipped because the bitmask already records them.
                    if (val != null) Serialize(val);
                }
            }
        }

        private void PackDateTime(DateTime d)
        {
            // Milliseconds since the factory's local-time base, truncated toward zero and clamped
            // to 0 for earlier times; for example, 1500.7 ms after the base writes 1500. DateTime
            // comparison and subtraction ignore Kind, so a UTC value is measured against the local
            // base as it stands.
            var ts = d < MessagePackSerializerFactory._baseLocalTime ? TimeSpan.Zero : d - MessagePackSerializerFactory._baseLocalTime;
            MessagePackPacker.Pack(ref _buffer, (long)ts.TotalMilliseconds);
        }

        private void PackDateTime(DateTimeOffset d)
        {
            // Offsets are measured against the UTC base in the same way. DateTimeOffset comparison
            // uses the instant, so the offset carried by d does not change the result.
            var ts = d < MessagePackSerializerFactory._baseTime ? TimeSpan.Zero : d - MessagePackSerializerFactory._baseTime;
            MessagePackPacker.Pack(ref _buffer, (long)ts.TotalMilliseconds);
        }
    }
}
