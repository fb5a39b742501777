/*
 * Base class for HTTP handlers that put BaseUrl in front of each URL and send requests through the
 * injected IHttpClient. The asynchronous methods build each request either through the client's
 * GetAsync or PostAsync, or as an HttpRequestMessage passed to SendAsync. The synchronous methods
 * run their async counterparts through AsyncHelper.RunSync. The header overloads copy dictionary
 * entries onto the single request, not onto the client's defaults. GetResponse turns a finished
 * response body into plain text.
 */
using System;
using System.Collections.Generic;
using System.Net;
using System.Net.Http;
using System.Threading.Tasks;
using Fennotra.Hybrid.WebHandlers.interfaces;

namespace Fennotra.Hybrid.WebHandlers
{
    /// <summary>
    /// This handler is used to perform http requests
    /// Use this class to implement your own http requests
    /// </summary>
    public abstract class WebClientHttpHandler : IWebHttpHandler
    {
        /// <summary>
        /// Every call on this instance shares this client. The constructor sets it, and derived
        /// classes can use it.
        /// </summary>
        protected IHttpClient Client;
        /// <summary>
        /// Nothing here assigns it, so a derived class sets it. If it stays null, each
        /// concatenation yields the url alone, so null + "/items" gives "/items".
        /// </summary>
        protected string BaseUrl;

        protected WebClientHttpHandler(IHttpClient httpClient)
        {
            Client = httpClient;
        }

        /// <summary>
        /// This method is a synchronous request method
        /// </summary>
        public virtual HttpResponseMessage Head(string url)
        {
            // Runs on the thread pool, so a caller on a UI thread cannot deadlock on the
            // continuations; failures surface as thrown.
            return AsyncHelper.RunSync(() => HeadAsync(url));
        }
        /// <summary>
        /// Synchronous Get method
        /// </summary>
        public virtual HttpResponseMessage Get(string url)
        {
            return AsyncHelper.RunSync(() => GetAsync(url));
        }
        /// <summary>
        /// This is not virtual, unlike Get(url), so derived classes cannot override the header
        /// overloads.
        /// </summary>
        public HttpResponseMessage Get(string url, Dictionary<string, string> headers)
        {
            return AsyncHelper.RunSync(() => GetAsync(url,headers));
        }

        public virtual HttpResponseMessage Post(string url, HttpContent content)
        {
            return AsyncHelper.RunSync(() => PostAsync(url, content));        
        }

        public HttpResponseMessage Post(string url, StringContent content,Dictionary<string,string> headers)
        {
            return AsyncHelper.RunSync(() => PostAsync(url, content, headers));
        }
        /// <summary>
        /// This method is an asynchronous request method
        /// </summary>
        public virtual async Task<HttpResponseMessage> HeadAsync(string url)
        {
            var httpRequestMessage = new HttpRequestMessage(HttpMethod.Head, BaseUrl + url);
            return await Client.SendAsync(httpRequestMessage);
        }
        public virtual async Task<HttpResponseMessage> GetAsync(string url)
        {
            // Only this overload turns any exception from the client, such as a network failure or
            // timeout, into a made-up 400 response with no server content. Callers must check the
            // status code, because catching an exception will not see these failures.
            try
            {
                return await Client.GetAsync(BaseUrl + url);
            }
            catch
            {
                return new HttpResponseMessage(HttpStatusCode.BadRequest);
            }
        }
        public async Task<HttpResponseMessage> GetAsync(string url, Dictionary<string, string> headers)
        {
            var httpRequestMessage = new HttpRequestMessage(new HttpMethod("GET"), BaseUrl + url);
            // Each entry goes on this request only. HttpRequestHeaders.Add throws for content
            // headers such as Content-Type, and a null dictionary throws at the foreach.
            foreach(var singleHeader in headers)
            {
                httpRequestMessage.Headers.Add(singleHeader.Key,singleHeader.Value);
            }

            return await Client.SendAsync(httpRequestMessage);
        }
        public virtual async Task<HttpResponseMessage> PatchAsync(string url, HttpContent content)
        {
            var httpRequestMessage = new HttpRequestMessage(new HttpMethod("PATCH"), BaseUrl + url)
            {
                Content = content
            };

            return await Client.SendAsync(httpRequestMessage);
        }

        public async Task<HttpResponseMessage> PatchAsync(string url, HttpContent content, Dictionary<string, string> headers)
        {
            var httpRequestMessage = new HttpRequestMessage(new HttpMethod("PATCH"), BaseUrl + url)
            {
                Content = content
            };

            foreach(var singleHeader in headers)
            {
                httpRequestMessage.Headers.Add(singleHeader.Key, singleHeader.Value);
            }


            return await Client.SendAsync(httpRequestMessage);
        }

        public virtual async Task<HttpResponseMessage> PostAsync(string url, HttpContent content)
        {
            return await Client.PostAsync(BaseUrl + url, content);
        }

        public async Task<HttpResponseMessage> PostAsync(string url, HttpContent content, Dictionary<string, string> headers)
        {
            var httpRequestMessage = new HttpRequestMessage(new HttpMethod("POST"), BaseUrl + url)
            {
                Content = content
            };

            foreach (var singleHeader in headers)
            {
                httpRequestMessage.Headers.Add(singleHeader.Key, singleHeader.Value);
            }

            return await Client.SendAsync(httpRequestMessage);
        }

        public virtual async Task<HttpResponseMessage> SendAsync(HttpRequestMessage request)
        {
            return await Client.SendAsync(request);
        }

        public string GetResponse(HttpResponseMessage httpResponseMessage)
        {
            // Blocks while the body is read. Regex.Unescape then resolves escape sequences, and
            // Trim strips leading and trailing double quotes. A JSON string body "a\nb" becomes a,
            // a line break, then b.
            return System.Text.RegularExpressions.Regex.Unescape(httpResponseMessage.Content.ReadAsStringAsync().Result).Trim('"');
        }
    }
}
