/*
 * Turns values into UTF-8 JSON bytes that accumulate in one WriteBuffer, exposed through Full.
 * Serialize writes primitives, strings and date types directly. It looks every other object up in
 * TypeRepository and writes it as an integer (enums), an array, an unwrapped alias or an object
 * whose fields recurse back into Serialize, with numeric fields routed through SerializeNumber.
 * Integers and floats are formatted into stack buffers before being copied out, and strings are
 * escaped chunk by chunk. The buffer is never reset here, so each call appends to the output of
 * earlier calls.
 */
using GeneratedCommon.Collections;
using GeneratedCommon.Reflection;
using GeneratedCommon.Text.DoubleConversion;
using System;
using System.Collections;
using System.Linq;
using System.Text;

namespace GeneratedCommon.Serialization.Json
{
    class JsonSerializer : ISerializer
    {
        /// <summary>
        /// Holds every byte written for this serializer's lifetime; Full returns what has been
        /// written so far.
        /// </summary>
        WriteBuffer _buffer;

        const byte DoubleQuote = (byte)'"';

        static readonly byte[] nullBytes = new byte[] { (byte)'n', (byte)'u', (byte)'l', (byte)'l' };
        static readonly byte[] trueBytes = new byte[] { (byte)'t', (byte)'r', (byte)'u', (byte)'e' };
        static readonly byte[] falseBytes = new byte[] { (byte)'f', (byte)'a', (byte)'l', (byte)'s', (byte)'e' };
        /// <summary>
        /// The bytes of "discriminator": including both quotes and the colon, written first in
        /// objects of child types.
        /// </summary>
        static readonly byte[] quotedDiscriminatorBytes = new byte[]
        {
            (byte)'"', (byte)'d', (byte)'i', (byte)'s', (byte)'c',
            (byte)'r', (byte)'i', (byte)'m', (byte)'i',
            (byte)'n', (byte)'a', (byte)'t', (byte)'o',
            (byte)'r', (byte)'"', (byte)':'
        };

        public JsonSerializer()
        {
            _buffer = new WriteBuffer(512);
        }

        public void Dispose()
        {
        }

        public ArraySegment<byte> Full => _buffer.Full;

        /// <summary>
        /// The six bytes that get a backslash escape: double quote, backslash, slash, carriage
        /// return, line feed and tab. Each is ASCII, and every byte of a multi-byte UTF-8 sequence
        /// is 0x80 or above, so checking encoded bytes one at a time never matches part of a wider
        /// character.
        /// </summary>
        static readonly CompactSet<byte, ByteComparer> ESCAPE_NEEDED = new CompactSet<byte, ByteComparer>("\"\\/\r\n\t".Select(c => (byte)c));

        /// <summary>
        /// Writes one Number according to its Type tag. Every integer kind up to long goes through
        /// the signed Long view, while ulong uses Ulong so values above long.MaxValue keep their
        /// digits. A Type with no case writes nothing.
        /// </summary>
        public void SerializeNumber(Number value)
        {
            switch (value.Type)
            {
                case NumberType._null:
                    {
                        _buffer.Write(nullBytes);
                        return;
                    }
                case NumberType._byte:
                case NumberType._sbyte:
                case NumberType._short:
                case NumberType._ushort:
                case NumberType._int:
                case NumberType._uint:
                case NumberType._long:
                    WriteInt(value.Long);
                    break;
                case NumberType._ulong:
                    WriteInt(value.Ulong);
                    break;
                case NumberType._double:
                    WriteFloat((double)value);
                    break;
                case NumberType._float:
                    WriteFloat((float)value);
                    break;
                case NumberType._bool:
                    _buffer.Write(((bool)value) ? trueBytes : falseBytes);
                    break;
                // Written unquoted as the Number's Long value.
                case NumberType._TimeSpan:
                    WriteInt(value.Long);
                    break;
                case NumberType._DateTime:
                    _buffer.Write(DoubleQuote);
                    Write((DateTime)value);
                    _buffer.Write(DoubleQuote);
                    break;
                case NumberType._DateTimeOffset:
                    _buffer.Write(DoubleQuote);
                    Write((DateTimeOffset)value);
                    _buffer.Write(DoubleQuote);
                    break;
            }
        }

