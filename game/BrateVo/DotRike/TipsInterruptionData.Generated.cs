/*
 * Holds a tips id and a loc value as two ints. Both are reachable through the object and numeric
 * accessors under indices 0 and 1 of the registered field table.
 */
using GeneratedCommon.Reflection;
using GeneratedCommon.Serialization;

namespace BrateVo.DotRike
{
	public partial class TipsInterruptionData : IRecordAccessor, IRecordNumberAccessor
	{
		public int TipsId { get; set; }
		public int Loc { get; set; }

		public TipsInterruptionData(int tipsId = 0, int loc = 0)
		{
			TipsId = tipsId;
			Loc = loc;
		}

		static TipsInterruptionData()
		{
			TypeRepository.Register(typeof(TipsInterruptionData), new ComplexTypeInfo(typeof(TipsInterruptionData), new RecordFieldInfo[]
			{
				new RecordFieldInfo(typeof(int), "tips_id", 0, true),
				new RecordFieldInfo(typeof(int), "loc", 1, true),
			}, 1911834360, () => new TipsInterruptionData(), null));
		}

		object IRecordAccessor.Get(int index)
		{
			switch (index)
			{
				case 0: return TipsId;
				case 1: return Loc;
			}
			// Indices other than 0 and 1 return null here, and Set and SetNumber ignore them.
			return null;
		}

		Number IRecordNumberAccessor.GetNumber(int index)
		{
			switch (index)
			{
				case 0: return (Number)TipsId;
				case 1: return (Number)Loc;
			}
			return default(Number);
		}

		void IRecordAccessor.Set(int index, object value)
		{
			switch (index)
			{
				case 0: TipsId = (int)value; break;
				case 1: Loc = (int)value; break;
			}
		}

		/// <summary>
		/// Numeric writes convert through Number's explicit int operator, while Set above only
		/// accepts a value that is exactly a boxed int.
		/// </summary>
		void IRecordNumberAccessor.SetNumber(int index, Number value)
		{
			switch (index)
			{
				case 0: TipsId = (int)value; break;
				case 1: Loc = (int)value; break;
			}
		}
	}
}
