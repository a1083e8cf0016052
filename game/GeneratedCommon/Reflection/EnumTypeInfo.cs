/*
 * Describes an enum type; GetValue turns an int back into a boxed enum of that type through
 * Enum.ToObject.
 */
using System;

namespace GeneratedCommon.Reflection
{
    public class EnumTypeInfo : RecordTypeInfo
    {
        internal EnumTypeInfo(Type t)
        {
            Type = t;
        }

        public override Type Type { get; }

        public object GetValue(int value)
        {
            return Enum.ToObject(Type, value);
        }
    }
}
