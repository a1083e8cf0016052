using System;
using GeneratedCommon;

namespace WelneLio.Loader {
    /// <summary>
    /// Immutable description of one downloadable item.
    /// </summary>
    public class ResourceInfo : IResourceInfo {
        public string Hash { get; }
        public string Version { get; }
        public string Url { get; }
        public int ContentLength { get; }
        public string ContentType { get; }

        public ResourceInfo(
            string hash,
            string version,
            string url,
            int contentLength,
            string contentType) {
            Hash = hash;
            Version = version;
            Url = url;
            ContentLength = contentLength;
            ContentType = contentType;
        }
    }
}
