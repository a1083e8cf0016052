/*
 * Wraps a float angle in degrees, with implicit conversions to and from WelneLio.Angle and
 * ShortAngle, both made through degree values. The value is kept as given and is not wrapped into
 * a range, so 370 stays 370. Serialization writes and reads the float by reference through
 * DegreeExtensions.ValueRef.
 */
using GeneratedCommon.Perf.Serialization;
using System;

namespace GeneratedCommon.CommonTypes
{
	public struct Degree : ITypeAlias<float>, IEquatable<Degree>, ISerializable
	{
		readonly float _value;

		public static implicit operator WelneLio.Angle(Degree t) => WelneLio.Angle.FromDegree(t.Value);
		public static implicit operator Degree(WelneLio.Angle t) => new Degree(t.Degree);
		public static implicit operator ShortAngle(Degree t) => ShortAngle.FromDegree(t.Value);
		public static implicit operator Degree(ShortAngle t) => new Degree(t.Degree);

		public override string ToString() => $"{Value}";

		public float Value => _value;

		public Degree(float value)
		{
			_value = value;
		}
		public static explicit operator float(Degree x) => x._value;
		public static explicit operator Degree(float x) => new Degree(x);
		/// <summary>
		/// The operators use IEEE comparison, so a NaN Degree is not == to itself, while Equals
		/// uses float.Equals, which treats NaN as equal to NaN.
		/// </summary>
		public static bool operator ==(Degree x, Degree y) => (x._value == y._value);
		public static bool operator !=(Degree x, Degree y) => (x._value != y._value);
		public bool Equals(Degree other) => _value.Equals(other._value);
		public override bool Equals(object obj)
		{
			if(obj is Degree other) {
				return _value.Equals(other._value);
			}
			return false;
		}
		public override int GetHashCode() => _value.GetHashCode();

		public struct Shapes : SActivator<Degree>, SRead<Degree>, SWrite<Degree>
		{
			public Degree CreateInstance(int discriminator) => default(Degree);
			public void Write(ref Formatter f, ref Degree x, Indexes i = default) => SerializeExetnsions.Write(ref f, ref DegreeExtensions.ValueRef(ref x), i);
			/// <summary>
			/// Reads into a local float, wraps it in x and returns the serializer's result.
			/// </summary>
			public bool Read(ref Parser p, ref Degree x, Indexes i = default)
			{
				float v = default(float);
				var r = SerializeExetnsions.Read(ref p, ref v, i);
				x = (Degree)v;
				return r;
			}
		}
		public int Discriminator => default;

		public void Serialize(ref Formatter f, Indexes i = default) => SerializeExetnsions.Write(ref f, ref DegreeExtensions.ValueRef(ref this), i);
		public void Deserialize(ref Parser p, Indexes i = default) => SerializeExetnsions.Read(ref p, ref DegreeExtensions.ValueRef(ref this), i);
		object ITypeAlias.Value => _value;
	}
}
