/*
 * Extension methods on ref Formatter and ref Parser for ApplicationErrorMessageCode in four forms:
 * a single value, a nullable value, an array, and an array of nullables. Each form hands off to
 * the matching generic Write or Read routine with ApplicationErrorMessageCodeExtensions.Shapes as
 * its shape, so the int encoding defined there holds in all four. The Read overloads return the
 * parser's success flag.
 */
namespace GeneratedCommon.Api.Perf 
{
    using GeneratedCommon.Perf.Serialization;


    public static class ApplicationErrorMessageCodePse
    {
        public static void Write(this ref Formatter f, ref ApplicationErrorMessageCode x, Indexes i = default) => f.Write<ApplicationErrorMessageCode, ApplicationErrorMessageCodeExtensions.Shapes>(ref x, i);
        public static bool Read(this ref Parser p, ref ApplicationErrorMessageCode x, Indexes i = default) => p.Read<ApplicationErrorMessageCode, ApplicationErrorMessageCodeExtensions.Shapes>(ref x, i);
        
        /// <summary>
        /// The nullable form goes through WriteNullable with the same shape as the plain value.
        /// </summary>
        public static void Write(this ref Formatter f, ref ApplicationErrorMessageCode? x, Indexes i = default) => f.WriteNullable<ApplicationErrorMessageCode, ApplicationErrorMessageCodeExtensions.Shapes>(ref x, i);
        public static bool Read(this ref Parser p, ref ApplicationErrorMessageCode? x, Indexes i = default) => p.ReadNullable<ApplicationErrorMessageCode, ApplicationErrorMessageCodeExtensions.Shapes>(ref x, i);

        public static void Write(this ref Formatter f, ref ApplicationErrorMessageCode[] x, Indexes i = default) => f.WriteArray<ApplicationErrorMessageCode, ApplicationErrorMessageCodeExtensions.Shapes>(ref x, i);
        public static bool Read(this ref Parser p, ref ApplicationErrorMessageCode[] x, Indexes i = default) => p.ReadArray<ApplicationErrorMessageCode, ApplicationErrorMessageCodeExtensions.Shapes>(ref x, i);
        
        /// <summary>
        /// Arrays whose elements may be null use WriteNullableArray.
        /// </summary>
        public static void Write(this ref Formatter f, ref ApplicationErrorMessageCode?[] x, Indexes i = default) => f.WriteNullableArray<ApplicationErrorMessageCode, ApplicationErrorMessageCodeExtensions.Shapes>(ref x, i);
        public static bool Read(this ref Parser p, ref ApplicationErrorMessageCode?[] x, Indexes i = default) => p.ReadNullableArray<ApplicationErrorMessageCode, ApplicationErrorMessageCodeExtensions.Shapes>(ref x, i);
    }
}
