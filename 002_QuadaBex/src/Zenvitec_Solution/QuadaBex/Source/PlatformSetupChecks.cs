/*
 * Checks Android device settings the app depends on and, where it can, changes them: flight mode,
 * mobile data, unknown sources, location providers, screen timeout and auto-sync. Where a setting
 * cannot be changed in code, it guides the user through the system screens. One lower-case key
 * such as "flightmode" or "packetdata" names the same setting in tryFixSetting, openSettingMenu
 * and getSettingInstructionMessage, so a caller can check a setting, try a fix, then open the
 * matching screen with matching instructions. Most checks swallow exceptions and return a fixed
 * answer, so a failed query reports the setting as acceptable. Static state holds the current
 * package and a visibility flag, which SetZenvitecAsDefaultFor polls while it blocks its thread.
 */
using System;
using System.Linq;
using System.Threading;
using Android.App;
using Android.Content;
using Android.Content.PM;
using Android.Locations;
using Android.Net;
using Android.Net.Wifi;
using Android.Provider;
using Android.Widget;
using TelveTix;
using com.QuadaBex.Activities;

namespace TsPlatform
{
/// <summary>
/// Summary description for PlatformSetupChecks.
/// </summary>
public class PlatformSetupChecks
{
    /// <summary>
    /// Package relaunched by forceReturn; it is set only by initialise, so it stays empty until
    /// that call.
    /// </summary>
    private static string mbrCurrentPackage = "";
    /// <summary>
    /// Polled by SetZenvitecAsDefaultFor to tell when the app's own screen is in front again; kept
    /// current from outside through ApplicationVisibility.
    /// </summary>
    private static bool mbrIsCurrentApplicationVisible = false;
    /// <summary>
    /// Compared with the package that resolves as the default handler; the same package name is
    /// passed to DownloadFromMarket for the "lockdownnotinstalled" key.
    /// </summary>
    private static string mbrLockdownPackageName = "com.NorreLio";
    /// <summary>
    /// One toast shared by every displayNativeMessageOnScreen call, so each new message replaces
    /// the text of that toast rather than building another one.
    /// </summary>
    private static Toast mbrToast = null;

    /// <summary>
    /// Fixed texts returned by getSettingInstructionMessage; unlike the GPS texts, these are not
    /// passed through TsTranslation.
    /// </summary>
    private static string mbrUnknownScourcesMsg_Long = "Zenvitec requires Unknown Sources to be enabled in order to keep itself up to date.\n\nPlease press Settings, then tap on the 'Unknown Sources' tick-box";
    private static string mbrFlightModeMsg_Long = "Please deactivate Flight Mode to continue";
    private static string mbrPacketDataMsg_Short = "Enable mobile data by selecting 'Use Packet Data' or 'Mobile Data'";
    private static string mbrPacketDataMsg_Long = "Zenvitec requires a data connection. Please enable mobile data by selecting Settings, then selecting either 'Use Packet Data' or 'Mobile Data'";
    private static string mbrLockdownHomeMsg_Long = "You must activate Zenvitec Lockdown to continue. Please click Settings then follow the on screen instructions";
    private static string mbrLockdownInstallMsg_Long = "You must install Zenvitec Lockdown to continue. Please click Settings then download and install Zenvitec Lockdown";
    private static string mbrPlayServicesInstalledMsg = "Please uninstall Google Play Services to improvement device preformance.\n\nPress the Settings button below then press ok to uninstall.";

    public static bool ApplicationVisibility
    {
        get{ return mbrIsCurrentApplicationVisible; }
        set{ mbrIsCurrentApplicationVisible = value; }
    }

    /// <summary>
    /// Builds a fresh intent on each read. When no default launcher is set, it resolves to the
    /// "android" chooser, and SetZenvitecAsDefaultFor relies on that.
    /// </summary>
    public static Intent HomeIntent
    {
        get
        {
            Intent intent = new Intent(Intent.ActionMain);
            intent.AddCategory(Intent.CategoryHome);
            intent.AddFlags(ActivityFlags.NewTask);
            return intent;
        }
    }

