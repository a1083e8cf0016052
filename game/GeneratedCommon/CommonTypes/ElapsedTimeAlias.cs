/*
 * Wraps a TimeSpan as a separate value type that converts implicitly to and from
 * WelneLio.Times.ElapsedTime through its TimeSpan value. Equality and hashing compare the wrapped
 * TimeSpan, so two aliases are equal when their tick counts are equal. Serialization reads and
 * writes the TimeSpan by reference through ElapsedTimeAliasExtensions.ValueRef, and Shapes.Read
 * reads into a local TimeSpan before wrapping it.
 */
using GeneratedCommon.Perf.Serialization;
using System;

namespace GeneratedCommon.CommonTypes
{
	public struct ElapsedTimeAlias : ITypeAlias<TimeSpan>, IEquatable<ElapsedTimeAlias>, ISerializable
	{
		readonly TimeSpan _value;

		/// <summary>
		/// Both conversions are implicit, so an alias can be passed where an ElapsedTime is
		/// expected, and the reverse, without a cast.
		/// </summary>
		public static implicit operator WelneLio.Times.ElapsedTime(ElapsedTimeAlias t) => new WelneLio.Times.ElapsedTime(t.Value);
		public static implicit operator ElapsedTimeAlias(WelneLio.Times.ElapsedTime t) => new ElapsedTimeAlias(t.Value);

		public override string ToString() => $"{Value}";

		public TimeSpan Value => _value;

		public ElapsedTimeAlias(TimeSpan value)
		{
			_value = value;
		}
		public static explicit operator TimeSpan(ElapsedTimeAlias x) => x._value;
		public static explicit operator ElapsedTimeAlias(TimeSpan x) => new ElapsedTimeAlias(x);
		public static bool operator ==(ElapsedTimeAlias x, ElapsedTimeAlias y) => (x._value == y._value);
		public static bool operator !=(ElapsedTimeAlias x, ElapsedTimeAlias y) => (x._value != y._value);
		public bool Equals(ElapsedTimeAlias other) => _value.Equals(other._value);
		public override bool Equals(object obj)
		{
			if(obj is ElapsedTimeAlias other) {
				return _value.Equals(other._value);
			}
			return false;
		}
		public override int GetHashCode() => _value.GetHashCode();

		public struct Shapes : SActivator<ElapsedTimeAlias>, SRead<ElapsedTimeAlias>, SWrite<ElapsedTimeAlias>
		{
			public ElapsedTimeAlias CreateInstance(int discriminator) => default(ElapsedTimeAlias);
			public void Write(ref Formatter f, ref ElapsedTimeAlias x, Indexes i = default) => SerializeExetnsions.Write(ref f, ref ElapsedTimeAliasExtensions.ValueRef(ref x), i);
			/// <summary>
			/// The result from SerializeExetnsions.Read is returned after x has been assigned from
			/// the local TimeSpan.
			/// </summary>
			public bool Read(ref Parser p, ref ElapsedTimeAlias x, Indexes i = default)
			{
				TimeSpan v = default(TimeSpan);
				var r = SerializeExetnsions.Read(ref p, ref v, i);
				x = (ElapsedTimeAlias)v;
				return r;
			}
		}
		/// <summary>
		/// Always 0, and Shapes.CreateInstance ignores its discriminator argument anyway.
		/// </summary>
		public int Discriminator => default;

		public void Serialize(ref Formatter f, Indexes i = default) => SerializeExetnsions.Write(ref f, ref ElapsedTimeAliasExtensions.ValueRef(ref this), i);
		public void Deserialize(ref Parser p, Indexes i = default) => SerializeExetnsions.Read(ref p, ref ElapsedTimeAliasExtensions.ValueRef(ref this), i);
		object ITypeAlias.Value => _value;
	}
}
