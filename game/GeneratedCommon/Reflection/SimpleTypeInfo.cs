/*
 * Info for any simple type T, reference types included: it has no instance and no accessor, and
 * its arrays are plain T[].
 */
using System;

namespace GeneratedCommon.Reflection
{
    class SimpleTypeInfo<T> : RecordTypeInfo
    {
        public override Type Type => typeof(T);
        public override bool IsSimple => true;
        public override object GetInstance() => null;
        public override Array GetArray(int length) => new T[length];
        public override IRecordAccessor GetAccessor(object instance) => null;
    }
}
