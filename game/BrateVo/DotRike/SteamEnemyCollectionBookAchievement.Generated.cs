using System;
using GeneratedCommon.Reflection;
using GeneratedCommon.Serialization;

namespace BrateVo.DotRike
{
	/// <summary>
	/// 図鑑の実績の登録とアクセサ
	/// </summary>
	partial class SteamEnemyCollectionBookAchievement : IRecordAccessor, IRecordNumberAccessor
	{
		static SteamEnemyCollectionBookAchievement()
		{
			TypeRepository.Register(typeof(SteamEnemyCollectionBookAchievement), new ComplexTypeInfo(typeof(SteamEnemyCollectionBookAchievement), new RecordFieldInfo[] { new RecordFieldInfo(typeof(int), "count", 0, true), new RecordFieldInfo(typeof(string), "api_name", 1, false) }, -1613160368, () => new SteamEnemyCollectionBookAchievement(), null));
		}

		object IRecordAccessor.Get(int index)
		{
			switch (index)
			{
				case 0: return Count;
				case 1: return ApiName;
				default: return null;
			}
		}

		Number IRecordNumberAccessor.GetNumber(int index)
		{
			switch (index)
			{
				case 0: return (Number)Count;
				default: return default(Number);
			}
		}

		void IRecordAccessor.Set(int index, object value)
		{
			switch (index)
			{
				case 0: Count = (int)value; break;
				case 1: ApiName = (string)value; break;
			}
		}

		void IRecordNumberAccessor.SetNumber(int index, Number value)
		{
			switch (index)
			{
				case 0: Count = (int)value; break;
			}
		}
	}
}
