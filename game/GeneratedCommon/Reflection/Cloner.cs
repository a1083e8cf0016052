/*
 * Deep-copies a value by walking its type info from TypeRepository. Simple and enum values are
 * returned as they are. Arrays, nullables and aliases are unwrapped and rebuilt recursively.
 * Record types get a fresh instance whose fields are copied one by one through accessors, each
 * value cloned with its field's own type info.
 */
using System;
using System.Collections;

namespace GeneratedCommon.Reflection
{
    public static class Cloner
    {
        public static T Clone<T>(T x)
        {
            var t = typeof(T);
            var ti = TypeRepository.Get(t);
            return (T)Clone(x, ti);
        }

        private static object Clone(object x, RecordTypeInfo ti)
        {
            // Simple and enum values come back unchanged, null included, before the null check
            // below.
            if (ti.IsSimple || ti.IsEnum()) return x;
            if (x == null) return x;

            if (ti is ArrayTypeInfo arr)
            {
                var et = arr.ElementType;
                var list = x as IList;

                var count = list.Count;
                var dst = arr.GetArray(count);
                for (int i = 0; i < count; i++)
                {
                    dst.SetValue(Clone(list[i], et), i);
                }

                return dst;
            }

            if(ti is NullableTypeInfo nt)
            {
                return Clone(x, nt.ElementType);
            }

            if (ti is AliasTypeInfo a)
            {
                var alias = x as ITypeAlias;
                var v = Clone(alias.Value, a.OriginalType);
                return a.GetAlias(v);
            }

            // The declared info may describe a base type, so switching to the runtime type's info
            // makes the copy the same concrete type as x.
            if (ti.IsBase) ti = TypeRepository.Get(x.GetType());

            var y = ti.GetInstance();
            var accessorSrc = ti.GetAccessor(x);
            var accessorDst = ti.GetAccessor(y);

            // Anything reaching here must be a ComplexTypeInfo, or the cast throws. Source and
            // copy are paired by field Index, so both accessors must use the same numbering.
            var cti = (ComplexTypeInfo)ti;
            foreach (var info in cti.Fields)
            {
                accessorDst.Set(info.Index, Clone(accessorSrc.Get(info.Index), info.Type));
            }

            return y;
        }
    }
}
