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
	/// 中断データのアイテム
	/// </summary>
	public class ItemInterruptionData : IRecordAccessor, IRecordNumberAccessor, IDependent<MasterRepository>
	{
		protected MasterRepository _masters;
		protected MasterRepository MasterRepository => _masters;
		public Item Item { get; set; }

		public ItemInterruptionData(Item item = null)
		{
			Item = item;
		}

		static ItemInterruptionData()
		{
			TypeRepository.Register(typeof(ItemInterruptionData), new ComplexTypeInfo(typeof(ItemInterruptionData), new RecordFieldInfo[] { new RecordFieldInfo(typeof(Item), "item", 0, false) }, -957886625, () => new ItemInterruptionData(), null));
		}

		object IRecordAccessor.Get(int index)
		{
			switch (index)
			{
				case 0: return Item;
				default: return null;
			}
		}

		Number IRecordNumberAccessor.GetNumber(int index)
		{
			switch (index)
			{
				default: return default(Number);
			}
		}

		void IRecordAccessor.Set(int index, object value)
		{
			switch (index)
			{
				case 0: Item = (Item)value; break;
			}
		}

		void IRecordNumberAccessor.SetNumber(int index, Number value)
		{
			switch (index)
			{
			}
		}

		void IDependent<MasterRepository>.SetRepository(MasterRepository repository)
		{
			_masters = repository;
			Item?.SetRepository(repository);
		}
	}
}
