/*
 * Reads and writes a record's fields by integer index, either as boxed objects or as Number
 * values.
 */
using GeneratedCommon.Serialization;

#nullable enable

#pragma warning disable CS1591

namespace GeneratedCommon.Reflection
{
    public interface IRecordAccessor
    {
        object? Get(int index);
        void Set(int index, object? value);
    }

    public interface IRecordNumberAccessor
    {
        Number GetNumber(int index);
        void SetNumber(int index, Number value);
    }
}
