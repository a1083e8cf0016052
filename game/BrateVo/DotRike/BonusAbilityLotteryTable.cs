/*
 * Ties an integer Rank to an array of BonusAbilityLotteryItem entries and registers the layout so
 * serialization code can fill it by index. Rank, at index 0, is the only numeric field and the
 * only one the number accessors handle. The items array is read and written as one reference
 * through Get and Set.
 */
#pragma warning disable 1591


namespace BrateVo.DotRike
{
	public class BonusAbilityLotteryTable : global::GeneratedCommon.Reflection.IRecordAccessor, global::GeneratedCommon.Reflection.IRecordNumberAccessor
	{
		/// <summary>
		/// ランク
		/// </summary>
		public int Rank { get; set; }

		/// <summary>
		/// アイテム
		/// </summary>
		public BonusAbilityLotteryItem[] Items { get; set; }

		/// <summary>
		/// コンストラクタ
		/// </summary>
		public BonusAbilityLotteryTable(int rank = 0, BonusAbilityLotteryItem[] items = null)
		{
			Rank = rank;
			Items = items;
		}

		/// <summary>
		/// 型情報の登録
		/// </summary>
		static BonusAbilityLotteryTable()
		{
			// Registered once, when the type is first used. Rank is flagged true to match the
			// single case in GetNumber and SetNumber.
			global::GeneratedCommon.Reflection.TypeRepository.Register(
				typeof(BonusAbilityLotteryTable),
				new global::GeneratedCommon.Reflection.ComplexTypeInfo(
					typeof(BonusAbilityLotteryTable),
					new global::GeneratedCommon.Reflection.RecordFieldInfo[]
					{
						new global::GeneratedCommon.Reflection.RecordFieldInfo(typeof(int), "rank", 0, true),
						new global::GeneratedCommon.Reflection.RecordFieldInfo(typeof(BonusAbilityLotteryItem[]), "items", 1, false),
					},
					1236537327,
					() => new BonusAbilityLotteryTable(),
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
				case 0: return Rank;
				case 1: return Items;
			}
			// Any index other than 0 or 1 returns null.
			return null;
		}

		global::GeneratedCommon.Serialization.Number global::GeneratedCommon.Reflection.IRecordNumberAccessor.GetNumber(int index)
		{
			switch (index)
			{
				case 0: return Rank;
			}

			return new global::GeneratedCommon.Serialization.Number();
		}

		/// <summary>
		/// データモデルアクセス（書き込み）
		/// </summary>
		void global::GeneratedCommon.Reflection.IRecordAccessor.Set(int index, object value)
		{
			switch(index)
			{
				case 0: Rank = (int)value; break;
				// The array is stored as given, not copied, so the caller and this record share
				// one instance. A null value clears it.
				case 1: Items = (BonusAbilityLotteryItem[])value; break;
			}
		}

		void global::GeneratedCommon.Reflection.IRecordNumberAccessor.SetNumber(int index, global::GeneratedCommon.Serialization.Number value)
		{
			switch (index)
			{
				// Index 1 is ignored here, so the items array cannot be written through the number
				// path.
				case 0: Rank = (int)value; break;
			}
		}
		
		#endregion
	}
}
