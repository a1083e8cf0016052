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
	/// 探索の実行情報 (日時と回数)
	/// </summary>
	public class ExpeditionExecInfo : IRecordAccessor, IRecordNumberAccessor, IIdentifiable, IDependent<MasterRepository>
	{
		protected MasterRepository _masters;
		protected MasterRepository MasterRepository => _masters;
		public int ExpeditionMasterId { get; set; }
		public DateTimeOffset DateTime { get; set; }
		public int Count { get; set; }

		public ExpeditionExecInfo(int expeditionMasterId = 0, DateTimeOffset dateTime = default, int count = 0)
		{
			ExpeditionMasterId = expeditionMasterId;
			DateTime = dateTime;
			Count = count;
		}

		static ExpeditionExecInfo()
		{
			TypeRepository.Register(typeof(ExpeditionExecInfo), new ComplexTypeInfo(typeof(ExpeditionExecInfo), new RecordFieldInfo[] { new RecordFieldInfo(typeof(int), "expedition_master_id", 0, true), new RecordFieldInfo(typeof(DateTimeOffset), "date_time", 1, true), new RecordFieldInfo(typeof(int), "count", 2, true) }, -1019850517, () => new ExpeditionExecInfo(), null));
		}

		object IRecordAccessor.Get(int index)
		{
			switch (index)
			{
				case 0: return ExpeditionMasterId;
				case 1: return DateTime;
				case 2: return Count;
				default: return null;
			}
		}

		Number IRecordNumberAccessor.GetNumber(int index)
		{
			switch (index)
			{
				case 0: return (Number)ExpeditionMasterId;
				case 1: return (Number)DateTime;
				case 2: return (Number)Count;
				default: return default(Number);
			}
		}

		void IRecordAccessor.Set(int index, object value)
		{
			switch (index)
			{
				case 0: ExpeditionMasterId = (int)value; break;
				case 1: DateTime = (DateTimeOffset)value; break;
				case 2: Count = (int)value; break;
			}
		}

		void IRecordNumberAccessor.SetNumber(int index, Number value)
		{
			switch (index)
			{
				case 0: ExpeditionMasterId = (int)value; break;
				case 1: DateTime = (DateTimeOffset)value; break;
				case 2: Count = (int)value; break;
			}
		}

		Identity IIdentifiable.Id => ExpeditionMasterId.ToIdentity();

		void IDependent<MasterRepository>.SetRepository(MasterRepository repository)
		{
			_masters = repository;
		}
	}
}
