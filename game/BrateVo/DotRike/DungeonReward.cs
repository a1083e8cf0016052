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
	/// ダンジョンの報酬
	/// </summary>
	public class DungeonReward : IRecordAccessor, IRecordNumberAccessor, IDependent<MasterRepository>
	{
		protected MasterRepository _masters;
		protected MasterRepository MasterRepository => _masters;
		public int? FloorNumber { get; set; }
		public int? GiftMasterId { get; set; }
		public GiftForEachCharacter[] GiftForEachCharacters { get; set; }

		public DungeonReward(int? floorNumber = null, int? giftMasterId = null, GiftForEachCharacter[] giftForEachCharacters = null)
		{
			FloorNumber = floorNumber;
			GiftMasterId = giftMasterId;
			GiftForEachCharacters = giftForEachCharacters;
		}

		static DungeonReward()
		{
			TypeRepository.Register(typeof(DungeonReward), new ComplexTypeInfo(typeof(DungeonReward), new RecordFieldInfo[] { new RecordFieldInfo(typeof(int?), "floor_number", 0, true), new RecordFieldInfo(typeof(int?), "gift_master_id", 1, true), new RecordFieldInfo(typeof(GiftForEachCharacter[]), "gift_for_each_characters", 2, false) }, -1019642130, () => new DungeonReward(), null));
		}

		object IRecordAccessor.Get(int index)
		{
			switch (index)
			{
				case 0: return FloorNumber;
				case 1: return GiftMasterId;
				case 2: return GiftForEachCharacters;
				default: return null;
			}
		}

		Number IRecordNumberAccessor.GetNumber(int index)
		{
			switch (index)
			{
				case 0: return (Number)FloorNumber;
				case 1: return (Number)GiftMasterId;
				default: return default(Number);
			}
		}

		void IRecordAccessor.Set(int index, object value)
		{
			switch (index)
			{
				case 0: FloorNumber = (int?)value; break;
				case 1: GiftMasterId = (int?)value; break;
				case 2: GiftForEachCharacters = (GiftForEachCharacter[])value; break;
			}
		}

		void IRecordNumberAccessor.SetNumber(int index, Number value)
		{
			switch (index)
			{
				case 0: FloorNumber = (int?)value; break;
				case 1: GiftMasterId = (int?)value; break;
			}
		}

		void IDependent<MasterRepository>.SetRepository(MasterRepository repository)
		{
			_masters = repository;
			GiftForEachCharacters?.SetRepository(repository);
		}

		public GiftMaster GiftMaster => MasterRepository.GetGift(GiftMasterId);
	}
}
