/*
 * Export status payload: one status string for documents identified by name, serialized as
 * docNames and status.
 */
using Newtonsoft.Json;

namespace Fennotra.Native.BusinessLayer.Models
{
    public class ExportDocumentStatus
    {
        [JsonProperty(PropertyName = "docNames")]
        public string[] DocNames { get; set; }

        [JsonProperty(PropertyName = "status")]
        public string Status { get; set; }
    }
}
