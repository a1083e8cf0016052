/*
 * Holds a version string and a URL string, both left null when the constructor is called without
 * arguments.
 */
using System;

namespace BrateVo.DotRike
{
    public partial class ResourceInfo
    {
        public string Version { get; set; }
        public string Url { get; set; }

        public ResourceInfo(
            string version = null,
            string url = null)
        {
            Version = version;
            Url = url;
        }
    }
}
