using System;

namespace WelneLio
{
	/// <summary>
	/// <see cref="Ratio"/> に対する拡張メソッド
	/// </summary>
	public static class RatioExtensions
	{
		/// <summary>
		/// 割合が [0, 1] の範囲に収まるように調整した値を返します。
		/// </summary>
		/// <param name="x"></param>
		/// <returns></returns>
		public static Ratio Clip(this Ratio x)
		{
			var v = x.PerMillion;
			// 1_00_00_00 per million is a ratio of 1.
			v = Math.Min(1_00_00_00, v);
			v = Math.Max(0, v);
			return new Ratio(v);
		}
	}
}
