/*
 * Severity levels in ascending order from Trace to Fatal, with Off last.
 */
#nullable enable

namespace GeneratedCommon.Logging
{
    public enum LogLevel
    {
        Trace,
        Debug,
        Infomation,
        Warning,
        Error,
        Fatal,
        Off,
    }
}
