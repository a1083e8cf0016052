/*
 * Stores an angle in one byte, with 256 steps per full turn, so addition and subtraction wrap
 * around the circle through byte overflow. Radians and degrees come in by scaling and rounding,
 * and go out by reading the byte as signed, which maps it from -180 up to just under 180 degrees.
 * FromVector turns a direction into an angle through a table Atan2, and DirectionVector turns it
 * back through a table SinCos, with X negated on both sides.
 */
using GeneratedCommon.Perf.Serialization;
using System;
using System.Runtime.CompilerServices;

namespace GeneratedCommon.CommonTypes
{
	public struct ByteAngle : ITypeAlias<byte>, IEquatable<ByteAngle>, ISerializable
	{
		/// <summary>
		/// Each pair of factors is inverse: FromDegree(90) gives 90 * 0.7111111, which rounds to
		/// 64, and Degree then gives 64 * 1.40625 = 90.
		/// </summary>
		const float valuePerRadian = 40.743664f;
		const float valuePerDegree = 0.7111111f;

		readonly byte _value;

		/// <summary>
		/// The result of Math.Round is cast to int and then to byte, which keeps the low eight bits
		/// in an unchecked context, so out-of-range input wraps: FromDegree(-90) rounds to -64 and
		/// stores 192, and FromDegree(360) rounds to 256 and stores 0.
		/// </summary>
		static byte ConvertFromRadian(float radian) => (byte)(int)Math.Round((double)(radian * valuePerRadian));
		static byte ConvertFromDegree(float degree) => (byte)(int)Math.Round((double)(degree * valuePerDegree));

		public static ByteAngle FromRadian(float radian) => new ByteAngle(ConvertFromRadian(radian));
		public static ByteAngle FromDegree(float degree) => new ByteAngle(ConvertFromDegree(degree));

		/// <summary>
		/// The cast to sbyte reads 128 to 255 as negative, so 192 gives -64 * 1.40625 = -90 degrees
		/// and 128 gives -180.
		/// </summary>
		public float Radian => (sbyte)_value * 0.024543693f;
		public float Degree => (sbyte)_value * 1.40625f;

		/// <summary>
		/// Byte arithmetic wraps modulo 256, so 200 + 100 stores 44, which is the same point on the
		/// circle.
		/// </summary>
		public static ByteAngle operator +(ByteAngle x, ByteAngle y) => new ByteAngle((byte)(x._value + y._value));
		public static ByteAngle operator -(ByteAngle x, ByteAngle y) => new ByteAngle((byte)(x._value - y._value));
		public static ByteAngle operator *(int a, ByteAngle x) => new ByteAngle((byte)(a * x._value));
		public static ByteAngle operator *(ByteAngle x, int a) => new ByteAngle((byte)(a * x._value));
		/// <summary>
		/// Division works on the unsigned byte and truncates.
		/// </summary>
		public static ByteAngle operator /(ByteAngle x, int a) => new ByteAngle((byte)(x._value / a));

		/// <summary>
		/// Prints the raw step and its signed degrees, for example "64 (90)".
		/// </summary>
		public override string ToString() => $"{_value} ({Degree})";

		static float CounterclockwiseRadianFromUp(float x, float y)
		{
			// The negated x here pairs with the negated x in DirectionVector, so a change to one
			// must be made to both.
			return WelneLio.SinCosTableF.Atan2(-x, y);
		}

		public static ByteAngle FromVector(WelneLio.Vector v) => FromRadian(CounterclockwiseRadianFromUp(v.X, v.Y));
		public static ByteAngle FromVector(float x, float y) => FromRadian(CounterclockwiseRadianFromUp(x, y));
		public WelneLio.Vector DirectionVector
		{
			get
			{
				// The raw byte goes to the table angle as it is, with no conversion to radians.
				var angle = new WelneLio.SinCosTableF.Angle(_value);
				WelneLio.SinCosTableF.SinCos(angle, out var x, out var y);
				return new WelneLio.Vector(-x, y);
			}
		}

		public byte Value => _value;

		public ByteAngle(byte value)
		{
			_value = value;
		}
		public static explicit operator byte(ByteAngle x) => x._value;
		public static explicit operator ByteAngle(byte x) => new ByteAngle(x);
		public static bool operator ==(ByteAngle x, ByteAngle y) => (x._value == y._value);
		public static bool operator !=(ByteAngle x, ByteAngle y) => (x._value != y._value);

		public bool Equals(ByteAngle other) => _value.Equals(other._value);
		public override bool Equals(object obj)
		{
			if(obj is ByteAngle other) {
				return _value.Equals(other._value);
			}
			return false;
		}
		public override int GetHashCode() => _value.GetHashCode();

		public struct Shapes : SActivator<ByteAngle>, SRead<ByteAngle>, SWrite<ByteAngle>
		{
			public ByteAngle CreateInstance(int discriminator) => default(ByteAngle);
			public void Write(ref Formatter f, ref ByteAngle x, Indexes i = default)
				=> f.Write(ref Unsafe.As<ByteAngle, byte>(ref x), i);
			public bool Read(ref Parser p, ref ByteAngle x, Indexes i = default)
			{
				byte v = default(byte);
				var r = p.Read(ref v, i);
				x = (ByteAngle)v;
				return r;
			}
		}

		public int Discriminator => default;

		/// <summary>
		/// Writes the struct in place as its single byte field through Unsafe.As.
		/// </summary>
		public void Serialize(ref Formatter f, Indexes i = default)
			=> f.Write(ref Unsafe.As<ByteAngle, byte>(ref this), i);
		public void Deserialize(ref Parser p, Indexes i = default)
			=> p.Read(ref Unsafe.As<ByteAngle, byte>(ref this), i);
		object ITypeAlias.Value => _value;
	}
}
