using System;
using System.Numerics;

namespace GeneratedCommon.CommonTypes
{
	/// <summary>
	/// The receiver is the stored threshold and the argument the measured value, so the Comparison
	/// reads as "value against other": 3.Evaluate(5, Less) is 3 &lt; 5.
	/// </summary>
	public static class EvaluateExtensions
	{
		public static bool Evaluate(this int value, int other, Comparison comparison) => Compare(value, other, comparison);
		public static bool Evaluate(this long value, long other, Comparison comparison) => Compare(value, other, comparison);
		public static bool Evaluate(this float value, float other, Comparison comparison) => Compare(value, other, comparison);
		public static bool Evaluate(this double value, double other, Comparison comparison) => Compare(value, other, comparison);
		public static bool Evaluate(this TimeSpan value, TimeSpan other, Comparison comparison) => Compare(value.Ticks, other.Ticks, comparison);

		/// <summary>
		/// Comparison has no member 0; a value outside its members throws.
		/// </summary>
		static bool Compare<T>(T a, T b, Comparison comparison) where T : IComparisonOperators<T, T, bool>
		{
			switch (comparison) {
			case Comparison.Equal: return a == b;
			case Comparison.Less: return a < b;
			case Comparison.LessOrEqual: return a <= b;
			case Comparison.Greater: return a > b;
			case Comparison.GreaterOrEqual: return a >= b;
			case Comparison.NotEqual: return a != b;
			default: throw new ArgumentOutOfRangeException(nameof(comparison), comparison, null);
			}
		}
	}
}
