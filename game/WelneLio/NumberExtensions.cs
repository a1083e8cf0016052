/*
 * Extension methods that turn ten numeric types into display text by building a .NET format string
 * and passing it to that type's ToString, so each result follows the current culture's separators
 * and digits. Each group repeats one format across byte, short, ushort, int, uint, long, ulong,
 * float, double and decimal. Hex output covers the 16-, 32- and 64-bit integers, plus a byte
 * writer that appends to a StringBuilder. The Range methods are lazy counting sequences placed
 * among them. No method keeps state, and each call builds its format string anew.
 */
using System;
using System.Collections.Generic;
using System.Text;

namespace WelneLio
{
	public static class NumberExtensions
	{
		#region ToSeparateString

		/// <summary>
		/// N0 inserts the culture's group separators and shows no decimals, so in en-US 1234567
		/// becomes "1,234,567". The float, double and decimal overloads round away any fraction, so
		/// 1234.56 becomes "1,235".
		/// </summary>
		public static string ToSeparateString(this byte self) { return self.ToString("N0"); }

		public static string ToSeparateString(this short self) { return self.ToString("N0"); }
		public static string ToSeparateString(this ushort self) { return self.ToString("N0"); }

		public static string ToSeparateString(this int self) { return self.ToString("N0"); }
		public static string ToSeparateString(this uint self) { return self.ToString("N0"); }

		public static string ToSeparateString(this long self) { return self.ToString("N0"); }
		public static string ToSeparateString(this ulong self) { return self.ToString("N0"); }

		public static string ToSeparateString(this float self) { return self.ToString("N0"); }
		public static string ToSeparateString(this double self) { return self.ToString("N0"); }
		public static string ToSeparateString(this decimal self) { return self.ToString("N0"); }

		#endregion

		#region Percentage

        /// <summary>
        /// P multiplies by 100 and adds the culture's percent sign. The number after P counts
        /// digits after the decimal point, not significant figures, so 0.1234 with 1 gives 12.3 and
        /// the integer 3 with 0 gives 300, each with the sign placed as the culture places it.
        /// </summary>
        public static string ToPercentage(this byte self, int significantFigures) => self.ToString($"P{significantFigures}");

        public static string ToPercentage(this short self, int significantFigures) => self.ToString($"P{significantFigures}");
        public static string ToPercentage(this ushort self, int significantFigures) => self.ToString($"P{significantFigures}");

        public static string ToPercentage(this int self, int significantFigures) => self.ToString($"P{significantFigures}");
        public static string ToPercentage(this uint self, int significantFigures) => self.ToString($"P{significantFigures}");

        public static string ToPercentage(this long self, int significantFigures) => self.ToString($"P{significantFigures}");
        public static string ToPercentage(this ulong self, int significantFigures) => self.ToString($"P{significantFigures}");

        public static string ToPercentage(this float self, int significantFigures) => self.ToString($"P{significantFigures}");
        public static string ToPercentage(this double self, int significantFigures) => self.ToString($"P{significantFigures}");
        public static string ToPercentage(this decimal self, int significantFigures) => self.ToString($"P{significantFigures}");

        #endregion

        #region ToDecimalString

        /// <summary>
        /// Builds a custom format such as "0.##" for 2: at least one integer digit and up to that
        /// many decimals, with trailing zeros dropped. So 3.14159 gives "3.14", 2.5 gives "2.5" and
        /// 0.001 gives "0"; the integer overloads never show a fraction.
        /// </summary>
        public static string ToDecimalString(this byte self, int significantFigures) => self.ToString($"0.{new string('#', significantFigures)}");

        public static string ToDecimalString(this short self, int significantFigures) => self.ToString($"0.{new string('#', significantFigures)}");
        public static string ToDecimalString(this ushort self, int significantFigures) => self.ToString($"0.{new string('#', significantFigures)}");

        public static string ToDecimalString(this int self, int significantFigures) => self.ToString($"0.{new string('#', significantFigures)}");
        public static string ToDecimalString(this uint self, int significantFigures) => self.ToString($"0.{new string('#', significantFigures)}");

        public static string ToDecimalString(this long self, int significantFigures) => self.ToString($"0.{new string('#', significantFigures)}");
        public static string ToDecimalString(this ulong self, int significantFigures) => self.ToString($"0.{new string('#', significantFigures)}");

        public static string ToDecimalString(this float self, int significantFigures) => self.ToString($"0.{new string('#', significantFigures)}");
        public static string ToDecimalString(this double self, int significantFigures) => self.ToString($"0.{new string('#', significantFigures)}");
        public static string ToDecimalString(this decimal self, int significantFigures) => self.ToString($"0.{new string('#', significantFigures)}");

        #endregion

        #region ToZeroPadding

        /// <summary>
        /// Builds a format of that many zeros, which pads with leading zeros but never cuts digits:
        /// 7 with 3 gives "007" and 12345 with 3 gives "12345". Fractions are rounded first, so 3.7
        /// gives "004". A count of 0 yields an empty format, which .NET treats as the general
        /// format, and a negative count throws ArgumentOutOfRangeException from the string
        /// constructor.
        /// </summary>
        public static string ToZeroPadding(this byte self, int significantFigures) => self.ToString(new string('0', significantFigures));

