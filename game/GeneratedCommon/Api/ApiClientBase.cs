using System;
using System.Collections.Generic;
using System.Threading;
using System.Threading.Tasks;

#nullable enable

namespace GeneratedCommon.Api
{
    /// <summary>
    /// Client of the game's API. Get and Post hand each call to the subclass's GetInternal and
    /// PostInternal, so clients can be stacked (see RecursiveApiClient).
    /// </summary>
    public abstract class ApiClientBase
    {
        public Task<object> Get(string url, Type responseType, bool isSecure, Dictionary<string, string> headers, CancellationToken ct, IProgress<float> progress)
            => GetInternal(url, responseType, isSecure, headers, ct, progress);

        public Task<object> Post(string methodName, string relativeUrl, object request, Type requestType, Type responseType, bool isSecure, Dictionary<string, string> headers, CancellationToken ct, IProgress<float> progress)
            => PostInternal(methodName, relativeUrl, request, requestType, responseType, isSecure, headers, ct, progress);

        protected abstract Task<object> GetInternal(string url, Type responseType, bool isSecure, Dictionary<string, string> headers, CancellationToken ct, IProgress<float> progress);

        protected abstract Task<object> PostInternal(string methodName, string relativeUrl, object request, Type requestType, Type responseType, bool isSecure, Dictionary<string, string> headers, CancellationToken ct, IProgress<float> progress);
    }
}
