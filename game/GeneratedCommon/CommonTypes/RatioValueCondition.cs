/*
 * Pairs a Ratio threshold with a Comparison and tests a fraction, computed from an amount and a
 * maximum, against it. The static constructor registers the ratio as field 0 and the comparison as
 * field 1. The boxed and Number accessors use that numbering, and the serializer writes the fields
 * in that order. The number accessors move the ratio as a double through Ratio's conversions.
 * Shapes supplies serializer creation, reading and writing, and Activator hands one out as
 * IActivator.
 */
using GeneratedCommon.Perf.Serialization;
using GeneratedCommon.Reflection;
using GeneratedCommon.Perf;
using GeneratedCommon.Serialization;
using ComparisonPse = GeneratedCommon.CommonTypes.Perf.ComparisonPse;
using RatioPse = GeneratedCommon.CommonTypes.Perf.RatioPse;
namespace GeneratedCommon.CommonTypes
{
	public struct RatioValueCondition : IRecordAccessor, IRecordNumberAccessor, ISerializable
	{
		private Ratio _Value;
		private Comparison _Comparison;
	
		/// <summary>
		/// Divides first and compares the quotient with the ratio's inner value: with other 30 and
		/// max 120 the fraction is 0.25. A max of zero gives +Infinity for a positive amount and
		/// NaN for 0/0, following double division rules.
		/// </summary>
		public bool Evaluate(double other, double max) => Value.Value.Evaluate(other / max, Comparison);
		public Ratio Value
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
	
		public RatioValueCondition(Ratio value = default, Comparison comparison = default)
		{
			_Value = value;
			_Comparison = comparison;
		}
		
		/// <summary>
		/// Runs on the first static member reference or explicit constructor call; a default value
		/// does not trigger it. Keep these indexes matching the switches.
		/// </summary>
		static RatioValueCondition()
		{
			TypeRepository.Register(typeof(RatioValueCondition), new ComplexTypeInfo(typeof(RatioValueCondition), new RecordFieldInfo[]{
				new RecordFieldInfo(typeof(Ratio), "value", 0, true),
				new RecordFieldInfo(typeof(Comparison), "comparison", 1, true),
			}, -778156025, () => default(RatioValueCondition)));
		}
	
		/// <summary>
		/// Indexes other than 0 and 1 return null.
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
		/// The ratio is returned through its double conversion; the comparison through its
		/// underlying int value.
		/// </summary>
		Number IRecordNumberAccessor.GetNumber(int index)
		{
			switch (index)
			{
				case 0: return (double)Value;
				case 1: return (Number)(int)Comparison;
			}
			return default;
		}
		void IRecordAccessor.Set(int index, object value)
		{
			switch(index)
			{
				// Index 0 needs a boxed Ratio, so a boxed double throws InvalidCastException.
				// Numeric input should go through SetNumber, which converts via double.
				case 0: Value = (Ratio)value; break;
				case 1: Comparison = (Comparison)value; break;
			}
		}
		void IRecordNumberAccessor.SetNumber(int index, Number value)
		{
			switch (index)
			{
				case 0: Value = (Ratio)(double)value; break;
				case 1: Comparison = (Comparison)(int)value; break;
			}
		}
	
		int GeneratedCommon.Perf.Serialization.ISerializable.Discriminator => 0;
		public void Serialize(ref GeneratedCommon.Perf.Serialization.Formatter f, Indexes i = default) 
		{
			// Writes the ratio before the comparison, and Deserialize reads them back in the same
			// order. The Indexes parameter is not passed down.
			RatioPse.Write(ref f, ref _Value, default);
			ComparisonPse.Write(ref f, ref _Comparison, default);
		}
		public void Deserialize(ref GeneratedCommon.Perf.Serialization.Parser p, Indexes i = default) 
		{
			RatioPse.Read(ref p, ref _Value, default);
			ComparisonPse.Read(ref p, ref _Comparison, default);
		}
		
		public struct Shapes : SActivator<RatioValueCondition>, SRead<RatioValueCondition>, SWrite<RatioValueCondition>, IActivator
		{
			/// <summary>
			/// The discriminator is unused; a zeroed struct comes back, matching Discriminator 0.
			/// </summary>
			public RatioValueCondition CreateInstance(int discriminator) => new RatioValueCondition();
			object IActivator.CreateInstance(int discriminator) => CreateInstance(discriminator);
			public void Write(ref GeneratedCommon.Perf.Serialization.Formatter f, ref RatioValueCondition x, Indexes i = default) => GeneratedCommon.Perf.Serialization.SerializeExetnsions.WriteStruct(ref f, ref x, i);
			/// <summary>
			/// Delegates to ReadStruct with Shapes as the shape type and passes on its result.
			/// </summary>
			public bool Read(ref GeneratedCommon.Perf.Serialization.Parser p, ref RatioValueCondition x, Indexes i = default) => GeneratedCommon.Perf.Serialization.SerializeExetnsions.ReadStruct<RatioValueCondition, RatioValueCondition.Shapes>(ref p, ref x, i);
		}
		/// <summary>
		/// Boxes a fresh, stateless Shapes on every call.
		/// </summary>
		public static IActivator Activator => default(Shapes);
	}
}