    /// <summary>
    /// Used only to test, through isIntentAvailable, whether any installed activity answers this
    /// custom action.
    /// </summary>
    public static Intent ZenvitecIntent
    {
        get
        {
            Intent intent = new Intent("QuadaBex.intent.action.Launch");
            intent.AddFlags(ActivityFlags.ExcludeFromRecents);
            intent.AddFlags(ActivityFlags.NewTask);
            return intent;
        }
    }


    /// <summary>
    /// Call at startup, before forceReturn or the home-default loop, so the relaunch target is
    /// known and the app counts as visible.
    /// </summary>
    public static void initialise(string currentPackage)
    {
        mbrCurrentPackage = currentPackage;
        mbrIsCurrentApplicationVisible = true;
    }

    public static bool isQuadaBexInstalled()
    {
        return PlatformSetupChecks.isIntentAvailable(Application.Context, ZenvitecIntent);
    }


    /// <summary>
    /// Writes only when auto-sync is on; when it is already off, nothing changes.
    /// </summary>
    public static void checkAndFixSettingMasterSync()
    {
        if(ContentResolver.MasterSyncAutomatically)
            ContentResolver.MasterSyncAutomatically = false;
    }

    /// <summary>
    /// Raises the screen-off timeout to at least 120000 ms and never lowers it: 30000 becomes
    /// 120000, while 300000 stays. Any error is ignored.
    /// </summary>
    private static void checkAndFixScreenTimeout()
    {
        try
        {
            ContentResolver resolver = Application.Context.ContentResolver;
            if(Settings.System.GetInt(resolver, Settings.System.ScreenOffTimeout) < 1000*120)
            {
                Settings.System.PutInt(resolver, Settings.System.ScreenOffTimeout, 1000*120);//2min
            }
        }
        catch(System.Exception /*ex*/)
        {
        }
    }

    /// <summary>
    /// Converts milliseconds to whole seconds by integer division, so 15000 gives 15 and 1500 gives
    /// 1; -1 means the value could not be read.
    /// </summary>
    public static int getScreenTimeout()
    {
        try
        {
            ContentResolver resolver = Application.Context.ContentResolver;
            return Settings.System.GetInt(resolver, Settings.System.ScreenOffTimeout)/1000;
        }
        catch(System.Exception /*ex*/)
        {
        }
        return -1;
    }

    /// <summary>
    /// Takes seconds and stores milliseconds, so 60 is written as 60000; returns false on any
    /// error.
    /// </summary>
    public static bool setScreenTimeout(int timeoutInSeconds)
    {
        try
        {
            Settings.System.PutInt(Application.Context.ContentResolver, Settings.System.ScreenOffTimeout, timeoutInSeconds*1000);
            return true;
        }
        catch(System.Exception /*ex*/)
        {
            return false;
        }
    }

    public static bool isUnknownSourcesEnabled()
    {
        try
        {
            // Below API 26, install permission is one global flag; from API 26 it is granted per
            // app, so this reports true and openSettingMenu opens the per-app screen instead.
            if(PlatformDeviceDetails.getSDKVersion() < 26)
            {
                return Settings.Secure.GetInt(Application.Context.ContentResolver, Settings.Secure.InstallNonMarketApps) != 0;
            }
            else
            {
                return true;
            }
        }
        catch(System.Exception /*ex*/)
        {
        }
        // Reached only after an exception, which is treated as enabled.
        return true;
    }

    /// <summary>
    /// Besides returning the GPS provider state, it copies that state into PlatformGps; on error it
    /// returns true and leaves the stored status as it was.
    /// </summary>
    public static bool isGPSEnabled()
    {
        try
        {
            bool enabled = ((LocationManager) Application.Context.GetSystemService(Context.LocationService)).IsProviderEnabled(LocationManager.GpsProvider);
        
            if(enabled)
            {
                PlatformGps.setGpsStatus(PlatformGps.enmGpsStatus.GPS_RECEIVER_ON);
            }
            else
            {
                PlatformGps.setGpsStatus(PlatformGps.enmGpsStatus.GPS_RECEIVER_OFF);
            }

            return enabled;
        }
        catch(System.Exception /*e*/)
        {
            return true;
        }
    }

