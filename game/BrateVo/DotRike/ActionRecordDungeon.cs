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
	/// ダンジョンの記録
	/// </summary>
	public class ActionRecordDungeon : ActionRecord, IRecordAccessor, IRecordNumberAccessor, IDependent<MasterRepository>
	{
		public override ActionRecordType Discriminator => ActionRecordType.Dungeon;
		public int SpecialAchievedCount { get; set; }
		public int SpecialAchievedCountFromCheckpoint { get; set; }
		public int FailCount { get; set; }
		public int? TotalPlayCount { get; set; }
		public int? CompletedFloorNumber { get; set; }
		public SealType? Sealed { get; set; }

		public ActionRecordDungeon(int masterId = 0, int achievedCount = 0, bool unlocked = false, int specialAchievedCount = 0, int specialAchievedCountFromCheckpoint = 0, int failCount = 0, int? totalPlayCount = null, int? completedFloorNumber = null, SealType? @sealed = null) : base(default, default, default)
		{
			MasterId = masterId;
			AchievedCount = achievedCount;
			Unlocked = unlocked;
			SpecialAchievedCount = specialAchievedCount;
			SpecialAchievedCountFromCheckpoint = specialAchievedCountFromCheckpoint;
			FailCount = failCount;
			TotalPlayCount = totalPlayCount;
			CompletedFloorNumber = completedFloorNumber;
			Sealed = @sealed;
		}

		static ActionRecordDungeon()
		{
			TypeRepository.Register(typeof(ActionRecordDungeon), new MergedChildTypeInfo(typeof(ActionRecordDungeon), new RecordFieldInfo[] { new RecordFieldInfo(typeof(int), "master_id", 0, true), new RecordFieldInfo(typeof(int), "achieved_count", 1, true), new RecordFieldInfo(typeof(bool), "unlocked", 2, true), new RecordFieldInfo(typeof(int), "special_achieved_count", 3, true), new RecordFieldInfo(typeof(int), "special_achieved_count_from_checkpoint", 4, true), new RecordFieldInfo(typeof(int), "fail_count", 5, true), new RecordFieldInfo(typeof(int?), "total_play_count", 6, true), new RecordFieldInfo(typeof(int?), "completed_floor_number", 7, true), new RecordFieldInfo(typeof(SealType?), "sealed", 8, true) }, 955976857, () => new ActionRecordDungeon(), (int)ActionRecordType.Dungeon, null));
		}

		object IRecordAccessor.Get(int index)
		{
			switch (index)
			{
				case 0: return MasterId;
				case 1: return AchievedCount;
				case 2: return Unlocked;
				case 3: return SpecialAchievedCount;
				case 4: return SpecialAchievedCountFromCheckpoint;
				case 5: return FailCount;
				case 6: return TotalPlayCount;
				case 7: return CompletedFloorNumber;
				case 8: return Sealed;
				default: return null;
			}
		}

		Number IRecordNumberAccessor.GetNumber(int index)
		{
			switch (index)
			{
				case 0: return (Number)MasterId;
				case 1: return (Number)AchievedCount;
				case 2: return (Number)Unlocked;
				case 3: return (Number)SpecialAchievedCount;
				case 4: return (Number)SpecialAchievedCountFromCheckpoint;
				case 5: return (Number)FailCount;
				case 6: return (Number)TotalPlayCount;
				case 7: return (Number)CompletedFloorNumber;
				case 8: return (Number)(int?)Sealed;
				default: return default(Number);
			}
		}

		void IRecordAccessor.Set(int index, object value)
		{
			switch (index)
			{
				case 0: MasterId = (int)value; break;
				case 1: AchievedCount = (int)value; break;
				case 2: Unlocked = (bool)value; break;
				case 3: SpecialAchievedCount = (int)value; break;
				case 4: SpecialAchievedCountFromCheckpoint = (int)value; break;
				case 5: FailCount = (int)value; break;
				case 6: TotalPlayCount = (int?)value; break;
				case 7: CompletedFloorNumber = (int?)value; break;
				case 8: Sealed = (SealType?)value; break;
			}
		}

		void IRecordNumberAccessor.SetNumber(int index, Number value)
		{
			switch (index)
			{
				case 0: MasterId = (int)value; break;
				case 1: AchievedCount = (int)value; break;
				case 2: Unlocked = (bool)value; break;
				case 3: SpecialAchievedCount = (int)value; break;
				case 4: SpecialAchievedCountFromCheckpoint = (int)value; break;
				case 5: FailCount = (int)value; break;
				case 6: TotalPlayCount = (int?)value; break;
				case 7: CompletedFloorNumber = (int?)value; break;
				case 8: Sealed = (SealType?)(int?)value; break;
			}
		}

		void IDependent<MasterRepository>.SetRepository(MasterRepository repository)
		{
			_masters = repository;
		}

		public DungeonMaster DungeonMaster => MasterRepository.GetDungeon(MasterId);
	}
}
