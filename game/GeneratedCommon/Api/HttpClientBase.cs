/*
 * Defines the transport contract that concrete HTTP clients implement: an abstract GET and POST,
 * each taking headers, a cancellation token and a progress sink, and each returning the body as
 * bytes. Shorter overloads fill in null headers, CancellationToken.None and no progress. The
 * string-body POST overloads encode the text first. The base keeps an AdaptiveInterval for
 * subclasses to use as the request timeout. HttpClientException adds the request URL and a coarse
 * failure kind to NetworkClientException's retry flag.
 */
using System;
using System.Collections.Generic;
using System.IO;
using GeneratedCommon.Serialization;
using System.Runtime.ExceptionServices;
using System.Text;
using System.Threading;
using System.Threading.Tasks;

#nullable enable

namespace GeneratedCommon.Api
{
    /// <summary>
    /// WebRequestHttpClient uses UnexpectedConnection for HTTP error statuses and OutOfSignalArea
    /// for other transport failures.
    /// </summary>
    public enum HttpClientExceptionType
    {
        Others,
        UnexpectedConnection,
        OutOfSignalArea,
    }

    public abstract class HttpClientBase
    {
        public abstract Task<byte[]> GetAsync(string url, Dictionary<string, string>? headers, CancellationToken ct, IProgress<float>? progress);
        public abstract Task<byte[]> PostAsync(string url, byte[] content, Dictionary<string, string>? headers, CancellationToken ct, IProgress<float>? progress);

        protected AdaptiveInterval Timeout;

        protected HttpClientBase(AdaptiveInterval? timeout)
        {
            // Without a supplied interval, a default built from 10, 10 and 60 seconds is used.
            Timeout = timeout ?? new AdaptiveInterval(TimeSpan.FromSeconds(10), TimeSpan.FromSeconds(10), TimeSpan.FromSeconds(60));
        }

        public Task<byte[]> PostAsync(string url, byte[] content, Dictionary<string, string>? headers, CancellationToken ct) => PostAsync(url, content, headers, ct, null);
        public Task<byte[]> PostAsync(string url, byte[] content, Dictionary<string, string>? headers) => PostAsync(url, content, headers, CancellationToken.None, null);
        public Task<byte[]> PostAsync(string url, byte[] content, CancellationToken ct) => PostAsync(url, content, null, ct, null);
        public Task<byte[]> PostAsync(string url, byte[] content) => PostAsync(url, content, null, CancellationToken.None, null);
        /// <summary>
        /// Encoding.UTF8.GetBytes writes no byte-order mark, so the body is the bare UTF-8 text.
        /// </summary>
        public Task<byte[]> PostAsync(string url, string content, Dictionary<string, string>? headers, CancellationToken ct, IProgress<float>? progress) => PostAsync(url, Encoding.UTF8.GetBytes(content), headers, ct, progress);
        public Task<byte[]> PostAsync(string url, string content, Dictionary<string, string>? headers, CancellationToken ct) => PostAsync(url, Encoding.UTF8.GetBytes(content), headers, ct, null);
        public Task<byte[]> PostAsync(string url, string content, Dictionary<string, string>? headers) => PostAsync(url, Encoding.UTF8.GetBytes(content), headers, CancellationToken.None, null);
        public Task<byte[]> PostAsync(string url, string content, CancellationToken ct) => PostAsync(url, Encoding.UTF8.GetBytes(content), null, ct, null);
        public Task<byte[]> PostAsync(string url, string content) => PostAsync(url, Encoding.UTF8.GetBytes(content), null, CancellationToken.None, null);
        public Task<byte[]> GetAsync(string url, Dictionary<string, string>? headers, CancellationToken ct) => GetAsync(url, headers, ct, null);
        public Task<byte[]> GetAsync(string url, Dictionary<string, string>? headers) => GetAsync(url, headers, CancellationToken.None, null);
        public Task<byte[]> GetAsync(string url, CancellationToken ct) => GetAsync(url, null, ct, null);
        public Task<byte[]> GetAsync(string url) => GetAsync(url, null, CancellationToken.None, null);

        private static void Copy(Stream source, Stream destination) => StreamExtensions.CopyTo(source, destination);
    }

    public class HttpClientException : NetworkClientException
    {
        public string Url { get; }
        public HttpClientExceptionType ExceptionType { get; }

        /// <summary>
        /// Here Url is null, ExceptionType is Others and CanRetry is false.
        /// </summary>
        public HttpClientException()
        {
            Url = null!;
        }

        public HttpClientException(string message, string url, HttpClientExceptionType exceptionType = HttpClientExceptionType.Others, Exception? innerException = null, bool canRetry = false)
            : base(message, innerException, canRetry) => (Url, ExceptionType) = (url, exceptionType);

        public override string ToString()
        {
            // The URL line is placed before the standard exception text, which includes the
            // message and stack trace.
            return $"url: {Url}\n{base.ToString()}";
        }
    }
}
