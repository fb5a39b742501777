/*
 * Asks the user for a folder by browsing from Downloads one action sheet at a time. Each sheet's
 * title is the current path. Its buttons are the two fixed choices followed by the subfolder
 * names, and each pick either ends the loop or moves the path up or down a level.
 */
using Fennotra.NativeApp.Common;
using Fennotra.NativeApp.Common.Interfaces;
using Fennotra.NativeApp.Droid.Common.Interfaces;
using System.IO;
using System.Linq;
using System.Threading.Tasks;

namespace Fennotra.NativeApp.Droid.Common.Services
{
    /// <summary>
    /// Lets the user walk the folders from Downloads in an action sheet: this folder, up, or a
    /// subfolder, until the user takes a folder or cancels.
    /// </summary>
    public class FilePickerDroid : IFilePicker
    {
        private const string ThisFolder = "Use this folder";
        private const string Up = "..";
        private const string Cancel = "Cancel";
        private readonly IHostingServiceDroid _hostingService;

        public FilePickerDroid(IHostingServiceDroid hostingService)
        {
            _hostingService = hostingService;
        }

        public async Task<Folder> PickFolder()
        {
            var path = _hostingService.GetDownloadsFolder();
            while (true)
            {
                // GetDirectories gives full paths, so only the last segment is shown; OrderBy uses
                // the default culture-aware string comparer.
                var subfolders = Directory.GetDirectories(path).Select(Path.GetFileName).OrderBy(name => name);
                var choice = await Xamarin.Forms.Application.Current.MainPage.DisplayActionSheet(path, Cancel, null, new[] { ThisFolder, Up }.Concat(subfolders).ToArray());
                if (choice == null || choice == Cancel)
                    return null;
                if (choice == ThisFolder)
                    return new Folder { Path = path };
                // At a root, GetDirectoryName gives null and the path stays put. For example, with
                // /s/Download, Up gives /s and Music gives /s/Download/Music.
                path = choice == Up ? Path.GetDirectoryName(path) ?? path : Path.Combine(path, choice);
            }
        }
    }
}
