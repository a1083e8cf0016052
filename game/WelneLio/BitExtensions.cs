namespace WelneLio
{
	/// <summary>
	/// 整数を 32/64 個のフラグとして扱う拡張メソッド (ビット n がフラグ n)
	/// </summary>
	public static class BitExtensions
	{
		public static bool GetBit(this int x, int index)
			=> (x & (1 << index)) != 0;

		public static void SetBit(this ref int x, int index, bool value)
			=> x = value ? x | (1 << index) : x & ~(1 << index);

		public static bool GetBit(this long x, int index)
			=> (x & (1L << index)) != 0;

		public static void SetBit(this ref long x, int index, bool value)
			=> x = value ? x | (1L << index) : x & ~(1L << index);
	}
}
