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
	/// 行動の記録の基底 (ダンジョン、探索)。Discriminator で種類を区別する。
	/// </summary>
	public abstract class ActionRecord : IRecordAccessor, IRecordNumberAccessor, IIdentifiable, IDependent<MasterRepository>
	{
		protected MasterRepository _masters;
		protected MasterRepository MasterRepository => _masters;
		public virtual ActionRecordType Discriminator => ActionRecordType.Dungeon;
		public int MasterId { get; set; }
		public int AchievedCount { get; set; }
		public bool Unlocked { get; set; }

		protected ActionRecord(int masterId = 0, int achievedCount = 0, bool unlocked = false)
		{
			MasterId = masterId;
			AchievedCount = achievedCount;
			Unlocked = unlocked;
		}

		static ActionRecord()
		{
			TypeRepository.Register(typeof(ActionRecord), new MergedBaseTypeInfo(typeof(ActionRecord), new RecordFieldInfo[] { new RecordFieldInfo(typeof(int), "master_id", 0, true), new RecordFieldInfo(typeof(int), "achieved_count", 1, true), new RecordFieldInfo(typeof(bool), "unlocked", 2, true) }, -379625089, new[] { typeof(ActionRecordDungeon), typeof(ActionRecordExpedition) }, null));
		}

		object IRecordAccessor.Get(int index)
		{
			switch (index)
			{
				case 0: return MasterId;
				case 1: return AchievedCount;
				case 2: return Unlocked;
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
			}
		}

		void IRecordNumberAccessor.SetNumber(int index, Number value)
		{
			switch (index)
			{
				case 0: MasterId = (int)value; break;
				case 1: AchievedCount = (int)value; break;
				case 2: Unlocked = (bool)value; break;
			}
		}

		Identity IIdentifiable.Id => MasterId.ToIdentity();

		void IDependent<MasterRepository>.SetRepository(MasterRepository repository)
		{
			_masters = repository;
		}
	}
}
