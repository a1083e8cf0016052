/*
 * Pairs an integer Value with an integer Probability and registers both as numeric fields. Unlike
 * the other records here, every field can go through GetNumber and SetNumber as well as through
 * Get and Set. Both paths use the same indices: 0 for Value and 1 for Probability. Changing an
 * index therefore means changing the registration and all four switches together.
 */
#pragma warning disable 1591


namespace BrateVo.DotRike
{
	public class BonusAbilityRankLotteryItem : global::GeneratedCommon.Reflection.IRecordAccessor, global::GeneratedCommon.Reflection.IRecordNumberAccessor
	{
		/// <summary>
		/// ランク
		/// </summary>
		public int Value { get; set; }

		/// <summary>
		/// 抽選確率
		/// </summary>
		public int Probability { get; set; }

		/// <summary>
		/// コンストラクタ
		/// </summary>
		public BonusAbilityRankLotteryItem(int value = 0, int probability = 0)
		{
			Value = value;
			Probability = probability;
		}

		/// <summary>
		/// 型情報の登録
		/// </summary>
		static BonusAbilityRankLotteryItem()
		{
			// Both fields are flagged true, matching the two cases each number accessor handles.
			global::GeneratedCommon.Reflection.TypeRepository.Register(
				typeof(BonusAbilityRankLotteryItem),
				new global::GeneratedCommon.Reflection.ComplexTypeInfo(
					typeof(BonusAbilityRankLotteryItem),
					new global::GeneratedCommon.Reflection.RecordFieldInfo[]
					{
						new global::GeneratedCommon.Reflection.RecordFieldInfo(typeof(int), "value", 0, true),
						new global::GeneratedCommon.Reflection.RecordFieldInfo(typeof(int), "probability", 1, true),
					},
					-2066421945,
					() => new BonusAbilityRankLotteryItem(),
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
				case 0: return Value;
				case 1: return Probability;
			}
			// Only indices outside 0 and 1 reach this null.
			return null;
		}

		global::GeneratedCommon.Serialization.Number global::GeneratedCommon.Reflection.IRecordNumberAccessor.GetNumber(int index)
		{
			switch (index)
			{
				case 0: return Value;
				case 1: return Probability;
			}

			// Reached only for indices other than 0 and 1, which get a default Number.
			return new global::GeneratedCommon.Serialization.Number();
		}

		/// <summary>
		/// データモデルアクセス（書き込み）
		/// </summary>
		void global::GeneratedCommon.Reflection.IRecordAccessor.Set(int index, object value)
		{
			switch(index)
			{
				case 0: Value = (int)value; break;
				// Unboxing throws if value is null or not a boxed int.
				case 1: Probability = (int)value; break;
			}
		}

		void global::GeneratedCommon.Reflection.IRecordNumberAccessor.SetNumber(int index, global::GeneratedCommon.Serialization.Number value)
		{
			switch (index)
			{
				case 0: Value = (int)value; break;
				// Any other index is ignored without error.
				case 1: Probability = (int)value; break;
			}
		}
		
		#endregion
	}
}
