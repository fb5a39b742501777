using System.IO;

namespace Fennotra.Native.BusinessLayer.Models
{
    /// <summary>
    /// A document's content as it arrives from the server, and its length in bytes.
    /// </summary>
    public class DocumentFile
    {
        public Stream Data { get; set; }

        public long ContentLength { get; set; }
    }
}
