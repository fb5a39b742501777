using System.Net.Http;
using System.Net.Http.Headers;
using System.Threading.Tasks;

namespace Fennotra.Hybrid.WebHandlers.interfaces
{
    /// <summary>
    /// The calls of HttpClient that the handlers use, so a test or a platform can hand in its own.
    /// </summary>
    public interface IHttpClient
    {
        Task<HttpResponseMessage> SendAsync(HttpRequestMessage request);
        Task<HttpResponseMessage> GetAsync(string url);
        Task<HttpResponseMessage> PostAsync(string url, HttpContent content);
        HttpRequestHeaders DefaultRequestHeaders { get; }
    }
}
