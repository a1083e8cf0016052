using System;
using System.Diagnostics;
using System.Runtime.CompilerServices;

namespace GeneratedCommon.Text.DoubleConversion
{
    /// <summary>
    /// Splits the bits of an IEEE 754 single so that the value equals Significand * 2^Exponent.
    /// </summary>
    internal struct SingleView
    {
        // Unsigned bits count:
        //     1        8                 23
        // [single]: sign | exponent | mantissa

        // Exponent bias is used to allow exponent to be unsigned.

        // single layout:
        // [sign][exponent][mantissa]
        // [1][8][23]

        private const uint kSignMask = 0x8000_0000;
        private const uint kExponentMask = 0x7F80_0000;
        private const uint kSignificandMask = 0x007F_FFFF;
        private const uint kHiddenBit = 0x0080_0000;

        private const int kPhysicalSignificandSize = 23;    // Excludes the hidden bit.
        private const int kSignificandSize = 24;
        /// <summary>
        /// 0x96 is 150. For 1.0f the bits are 0x3F800000, the biased exponent is 127 and the
        /// significand is 2^23, giving Exponent -23 and 2^23 * 2^-23 = 1.
        /// </summary>
        private const int kExponentBias = 0x96;              // x7F + 23
        /// <summary>
        /// -0x95 is -149, the same exponent as biased exponent 1, because denormals have no hidden
        /// bit.
        /// </summary>
        private const int kDenormalExponent = -0x95;         // 1 - x7F - 23
        private const int kMaxExponent = 0x69;
        private const uint kInfinity = kExponentMask;
        private const uint kNaN = (kExponentMask | 0x0040_0000u);

        private unsafe static uint BitCast(float x) => *(uint*)&x;

        private unsafe static float BitCast(uint x) => *(float*)&x;

        private uint _v;                       // single as a bits.

        public SingleView(float v) => _v = BitCast(v);

        public float Value => BitCast(_v);

        // The value encoded by this Single must be greater or equal to +0.0.
        // It must not be special (infinity, or NaN).
        public ulong Significand
        {
            get
            {
                var s = _v & kSignificandMask;

                if (!IsDenormal)
                {
                    // Normal values get their implicit leading 1.
                    return s + kHiddenBit;
                }
                return s;
            }
        }

        // The value encoded by this Single must be greater or equal to +0.0.
        // It must not be special (infinity, or NaN).
        public int Exponent
        {
            get
            {
                if (IsDenormal) return kDenormalExponent;

                // The masked value is non-negative, so this shift is exact.
                var e = (int)(_v & kExponentMask) >>> kPhysicalSignificandSize;
                return e - kExponentBias;
            }
        }

        public bool IsDenormal => (_v & kExponentMask) == 0u;

        public bool IsSpecial => (_v & kExponentMask) == kExponentMask;

        public bool IsNan => (_v & kExponentMask) == kExponentMask && (_v & kSignificandMask) != 0u;

        public bool IsInfinite => (_v & kExponentMask) == kExponentMask && (_v & kSignificandMask) == 0u;

        public int Sign => (_v & kSignMask) == 0u ? 1 : -1;

        // Returns the exponent and significant, such that v = s*2^e.
        public DiyFp AsNormalizedDiyFp()
        {
            // A zero would never set the hidden bit, so the loop below would not end.
            Debug.Assert(Value > 0.0);
            var f = Significand;
            int e = Exponent;

            // Only denormals lack the hidden bit, so this loop runs only for them.
            while ((f & kHiddenBit) == 0UL)
            {                
                f <<= 1;
                e--;
            }
            // Do the final shifts in one go.
            f <<= 64 - kSignificandSize;
            e -= 64 - kSignificandSize;
            return new DiyFp(f, e);
        }

        public DiyFp AsDiyFp()
        {
            // Significand and Exponent are only meaningful for positive, non-special values.
            Debug.Assert(Sign > 0);
            Debug.Assert(!IsSpecial);
            return new DiyFp(Significand, Exponent);
        }

        // The minimal and maximal normalized boundaries of the given binary
        // single. The bigger boundary (`m_plus`) is normalized. The lower
        // boundary has the same exponent as `m_plus`.
        // Precondition: the value encoded by this Single must be greater than 0.
        public void NormalizedBoundaries(out DiyFp out_m_minus, out DiyFp out_m_plus)
        {
            Debug.Assert(Value > 0.0);
            var v = AsDiyFp();
            // The upper boundary is the midpoint to the next single: (2f+1) * 2^(e-1).
            var m_plus = DiyFp.Normalize(new DiyFp((v.F << 1) + 1, v.E - 1));
            DiyFp m_minus;
            if (LowerBoundaryIsCloser())
            {
                // The gap below is half the gap above, so the midpoint is (4f-1) * 2^(e-2).
                m_minus = new DiyFp((v.F << 2) - 1, v.E - 2);
            }
            else
            {
                m_minus = new DiyFp((v.F << 1) - 1, v.E - 1);
            }
            // After normalization m_plus has the smaller exponent, so this shift is left and
            // non-negative.
            m_minus.F = m_minus.F << (m_minus.E - m_plus.E);
            m_minus.E = m_plus.E;
            out_m_plus = m_plus;
            out_m_minus = m_minus;
        }

        /// <summary>
        /// For the smallest normal, with biased exponent 1, Exponent equals kDenormalExponent
        /// (-149), which the second test excludes.
        /// </summary>
        private bool LowerBoundaryIsCloser()
        {
            // The boundary is closer if the significand is of the form f == 2^p-1 then
            // the lower boundary is closer.
            // Think of v = 1000e10 and v- = 9999e9.
            // Then the boundary (== (v - v-)/2) is not just at a distance of 1e9 but
            // at a distance of 1e8.
            // The only exception is for the smallest normal single: the largest
            // double is 9.999...e-324 and the smallest normal single is 1.000...e-323.
            // In this case the lower boundary is exactly at a distance of 1e-324.
            return (_v & kSignificandMask) == 0u && Exponent != kDenormalExponent;
        }
    }
}
