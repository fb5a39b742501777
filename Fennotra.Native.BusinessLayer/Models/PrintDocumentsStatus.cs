/*
 * Print status payload: one status string for documents identified by numeric id, serialized as
 * docsIds and status.
 */
using Newtonsoft.Json;

namespace Fennotra.Native.BusinessLayer.Models
{
    public class PrintDocumentsStatus
    {
        [JsonProperty(PropertyName = "docsIds")]
        public long[] DocsIds { get; set; }

        [JsonProperty(PropertyName = "status")]
        public string Status { get; set; }
    }
}
