using System;
using GeneratedCommon.Reflection;
using GeneratedCommon.Serialization;

namespace BrateVo.DotRike
{
	/// <summary>
	/// メダルの商品の登録とアクセサ
	/// </summary>
	partial class ShopMasterMedal : IRecordAccessor, IRecordNumberAccessor
	{
		static ShopMasterMedal()
		{
			TypeRepository.Register(typeof(ShopMasterMedal), new MergedChildTypeInfo(typeof(ShopMasterMedal), new RecordFieldInfo[] { new RecordFieldInfo(typeof(int), "id", 0, true), new RecordFieldInfo(typeof(int), "order", 1, true), new RecordFieldInfo(typeof(RewardItem), "item", 2, false), new RecordFieldInfo(typeof(SellingType), "selling_type", 3, true), new RecordFieldInfo(typeof(UnlockConditionDungeon), "unlock_condition", 4, false), new RecordFieldInfo(typeof(string), "memo", 5, false), new RecordFieldInfo(typeof(int), "product_master_id", 6, true) }, 2088012248, () => new ShopMasterMedal(), (int)ShopMasterType.Medal, null));
		}

		object IRecordAccessor.Get(int index)
		{
			switch (index)
			{
				case 0: return Id;
				case 1: return Order;
				case 2: return Item;
				case 3: return SellingType;
				case 4: return UnlockCondition;
				case 5: return Memo;
				case 6: return ProductMasterId;
				default: return null;
			}
		}

		Number IRecordNumberAccessor.GetNumber(int index)
		{
			switch (index)
			{
				case 0: return (Number)Id;
				case 1: return (Number)Order;
				case 3: return (Number)(int)SellingType;
				case 6: return (Number)ProductMasterId;
				default: return default(Number);
			}
		}

		void IRecordAccessor.Set(int index, object value)
		{
			switch (index)
			{
				case 0: Id = (int)value; break;
				case 1: Order = (int)value; break;
				case 2: Item = (RewardItem)value; break;
				case 3: SellingType = (SellingType)value; break;
				case 4: UnlockCondition = (UnlockConditionDungeon)value; break;
				case 5: Memo = (string)value; break;
				case 6: ProductMasterId = (int)value; break;
			}
		}

		void IRecordNumberAccessor.SetNumber(int index, Number value)
		{
			switch (index)
			{
				case 0: Id = (int)value; break;
				case 1: Order = (int)value; break;
				case 3: SellingType = (SellingType)(int)value; break;
				case 6: ProductMasterId = (int)value; break;
			}
		}
	}
}
