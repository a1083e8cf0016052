using System;
using GeneratedCommon.Reflection;
using GeneratedCommon.Serialization;

namespace BrateVo.DotRike
{
	/// <summary>
	/// 報酬アイテムの登録とアクセサ
	/// </summary>
	partial class RewardItem : IRecordAccessor, IRecordNumberAccessor
	{
		static RewardItem()
		{
			TypeRepository.Register(typeof(RewardItem), new ComplexTypeInfo(typeof(RewardItem), new RecordFieldInfo[] { new RecordFieldInfo(typeof(int), "item_master_id", 0, true), new RecordFieldInfo(typeof(int), "value", 1, true) }, 2013138251, () => new RewardItem(), null));
		}

		object IRecordAccessor.Get(int index)
		{
			switch (index)
			{
				case 0: return ItemMasterId;
				case 1: return Value;
				default: return null;
			}
		}

		Number IRecordNumberAccessor.GetNumber(int index)
		{
			switch (index)
			{
				case 0: return (Number)ItemMasterId;
				case 1: return (Number)Value;
				default: return default(Number);
			}
		}

		void IRecordAccessor.Set(int index, object value)
		{
			switch (index)
			{
				case 0: ItemMasterId = (int)value; break;
				case 1: Value = (int)value; break;
			}
		}

		void IRecordNumberAccessor.SetNumber(int index, Number value)
		{
			switch (index)
			{
				case 0: ItemMasterId = (int)value; break;
				case 1: Value = (int)value; break;
			}
		}
	}
}
