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
	/// 中断データのキャラクターの基底 (プレイヤー、敵)。
	/// </summary>
	public abstract class CharacterInterruptionData : IRecordAccessor, IRecordNumberAccessor, IDependent<MasterRepository>
	{
		protected MasterRepository _masters;
		protected MasterRepository MasterRepository => _masters;
		public virtual CharacterInterruptionDataType Discriminator => CharacterInterruptionDataType.PlayerInterruptionData;
		public int Loc { get; set; }
		public Dir Dir { get; set; }
		public int Hp { get; set; }
		public int MaxHp { get; set; }
		public int[] StatusData { get; set; }

		protected CharacterInterruptionData(int loc = 0, Dir dir = Dir.N, int hp = 0, int maxHp = 0, int[] statusData = null)
		{
			Loc = loc;
			Dir = dir;
			Hp = hp;
			MaxHp = maxHp;
			StatusData = statusData;
		}

		static CharacterInterruptionData()
		{
			TypeRepository.Register(typeof(CharacterInterruptionData), new MergedBaseTypeInfo(typeof(CharacterInterruptionData), new RecordFieldInfo[] { new RecordFieldInfo(typeof(int), "loc", 0, true), new RecordFieldInfo(typeof(Dir), "dir", 1, true), new RecordFieldInfo(typeof(int), "hp", 2, true), new RecordFieldInfo(typeof(int), "max_hp", 3, true), new RecordFieldInfo(typeof(int[]), "status_data", 4, false) }, -1646709995, new[] { typeof(PlayerInterruptionData), typeof(EnemyInterruptionData) }, null));
		}

		object IRecordAccessor.Get(int index)
		{
			switch (index)
			{
				case 0: return Loc;
				case 1: return Dir;
				case 2: return Hp;
				case 3: return MaxHp;
				case 4: return StatusData;
				default: return null;
			}
		}

		Number IRecordNumberAccessor.GetNumber(int index)
		{
			switch (index)
			{
				case 0: return (Number)Loc;
				case 1: return (Number)(int)Dir;
				case 2: return (Number)Hp;
				case 3: return (Number)MaxHp;
				default: return default(Number);
			}
		}

		void IRecordAccessor.Set(int index, object value)
		{
			switch (index)
			{
				case 0: Loc = (int)value; break;
				case 1: Dir = (Dir)value; break;
				case 2: Hp = (int)value; break;
				case 3: MaxHp = (int)value; break;
				case 4: StatusData = (int[])value; break;
			}
		}

		void IRecordNumberAccessor.SetNumber(int index, Number value)
		{
			switch (index)
			{
				case 0: Loc = (int)value; break;
				case 1: Dir = (Dir)(int)value; break;
				case 2: Hp = (int)value; break;
				case 3: MaxHp = (int)value; break;
			}
		}

		void IDependent<MasterRepository>.SetRepository(MasterRepository repository)
		{
			_masters = repository;
		}
	}
}