        /// <summary>
        /// Writes any value as JSON. Type patterns are tried first; null reaches only the null case
        /// because type patterns never match null. Only values that match no case go on to the
        /// type-repository path below.
        /// </summary>
        public void Serialize(object value)
        {
            switch (value)
            {
                case int value_int:
                    WriteInt(value_int);
                    return;
                case double value_double:
                    WriteFloat(value_double);
                    return;
                case long value_long:
                    WriteInt(value_long);
                    return;
                case byte value_byte:
                    WriteInt(value_byte);
                    return;
                case bool value_bool:
                    _buffer.Write(value_bool ? trueBytes : falseBytes);
                    return;
                case string value_string:
                    _buffer.Write(DoubleQuote);
                    WriteEscapedString(value_string);
                    _buffer.Write(DoubleQuote);
                    return;
                case TimeSpan timeSpan:
                    WriteInt(timeSpan.Ticks);
                    return;
                case DateTime dateTime:
                    _buffer.Write(DoubleQuote);
                    Write(dateTime);
                    _buffer.Write(DoubleQuote);
                    return;
                case DateTimeOffset dateTimeOffset:
                    _buffer.Write(DoubleQuote);
                    Write(dateTimeOffset);
                    _buffer.Write(DoubleQuote);
                    return;
                case float value_float:
                    WriteFloat(value_float);
                    return;
                case uint value_uint:
                    WriteInt(value_uint);
                    return;
                case ulong value_ulong:
                    WriteInt(value_ulong);
                    return;
                case short value_short:
                    WriteInt(value_short);
                    return;
                case ushort value_ushort:
                    WriteInt(value_ushort);
                    return;
                case sbyte value_sbyte:
                    WriteInt(value_sbyte);
                    return;
                case null:
                    {
                        _buffer.Write(nullBytes);
                        return;
                    }
            }

            Type type = value.GetType();
            RecordTypeInfo ti = TypeRepository.Get(type);
            // An empty type writes nothing at all, not even braces.
            if (ti.IsEmptyType())
                return;

            // Enums are written as their underlying integer, so a member whose value is 3 becomes
            // 3.
            if (ti.IsEnum()) {
                WriteInt(Convert.ToInt64(value));
            }
            else if (ti.IsArray()) {
                // first starts false and turns true after the first element, so a comma goes
                // before every element except the first: [1,2,3]. The object branch below uses the
                // same flag.
                bool first = false;

                IList list = (IList)value;
                _buffer.Write((byte)'[');
                foreach (object el in list) {
                    if (first)
                        _buffer.Write((byte)',');
                    else
                        first = true;
                    Serialize(el);
                }
                _buffer.Write((byte)']');
            } else if (value is ITypeAlias alias) {
                object val = alias.Value;
                Serialize(val);
            }
            else {
                bool first = false;
                _buffer.Write((byte)'{');

                // Objects of child types start with "discriminator": and the Discriminator
                // integer, and first is set so that the first field gets a leading comma.
                if (ti.IsChild) {
                    _buffer.Write(quotedDiscriminatorBytes);
                    WriteInt(ti.Discriminator.Value);
                    first = true;
                }

                IRecordAccessor accessor = ti.GetAccessor(value);
                // The cast throws InvalidCastException if this type info is not a ComplexTypeInfo.
                ComplexTypeInfo cti = (ComplexTypeInfo)ti;
                foreach (RecordFieldInfo f in cti.Fields) {
                    // Numeric fields are read as a Number when the accessor supports it and are
                    // written by SerializeNumber; a null Number drops both the key and the value.
                    if (f.IsNumber && accessor is IRecordNumberAccessor nacc) {
                        Number n = nacc.GetNumber(f.Index);
                        if (n.IsNull)
                            continue;
                        if (first)
                            _buffer.Write((byte)',');
                        else
                            first = true;
                        WriteKey(f);
                        SerializeNumber(n);
                        continue;
                    }

                    object val = accessor.Get(f.Index);
                    // A null field is left out entirely, so the object has no key for it instead
                    // of a null.
                    if (val == null)
                        continue;
                    if (first)
                        _buffer.Write((byte)',');
                    else
                        first = true;
                    WriteKey(f);
                    Serialize(val);
                }
                _buffer.Write((byte)'}');
            }
        }

        /// <summary>
        /// Writes the field's Key in quotes followed by a colon, encoding it through WriteRawString
        /// rather than through the escape table.
        /// </summary>
        void WriteKey(RecordFieldInfo f)
        {
            _buffer.Write((byte)'"');
            WriteRawString(f.Key);
            _buffer.Write((byte)'"');
            _buffer.Write((byte)':');
        }

        void Write(TimeSpan t) => WriteInt(t.Ticks);

        /// <summary>
        /// Converted with ToJSTDateTime and then written in the same format as a DateTime.
        /// </summary>
        void Write(DateTimeOffset d) => Write(d.ToJSTDateTime());

        /// <summary>
        /// Writes year/month/day hour:minute:second with fixed widths and zero padding, so month 3
        /// and hour 9 come out as 03 and 09; no fractional seconds or offset are written.
        /// </summary>
        void Write(DateTime d)
        {
            WriteInt(d.Year, 4);
            _buffer.Write((byte)'/');
            WriteInt(d.Month, 2);
            _buffer.Write((byte)'/');
            WriteInt(d.Day, 2);
            _buffer.Write((byte)' ');
            WriteInt(d.Hour, 2);
            _buffer.Write((byte)':');
            WriteInt(d.Minute, 2);
            _buffer.Write((byte)':');
            WriteInt(d.Second, 2);
        }

