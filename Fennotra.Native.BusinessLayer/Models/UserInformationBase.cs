/*
 * Authentication result read from JSON. AuthenticationService later fills Id from a second
 * request.
 */
using Newtonsoft.Json;

namespace Fennotra.Native.BusinessLayer.Models
{
    public class UserInformationBase
    {
        /// <summary>
        /// Because IsAuthenticated starts as true, a reply that omits isAuthenticated still reads
        /// as authenticated. Deserialization only sets the properties present in the JSON.
        /// </summary>
        public UserInformationBase()
        {
            this.IsAuthenticated = true;
        }

        [JsonProperty(PropertyName = "sessionId")]
        public string SessionId { get; set; }

        [JsonProperty(PropertyName = "isAuthenticated")]
        public bool IsAuthenticated { get; set; }

        [JsonProperty(PropertyName = "message")]
        public string Message { get; set; }

        [JsonProperty(PropertyName = "userId")]
        public long Id { get; set; }
    }
}
