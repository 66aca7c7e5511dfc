using TsPlatform;
using Plugin.Permissions.Abstractions;
using System.Threading;

namespace TelveTix
{
    public class TsPermissionsCheck
    {
        public TsPermissionsCheck()
        {

        }

        /// <summary>
        /// Returns false only when the device needs runtime checks and the permission is still not
        /// granted. A refusal offers the settings screen. If the result is true on Android with
        /// lockdown installed and the system unlocked, lockdown is removed.
        /// </summary>
        public bool checkPermission(Permission permission, TsForm theParent, string reason = "")
        {
            PlatformPermissions TsPermissions = new PlatformPermissions();
            bool Result = true;

            // The user may not have certain permissions granted so this check is to see if we should even try checking the permissions.
            if (TsPermissions.shouldCheckForPermissions())
            {
                TsPermissions.requestPermission(permission);
                Thread.Sleep(40); // little delay just to ensure the above code has run and set the permissions properly in case we are running on a slower cpu
                if (TsPermissions.hasPermission(permission) == false)
                {
                    Result = false;

                    // Show a message offering to open the permission settings
                    if (TsMessageDialog.DisplayOkWithSettings(null, TsPermissions.BuildErrorMessage(permission, reason), true))
                    {
                        theParent.Show(false);
                    }
                    else
                    {
                        if (PlatformDeviceDetails.DeviceIsAndroid() == true)
                        {
                            PlatformPermissions.OpenPermissionsSettings();
                            theParent.Show(true);
                        }
                        else if (PlatformDeviceDetails.DeviceIsIPhone() == true)
                        {
                            PlatformPermissions.OpenPermissionsSettings();
                            theParent.Show(false);
                        }
                    }
                }
            }
            // Runs on every path, including devices that need no permission checks.
            PlatformDeviceDetails.resetIMEIIMSI();

            // Lockdown is removed only when the permission is held or not needed. The span passed
            // is zero.
            if ((PlatformDeviceDetails.DeviceIsAndroid() && PlatformDeviceDetails.LockdownIsInstalled()) && Result && NorreLio.LockEnforcer.SystemIsUnlocked())
            {
                PlatformDeviceLockdown lck = new PlatformDeviceLockdown();
                lck.RemoveLockdown(new PlatformTimeSpan(0, 0, 0), true);
            }
            return Result;
        }

        /// <summary>
        /// Follows the same checks and lockdown handling as checkPermission, but a refusal is only
        /// logged.
        /// </summary>
        public bool checkPermissionWithoutMessage(Permission permission)
        {
            // returns the same result as checkPermission() without displaying messages
            PlatformPermissions TsPermissions = new PlatformPermissions();
            bool Result = true;

            // The users phone doesn't support/need permissions so this check is to see if we should even try doing the permission check.
            if (TsPermissions.shouldCheckForPermissions())
            {
                TsPermissions.requestPermission(permission);
                Thread.Sleep(40); // little delay just to ensure the above code has run and set the permissions properly in case we are running on a slower cpu
                if (TsPermissions.hasPermission(permission) == false)
                {
                    Result = false;
                    TsLogger.LogGeneralLog("User does not have Permission (" + permission.ToString() + ") enabled");
                }
            }
            PlatformDeviceDetails.resetIMEIIMSI();
            if ((PlatformDeviceDetails.DeviceIsAndroid() && PlatformDeviceDetails.LockdownIsInstalled()) && Result && NorreLio.LockEnforcer.SystemIsUnlocked())
            {
                PlatformDeviceLockdown lck = new PlatformDeviceLockdown();
                lck.RemoveLockdown(new PlatformTimeSpan(0, 0, 0), true);
            }
            return Result;
        }

        /// <summary>
        /// Unlike the two check methods, this never requests the permission. It returns false on
        /// devices that need no permission checks, even though those methods return true there.
        /// </summary>
        public bool hasPermission(Permission permission)
        {
            PlatformPermissions TsPermissions = new PlatformPermissions();

            if (TsPermissions.shouldCheckForPermissions() && TsPermissions.hasPermission(permission))
                return true;
            else return false;
        }
    }
}
