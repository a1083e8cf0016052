/*
 * Pairs a double threshold with a Comparison and tests operands against it. It also connects the
 * pair to a generic record system and a binary serializer. The static constructor registers the
 * two fields under indexes 0 and 1. The boxed accessors, the Number accessors and the serializer
 * all follow that order: value first, comparison second. Shapes supplies creation, reading and
 * writing for the struct-based serializer, and Activator hands out a Shapes for callers that only
 * know IActivator.
 */
using GeneratedCommon.Perf.Serialization;
using GeneratedCommon.Reflection;
using GeneratedCommon.Perf;
using GeneratedCommon.Serialization;
using ComparisonPse = GeneratedCommon.CommonTypes.Perf.ComparisonPse;
namespace GeneratedCommon.CommonTypes
{
	public struct DoubleValueCondition : IRecordAccessor, IRecordNumberAccessor, ISerializable
	{
		private double _Value;
		private Comparison _Comparison;
	
		/// <summary>
		/// Calls Evaluate on the stored Value with the operand and the stored Comparison, so the
		/// result comes from that extension.
		/// </summary>
		public bool Evaluate(double other) => Value.Evaluate(other, Comparison);
		public double Value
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
	
		public DoubleValueCondition(double value = default, Comparison comparison = default)
		{
			_Value = value;
			_Comparison = comparison;
		}
		
		/// <summary>
		/// Runs the first time a static member such as Activator is referenced or an explicit
		/// constructor is called; producing a default value alone does not run it. The indexes
		/// registered here must match the switch cases below.
		/// </summary>
		static DoubleValueCondition()
		{
			TypeRepository.Register(typeof(DoubleValueCondition), new ComplexTypeInfo(typeof(DoubleValueCondition), new RecordFieldInfo[]{
				new RecordFieldInfo(typeof(double), "value", 0, true),
				new RecordFieldInfo(typeof(Comparison), "comparison", 1, true),
			}, -799480877, () => default(DoubleValueCondition)));
		}
	
		/// <summary>
		/// Unknown indexes return null instead of throwing.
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
		/// Comparison passes through int, so the number is its underlying enum value; an unknown
		/// index yields default(Number).
		/// </summary>
		Number IRecordNumberAccessor.GetNumber(int index)
		{
			switch (index)
			{
				case 0: return Value;
				case 1: return (Number)(int)Comparison;
			}
			return default;
		}
		/// <summary>
		/// Unboxing needs the exact boxed type: a boxed float or int at index 0 throws
		/// InvalidCastException, and null throws NullReferenceException. Unknown indexes are
		/// ignored.
		/// </summary>
		void IRecordAccessor.Set(int index, object value)
		{
			switch(index)
			{
				case 0: Value = (double)value; break;
				case 1: Comparison = (Comparison)value; break;
			}
		}
		void IRecordNumberAccessor.SetNumber(int index, Number value)
		{
			switch (index)
			{
				case 0: Value = (double)value; break;
				case 1: Comparison = (Comparison)(int)value; break;
			}
		}
	
		int GeneratedCommon.Perf.Serialization.ISerializable.Discriminator => 0;
		public void Serialize(ref GeneratedCommon.Perf.Serialization.Formatter f, Indexes i = default) 
		{
			// The field order is part of the format, and Deserialize must read the same fields in
			// the same order. The incoming Indexes are not passed on to the nested writes.
			GeneratedCommon.Perf.Serialization.SerializeExetnsions.Write(ref f, ref _Value, default);
			ComparisonPse.Write(ref f, ref _Comparison, default);
		}
		public void Deserialize(ref GeneratedCommon.Perf.Serialization.Parser p, Indexes i = default) 
		{
			GeneratedCommon.Perf.Serialization.SerializeExetnsions.Read(ref p, ref _Value, default);
			ComparisonPse.Read(ref p, ref _Comparison, default);
		}
		
		public struct Shapes : SActivator<DoubleValueCondition>, SRead<DoubleValueCondition>, SWrite<DoubleValueCondition>, IActivator
		{
			/// <summary>
			/// Ignores the discriminator and returns a zeroed struct; Discriminator is always 0 for
			/// this type.
			/// </summary>
			public DoubleValueCondition CreateInstance(int discriminator) => new DoubleValueCondition();
			object IActivator.CreateInstance(int discriminator) => CreateInstance(discriminator);
			public void Write(ref GeneratedCommon.Perf.Serialization.Formatter f, ref DoubleValueCondition x, Indexes i = default) => GeneratedCommon.Perf.Serialization.SerializeExetnsions.WriteStruct(ref f, ref x, i);
			/// <summary>
			/// Delegates to ReadStruct with Shapes as the shape argument and passes its bool result
			/// straight through.
			/// </summary>
			public bool Read(ref GeneratedCommon.Perf.Serialization.Parser p, ref DoubleValueCondition x, Indexes i = default) => GeneratedCommon.Perf.Serialization.SerializeExetnsions.ReadStruct<DoubleValueCondition, DoubleValueCondition.Shapes>(ref p, ref x, i);
		}
		/// <summary>
		/// Each access boxes a fresh default Shapes; the struct has no fields, so any instance
		/// works the same.
		/// </summary>
		public static IActivator Activator => default(Shapes);
	}
}
