/*
 * Writes a text message at a given LogLevel.
 */
using System.Runtime.ExceptionServices;

#nullable enable

namespace GeneratedCommon.Logging
{
    public interface ILogger
    {
        void Log(LogLevel level, string message);
    }
}
