namespace BrateVo.DotRike
{
	/// <summary>
	/// アイテムのソート種別
	/// </summary>
	public enum ItemSortingOrder
	{
		/// <summary>
		/// メダル
		/// </summary>
		Medal = 0,
		/// <summary>
		/// 装備武器
		/// </summary>
		EquippedWeapon = 1,
		/// <summary>
		/// 装備盾
		/// </summary>
		EquippedShield = 2,
		/// <summary>
		/// 装備装飾品
		/// </summary>
		EquippedAccessory = 3,
		/// <summary>
		/// 装備矢
		/// </summary>
		EquippedArrow = 4,
		/// <summary>
		/// 武器
		/// </summary>
		Weapon = 5,
		/// <summary>
		/// 盾
		/// </summary>
		Shield = 6,
		/// <summary>
		/// 装飾品
		/// </summary>
		Accessory = 7,
		/// <summary>
		/// 矢
		/// </summary>
		Arrow = 8,
		/// <summary>
		/// 食物
		/// </summary>
		Food = 9,
		/// <summary>
		/// エサ
		/// </summary>
		Feed = 10,
		/// <summary>
		/// 薬
		/// </summary>
		Potion = 11,
		/// <summary>
		/// 巻物
		/// </summary>
		Magic = 12,
		/// <summary>
		/// 杖
		/// </summary>
		Wand = 13,
		/// <summary>
		/// 金貨
		/// </summary>
		Gold = 14,
	}
}
