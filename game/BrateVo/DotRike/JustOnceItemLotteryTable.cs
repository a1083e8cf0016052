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
	/// 一度だけ当たるアイテムの抽選表
	/// </summary>
	public class JustOnceItemLotteryTable : IRecordAccessor, IRecordNumberAccessor, IDependent<MasterRepository>
	{
		protected MasterRepository _masters;
		protected MasterRepository MasterRepository => _masters;
		public ItemLotteryItem[] Items { get; set; }

		public JustOnceItemLotteryTable(ItemLotteryItem[] items = null)
		{
			Items = items;
		}

		static JustOnceItemLotteryTable()
		{
			TypeRepository.Register(typeof(JustOnceItemLotteryTable), new ComplexTypeInfo(typeof(JustOnceItemLotteryTable), new RecordFieldInfo[] { new RecordFieldInfo(typeof(ItemLotteryItem[]), "items", 0, false) }, 1670681953, () => new JustOnceItemLotteryTable(), null));
		}

		object IRecordAccessor.Get(int index)
		{
			switch (index)
			{
				case 0: return Items;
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
				case 0: Items = (ItemLotteryItem[])value; break;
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
			Items?.SetRepository(repository);
		}
	}
}
