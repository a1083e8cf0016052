/*
 * Token kinds for a JSON reader: NONE, the four brackets, colon, comma, and the five value kinds
 * string, number, true, false and null.
 */
using GeneratedCommon.Serialization.Experimental;

#pragma warning disable CS1591

namespace  GeneratedCommon.Serialization.Json
{
    enum JsonToken
    {
        NONE,
        CURLY_OPEN,
        CURLY_CLOSE,
        SQUARED_OPEN,
        SQUARED_CLOSE,
        COLON,
        COMMA,
        STRING,
        NUMBER,
        TRUE,
        FALSE,
        NULL
    }
}
