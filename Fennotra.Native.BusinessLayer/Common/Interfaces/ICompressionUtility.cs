/*
 * Extracts an archive into a folder; the folder comes first.
 */
using System.Threading.Tasks;

namespace Fennotra.Native.Common.Interfaces
{
    public interface ICompressionUtility
    {
        Task ExtractArchive(string folder, string archive);
    }
}
