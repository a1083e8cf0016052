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
	/// プレゼントの設定
	/// </summary>
	public class GameSettingMasterGifts : GameSettingMaster, IRecordAccessor, IRecordNumberAccessor, IDependent<MasterRepository>
	{
		public override GameSettingMasterType Discriminator => GameSettingMasterType.Gifts;
		public int DailyGiftMasterId { get; set; }
		public int[] StartingGiftMasterIds { get; set; }
		public int[] OneTimeGiftMasterIds { get; set; }

		public GameSettingMasterGifts(int id = 0, int dailyGiftMasterId = 0, int[] startingGiftMasterIds = null, int[] oneTimeGiftMasterIds = null) : base(default)
		{
			Id = id;
			DailyGiftMasterId = dailyGiftMasterId;
			StartingGiftMasterIds = startingGiftMasterIds;
			OneTimeGiftMasterIds = oneTimeGiftMasterIds;
		}

		static GameSettingMasterGifts()
		{
			TypeRepository.Register(typeof(GameSettingMasterGifts), new MergedChildTypeInfo(typeof(GameSettingMasterGifts), new RecordFieldInfo[] { new RecordFieldInfo(typeof(int), "id", 0, true), new RecordFieldInfo(typeof(int), "daily_gift_master_id", 1, true), new RecordFieldInfo(typeof(int[]), "starting_gift_master_ids", 2, false), new RecordFieldInfo(typeof(int[]), "one_time_gift_master_ids", 3, false) }, -57734067, () => new GameSettingMasterGifts(), (int)GameSettingMasterType.Gifts, null));
		}

		object IRecordAccessor.Get(int index)
		{
			switch (index)
			{
				case 0: return Id;
				case 1: return DailyGiftMasterId;
				case 2: return StartingGiftMasterIds;
				case 3: return OneTimeGiftMasterIds;
				default: return null;
			}
		}

		Number IRecordNumberAccessor.GetNumber(int index)
		{
			switch (index)
			{
				case 0: return (Number)Id;
				case 1: return (Number)DailyGiftMasterId;
				default: return default(Number);
			}
		}

		void IRecordAccessor.Set(int index, object value)
		{
			switch (index)
			{
				case 0: Id = (int)value; break;
				case 1: DailyGiftMasterId = (int)value; break;
				case 2: StartingGiftMasterIds = (int[])value; break;
				case 3: OneTimeGiftMasterIds = (int[])value; break;
			}
		}

		void IRecordNumberAccessor.SetNumber(int index, Number value)
		{
			switch (index)
			{
				case 0: Id = (int)value; break;
				case 1: DailyGiftMasterId = (int)value; break;
			}
		}

		void IDependent<MasterRepository>.SetRepository(MasterRepository repository)
		{
			_masters = repository;
		}

		public GiftMaster DailyGiftMaster => MasterRepository.GetGift(DailyGiftMasterId);
		public IEnumerable<GiftMaster> StartingGiftMaster => (StartingGiftMasterIds ?? new int[0]).Select(x => MasterRepository.GetGift(x));
	}
}
