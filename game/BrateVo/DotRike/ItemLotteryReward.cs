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
	/// 報酬アイテムの抽選
	/// </summary>
	public class ItemLotteryReward : ItemLottery, IRecordAccessor, IRecordNumberAccessor, IDependent<MasterRepository>
	{
		public override ItemLotteryType Discriminator => ItemLotteryType.Reward;
		public RewardItem RewardItem { get; set; }

		public ItemLotteryReward(int probability = 0, RewardItem rewardItem = null) : base(default)
		{
			Probability = probability;
			RewardItem = rewardItem;
		}

		static ItemLotteryReward()
		{
			TypeRepository.Register(typeof(ItemLotteryReward), new MergedChildTypeInfo(typeof(ItemLotteryReward), new RecordFieldInfo[] { new RecordFieldInfo(typeof(int), "probability", 0, true), new RecordFieldInfo(typeof(RewardItem), "reward_item", 1, false) }, 28321170, () => new ItemLotteryReward(), (int)ItemLotteryType.Reward, null));
		}

		object IRecordAccessor.Get(int index)
		{
			switch (index)
			{
				case 0: return Probability;
				case 1: return RewardItem;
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
				case 1: RewardItem = (RewardItem)value; break;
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
			RewardItem?.SetRepository(repository);
		}
	}
}
