using Fennotra.Hybrid.WebHandlers;
using Fennotra.Hybrid.WebHandlers.interfaces;
using Fennotra.Native.Common.Interfaces;
using System;
using System.Net.Http;
using System.Text;
using System.Threading.Tasks;

namespace Fennotra.Native.Services
{
    /// <summary>
    /// JSON requests to the server. A non-success answer to a post throws with its status and
    /// body in the message.
    /// </summary>
    public class JDHttpClient : WebClientHttpHandler, IJDHttpClient
    {
        private readonly ISerializationUtilities _serializationUtilities;

        public JDHttpClient(IHttpClient httpClient, ISerializationUtilities serializationUtilities, string baseUrl = null) : base(httpClient)
        {
            _serializationUtilities = serializationUtilities;
            BaseUrl = baseUrl;
        }

        public async Task<T> PostAsync<T>(string url, string json)
        {
            return _serializationUtilities.Deserialize<T>(await PostJson(url, json), false);
        }

        /// <summary>
        /// Item1 is the deserialized body, or the default when the answer is not a success.
        /// </summary>
        public async Task<Tuple<T, HttpResponseMessage>> GetAsync<T>(string url)
        {
            var response = await GetAsync(url);
            var body = response.IsSuccessStatusCode ? _serializationUtilities.Deserialize<T>(await response.Content.ReadAsStringAsync(), false) : default(T);
            return Tuple.Create(body, response);
        }

        public async Task<object> JDPost(string url, object data)
        {
            return await PostJson(url, _serializationUtilities.SerializeObject(data));
        }

        private async Task<string> PostJson(string url, string json)
        {
            var response = await PostAsync(url, new StringContent(json, Encoding.UTF8, "application/json"));
            var body = await response.Content.ReadAsStringAsync();
            if (!response.IsSuccessStatusCode)
                throw new HttpRequestException($"{(int)response.StatusCode} {response.ReasonPhrase}: {body}");
            return body;
        }
    }
}
