namespace GeneratedCommon.Text.DoubleConversion
{
    /// <summary>
    /// A "do it yourself" floating-point number without sign: F * 2^E, with a 64-bit
    /// significand.
    /// </summary>
    internal struct DiyFp
    {
        public ulong F;
        public int E;

        public DiyFp(ulong f, int e)
        {
            F = f;
            E = e;
        }

        /// <summary>
        /// Shifts the significand left until its top bit is set, lowering the exponent by one for
        /// each shift. F must not be 0.
        /// </summary>
        public static DiyFp Normalize(DiyFp a)
        {
            while ((a.F & 0x8000_0000_0000_0000UL) == 0UL)
            {
                a.F <<= 1;
                a.E--;
            }
            return a;
        }
    }
}
