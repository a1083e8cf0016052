using System;

namespace WelneLio.Loader
{
    public class ResourceLoaderException : Exception
    {
        public string Url { get; }

        /// <summary>
        /// The URL is appended to the message on a new line.
        /// </summary>
        public ResourceLoaderException(string message, string url)
            : this(message + "\n" + url, url, null)
        {
        }

        public ResourceLoaderException(string message, string url, Exception innerException)
            : base(message, innerException)
        {
            Url = url;
        }
    }
}
