using System;
using System.Collections.Generic;
using System.Threading;
using System.Threading.Tasks;
using GeneratedCommon.Serialization;

#nullable enable

namespace GeneratedCommon.Api
{
    /// <summary>
    /// The program's transport: posts each request to the base URL plus its relative URL through an HttpClientBase
    /// (WebRequestHttpClient by default), serialized with the given factory, and deserializes the response body.
    /// </summary>
    public class HttpApiClient : ApiClientBase
    {
        private readonly string _baseUrl;
        private readonly ISerializerFactory _serializer;
        private readonly HttpClientBase _http;

        public HttpApiClient(string baseUrl, ISerializerFactory serializer, HttpClientBase? http = null)
        {
            _baseUrl = baseUrl.TrimEnd('/');
            _serializer = serializer;
            _http = http ?? new WebRequestHttpClient();
        }

        protected override async Task<object> GetInternal(string url, Type responseType, bool isSecure, Dictionary<string, string> headers, CancellationToken ct, IProgress<float> progress)
            => _serializer.DeserializeFromBytes(await _http.GetAsync(url, headers, ct, progress).ConfigureAwait(false), responseType);

        protected override async Task<object> PostInternal(string methodName, string relativeUrl, object request, Type requestType, Type responseType, bool isSecure, Dictionary<string, string> headers, CancellationToken ct, IProgress<float> progress)
        {
            var body = request == null ? new byte[0] : _serializer.SerializeToBytes(request);
            var res = await _http.PostAsync(_baseUrl + relativeUrl, body, headers, ct, progress).ConfigureAwait(false);
            return _serializer.DeserializeFromBytes(res, responseType);
        }
    }
}
