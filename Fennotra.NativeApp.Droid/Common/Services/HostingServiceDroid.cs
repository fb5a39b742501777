using Android.Content;
using Android.OS;
using Android.Webkit;
using Fennotra.Native.Common.Interfaces;
using Fennotra.Native.Common.Services;
using Fennotra.NativeApp.Common.Interfaces;
using Fennotra.NativeApp.Common.Services;
using Fennotra.NativeApp.Droid.Common.Interfaces;
#region Inbuilt References
using System;
using System.Linq;
using System.Threading.Tasks;
using Java.IO;
using Android.Support.V4.Content;
using Android.Net;
using Environment = Android.OS.Environment;
using System.Collections.Generic;
using Plugin.Permissions;
using Plugin.Permissions.Abstractions;
#endregion
#region Project References
#endregion
namespace Fennotra.NativeApp.Droid.Common.Services
{
    /// <summary>
    /// Class to hold all android specific calls.
    /// </summary>
    /// <seealso cref="HostingServiceEx" />
    /// <seealso cref="IHostingServiceDroid" />
    public class HostingServiceDroid : HostingServiceEx, IHostingServiceDroid
    {
        /// <summary>
        /// The activity
        /// </summary>
        private Android.App.Activity _activity;
        /// <summary>
        /// The dialog service
        /// </summary>
        private IDialogService _dialogService;
        /// <summary>
        /// Initializes a new instance of the <see cref="HostingServiceDroid"/> class.
        /// </summary>
        /// <param name="activity">The activity.</param>
        /// <param name="dialogService">The dialog service.</param>
        public HostingServiceDroid(Android.App.Activity activity, IDialogService dialogService)
        {
            _activity = activity;
            _dialogService = dialogService;
        }
        /// <summary>
        /// Closes the application.
        /// </summary>
        public override void CloseApplication()
        {
            // Ends the whole process at once rather than finishing the activity, so no further
            // lifecycle callbacks run.
            Android.OS.Process.KillProcess(Android.OS.Process.MyPid());
        }
        /// <summary>
        /// Checks the read write permission.
        /// </summary>
        /// <returns>Whether the storage read and Write Permission is Granted</returns>
        public override async Task<bool> CheckReadWritePermission()
        {
            // Seeded with Unknown so the lookup below finds the key whether or not a request was
            // made.
            var permissionDic = new Dictionary<Permission, PermissionStatus>() { { Permission.Storage, PermissionStatus.Unknown } };
            permissionDic[Permission.Storage] = await CrossPermissions.Current.CheckPermissionStatusAsync(Permission.Storage);
            if (permissionDic[Permission.Storage] != PermissionStatus.Granted)
            {
                // Android reports true only after an earlier denial without "don't ask again", so
                // the explanation is shown just in that case.
                var shouldShowRationale = await CrossPermissions.Current.ShouldShowRequestPermissionRationaleAsync(Permission.Storage);
                if (shouldShowRationale)
                {
                    await _dialogService.ShowMessageBox("Applicaion need storage permissions.");
                }

                // Replaces the seeded map with the request result, which is keyed by the same
                // storage permission.
                permissionDic = await CrossPermissions.Current.RequestPermissionsAsync(permissionDic.Keys.ToArray());
            }

            if(permissionDic[Permission.Storage] == PermissionStatus.Granted)
            {
                return true;
            }
            else
            {
                return false;
            }
        }
        /// <summary>
        /// Requests the read write permission.
        /// </summary>
        public override void RequestReadWritePermission()
        {
            // Runtime permissions exist only from API 23; on older versions storage access is
            // granted at install time.
            if (Android.OS.Build.VERSION.SdkInt < BuildVersionCodes.M)
            {
                return;
            }
            else
            {
                string[] PERMISSIONS = {
                  Android.Manifest.Permission.ReadExternalStorage,
                      Android.Manifest.Permission.WriteExternalStorage
                  };
                // Request code 1. This call returns at once, and the user's answer arrives later
                // in the activity's permission result callback.
                _activity.RequestPermissions(PERMISSIONS, 1);
            }
        }
        /// <summary>
        /// Gets the name of the application.
        /// </summary>
        /// <returns>Returns the application name</returns>
        public override string GetAppName()
        {
            return "Fennotra.Native.MobileApp";
        }
        /// <summary>
        /// Gets the installation folder.
        /// </summary>
        /// <returns>
        /// Returns the user's personal folder path
        /// </returns>
        public override string GetInstallationFolder()
        {
            return System.Environment.GetFolderPath(System.Environment.SpecialFolder.Personal);
        }
        /// <summary>
        /// Gets the jd downloads folder.
        /// </summary>
        /// <returns>
        /// Returns the jd downloads folder path
        /// </returns>
        public override string GetJDDownloadsFolder()
        {
            // The ".." step places "Fennotra Document" beside the public Downloads folder rather
            // than inside it.
            return PathCombine(Android.OS.Environment.GetExternalStoragePublicDirectory(Environment.DirectoryDownloads).AbsolutePath, "..", "Fennotra Document");
        }

