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
	/// ダンジョンの設定
	/// </summary>
	public class GameSettingMasterDungeon : GameSettingMaster, IRecordAccessor, IRecordNumberAccessor, IDependent<MasterRepository>
	{
		public override GameSettingMasterType Discriminator => GameSettingMasterType.Dungeon;
		public int BreadItemMasterId { get; set; }
		public int TutorialCharacterMasterId { get; set; }

		public GameSettingMasterDungeon(int id = 0, int breadItemMasterId = 0, int tutorialCharacterMasterId = 0) : base(default)
		{
			Id = id;
			BreadItemMasterId = breadItemMasterId;
			TutorialCharacterMasterId = tutorialCharacterMasterId;
		}

		static GameSettingMasterDungeon()
		{
			TypeRepository.Register(typeof(GameSettingMasterDungeon), new MergedChildTypeInfo(typeof(GameSettingMasterDungeon), new RecordFieldInfo[] { new RecordFieldInfo(typeof(int), "id", 0, true), new RecordFieldInfo(typeof(int), "bread_item_master_id", 1, true), new RecordFieldInfo(typeof(int), "tutorial_character_master_id", 2, true) }, 1784421419, () => new GameSettingMasterDungeon(), (int)GameSettingMasterType.Dungeon, null));
		}

		object IRecordAccessor.Get(int index)
		{
			switch (index)
			{
				case 0: return Id;
				case 1: return BreadItemMasterId;
				case 2: return TutorialCharacterMasterId;
				default: return null;
			}
		}

		Number IRecordNumberAccessor.GetNumber(int index)
		{
			switch (index)
			{
				case 0: return (Number)Id;
				case 1: return (Number)BreadItemMasterId;
				case 2: return (Number)TutorialCharacterMasterId;
				default: return default(Number);
			}
		}

		void IRecordAccessor.Set(int index, object value)
		{
			switch (index)
			{
				case 0: Id = (int)value; break;
				case 1: BreadItemMasterId = (int)value; break;
				case 2: TutorialCharacterMasterId = (int)value; break;
			}
		}

		void IRecordNumberAccessor.SetNumber(int index, Number value)
		{
			switch (index)
			{
				case 0: Id = (int)value; break;
				case 1: BreadItemMasterId = (int)value; break;
				case 2: TutorialCharacterMasterId = (int)value; break;
			}
		}

		void IDependent<MasterRepository>.SetRepository(MasterRepository repository)
		{
			_masters = repository;
		}

		public ItemMaster BreadItemMaster => MasterRepository.GetItem(BreadItemMasterId);
	}
}
