/*
 * Logs entries of any type, singly or as a sequence, rather than as formatted text.
 */
using System.Collections.Generic;
using GeneratedCommon.Serialization;
using IFormatter = GeneratedCommon.Serialization.Experimental.IFormatter;

#nullable enable

namespace GeneratedCommon.Logging
{
    public interface IStructuredLogger
    {
        void Log<T>(T entry);
        void Log<T>(IEnumerable<T> entries);
    }
}
