/*
 * Comparison operators, starting at 1, so default 0 is none of them.
 */
namespace GeneratedCommon.CommonTypes
{
	/// <descriptions locale="ja">
	/// 比較演算子
	/// </descriptions>
	public enum Comparison
	{
		Equal = 1,        // ==
		Less,             // <
		LessOrEqual,      // <=
		Greater,          // >
		GreaterOrEqual,   // >=
		NotEqual          // !=
	}
}
