/*
 * Wraps a boxed key value so ints, longs and strings can serve as item ids, with hashing and
 * comparison done through that value. Equality uses object.Equals on the boxed values. An Identity
 * holding int 5 therefore differs from one holding long 5, while two Identities with null values
 * are equal. Ordering needs both values to be of the same comparable type.
 */
using System;
using GeneratedCommon;

namespace WelneLio.Inventories
{
    public struct Identity : IEquatable<Identity>, IComparable<Identity>, IComparable
    {
        public object Value { get; }
        public Identity(object value) { Value = value; }
        public Identity(int value) { Value = value; }
        /// <summary>
        /// A null int? boxes to null, which leaves HasValue false.
        /// </summary>
        public Identity(int? value) { Value = value; }
        public Identity(long value) { Value = value; }
        public Identity(long? value) { Value = value; }

        public bool HasValue => Value != null;
        public bool Equals(Identity other)
        {
            return Equals(Value, other.Value);
        }

        public override bool Equals(object obj)
        {
            if (obj is Identity) return Equals(Value, ((Identity)obj).Value);
            return false;
        }

        public override int GetHashCode()
        {
            return Value?.GetHashCode() ?? 0;
        }

        public static bool operator ==(Identity x,Identity y)
        {
            return Equals(x.Value, y.Value);
        }

        public static bool operator !=(Identity x,Identity y)
        {
            return !Equals(x.Value, y.Value);
        }

        public int CompareTo(Identity other)
        {
            // Value must be non-null and IComparable. The primitive CompareTo throws when
            // other.Value has a different type, such as a long compared against an int.
            return ((IComparable)Value).CompareTo(other.Value);
        }

        public int CompareTo(object obj)
        {
            return CompareTo((Identity)obj);
        }

        public int CompareTo(int obj)
        {
            return CompareTo(new Identity(obj));
        }

        public int CompareTo(long obj)
        {
            return CompareTo(new Identity(obj));
        }

        public int CompareTo<T>(T obj) where T : ITypeAlias<int>
        {
            return CompareTo(new Identity(obj.Value));
        }

        public int AsInt()
        {
            // Unboxing throws unless Value holds an int; IsInt tells whether this cast will
            // succeed.
            return (int)Value;
        }

        public bool IsInt()
        {
            return Value is int;
        }

        public override string ToString()
        {
            return Value?.ToString();
        }
    }
}