        public override string GetJDCheckoutFolder()
        {
            // Checkout files sit inside the document folder, as do e-mail attachments.
            return PathCombine(GetJDDownloadsFolder(), "Checkout");
        }
        /// <summary>
        /// Starts the process.
        /// </summary>
        /// <param name="filePath">The path.</param>
        public override void StartProcess(string filePath)
        {
            var extension = GetFileExtension(filePath);
            var mimeType = GetMimeType(extension);
            var fileUri = GetFileUri(filePath);
            var newIntent = new Android.Content.Intent(Android.Content.Intent.ActionView);
            // NewTask is required because the activity is started from the application context,
            // not from an activity.
            newIntent.SetFlags(ActivityFlags.NewTask | ActivityFlags.ClearWhenTaskReset);

            newIntent.SetDataAndType(fileUri, mimeType);
            // Without this grant the viewer app cannot read the content URI.
            newIntent.AddFlags(ActivityFlags.GrantReadUriPermission);

            Android.App.Application.Context.StartActivity(newIntent);
        }

        public Android.Net.Uri GetFileUri(string filePath)
        {
            var f = new File(filePath);
            // The authority must equal the FileProvider authority declared for this package, and
            // the file must lie under one of its configured paths, or GetUriForFile throws.
            return FileProvider.GetUriForFile(Android.App.Application.Context, Android.App.Application.Context.PackageName + ".fileprovider", f);
        }
        /// <summary>
        /// Gets the type of the MIME.
        /// </summary>
        /// <param name="extension">The extension.</param>
        /// <returns>
        /// Returns the Mime type for the file extension
        /// </returns>
        public override string GetMimeType(string extension)
        {
            // Returns null for an unknown extension; the extension is expected without a leading
            // dot.
            return MimeTypeMap.Singleton.GetMimeTypeFromExtension(extension);

        }
        /// <summary>
        /// Gets the mail cache directory.
        /// </summary>
        /// <returns>Get the temp folder for mailattachment</returns>
        public override string GetCacheDirectory()
        {
            return PathCombine(GetJDDownloadsFolder(), "Email Attachments");
        }

        public string GetDownloadsFolder()
        {
            return Environment.GetExternalStoragePublicDirectory(Environment.DirectoryDownloads).AbsolutePath;
        }

        /// <summary>
        /// Returns false only when the token equals the last one recorded. Only one token is kept,
        /// so A, A gives false on the second call, while A, B, A gives true each time.
        /// </summary>
        public override bool IsValidWorkFlow(string token)
        {
            try
            {
                var checkPath = PathCombine(GetTempPath(), "FennotraCheck");
                var tokenFilePath = PathCombine(checkPath, token);
                if(FileExists(tokenFilePath))
                {
                    return false;
                }
                // Wiping the folder drops earlier tokens, which leaves only the current one
                // recorded.
                if (DirectoryExists(checkPath))
                {
                    DeleteDirectory(checkPath);
                    CreateDirectory(checkPath);
                }
                else
                {
                    CreateDirectory(checkPath);
                }
                CreateFile(tokenFilePath).Dispose();
                return true;
            }
            catch(Exception)
            {

            }
            // Any failure while checking or recording the token ends here and counts as a valid
            // workflow.
            return true;
        }
    }
}
