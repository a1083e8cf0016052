using System.Globalization;

namespace GeneratedCommon.Text.DoubleConversion
{
    /// <summary>
    /// Shortest text that reads back as the same value; the BCL's round-trip formatting does the
    /// work.
    /// </summary>
    public static class DoubleConversion
    {
        public static void ToString(double x, out NumberStringBuffer buffer) => buffer = new NumberStringBuffer(x.ToString("R", CultureInfo.InvariantCulture));

        public static void ToString(float x, out NumberStringBuffer buffer) => buffer = new NumberStringBuffer(x.ToString("R", CultureInfo.InvariantCulture));
    }

    public readonly struct NumberStringBuffer
    {
        readonly string _text;

        internal NumberStringBuffer(string text) => _text = text;

        /// <summary>
        /// Writes the ASCII text to dest and returns its length; at most 24 bytes, e.g.
        /// "-1.7976931348623157E+308".
        /// </summary>
        public unsafe int Format(byte* dest)
        {
            for (var k = 0; k < _text.Length; k++) dest[k] = (byte)_text[k];
            return _text.Length;
        }
    }
}
