/*
 * Reads a value of a given type from a line-based text stream, one token per line, and recurses
 * for array elements and object fields. Strings, int, double, bool and enums are parsed directly.
 * Other types come from the type repository: an array is a length line followed by its elements,
 * and an object is an optional derived-type key followed by field name and value lines.
 */
using System;
using System.IO;
using System.Linq;
using GeneratedCommon.Reflection;

namespace GeneratedCommon.Serialization
{
    internal class SampleDeserializer : IDeserializer
    {
        StreamReader _s;

        public SampleDeserializer(StreamReader s)
        {
            _s = s;
        }

        public void Dispose() => _s.Dispose();

        public object Deserialize(Type t)
        {
            // A line holding one NUL character is a null.
            if (_s.Peek() == '\0') { _s.ReadLine(); return null; }
            // int, double, bool (a number), enums and string are read here; other primitives go on to
            // the type repository.
            if (t == typeof(string))
                return _s.ReadLine();
            if (t.IsPrimitive)
            {
                if (t == typeof(int))
                    return int.Parse(_s.ReadLine());
                if (t == typeof(double))
                    return double.Parse(_s.ReadLine());
                // A bool is stored as an integer, and any nonzero value, such as 2, reads as true.
                if (t == typeof(bool))
                    return long.Parse(_s.ReadLine()) != 0;
            }
            else if (t.IsEnum)
                return Enum.ToObject(t, long.Parse(_s.ReadLine()));
            else if (t.IsNullable())
                return Deserialize(t.GetGenericArguments()[0]);

            RecordTypeInfo rc = TypeRepository.Get(t);

            if (rc.IsArray())
            {
                // The first line of an array is its element count, and each element then follows
                // in its own format.
                int length = int.Parse(_s.ReadLine());
                var arr = rc.GetArray(length);
                var eType = ((ArrayTypeInfo)rc).ElementType.Type;

                for (int n = 0; n < length; n++)
                {
                    var item = Deserialize(eType);
                    arr.SetValue(item, n);
                }

                return arr;
            }
            else
            {
                // For a base type, the next line is an integer key that picks the concrete type to
                // build.
                if (rc.IsBase)
                {
                    var key = _s.ReadLine();
                    var keyNum = int.Parse(key);
                    rc = rc.GetType(keyNum);
                }

                var ob = rc.GetInstance();
                var acc = rc.GetAccessor(ob);

                var cr = (ComplexTypeInfo)rc;
                var count = cr.Fields.Count();

                // Each field is a name line followed by its value. Reading stops at the end of the
                // stream or once as many pairs have been read as the type has fields, so a type
                // with three fields takes at most three pairs, even if a name repeats.
                while (true)
                {
                    string key = _s.ReadLine();
                    if (key == null)
                        break;

                    var field = cr.GetField(key);
                    object value = Deserialize(field.Type.Type);
                    acc.Set(field.Index, value);

                    count--;
                    if (count == 0)
                        break;
                }

                return ob;
            }
        }
    }
}
