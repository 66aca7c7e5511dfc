// Stands in for the Plugin.Permissions library (Android): runtime permission checks and requests, answered by the device.
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using Android.App;
using Android.Content;
using Android.OS;
using Android.Support.V4.App;
using Android.Support.V4.Content;
using Plugin.CurrentActivity;
using Plugin.Permissions.Abstractions;

namespace Plugin.Permissions.Abstractions
{
    public enum Permission { Unknown = 0, Camera = 2, Contacts = 3, Location = 4, Phone = 6, Storage = 11 }

    public enum PermissionStatus { Denied, Disabled, Granted, Restricted, Unknown }

    public interface IPermissions
    {
        Task<bool> ShouldShowRequestPermissionRationaleAsync(Permission permission);
        Task<PermissionStatus> CheckPermissionStatusAsync(Permission permission);
        Task<Dictionary<Permission, PermissionStatus>> RequestPermissionsAsync(params Permission[] permissions);
        bool OpenAppSettings();
    }
}

namespace Plugin.Permissions
{
    public static class CrossPermissions
    {
        public static IPermissions Current { get; } = new PermissionsImplementation();
    }

    public class PermissionsImplementation : IPermissions
    {
        const int PermissionCode = 25;

        static string[] GetManifestNames(Permission permission) => permission switch
        {
            Permission.Camera => new[] { "android.permission.CAMERA" },
            Permission.Contacts => new[] { "android.permission.READ_CONTACTS", "android.permission.WRITE_CONTACTS", "android.permission.GET_ACCOUNTS" },
            Permission.Location => new[] { "android.permission.ACCESS_COARSE_LOCATION", "android.permission.ACCESS_FINE_LOCATION" },
            Permission.Phone => new[] { "android.permission.READ_PHONE_STATE", "android.permission.CALL_PHONE", "android.permission.READ_CALL_LOG", "android.permission.WRITE_CALL_LOG" },
            Permission.Storage => new[] { "android.permission.READ_EXTERNAL_STORAGE", "android.permission.WRITE_EXTERNAL_STORAGE" },
            _ => null,
        };

        static Context Context => CrossCurrentActivity.Current.Activity ?? Application.Context;

        public Task<PermissionStatus> CheckPermissionStatusAsync(Permission permission) => Task.FromResult(Status(permission));

        static PermissionStatus Status(Permission permission)
        {
            var names = GetManifestNames(permission);
            if (names == null) return PermissionStatus.Granted;
            return names.All(n => ContextCompat.CheckSelfPermission(Context, n) == Android.Content.PM.Permission.Granted) ? PermissionStatus.Granted : PermissionStatus.Denied;
        }

        /// <summary>Asks the device for the permissions not yet granted; the answer is read back once the device has replied on the UI thread.</summary>
        public Task<Dictionary<Permission, PermissionStatus>> RequestPermissionsAsync(params Permission[] permissions)
        {
            var result = new TaskCompletionSource<Dictionary<Permission, PermissionStatus>>();
            var activity = CrossCurrentActivity.Current.Activity;
            var ask = permissions.Where(p => Status(p) != PermissionStatus.Granted).SelectMany(p => GetManifestNames(p)).ToArray();
            if (activity == null || ask.Length == 0)
                result.SetResult(permissions.Distinct().ToDictionary(p => p, Status));
            else
            {
                ActivityCompat.RequestPermissions(activity, ask, PermissionCode);
                new Handler(Looper.MainLooper).Post(() => result.SetResult(permissions.Distinct().ToDictionary(p => p, Status)));
            }
            return result.Task;
        }

        public Task<bool> ShouldShowRequestPermissionRationaleAsync(Permission permission)
        {
            var activity = CrossCurrentActivity.Current.Activity;
            var names = GetManifestNames(permission);
            return Task.FromResult(activity != null && names != null && names.Any(n => ActivityCompat.ShouldShowRequestPermissionRationale(activity, n)));
        }

        public bool OpenAppSettings()
        {
            var intent = new Intent(Android.Provider.Settings.ActionApplicationDetailsSettings);
            intent.AddFlags(ActivityFlags.NewTask);
            intent.SetData(Android.Net.Uri.Parse("package:" + Application.Context.PackageName));
            Application.Context.StartActivity(intent);
            return true;
        }
    }
}
