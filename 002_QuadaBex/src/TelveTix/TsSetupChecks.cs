using System;
using TsPlatform;

namespace TelveTix
{
    /// <summary>
    /// Class tests device to see if items are set and if not attempts
    /// to set them. Returns the setting that failed, if any.
    /// </summary>
    public class TsSetupChecks
    {
        #region Local data
        private static bool mbrSetupInProgress = false;
        #endregion

        #region Constructors
        public TsSetupChecks(string currentPackage = "")
        {
            PlatformSetupChecks.initialise(currentPackage);
        }
        #endregion

        #region Public members
        /// <summary>
        /// Run's through setup checks on device. Returns the setting that
        /// failed, or NA if all settings are correct
        /// </summary>
        /// <returns></returns>
        public SettingType doSetupChecks(bool checkLockdown = false)
        {
            //ensure only one instance of doSetupChecks() running at any time
            while (mbrSetupInProgress)
            {
                //do nothing
            }
            mbrSetupInProgress = true;
            try
            {

            //if Lockdown is the home application set the 'sticky settings' directly using
            //the Android API rather than launching the system settings activity...
            if (PlatformDeviceDetails.LockdownIsHomeScreen())
            {
                //...start with 'sticky' settings 1st
                PlatformSetupChecks.tryFixSetting(SettingType.ScreenTimeout.ToString());
                //...these are deemed attempted-fixed
                PlatformSetupChecks.tryFixSetting(SettingType.AutoSync.ToString());
            }

            //attempt to fix setting by using platform API...
            PlatformSetupChecks.tryFixSetting(SettingType.FlightMode.ToString());
            if (!PlatformCommunication.isRoaming())
            {
                PlatformSetupChecks.tryFixSetting(SettingType.PacketData.ToString());
            }

            //refresh settings if necessary...
            PlatformSetupChecks.isGPSEnabled();
            PlatformSetupChecks.isNetworkProviderEnabled();

            //and re-check...
            SettingType retVal = SettingType.NA;        //use 'NA' as setting not set

            if (TsCommunications.TrackingModuleEnabled() || TsCommunications.GPSModuleEnabled())
            {
                if (!(PlatformSetupChecks.isGPSEnabled()))
                {
                    retVal = SettingType.GPS;
                }
            }

            if (!(PlatformSetupChecks.isPacketDataEnabled()) && !(PlatformCommunication.isRoaming()))
            {
                retVal = SettingType.PacketData;
            }

            if (!(PlatformSetupChecks.isUnknownSourcesEnabled()))
            {
                retVal = SettingType.UnknownSources;
            }

            if (PlatformSetupChecks.isFlightModeEnabled())
            {
                retVal = SettingType.FlightMode;
            }

            //ensure Lockdown is home activity
            if (checkLockdown && !(TsCommunications.IsPrivilegedUser()) && !(PlatformDeviceDetails.LockdownIsHomeScreen()))
            {
                retVal = SettingType.LockdownAsHomeScreen;
            }

            //ensure Lockdown is installed
            if (checkLockdown && !(TsCommunications.IsPrivilegedUser()) && !(PlatformDeviceDetails.LockdownIsInstalled()))
            {
                retVal = SettingType.LockdownNotInstalled;
            }

            //ensure that Google Play Services isn't installed on the GT-S5830i devices
            if (PlatformDeviceDetails.GetDeviceName().ToLower() == "gt-s5830i" && PlatformApplication.ApplicationIsInstalled(PlatformApplication.GooglePlayServicesPackage))
            {
                retVal = SettingType.PlayServicesInstalled;
            }
            
            return retVal;
            }
            finally
            {
                mbrSetupInProgress = false;
            }
        }
        #endregion

        public enum SettingType
        {
            NA,
            ScreenTimeout,
            FlightMode,
            PacketData,
            AutoSync,
            UnknownSources,
            GPS,
            LockdownAsHomeScreen,
            LockdownNotInstalled,
            PlayServicesInstalled
        }
    }
}
