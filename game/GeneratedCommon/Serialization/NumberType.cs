/*
 * Byte-sized tags for null, bool, the integer and floating types, DateTime, DateTimeOffset and
 * TimeSpan; _null is zero.
 */
using System.Diagnostics.CodeAnalysis;
using GeneratedCommon.Text;

#nullable enable

namespace GeneratedCommon.Serialization
{
    public enum NumberType : byte
    {
        _null,
        _bool,
        _byte,
        _sbyte,
        _short,
        _ushort,
        _int,
        _uint,
        _long,
        _ulong,
        _float,
        _double,
        _DateTime,
        _DateTimeOffset,
        _TimeSpan
    }
}
