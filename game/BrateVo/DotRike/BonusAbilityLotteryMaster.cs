/*
 * Groups bonus-ability lottery tables under an ItemCategoryType and uses that category as the
 * record's identity. The category field is an enum. The number accessors therefore convert it
 * through int in both directions, and it is the only field flagged numeric in the registration.
 * The array of tables moves only through Get and Set, as a whole reference.
 */
#pragma warning disable 1591

using System;
using WelneLio.Inventories;

namespace BrateVo.DotRike
{
	public class BonusAbilityLotteryMaster : global::GeneratedCommon.Reflection.IRecordAccessor, global::GeneratedCommon.Reflection.IRecordNumberAccessor, global::WelneLio.Inventories.IIdentifiable
	{
		/// <summary>
		/// カテゴリ
		/// </summary>
		public ItemCategoryType Type { get; set; }

		/// <summary>
		/// テーブル
		/// </summary>
		public BonusAbilityLotteryTable[] LotteryTables { get; set; }

		/// <summary>
		/// コンストラクタ
		/// </summary>
		public BonusAbilityLotteryMaster(ItemCategoryType type = default(ItemCategoryType), BonusAbilityLotteryTable[] lotteryTables = null)
		{
			Type = type;
			LotteryTables = lotteryTables;
		}

		/// <summary>
		/// 型情報の登録
		/// </summary>
		static BonusAbilityLotteryMaster()
		{
			// The indices registered here, 0 for type and 1 for lottery_tables, are the ones every
			// switch below relies on.
			global::GeneratedCommon.Reflection.TypeRepository.Register(
				typeof(BonusAbilityLotteryMaster),
				new global::GeneratedCommon.Reflection.ComplexTypeInfo(
					typeof(BonusAbilityLotteryMaster),
					new global::GeneratedCommon.Reflection.RecordFieldInfo[]
					{
						new global::GeneratedCommon.Reflection.RecordFieldInfo(typeof(ItemCategoryType), "type", 0, true),
						new global::GeneratedCommon.Reflection.RecordFieldInfo(typeof(BonusAbilityLotteryTable[]), "lottery_tables", 1, false),
					},
					751581509,
					() => new BonusAbilityLotteryMaster(),
					null
				)
			);
		}
		
		#region IRecordAccessor
		/// <summary>
		/// データモデルアクセス（読み込み）
		/// </summary>
		object global::GeneratedCommon.Reflection.IRecordAccessor.Get(int index)
		{
			switch(index)
			{
				case 0: return Type;
				case 1: return LotteryTables;
			}
			return null;
		}

		global::GeneratedCommon.Serialization.Number global::GeneratedCommon.Reflection.IRecordNumberAccessor.GetNumber(int index)
		{
			switch (index)
			{
				// The enum is cast to int first, so the same int-to-Number conversion the other
				// records use applies. For example, a category whose underlying value is 3 becomes
				// the Number 3.
				case 0: return (int)Type;
			}

			// lottery_tables has no numeric form, so index 1 returns a default Number.
			return new global::GeneratedCommon.Serialization.Number();
		}

		/// <summary>
		/// データモデルアクセス（書き込み）
		/// </summary>
		void global::GeneratedCommon.Reflection.IRecordAccessor.Set(int index, object value)
		{
			switch(index)
			{
				case 0: Type = (ItemCategoryType)value; break;
				case 1: LotteryTables = (BonusAbilityLotteryTable[])value; break;
			}
		}

		void global::GeneratedCommon.Reflection.IRecordNumberAccessor.SetNumber(int index, global::GeneratedCommon.Serialization.Number value)
		{
			switch (index)
			{
				// Casting the int back to the enum does not check that it names a defined member.
				// Any stored number becomes a Type value unchanged.
				case 0: Type = (ItemCategoryType)(int)value; break;
			}
		}
		
		#endregion


		#region IIdentifiable
		/// <summary>
		/// 識別IDへの変換
		/// </summary>
		global::WelneLio.Inventories.Identity global::WelneLio.Inventories.IIdentifiable.Id => Type.ToIdentity();
		#endregion
	}
}
