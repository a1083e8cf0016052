/*
 * Lets several value types be handled by reference as the single primitive they hold, and wraps a
 * T[] in Array<T> so the Formatter/Parser machinery can serialize it. Each ValueRef or AsInt
 * method uses Unsafe.As to reinterpret a ref to the wrapper as a ref to its stored value.
 * Serializers can then fill the wrapper in place with no copy. Array<T> relies on this for its own
 * Serialize and Deserialize. The nested Shapes structs give the generic serializer its create,
 * write and read trio, and write the Comparison and DayOfWeekAlias enums as int.
 */
using System;
using System.Runtime.CompilerServices;
using GeneratedCommon.Perf.Serialization;

namespace GeneratedCommon.CommonTypes
{
    /// <summary>
    /// Holds one array reference and nothing else; ValueRef depends on that, so adding a field
    /// would make ValueRef point at the wrong data.
    /// </summary>
    public struct Array<T> : ITypeAlias<T[]>, ITypeAlias, IEquatable<Array<T>>, ISerializable
    {
        private readonly T[] _value;

        /// <summary>
        /// Returns the wrapped array itself, not a copy, so element changes are seen through every
        /// Array&lt;T&gt; holding the same reference.
        /// </summary>
        public T[] Value {
            get {
                return _value;
            }
        }

        object ITypeAlias.Value {
            get {
                return _value;
            }
        }

        /// <summary>
        /// Stores the reference as given; null is accepted and is the same state as
        /// default(Array&lt;T&gt;).
        /// </summary>
        public Array(T[] value) {
            _value = value;
        }

        public static explicit operator T[](Array<T> x) {
            return x._value;
        }

        public static explicit operator Array<T>(T[] x) {
            return new Array<T>(x);
        }

        /// <summary>
        /// Compares array references, not contents: wrappers around two distinct arrays with equal
        /// elements are unequal, and two null wrappers are equal.
        /// </summary>
        public static bool operator ==(Array<T> x, Array<T> y) {
            return x._value == y._value;
        }

        public static bool operator !=(Array<T> x, Array<T> y) {
            return !(x._value == y._value);
        }

        /// <summary>
        /// Same rule as ==: null equals only null, and otherwise the array's Equals decides, which
        /// for arrays is reference identity.
        /// </summary>
        public bool Equals(Array<T> other) {
            if ((object)this._value == null) {
                return (object)other._value == null;
            }
            if ((object)other._value == null) {
                return false;
            }
            return this._value.Equals(other._value);
        }

        public override bool Equals(object obj) {
            return obj is Array<T> && Equals((Array<T>)obj);
        }

        /// <summary>
        /// Returns 0 for null and the array's reference-based hash otherwise, matching Equals so
        /// that equal wrappers hash alike.
        /// </summary>
        public override int GetHashCode() {
            return this._value == null ? 0 : this._value.GetHashCode();
        }

        /// <summary>
        /// Always 0; Shapes.CreateInstance ignores the discriminator anyway.
        /// </summary>
        public int Discriminator {
            get {
                return 0;
            }
        }

        /// <summary>
        /// Hands the formatter a ref to _value itself through ValueRef, so the array overload of
        /// Write sees the wrapped array without copying the struct.
        /// </summary>
        public void Serialize(ref Formatter f, Indexes i = default(Indexes)) {
            f.Write<T>(ref ArrayExtensions.ValueRef(ref this), i);
        }

        /// <summary>
        /// The parser stores the array it reads straight into the readonly _value field through the
        /// reinterpreted ref; this is how a readonly wrapper gets its content.
        /// </summary>
        public void Deserialize(ref Parser p, Indexes i = default(Indexes)) {
            p.Read<T>(ref ArrayExtensions.ValueRef(ref this), i);
        }

        /// <summary>
        /// Stateless type passed as a type argument to the generic serializer: CreateInstance gives
        /// a wrapper around a null array for any discriminator, and Write and Read move the array
        /// through the formatter and parser.
        /// </summary>
        public struct Shapes : SActivator<Array<T>>, SRead<Array<T>>, SWrite<Array<T>>
        {
            public Array<T> CreateInstance(int discriminator) {
                return default(Array<T>);
            }

