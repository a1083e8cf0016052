using System;
using GeneratedCommon.Reflection;
using GeneratedCommon.Serialization;

namespace BrateVo.DotRike
{
	/// <summary>
	/// 必要アイテム (無料) の登録とアクセサ
	/// </summary>
	partial class RequiredItemFree : IRecordAccessor, IRecordNumberAccessor
	{
		static RequiredItemFree()
		{
			TypeRepository.Register(typeof(RequiredItemFree), new MergedChildTypeInfo(typeof(RequiredItemFree), new RecordFieldInfo[] { new RecordFieldInfo(typeof(int), "daily_limit_count", 0, true) }, -58535000, () => new RequiredItemFree(), (int)RequiredItemType.Free, null));
		}

		object IRecordAccessor.Get(int index)
		{
			switch (index)
			{
				case 0: return DailyLimitCount;
				default: return null;
			}
		}

		Number IRecordNumberAccessor.GetNumber(int index)
		{
			switch (index)
			{
				case 0: return (Number)DailyLimitCount;
				default: return default(Number);
			}
		}

		void IRecordAccessor.Set(int index, object value)
		{
			switch (index)
			{
				case 0: DailyLimitCount = (int)value; break;
			}
		}

		void IRecordNumberAccessor.SetNumber(int index, Number value)
		{
			switch (index)
			{
				case 0: DailyLimitCount = (int)value; break;
			}
		}
	}
}
