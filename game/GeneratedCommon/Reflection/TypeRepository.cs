/*
 * Maps each runtime Type to its RecordTypeInfo in one static table, which the static constructor
 * seeds with primitive entries. Get looks a type up first. On a miss it builds arrays, enums,
 * nullables, types named Null and alias types, recursing into element or origin types and caching
 * the result. Failing that, it runs the type's static initializer and looks again. Find resolves a
 * simple type name across loaded assemblies, then goes through Get.
 */
using System;
using System.Linq;
using System.Collections.Generic;

using GeneratedCommon.Collections;

namespace GeneratedCommon.Reflection
{
    public static class TypeRepository
    {
        private static CompactDictionary<Type, RecordTypeInfo, TypeEqualityComparer> _table;
        /// <summary>
        /// Only writes take this lock; the lookups in Get and FindPureType read the table without
        /// it.
        /// </summary>
        private static object _writeLock;

        /// <summary>
        /// Runs once before any other member of the class is used, so the primitive entries are
        /// added directly without the lock.
        /// </summary>
        static TypeRepository()
        {
            _table = new CompactDictionary<Type, RecordTypeInfo, TypeEqualityComparer>(2048);
            _writeLock = new object();
            InitializePrimitives();
        }

        public static void Register(Type t, RecordTypeInfo info)
        {
            lock (_writeLock)
                _table.Add(t, info);
        }

        /// <summary>
        /// For int[], the table misses, GetCompoundType resolves int to its primitive entry and
        /// wraps it in an ArrayTypeInfo, and Get registers that under int[], so the next call
        /// returns from this first lookup.
        /// </summary>
        public static RecordTypeInfo Get(Type t)
        {
            if (_table.TryGet(t, out RecordTypeInfo info)) return info;
            
            var ci = GetCompoundType(t);
            
            if (ci != null)
            {
                Register(t, ci);
                return ci;
            }

            // Types that are neither compound nor already registered can only be found after their
            // static initializer has run; otherwise ArgumentException.
            return FindPureType(t) 
                ?? throw new ArgumentException("type " + t.FullName + " not found");
        }

        #region Aliases

        /// <summary>
        /// Nested forms recurse through Get for each layer: int?[] resolves int?, which resolves
        /// int.
        /// </summary>
        private static RecordTypeInfo GetCompoundType(Type t)
        {
            if (t.IsArray)
            {
                var eleInfo = Get(t.GetElementType());
                return new ArrayTypeInfo(eleInfo);
            }
            
            if (t.IsEnum)
            {
                return new EnumTypeInfo(t);
            }

            if (t.IsGenericType && t.GetGenericTypeDefinition() == typeof(Nullable<>))
            {
                var eleInfo = Get(t.GetGenericArguments()[0]);
                return new NullableTypeInfo(eleInfo);
            }

            // Matches on the simple name only, so any type called Null in any namespace maps to
            // the shared empty entry.
            if (t.Name == "Null")
            {
                return EmptyTypeInfo.Instance;
            }

            // The alias's origin must itself resolve through Get before the alias entry is built.
            var aliasOrigin = t.GetAliasOrigin();
            if (aliasOrigin != null)
            {
                var oriInfo = Get(aliasOrigin);
                return new AliasTypeInfo(t, oriInfo);
            }
            return null;
        }
        #endregion

        /// <summary>
        /// Returns null rather than throwing when the type stays unregistered, leaving Get to raise
        /// the error.
        /// </summary>
        private static RecordTypeInfo FindPureType(Type t)
        {
            // already registered?
            if (_table.TryGet(t, out RecordTypeInfo info)) return info;

            // check if the type is a valid format by calling the initializer
            bool error = false;
            // CLR primitives and types in the System namespace skip the initializer and are found
            // only if already in the table.
            if (!t.IsPrimitive && t.Namespace != "System")
            {
                try
                {
                    // If the initializer registers the type, the second lookup below finds it; if
                    // it throws, the failure surfaces as InvalidOperationException.
                    t.TypeInitializer?.Invoke(null, null);
                }
                catch (Exception)
                {
                    error = true;
                }

                if (error)
                    throw new InvalidOperationException("Type error: the " + t.Name + " is not supported.");
            }

            if (_table.TryGet(t, out RecordTypeInfo info2)) return info2;
            return null;
        }

        /// <summary>
        /// Returns null when no loaded type has the name, but Get still throws if a type is found
        /// yet cannot be resolved.
        /// </summary>
        public static RecordTypeInfo Find(string typeName)
        {
            var type = FindType(typeName);
            if (type == null) return null;
            return Get(type);
        }

        private static Type FindType(string typeName)
        {
            var assemblies = AppDomain.CurrentDomain.GetAssemblies();
            foreach (var a in assemblies)
            {
                // Compares the simple Name only, ignoring namespace, and takes the first match in
                // the order the assemblies are returned. Generic types carry their arity suffix,
                // as in List`1.
                var type = a.GetTypes().FirstOrDefault(t => t.Name == typeName);
                if (type != null) return type;
            }
            return null;
        }

        private static void InitializePrimitives()
        {
            _table.Add(typeof(byte), new PrimitiveTypeInfo<byte>());
            _table.Add(typeof(sbyte), new PrimitiveTypeInfo<sbyte>());
            _table.Add(typeof(short), new PrimitiveTypeInfo<short>());
            _table.Add(typeof(ushort), new PrimitiveTypeInfo<ushort>());
            _table.Add(typeof(int), new PrimitiveTypeInfo<int>());
            _table.Add(typeof(uint), new PrimitiveTypeInfo<uint>());
            _table.Add(typeof(long), new PrimitiveTypeInfo<long>());
            _table.Add(typeof(ulong), new PrimitiveTypeInfo<ulong>());
            _table.Add(typeof(bool), new PrimitiveTypeInfo<bool>());
            _table.Add(typeof(TimeSpan), new PrimitiveTypeInfo<TimeSpan>());
            _table.Add(typeof(DateTime), new PrimitiveTypeInfo<DateTime>());
            _table.Add(typeof(DateTimeOffset), new PrimitiveTypeInfo<DateTimeOffset>());
            _table.Add(typeof(float), new PrimitiveTypeInfo<float>());
            _table.Add(typeof(double), new PrimitiveTypeInfo<double>());
            _table.Add(typeof(decimal), new PrimitiveTypeInfo<decimal>());
            // string gets a SimpleTypeInfo, unlike the value types above.
            _table.Add(typeof(string), new SimpleTypeInfo<string>());
        }

        /// <summary>
        /// Compares types with Type equality and hashes them with the type's own GetHashCode.
        /// </summary>
        private struct TypeEqualityComparer : IEqualityComparer<Type>
        {
            public bool Equals(Type x, Type y) => x == y;

            public int GetHashCode(Type obj) => obj.GetHashCode();
        }
    }
}
