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
	/// アイテム抽選の基底 (アイテム、報酬)。
	/// </summary>
	public abstract class ItemLottery : IRecordAccessor, IRecordNumberAccessor, IDependent<MasterRepository>
	{
		protected MasterRepository _masters;
		protected MasterRepository MasterRepository => _masters;
		public virtual ItemLotteryType Discriminator => ItemLotteryType.Item;
		public int Probability { get; set; }

		protected ItemLottery(int probability = 0)
		{
			Probability = probability;
		}

		static ItemLottery()
		{
			TypeRepository.Register(typeof(ItemLottery), new MergedBaseTypeInfo(typeof(ItemLottery), new RecordFieldInfo[] { new RecordFieldInfo(typeof(int), "probability", 0, true) }, -1930376572, new[] { typeof(ItemLotteryItem), typeof(ItemLotteryReward) }, null));
		}

		object IRecordAccessor.Get(int index)
		{
			switch (index)
			{
				case 0: return Probability;
				default: return null;
			}
		}

		Number IRecordNumberAccessor.GetNumber(int index)
		{
			switch (index)
			{
				case 0: return (Number)Probability;
				default: return default(Number);
			}
		}

		void IRecordAccessor.Set(int index, object value)
		{
			switch (index)
			{
				case 0: Probability = (int)value; break;
			}
		}

		void IRecordNumberAccessor.SetNumber(int index, Number value)
		{
			switch (index)
			{
				case 0: Probability = (int)value; break;
			}
		}

		void IDependent<MasterRepository>.SetRepository(MasterRepository repository)
		{
			_masters = repository;
		}
	}
}
