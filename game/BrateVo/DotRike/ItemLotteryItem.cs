using System;
using System.Collections.Generic;
using System.Linq;
using GeneratedCommon;
using GeneratedCommon.Dependency;
using GeneratedCommon.Reflection;
using GeneratedCommon.Serialization;
using WelneLio.Inventories;

namespace BrateVo.DotRike
{
	/// <summary>
	/// アイテムの抽選
	/// </summary>
	public class ItemLotteryItem : ItemLottery, IRecordAccessor, IRecordNumberAccessor, IDependent<MasterRepository>
	{
		public override ItemLotteryType Discriminator => ItemLotteryType.Item;
		public int ItemMasterId { get; set; }

		public ItemLotteryItem(int probability = 0, int itemMasterId = 0) : base(default)
		{
			Probability = probability;
			ItemMasterId = itemMasterId;
		}

		static ItemLotteryItem()
		{
			TypeRepository.Register(typeof(ItemLotteryItem), new MergedChildTypeInfo(typeof(ItemLotteryItem), new RecordFieldInfo[] { new RecordFieldInfo(typeof(int), "probability", 0, true), new RecordFieldInfo(typeof(int), "item_master_id", 1, true) }, -1315400084, () => new ItemLotteryItem(), (int)ItemLotteryType.Item, null));
		}

		object IRecordAccessor.Get(int index)
		{
			switch (index)
			{
				case 0: return Probability;
				case 1: return ItemMasterId;
				default: return null;
			}
		}

		Number IRecordNumberAccessor.GetNumber(int index)
		{
			switch (index)
			{
				case 0: return (Number)Probability;
				case 1: return (Number)ItemMasterId;
				default: return default(Number);
			}
		}

		void IRecordAccessor.Set(int index, object value)
		{
			switch (index)
			{
				case 0: Probability = (int)value; break;
				case 1: ItemMasterId = (int)value; break;
			}
		}

		void IRecordNumberAccessor.SetNumber(int index, Number value)
		{
			switch (index)
			{
				case 0: Probability = (int)value; break;
				case 1: ItemMasterId = (int)value; break;
			}
		}

		void IDependent<MasterRepository>.SetRepository(MasterRepository repository)
		{
			_masters = repository;
		}

		public ItemMaster ItemMaster => MasterRepository.GetItem(ItemMasterId);
	}
}
