/*
 * Implements the HTTP transport on HttpWebRequest. Each call builds a request with the shared
 * cookie container, optional proxy and headers, sends it through the Begin/End pattern wrapped in
 * a TaskCompletionSource, and reads the whole body, undoing gzip when marked. Cancellation aborts
 * the request and surfaces as OperationCanceledException. The adaptive timeout is applied per
 * request, reset when a response arrives and increased after POST transport failures. POST maps
 * other failures through HandleException; GET lets them propagate unchanged.
 */
using System;
using System.Collections.Generic;
using System.IO;
using GeneratedCommon.Serialization;
using System.Net;
using System.Runtime.ExceptionServices;
using System.Threading;
using System.Threading.Tasks;

#nullable enable

namespace GeneratedCommon.Api
{
    public class WebRequestHttpClient : HttpCookieContainerClientBase
    {
        private readonly WebProxy? Proxy;

        public WebRequestHttpClient(AdaptiveInterval? timeout = null, string? proxy = null, CookieContainer? cookieContainer = null) : base(timeout, cookieContainer)
        {
            if (!string.IsNullOrEmpty(proxy))
                Proxy = new WebProxy(proxy);
        }

        public override async Task<byte[]> GetAsync(string url, Dictionary<string, string>? headers, CancellationToken ct, IProgress<float>? progress)
        {
            var req = CreateRequest(url, headers);
            req.Method = "GET";
            ct.ThrowIfCancellationRequested();
            // Abort makes the pending EndGetResponse throw, and the catch filter turns that into
            // cancellation. Disposing the registration at method exit stops later aborts.
            using var registration = ct.Register(() => req.Abort());
            try
            {
                return await SendAsBytesAsync(req).ConfigureAwait(false);
            }
            catch (Exception) when (ct.IsCancellationRequested)
            {
                throw new OperationCanceledException(ct);
            }
        }

        public override async Task<byte[]> PostAsync(string url, byte[] content, Dictionary<string, string>? headers, CancellationToken ct, IProgress<float>? progress)
        {
            var req = CreateRequest(url, headers);
            req.Method = "POST";
            if (content == null)
                content = new byte[0];
            byte[]? res = null;
            ct.ThrowIfCancellationRequested();
            using var registration = ct.Register(() => req.Abort());
            try
            {
                // The using block closes the request stream before the response is requested.
                using (var reqStream = req.GetRequestStream())
                {
                    await reqStream.WriteAsync(content, 0, content.Length, ct);
                }
                res = await SendAsBytesAsync(req).ConfigureAwait(false);
            }
            catch (Exception ex)
            {
                if (ct.IsCancellationRequested)
                    throw new OperationCanceledException(ct);
                // HandleException throws on every path, so res is always assigned when the method
                // returns.
                HandleException(ex, url);
            }
            return res!;
        }

        private HttpWebRequest CreateRequest(string url, Dictionary<string, string>? headers)
        {
            var req = (HttpWebRequest)WebRequest.Create(url);

            if (Proxy != null)
                req.Proxy = Proxy;
            req.CookieContainer = CookieContainer;
            // Content-Type defaults to application/json. A header key matched exactly sets it
            // here, and the loop matches it case-insensitively, so a lowercase key also applies;
            // it never goes into Headers.
            req.ContentType = headers != null && headers.TryGetValue("Content-Type", out var t) ? t : "application/json";

            if (headers != null)
            {
                foreach (var kv in headers)
                {
                    if (string.Equals(kv.Key, "Content-Type", StringComparison.OrdinalIgnoreCase))
                        req.ContentType = kv.Value;
                    else
                        req.Headers[kv.Key] = kv.Value;
                }
            }
            return req;
        }

        protected virtual void OnResponse(byte[] response) { }

        private static byte[] GetBytes(HttpWebResponse res) => GetBytes(res.GetResponseStream(), res.ContentEncoding == "gzip");

        private static byte[] GetBytes(Stream source, bool gzip)
        {
            // The body is decompressed only when Content-Encoding is exactly "gzip"; other
            // encodings are returned as received.
            if (gzip)
                source = new System.IO.Compression.GZipStream(source, System.IO.Compression.CompressionMode.Decompress);
            return source.ReadToEnd();
        }

        private async Task<byte[]> SendAsBytesAsync(WebRequest req)
        {
            req.Timeout = (int)Timeout.Current.TotalMilliseconds;
            byte[] content;
            using (var res = (HttpWebResponse)await SendAsync(req).ConfigureAwait(false))
            {
                // Reset runs as soon as any response arrives, before the status check. Any status
                // other than 200, such as 204, then still throws.
                Timeout.Reset();
                if (res.StatusCode != HttpStatusCode.OK)
                    throw new HttpClientException($"想定外の通信エラー status: {res.StatusCode}", req.RequestUri.AbsoluteUri, HttpClientExceptionType.UnexpectedConnection);
                content = GetBytes(res);
            }
            // Runs only for 200 replies, after the response is disposed, with the decoded body;
            // subclasses override it to observe responses.
            OnResponse(content);
            return content;
        }

        private void HandleException(Exception ex, string url)
        {
            if (ex is NetworkClientException)
                ExceptionDispatchInfo.Capture(ex).Throw();

            var wex = ex as WebException;
            if (wex == null)
                ExceptionDispatchInfo.Capture(ex).Throw();

            // An HTTP error status arrives as ProtocolError with a response, and it becomes
            // UnexpectedConnection without growing the timeout or allowing a retry. Any other
            // WebException, such as a timeout or name resolution failure, grows the timeout and is
            // marked retryable.
            if (wex != null && wex.Status == WebExceptionStatus.ProtocolError)
            {
                var res = wex.Response as HttpWebResponse;
                if (res != null)
                    throw new HttpClientException($"想定外の通信エラー status: {res.StatusCode}", url, HttpClientExceptionType.UnexpectedConnection, ex);
            }
            Timeout.Increment();
            throw new HttpClientException("電波が届かない環境にいます。電波状況を確認してください。", url, HttpClientExceptionType.OutOfSignalArea, ex, canRetry: true);
        }

        private Task<WebResponse> SendAsync(WebRequest req)
        {
            var tcs = new TaskCompletionSource<WebResponse>();
            // The callback completes the task once, either with the response or with the exception
            // from EndGetResponse, including the one raised by Abort.
            req.BeginGetResponse(new AsyncCallback(ar =>
            {
                try
                {
                    var res = (HttpWebResponse)req.EndGetResponse(ar);
                    tcs.TrySetResult(res);
                }
                catch (Exception e)
                {
                    tcs.TrySetException(e);
                }
            }), null);
            return tcs.Task;
        }
    }
}
