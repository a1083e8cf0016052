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
	/// マスターデータ# キャラクター
	/// </summary>
	public class CharacterMaster : IRecordAccessor, IRecordNumberAccessor, IIdentifiable, IDependent<MasterRepository>
	{
		protected MasterRepository _masters;
		protected MasterRepository MasterRepository => _masters;
		public int Id { get; set; }
		public string Name { get; set; }
		public UnlockCondition UnlockCondition { get; set; }
		public int ItemMaxCount { get; set; }
		public int[] HeadgearItemIds { get; set; }

		public CharacterMaster(int id = 0, string name = null, UnlockCondition unlockCondition = null, int itemMaxCount = 0, int[] headgearItemIds = null)
		{
			Id = id;
			Name = name;
			UnlockCondition = unlockCondition;
			ItemMaxCount = itemMaxCount;
			HeadgearItemIds = headgearItemIds;
		}

		static CharacterMaster()
		{
			TypeRepository.Register(typeof(CharacterMaster), new ComplexTypeInfo(typeof(CharacterMaster), new RecordFieldInfo[] { new RecordFieldInfo(typeof(int), "id", 0, true), new RecordFieldInfo(typeof(string), "name", 1, false), new RecordFieldInfo(typeof(UnlockCondition), "unlock_condition", 2, false), new RecordFieldInfo(typeof(int), "item_max_count", 3, true), new RecordFieldInfo(typeof(int[]), "headgear_item_ids", 4, false) }, -694447232, () => new CharacterMaster(), null));
		}

		object IRecordAccessor.Get(int index)
		{
			switch (index)
			{
				case 0: return Id;
				case 1: return Name;
				case 2: return UnlockCondition;
				case 3: return ItemMaxCount;
				case 4: return HeadgearItemIds;
				default: return null;
			}
		}

		Number IRecordNumberAccessor.GetNumber(int index)
		{
			switch (index)
			{
				case 0: return (Number)Id;
				case 3: return (Number)ItemMaxCount;
				default: return default(Number);
			}
		}

		void IRecordAccessor.Set(int index, object value)
		{
			switch (index)
			{
				case 0: Id = (int)value; break;
				case 1: Name = (string)value; break;
				case 2: UnlockCondition = (UnlockCondition)value; break;
				case 3: ItemMaxCount = (int)value; break;
				case 4: HeadgearItemIds = (int[])value; break;
			}
		}

		void IRecordNumberAccessor.SetNumber(int index, Number value)
		{
			switch (index)
			{
				case 0: Id = (int)value; break;
				case 3: ItemMaxCount = (int)value; break;
			}
		}

		Identity IIdentifiable.Id => Id.ToIdentity();

		void IDependent<MasterRepository>.SetRepository(MasterRepository repository)
		{
			_masters = repository;
			UnlockCondition?.SetRepository(repository);
		}

		public IEnumerable<ItemMaster> HeadgearItemMasters => (HeadgearItemIds ?? new int[0]).Select(x => MasterRepository.GetItem(x));
	}
}
