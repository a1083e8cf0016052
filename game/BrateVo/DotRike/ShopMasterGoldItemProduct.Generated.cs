using System;
using GeneratedCommon.Reflection;
using GeneratedCommon.Serialization;

namespace BrateVo.DotRike
{
	/// <summary>
	/// ゴールドのプロダクト商品の登録とアクセサ
	/// </summary>
	partial class ShopMasterGoldItemProduct : IRecordAccessor, IRecordNumberAccessor
	{
		static ShopMasterGoldItemProduct()
		{
			TypeRepository.Register(typeof(ShopMasterGoldItemProduct), new MergedChildTypeInfo(typeof(ShopMasterGoldItemProduct), new RecordFieldInfo[] { new RecordFieldInfo(typeof(int), "product_master_id", 0, true) }, -988241245, () => new ShopMasterGoldItemProduct(), (int)ShopMasterGoldItemType.Product, null));
		}

		object IRecordAccessor.Get(int index)
		{
			switch (index)
			{
				case 0: return ProductMasterId;
				default: return null;
			}
		}

		Number IRecordNumberAccessor.GetNumber(int index)
		{
			switch (index)
			{
				case 0: return (Number)ProductMasterId;
				default: return default(Number);
			}
		}

		void IRecordAccessor.Set(int index, object value)
		{
			switch (index)
			{
				case 0: ProductMasterId = (int)value; break;
			}
		}

		void IRecordNumberAccessor.SetNumber(int index, Number value)
		{
			switch (index)
			{
				case 0: ProductMasterId = (int)value; break;
			}
		}
	}
}