            public void Write(ref Formatter f, ref Array<T> x, Indexes i = default(Indexes)) {
                f.Write<T>(ref ArrayExtensions.ValueRef(ref x), i);
            }

            /// <summary>
            /// Reads into a local and wraps it afterwards, so x is overwritten even when the parser
            /// returns false, with whatever the parser left in val (null if it never set it).
            /// </summary>
            public bool Read(ref Parser p, ref Array<T> x, Indexes i = default(Indexes)) {
                T[] val = default(T[]);
                bool result = p.Read<T>(ref val, i);
                x = (Array<T>)val;
                return result;
            }
        }
    }
}

namespace GeneratedCommon.CommonTypes
{
    public static class ArrayExtensions
    {
        /// <summary>
        /// Valid only because Array&lt;T&gt; has exactly one field, of type T[]; the returned ref
        /// aliases the caller's struct, so writes through it change that struct.
        /// </summary>
        public static ref T[] ValueRef<T>(this ref Array<T> x) {
            return ref Unsafe.As<Array<T>, T[]>(ref x);
        }
    }
}

namespace GeneratedCommon.CommonTypes
{
    public static class BitArray32Extensions
    {
        /// <summary>
        /// Same reinterpretation as Array&lt;T&gt;.ValueRef; correct only if BitArray32 is laid out
        /// as a single int, and the same holds for each ValueRef below with its own primitive.
        /// </summary>
        public static ref int ValueRef(this ref BitArray32 x) {
            return ref Unsafe.As<BitArray32, int>(ref x);
        }
    }
}

namespace GeneratedCommon.CommonTypes
{
    public static class BitArray64Extensions
    {
        public static ref long ValueRef(this ref BitArray64 x) {
            return ref Unsafe.As<BitArray64, long>(ref x);
        }
    }
}

namespace GeneratedCommon.CommonTypes
{
    public static class ByteAngleExtensions
    {
        public static ref byte ValueRef(this ref ByteAngle x) {
            return ref Unsafe.As<ByteAngle, byte>(ref x);
        }
    }
}

namespace GeneratedCommon.CommonTypes
{
    public static class ComparisonExtensions
    {
        private static ref int AsInt(this ref Comparison x) {
            return ref Unsafe.As<Comparison, int>(ref x);
        }

        public struct Shapes : SActivator<Comparison>, SRead<Comparison>, SWrite<Comparison>
        {
            /// <summary>
            /// Returns default(Comparison), whose integer value is 0, for any discriminator.
            /// </summary>
            public Comparison CreateInstance(int discriminator) {
                return default(Comparison);
            }

            /// <summary>
            /// Enums go on the wire as their int value, so renumbering a member changes what
            /// earlier data reads back as.
            /// </summary>
            public void Write(ref Formatter f, ref Comparison x, Indexes i = default(Indexes)) {
                f.Write((int)x);
            }

            /// <summary>
            /// Any int that is read is cast unchecked, so a number with no named member still
            /// becomes a Comparison; on a failed read x is still assigned val.
            /// </summary>
            public bool Read(ref Parser p, ref Comparison x, Indexes i = default(Indexes)) {
                int val = default(int);
                bool result = p.Read(out val);
                x = (Comparison)val;
                return result;
            }
        }
    }
}

namespace GeneratedCommon.CommonTypes
{
    public static class DayOfWeekAliasExtensions
    {
        private static ref int AsInt(this ref DayOfWeekAlias x) {
            return ref Unsafe.As<DayOfWeekAlias, int>(ref x);
        }

        public struct Shapes : SActivator<DayOfWeekAlias>, SRead<DayOfWeekAlias>, SWrite<DayOfWeekAlias>
        {
            public DayOfWeekAlias CreateInstance(int discriminator) {
                // Unlike Comparison, the starting value is the named Sunday member rather than
                // default.
                return DayOfWeekAlias.Sunday;
            }

