// Stand-in for Android itself: only the members that the Android app (Fennotra.NativeApp.Droid) calls.
// The phone's side (screen, prompts, main loop) is StandIn.Phone.
using System.Xml.Linq;
using Microsoft.AspNetCore.StaticFiles;
using StandIn;

namespace Java.Lang
{
    public class Object { }
}

namespace Java.IO
{
    public class File(string path) : Java.Lang.Object
    {
        public string AbsolutePath { get; } = System.IO.Path.GetFullPath(path);
    }
}

namespace Android
{
    public static class Manifest
    {
        public static class Permission
        {
            public const string ReadExternalStorage = "android.permission.READ_EXTERNAL_STORAGE";
            public const string WriteExternalStorage = "android.permission.WRITE_EXTERNAL_STORAGE";
        }
    }
}

namespace Android.Net
{
    public class Uri(string uriString)
    {
        public override string ToString() => uriString;
    }
}

namespace Android.Content
{
    [Flags]
    public enum ActivityFlags { GrantReadUriPermission = 0x1, ClearWhenTaskReset = 0x80000, NewTask = 0x10000000 }

    public class Intent(string action)
    {
        public const string ActionMain = "android.intent.action.MAIN";
        public const string ActionView = "android.intent.action.VIEW";
        readonly Dictionary<string, string> _extras = new();
        public string Action => action;
        public Android.Net.Uri Data { get; private set; }
        public string Type { get; private set; }
        public ActivityFlags Flags { get; private set; }

        public Intent SetFlags(ActivityFlags flags) { Flags = flags; return this; }
        public Intent AddFlags(ActivityFlags flags) { Flags |= flags; return this; }
        public Intent SetDataAndType(Android.Net.Uri data, string type) { Data = data; Type = type; return this; }
        public Intent PutExtra(string name, string value) { _extras[name] = value; return this; }
        public string GetStringExtra(string name) => _extras.GetValueOrDefault(name);
    }

    public class Context : Java.Lang.Object
    {
        /// <summary>The package that the app's AndroidManifest.xml declares.</summary>
        public string PackageName => (string)XDocument.Load(Path.Combine(AppContext.BaseDirectory, "AndroidManifest.xml")).Root.Attribute("package");

        /// <summary>No other app runs here: the phone shows the intent that would start one.</summary>
        public void StartActivity(Intent intent) =>
            Phone.Display.WriteLine($"[activity] {intent.Action} {intent.Data} {intent.Type} ({intent.Flags})");
    }
}

namespace Android.App
{
    [AttributeUsage(AttributeTargets.Class)]
    public sealed class ActivityAttribute : Attribute
    {
        public string Label { get; set; }
        public bool MainLauncher { get; set; }
    }

    public class Activity : Android.Content.Context
    {
        public Android.Content.Intent Intent { get; set; }

        protected virtual void OnCreate(Android.OS.Bundle savedInstanceState) { }

        internal void PerformCreate() => OnCreate(null);

        /// <summary>The app has a single activity, so finishing it ends the app.</summary>
        public void Finish() => Phone.EndApp();

        /// <summary>
        /// In this stub, permissions and requestCode are ignored and storage is requested through
        /// the Permissions plugin. Android instead requests the named permissions and reports the
        /// result with that code.
        /// </summary>
        public void RequestPermissions(string[] permissions, int requestCode) => _ =
            Plugin.Permissions.CrossPermissions.Current.RequestPermissionsAsync(Plugin.Permissions.Abstractions.Permission.Storage);
    }

    public class Application
    {
        public static Android.Content.Context Context { get; } = new();
    }
}

namespace Android.OS
{
    public class Bundle { }

    public enum BuildVersionCodes { M = 23, P = 28 }

    public static class Build
    {
        public static class VERSION
        {
            /// <summary>
            /// This stub always reports API level 28, unlike Android, which gives the device's
            /// level.
            /// </summary>
            public static BuildVersionCodes SdkInt => BuildVersionCodes.P;
        }
    }

    public static class Process
    {
        public static int MyPid() => System.Environment.ProcessId;

        /// <summary>
        /// In this stub, pid is ignored and the app ends, unlike Android, which kills the process
        /// with that pid.
        /// </summary>
        public static void KillProcess(int pid) => Phone.EndApp();
    }

    public static class Environment
    {
        public const string DirectoryDownloads = "Download";

        /// <summary>
        /// This stub creates the folder, unlike Android, which returns it whether or not it exists
        /// yet.
        /// </summary>
        public static Java.IO.File GetExternalStoragePublicDirectory(string type) =>
            new(Directory.CreateDirectory(Path.Combine(Phone.StorageRoot, type)).FullName);
    }
}

namespace Android.Webkit
{
    public class MimeTypeMap
    {
        public static MimeTypeMap Singleton { get; } = new();

        /// <summary>The framework's extension table; null for an unknown extension.</summary>
        public string GetMimeTypeFromExtension(string extension) =>
            new FileExtensionContentTypeProvider().TryGetContentType("file." + extension, out var type) ? type : null;
    }
}

namespace Android.Runtime
{
    public static class ResourceIdManager
    {
        /// <summary>The ids in Resource.Designer.cs are final here: nothing to update.</summary>
        public static void UpdateIdValues() { }
    }
}

namespace Android.Support.V4.Content
{
    public static class FileProvider
    {
        /// <summary>content://authority/ then the file's path under external storage.</summary>
        public static Android.Net.Uri GetUriForFile(Android.Content.Context context, string authority, Java.IO.File file) =>
            new($"content://{authority}/{Uri.EscapeDataString(Path.GetRelativePath(Phone.StorageRoot, file.AbsolutePath)).Replace("%2F", "/")}");
    }
}
