using System;
using GeneratedCommon.Reflection;
using GeneratedCommon.Serialization;

namespace BrateVo.DotRike
{
	/// <summary>
	/// ゴールドの通常商品の登録とアクセサ
	/// </summary>
	partial class ShopMasterGoldItemNormal : IRecordAccessor, IRecordNumberAccessor
	{
		static ShopMasterGoldItemNormal()
		{
			TypeRepository.Register(typeof(ShopMasterGoldItemNormal), new MergedChildTypeInfo(typeof(ShopMasterGoldItemNormal), new RecordFieldInfo[] { new RecordFieldInfo(typeof(int), "selling_price", 0, true) }, 535569211, () => new ShopMasterGoldItemNormal(), (int)ShopMasterGoldItemType.Normal, null));
		}

		object IRecordAccessor.Get(int index)
		{
			switch (index)
			{
				case 0: return SellingPrice;
				default: return null;
			}
		}

		Number IRecordNumberAccessor.GetNumber(int index)
		{
			switch (index)
			{
				case 0: return (Number)SellingPrice;
				default: return default(Number);
			}
		}

		void IRecordAccessor.Set(int index, object value)
		{
			switch (index)
			{
				case 0: SellingPrice = (int)value; break;
			}
		}

		void IRecordNumberAccessor.SetNumber(int index, Number value)
		{
			switch (index)
			{
				case 0: SellingPrice = (int)value; break;
			}
		}
	}
}
