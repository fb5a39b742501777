/*
 * Extracts a zip into a folder on the thread pool, so callers can await it.
 */
using Fennotra.Native.Common.Interfaces;
using System.IO.Compression;
using System.Threading.Tasks;

namespace Fennotra.Native.Common.Services
{
    public class CompressionUtility : ICompressionUtility
    {
        public Task ExtractArchive(string folder, string archive)
        {
            // The arguments are swapped into ZipFile's order, archive first.
            return Task.Run(() => ZipFile.ExtractToDirectory(archive, folder));
        }
    }
}
