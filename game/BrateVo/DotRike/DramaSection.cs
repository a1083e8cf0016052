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
	/// ドラマのセクション
	/// </summary>
	public class DramaSection : IRecordAccessor, IRecordNumberAccessor, IDependent<MasterRepository>
	{
		protected MasterRepository _masters;
		protected MasterRepository MasterRepository => _masters;
		public string Identifier { get; set; }
		public DramaAction[] Actions { get; set; }

		public DramaSection(string identifier = null, DramaAction[] actions = null)
		{
			Identifier = identifier;
			Actions = actions;
		}

		static DramaSection()
		{
			TypeRepository.Register(typeof(DramaSection), new ComplexTypeInfo(typeof(DramaSection), new RecordFieldInfo[] { new RecordFieldInfo(typeof(string), "identifier", 0, false), new RecordFieldInfo(typeof(DramaAction[]), "actions", 1, false) }, 504665159, () => new DramaSection(), null));
		}

		object IRecordAccessor.Get(int index)
		{
			switch (index)
			{
				case 0: return Identifier;
				case 1: return Actions;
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
				case 0: Identifier = (string)value; break;
				case 1: Actions = (DramaAction[])value; break;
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
			Actions?.SetRepository(repository);
		}
	}
}
