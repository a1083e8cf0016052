/*
 * Parses UTF-8 JSON bytes straight into typed objects, using type metadata from TypeRepository to
 * decide how each value is read. The public Deserialize reads the next token and then dispatches
 * on the target type: primitives, dates, strings, nullables, enums, arrays, aliases and records. A
 * record may first look ahead for a discriminator key to pick a concrete subtype. Every method
 * shares one read cursor over the byte segment. NextToken consumes only some tokens, so callers
 * must Skip opening braces, brackets and colons themselves. Errors throw JsonDeserializerException
 * with a JsonDiagnostics built from the begin-position stack and the field-name stack.
 */
using GeneratedCommon.Collections;
using GeneratedCommon.Reflection;
using GeneratedCommon.Text;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace GeneratedCommon.Serialization.Json
{
    /// <summary>
    /// Carries the diagnostics snapshot taken where parsing failed, so a caller can report the byte
    /// range, row and column, and dotted field path.
    /// </summary>
    public class JsonDeserializerException : System.Exception
    {
        public JsonDiagnostics Diagnostics {get;}
        public JsonDeserializerException(string message, JsonDiagnostics diagnostics) : base(message)
        {
            this.Diagnostics = diagnostics;
        }
    }

    /// <summary>
    /// The cursor only moves forward, so a second call to Deserialize carries on from wherever the
    /// previous call stopped.
    /// </summary>
    internal class JsonDeserializer : IDeserializer, IDisposable
    {
        /// <summary>
        /// Backing array of the input segment; every position below is an absolute index into this
        /// array, not an offset within the segment.
        /// </summary>
        private readonly byte[] _array;
        private int _current;
        /// <summary>
        /// Exclusive end of the segment (Offset + Count); reads at or past it count as end of data.
        /// </summary>
        private readonly int _last;
        /// <summary>
        /// Scratch buffer shared by every ParseString call; each call resets it first, so its
        /// content is only valid until the next string is read.
        /// </summary>
        private WordBuffer _word;

        /// <summary>
        /// Each Deserialize call pushes its start position here, and EndDiag pops the latest one.
        /// Errors raised in DeserializeNumber, which pushes nothing, therefore report from the
        /// start of the enclosing Deserialize call.
        /// </summary>
        private Stack<int> _beginPosition = new Stack<int>();
        private void BeginDiag() { _beginPosition.Push(_current);}
        /// <summary>
        /// The error range runs from the last pushed begin position to the current cursor. The name
        /// stack is handed over so the error can show which field was being read.
        /// </summary>
        private JsonDiagnostics EndDiag() => new JsonDiagnostics(_array, _beginPosition.Pop(), _current, _nameStack);

        /// <summary>
        /// Keys of the record fields currently being read, with the innermost on top; they are
        /// pushed before a field value and popped after it.
        /// </summary>
        private Stack<string> _nameStack = new Stack<string>();
        private void PushName(string name){ _nameStack.Push(name);}
        private void PopName(){ _nameStack.Pop();}

        /// <summary>
        /// The segment is not copied; for example, Offset 10 and Count 5 give _current 10 and _last
        /// 15 over the same array.
        /// </summary>
        public JsonDeserializer(ArraySegment<byte> data)
        {
            _array = data.Array;
            _current = data.Offset;
            _last = data.Offset + data.Count;
        }
        public void Dispose()
        {
        }

        /// <summary>
        /// Peek, Read and Skip do no bounds check; callers guard them with IsEof or run them only
        /// after NextToken has seen a byte there.
        /// </summary>
        bool IsEof => _current >= _last;
        byte Peek() => _array[_current];
        byte? TryPeek() => _current < _last ? _array[_current] : default(byte?);
        byte? TryRead() => _current < _last ? _array[_current++] : default(byte?);
        byte Read() => _array[_current++];
        void Skip() => _current++;

        /// <summary>
        /// Pattern without the leading letter, so PrefetchDiscriminator can check separately that
        /// the byte before it is a lowercase or uppercase d.
        /// </summary>
        private static readonly byte[] bytesIscriminator = "iscriminator".Select(c => (byte)c).ToArray();
        /// <summary>
        /// Bytes that end a bare word such as a number, true, false or null: whitespace, structural
        /// characters and the double quote.
        /// </summary>
        private static readonly CompactSet<byte, ByteComparer> WORD_BREAK = new CompactSet<byte, ByteComparer>(" \t\n\r{}[],:\"".Select(c => (byte)c));

        /// <summary>
        /// Public entry point; passing no token makes the inner overload read one itself.
        /// </summary>
        public object Deserialize(Type t) => Deserialize(t, default(JsonToken?));

        /// <summary>
        /// Same dispatch as Deserialize, but it returns a Number, so record fields marked as
        /// numbers can be written without going through object. Strings, arrays and records are not
        /// handled here and end in an exception.
        /// </summary>
        private Number DeserializeNumber(Type t, JsonToken? nextToken = default(JsonToken?))
        {
            // Record fields call this with no token, so it reads one here. A NUMBER token is only
            // peeked, and its digits are still in place for NextWord.
            nextToken = nextToken ?? NextToken;
            RecordTypeInfo tInfo;
            if (t.IsPrimitive)
            {
                // A missing value or null gives the default Number for any primitive target, not
                // an error.
                switch (nextToken)
                {
                    case JsonToken.NONE:
                    case JsonToken.NULL:
                        return default(Number);
                    case JsonToken.TRUE:
                        // A true or false literal is accepted only when the target type is bool.
                        if (t != typeof(bool)) throw new JsonDeserializerException(nextToken.ToString(), EndDiag());
                        return true;
                    case JsonToken.FALSE:
                        if (t != typeof(bool)) throw new JsonDeserializerException(nextToken.ToString(), EndDiag());
                        return false;
                    case JsonToken.NUMBER:
                        // Consumes bytes up to the next WORD_BREAK byte; with input 12.5, the word
                        // is 12.5 and the cursor stops on the comma.
                        var value = NextWord;
                        // Integer targets take GetInt's result and cast it to the target type;
                        // float and double targets use GetFloat.
                        if (t == typeof(int))
                        {
                            return (int)value.GetInt();
                        }
                        else if (t == typeof(double))
                        {
                            return value.GetFloat();
                        }
                        else if (t == typeof(long))
                        {
                            return value.GetInt();
                        }
                        else if (t == typeof(byte))
                        {
                            return (byte)value.GetInt();
                        }
                        else if (t == typeof(short))
                        {
                            return (short)value.GetInt();
                        }
                        else if (t == typeof(float))
                        {
                            return (float)value.GetFloat();
                        }
                        else if (t == typeof(uint))
                        {
                            return (uint)value.GetInt();
                        }
                        else if (t == typeof(ulong))
                        {
                            return (ulong)value.GetInt();
                        }
                        else if (t == typeof(sbyte))
                        {
                            return (sbyte)value.GetInt();
                        }
                        else if (t == typeof(ushort))
                        {
                            return (ushort)value.GetInt();
                        }
                        else if (t == typeof(TimeSpan))
                        {
                            return TimeSpan.FromTicks(value.GetInt());
                        }
                        else throw new JsonDeserializerException(nextToken.ToString(), EndDiag());
                }
                // Reached when a primitive is expected but the token is a string, a bracket, a
                // brace or a colon.
                throw new JsonDeserializerException(nextToken.ToString(), EndDiag());
            }
            else if (t == typeof(DateTime) || t == typeof(DateTimeOffset))
            {
                // Dates must be quoted. The raw bytes between the quotes are parsed without
                // unescaping.
                if (nextToken != JsonToken.STRING) throw new JsonDeserializerException(nextToken.ToString(), EndDiag());
                var s = ParseEscapedString();
                var date = s.DateTimeParse();
                return date;
            }
            else if (t.IsNullable()) // Nullable
            {
                // For a nullable type, null or end of data gives the default value. Anything else
                // is read as the underlying type using the token already read.
                return nextToken == JsonToken.NULL || nextToken == JsonToken.NONE ? default(Number) : DeserializeNumber(t.GetGenericArguments()[0], nextToken);
            }
            else if (t.IsEnum)
            {
                if (nextToken != JsonToken.NUMBER) throw new JsonDeserializerException(nextToken.ToString(), EndDiag());
                // Enum fields are stored by their numeric value, read as a long.
                return DeserializeNumber(typeof(long), nextToken);
            }
            else if ((tInfo = TypeRepository.Get(t)).IsEmptyType())
            {
                return default(Number);
            }
            else if (t.IsAlias())
            {
                // An alias type is read as the numeric value of the type it wraps.
                var origin = t.GetAliasOrigin();
                return DeserializeNumber(origin, nextToken);
            }
            else
            {
                throw new JsonDeserializerException(nextToken.ToString(), EndDiag());
            }
        }

        private object Deserialize(Type t, JsonToken? nextToken)
        {
            // Pushed before anything else so that any error raised while reading this value, or
            // its nested values, can report where the value began.
            BeginDiag();
            RecordTypeInfo tInfo;
            object obj;
            IRecordAccessor accessor;
            nextToken = nextToken ?? NextToken;
            if (t.IsPrimitive)
            {
                switch (nextToken)
                {
                    case JsonToken.NONE:
                    case JsonToken.NULL:
                        // Unlike DeserializeNumber, a missing or null primitive comes back as null
                        // rather than zero.
                        return null;
                    case JsonToken.TRUE:
                        if (t != typeof(bool)) throw new JsonDeserializerException(nextToken.ToString(), EndDiag());
                        return true;
                    case JsonToken.FALSE:
                        if (t != typeof(bool)) throw new JsonDeserializerException(nextToken.ToString(), EndDiag());
                        return false;
                    case JsonToken.NUMBER:
                        var value = NextWord;
                        if (t == typeof(int))
                        {
                            return (int)value.GetInt();
                        }
                        else if (t == typeof(double))
                        {
                            return value.GetFloat();
                        }
                        else if (t == typeof(long))
                        {
                            return value.GetInt();
                        }
                        else if (t == typeof(byte))
                        {
                            return (byte)value.GetInt();
                        }
                        else if (t == typeof(short))
                        {
                            return (short)value.GetInt();
                        }
                        else if (t == typeof(float))
                        {
                            return (float)value.GetFloat();
                        }
                        else if (t == typeof(uint))
                        {
                            return (uint)value.GetInt();
                        }
                        else if (t == typeof(ulong))
                        {
                            return (ulong)value.GetInt();
                        }
                        else if (t == typeof(sbyte))
                        {
                            return (sbyte)value.GetInt();
                        }
                        else if (t == typeof(ushort))
                        {
                            return (ushort)value.GetInt();
                        }
                        else if (t == typeof(TimeSpan))
                        {
                            return TimeSpan.FromTicks(value.GetInt());
                        }
                        else throw new JsonDeserializerException(nextToken.ToString(), EndDiag());
                }
                throw new JsonDeserializerException(nextToken.ToString(), EndDiag());
            }
            else if (t == typeof(DateTime) || t == typeof(DateTimeOffset))
            {
                if (nextToken != JsonToken.STRING) throw new JsonDeserializerException(nextToken.ToString(), EndDiag());
                var s = ParseEscapedString();
                var date = s.DateTimeParse();
                return date;
            }
            else if (t == typeof(string))
            {
                // Only a quoted token is accepted; ParseString decodes its escapes and UTF-8 into
                // a new string.
                if(nextToken == JsonToken.NULL || nextToken == JsonToken.NONE) return null;
                if (nextToken != JsonToken.STRING) throw new JsonDeserializerException(nextToken.ToString(), EndDiag());
                return ParseString();
            }
            else if (t.IsNullable()) // Nullable
            {
                return nextToken == JsonToken.NULL || nextToken == JsonToken.NONE ? null : Deserialize(t.GetGenericArguments()[0], nextToken);
            }
            else if (t.IsEnum)
            {
                // Enums must be numeric in the input, and names are not accepted. Enum.ToObject
                // converts the number to the enum type, so 2 becomes the member whose value is 2.
                if (nextToken != JsonToken.NUMBER) throw new JsonDeserializerException(nextToken.ToString(), EndDiag());
                var value = NextWord;
                var v = value.GetInt();
                return Enum.ToObject(t, v);
            }
            else if ((tInfo = TypeRepository.Get(t)).IsEmptyType())
            {
                // NextToken has already consumed a whole true, false or null word, so only other
                // values still need skipping. The result for an empty type is always null.
                if (nextToken != JsonToken.NULL && nextToken != JsonToken.NONE && nextToken != JsonToken.TRUE && nextToken != JsonToken.FALSE) EatObject();
                return null;
            }
            else if (tInfo.IsArray()) // Array
            {
                // A null or missing array gives null. Any other value must open with '['.
                if (nextToken == JsonToken.NULL || nextToken == JsonToken.NONE) return null;
                if (nextToken != JsonToken.SQUARED_OPEN) throw new JsonDeserializerException(nextToken.ToString(), EndDiag());

                // NextToken only peeks '[', so it is consumed here.
                Skip();
                var list = new List<object>();
                var innerType = ((ArrayTypeInfo)tInfo).ElementType.Type;
                while (true)
                {
                    // Literals, commas and ']' are consumed by NextToken, so they are handled here
                    // directly. A true or false is stored as a bool whatever the element type is.
                    // A string, number, colon or opening bracket is only peeked, so it falls
                    // through to a recursive Deserialize, which reads the same token again.
                    switch (nextToken = NextToken)
                    {
                        case JsonToken.COLON:
                        case JsonToken.STRING:
                        case JsonToken.NUMBER:
                            break;
                        case JsonToken.NONE:
                            // End of data before the closing ']' is an error.
                            throw new JsonDeserializerException(nextToken.ToString(), EndDiag());
                        case JsonToken.NULL:
                            list.Add(null);
                            continue;
                        case JsonToken.TRUE:
                            list.Add(true);
                            continue;
                        case JsonToken.FALSE:
                            list.Add(false);
                            continue;
                        case JsonToken.COMMA:
                            continue;
                        case JsonToken.SQUARED_CLOSE:
                            goto exitWhile;

                    }
                    var item = Deserialize(innerType);
                    list.Add(item);
                }

                exitWhile:;

                // Elements are collected first, because the count is unknown until ']'. Then a
                // typed array of that size is filled; for example, [1,2,3] for an int array gives
                // three boxed ints copied into an int[3].
                var array = tInfo.GetArray(list.Count);
                for (int i = 0; i < list.Count; i++)
                    array.SetValue(list[i], i);

                return array;
            }
            else if (t.IsAlias())
            {
                var origin = t.GetAliasOrigin();
                // The wrapped value is read as the origin type and then wrapped by the alias
                // metadata.
                var value = Deserialize(origin, nextToken);
                var aliasInfo = (AliasTypeInfo)tInfo;
                return aliasInfo.GetAlias(value);
            }
            else
            {
                // Base class
                if (tInfo.IsBase)
                {
                    // For a base type, the discriminator is found by scanning ahead without moving
                    // the cursor. Its number picks the concrete subtype; if no discriminator is
                    // found, the result is null.
                    var index = PrefetchDiscriminator();
                    if (!index.HasValue) return null;
                    tInfo = tInfo.GetType(index.Value);
                }

                obj = tInfo.GetInstance();
                // The accessor writes fields into obj by field index, so the metadata lookup below
                // only has to supply an index.
                accessor = tInfo.GetAccessor(obj);

                if (nextToken == JsonToken.NULL || nextToken == JsonToken.NONE) return null;
                if (nextToken != JsonToken.CURLY_OPEN) throw new JsonDeserializerException(nextToken.ToString(), EndDiag());

                // NextToken only peeks '{', so it is consumed here before the member loop.
                Skip();

                while (true)
                {
                    // NextToken consumes a comma or a '}' itself. A '}' returns the finished
                    // object, and end of data before it gives null instead of an error.
                    var name = NextToken;
                    switch (name)
                    {
                        case JsonToken.NONE: return null;
                        case JsonToken.COMMA: continue;
                        case JsonToken.CURLY_CLOSE: return obj;
                    }
                    // The key is taken as raw bytes between the quotes, with escapes left
                    // undecoded, and matched against field names byte for byte.
                    var stringKey = ParseEscapedString();
                    if (stringKey.Length == 0) throw new JsonDeserializerException(name.ToString(), EndDiag());

                    if (NextToken != JsonToken.COLON) throw new JsonDeserializerException(NextToken.ToString(), EndDiag());
                    // NextToken only peeks ':', so it has to be skipped before the value is read.
                    Skip();

                    var complexTypeInfo = (ComplexTypeInfo)tInfo;
                    // Pushed so an error inside the value reports this key in its path; PopName at
                    // the end of the member removes it again.
                    PushName(stringKey.ToString());
                    var info = complexTypeInfo.GetField(stringKey.Buffer);
                    // A null Key means the record has no field with this name; its value is
                    // skipped so parsing can go on with the next member.
                    if (info.Key == null)
                    {
                        EatObject();
                    }
                    else
                    {
                        // Number fields use the numeric setter when the accessor provides one.
                        // Otherwise the value is boxed and set through the generic accessor.
                        if (info.IsNumber && accessor is IRecordNumberAccessor numberAccessor)
                        {
                            var type = info.Type.Type;
                            var number = DeserializeNumber(type);
                            numberAccessor.SetNumber(info.Index, number);
                        }
                        else
                        {
                            var item = Deserialize(info.Type.Type);
                            accessor.Set(info.Index, item);
                        }
                    }
                    PopName();
                }
            }
        }

        


        /// <summary>
        /// Skips one whole JSON value by tracking nesting depth. For {"a":[1,2]}, depth goes to 1
        /// at '{', to 2 at '[', back to 1 at ']' and to 0 at '}', which ends the loop. A scalar
        /// leaves depth at 0, so a single pass consumes it.
        /// </summary>
        private void EatObject()
        {
            int depth = 0;

            do
            {
                var nextToken = NextToken;

                switch (nextToken)
                {
                    // End of data stops skipping, even inside an open nesting level.
                    case JsonToken.NONE:
                        return;
                    case JsonToken.CURLY_OPEN:
                    case JsonToken.SQUARED_OPEN:
                        // Opening brackets and braces are only peeked by NextToken, so they are
                        // consumed here; closing ones and commas were already consumed by it.
                        Skip();
                        ++depth;
                        break;
                    case JsonToken.CURLY_CLOSE:
                    case JsonToken.SQUARED_CLOSE:
                        --depth;
                        break;
                    case JsonToken.COLON:
                        Skip();
                        break;
                    case JsonToken.COMMA:
                        break;
                    case JsonToken.STRING:
                        ParseString();
                        break;
                    case JsonToken.NUMBER:
                    case JsonToken.TRUE:
                    case JsonToken.FALSE:
                    case JsonToken.NULL:
                        // For true, false and null, NextToken has already consumed the word, so
                        // this only has bytes left to consume for a number.
                        EatWord();
                        break;
                }
            } while (depth > 0);
        }

        /// <summary>
        /// Skips tab, line feed, carriage return and space between tokens. A UTF-8 byte order mark
        /// is also skipped wherever it appears in that position.
        /// </summary>
        private void EatWhitespace() 
        {
            byte b;
            while (TryPeek() is byte _b)
            {
                b = _b;
                switch (b)
                {
                    case 9: //tab
                    case 10: //newline
                    case 13: //carriage return
                    case 32: //space
                        Skip();
                        break;
                    case 239:
                        //bom header
                        if (_last - _current < 3) return;
                        byte b1 = _array[_current + 1];
                        byte b2 = _array[_current + 2];
                        if (b1 == 187 && b2 == 191)
                        {
                            _current += 3;
                        }
                        else return;
                        break;
                    default:
                        return;
                }
            }
        }

        /// <summary>
        /// Returns a view over the raw bytes between the quotes, without decoding escapes. Reading
        /// stops at a quote not directly preceded by a backslash. For "ab" at index 0, the content
        /// starts at 1, the cursor ends at 4, and the length is 4 − 1 − 1 = 2.
        /// </summary>
        private Utf8String ParseEscapedString()
        {
            Skip();
            var current = _current;
            byte prevater = 0;
            while (true)
            {
                // An unterminated string is an error here, unlike in ParseString.
                if (IsEof) throw new JsonDeserializerException(JsonToken.NONE.ToString(), EndDiag());
                byte ater = Read();
                if (ater == 34 && prevater != 92) break;
                prevater = ater;
            }
            return new Utf8String(_array, current, _current - current - 1);
        }

        /// <summary>
        /// Decodes escapes and UTF-8 into a new string, using the shared scratch buffer. The cursor
        /// is left just after the closing quote.
        /// </summary>
        private string ParseString()
        {
            _word.Reset();
            Skip();
            bool run = true;
            while (run)
            {
                // At end of data the text read so far is returned without error.
                if (IsEof)
                {
                    run = false;
                    break;
                }

                var b = Read();
                switch (b)
                {
                    case 34: //quote
                        run = false;
                        break;
                    // After a backslash, the escaped quote, slash and backslash are kept as they
                    // are, and the letters b, f, n, r and t become control characters.
                    case 92:
                        if (IsEof)
                        {
                            run = false;
                            break;
                        }
                        b = Read();
                        switch (b)
                        {
                            case 34:
                            case 47:
                            case 92:
                                _word.Append((char)b);
                                break;
                            case 98:
                                _word.Append('\b');
                                break;
                            case 102:
                                _word.Append('\f');
                                break;
                            case 110:
                                _word.Append('\n');
                                break;
                            case 114:
                                _word.Append('\r');
                                break;
                            case 116:
                                _word.Append('\t');
                                break;
                            case 117:
                                if (_last - _current < 4)
                                {
                                    run = false;
                                    break;
                                }
                                uint codePoint = 0;
                                codePoint = ij(Read()) << 12 | ij(Read()) << 8 | ij(Read()) << 4 | ij(Read());
                                _word.Append((char)codePoint);
                                break;
                        }
                        break;
                    default:
                        // Decodes the UTF-8 sequence that begins at the byte Read just took, which
                        // is why the start is _current − 1. The cursor then moves size − 1 further
                        // to pass the rest of the sequence.
                        var size = Utf8Decoder.TryDecode(new ArraySegment<byte>(_array, _current - 1, _last - _current + 1), 0, out uint decoded);
                        _current += size - 1;
                        // Sequences of up to three bytes fit in one UTF-16 char. A four-byte
                        // sequence becomes a surrogate pair: U+1F600 minus 0x10000 is 0xF600,
                        // which gives 0xD83D and 0xDE00.
                        if (size <= 3)
                        {
                            _word.Append((char)decoded);
                        }
                        else
                        {
                            // surrogate pair
                            decoded -= 0x10000;
                            _word.Append((char)((decoded >> 10) + 0xD800));
                            _word.Append((char)(decoded & 0x3FF | 0xDC00));
                        }
                        break;
                }
            }
            return _word.ToString();
        }

        

        /// <summary>
        /// Returns the value of one hex digit: '0'–'9' give 0–9, and 'a'–'f' or 'A'–'F' give 10–15.
        /// Any other byte gives 0.
        /// </summary>
        internal static uint ij(byte b)
        {
            if (0x30 <= b && b <= 0x39) return b - ((uint)0x30);
            if (0x61 <= b && b <= 0x66) return b - ((uint)0x61) + 0xa;
            if (0x41 <= b && b <= 0x46) return b - ((uint)0x41) + 0xa;
            return 0;
        }

        /// <summary>
        /// Looks ahead from the cursor, without moving it, for a quoted key "discriminator" or
        /// "Discriminator" and returns its integer value. It returns null when no such key is
        /// found.
        /// </summary>
        private int? PrefetchDiscriminator()
        {
            int current = _current;
            //{"$discriminator":...
            if (current >= _last || _array[current] == 0x7d) return null; // Empty
            while (true)
            {
                // The result is an offset from current, or negative when the pattern does not
                // occur in the bytes that remain.
                int idxIscriminator = BoyerMoore.IndexOf(_array, current, _last - current, bytesIscriminator, 0, bytesIscriminator.Length);
                if (idxIscriminator < 0) return null;

                current += idxIscriminator;
                // Bytes before the cursor are treated as 0, so a match too close to the start
                // fails the quote and letter checks.
                var d = current - 2 >= _current ? _array[current - 2] : (byte)0;
                var _d = current - 1 >= _current ? _array[current - 1] : (byte)0; 
                // Moving past the match first means a rejected hit lets the next search start
                // after it instead of finding it again.
                current += bytesIscriminator.Length; // Longitud de iscriminator

                if (d != 0x22) continue;
                if (_d != 0x64 && _d != 0x44) continue; // d o D
                if (current >= _last || _array[current] != 0x22) continue;
                current++; // Saltamos que es "
                              // Avanzamos los espacios, :  y espacios
                while (current < _last && _array[current] == 0x20) current++;
                while (current < _last && _array[current] == 0x3a) current++;
                while (current < _last && _array[current] == 0x20) current++;

                // Spaces and colons before the value have been skipped. The value runs to the next
                // WORD_BREAK byte and is parsed as an integer, so "discriminator": 3, gives 3.
                int len = 0;
                while (current + len < _last && !WORD_BREAK.Contains(_array[current +len])) len++;

                var number = new Utf8String(_array, current, len);
                return (int)number.GetInt();
            }
        }

        /// <summary>
        /// Consumes bytes up to the next WORD_BREAK byte or the end of data; it consumes nothing if
        /// the cursor is already on one.
        /// </summary>
        private void EatWord()
        {
            while (TryPeek() is byte b && !WORD_BREAK.Contains(b))
            {
                Read();
            }
        }

        /// <summary>
        /// Consumes one bare word and returns a view of its bytes; the word is empty when the
        /// cursor sits on a break byte.
        /// </summary>
        private Utf8String NextWord
        {
            get 
            {
                var start = _current;
                EatWord();
                int count = _current - start;
                var word = new Utf8String(new ArraySegment<byte>(_array, start, count));
                return word;
            }
        }

        /// <summary>
        /// Classifies the next byte after whitespace. ']', '}' and ',' are consumed. '[', '{', ':',
        /// the quote and the start of a number are only peeked. The literals true, false and null
        /// are consumed whole, and any other word throws.
        /// </summary>
        private JsonToken NextToken
        {
            get
            {
                EatWhitespace();

                // End of data is reported as NONE, which callers treat as a missing value or a
                // truncated document.
                if (IsEof) return JsonToken.NONE;

                switch (Peek())
                {
                    case (byte)'{':
                        return JsonToken.CURLY_OPEN;
                    case (byte)'}':
                        Read();
                        return JsonToken.CURLY_CLOSE;
                    case (byte)'[':
                        return JsonToken.SQUARED_OPEN;
                    case (byte)']':
                        Read();
                        return JsonToken.SQUARED_CLOSE;
                    case (byte)',':
                        Read();
                        return JsonToken.COMMA;
                    case (byte)'"':
                        return JsonToken.STRING;
                    case (byte)':':
                        return JsonToken.COLON;
                    case (byte)'-':
                    case (byte)'0':
                    case (byte)'1':
                    case (byte)'2':
                    case (byte)'3':
                    case (byte)'4':
                    case (byte)'5':
                    case (byte)'6':
                    case (byte)'7':
                    case (byte)'8':
                    case (byte)'9':
                        return JsonToken.NUMBER;
                    default:
                        // The whole word is consumed before it is checked, so input such as nul
                        // throws with that text in the message.
                        var s = NextWord;
                        if(s.EqualsFalse()) return JsonToken.FALSE;
                        else if(s.EqualsTrue()) return JsonToken.TRUE;
                        else if (s.EqualsNull()) return JsonToken.NULL;
                        throw new JsonDeserializerException(s.ToString(), EndDiag());
                }
            }
        }
    }

    /// <summary>
    /// Holds everything needed to describe a parse error: the whole input, the byte range of the
    /// failing value and the path of field names.
    /// </summary>
    public class JsonDiagnostics
    {
        private readonly byte[] _data;
        public  JsonDiagnostics(byte[] data, int beginPosition, int endPosition, IEnumerable<string> nameStack)
        {
            _data = data;
            this.Begin = beginPosition;
            this.End = endPosition;
            // Enumerating a stack yields the top first, so it is reversed to list keys from outer
            // to inner. Key joins them with dots, for example player.stats.hp.
            Keys = nameStack.Reverse().ToArray();
        }

        public Utf8String Data => new Utf8String(_data);
        /// <summary>
        /// Begin and End are absolute indexes into the array, so Token is the exact byte range that
        /// was being read.
        /// </summary>
        public Utf8String Token => new Utf8String(_data, Begin, End - Begin);
        public int Begin {get;}
        public int End {get;}
        public IEnumerable<string> Keys { get; }
        public string Key => string.Join(".", Keys.ToArray());

        public override string ToString() => $"token: ({Token}), row/col: ({Location}) range: ({Begin}, {End - Begin})";

        public TextLocation Location => GetLocation(_data);
        /// <summary>
        /// Walks the bytes before Begin. Each '\n' adds a row and resets the column, carriage
        /// returns are ignored, and only bytes that Utf8Decoder.IsFirstByte accepts move the column
        /// on, so a multi-byte character counts once.
        /// </summary>
        public TextLocation GetLocation(byte[] text)
        {
            int row = 1;
            int col = 1;

            foreach (var d in text.Take(Begin))
            {
                if (d == '\n')
                {
                    row++;
                    col = 0;
                }
                switch (d)
                {
                    case (byte)'\r': continue;
                    case (byte)'\n': continue; //un ++ a fila y listo
                }
                if(Utf8Decoder.IsFirstByte(d)) col++;
            }

            return new TextLocation(row, col);
        }
    }
}