            public void Write(ref Formatter f, ref DayOfWeekAlias x, Indexes i = default(Indexes)) {
                f.Write((int)x);
            }

            public bool Read(ref Parser p, ref DayOfWeekAlias x, Indexes i = default(Indexes)) {
                int val = default(int);
                bool result = p.Read(out val);
                x = (DayOfWeekAlias)val;
                return result;
            }
        }
    }
}

namespace GeneratedCommon.CommonTypes
{
    public static class DegreeExtensions
    {
        public static ref float ValueRef(this ref Degree x) {
            return ref Unsafe.As<Degree, float>(ref x);
        }
    }
}

namespace GeneratedCommon.CommonTypes
{
    public static class ElapsedTimeAliasExtensions
    {
        public static ref TimeSpan ValueRef(this ref ElapsedTimeAlias x) {
            return ref Unsafe.As<ElapsedTimeAlias, TimeSpan>(ref x);
        }
    }
}

namespace GeneratedCommon.CommonTypes
{
    public static class Id64Extensions
    {
        public static ref long ValueRef<TAssociated>(this ref Id64<TAssociated> x) {
            return ref Unsafe.As<Id64<TAssociated>, long>(ref x);
        }
    }
}

namespace GeneratedCommon.CommonTypes
{
    public static class IdExtensions
    {
        public static ref int ValueRef<TAssociated>(this ref Id<TAssociated> x) {
            return ref Unsafe.As<Id<TAssociated>, int>(ref x);
        }
    }
}

namespace GeneratedCommon.CommonTypes
{
    public static class IntPercentageExtensions
    {
        public static ref int ValueRef(this ref IntPercentage x) {
            return ref Unsafe.As<IntPercentage, int>(ref x);
        }
    }
}

namespace GeneratedCommon.CommonTypes
{
    public static class MillisecondExtensions
    {
        public static ref int ValueRef(this ref Millisecond x) {
            return ref Unsafe.As<Millisecond, int>(ref x);
        }
    }
}

namespace GeneratedCommon.CommonTypes
{
    public static class MinuteExtensions
    {
        public static ref int ValueRef(this ref Minute x) {
            return ref Unsafe.As<Minute, int>(ref x);
        }
    }
}

namespace GeneratedCommon.CommonTypes
{
    public static class PercentageExtensions
    {
        public static ref double ValueRef(this ref Percentage x) {
            return ref Unsafe.As<Percentage, double>(ref x);
        }
    }
}

namespace GeneratedCommon.CommonTypes
{
    public static class PerMillionExtensions
    {
        public static ref int ValueRef(this ref PerMillion x) {
            return ref Unsafe.As<PerMillion, int>(ref x);
        }
    }
}

namespace GeneratedCommon.CommonTypes
{
    public static class PermyriadExtensions
    {
        public static ref int ValueRef(this ref Permyriad x) {
            return ref Unsafe.As<Permyriad, int>(ref x);
        }
    }
}

namespace GeneratedCommon.CommonTypes
{
    public static class RatioExtensions
    {
        public static ref double ValueRef(this ref Ratio x) {
            return ref Unsafe.As<Ratio, double>(ref x);
        }
    }
}

namespace GeneratedCommon.CommonTypes
{
    public static class SecondExtensions
    {
        public static ref int ValueRef(this ref Second x) {
            return ref Unsafe.As<Second, int>(ref x);
        }
    }
}

namespace GeneratedCommon.CommonTypes
{
    public static class ShortAngleExtensions
    {
        public static ref ushort ValueRef(this ref ShortAngle x) {
            return ref Unsafe.As<ShortAngle, ushort>(ref x);
        }
    }
}

namespace GeneratedCommon.CommonTypes
{
    public static class ShortPercentageExtensions
    {
        public static ref short ValueRef(this ref ShortPercentage x) {
            return ref Unsafe.As<ShortPercentage, short>(ref x);
        }
    }
}
