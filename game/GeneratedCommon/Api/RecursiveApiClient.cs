/*
 * Decorator base for API clients. It forwards GET and POST to a wrapped ApiClientBase through that
 * client's public Get and Post methods. Subclasses override these hooks, handle what they can, and
 * call base to pass the rest down the chain. With no wrapped client, both hooks return null
 * instead of failing.
 */
using System;
using System.Collections.Generic;
using System.Threading;
using System.Threading.Tasks;
using GeneratedCommon.Api;
using GeneratedCommon.Data;

#nullable enable

namespace GeneratedCommon.Api
{
    public class RecursiveApiClient : ApiClientBase
    {
        private readonly ApiClientBase? _inner;

        public RecursiveApiClient(ApiClientBase? inner)
        {
            _inner = inner;
        }

        protected override async Task<object> GetInternal(string url, Type responseType, bool isSecure, Dictionary<string, string> headers, CancellationToken ct, IProgress<float> progress)
        {
            if (_inner == null)
                return null!;
            return await _inner.Get(url, responseType, isSecure, headers, ct, progress);
        }

        protected override async Task<object> PostInternal(string methodName, string relativeUrl, object request, Type requestType, Type responseType, bool isSecure, Dictionary<string, string> headers, CancellationToken ct, IProgress<float> progress)
        {
            if (_inner == null)
                return null!;
            return await _inner.Post(methodName, relativeUrl, request, requestType, responseType, isSecure, headers, ct, progress);
        }
    }
}
