/*
 * Extension methods on ref Formatter and ref Parser that read and write an ApplicationError or an
 * array of them through ApplicationError.Shapes. There is no nullable form because the type is a
 * class.
 */
namespace GeneratedCommon.Api.Perf 
{
    using GeneratedCommon.Perf.Serialization;
    
    public static class ApplicationErrorPse
    {
        public static void Write(this ref Formatter f, ref ApplicationError x, Indexes i = default) => f.Write<ApplicationError, ApplicationError.Shapes>(ref x, i);
        public static bool Read(this ref Parser p, ref ApplicationError x, Indexes i = default) => p.Read<ApplicationError, ApplicationError.Shapes>(ref x, i);

        public static void Write(this ref Formatter f, ref ApplicationError[] x, Indexes i = default) => f.WriteArray<ApplicationError, ApplicationError.Shapes>(ref x, i);
        public static bool Read(this ref Parser p, ref ApplicationError[] x, Indexes i = default) => p.ReadArray<ApplicationError, ApplicationError.Shapes>(ref x, i);
    }
}
