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
	/// ドラマの台本 (セクションの並び)
	/// </summary>
	public class DramaLibretto : IRecordAccessor, IRecordNumberAccessor, IDependent<MasterRepository>
	{
		protected MasterRepository _masters;
		protected MasterRepository MasterRepository => _masters;
		public DramaSection[] Sections { get; set; }

		public DramaLibretto(DramaSection[] sections = null)
		{
			Sections = sections;
		}

		static DramaLibretto()
		{
			TypeRepository.Register(typeof(DramaLibretto), new ComplexTypeInfo(typeof(DramaLibretto), new RecordFieldInfo[] { new RecordFieldInfo(typeof(DramaSection[]), "sections", 0, false) }, 721827303, () => new DramaLibretto(), null));
		}

		object IRecordAccessor.Get(int index)
		{
			switch (index)
			{
				case 0: return Sections;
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
				case 0: Sections = (DramaSection[])value; break;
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
			Sections?.SetRepository(repository);
		}
	}
}
