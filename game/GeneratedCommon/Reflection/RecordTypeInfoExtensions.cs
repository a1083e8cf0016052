/*
 * Kind tests on a type info, used by Cloner and the serializer. Each is an is-check, so a subclass
 * of the named info also counts.
 */
namespace GeneratedCommon.Reflection
{
    public static class RecordTypeInfoExtensions
    {
        public static bool IsAlias(this RecordTypeInfo ti) => ti is AliasTypeInfo;
        public static bool IsArray(this RecordTypeInfo ti) => ti is ArrayTypeInfo;
        public static bool IsEmptyType(this RecordTypeInfo ti) => ti is EmptyTypeInfo;
        public static bool IsEnum(this RecordTypeInfo ti) => ti is EnumTypeInfo;
        public static bool IsNullable(this RecordTypeInfo ti) => ti is NullableTypeInfo;
    }
}
