/*
 * Pairs a long threshold with a Comparison and tests long operands against it. It also lets
 * generic record code and a binary serializer work with the pair. Registration in the static
 * constructor fixes field 0 as the value and field 1 as the comparison. The indexed accessors and
 * the Serialize and Deserialize pair follow the same numbering and order. Shapes gives the
 * serializer creation, reading and writing for this struct, and Activator exposes a Shapes through
 * IActivator.
 */
using GeneratedCommon.Perf.Serialization;
using GeneratedCommon.Reflection;
using GeneratedCommon.Perf;
using GeneratedCommon.Serialization;
using ComparisonPse = GeneratedCommon.CommonTypes.Perf.ComparisonPse;
namespace GeneratedCommon.CommonTypes
{
	public struct LongValueCondition : IRecordAccessor, IRecordNumberAccessor, ISerializable
	{
		private long _Value;
		private Comparison _Comparison;
	
		/// <summary>
		/// Calls Evaluate on the stored Value with the long operand and the stored Comparison.
		/// </summary>
		public bool Evaluate(long other) => Value.Evaluate(other, Comparison);
		public long Value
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
	
		public LongValueCondition(long value = default, Comparison comparison = default)
		{
			_Value = value;
			_Comparison = comparison;
		}
		
		/// <summary>
		/// A static member access or an explicit constructor call runs this registration; a default
		/// value by itself does not. These indexes must stay aligned with the switch cases.
		/// </summary>
		static LongValueCondition()
		{
			TypeRepository.Register(typeof(LongValueCondition), new ComplexTypeInfo(typeof(LongValueCondition), new RecordFieldInfo[]{
				new RecordFieldInfo(typeof(long), "value", 0, true),
				new RecordFieldInfo(typeof(Comparison), "comparison", 1, true),
			}, -238130522, () => default(LongValueCondition)));
		}
	
		/// <summary>
		/// Returns null for any index outside 0 and 1.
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
		/// Comparison is turned into a number through its underlying int; unknown indexes give
		/// default(Number).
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
		/// The object must be a boxed long at index 0: a boxed int, such as the literal 5 boxed,
		/// throws InvalidCastException, and null throws NullReferenceException. Other indexes are
		/// ignored.
		/// </summary>
		void IRecordAccessor.Set(int index, object value)
		{
			switch(index)
			{
				case 0: Value = (long)value; break;
				case 1: Comparison = (Comparison)value; break;
			}
		}
		void IRecordNumberAccessor.SetNumber(int index, Number value)
		{
			switch (index)
			{
				case 0: Value = (long)value; break;
				case 1: Comparison = (Comparison)(int)value; break;
			}
		}
	
		int GeneratedCommon.Perf.Serialization.ISerializable.Discriminator => 0;
		public void Serialize(ref GeneratedCommon.Perf.Serialization.Formatter f, Indexes i = default) 
		{
			// The stored layout is value then comparison, and Deserialize reads them back in that
			// order. The Indexes argument is dropped for the nested fields.
			GeneratedCommon.Perf.Serialization.SerializeExetnsions.Write(ref f, ref _Value, default);
			ComparisonPse.Write(ref f, ref _Comparison, default);
		}
		public void Deserialize(ref GeneratedCommon.Perf.Serialization.Parser p, Indexes i = default) 
		{
			GeneratedCommon.Perf.Serialization.SerializeExetnsions.Read(ref p, ref _Value, default);
			ComparisonPse.Read(ref p, ref _Comparison, default);
		}
		
		public struct Shapes : SActivator<LongValueCondition>, SRead<LongValueCondition>, SWrite<LongValueCondition>, IActivator
		{
			/// <summary>
			/// The discriminator is ignored and a zeroed struct is returned, since Discriminator is
			/// always 0.
			/// </summary>
			public LongValueCondition CreateInstance(int discriminator) => new LongValueCondition();
			object IActivator.CreateInstance(int discriminator) => CreateInstance(discriminator);
			public void Write(ref GeneratedCommon.Perf.Serialization.Formatter f, ref LongValueCondition x, Indexes i = default) => GeneratedCommon.Perf.Serialization.SerializeExetnsions.WriteStruct(ref f, ref x, i);
			/// <summary>
			/// Forwards to ReadStruct with Shapes as the shape type and returns its bool result as
			/// is.
			/// </summary>
			public bool Read(ref GeneratedCommon.Perf.Serialization.Parser p, ref LongValueCondition x, Indexes i = default) => GeneratedCommon.Perf.Serialization.SerializeExetnsions.ReadStruct<LongValueCondition, LongValueCondition.Shapes>(ref p, ref x, i);
		}
		/// <summary>
		/// Creates and boxes a new default Shapes on each access; Shapes holds no fields.
		/// </summary>
		public static IActivator Activator => default(Shapes);
	}
}
