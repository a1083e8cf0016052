/*
 * Pairs a MaxFloor integer with an array of BonusAbilityRankLotteryItem entries and registers that
 * layout for access by index. MaxFloor, at index 0, is the only numeric field. Both the object
 * accessors and the number accessors handle it. The items array passes only through Get and Set.
 */
#pragma warning disable 1591


namespace BrateVo.DotRike
{
	public class BonusAbilityRankLotteryTable : global::GeneratedCommon.Reflection.IRecordAccessor, global::GeneratedCommon.Reflection.IRecordNumberAccessor
	{
		/// <summary>
		/// 最大番階
		/// </summary>
		public int MaxFloor { get; set; }

		/// <summary>
		/// アイテム
		/// </summary>
		public BonusAbilityRankLotteryItem[] Items { get; set; }

		/// <summary>
		/// コンストラクタ
		/// </summary>
		public BonusAbilityRankLotteryTable(int maxFloor = 0, BonusAbilityRankLotteryItem[] items = null)
		{
			MaxFloor = maxFloor;
			Items = items;
		}

		/// <summary>
		/// 型情報の登録
		/// </summary>
		static BonusAbilityRankLotteryTable()
		{
			// Registered once, on first use of the type. The factory yields MaxFloor 0 and null
			// items until Set fills them.
			global::GeneratedCommon.Reflection.TypeRepository.Register(
				typeof(BonusAbilityRankLotteryTable),
				new global::GeneratedCommon.Reflection.ComplexTypeInfo(
					typeof(BonusAbilityRankLotteryTable),
					new global::GeneratedCommon.Reflection.RecordFieldInfo[]
					{
						new global::GeneratedCommon.Reflection.RecordFieldInfo(typeof(int), "max_floor", 0, true),
						new global::GeneratedCommon.Reflection.RecordFieldInfo(typeof(BonusAbilityRankLotteryItem[]), "items", 1, false),
					},
					1341166933,
					() => new BonusAbilityRankLotteryTable(),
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
				case 0: return MaxFloor;
				case 1: return Items;
			}
			// Any index other than 0 or 1 returns null.
			return null;
		}

		global::GeneratedCommon.Serialization.Number global::GeneratedCommon.Reflection.IRecordNumberAccessor.GetNumber(int index)
		{
			switch (index)
			{
				case 0: return MaxFloor;
			}

			// Index 1, the items array, returns a default Number here, as does any out-of-range
			// index.
			return new global::GeneratedCommon.Serialization.Number();
		}

		/// <summary>
		/// データモデルアクセス（書き込み）
		/// </summary>
		void global::GeneratedCommon.Reflection.IRecordAccessor.Set(int index, object value)
		{
			switch(index)
			{
				case 0: MaxFloor = (int)value; break;
				// The reference is kept as given. Null clears the items, and a wrong array type
				// throws InvalidCastException.
				case 1: Items = (BonusAbilityRankLotteryItem[])value; break;
			}
		}

		void global::GeneratedCommon.Reflection.IRecordNumberAccessor.SetNumber(int index, global::GeneratedCommon.Serialization.Number value)
		{
			switch (index)
			{
				// Every index except 0 is ignored, so writing the items through the number path
				// has no effect.
				case 0: MaxFloor = (int)value; break;
			}
		}
		
		#endregion
	}
}
