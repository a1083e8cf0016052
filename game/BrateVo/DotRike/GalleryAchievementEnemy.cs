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
	/// 敵のギャラリー達成状況
	/// </summary>
	public class GalleryAchievementEnemy : GalleryAchievement, IRecordAccessor, IRecordNumberAccessor, IDependent<MasterRepository>
	{
		public override GalleryAchievementType Discriminator => GalleryAchievementType.Enemy;
		public int EnemyMasterId { get; set; }
		public int KilledCount { get; set; }
		public int CrystalDroppedCount { get; set; }
		public bool IsTamed { get; set; }

		public GalleryAchievementEnemy(int galleryMasterId = 0, int enemyMasterId = 0, int killedCount = 0, int crystalDroppedCount = 0, bool isTamed = false) : base(default)
		{
			GalleryMasterId = galleryMasterId;
			EnemyMasterId = enemyMasterId;
			KilledCount = killedCount;
			CrystalDroppedCount = crystalDroppedCount;
			IsTamed = isTamed;
		}

		static GalleryAchievementEnemy()
		{
			TypeRepository.Register(typeof(GalleryAchievementEnemy), new MergedChildTypeInfo(typeof(GalleryAchievementEnemy), new RecordFieldInfo[] { new RecordFieldInfo(typeof(int), "gallery_master_id", 0, true), new RecordFieldInfo(typeof(int), "enemy_master_id", 1, true), new RecordFieldInfo(typeof(int), "killed_count", 2, true), new RecordFieldInfo(typeof(int), "crystal_dropped_count", 3, true), new RecordFieldInfo(typeof(bool), "is_tamed", 4, true) }, -1761866280, () => new GalleryAchievementEnemy(), (int)GalleryAchievementType.Enemy, null));
		}

		object IRecordAccessor.Get(int index)
		{
			switch (index)
			{
				case 0: return GalleryMasterId;
				case 1: return EnemyMasterId;
				case 2: return KilledCount;
				case 3: return CrystalDroppedCount;
				case 4: return IsTamed;
				default: return null;
			}
		}

		Number IRecordNumberAccessor.GetNumber(int index)
		{
			switch (index)
			{
				case 0: return (Number)GalleryMasterId;
				case 1: return (Number)EnemyMasterId;
				case 2: return (Number)KilledCount;
				case 3: return (Number)CrystalDroppedCount;
				case 4: return (Number)IsTamed;
				default: return default(Number);
			}
		}

		void IRecordAccessor.Set(int index, object value)
		{
			switch (index)
			{
				case 0: GalleryMasterId = (int)value; break;
				case 1: EnemyMasterId = (int)value; break;
				case 2: KilledCount = (int)value; break;
				case 3: CrystalDroppedCount = (int)value; break;
				case 4: IsTamed = (bool)value; break;
			}
		}

		void IRecordNumberAccessor.SetNumber(int index, Number value)
		{
			switch (index)
			{
				case 0: GalleryMasterId = (int)value; break;
				case 1: EnemyMasterId = (int)value; break;
				case 2: KilledCount = (int)value; break;
				case 3: CrystalDroppedCount = (int)value; break;
				case 4: IsTamed = (bool)value; break;
			}
		}

		void IDependent<MasterRepository>.SetRepository(MasterRepository repository)
		{
			_masters = repository;
		}

		public EnemyMaster EnemyMaster => MasterRepository.GetEnemy(EnemyMasterId);
	}
}
