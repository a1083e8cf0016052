/*
 * Describes an array type through the info of its element type, from which the array's Type, its
 * storage and new element instances are all derived.
 */
using System;

namespace GeneratedCommon.Reflection
{
    public class ArrayTypeInfo : RecordTypeInfo
    {
        public RecordTypeInfo ElementType { get; }

        internal ArrayTypeInfo(RecordTypeInfo elementType)
        {
            ElementType = elementType;
        }

        public override Type Type => ElementType.Type.MakeArrayType();

        public override Array GetArray(int length)
        {
            // For a jagged array such as int[][], the element is itself an array info, so an array
            // of int[] is made directly. Otherwise the element info makes a flat array, for
            // example new int[length] for a primitive.
            return ElementType is ArrayTypeInfo ? Array.CreateInstance(ElementType.Type, length) : ElementType.GetArray(length);
        }

        public override object GetInstance()
        {
            return ElementType.GetInstance();
        }
    }
}
