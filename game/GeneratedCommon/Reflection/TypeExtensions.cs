/*
 * Reflection helpers that wrap a type in Nullable<T> on request, detect Nullable<T>, and recognise
 * alias types by the ITypeAlias interfaces they implement.
 */
using System;
using System.Linq;

namespace GeneratedCommon.Reflection
{
    public static class TypeExtensions
    {
        public static Type MakeNullable(this Type t, bool isNullable) =>
            isNullable ? typeof(Nullable<>).MakeGenericType(t) : t;

        public static bool IsNullable(this Type t) =>
            t.IsGenericType && t.GetGenericTypeDefinition() == typeof(Nullable<>);

        public static bool IsAlias(this Type t) => typeof(ITypeAlias).IsAssignableFrom(t);

        /// <summary>
        /// Null when no ITypeAlias&lt;T&gt; interface is implemented; otherwise the T of the first
        /// one found.
        /// </summary>
        public static Type GetAliasOrigin(this Type t) =>
            GetAliasInterfaceType(t)?.GetGenericArguments()[0];

        public static Type GetAliasInterfaceType(this Type t) =>
            t.GetInterfaces().FirstOrDefault(i => i.IsGenericType && i.GetGenericTypeDefinition() == typeof(ITypeAlias<>));
    }
}
