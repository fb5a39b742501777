/*
 * Holds one document's name, category, type, status, path and numeric id. It has no JSON
 * attributes, so a serializer uses the property names as written.
 */
using System;

namespace Fennotra.Native.BusinessLayer.Models
{
    public class DetailDocumentResponse
    {
        public string DocumentName { get; set; }
        public string Category { get; set; }
        public string Type { get; set; }
        public string Status { get; set; }
        public string DocumentPath { get; set; }
        public long DocumentId { get; set; }
    }
}
