/*
 * Result of a hub call: an error flag and a message, read from JSON error and message.
 */
using Newtonsoft.Json;

namespace Fennotra.Native.BusinessLayer.Models
{
    public class HubResponse
    {
        [JsonProperty(PropertyName = "error")]
        public bool Error { get; set; }

        [JsonProperty(PropertyName = "message")]
        public string Message { get; set; }
    }
}
