/*
 * Singleton info for a type with no content: every member returns null, and the serializer writes
 * nothing at all for its values.
 */
using System;

namespace GeneratedCommon.Reflection
{
    class EmptyTypeInfo : RecordTypeInfo
    {
        private EmptyTypeInfo()
        {
        }

        public override Type Type => null;
        public override IRecordAccessor GetAccessor(object instance) => null;

        public override Array GetArray(int length) => null;

        public override object GetInstance() => null;

        public static readonly EmptyTypeInfo Instance = new EmptyTypeInfo();
    }
}
