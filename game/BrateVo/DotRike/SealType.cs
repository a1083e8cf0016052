using System;

namespace BrateVo.DotRike
{
	/// <summary>
	/// SealType
	/// </summary>
	[Flags]
	public enum SealType
	{
		/// <summary>
		/// なし
		/// </summary>
		None = 0,
		/// <summary>
		/// 薬
		/// </summary>
		Potion = 1,
		/// <summary>
		/// 巻物
		/// </summary>
		Magic = 2,
		/// <summary>
		/// 杖
		/// </summary>
		Wand = 4,
		/// <summary>
		/// 武器
		/// </summary>
		Weapon = 8,
		/// <summary>
		/// 盾
		/// </summary>
		Shield = 16,
		/// <summary>
		/// 水晶
		/// </summary>
		Crystal = 32,
		/// <summary>
		/// 食料
		/// </summary>
		Food = 64,
		/// <summary>
		/// つづきから
		/// </summary>
		Continue = 128,
		/// <summary>
		/// すべて
		/// </summary>
		All = 255,
	}
}
