/*
 * Describes one member of a merged family. Its Discriminator is the key MergedBaseTypeInfo.GetType
 * finds it by, and the serializer writes that value ahead of the record when IsChild is set.
 */
using System;
using System.Collections.Generic;

namespace GeneratedCommon.Reflection
{
    public class MergedChildTypeInfo : ComplexTypeInfo
    {
        public MergedChildTypeInfo(Type type, IEnumerable<RecordFieldInfo> fields, int hashCode, Func<object> getInstance, int? discriminator, Func<object, IRecordAccessor> getAccessor = null)
            : base(type, fields, hashCode, getInstance, getAccessor)
        {
            Discriminator = discriminator;
        }

        public override int? Discriminator { get; }
    }
}
