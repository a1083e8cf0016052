#pragma warning disable 1591

using WelneLio.Inventories;

namespace BrateVo.DotRike
{
	public class AliasMaster : global::GeneratedCommon.Reflection.IRecordAccessor, global::GeneratedCommon.Reflection.IRecordNumberAccessor, global::WelneLio.Inventories.IIdentifiable
	{
		/// <summary>
		/// ID
		/// </summary>
		public int Id { get; set; }

		/// <summary>
		/// 別名（内部字名）
		/// </summary>
		public string[] Aliases { get; set; }

		/// <summary>
		/// メモ
		/// </summary>
		public string Memo { get; set; }

		/// <summary>
		/// コンストラクタ
		/// </summary>
		public AliasMaster(int id = 0, string[] aliases = null, string memo = null)
		{
			this.Id = id;

			Aliases = aliases;
			Memo = memo;
		}

		/// <summary>
		/// 型情報の登録
		/// </summary>
		static AliasMaster()
		{
			// Runs once, before the type is first used. The indices 0 to 2 given here must match
			// the switch cases below. The true flag sits only on id, the one field the number
			// accessors handle. The lambda builds an empty instance for Set to fill.
			global::GeneratedCommon.Reflection.TypeRepository.Register(
				typeof(AliasMaster),
				new global::GeneratedCommon.Reflection.ComplexTypeInfo(
					typeof(AliasMaster),
					new global::GeneratedCommon.Reflection.RecordFieldInfo[]
					{
						new global::GeneratedCommon.Reflection.RecordFieldInfo(typeof(int), "id", 0, true),
						new global::GeneratedCommon.Reflection.RecordFieldInfo(typeof(string[]), "aliases", 1, false),
						new global::GeneratedCommon.Reflection.RecordFieldInfo(typeof(string), "memo", 2, false),
					},
					-511967431,
					() => new AliasMaster(),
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
			// Any index outside 0 to 2 returns null rather than throwing.
			switch(index)
			{
				case 0: return Id;
				case 1: return Aliases;
				case 2: return Memo;
				default: return null;
			}
		}

		global::GeneratedCommon.Serialization.Number global::GeneratedCommon.Reflection.IRecordNumberAccessor.GetNumber(int index)
		{
			switch (index)
			{
				case 0: return Id;
			}

			// Indices 1 and 2 are not numeric, so they fall through to a default Number, as does
			// any unknown index.
			return new global::GeneratedCommon.Serialization.Number();
		}

		/// <summary>
		/// データモデルアクセス（書き込み）
		/// </summary>
		void global::GeneratedCommon.Reflection.IRecordAccessor.Set(int index, object value)
		{
			switch(index)
			{
				// Unboxing throws if value is null or a boxed type other than int, such as a boxed
				// long.
				case 0: Id = (int)value; break;
				case 1: Aliases = (string[])value; break;
				case 2: Memo = (string)value; break;
			}
		}

		void global::GeneratedCommon.Reflection.IRecordNumberAccessor.SetNumber(int index, global::GeneratedCommon.Serialization.Number value)
		{
			switch (index)
			{
				// Every index except 0 is ignored, so aliases and memo cannot be written through
				// this path.
				case 0: Id = (int)value; break;
			}
		}
		
		#endregion


		#region IIdentifiable
		/// <summary>
		/// 識別IDへの変換
		/// </summary>
		global::WelneLio.Inventories.Identity global::WelneLio.Inventories.IIdentifiable.Id => Id.ToIdentity();
		#endregion
	}
}
