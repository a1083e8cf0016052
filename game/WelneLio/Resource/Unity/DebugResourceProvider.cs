/*
 * Filter provider that writes one Unity console line at the start and end of each load and then
 * lets the base class carry on. Format gets the stage name as {0} and the path as {1}.
 */
using System.Threading.Tasks;
using UnityEngine;

namespace WelneLio.Resource.Unity
{
    public class DebugResourceProvider : FilterResourceProvider
    {
        public string Format { get; }

        public DebugResourceProvider(IResourceProvider provider)
            : this(provider, "{0}: Path={1}")
        {
        }

        public DebugResourceProvider(IResourceProvider provider, string format)
            : base(provider)
        {
            this.Format = format;
        }

        protected override Task BeginLoad(string path)
        {
            // With the default format, a load of "ui/icon" logs "BeginLoad: Path=ui/icon".
            Debug.Log(string.Format(this.Format, "BeginLoad", path));
            return base.BeginLoad(path);
        }

        protected override Task<T> EndLoad<T>(string path, T result)
        {
            // Logs before handing the result to the base, so the message comes before any work the
            // base does with it.
            Debug.Log(string.Format(this.Format, "EndLoad", path));
            return base.EndLoad(path, result);
        }
    }
}
