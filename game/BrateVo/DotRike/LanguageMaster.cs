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
	/// マスターデータ# 言語
	/// </summary>
	public class LanguageMaster : IRecordAccessor, IRecordNumberAccessor, IIdentifiable, IDependent<MasterRepository>
	{
		protected MasterRepository _masters;
		protected MasterRepository MasterRepository => _masters;
		public LanguageCode Id { get; set; }
		public string Name { get; set; }

		public LanguageMaster(LanguageCode id = default, string name = null)
		{
			Id = id;
			Name = name;
		}

		static LanguageMaster()
		{
			TypeRepository.Register(typeof(LanguageMaster), new ComplexTypeInfo(typeof(LanguageMaster), new RecordFieldInfo[] { new RecordFieldInfo(typeof(LanguageCode), "id", 0, true), new RecordFieldInfo(typeof(string), "name", 1, false) }, 312555253, () => new LanguageMaster(), null));
		}

		object IRecordAccessor.Get(int index)
		{
			switch (index)
			{
				case 0: return Id;
				case 1: return Name;
				default: return null;
			}
		}

		Number IRecordNumberAccessor.GetNumber(int index)
		{
			switch (index)
			{
				case 0: return (Number)(int)Id;
				default: return default(Number);
			}
		}

		void IRecordAccessor.Set(int index, object value)
		{
			switch (index)
			{
				case 0: Id = (LanguageCode)value; break;
				case 1: Name = (string)value; break;
			}
		}

		void IRecordNumberAccessor.SetNumber(int index, Number value)
		{
			switch (index)
			{
				case 0: Id = (LanguageCode)(int)value; break;
			}
		}

		Identity IIdentifiable.Id => Id.ToIdentity();

		void IDependent<MasterRepository>.SetRepository(MasterRepository repository)
		{
			_masters = repository;
		}
	}
}
