/*
 * Declares the requests a web handler offers: blocking Head, Get and Post beside Task-returning
 * forms of Head, Get, Patch and Post, overloads that add request headers given by name, a raw
 * SendAsync for a prepared request, and GetResponse, which turns a response into a string.
 */
using System.Collections.Generic;
using System.Net.Http;
using System.Threading.Tasks;

namespace Fennotra.Hybrid.WebHandlers.interfaces
{
    /// <summary>
    /// The public requests of WebClientHttpHandler.
    /// </summary>
    public interface IWebHttpHandler
    {
        HttpResponseMessage Head(string url);
        HttpResponseMessage Get(string url);
        HttpResponseMessage Get(string url, Dictionary<string, string> headers);
        HttpResponseMessage Post(string url, HttpContent content);
        /// <summary>
        /// Unlike the other overloads that take content, this one accepts only StringContent.
        /// </summary>
        HttpResponseMessage Post(string url, StringContent content, Dictionary<string, string> headers);
        Task<HttpResponseMessage> HeadAsync(string url);
        Task<HttpResponseMessage> GetAsync(string url);
        Task<HttpResponseMessage> GetAsync(string url, Dictionary<string, string> headers);
        Task<HttpResponseMessage> PatchAsync(string url, HttpContent content);
        Task<HttpResponseMessage> PatchAsync(string url, HttpContent content, Dictionary<string, string> headers);
        Task<HttpResponseMessage> PostAsync(string url, HttpContent content);
        Task<HttpResponseMessage> PostAsync(string url, HttpContent content, Dictionary<string, string> headers);
        Task<HttpResponseMessage> SendAsync(HttpRequestMessage request);
        string GetResponse(HttpResponseMessage httpResponseMessage);
    }
}
