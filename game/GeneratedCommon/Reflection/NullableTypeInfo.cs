/*
 * Describes Nullable<T> over an element type info; MakeGenericType throws unless the element is a
 * non-nullable value type, and Cloner unwraps to the element.
 */
using System;

namespace GeneratedCommon.Reflection
{
    public class NullableTypeInfo : RecordTypeInfo
    {
        public RecordTypeInfo ElementType { get; }

        internal NullableTypeInfo(RecordTypeInfo elementType)
        {
            ElementType = elementType;
        }

        public override Type Type => typeof(Nullable<>).MakeGenericType(ElementType.Type);
    }
}
