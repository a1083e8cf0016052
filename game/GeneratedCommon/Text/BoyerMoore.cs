using System;

namespace GeneratedCommon.Text
{
    public static class BoyerMoore
    {
        /// <summary>
        /// Position of the first pattern match inside text[offset, offset + count), counted from
        /// offset; -1 when there is none. Boyer-Moore-Horspool: a mismatch skips ahead by the
        /// distance of the window's last byte from the end of the pattern.
        /// </summary>
        public static int IndexOf(byte[] text, int offset, int count, byte[] pattern, int patternOffset, int patternCount)
        {
            if (patternCount == 0) return 0;
            Span<int> shift = stackalloc int[256];
            shift.Fill(patternCount);
            for (var k = 0; k < patternCount - 1; k++)
                shift[pattern[patternOffset + k]] = patternCount - 1 - k;

            var pos = 0;
            while (pos <= count - patternCount)
            {
                var k = patternCount - 1;
                while (k >= 0 && text[offset + pos + k] == pattern[patternOffset + k]) k--;
                if (k < 0) return pos;
                pos += shift[text[offset + pos + patternCount - 1]];
            }
            return -1;
        }
    }
}
