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
	/// ゲーム設定の基底。Discriminator で種類を区別する。
	/// </summary>
	public abstract class GameSettingMaster : IRecordAccessor, IRecordNumberAccessor, IIdentifiable, IDependent<MasterRepository>
	{
		protected MasterRepository _masters;
		protected MasterRepository MasterRepository => _masters;
		public virtual GameSettingMasterType Discriminator => GameSettingMasterType.Dungeon;
		public int Id { get; set; }

		protected GameSettingMaster(int id = 0)
		{
			Id = id;
		}

		static GameSettingMaster()
		{
			TypeRepository.Register(typeof(GameSettingMaster), new MergedBaseTypeInfo(typeof(GameSettingMaster), new RecordFieldInfo[] { new RecordFieldInfo(typeof(int), "id", 0, true) }, -1067215147, new[] { typeof(GameSettingMasterDungeon), typeof(GameSettingMasterDrama), typeof(GameSettingMasterStorehouse), typeof(GameSettingMasterGifts), typeof(GameSettingMasterOptionMenu), typeof(GameSettingMasterGallerySetting), typeof(GameSettingMasterSteamEnemyCollectionBookAchievements) }, null));
		}

		object IRecordAccessor.Get(int index)
		{
			switch (index)
			{
				case 0: return Id;
				default: return null;
			}
		}

		Number IRecordNumberAccessor.GetNumber(int index)
		{
			switch (index)
			{
				case 0: return (Number)Id;
				default: return default(Number);
			}
		}

		void IRecordAccessor.Set(int index, object value)
		{
			switch (index)
			{
				case 0: Id = (int)value; break;
			}
		}

		void IRecordNumberAccessor.SetNumber(int index, Number value)
		{
			switch (index)
			{
				case 0: Id = (int)value; break;
			}
		}

		Identity IIdentifiable.Id => Id.ToIdentity();

		void IDependent<MasterRepository>.SetRepository(MasterRepository repository)
		{
			_masters = repository;
		}
	}
}
