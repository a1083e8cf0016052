/*
 * Info for a value type T that counts as simple, so Cloner returns its values unchanged; its
 * arrays are plain T[].
 */
using System;

namespace GeneratedCommon.Reflection
{
    class PrimitiveTypeInfo<T> : RecordTypeInfo where T : struct
    {
        public override Type Type => typeof(T);
        public override bool IsSimple => true;
        public override object GetInstance() => null;
        public override Array GetArray(int length) => new T[length];
    }
}
