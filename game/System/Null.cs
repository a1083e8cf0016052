namespace System
{
	/// <summary>
	/// 値を持たない通知の型。唯一の値は null で、OnNext(null) のように使う。
	/// </summary>
	public sealed class Null
	{
		private Null()
		{
		}
	}
}
