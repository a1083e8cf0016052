/*
 * Pairs a corrected rank with an Ability and registers that two-field layout so serialization code
 * can read and write it by index. Only corrected_rank, at index 0, is numeric. It is therefore the
 * only field flagged true, and the only one GetNumber and SetNumber handle. The Ability reference
 * travels only through Get and Set.
 */
#pragma warning disable 1591


namespace BrateVo.DotRike
{
	public class BonusAbility : global::GeneratedCommon.Reflection.IRecordAccessor, global::GeneratedCommon.Reflection.IRecordNumberAccessor
	{
		/// <summary>
		/// 修正後ランク
		/// </summary>
		public int CorrectedRank { get; set; }

		/// <summary>
		/// 能力
		/// </summary>
		public Ability Ability { get; set; }

		/// <summary>
		/// コンストラクタ
		/// </summary>
		public BonusAbility(int correctedRank = 0, Ability ability = null)
		{
			CorrectedRank = correctedRank;
			Ability = ability;
		}

		/// <summary>
		/// 型情報の登録
		/// </summary>
		static BonusAbility()
		{
			// Registration happens once, when the type is first touched. The factory makes an
			// instance with rank 0 and a null Ability, ready for Set to fill by index.
			global::GeneratedCommon.Reflection.TypeRepository.Register(
				typeof(BonusAbility),
				new global::GeneratedCommon.Reflection.ComplexTypeInfo(
					typeof(BonusAbility),
					new global::GeneratedCommon.Reflection.RecordFieldInfo[]
					{
						new global::GeneratedCommon.Reflection.RecordFieldInfo(typeof(int), "corrected_rank", 0, true),
						new global::GeneratedCommon.Reflection.RecordFieldInfo(typeof(Ability), "ability", 1, false),
					},
					-824235784,
					() => new BonusAbility(),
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
				case 0: return CorrectedRank;
				case 1: return Ability;
			}
			// Reached for every index except 0 and 1.
			return null;
		}

		global::GeneratedCommon.Serialization.Number global::GeneratedCommon.Reflection.IRecordNumberAccessor.GetNumber(int index)
		{
			switch (index)
			{
				case 0: return CorrectedRank;
			}

			// Index 1 lands here too, because Ability has no numeric form.
			return new global::GeneratedCommon.Serialization.Number();
		}

		/// <summary>
		/// データモデルアクセス（書き込み）
		/// </summary>
		void global::GeneratedCommon.Reflection.IRecordAccessor.Set(int index, object value)
		{
			switch(index)
			{
				case 0: CorrectedRank = (int)value; break;
				// A null value is accepted and clears the Ability. An object of an unrelated type
				// throws InvalidCastException.
				case 1: Ability = (Ability)value; break;
			}
		}

		void global::GeneratedCommon.Reflection.IRecordNumberAccessor.SetNumber(int index, global::GeneratedCommon.Serialization.Number value)
		{
			switch (index)
			{
				case 0: CorrectedRank = (int)value; break;
			}
		}
		
		#endregion
	}
}
