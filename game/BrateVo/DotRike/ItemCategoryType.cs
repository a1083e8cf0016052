namespace BrateVo.DotRike
{
	/// <summary>
	/// アイテムの種類
	/// </summary>
	public enum ItemCategoryType
	{
		/// <summary>
		/// 剣
		/// </summary>
		Weapon = 1,
		/// <summary>
		/// 盾
		/// </summary>
		Shield = 2,
		/// <summary>
		/// 矢
		/// </summary>
		Arrow = 3,
		/// <summary>
		/// パン
		/// </summary>
		Food = 4,
		/// <summary>
		/// 薬
		/// </summary>
		Potion = 5,
		/// <summary>
		/// スキル
		/// </summary>
		Magic = 6,
		/// <summary>
		/// 杖
		/// </summary>
		Wand = 7,
		/// <summary>
		/// 金貨
		/// </summary>
		Gold = 8,
		/// <summary>
		/// 装飾品
		/// </summary>
		Accessory = 9,
		/// <summary>
		/// 水晶
		/// </summary>
		Crystal = 10,
		/// <summary>
		/// 探索券
		/// </summary>
		ExpeditionTicket = 11,
		/// <summary>
		/// 頭装備
		/// </summary>
		Headgear = 12,
		/// <summary>
		/// エサ
		/// </summary>
		Feed = 13,
		/// <summary>
		/// メダル
		/// </summary>
		Medal = 14,
		/// <summary>
		/// 倉庫拡張サービス
		/// </summary>
		StorehouseExtension = 15,
		/// <summary>
		/// 壊れたお宝
		/// </summary>
		BrokenTreasure = 16,
		/// <summary>
		/// ギャラリー
		/// </summary>
		Gallery = 17,
		/// <summary>
		/// ポシェット
		/// </summary>
		Pocket = 18,
		/// <summary>
		/// 秘薬
		/// </summary>
		Cordial = 19,
	}
}
