/*
 * Pairs one Ability with an integer Probability and exposes both fields by index for
 * serialization. Unlike most records here, the numeric field sits at index 1, not 0. So the number
 * accessors answer only for index 1. For index 0, GetNumber returns a default Number and SetNumber
 * does nothing.
 */
#pragma warning disable 1591


namespace BrateVo.DotRike
{
	public class BonusAbilityLotteryItem : global::GeneratedCommon.Reflection.IRecordAccessor, global::GeneratedCommon.Reflection.IRecordNumberAccessor
	{
		/// <summary>
		/// 能力
		/// </summary>
		public Ability Ability { get; set; }

		/// <summary>
		/// 抽選確率
		/// </summary>
		public int Probability { get; set; }

		/// <summary>
		/// コンストラクタ
		/// </summary>
		public BonusAbilityLotteryItem(Ability ability = null, int probability = 0)
		{
			Ability = ability;
			Probability = probability;
		}

		/// <summary>
		/// 型情報の登録
		/// </summary>
		static BonusAbilityLotteryItem()
		{
			// The true flag goes on probability, index 1, not on the first field. It lines up with
			// the single case in GetNumber and SetNumber below, so the two must change together.
			global::GeneratedCommon.Reflection.TypeRepository.Register(
				typeof(BonusAbilityLotteryItem),
				new global::GeneratedCommon.Reflection.ComplexTypeInfo(
					typeof(BonusAbilityLotteryItem),
					new global::GeneratedCommon.Reflection.RecordFieldInfo[]
					{
						new global::GeneratedCommon.Reflection.RecordFieldInfo(typeof(Ability), "ability", 0, false),
						new global::GeneratedCommon.Reflection.RecordFieldInfo(typeof(int), "probability", 1, true),
					},
					1687736510,
					() => new BonusAbilityLotteryItem(),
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
				case 0: return Ability;
				case 1: return Probability;
			}
			return null;
		}

		global::GeneratedCommon.Serialization.Number global::GeneratedCommon.Reflection.IRecordNumberAccessor.GetNumber(int index)
		{
			switch (index)
			{
				case 1: return Probability;
			}

			// Index 0, the Ability, also returns a default Number, the same as any out-of-range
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
				// Accepts null. Any object that is not an Ability throws InvalidCastException.
				case 0: Ability = (Ability)value; break;
				case 1: Probability = (int)value; break;
			}
		}

		void global::GeneratedCommon.Reflection.IRecordNumberAccessor.SetNumber(int index, global::GeneratedCommon.Serialization.Number value)
		{
			switch (index)
			{
				case 1: Probability = (int)value; break;
			}
		}
		
		#endregion
	}
}
