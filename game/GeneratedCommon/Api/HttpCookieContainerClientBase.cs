/*
 * Gives HTTP clients one CookieContainer, created when none is passed. Its helpers store and read
 * cookies under the URL's scheme, host and port only.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Net;

#nullable enable

namespace GeneratedCommon.Api
{
    public abstract class HttpCookieContainerClientBase : HttpClientBase
    {
        protected HttpCookieContainerClientBase(AdaptiveInterval? timeout, CookieContainer? cookieContainer) : base(timeout)
        {
            CookieContainer = cookieContainer ?? new CookieContainer();
        }

        protected CookieContainer CookieContainer { get; }

        protected void SetCookies(string url, string cookieString)
        {
            CookieContainer.SetCookies(GetContainerUri(url), cookieString);
        }

        protected IEnumerable<Cookie> GetCookies(string url)
        {
            return CookieContainer.GetCookies(GetContainerUri(url)).Cast<Cookie>();
        }

        private Uri GetContainerUri(string url)
        {
            var uri = new Uri(url);
            // GetLeftPart(Authority) drops path, query and fragment, so every path on one host and
            // port shares one cookie entry.
            return new Uri(uri.GetLeftPart(UriPartial.Authority));
        }
    }
}
