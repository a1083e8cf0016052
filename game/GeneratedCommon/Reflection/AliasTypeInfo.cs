/*
 * Describes a wrapper type whose instances carry one value of an underlying record type. Field
 * access is forwarded to that inner value, and GetAlias wraps a value back up through the
 * wrapper's one-argument constructor.
 */
using System;

namespace GeneratedCommon.Reflection
{
    public class AliasTypeInfo : RecordTypeInfo
    {
        public RecordTypeInfo OriginalType { get; }

        internal AliasTypeInfo(Type aliasType, RecordTypeInfo originalType)
        {
            Type = aliasType;
            OriginalType = originalType;
        }

        public override Type Type { get; }

        public override IRecordAccessor GetAccessor(object instance)
        {
            // The instance must implement ITypeAlias; otherwise the as-cast yields null and
            // reading Value throws.
            var v = (instance as ITypeAlias).Value;
            return OriginalType.GetAccessor(v);
        }

        public object GetAlias(object value)
        {
            return Activator.CreateInstance(Type, value);
        }
    }
}
