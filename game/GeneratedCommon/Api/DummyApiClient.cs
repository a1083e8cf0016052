/*
 * Lets callers register a delegate per method name that answers POST calls in place of the wrapped
 * client. PostInternal looks up the method name in a dictionary. A hit awaits the delegate with
 * the request and its types. A miss goes to the base class, which forwards to the inner client, or
 * returns null when there is none.
 */
using System;
using System.Collections.Generic;
using System.Threading;
using System.Threading.Tasks;

#nullable enable

namespace GeneratedCommon.Api
{
    public delegate Task<object> DummyLogin(object argument, Type argumentType, Type resultType);

    public class DummyApiClient : RecursiveApiClient
    {
        private Dictionary<string, DummyLogin> _dummyLogic = new Dictionary<string, DummyLogin>();

        public DummyApiClient(ApiClientBase? inner = null) : base(inner)
        {
        }

        protected override async Task<object> PostInternal(string methodName, string url, object request, Type requestType, Type responseType, bool isSecure, Dictionary<string, string> headers, CancellationToken ct, IProgress<float> progress)
        {
            if (_dummyLogic.TryGetValue(methodName, out var logic))
                return await logic(request, requestType, responseType);
            return await base.PostInternal(methodName, url, request, requestType, responseType, isSecure, headers, ct, progress);
        }

        /// <summary>
        /// Registering the same method name again replaces the earlier delegate.
        /// </summary>
        public void AddDummyLogic(string methodName, DummyLogin logic) => _dummyLogic[methodName] = logic;

        public bool HasDummyLogin(string methodName) => _dummyLogic.ContainsKey(methodName);
    }
}
