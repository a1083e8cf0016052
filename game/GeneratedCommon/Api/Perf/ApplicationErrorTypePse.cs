/*
 * Extension methods on ref Formatter and ref Parser for ApplicationErrorType as a single value, a
 * nullable value, an array, or an array of nullables. Each form goes through the generic routines
 * with ApplicationErrorTypeExtensions.Shapes, so the value is stored as its underlying int.
 * ApplicationError.Serialize and Deserialize call the single-value pair for the Type field.
 */
namespace GeneratedCommon.Api.Perf 
{
    using GeneratedCommon.Perf.Serialization;

    public static class ApplicationErrorTypePse
    {
        /// <summary>
        /// The single-value pair is the one ApplicationError uses for its Type field.
        /// </summary>
        public static void Write(this ref Formatter f, ref ApplicationErrorType x, Indexes i = default) => f.Write<ApplicationErrorType, ApplicationErrorTypeExtensions.Shapes>(ref x, i);
        public static bool Read(this ref Parser p, ref ApplicationErrorType x, Indexes i = default) => p.Read<ApplicationErrorType, ApplicationErrorTypeExtensions.Shapes>(ref x, i);
        
        public static void Write(this ref Formatter f, ref ApplicationErrorType? x, Indexes i = default) => f.WriteNullable<ApplicationErrorType, ApplicationErrorTypeExtensions.Shapes>(ref x, i);
        public static bool Read(this ref Parser p, ref ApplicationErrorType? x, Indexes i = default) => p.ReadNullable<ApplicationErrorType, ApplicationErrorTypeExtensions.Shapes>(ref x, i);

        public static void Write(this ref Formatter f, ref ApplicationErrorType[] x, Indexes i = default) => f.WriteArray<ApplicationErrorType, ApplicationErrorTypeExtensions.Shapes>(ref x, i);
        public static bool Read(this ref Parser p, ref ApplicationErrorType[] x, Indexes i = default) => p.ReadArray<ApplicationErrorType, ApplicationErrorTypeExtensions.Shapes>(ref x, i);
        
        public static void Write(this ref Formatter f, ref ApplicationErrorType?[] x, Indexes i = default) => f.WriteNullableArray<ApplicationErrorType, ApplicationErrorTypeExtensions.Shapes>(ref x, i);
        public static bool Read(this ref Parser p, ref ApplicationErrorType?[] x, Indexes i = default) => p.ReadNullableArray<ApplicationErrorType, ApplicationErrorTypeExtensions.Shapes>(ref x, i);
    }

}