    /// <summary>
    /// Same pattern as isGPSEnabled, for the network location provider and PlatformGps network
    /// status.
    /// </summary>
    public static bool isNetworkProviderEnabled()
    {
        try
        {
            bool enabled = ((LocationManager) Application.Context.GetSystemService(Context.LocationService)).IsProviderEnabled(LocationManager.NetworkProvider);
            if(enabled)
            {
                PlatformGps.setNetworkStatus(PlatformGps.enmNetworkStatus.NETWORK_ON);
            }
            else
            {
                PlatformGps.setNetworkStatus(PlatformGps.enmNetworkStatus.NETWORK_OFF);
            }
            return enabled;
        }
        catch(System.Exception /*e*/)
        {
            return true;
        }
    }

    public static bool isFlightModeEnabled()
    {
        try
        {
            // A missing setting defaults to 0, which means flight mode is off.
            return Settings.System.GetInt(Application.Context.ContentResolver, Settings.System.AirplaneModeOn, 0) != 0;
        }
        catch(System.Exception /*e*/)
        {
        }
        return false;
    }



    private static bool isZenvitecDefault(Intent forIntent)
    {
        return getDefaultPackage(forIntent) == mbrLockdownPackageName;
    }

    /// <summary>
    /// An enabled Wi-Fi radio counts as a data connection without checking mobile data. Otherwise
    /// it calls the hidden getMobileDataEnabled through Java reflection, and any failure falls
    /// through to true.
    /// </summary>
    public static bool isPacketDataEnabled()
    {
        try
        {
            if(((WifiManager) Application.Context.GetSystemService("wifi")).IsWifiEnabled)
            {
                return true;
            }

            ConnectivityManager cm = (ConnectivityManager) Application.Context.GetSystemService(Context.ConnectivityService);
            Java.Lang.Reflect.Method method;
            Java.Lang.Class cmClass = null;
            Java.Lang.Class[] getMobileDataEnabledParamTypes = null;
            cmClass = Java.Lang.Class.ForName("android.net.ConnectivityManager");
            getMobileDataEnabledParamTypes = new Java.Lang.Class[0];
            // The empty type array selects the parameterless overload.
            method = cmClass.GetDeclaredMethod("getMobileDataEnabled", getMobileDataEnabledParamTypes);
            Java.Lang.Object obj;
            obj = cm;
            return (bool) method.Invoke(obj, new Java.Lang.Object[0]);
        }
        catch(System.Exception /*e*/)
        {
        }

        return true;
    }

    public static bool isIntentAvailable(Context context, Intent intent)
    {
        // MatchDefaultOnly counts only activities in the default category, the ones an implicit
        // StartActivity can reach.
        return context.PackageManager.QueryIntentActivities(intent, PackageInfoFlags.MatchDefaultOnly).Count > 0;
    }

    /// <summary>
    /// Relaunches the package stored by initialise.
    /// </summary>
    private static void forceReturn()
    {
        PlatformApplication platformApplication = new PlatformApplication();
        platformApplication.LaunchApplication(mbrCurrentPackage);
    }


    /// <summary>
    /// Returns at once on the ART runtime. Otherwise it finds the one-argument setMobileDataEnabled
    /// by reflection, makes it accessible and calls it with true. If no such method exists, First
    /// throws and the catch ends the attempt.
    /// </summary>
    public static void AttemptPacketDataFix()
    {
        if(PlatformDeviceDetails.getRuntime() == "ART")
        {
            return;
        }

        try
        {
            ConnectivityManager cm = (ConnectivityManager) Application.Context.GetSystemService(Context.ConnectivityService);

            var method2 = Java.Lang.Class.ForName("android.net.ConnectivityManager").GetDeclaredMethods().Where(m => m.Name == "setMobileDataEnabled" && m.GetParameterTypes().Count() == 1).First();
            method2.Accessible = true;
            method2.Invoke(cm, true);

            // Gives the radio a second to change state before callers check it again.
            Thread.Sleep(1000);
        }
        catch(System.Exception /*e*/)
        {
        }
    }

