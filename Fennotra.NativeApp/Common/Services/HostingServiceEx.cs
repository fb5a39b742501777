using Fennotra.Native.Common.Services;
using Fennotra.NativeApp.Common.Interfaces;
using System.Threading.Tasks;

namespace Fennotra.NativeApp.Common.Services
{
    /// <summary>
    /// Base of each platform's hosting service for the app.
    /// </summary>
    public abstract class HostingServiceEx : HostingService, IHostingServiceEx
    {
        public abstract Task<bool> CheckReadWritePermission();
        public abstract string GetJDDownloadsFolder();
        public abstract string GetJDCheckoutFolder();
        public abstract string GetCacheDirectory();
    }
}
