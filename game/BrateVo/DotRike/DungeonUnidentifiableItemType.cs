namespace BrateVo.DotRike
{
	/// <summary>
	/// ダンジョン未識別アイテム種
	/// </summary>
	public enum DungeonUnidentifiableItemType
	{
		/// <summary>
		/// Normal
		/// </summary>
		None = 0,
		///<summary>杖</summary>
		Wand = 1,
		///<summary>杖も薬</summary>
		Wand_Potion = 2,
		///<summary>杖も薬も装飾品</summary>
		Wand_Potion_Accessory = 3,
		///<summary>杖も薬も装備品</summary>
		Wand_Potion_Weapon_Shield = 4,
		///<summary>杖も薬も装備品も装飾品</summary>
		Wand_Potion_Weapon_Shield_Accessory = 5,
		///<summary>すべて</summary>
		Wand_Potion_Weapon_Shield_Accessory_Magic = 6,
		///<summary>杖も装飾品</summary>
		Wand_Accessory = 7,
	}
}
