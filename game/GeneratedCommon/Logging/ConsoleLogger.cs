/*
 * Two stateless ILogger structs that write only the message text, dropping the level, to the
 * console or to Debug output.
 */
using System;
using System.Diagnostics;

namespace GeneratedCommon.Logging
{
    public struct ConsoleLogger : ILogger
    {
        void ILogger.Log(LogLevel level, string message) => Console.WriteLine(message);
    }

    public struct DiagnosticDebugLogger : ILogger
    {
        void ILogger.Log(LogLevel level, string message) => Debug.WriteLine(message);
    }
}