        /// <summary>
        /// Writes a minus sign and negates the value, then formats the magnitude as unsigned.
        /// </summary>
        void WriteInt(long value)
        {
            if (value < 0)
            {
                _buffer.Write((byte)'-');
                value = -value;
            }

            WriteInt((ulong)value);
        }

        /// <summary>
        /// Counts digits by dividing by 10 until a single digit is left: 12345 steps through 1234,
        /// 123, 12 and 1, so len is 5. For 0 len stays 1 and the output is 0.
        /// </summary>
        void WriteInt(ulong value)
        {
            int len = 1;
            ulong rest = value;
            while (rest >= 10)
            {
                rest /= 10;
                len++;
            }

            WriteInt(value, len);
        }

        /// <summary>
        /// Same sign handling as WriteInt(long), but the digits are written with a fixed width.
        /// </summary>
        void WriteInt(long value, int len)
        {
            if (value < 0)
            {
                _buffer.Write((byte)'-');
                value = -value;
            }

            WriteInt((ulong)value, len);
        }

        /// <summary>
        /// Fills the stack buffer from the right, one digit per position, so a len larger than the
        /// digit count pads with zeros: value 7 with len 2 gives 07. Digits beyond len are not
        /// written.
        /// </summary>
        unsafe void WriteInt(ulong value, int len)
        {
            byte* p = stackalloc byte[len];
            ulong remain = value;
            for (int i = len - 1; i >= 0; i--)
            {
                ulong digit = remain % 10;
                p[i] = (byte)(digit + '0');
                remain /= 10;
            }

            _buffer.Write(p, len);
        }

        /// <summary>
        /// DoubleConversion puts the digits into a NumberStringBuffer. Format then writes the text
        /// into a 24-byte stack area and returns the byte count copied to the output.
        /// </summary>
        unsafe void WriteFloat(double x)
        {
            NumberStringBuffer buffer;
            DoubleConversion.ToString(x, out buffer);

            byte* str = stackalloc byte[24];
            int length = buffer.Format(str);
            _buffer.Write(str, length);
        }

        /// <summary>
        /// Float overload that follows the same steps for a float value.
        /// </summary>
        unsafe void WriteFloat(float x)
        {
            NumberStringBuffer buf;
            DoubleConversion.ToString(x, out buf);

            byte* str = stackalloc byte[24];
            int length = buf.Format(str);
            _buffer.Write(str, length);
        }

        void WriteRawString(string s) => _buffer.Write(s, Encoding.UTF8);

        /// <summary>
        /// Encodes the string as UTF-8 in chunks of up to 85 chars into a 255-byte stack buffer,
        /// then copies the bytes one by one, replacing each ESCAPE_NEEDED byte with a two-byte
        /// backslash pair. At most 3 UTF-8 bytes per char, times 85 chars, gives 255, so every
        /// chunk fits.
        /// </summary>
        unsafe void WriteEscapedString(string s)
        {
            byte* b = stackalloc byte[255];

            int sLen = s.Length;
            fixed (char* sp = s)
            {
                char* e = sp;
                while (sLen > 0)
                {
                    int i = Math.Min(sLen, 85);
                    // A high surrogate at the end of a chunk is left for the next chunk so the
                    // pair is encoded together; one that ends the string goes out as it is. The
                    // pair takes 4 bytes for 2 chars, still within 255.
                    if (i < sLen && char.IsHighSurrogate(e[i - 1]))
                        i--;

                    // Encodes i chars starting at e; len is the number of bytes placed in b.
                    int len = Encoding.UTF8.GetBytes(e, i, b, 255);
                    for (int j = 0; j < len; j++)
                    {
                        byte bb = b[j];
                        if (ESCAPE_NEEDED.Contains(bb))
                        {
                            ushort esc;
                            // esc is a two-byte stack slot seen through ee: byte 0 is the
                            // backslash and byte 1 the escape letter, so a line feed becomes the
                            // bytes \ and n.
                            byte* ee = (byte*)&esc;
                            *ee = (byte)'\\';
                            switch (bb)
                            {
                                case (byte)'"':
                                case (byte)'/':
                                case (byte)'\\':
                                    ee[1] = bb;
                                    break;
                                case (byte)'\r':
                                    ee[1] = (byte)'r';
                                    break;
                                case (byte)'\n':
                                    ee[1] = (byte)'n';
                                    break;
                                case (byte)'\t':
                                    ee[1] = (byte)'t';
                                    break;
                            }
                            _buffer.Write(ee, 2);
                        }
                        else
                        {
                            _buffer.Write(bb);
                        }
                    }

                    // Moves past the chars just encoded; a high surrogate that was held back
                    // becomes the start of the next chunk.
                    sLen -= i;
                    e += i;
                }
            }
        }
    }
}
