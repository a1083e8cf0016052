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
	/// マスターデータ# 固定フロア
	/// </summary>
	public class FixedFloorMaster : IRecordAccessor, IRecordNumberAccessor, IIdentifiable, IDependent<MasterRepository>
	{
		protected MasterRepository _masters;
		protected MasterRepository MasterRepository => _masters;
		public int Id { get; set; }

		public FixedFloorMaster(int id = 0)
		{
			Id = id;
		}

		static FixedFloorMaster()
		{
			TypeRepository.Register(typeof(FixedFloorMaster), new ComplexTypeInfo(typeof(FixedFloorMaster), new RecordFieldInfo[] { new RecordFieldInfo(typeof(int), "id", 0, true) }, -620685057, () => new FixedFloorMaster(), null));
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
