/*
 * Pairs an int threshold with a Comparison and tests int operands against it. It exposes the pair
 * to reflection-style record access and to a binary serializer. The static constructor registers
 * the fields as index 0 (value) and index 1 (comparison). Get, Set, GetNumber, SetNumber,
 * Serialize and Deserialize all rely on that numbering and order. The nested Shapes struct gives
 * the serializer a creator, reader and writer for this type, and Activator returns one as
 * IActivator.
 */
using GeneratedCommon.Perf.Serialization;
using GeneratedCommon.Reflection;
using GeneratedCommon.Perf;
using GeneratedCommon.Serialization;
using ComparisonPse = GeneratedCommon.CommonTypes.Perf.ComparisonPse;
namespace GeneratedCommon.CommonTypes
{
	public struct IntValueCondition : IRecordAccessor, IRecordNumberAccessor, ISerializable
	{
		private int _Value;
		private Comparison _Comparison;
	
		/// <summary>
		/// Calls Evaluate on the stored Value with the given int and the stored Comparison.
		/// </summary>
		public bool Evaluate(int other) => Value.Evaluate(other, Comparison);
		public int Value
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
	
		public IntValueCondition(int value = default, Comparison comparison = default)
		{
			_Value = value;
			_Comparison = comparison;
		}
		
		/// <summary>
		/// The registration runs when a static member is first referenced or an explicit
		/// constructor is called, not when a default value is made. Keep these indexes in step with
		/// the switches below.
		/// </summary>
		static IntValueCondition()
		{
			TypeRepository.Register(typeof(IntValueCondition), new ComplexTypeInfo(typeof(IntValueCondition), new RecordFieldInfo[]{
				new RecordFieldInfo(typeof(int), "value", 0, true),
				new RecordFieldInfo(typeof(Comparison), "comparison", 1, true),
			}, -1156926648, () => default(IntValueCondition)));
		}
	
		/// <summary>
		/// Any index other than 0 or 1 returns null.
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
		/// Comparison is converted through int, giving its underlying enum value; an unknown index
		/// returns default(Number).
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
		/// The unboxing cast needs a boxed int at index 0: a boxed long or double throws
		/// InvalidCastException, and null throws NullReferenceException. Other indexes change
		/// nothing.
		/// </summary>
		void IRecordAccessor.Set(int index, object value)
		{
			switch(index)
			{
				case 0: Value = (int)value; break;
				case 1: Comparison = (Comparison)value; break;
			}
		}
		void IRecordNumberAccessor.SetNumber(int index, Number value)
		{
			switch (index)
			{
				case 0: Value = (int)value; break;
				case 1: Comparison = (Comparison)(int)value; break;
			}
		}
	
		int GeneratedCommon.Perf.Serialization.ISerializable.Discriminator => 0;
		public void Serialize(ref GeneratedCommon.Perf.Serialization.Formatter f, Indexes i = default) 
		{
			// Writes the value and then the comparison, and Deserialize must read them in that
			// same order. The Indexes parameter is not forwarded.
			GeneratedCommon.Perf.Serialization.SerializeExetnsions.Write(ref f, ref _Value, default);
			ComparisonPse.Write(ref f, ref _Comparison, default);
		}
		public void Deserialize(ref GeneratedCommon.Perf.Serialization.Parser p, Indexes i = default) 
		{
			GeneratedCommon.Perf.Serialization.SerializeExetnsions.Read(ref p, ref _Value, default);
			ComparisonPse.Read(ref p, ref _Comparison, default);
		}
		
		public struct Shapes : SActivator<IntValueCondition>, SRead<IntValueCondition>, SWrite<IntValueCondition>, IActivator
		{
			/// <summary>
			/// The discriminator is not consulted; the result is always a zeroed struct, matching
			/// Discriminator 0.
			/// </summary>
			public IntValueCondition CreateInstance(int discriminator) => new IntValueCondition();
			object IActivator.CreateInstance(int discriminator) => CreateInstance(discriminator);
			public void Write(ref GeneratedCommon.Perf.Serialization.Formatter f, ref IntValueCondition x, Indexes i = default) => GeneratedCommon.Perf.Serialization.SerializeExetnsions.WriteStruct(ref f, ref x, i);
			/// <summary>
			/// Hands reading to ReadStruct, naming Shapes as the shape type, and returns its
			/// success flag unchanged.
			/// </summary>
			public bool Read(ref GeneratedCommon.Perf.Serialization.Parser p, ref IntValueCondition x, Indexes i = default) => GeneratedCommon.Perf.Serialization.SerializeExetnsions.ReadStruct<IntValueCondition, IntValueCondition.Shapes>(ref p, ref x, i);
		}
		/// <summary>
		/// Boxes a new default Shapes on every access; it carries no state.
		/// </summary>
		public static IActivator Activator => default(Shapes);
	}
}
