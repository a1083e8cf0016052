/*
 * Pairs a float threshold with a Comparison and tests float operands against it. It also exposes
 * the pair to indexed record access and to a binary serializer. The static constructor registers
 * field 0 as the value and field 1 as the comparison. Get, Set, GetNumber, SetNumber and the
 * Serialize and Deserialize pair share that numbering and order. The nested Shapes struct serves
 * as creator, reader and writer for the struct serializer, and Activator returns one as
 * IActivator.
 */
using GeneratedCommon.Perf.Serialization;
using GeneratedCommon.Reflection;
using GeneratedCommon.Perf;
using GeneratedCommon.Serialization;
using ComparisonPse = GeneratedCommon.CommonTypes.Perf.ComparisonPse;
namespace GeneratedCommon.CommonTypes
{
	public struct SingleValueCondition : IRecordAccessor, IRecordNumberAccessor, ISerializable
	{
		private float _Value;
		private Comparison _Comparison;
	
		/// <summary>
		/// Calls Evaluate on the stored Value with the float operand and the stored Comparison.
		/// </summary>
		public bool Evaluate(float other) => Value.Evaluate(other, Comparison);
		public float Value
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
	
		public SingleValueCondition(float value = default, Comparison comparison = default)
		{
			_Value = value;
			_Comparison = comparison;
		}
		
		/// <summary>
		/// A static member reference or explicit constructor call triggers this; creating a default
		/// value does not. The indexes here must agree with the switch cases.
		/// </summary>
		static SingleValueCondition()
		{
			TypeRepository.Register(typeof(SingleValueCondition), new ComplexTypeInfo(typeof(SingleValueCondition), new RecordFieldInfo[]{
				new RecordFieldInfo(typeof(float), "value", 0, true),
				new RecordFieldInfo(typeof(Comparison), "comparison", 1, true),
			}, -575930861, () => default(SingleValueCondition)));
		}
	
		/// <summary>
		/// Returns null when the index is neither 0 nor 1.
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
		/// Comparison is exposed through its underlying int; an unrecognized index gives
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
		/// Index 0 unboxes to float exactly, so a boxed double or int throws InvalidCastException,
		/// and null throws NullReferenceException. Other indexes do nothing.
		/// </summary>
		void IRecordAccessor.Set(int index, object value)
		{
			switch(index)
			{
				case 0: Value = (float)value; break;
				case 1: Comparison = (Comparison)value; break;
			}
		}
		void IRecordNumberAccessor.SetNumber(int index, Number value)
		{
			switch (index)
			{
				// The Number is explicitly converted to float; the comparison is converted through
				// int first.
				case 0: Value = (float)value; break;
				case 1: Comparison = (Comparison)(int)value; break;
			}
		}
	
		int GeneratedCommon.Perf.Serialization.ISerializable.Discriminator => 0;
		public void Serialize(ref GeneratedCommon.Perf.Serialization.Formatter f, Indexes i = default) 
		{
			// Value then comparison is the stored order, and Deserialize must mirror it. Nested
			// writes receive default Indexes.
			GeneratedCommon.Perf.Serialization.SerializeExetnsions.Write(ref f, ref _Value, default);
			ComparisonPse.Write(ref f, ref _Comparison, default);
		}
		public void Deserialize(ref GeneratedCommon.Perf.Serialization.Parser p, Indexes i = default) 
		{
			GeneratedCommon.Perf.Serialization.SerializeExetnsions.Read(ref p, ref _Value, default);
			ComparisonPse.Read(ref p, ref _Comparison, default);
		}
		
		public struct Shapes : SActivator<SingleValueCondition>, SRead<SingleValueCondition>, SWrite<SingleValueCondition>, IActivator
		{
			/// <summary>
			/// Ignores the discriminator and yields a zeroed struct, consistent with Discriminator
			/// 0.
			/// </summary>
			public SingleValueCondition CreateInstance(int discriminator) => new SingleValueCondition();
			object IActivator.CreateInstance(int discriminator) => CreateInstance(discriminator);
			public void Write(ref GeneratedCommon.Perf.Serialization.Formatter f, ref SingleValueCondition x, Indexes i = default) => GeneratedCommon.Perf.Serialization.SerializeExetnsions.WriteStruct(ref f, ref x, i);
			/// <summary>
			/// Reading is handed to ReadStruct with Shapes as the shape type, and its bool is
			/// returned.
			/// </summary>
			public bool Read(ref GeneratedCommon.Perf.Serialization.Parser p, ref SingleValueCondition x, Indexes i = default) => GeneratedCommon.Perf.Serialization.SerializeExetnsions.ReadStruct<SingleValueCondition, SingleValueCondition.Shapes>(ref p, ref x, i);
		}
		/// <summary>
		/// Each access boxes a new default Shapes, which has no state.
		/// </summary>
		public static IActivator Activator => default(Shapes);
	}
}
