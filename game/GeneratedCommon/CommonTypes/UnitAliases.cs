using GeneratedCommon.Perf.Serialization;
using System;

namespace GeneratedCommon.CommonTypes
{
	/// <summary>
	/// A duration in whole milliseconds, in the pattern of IntPercentage: the wire form is a bare int.
	/// </summary>
	public struct Millisecond : ITypeAlias<int>
	{
		readonly int _value;
		public Millisecond(int value) { _value = value; }
		public int Value => _value;
		object ITypeAlias.Value => _value;
		public static explicit operator int(Millisecond x) => x._value;
		public static explicit operator Millisecond(int x) => new Millisecond(x);
		public static explicit operator TimeSpan(Millisecond x) => TimeSpan.FromMilliseconds(x._value);
		public struct Shapes : SActivator<Millisecond>, SRead<Millisecond>, SWrite<Millisecond>
		{
			public Millisecond CreateInstance(int discriminator) => default;
			public void Write(ref Formatter f, ref Millisecond x, Indexes i = default) => SerializeExetnsions.Write(ref f, ref MillisecondExtensions.ValueRef(ref x), i);
			public bool Read(ref Parser p, ref Millisecond x, Indexes i = default) => SerializeExetnsions.Read(ref p, ref MillisecondExtensions.ValueRef(ref x), i);
		}
	}

	/// <summary>
	/// A quotient as a double (1.0 is the whole); the wire form is a bare double.
	/// </summary>
	public struct Ratio : ITypeAlias<double>
	{
		readonly double _value;
		public Ratio(double value) { _value = value; }
		public double Value => _value;
		object ITypeAlias.Value => _value;
		public static explicit operator double(Ratio x) => x._value;
		public static explicit operator Ratio(double x) => new Ratio(x);
		public struct Shapes : SActivator<Ratio>, SRead<Ratio>, SWrite<Ratio>
		{
			public Ratio CreateInstance(int discriminator) => default;
			public void Write(ref Formatter f, ref Ratio x, Indexes i = default) => SerializeExetnsions.Write(ref f, ref RatioExtensions.ValueRef(ref x), i);
			public bool Read(ref Parser p, ref Ratio x, Indexes i = default) => SerializeExetnsions.Read(ref p, ref RatioExtensions.ValueRef(ref x), i);
		}
	}

	/// <summary>
	/// An angle in 65536 steps per full turn; conversions wrap modulo a turn, as ByteAngle does.
	/// </summary>
	public struct ShortAngle
	{
		const float valuePerDegree = 65536f / 360f;
		readonly ushort _value;
		ShortAngle(ushort value) { _value = value; }
		public static ShortAngle FromDegree(float degree) => new ShortAngle((ushort)(int)Math.Round((double)(degree * valuePerDegree)));
		/// <summary>
		/// Read as short, so results lie in [-180, 180) degrees.
		/// </summary>
		public float Degree => (short)_value / valuePerDegree;
	}

	public struct Second
	{
		readonly int _value;
		public Second(int value) { _value = value; }
		public int Value => _value;
	}

	// The aliases below are read and written only through their ValueRef (Array.cs): one field each.
	public struct Minute { readonly int _value; }

	/// <summary>
	/// A percentage as a double: 100 is the whole.
	/// </summary>
	public struct Percentage { readonly double _value; }

	/// <summary>
	/// Parts per million: 1_000_000 is the whole.
	/// </summary>
	public struct PerMillion { readonly int _value; }

	/// <summary>
	/// Parts per ten thousand: 10000 is the whole.
	/// </summary>
	public struct Permyriad { readonly int _value; }

	/// <summary>
	/// A whole-number percentage held in a short: 100 is the whole.
	/// </summary>
	public struct ShortPercentage { readonly short _value; }
}

namespace GeneratedCommon.CommonTypes.Perf
{
	public static class MillisecondPse
	{
		public static void Write(this ref Formatter f, ref Millisecond x, Indexes i = default) => f.Write<Millisecond, Millisecond.Shapes>(ref x, i);
		public static bool Read(this ref Parser p, ref Millisecond x, Indexes i = default) => p.Read<Millisecond, Millisecond.Shapes>(ref x, i);
	}

	public static class RatioPse
	{
		public static void Write(this ref Formatter f, ref Ratio x, Indexes i = default) => f.Write<Ratio, Ratio.Shapes>(ref x, i);
		public static bool Read(this ref Parser p, ref Ratio x, Indexes i = default) => p.Read<Ratio, Ratio.Shapes>(ref x, i);
	}
}