    /// <summary>
    /// Acts only when flight mode is on and the API level is below 17. It writes the setting and
    /// broadcasts the change with state 0. On newer levels nothing happens, so callers must use
    /// openSettingMenu("flightmode").
    /// </summary>
    public static void AttemptFlightModeFix()
    {
        if(isFlightModeEnabled())
        {
            if(PlatformDeviceDetails.getSDKVersion() < 17)
            {
                try
                {
                    Settings.System.PutInt(Application.Context.ContentResolver, Settings.System.AirplaneModeOn, 0);
                    Intent intent = new Intent("android.intent.action.AIRPLANE_MODE");
                    intent.PutExtra("state", 0);
                    Application.Context.SendBroadcast(intent);
                    (new Thread(() =>
                    {
                        // Checks again on a background thread after 1.5 s and reports success only
                        // if the mode has actually gone off.
                        Thread.Sleep(1500);
                        if(!isFlightModeEnabled())
                        {
                            PlatformSetupChecks.displayNativeMessageOnScreen("Flight mode has been disabled.", "");
                        }
                    })).Start();
                }
                catch(System.Exception /*e*/)
                {
                }
            }
        }
    }

    /// <summary>
    /// Returns the package of the activity that would handle forIntent; "android" means no default
    /// is set and the system chooser would appear.
    /// </summary>
    private static string getDefaultPackage(Intent forIntent)
    {
        PackageManager pm = Application.Context.PackageManager;
        var resolveInfo = pm.ResolveActivity(forIntent, PackageInfoFlags.MatchDefaultOnly);
        return resolveInfo.ActivityInfo.PackageName;
    }


    /// <summary>
    /// Blocks the calling thread until the lockdown package is the default for forIntent, so the
    /// caller must not be the UI thread. If another app holds the default, the first phase asks the
    /// user to clear it and then waits for the app to be visible again. If no default is set, the
    /// second phase shows the chooser and repeats the prompt every 10 s. When an outer pass ends
    /// with a different app chosen, the loop starts over.
    /// </summary>
    private static void SetZenvitecAsDefaultFor(Intent forIntent)
    {
        while(getDefaultPackage(forIntent) != mbrLockdownPackageName)
        {
            // Starting at 10 makes the first pass open the settings page at once. Afterwards the
            // counter climbs 0..8, so the page reopens every ninth pass, about every 90 s with 10
            // s sleeps.
            int popupAssistantInterval = 10;

            if(getDefaultPackage(forIntent) != "android")
            {
                while(getDefaultPackage(forIntent) != "android")
                {
                    // reopens the settings screen periodically in case the user has cleared another defaults, and went back to settings
                    if(popupAssistantInterval++ >= 8)
                    {
                        DisplayApplicationSettings(getDefaultPackage(forIntent));
                        popupAssistantInterval = 0;
                    }

                    displayNativeMessageOnScreen("Please scroll down and tap on the 'Clear Defaults' button", "");

                    try
                    {
                        Thread.Sleep(10000);
                    }
                    catch(System.Exception /*e*/)
                    {
                    }
     
                }

                // if we are off settings screen
                // wait for the zenvitec screen
                while(!mbrIsCurrentApplicationVisible)
                {
                    try
                    {
                        Thread.Sleep(100);
                    }
                    catch(System.Exception /*e*/)
                    {
                    }
                }
            }
            else if(getDefaultPackage(forIntent) == "android")
            {
                // HomeIntent already carries NewTask, which a start from the application context
                // requires; with no default set, this shows the chooser.
                Application.Context.StartActivity(forIntent);

                // Also ends when the user picks some other app; the outer loop then goes back to
                // the clearing phase.
                while(getDefaultPackage(forIntent) != mbrLockdownPackageName && getDefaultPackage(forIntent) == "android")
                {
                    displayNativeMessageOnScreen("Tap 'Use by default for this action' and then 'Zenvitec Lockdown'", "");

                    // if zenvitec became invisible, and no default home,
                    // then someone pressed the home key, bring back zenvitec
                    if(mbrIsCurrentApplicationVisible)
                    {
                        Application.Context.StartActivity(forIntent);
                    }

                    try
                    {
                        Thread.Sleep(10000);
                    }
                    catch(System.Exception /*e*/)
                    {
                    }

                }
            }
        }
    }

