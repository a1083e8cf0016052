using System;
using GeneratedCommon.Reflection;
using GeneratedCommon.Serialization;

namespace BrateVo.DotRike
{
	/// <summary>
	/// ゴールドの商品の基底の登録
	/// </summary>
	partial class ShopMasterGoldItem : IRecordAccessor, IRecordNumberAccessor
	{
		static ShopMasterGoldItem()
		{
			TypeRepository.Register(typeof(ShopMasterGoldItem), new MergedBaseTypeInfo(typeof(ShopMasterGoldItem), new RecordFieldInfo[] {  }, 1064073437, new[] { typeof(ShopMasterGoldItemNormal), typeof(ShopMasterGoldItemProduct) }, null));
		}

		object IRecordAccessor.Get(int index)
		{
			switch (index)
			{
				default: return null;
			}
		}

		Number IRecordNumberAccessor.GetNumber(int index)
		{
			switch (index)
			{
				default: return default(Number);
			}
		}

		void IRecordAccessor.Set(int index, object value)
		{
			switch (index)
			{
			}
		}

		void IRecordNumberAccessor.SetNumber(int index, Number value)
		{
			switch (index)
			{
			}
		}
	}
}
