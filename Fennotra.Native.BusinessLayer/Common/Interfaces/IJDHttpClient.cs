using Fennotra.Hybrid.WebHandlers.interfaces;
using System.Threading.Tasks;

namespace Fennotra.Native.Common.Interfaces
{
    /// <summary>
    /// Requests to the server. JDPost serializes data, posts it and gives the response body as a
    /// string; a non-success answer throws.
    /// </summary>
    public interface IJDHttpClient : IWebHttpHandler
    {
        Task<object> JDPost(string url, object data);
    }
}
