using System;
using Plugin.Permissions;
using Plugin.Permissions.Abstractions;

namespace TsPlatform
{
    public class PlatformPermissions
    {
        /* Runtime permissions exist from Android 6 (API 23) */
        public bool shouldCheckForPermissions()
        {
            return PlatformDeviceDetails.getSDKVersion() >= 23;
        }

        public bool hasPermission(Permission permission)
        {
            return CrossPermissions.Current.CheckPermissionStatusAsync(permission).Result == PermissionStatus.Granted;
        }

        /* Asks the user; the answer comes later, so callers check hasPermission afterwards */
        public void requestPermission(Permission permission)
        {
            CrossPermissions.Current.RequestPermissionsAsync(permission);
        }

        public string BuildErrorMessage(Permission permission, string reason)
        {
            return "The " + permission.ToString() + " permission has not been allowed." + (string.IsNullOrEmpty(reason) ? "" : " " + reason + ".")
                + Environment.NewLine + "Press Settings to allow it.";
        }

        public static void OpenPermissionsSettings()
        {
            CrossPermissions.Current.OpenAppSettings();
        }
    }
}
