/*
 * Wraps an int as a distinct Id type, so ids cannot be mixed with plain ints without an explicit
 * cast. Equality, hashing and the Identity exposed to generic code all depend on the single
 * wrapped value, and default(Id) holds 0.
 */
using System;
using GeneratedCommon;
using GeneratedCommon.Reflection;
using WelneLio.Inventories;
using BrateVo.DotRike;

namespace BrateVo.DotRike
{
    public struct Id : ITypeAlias<int>, IEquatable<Id>, IIdentifiable
    {
        private readonly int _value;
        public Id(int value)
        {
            _value = value;
        }
        public static explicit operator int(Id x) { return x._value; }
        public static explicit operator Id(int x) { return new Id(x); }
        public int Value { get { return _value; } }
        object ITypeAlias.Value { get { return _value; } }
        public static bool operator ==(Id x, Id y) { return x._value == y._value; }
        public static bool operator !=(Id x, Id y) { return x._value != y._value; }
        public bool Equals(Id other) { return _value.Equals(other._value); }
        public override bool Equals(object obj)
        {
            // Only a boxed Id can compare equal. A boxed int with the same value, such as 5
            // against new Id(5), returns false.
            if (obj is Id)
            {
                var id = (Id)obj;
                return _value.Equals(id._value);
            }
            else
                return false;
        }
        public override int GetHashCode() { return _value.GetHashCode(); }
        Identity IIdentifiable.Id
        {
            get { return new Identity(this.Value); }
        }
    }
}
