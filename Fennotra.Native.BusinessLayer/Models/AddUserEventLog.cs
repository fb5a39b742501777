/*
 * Holds one user event log entry for JSON. JsonProperty gives each of the four properties a
 * lowercase-first name, so the JSON uses type, description, action and isNativeApp.
 */
using Newtonsoft.Json;
using System;

namespace Fennotra.Native.BusinessLayer.Models
{
    public class AddUserEventLog
    {
        [JsonProperty(PropertyName = "type")]
        public string Type { get; set; }

        [JsonProperty(PropertyName = "description")]
        public string Description { get; set; }

        [JsonProperty(PropertyName = "action")]
        public string Action { get; set; }

        [JsonProperty(PropertyName = "isNativeApp")]
        public bool IsNativeApp { get; set; }
    }
}