    /// <summary>
    /// From API 9 it opens the standard app-details page with a "package:" URI. Older levels target
    /// the settings class directly and supply the package under both extra names.
    /// </summary>
    private static void DisplayApplicationSettings(string pkgName)
    {
        Intent intent;
        if(PlatformDeviceDetails.getSDKVersion() >= 9)
        {
            Android.Net.Uri uri = Android.Net.Uri.Parse("package:" + pkgName);
            intent = new Intent(Settings.ActionApplicationDetailsSettings, uri);
        }
        else
        {
            // Older phones
            intent = new Intent(Intent.ActionView);
            intent.SetClassName("com.android.settings", "com.android.settings.InstalledAppDetails");
            intent.PutExtra("com.android.settings.ApplicationPkgName", pkgName);
            intent.PutExtra("pkg", pkgName);
        }

        launchNewActivityIntent(intent);
    }

    /// <summary>
    /// Waits 1.5 s on top of the 1 s inside AttemptPacketDataFix before checking again, and shows a
    /// toast only when data is now enabled.
    /// </summary>
    private void tryPacketDataFix()
    {
        if(isPacketDataEnabled() == false)
        {
            try
            {
                AttemptPacketDataFix();
                Thread.Sleep(1500);
                if(isPacketDataEnabled())
                {
                    PlatformSetupChecks.displayNativeMessageOnScreen("Mobile packet data has been enabled.", "");
                }
            }
            catch(System.Exception /*e*/)
            {
            }
        }
    }


    private static void launchNewActivityIntent(Intent intent)
    {
        // Mutates the caller's intent; a new task is needed because the start comes from the
        // application context, not an activity.
        intent.AddFlags(ActivityFlags.NewTask);
        Application.Context.StartActivity(intent);
    }

    /// <summary>
    /// Matches keys without regard to case, and a null setting throws. A true result only means the
    /// key was known and a fix was attempted, not that the setting changed. Keys such as "gps" or
    /// "unknownsources" return false.
    /// </summary>
    public static bool tryFixSetting(string setting)
    {
        switch(setting.ToLower())
        {
            case "flightmode":
            {
                AttemptFlightModeFix();
                break;
            }

            case "screentimeout":
            {
                checkAndFixScreenTimeout();
                break;
            }

            case "packetdata":
            {
                AttemptPacketDataFix();
                break;
            }

            case "autosync":
            {
                checkAndFixSettingMasterSync();
                break;
            }

            default:
            {
                return false;
            }
        }

        return true;
    }



    /// <summary>
    /// Unknown keys do nothing. "lockdownashomescreen" runs the blocking default-home loop, so this
    /// method can then block for as long as the user takes.
    /// </summary>
    public static void openSettingMenu(string setting)
    {
        switch(setting.ToLower())
        {
            case "flightmode":
            {
                launchNewActivityIntent(new Intent("android.settings.AIRPLANE_MODE_SETTINGS"));
                break;
            }

            case "unknownsources":
            {
                if(PlatformDeviceDetails.getSDKVersion() >= 26)
                {
                    // Opens the per-app install-source screen for this app's own package.
                    Intent UnknownSourcesIntent = new Intent(Android.Provider.Settings.ActionManageUnknownAppSources);
                    UnknownSourcesIntent.SetData(Android.Net.Uri.Parse("package:" + Application.Context.PackageName));
                    launchNewActivityIntent(UnknownSourcesIntent);
                }
                else
                {
                    if(PlatformDeviceDetails.getSDKVersion() >= 14)
                    {
                        launchNewActivityIntent(new Intent("android.settings.SECURITY_SETTINGS"));
                    }
                    else
                    {
                        launchNewActivityIntent(new Intent("android.settings.APPLICATION_SETTINGS"));
                    }
                }
                break;
            }

            case "packetdata":
            {
                // If the phone settings activity is missing, StartActivity throws and the
                // airplane-mode settings screen opens instead.
                try
                {
                    Intent i = new Intent(Intent.ActionMain);
                    i.SetClassName("com.android.phone", "com.android.phone.Settings");
                    launchNewActivityIntent(i);
                }
                catch(System.Exception)
                {
                    launchNewActivityIntent(new Intent("android.settings.AIRPLANE_MODE_SETTINGS"));
                }

                break;
            }

            case "gps":
            {
                launchNewActivityIntent(new Intent("android.settings.LOCATION_SOURCE_SETTINGS"));
                break;
            }

            case "lockdownashomescreen":
            {
                SetZenvitecAsDefaultFor(HomeIntent);
                break;
            }

            case "lockdownnotinstalled":
            {
                PlatformApplication platformApplication = new PlatformApplication();
                platformApplication.DownloadFromMarket("com.NorreLio");
                break;
            }

            case "playservicesinstalled":
            {
                PlatformApplication platformApplication2 = new PlatformApplication();
                platformApplication2.Uninstall(PlatformApplication.GooglePlayServicesPackage);
                break;
            }
        }
    }

