/*
 * Token kinds and value kinds a reader reports; token kinds start at 1, so a zero value matches
 * none of them.
 */
using System;

#nullable enable

#pragma warning disable CS1591

namespace GeneratedCommon.Serialization.Experimental
{
    public enum ReaderTokenType
    {
        ObjectStart = 1,
        ObjectEnd = 2,
        ArrayStart = 3,
        ArrayEnd = 4,
        Property = 5,
        Value = 6,
    }

    public enum ReaderValueType
    {
        String,
        Number,
        Object,
        Array,
        True,
        False,
        Null
    }
}
