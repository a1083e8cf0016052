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
	/// ダンジョンのリプレイデータ
	/// </summary>
	public class DungeonReplayData : IRecordAccessor, IRecordNumberAccessor, IDependent<MasterRepository>
	{
		protected MasterRepository _masters;
		protected MasterRepository MasterRepository => _masters;
		public int Version { get; set; }
		public byte[] Data { get; set; }

		public DungeonReplayData(int version = 0, byte[] data = null)
		{
			Version = version;
			Data = data;
		}

		static DungeonReplayData()
		{
			TypeRepository.Register(typeof(DungeonReplayData), new ComplexTypeInfo(typeof(DungeonReplayData), new RecordFieldInfo[] { new RecordFieldInfo(typeof(int), "version", 0, true), new RecordFieldInfo(typeof(byte[]), "data", 1, false) }, 533166691, () => new DungeonReplayData(), null));
		}

		object IRecordAccessor.Get(int index)
		{
			switch (index)
			{
				case 0: return Version;
				case 1: return Data;
				default: return null;
			}
		}

		Number IRecordNumberAccessor.GetNumber(int index)
		{
			switch (index)
			{
				case 0: return (Number)Version;
				default: return default(Number);
			}
		}

		void IRecordAccessor.Set(int index, object value)
		{
			switch (index)
			{
				case 0: Version = (int)value; break;
				case 1: Data = (byte[])value; break;
			}
		}

		void IRecordNumberAccessor.SetNumber(int index, Number value)
		{
			switch (index)
			{
				case 0: Version = (int)value; break;
			}
		}

		void IDependent<MasterRepository>.SetRepository(MasterRepository repository)
		{
			_masters = repository;
		}
	}
}
