using System;
using System.Collections.Generic;
using GeneratedCommon.Reflection;

namespace GeneratedCommon.Serialization.Binary
{
    /// <summary>
    /// Reads what MessagePackSerializer writes, walking the same type descriptions in the same
    /// order: a child type's discriminator, then the bitmap of non-null fields, then those fields.
    /// </summary>
    internal class MessagePackDeserializer : IDeserializer
    {
        private ReadBuffer _buffer;

        public MessagePackDeserializer(ArraySegment<byte> data)
        {
            _buffer = new ReadBuffer(data);
        }

        public void Dispose()
        {
        }

        /// <summary>
        /// Looks at the next byte through a copy of the buffer, which leaves the position as it is.
        /// </summary>
        private bool PeekNil()
        {
            var copy = _buffer;
            return copy.ReadByte() == BrateVo.Bcl.MessagePackCode.Nil;
        }

        private Number ReadNumber() => MessagePackUnpacker.UnpackNumber(ref _buffer);

        public object Deserialize(Type t)
        {
            if (t == typeof(string)) return MessagePackUnpacker.Unpack(ref _buffer);
            if (t.IsPrimitive || t == typeof(TimeSpan) || t == typeof(DateTime) || t == typeof(DateTimeOffset))
            {
                var n = ReadNumber();
                return n.IsNull ? null : FromNumber(n, t);
            }
            if (t.IsNullable())
                return PeekNil() ? MessagePackUnpacker.Unpack(ref _buffer) : Deserialize(t.GetGenericArguments()[0]);

            var ti = TypeRepository.Get(t);
            // An empty type was written as nothing at all.
            if (ti.IsEmptyType()) return null;
            if (PeekNil()) return MessagePackUnpacker.Unpack(ref _buffer);

            if (ti.IsEnum()) return Enum.ToObject(t, (long)ReadNumber());

            if (ti.IsArray())
            {
                var count = (int)ReadNumber();
                if (count < 0) throw new FormatException();
                // Read before the array is made, so a length the data cannot hold allocates nothing.
                var items = new List<object>();
                var elementType = ((ArrayTypeInfo)ti).ElementType.Type;
                for (int i = 0; i < count; i++) items.Add(Deserialize(elementType));
                var array = ti.GetArray(count);
                for (int i = 0; i < count; i++) array.SetValue(items[i], i);
                return array;
            }

            if (ti.IsAlias())
                return ((AliasTypeInfo)ti).GetAlias(Deserialize(t.GetAliasOrigin()));

            // A base picks its child by the discriminator; a child reads past its own.
            if (ti.IsBase) ti = ti.GetType((int)ReadNumber());
            else if (ti.IsChild) ReadNumber();

            var flag = (ulong)ReadNumber();
            var obj = ti.GetInstance();
            var accessor = ti.GetAccessor(obj);
            var bit = 1UL;
            foreach (var item in ((ComplexTypeInfo)ti).Fields)
            {
                if ((flag & bit) != 0)
                {
                    var value = Deserialize(item.Type.Type);
                    if (item.IsNumber && accessor is IRecordNumberAccessor number)
                        number.SetNumber(item.Index, ToNumber(value));
                    else
                        accessor.Set(item.Index, value);
                }
                bit <<= 1;
            }
            return obj;
        }

        private static object FromNumber(Number n, Type t)
        {
            if (t == typeof(int)) return (int)n;
            if (t == typeof(long)) return (long)n;
            if (t == typeof(double)) return (double)n;
            if (t == typeof(bool)) return (bool)n;
            if (t == typeof(byte)) return (byte)n;
            if (t == typeof(float)) return (float)n;
            if (t == typeof(uint)) return (uint)n;
            if (t == typeof(ulong)) return (ulong)n;
            if (t == typeof(short)) return (short)n;
            if (t == typeof(ushort)) return (ushort)n;
            if (t == typeof(sbyte)) return (sbyte)n;
            if (t == typeof(TimeSpan)) return TimeSpan.FromTicks((long)n);
            // Dates were written as milliseconds since the base, 1900-01-01.
            if (t == typeof(DateTime)) return MessagePackSerializerFactory._baseLocalTime.AddMilliseconds((long)n);
            if (t == typeof(DateTimeOffset)) return MessagePackSerializerFactory._baseLocalTimeOffset.AddMilliseconds((long)n);
            throw new NotSupportedException("type " + t.FullName + " is not a number");
        }

        /// <summary>
        /// The value a number field accessor takes; enums go as their 64-bit value.
        /// </summary>
        private static Number ToNumber(object value)
        {
            switch (value)
            {
                case null: return default;
                case int v: return v;
                case long v: return v;
                case double v: return v;
                case bool v: return v;
                case byte v: return v;
                case float v: return v;
                case uint v: return v;
                case ulong v: return v;
                case short v: return v;
                case ushort v: return v;
                case sbyte v: return v;
                case TimeSpan v: return v;
                case DateTime v: return v;
                case DateTimeOffset v: return v;
                case Enum v: return Convert.ToInt64(v);
                case ITypeAlias v: return ToNumber(v.Value);
            }
            throw new NotSupportedException("value of " + value.GetType().FullName + " is not a number");
        }
    }
}
