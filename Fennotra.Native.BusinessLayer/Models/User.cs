/*
 * Holds user credentials and session data. Only username, password and accountcode have explicit
 * JSON names. RootUrl, SessionId and Id use their C# names, unless the serializer settings change
 * that.
 */
using Newtonsoft.Json;

namespace Fennotra.Native.BusinessLayer.Models
{
    public class User
    {
        [JsonProperty(PropertyName = "username")]
        public string Username { get; set; }

        [JsonProperty(PropertyName = "password")]
        public string Password { get; set; }

        [JsonProperty(PropertyName = "accountcode")]
        public string AccountCode { get; set; }

        public string RootUrl { get; set; }

        public string SessionId { get; set; }
        public long Id { get; set; }
    }
}
