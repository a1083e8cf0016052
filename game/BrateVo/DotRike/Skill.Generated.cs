using System;
using GeneratedCommon.Reflection;
using GeneratedCommon.Serialization;

namespace BrateVo.DotRike
{
	/// <summary>
	/// スキルの登録とアクセサ
	/// </summary>
	partial class Skill : IRecordAccessor, IRecordNumberAccessor
	{
		static Skill()
		{
			TypeRepository.Register(typeof(Skill), new ComplexTypeInfo(typeof(Skill), new RecordFieldInfo[] { new RecordFieldInfo(typeof(SkillType), "id", 0, true), new RecordFieldInfo(typeof(int[]), "values", 1, false) }, -1610822797, () => new Skill(), null));
		}

		object IRecordAccessor.Get(int index)
		{
			switch (index)
			{
				case 0: return Id;
				case 1: return Values;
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
				case 0: Id = (SkillType)value; break;
				case 1: Values = (int[])value; break;
			}
		}

		void IRecordNumberAccessor.SetNumber(int index, Number value)
		{
			switch (index)
			{
				case 0: Id = (SkillType)(int)value; break;
			}
		}
	}
}
