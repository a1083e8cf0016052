using System;
using GeneratedCommon.Reflection;
using GeneratedCommon.Serialization;

namespace BrateVo.DotRike
{
	/// <summary>
	/// ダンジョンの実績の登録とアクセサ
	/// </summary>
	partial class SteamDungeonAchievement : IRecordAccessor, IRecordNumberAccessor
	{
		static SteamDungeonAchievement()
		{
			TypeRepository.Register(typeof(SteamDungeonAchievement), new ComplexTypeInfo(typeof(SteamDungeonAchievement), new RecordFieldInfo[] { new RecordFieldInfo(typeof(SteamDungeonAchievementType), "type", 0, true), new RecordFieldInfo(typeof(string), "api_name", 1, false) }, 897671339, () => new SteamDungeonAchievement(), null));
		}

		object IRecordAccessor.Get(int index)
		{
			switch (index)
			{
				case 0: return Type;
				case 1: return ApiName;
				default: return null;
			}
		}

		Number IRecordNumberAccessor.GetNumber(int index)
		{
			switch (index)
			{
				case 0: return (Number)(int)Type;
				default: return default(Number);
			}
		}

		void IRecordAccessor.Set(int index, object value)
		{
			switch (index)
			{
				case 0: Type = (SteamDungeonAchievementType)value; break;
				case 1: ApiName = (string)value; break;
			}
		}

		void IRecordNumberAccessor.SetNumber(int index, Number value)
		{
			switch (index)
			{
				case 0: Type = (SteamDungeonAchievementType)(int)value; break;
			}
		}
	}
}
