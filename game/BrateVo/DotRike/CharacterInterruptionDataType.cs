//------------------------------------------------------------------------------
// コード手書きの enum 定義
//------------------------------------------------------------------------------
namespace BrateVo.DotRike
{
	/// <summary>
	/// キャラクターのステータス異常情報を格納するクラスのタイプ
	/// </summary>
	public enum CharacterInterruptionDataType
	{
		/// <summary>
		/// PlayerInterruptionData クラス
		/// </summary>
		PlayerInterruptionData = 1,
		/// <summary>
		/// EnemyInterruptionData クラス
		/// </summary>
		EnemyInterruptionData = 2,
	}
}
