using Fennotra.Native.Common.Interfaces;
using System.Threading.Tasks;

namespace Fennotra.NativeApp.Common.Interfaces
{
    /// <summary>
    /// What the pages need of the platform beyond IHostingService: storage permission and the
    /// app's folders.
    /// </summary>
    public interface IHostingServiceEx : IHostingService
    {
        Task<bool> CheckReadWritePermission();
        string GetJDDownloadsFolder();
        string GetJDCheckoutFolder();
        string GetCacheDirectory();
    }
}
