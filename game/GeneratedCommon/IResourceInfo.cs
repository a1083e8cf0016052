/*
 * Describes a resource by version, hash, URL, content length and content type.
 */
using System;

#nullable enable

namespace GeneratedCommon
{
    public interface IResourceInfo
    {
        string Version { get; }
        string Hash { get; }
        string Url { get; }
        int ContentLength { get; }
        string ContentType { get; }
    }
}
