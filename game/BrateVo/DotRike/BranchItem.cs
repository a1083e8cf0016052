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
	/// ドラマの選択肢
	/// </summary>
	public class BranchItem : IRecordAccessor, IRecordNumberAccessor, IDependent<MasterRepository>
	{
		protected MasterRepository _masters;
		protected MasterRepository MasterRepository => _masters;
		public string Description { get; set; }
		public string SectionIdentifier { get; set; }

		public BranchItem(string description = null, string sectionIdentifier = null)
		{
			Description = description;
			SectionIdentifier = sectionIdentifier;
		}

		static BranchItem()
		{
			TypeRepository.Register(typeof(BranchItem), new ComplexTypeInfo(typeof(BranchItem), new RecordFieldInfo[] { new RecordFieldInfo(typeof(string), "description", 0, false), new RecordFieldInfo(typeof(string), "section_identifier", 1, false) }, -652748959, () => new BranchItem(), null));
		}

		object IRecordAccessor.Get(int index)
		{
			switch (index)
			{
				case 0: return Description;
				case 1: return SectionIdentifier;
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
				case 0: Description = (string)value; break;
				case 1: SectionIdentifier = (string)value; break;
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
		}
	}
}