    /// <summary>
    /// Does nothing when there is no current activity or the message is empty. Otherwise it posts
    /// to the UI thread, creates the shared toast once from the application context, then on every
    /// call re-centres it, sets the text and shows it.
    /// </summary>
    public static void displayNativeMessageOnScreen(string message, string alignment = "")
    {
        if(TsActivity.CurrentActivity != null)
        {
            if(message != "")
            {
                TsActivity.CurrentActivity.RunOnUiThread(() => 
                    {
                        if(mbrToast == null)
                        {
                            mbrToast = Toast.MakeText(Application.Context, message, ToastLength.Long);
                        }

                        mbrToast.SetGravity(Android.Views.GravityFlags.Center, 0, 0);

                        mbrToast.SetText(message);
                        mbrToast.Show();
                    });
            }
        }
    }

    /// <summary>
    /// Keys match without regard to case. An unknown key yields "&lt;setting&gt; error..." instead
    /// of null. The short text for "lockdownnotinstalled" is empty, which
    /// displayNativeMessageOnScreen would not show.
    /// </summary>
    public static string getSettingInstructionMessage(string setting, bool shortMessage = false)
    {
        switch(setting.ToLower())
        {
            case "flightmode":
            {
                return mbrFlightModeMsg_Long;
            }

            case "packetdata":
            {
                if(shortMessage)
                {
                    return mbrPacketDataMsg_Short;
                }
                else
                {
                    return mbrPacketDataMsg_Long;
                }
            }

            case "unknownsources":
            {
                return mbrUnknownScourcesMsg_Long;
            }

            case "lockdownashomescreen":
            {
                if(shortMessage == true)
                {
                    if(PlatformDeviceDetails.getSDKVersion() < 14)
                    {
                        return "Tick 'Use by default for this action' then tap on Zenvitec Lockdown";
                    }
                    else
                    {
                        return "Tap on Zenvitec Lockdown then Always";
                    }
                }
                else
                {
                    return mbrLockdownHomeMsg_Long;
                }
            }

            case "lockdownnotinstalled":
            {
                if(shortMessage == false)
                {
                    return mbrLockdownInstallMsg_Long;
                }
                return "";
            }

            case "gps":
            {
                if(shortMessage == false)
                {
                    // From API 19 the wording refers to Location mode; earlier levels refer to the
                    // GPS satellites option.
                    return TsTranslation.translate("Zenvitec needs GPS to be enabled. Please press Settings then enable ", true) + (PlatformDeviceDetails.getSDKVersion() >= 19 ? TsTranslation.translate("Location and ensuring Mode is either 'GPS Only' or 'High Accuracy'", true) : TsTranslation.translate("GPS by selecting 'Use GPS Satellites'.", true));
                }
                else
                {
                    if(PlatformDeviceDetails.getSDKVersion() < 19)
                    {
                        return TsTranslation.translate("Please tap on use GPS satellites", true);
                    }
                    else
                    {
                        return TsTranslation.translate("Please enable Location and ensure mode is 'GPS only' or 'High Accuracy'", true);
                    }
                }
            }

            case "playservicesinstalled":
            {
                return mbrPlayServicesInstalledMsg;
            }
        }
        return setting + " error. Please contact Zenvitec Support";
    }

}
}
