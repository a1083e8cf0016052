/*
 * Pairs a Millisecond threshold with a Comparison and tests durations against it. Durations can
 * come as a TimeSpan, a raw millisecond count or a Second. The static constructor registers the
 * threshold as field 0 and the comparison as field 1. The indexed accessors and the serializer use
 * that numbering and order. The number accessors carry the threshold as an int of milliseconds.
 * Shapes supplies the struct serializer's creator, reader and writer, and Activator returns a
 * Shapes as IActivator.
 */
using GeneratedCommon.Perf.Serialization;
using GeneratedCommon.Reflection;
using GeneratedCommon.Perf;
using GeneratedCommon.Serialization;
using ComparisonPse = GeneratedCommon.CommonTypes.Perf.ComparisonPse;
using MillisecondPse = GeneratedCommon.CommonTypes.Perf.MillisecondPse;
namespace GeneratedCommon.CommonTypes
{
	public struct TimeValueCondition : IRecordAccessor, IRecordNumberAccessor, ISerializable
	{
		private Millisecond _Value;
		private Comparison _Comparison;
	
		/// <summary>
		/// Converts the stored Millisecond to a TimeSpan and compares it with the operand, so both
		/// sides are TimeSpans.
		/// </summary>
		public bool Evaluate(System.TimeSpan other) => ((System.TimeSpan)Value).Evaluate(other, Comparison);
		/// <summary>
		/// Compares the raw millisecond value directly with the given count.
		/// </summary>
		public bool Evaluate(int otherMilliseconds) => Value.Value.Evaluate(otherMilliseconds, Comparison);
		/// <summary>
		/// Scales seconds to milliseconds before comparing: a Second holding 2 is compared as 2000.
		/// </summary>
		public bool Evaluate(Second other) => Value.Value.Evaluate(other.Value * 1000, Comparison);
		public Millisecond Value
		{
			get => _Value;
			set
			{
				_Value = value;
			}
		}
		public Comparison Comparison
		{
			get => _Comparison;
			set
			{
				_Comparison = value;
			}
		}
	
		public TimeValueCondition(Millisecond value = default, Comparison comparison = default)
		{
			_Value = value;
			_Comparison = comparison;
		}
		
		/// <summary>
		/// Registration happens on the first static member reference or explicit constructor call,
		/// not when a default value is created. These indexes must match the switches.
		/// </summary>
		static TimeValueCondition()
		{
			TypeRepository.Register(typeof(TimeValueCondition), new ComplexTypeInfo(typeof(TimeValueCondition), new RecordFieldInfo[]{
				new RecordFieldInfo(typeof(Millisecond), "value", 0, true),
				new RecordFieldInfo(typeof(Comparison), "comparison", 1, true),
			}, -450122461, () => default(TimeValueCondition)));
		}
	
		/// <summary>
		/// Unknown indexes give null.
		/// </summary>
		object IRecordAccessor.Get(int index)
		{
			switch(index)
			{
				case 0: return Value;
				case 1: return Comparison;
			}
			return null;
		}
		/// <summary>
		/// The threshold is reported as an int of milliseconds, and the comparison as its
		/// underlying int.
		/// </summary>
		Number IRecordNumberAccessor.GetNumber(int index)
		{
			switch (index)
			{
				case 0: return (int)Value;
				case 1: return (Number)(int)Comparison;
			}
			return default;
		}
		/// <summary>
		/// Index 0 requires a boxed Millisecond; a boxed int throws InvalidCastException, so plain
		/// millisecond counts belong in SetNumber.
		/// </summary>
		void IRecordAccessor.Set(int index, object value)
		{
			switch(index)
			{
				case 0: Value = (Millisecond)value; break;
				case 1: Comparison = (Comparison)value; break;
			}
		}
		void IRecordNumberAccessor.SetNumber(int index, Number value)
		{
			switch (index)
			{
				// Converts the Number to an int count first, then to Millisecond.
				case 0: Value = (Millisecond)(int)value; break;
				case 1: Comparison = (Comparison)(int)value; break;
			}
		}
	
		int GeneratedCommon.Perf.Serialization.ISerializable.Discriminator => 0;
		public void Serialize(ref GeneratedCommon.Perf.Serialization.Formatter f, Indexes i = default) 
		{
			// The milliseconds are written before the comparison, and Deserialize reads them in
			// that order. The Indexes parameter is not forwarded.
			MillisecondPse.Write(ref f, ref _Value, default);
			ComparisonPse.Write(ref f, ref _Comparison, default);
		}
		public void Deserialize(ref GeneratedCommon.Perf.Serialization.Parser p, Indexes i = default) 
		{
			MillisecondPse.Read(ref p, ref _Value, default);
			ComparisonPse.Read(ref p, ref _Comparison, default);
		}
		
		public struct Shapes : SActivator<TimeValueCondition>, SRead<TimeValueCondition>, SWrite<TimeValueCondition>, IActivator
		{
			/// <summary>
			/// The discriminator is ignored and a zeroed struct is returned; Discriminator is
			/// always 0.
			/// </summary>
			public TimeValueCondition CreateInstance(int discriminator) => new TimeValueCondition();
			object IActivator.CreateInstance(int discriminator) => CreateInstance(discriminator);
			public void Write(ref GeneratedCommon.Perf.Serialization.Formatter f, ref TimeValueCondition x, Indexes i = default) => GeneratedCommon.Perf.Serialization.SerializeExetnsions.WriteStruct(ref f, ref x, i);
			/// <summary>
			/// Forwards to ReadStruct, naming Shapes as the shape type, and returns its bool
			/// unchanged.
			/// </summary>
			public bool Read(ref GeneratedCommon.Perf.Serialization.Parser p, ref TimeValueCondition x, Indexes i = default) => GeneratedCommon.Perf.Serialization.SerializeExetnsions.ReadStruct<TimeValueCondition, TimeValueCondition.Shapes>(ref p, ref x, i);
		}
		/// <summary>
		/// Boxes a new default Shapes on each access; Shapes has no fields.
		/// </summary>
		public static IActivator Activator => default(Shapes);
	}
}
