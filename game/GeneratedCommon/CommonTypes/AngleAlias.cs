/*
 * Wraps a single float angle, held in radians, so it converts implicitly to and from Angle and
 * explicitly to and from a raw float. Equality, hashing and text all use that float, and it
 * serializes as that one float. The nested Shapes struct lets generic readers and writers create,
 * write and read the value through a type argument.
 */
using System;
using GeneratedCommon.Perf.Serialization;
using WelneLio;

namespace GeneratedCommon.CommonTypes
{
    public struct AngleAlias : ITypeAlias<float>, IEquatable<AngleAlias>, ISerializable
    {
        private readonly float _value;

        public AngleAlias(float value) => _value = value;

        /// <summary>
        /// Both Angle conversions go through radians, so an Angle passed in and read back keeps its
        /// radian measure.
        /// </summary>
        public static implicit operator Angle(AngleAlias t) => Angle.FromRadian(t.Value);
        public static implicit operator AngleAlias(Angle t) => new AngleAlias(t.Radian);

        public override string ToString() => Value.ToString();


        public float Value   => _value;
        object ITypeAlias.Value  => _value;
        public static explicit operator float(AngleAlias x) => x._value;

        public static explicit operator AngleAlias(float x) => new AngleAlias(x);

        /// <summary>
        /// == compares the floats directly while Equals uses float.Equals, so a NaN value is
        /// unequal to itself under == but equal under Equals and in hashed collections.
        /// </summary>
        public static bool operator ==(AngleAlias x, AngleAlias y) => x._value == y._value;

        public static bool operator !=(AngleAlias x, AngleAlias y) => !(x._value == y._value);


        public bool Equals(AngleAlias other) => _value.Equals(other._value);


        public override bool Equals(object obj) => obj is AngleAlias s && _value.Equals(s._value);


        public override int GetHashCode() => _value.GetHashCode();


        #region serialize

        public int Discriminator => 0;

        public void Serialize(ref Formatter f, Indexes i = default) => f.Write(ref AngleAliasExtensions.ValueRef(ref this), i);
        public void Deserialize(ref Parser p, Indexes i = default) => p.Read(ref AngleAliasExtensions.ValueRef(ref this), i);

        public struct Shapes : SActivator<AngleAlias>, SRead<AngleAlias>, SWrite<AngleAlias>
        {
            public AngleAlias CreateInstance(int discriminator) => default;

            public void Write(ref Formatter f, ref AngleAlias x, Indexes i = default) => f.Write(ref AngleAliasExtensions.ValueRef(ref x), i);

            /// <summary>
            /// x is overwritten with whatever v holds after the call, and the parser's success flag
            /// is passed back unchanged.
            /// </summary>
            public bool Read(ref Parser p, ref AngleAlias x, Indexes i = default)
            {
                float v = default;
                var b = p.Read(ref v, i);
                x = (AngleAlias)v;
                return b;
            }
        }

        #endregion 
    }
}
