/*
 * Holds a trap id, a loc value and a discovered flag. All three are value-typed, so the object and
 * numeric accessors cover the same indices 0–2.
 */
using GeneratedCommon.Reflection;
using GeneratedCommon.Serialization;

namespace BrateVo.DotRike
{
	public partial class TrapInterruptionData : IRecordAccessor, IRecordNumberAccessor
	{
		public int TrapId { get; set; }
		public int Loc { get; set; }
		public bool IsDiscovered { get; set; }

		public TrapInterruptionData(int trapId = 0, int loc = 0, bool isDiscovered = false)
		{
			TrapId = trapId;
			Loc = loc;
			IsDiscovered = isDiscovered;
		}

		static TrapInterruptionData()
		{
			TypeRepository.Register(typeof(TrapInterruptionData), new ComplexTypeInfo(typeof(TrapInterruptionData), new RecordFieldInfo[]
			{
				new RecordFieldInfo(typeof(int), "trap_id", 0, true),
				new RecordFieldInfo(typeof(int), "loc", 1, true),
				new RecordFieldInfo(typeof(bool), "is_discovered", 2, true),
			}, -565001668, () => new TrapInterruptionData(), null));
		}

		object IRecordAccessor.Get(int index)
		{
			switch (index)
			{
				case 0: return TrapId;
				case 1: return Loc;
				case 2: return IsDiscovered;
				default: return null;
			}
		}

		/// <summary>
		/// The bool at index 2 goes through Number in the same way as the two ints; an unknown
		/// index gives default(Number).
		/// </summary>
		Number IRecordNumberAccessor.GetNumber(int index)
		{
			switch (index)
			{
				case 0: return (Number)TrapId;
				case 1: return (Number)Loc;
				case 2: return (Number)IsDiscovered;
				default: return default(Number);
			}
		}

		/// <summary>
		/// The casts unbox exactly, so Set(2, 1) throws InvalidCastException because a boxed int is
		/// not a bool.
		/// </summary>
		void IRecordAccessor.Set(int index, object value)
		{
			switch (index)
			{
				case 0: TrapId = (int)value; break;
				case 1: Loc = (int)value; break;
				case 2: IsDiscovered = (bool)value; break;
			}
		}

		/// <summary>
		/// Unknown indices leave the object unchanged.
		/// </summary>
		void IRecordNumberAccessor.SetNumber(int index, Number value)
		{
			switch (index)
			{
				case 0: TrapId = (int)value; break;
				case 1: Loc = (int)value; break;
				case 2: IsDiscovered = (bool)value; break;
			}
		}
	}
}
