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
	/// 図鑑の実績の設定
	/// </summary>
	public class GameSettingMasterSteamEnemyCollectionBookAchievements : GameSettingMaster, IRecordAccessor, IRecordNumberAccessor, IDependent<MasterRepository>
	{
		public override GameSettingMasterType Discriminator => GameSettingMasterType.SteamEnemyCollectionBookAchievements;
		public SteamEnemyCollectionBookAchievement[] Achievements { get; set; }

		public GameSettingMasterSteamEnemyCollectionBookAchievements(int id = 0, SteamEnemyCollectionBookAchievement[] achievements = null) : base(default)
		{
			Id = id;
			Achievements = achievements;
		}

		static GameSettingMasterSteamEnemyCollectionBookAchievements()
		{
			TypeRepository.Register(typeof(GameSettingMasterSteamEnemyCollectionBookAchievements), new MergedChildTypeInfo(typeof(GameSettingMasterSteamEnemyCollectionBookAchievements), new RecordFieldInfo[] { new RecordFieldInfo(typeof(int), "id", 0, true), new RecordFieldInfo(typeof(SteamEnemyCollectionBookAchievement[]), "achievements", 1, false) }, -523331781, () => new GameSettingMasterSteamEnemyCollectionBookAchievements(), (int)GameSettingMasterType.SteamEnemyCollectionBookAchievements, null));
		}

		object IRecordAccessor.Get(int index)
		{
			switch (index)
			{
				case 0: return Id;
				case 1: return Achievements;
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
				case 1: Achievements = (SteamEnemyCollectionBookAchievement[])value; break;
			}
		}

		void IRecordNumberAccessor.SetNumber(int index, Number value)
		{
			switch (index)
			{
				case 0: Id = (int)value; break;
			}
		}

		void IDependent<MasterRepository>.SetRepository(MasterRepository repository)
		{
			_masters = repository;
		}
	}
}
