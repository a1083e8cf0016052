namespace BrateVo.DotRike.Expedition
{
	/// <summary>
	/// 探索で得た報酬
	/// </summary>
	public class ExpeditionReward
	{
		/// <summary>
		/// 報酬のアイテム
		/// </summary>
		public Item Item { get; private set; }

		/// <summary>
		/// レア報酬かどうか
		/// </summary>
		public bool IsRare { get; private set; }

		/// <summary>
		/// コンストラクタです。
		/// </summary>
		/// <param name="item">アイテム</param>
		/// <param name="isRare">レアかどうか</param>
		public ExpeditionReward(Item item, bool isRare)
		{
			// Item is stored as given; null is not rejected here.
			this.Item = item;
			this.IsRare = isRare;
		}
	}

	/// <summary>
	/// 探索の結果
	/// </summary>
	public class ExpeditionResult
	{
		/// <summary>
		/// 報酬の一覧
		/// </summary>
		public ExpeditionReward[] Rewards { get; private set; }

		/// <summary>
		/// 探索のマスタ
		/// </summary>
		public ExpeditionMaster ExpeditionMaster { get; private set; }

		/// <summary>
		/// コンストラクタです。
		/// </summary>
		/// <param name="rewards">報酬の一覧</param>
		/// <param name="master">探索のマスタ</param>
		public ExpeditionResult(ExpeditionReward[] rewards, ExpeditionMaster master)
		{
			// The array is kept by reference, so changes made to it later by the caller show
			// through Rewards.
			this.Rewards = rewards;
			this.ExpeditionMaster = master;
		}
	}
}
