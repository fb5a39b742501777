// Stand-in for Plugin.Permissions and Plugin.CurrentActivity: only the members the app calls. The
// storage permission is asked of the user as a prompt on the phone.
using Plugin.Permissions.Abstractions;
using StandIn;

namespace Plugin.Permissions.Abstractions
{
    public enum Permission { Storage }

    public enum PermissionStatus { Unknown, Denied, Granted }
}

namespace Plugin.Permissions
{
    public class CrossPermissions
    {
        public static CrossPermissions Current { get; } = new();
        PermissionStatus _storage = PermissionStatus.Unknown;

        public Task<PermissionStatus> CheckPermissionStatusAsync(Permission permission) => Task.FromResult(_storage);

        /// <summary>As on Android: true once the user has denied it.</summary>
        public Task<bool> ShouldShowRequestPermissionRationaleAsync(Permission permission) => Task.FromResult(_storage == PermissionStatus.Denied);

        public async Task<Dictionary<Permission, PermissionStatus>> RequestPermissionsAsync(params Permission[] permissions)
        {
            if (_storage != PermissionStatus.Granted)
                _storage = await Phone.Ask("Permission", $"Allow {Android.App.Application.Context.PackageName} to access files on your device?", "Allow", "Deny") == "Allow"
                    ? PermissionStatus.Granted : PermissionStatus.Denied;
            return permissions.ToDictionary(p => p, _ => _storage);
        }
    }
}

namespace Plugin.CurrentActivity
{
    public class CrossCurrentActivity
    {
        public static CrossCurrentActivity Current { get; } = new();
        public Android.App.Activity Activity { get; private set; }

        public void Init(Android.App.Activity activity, Android.OS.Bundle bundle) => Activity = activity;
    }
}
