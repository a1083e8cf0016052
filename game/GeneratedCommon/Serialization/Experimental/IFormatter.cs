/*
 * Streaming writer contract: callers emit object and array brackets, keys, separators and values
 * as calls, then read the encoded bytes from Result; BeginObject takes optional discriminator and
 * null flags.
 */
using System;

#nullable enable

#pragma warning disable CS1591

namespace GeneratedCommon.Serialization.Experimental
{
    public interface IFormatter
    {
        void BeginObject(int? discriminator, uint? nullFlags);
        void EndObject();

        void Separator();

        void Key(Text.UnionString name);

        void Value(Number value);
        void Value(Text.UnionString value);

        void BeginArray(int? length);
        void EndArray();

        ArraySegment<byte> Result { get; }
    }
}
