/*
 * Wraps a caller-supplied HttpClient behind IHttpClient so code can depend on the interface. Each
 * method passes its arguments unchanged to the wrapped client and awaits the result.
 */
using System;
using System.Net.Http;
using System.Net.Http.Headers;
using System.Threading.Tasks;
using Fennotra.Hybrid.WebHandlers.interfaces;

namespace Fennotra.Hybrid.WebHandlers
{
    /// <summary>
    /// This class was created because HttpClient has no interface
    /// That stupid reason alone
    /// </summary>
    public class HttpClientWrapper : IHttpClient
    {
        /// <summary>
        /// The caller supplies this client and this class never disposes it, so its lifetime stays
        /// with whoever passed it in.
        /// </summary>
        private readonly HttpClient _httpClient;
        public HttpClientWrapper(HttpClient httpClient)
        {
            _httpClient = httpClient;
        }

        public async Task<HttpResponseMessage> SendAsync(HttpRequestMessage request)
        {
            return await _httpClient.SendAsync(request);
        }

        public async Task<HttpResponseMessage> GetAsync(string url)
        {
            return await _httpClient.GetAsync(url);
        }
        public async Task<HttpResponseMessage> PostAsync(string url, HttpContent content)
        {
            return await _httpClient.PostAsync(url, content);
        }

        /// <summary>
        /// This returns the wrapped client's own collection, so a header added here applies to
        /// every later request sent through this wrapper.
        /// </summary>
        public HttpRequestHeaders DefaultRequestHeaders => _httpClient.DefaultRequestHeaders;
    }
}