        public static string ToZeroPadding(this short self, int significantFigures) => self.ToString(new string('0', significantFigures));
        public static string ToZeroPadding(this ushort self, int significantFigures) => self.ToString(new string('0', significantFigures));

        public static string ToZeroPadding(this int self, int significantFigures) => self.ToString(new string('0', significantFigures));
        public static string ToZeroPadding(this uint self, int significantFigures) => self.ToString(new string('0', significantFigures));

        public static string ToZeroPadding(this long self, int significantFigures) => self.ToString(new string('0', significantFigures));
        public static string ToZeroPadding(this ulong self, int significantFigures) => self.ToString(new string('0', significantFigures));

        public static string ToZeroPadding(this float self, int significantFigures) => self.ToString(new string('0', significantFigures));
        public static string ToZeroPadding(this double self, int significantFigures) => self.ToString(new string('0', significantFigures));
        public static string ToZeroPadding(this decimal self, int significantFigures) => self.ToString(new string('0', significantFigures));
        #endregion

        #region ToIntegerString

        /// <summary>
        /// Uses that many # placeholders, which add no padding, so 42 with 3 gives "42". Zero
        /// formats as an empty string, because # shows no digit for an insignificant zero. A count
        /// of 0 gives an empty format and so the general format instead.
        /// </summary>
        public static string ToIntegerString(this byte self, int significantFigures) => self.ToString(new string('#', significantFigures));

        public static string ToIntegerString(this short self, int significantFigures) => self.ToString(new string('#', significantFigures));
        public static string ToIntegerString(this ushort self, int significantFigures) => self.ToString(new string('#', significantFigures));

        public static string ToIntegerString(this int self, int significantFigures) => self.ToString(new string('#', significantFigures));
        public static string ToIntegerString(this uint self, int significantFigures) => self.ToString(new string('#', significantFigures));

        public static string ToIntegerString(this long self, int significantFigures) => self.ToString(new string('#', significantFigures));
        public static string ToIntegerString(this ulong self, int significantFigures) => self.ToString(new string('#', significantFigures));

        public static string ToIntegerString(this float self, int significantFigures) => self.ToString(new string('#', significantFigures));
        public static string ToIntegerString(this double self, int significantFigures) => self.ToString(new string('#', significantFigures));
        public static string ToIntegerString(this decimal self, int significantFigures) => self.ToString(new string('#', significantFigures));

		#endregion

		#region Hex

		//バイトにtoHexを提供すると<see cref="BitConverter.ToString"/>系とかとバッティングするので。

		public static string ToHex(this short self) => self.ToString("X0");
		public static string ToHex(this ushort self) => self.ToString("X0");

		/// <summary>
		/// X with a precision pads with leading zeros to that many digits, so 255 with 4 gives
		/// "00FF", while X0 adds no padding. Negative signed values print their two's-complement
		/// bits for the type's width, so short -1 gives "FFFF".
		/// </summary>
		public static string ToHex(this short self, int significantFigures) => self.ToString($"X{significantFigures}");
		public static string ToHex(this ushort self, int significantFigures) => self.ToString($"X{significantFigures}");

		/// <summary>
		/// Yields count consecutive values from start, lazily, one per MoveNext: Range(3, 4) yields
		/// 3, 4, 5 and 6, and a count of zero or less yields nothing.
		/// </summary>
		public static IEnumerable<short> Range(short start, short count)
		{
			for (short n = start; n < start + count; ++n)
				yield return n;
		}

		public static string ToHex(this int self) => self.ToString("X0");
		public static string ToHex(this uint self) => self.ToString("X0");

		public static string ToHex(this int self, int significantFigures) => self.ToString($"X{significantFigures}");
		public static string ToHex(this uint self, int significantFigures) => self.ToString($"X{significantFigures}");

		public static IEnumerable<int> Range(int start, int count)
		{
			for (int n = start; n < start + count; ++n)
				yield return n;
		}

		public static string ToHex(this long self) => self.ToString("X0");
		public static string ToHex(this ulong self) => self.ToString("X0");

		public static string ToHex(this long self, int significantFigures) => self.ToString($"X{significantFigures}");
		public static string ToHex(this ulong self, int significantFigures) => self.ToString($"X{significantFigures}");

		/// <summary>
		/// Appends two uppercase hex digits, high nibble first, instead of returning a string. For
		/// example, 60 splits into u = 3 and d = 12, which appends '3' and then 'A' + 2 = 'C'.
		/// </summary>
		public static void ToHex(this byte self, StringBuilder sb)
		{
			var d = self & 15;
			var u = self >> 4;
			sb.Append((char)(u < 10 ? '0' + u : 'A' + u - 10));
			sb.Append((char)(d < 10 ? '0' + d : 'A' + d - 10));
		}
		#endregion

		public static IEnumerable<long> Range(long start, long count)
		{
			for (long n = start; n < start + count; ++n)
				yield return n;
		}
    }

}
