/*
 * Adds two Android-only members to the shared hosting contract: a content Uri for a file path and
 * the public Downloads folder path.
 */
using Fennotra.NativeApp.Common.Interfaces;
using Plugin.CurrentActivity;
#region Inbuilt References

#endregion
#region Project References

#endregion
namespace Fennotra.NativeApp.Droid.Common.Interfaces
{
    public interface IHostingServiceDroid : IHostingServiceEx
    {
        Android.Net.Uri GetFileUri(string filePath);
        string GetDownloadsFolder();
    }
}
