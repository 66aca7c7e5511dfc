/*
 * Enforces a device lockdown by repeatedly checking and correcting device state from static
 * methods that share one set of static fields. EnforceResilientLock is the main entry point. If
 * the system is not temporarily unlocked, it relaunches the lockdown app when it is not the Home
 * app, starts its service, and installs or opens the QUADABEX_PACKAGE app. The Make…, Enable… and
 * TurnGpsOn methods block in polling loops until the user changes a setting: they show a toast
 * every mToastPause milliseconds and reopen the matching settings screen at intervals. SetContext
 * must be called first, because most methods use mContext.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using System.Globalization;

using Android.App;
using Android.Content;
using Android.Content.PM;
using Android.OS;
using Android.Provider;
using Android.Util;
using Android.Widget;
using Android.Views;
using Android.Net;
using Android.Gms.Location;
using Android.Locations;

using TsPlatform;

namespace NorreLio
{
    /// <summary>
    /// All state is static, so every caller in the process shares the cached lists, the unlock
    /// timestamp and the single reused toast.
    /// </summary>
    public class LockEnforcer
    {
        /// <summary>
        /// QUADABEX_PACKAGE and LOCKDOWN_PACKAGE are matched exactly against resolved package
        /// names. LOCKDOWN_SERVICE_PACKAGE is used both as a service intent action and as the class
        /// name that ServiceRunning looks for.
        /// </summary>
        public const string QUADABEX_PACKAGE = "com.QuadaBex";
        public const string LOCKDOWN_PACKAGE = "com.NorreLio";
        public const string LOCKDOWN_SERVICE_PACKAGE = "com.NorreLio.LockdownService";
 
        
        /// <summary>
        /// Cached copy of LockdownSettings.Apps. It starts empty and is only refreshed by
        /// LoadLockdownApps, so on SDK 21 and later it keeps whatever was last loaded.
        /// </summary>
        private static List<App> mLockdownApps = new List<App>();
        /// <summary>
        /// Holds the Ticks of the settings version that was last copied, so the list is reloaded
        /// only when that version changes.
        /// </summary>
        private static long mLockdownAppsVersion = 0;
        private static List<string> mUnauthorisedProcesses = new List<string>();
        private static long mUnauthorisedProcessesVersion = 0;
        /// <summary>
        /// Starts at a fixed past moment, so the device counts as locked until RemoveLockdown or
        /// the unlock file sets a future time.
        /// </summary>
        private static PlatformDateTime mUnlockTimestamp = new PlatformDateTime(2000, 1, 1);
        /// <summary>
        /// Polling interval in milliseconds for every wait loop. With the 10-second relaunch
        /// checks, a settings screen is reopened about every fifth iteration.
        /// </summary>
        private static int mToastPause = 2000;

        /// <summary>
        /// Every method that reads mContext throws a null-reference exception if SetContext has not
        /// been called.
        /// </summary>
        private static Context mContext;
        /// <summary>
        /// One shared toast, so a new message replaces the text on screen instead of queueing
        /// behind the previous one.
        /// </summary>
        private static Toast mToast;

        /// <summary>
        /// Exact, case-sensitive match of Build.Model against three model strings. When it is true,
        /// the clear-default steps are skipped or replaced by ClearDefaultHuawei.
        /// </summary>
        public static bool isHuaweiDevice { get { return new string[]{"HUAWEI Y560-L01","BGO-DL09","PRA-LX1"}.Contains(Build.Model); } }

        public static void SetContext(Context context)
        {
            mContext = context;
        }

        /// <summary>
        /// Resets only the in-memory timestamp. If the unlock file still holds a future time, the
        /// next SystemIsUnlocked call reads it back and reports unlocked again.
        /// </summary>
        public static void resetUnlockTimestamp()
        {
            mUnlockTimestamp = new PlatformDateTime(2000, 1, 1);
        }

        /// <summary>
        /// One enforcement pass, meant to be called repeatedly. It can block the calling thread for
        /// 10 seconds or more, and indefinitely inside InstallQuadaBex.
        /// </summary>
        public static void EnforceResilientLock()
        {
            // This runs before the lock conditions are checked, so the flag file is removed
            // whenever QUADABEX_PACKAGE is missing, even while unlocked or in update mode.
            if (!QuadaBexInstalled())
            {
                  DeleteStoragePermssionFlag();
            }

            // Enforcement is skipped in update mode, during a timed unlock, before the first
            // logon, for super or privileged users, and when the lockdown app is not installed.
            if (!LockdownSettings.UpdateModeEnabled
                && !SystemIsUnlocked()
                && LockdownSettings.UserHasLoggedOnBefore
                && LockdownInstalled()
                && !LockdownSettings.SuperUser
                && !LockdownSettings.PrivilegedUser
                )
            {

                // Process killing is done only below API 21; on those versions RunningAppProcesses
                // lists other apps' foreground processes.
                if ((Int32)Build.VERSION.SdkInt < 21)// before Lollipop
                {
                    LoadUnauthorisedProcesses();
                    LoadLockdownApps();

                    // The lists are loaded first because KillUnauthorisedProcesses and
                    // IsLockdownApp read the cached fields, not LockdownSettings.
                    if (mUnauthorisedProcesses.Count > 0)
                    {
                        // The app is relaunched only if at least one process was killed, which
                        // brings it back to the front.
                        if (KillUnauthorisedProcesses())
                        {
                            if (QuadaBexInstalled())
                            {
                                LaunchQuadaBex();
                            }
                            else
                            {
                                LaunchLockdown();
                            }
                        }
                    }
                }

                // The Home check runs on every SDK, after the pre-21 block.
                if (!LockdownIsHomeScreen())
                {
                    if (LockdownInstalled())
                    {
                        LaunchLockdown();
                        // The sleep gives the launched activity or store page time to appear
                        // before the next pass checks again.
                        System.Threading.Thread.Sleep(10000);
                    }
                    else
                    {
                        LaunchLockdownOnGooglePlay();
                        System.Threading.Thread.Sleep(10000);
                    }
                }
                else
                {
                    // The version is reduced to its first two dot-separated parts, so "1.6.3"
                    // becomes "1.6" and parses to 1.6. A single-part name such as "2" parses as 2.
                    string[] vParts = LockdownVersion().Split('.');
                    double v;
                    // If TryParse fails, v is left at 0, which matches neither listed value, so
                    // the service check still runs.
                    double.TryParse(vParts.Length > 1 ? vParts[0] + "." + vParts[1] : vParts[0], NumberStyles.Float, CultureInfo.InvariantCulture, out v);
                    // If Databasekey starts with "goldstar", case-insensitively, the service is
                    // never started from here. A null Databasekey would throw at this point.
                    bool isGoldstar = LockdownSettings.Databasekey.ToLower().StartsWith("goldstar");
                    // The service is started only when it is not already running. The parsed
                    // version must differ from both listed values and the key must not be a
                    // "goldstar" key.
                    if (v != 1.6 && v != 1.15 && !isGoldstar)
                        if (!ServiceRunning(LOCKDOWN_SERVICE_PACKAGE)) StartLockdownService();

                    bool liveApp = false;
                    // QUADABEX_PACKAGE counts as required when the cached app list is empty or
                    // contains it, after trimming and lowercasing. An empty list therefore means
                    // it is required.
                    if (mLockdownApps.Count == 0 || (mLockdownApps.Count(a => { return (a.Package.ToLower().Trim() == QUADABEX_PACKAGE.ToLower()); }) > 0))
                    {
                        liveApp = true;
                    }
                    if (liveApp && !QuadaBexInstalled())
                    {
                        // A local APK takes priority. Otherwise the store page is opened and the
                        // pass waits 10 seconds.
                        if (System.IO.File.Exists(LockdownSettings.ZenvitecAPK_LocalPath))
                        {
                            InstallQuadaBex();
                        }
                        else
                        {
                            LaunchQuadaBexOnGooglePlay();
                            System.Threading.Thread.Sleep(10000);
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Each check is evaluated in order and stops at the first false one. GPS is tested last,
        /// so a missing earlier default is reported first.
        /// </summary>
        public static bool DeviceFullyLocked()
        {
            return (LockdownIsHomeScreen() &&
                    UnknownSourcesEnabled() &&
                    LockdownIsDefaultBrowser() &&
                    LockdownIsDefaultForAssistantIntent() &&
                    LockdownIsDefaultAssistant() &&
                    GpsOn());
        }

        /// <summary>
        /// GetPackageInfo throws when the package is not installed. Any exception is treated as
        /// "not installed".
        /// </summary>
        public static bool AppInstalled(string packagename)
        {
            try
            {
                Android.App.Application.Context.PackageManager.GetPackageInfo(packagename, PackageInfoFlags.Activities);
                return true;
            }
            catch (Exception)
            {
                return false;
            }
        }

        /// <summary>
        /// Returns the app's display label, or an empty string on any failure, including an unknown
        /// package.
        /// </summary>
        public static string AppName(string package)
        {
            try
            {
                PackageManager pm = mContext.PackageManager;
                ApplicationInfo info = pm.GetApplicationInfo(package, PackageInfoFlags.Activities);
                return pm.GetApplicationLabel(info);
            }
            catch (Exception)
            {
                return "";
            }
        }

        /// <summary>
        /// Opens the system App info screen for a package, which is where the user clears its
        /// defaults.
        /// </summary>
        public static void ShowInstalledAppDetails(string packageName)
        {
            string scheme = "package";
            string pkg = "com.android.settings.ApplicationPkgName";            
            string pkg22 = "pkg";
            string app1 = "com.android.settings";
            string app2 = "com.android.settings.InstalledAppDetails";

            Intent intent = new Intent();
            int apiLevel = (int)Build.VERSION.SdkInt;
            // From API 9 it uses the standard details action with a "package:" URI. Older versions
            // call the settings activity directly and pass the package as an extra.
            if (apiLevel >= 9)
            { 
                intent.SetAction(Settings.ActionApplicationDetailsSettings);
                Android.Net.Uri uri = Android.Net.Uri.FromParts(scheme, packageName, null);
                intent.SetData(uri);
            }
            else
            {
                // The extra key differs only at API 8. Below that the longer key is used.
                string appPkgName = (apiLevel == 8 ? pkg22 : pkg);
                intent.SetAction(Intent.ActionView);
                intent.SetClassName(app1, app2);
                intent.PutExtra(appPkgName, packageName);
            }
            mContext.StartActivity(intent);
        }

        /// <summary>
        /// The intent action is the service constant and the target package is set explicitly, so
        /// only the lockdown app can receive it.
        /// </summary>
        public static void StartLockdownService()
        {
            Intent i = new Intent(LOCKDOWN_SERVICE_PACKAGE);
            i.SetPackage(LOCKDOWN_PACKAGE);
            mContext.StartService(i);
        }

        public static bool QuadaBexInstalled()
        {
            return AppInstalled(QUADABEX_PACKAGE);
        }

        public static bool LockdownInstalled()
        {
            return AppInstalled(LOCKDOWN_PACKAGE);
        }

        /// <summary>
        /// Blocks until the package appears. It reopens the system installer for the local APK
        /// every 10 seconds, for as long as the user cancels.
        /// </summary>
        public static void InstallQuadaBex()
        {
            while (!QuadaBexInstalled())
            {
                Java.IO.File file = new Java.IO.File(LockdownSettings.ZenvitecAPK_LocalPath);
                Intent promptInstall = new Intent(Intent.ActionView);
                promptInstall.SetDataAndType(Android.Net.Uri.FromFile(file), "application/vnd.android.package-archive");
                mContext.StartActivity(promptInstall);
                System.Threading.Thread.Sleep(10000);
            }
        }

        public static void LaunchQuadaBexOnGooglePlay()
        {
            LaunchGooglePlay(QUADABEX_PACKAGE);
        }

        public static void LaunchLockdownOnGooglePlay()
        {
            LaunchGooglePlay(LOCKDOWN_PACKAGE);
        }

        /// <summary>
        /// The Home default is resolved through an ACTION_MAIN intent with the Home category.
        /// </summary>
        public static bool LockdownIsHomeScreen()
        {
            return (GetDefaultPackageName(Intent.CategoryHome) == LOCKDOWN_PACKAGE);
        }

        public static void MakeLockdownDefaultHomeScreen()
        {
            string category = Intent.CategoryHome;
            string newDefault = LOCKDOWN_PACKAGE;
            string instructions = "Select NorreLio as the default Home app";
            GravityFlags gravity = GravityFlags.Top;

            SetDefaultPackage(category, newDefault, instructions, gravity);
        }

        /// <summary>
        /// Resolves the default handler for an http VIEW intent. It compares the result with the
        /// running app's package name, not with LOCKDOWN_PACKAGE.
        /// </summary>
        public static bool LockdownIsDefaultBrowser()
        {
            Intent intent = new Intent(Intent.ActionView);
            intent.AddCategory(Intent.CategoryDefault);
            intent.SetData(Android.Net.Uri.Parse("http://www.google.com/setup"));
            intent.AddFlags(ActivityFlags.NewTask);

            return (GetDefaultPackageName(intent) == mContext.PackageName);
        }

        public static void MakeLockdownInternetDefault()
        {
            string newDefault = LOCKDOWN_PACKAGE;
            string instructions = "Select NorreLio as the default Internet browser app";
            GravityFlags gravity = GravityFlags.Top;

            Intent intent = new Intent(Intent.ActionView);
            intent.AddCategory(Intent.CategoryDefault);
            intent.SetData(Android.Net.Uri.Parse("http://www.google.com/setup"));
            intent.AddFlags(ActivityFlags.NewTask);

            SetDefaultPackage(intent, newDefault, instructions, gravity);
        }

        /// <summary>
        /// At SDK 15 and below this counts as satisfied, so DeviceFullyLocked does not depend on it
        /// there.
        /// </summary>
        public static bool LockdownIsDefaultForAssistantIntent()
        {
            if (PlatformDeviceDetails.getSDKVersion() <= 15)
            {
                return true;
            }
            return GetDefaultPackageName(new Intent(Intent.ActionAssist)) == Android.App.Application.Context.PackageName;
        }

        /// <summary>
        /// Only runs above SDK 15, matching the check above, so older devices never enter the
        /// blocking loop.
        /// </summary>
        public static void MakeLockdownDefaultForAssistantIntent()
        {
            if (PlatformDeviceDetails.getSDKVersion() > 15)
            {
                if (!LockdownIsDefaultForAssistantIntent())
                {
                    string newDefault = LOCKDOWN_PACKAGE;
                    string instructions = "Select NorreLio as the default Assist & Voice input app";
                    GravityFlags gravity = GravityFlags.Top;

                    Intent intent = new Intent(Intent.ActionAssist);
                    intent.AddCategory(Intent.CategoryDefault);
        
                    SetDefaultPackage(intent, newDefault, instructions, gravity);
                }
            }
        }

        /// <summary>
        /// The voice input settings screen is opened only above SDK 22. On older versions this call
        /// does nothing.
        /// </summary>
        public static void TakeToAssistantSetting()
        {
            if (PlatformDeviceDetails.getSDKVersion() > 22)
            {
                Intent intent = new Intent("android.settings.VOICE_INPUT_SETTINGS");
                intent.AddFlags(ActivityFlags.NoHistory | ActivityFlags.NewTask | ActivityFlags.ExcludeFromRecents);
                Android.App.Application.Context.StartActivity(intent);
            }
        }

        /// <summary>
        /// The secure "assistant" setting holds a flattened ComponentName such as "pkg/class".
        /// Returns its package part, or an empty string when the setting is unset or cannot be
        /// parsed.
        /// </summary>
        public static string currentAssistantPackage()
        {
            string packageName = "";
            String name = Settings.Secure.GetString(Android.App.Application.Context.ContentResolver, "assistant");
            if (name != null)
            {
                ComponentName interactionService =
                    ComponentName.UnflattenFromString(name);

                if (interactionService != null)
                {
                    packageName = interactionService.PackageName;
                }
            }
            return packageName;
        }

        /// <summary>
        /// Below SDK 23 this always returns true. From 23 on, it is true only when the assistant
        /// setting names LOCKDOWN_PACKAGE.
        /// </summary>
        public static bool LockdownIsDefaultAssistant()
        {
            if (PlatformDeviceDetails.getSDKVersion() < 23)
            {
                return true;
            }
            string packageName = currentAssistantPackage();

            if (packageName == LOCKDOWN_PACKAGE)
            {
                return true;
            }
            return false;
        }

        /// <summary>
        /// Blocks until the assistant setting names LOCKDOWN_PACKAGE. The toast is repeated every
        /// mToastPause milliseconds.
        /// </summary>
        public static void MakeLockdownDefaultAssistant()
        {
            String currentAssistant = currentAssistantPackage();
            String desiredAssistant = LOCKDOWN_PACKAGE;

            DateTime tryStarting = DateTime.MinValue;
            
            if (currentAssistant != desiredAssistant && PlatformDeviceDetails.getSDKVersion() > 22)
            {
                while (currentAssistant != desiredAssistant)
                {
                    ShowToast("Select Assist App, choose NorreLio and then press \"Agree\". ", GravityFlags.Bottom);
                    // tryStarting starts at DateTime.MinValue, so settings open on the first
                    // iteration and then no more than once every 20 seconds.
                    if (DateTime.Now.Subtract(tryStarting).TotalSeconds >= 20)
                    {
                        TakeToAssistantSetting();
                        tryStarting = DateTime.Now;
                    }
                    System.Threading.Thread.Sleep(mToastPause);
                    currentAssistant = currentAssistantPackage();
                }
            }
        }

        /// <summary>
        /// Settings.Secure.GetInt without a default throws if the setting is absent. Callers do not
        /// catch that here.
        /// </summary>
        public static bool UnknownSourcesEnabled()
        {
            return (Settings.Secure.GetInt(mContext.ContentResolver, Settings.Secure.InstallNonMarketApps) != 0);
        }

        /// <summary>
        /// Polls until unknown sources are allowed, reopening Security settings at most every 10
        /// seconds.
        /// </summary>
        public static void EnableUnknownSources()
        {
            DateTime tryStarting = DateTime.MinValue;
            while (!UnknownSourcesEnabled())
            {
                ShowToast("Please tap the 'Unknown Sources' tick-box then select 'OK'", GravityFlags.Bottom);
                if (DateTime.Now.Subtract(tryStarting).TotalSeconds >= 10)
                {
                    mContext.StartActivity(new Intent(Android.Provider.Settings.ActionSecuritySettings));
                    tryStarting = DateTime.Now;
                }
                System.Threading.Thread.Sleep(mToastPause);
            }
        }

        /// <summary>
        /// Checks only the GPS provider; network location does not count.
        /// </summary>
        public static bool GpsOn()
        {
            LocationManager lm = (LocationManager)mContext.GetSystemService(Context.LocationService);
            return lm.IsProviderEnabled(LocationManager.GpsProvider);
        }

        /// <summary>
        /// Same polling pattern as EnforceResilientLock's callers use: toast every 2 seconds, and
        /// reopen location settings at most every 10 seconds.
        /// </summary>
        public static void TurnGpsOn()
        {
            DateTime tryStarting = DateTime.MinValue;
            while (!GpsOn())
            {
                ShowToast("Please turn the GPS on", GravityFlags.Bottom);
                if (DateTime.Now.Subtract(tryStarting).TotalSeconds >= 10)
                {
                    mContext.StartActivity(new Intent(Android.Provider.Settings.ActionLocationSourceSettings));
                    tryStarting = DateTime.Now;
                }
                System.Threading.Thread.Sleep(mToastPause);
            }
        }

        /// <summary>
        /// Returns true while the unlock timestamp lies in the future. Any exception, such as an
        /// unreadable or unparsable file, is swallowed and leaves the result false, meaning locked.
        /// </summary>
        public static bool SystemIsUnlocked()
        {
            bool systemIsUnlocked = false;
            try
            {
                // Checks the cached timestamp first, so the file is read only after an unlock has
                // expired or was never set.
                if (mUnlockTimestamp.Subtract(PlatformDateTime.Now()).TotalMinutes() > 0)
                {
                    systemIsUnlocked = true;
                }
                else
                {
                    // This is the same file RemoveLockdown writes, so an unlock survives a restart
                    // of the process.
                    PlatformFile unlockFile = new PlatformFile("/Storage Card/Lockdown/CtrUnlockDuration.txt", false);
                    String unlockTsString = "";
                    if (unlockFile.Exists())
                    {
                        unlockFile.OpenTextFileForRead();
                        unlockTsString = unlockFile.TextFileContents();
                        unlockFile.Close();
                        if (unlockTsString != "")
                        {
                            // The parsed time replaces the cache. A past time still yields false,
                            // and the file is read again on the next call.
                            mUnlockTimestamp = new PlatformDateTime(unlockTsString.Trim());
                            systemIsUnlocked = (mUnlockTimestamp.Subtract(PlatformDateTime.Now()).TotalMinutes() > 0);
                        }
                    }
                }
            }
            catch { }
            // An empty or missing file leaves systemIsUnlocked false.
            return systemIsUnlocked;
        }

        /// <summary>
        /// Sets the unlock end to now plus the duration, stores it as ticks in the unlock file, and
        /// then opens system Settings. For example, a 30-minute duration keeps SystemIsUnlocked
        /// true for 30 minutes.
        /// </summary>
        public static void RemoveLockdown(PlatformTimeSpan duration)
        {
            mUnlockTimestamp = PlatformDateTime.Now().Add(duration);
            PlatformFile file = new PlatformFile("/Storage Card/Lockdown/CtrUnlockDuration.txt", false);
            // The file is deleted first, so only one timestamp line is written.
            if (file.Exists()) file.Delete();
            file.CreateTextFileAndOpenForWrite();
            file.WriteLine(mUnlockTimestamp.TicksAsString());
            file.Close();
            Intent intent = new Intent(Android.Provider.Settings.ActionSettings);
            intent.AddFlags(ActivityFlags.NewTask);            
            intent.AddFlags(ActivityFlags.ExcludeFromRecents); 
            Android.App.Application.Context.StartActivity(intent);
        }

        /// <summary>
        /// The expected code is four characters built from the two-digit hour and day. It is hour
        /// units, day units, day tens, then hour tens. For example, hour 9 and day 23 give "09" and
        /// "23", so the code is "9320".
        /// </summary>
        public static bool ValidUnlockCode(string code, int currentDayOfMonth, int currentHour)
        {
            string hourString = currentHour.ToString("00");
            char[] hourChars = hourString.ToCharArray();
            string dayString = currentDayOfMonth.ToString("00");
            char[] dayChars = dayString.ToCharArray();
            // ToString("00") only pads, so an hour or day of 100 or more would produce three
            // characters and only its first two would be used.
            char[] tempArchars = { hourChars[1], dayChars[1], dayChars[0], hourChars[0] };
            string doubleHourDay = tempArchars[0].ToString() + tempArchars[1].ToString() + tempArchars[2].ToString() + tempArchars[3].ToString();
            return (code == doubleHourDay);
        }

        /// <summary>
        /// Returns the lockdown app's version name, or a fixed fallback string when the lookup
        /// throws.
        /// </summary>
        public static string LockdownVersion()
        {
            try
            {
                String version = Android.App.Application.Context.PackageManager.GetPackageInfo(LOCKDOWN_PACKAGE, 0).VersionName;
                return version;
            }
            catch
            {
                return "6.66";
            }
        }

        #region Private methods

        /// <summary>
        /// Returns true if at least one foreground process on the unauthorised list was killed.
        /// </summary>
        private static bool KillUnauthorisedProcesses()
        {
            bool killed = false;
            ActivityManager activityManager = (ActivityManager)Android.App.Application.Context.GetSystemService("activity");
            var processes = activityManager.RunningAppProcesses;
            foreach (ActivityManager.RunningAppProcessInfo process in processes)
            {
                // Only foreground processes are considered; background processes are left alone.
                if (process.Importance == Importance.Foreground)
                {
                    // The name is lowercased and any ":suffix" is removed, so a process such as
                    // "pkg:remote" is matched as "pkg".
                    string check = process.ProcessName.ToLower();
                    if (check.Contains(":"))
                    {
                        check = check.Substring(0, check.IndexOf(":"));
                    }
                    // A name that is a substring of any lockdown app's package is never killed,
                    // even when it is on the list.
                    if (mUnauthorisedProcesses.Count > 0 && mUnauthorisedProcesses.Contains(check) && !IsLockdownApp(check))
                    {
                        // If update mode turns on during the loop, scanning stops and false is
                        // returned, even if earlier processes were already killed.
                        if (LockdownSettings.UpdateModeEnabled)
                        {
                            killed = false;
                            break;
                        }
                        else
                        {
                            Android.OS.Process.KillProcess(process.Pid);
                            killed = true;
                        }
                    }
                }
            }
            return killed;
        }

        /// <summary>
        /// Copies the list reference from settings only when its version Ticks differ from the
        /// cached version. Nothing is loaded in update mode.
        /// </summary>
        private static void LoadUnauthorisedProcesses()
        {
            if (!LockdownSettings.UpdateModeEnabled)
            {
                if (mUnauthorisedProcessesVersion != LockdownSettings.UnauthorisedProcessesVersion.Ticks)
                {
                    mUnauthorisedProcesses = LockdownSettings.UnauthorisedProcesses;
                    mUnauthorisedProcessesVersion = LockdownSettings.UnauthorisedProcessesVersion.Ticks;
                }
            }
        }

        /// <summary>
        /// Same version-gated copy as LoadUnauthorisedProcesses, applied to the app list.
        /// </summary>
        private static void LoadLockdownApps()
        {
            if (!LockdownSettings.UpdateModeEnabled)
            {
                if (mLockdownAppsVersion != LockdownSettings.Apps_Version.Ticks)
                {
                    mLockdownApps = LockdownSettings.Apps;
                    mLockdownAppsVersion = LockdownSettings.Apps_Version.Ticks;
                }
            }
        }

        /// <summary>
        /// Substring match on the lowercased package, so a short process name can match many
        /// packages.
        /// </summary>
        private static bool IsLockdownApp(string processName)
        {
            return (mLockdownApps.Count(app => { return (app.Package.ToLower().Contains(processName)); }) > 0);
        }

        private static void LaunchQuadaBex()
        {
            LaunchApp(QUADABEX_PACKAGE);
        }

        private static void LaunchLockdown()
        {
            LaunchApp(LOCKDOWN_PACKAGE);
        }

        /// <summary>
        /// GetLaunchIntentForPackage returns null for a package with no launcher activity. That
        /// null is passed straight to StartActivity.
        /// </summary>
        private static void LaunchApp(string package)
        {
            Intent intent = Android.App.Application.Context.PackageManager.GetLaunchIntentForPackage(package);
            Android.App.Application.Context.StartActivity(intent);
        }


        /// <summary>
        /// Resolves the default activity for ACTION_MAIN with the given category. When no default
        /// is set, the system chooser resolves instead, whose package is "android".
        /// </summary>
        private static string GetDefaultPackageName(string category)
        {
            Intent intent = new Intent(Intent.ActionMain);
            intent.AddCategory(category);
            return Android.App.Application.Context.PackageManager.ResolveActivity(intent, PackageInfoFlags.MatchDefaultOnly).ActivityInfo.PackageName;            
        }

        private static string GetDefaultPackageName(Intent intent)
        {
            return Android.App.Application.Context.PackageManager.ResolveActivity(intent, PackageInfoFlags.MatchDefaultOnly).ActivityInfo.PackageName;            
        }

        /// <summary>
        /// Blocks until the default for the category equals newDefault. Each iteration may first
        /// send the user to clear the current default.
        /// </summary>
        private static void SetDefaultPackage(string category, string newDefault, string instructions, GravityFlags toastPosition)
        {
            String currentDefault = GetDefaultPackageName(category);
            if (currentDefault != newDefault)
            {
                DateTime tryStarting = DateTime.MinValue;                
                while (currentDefault != newDefault)
                {
                    // Clearing is skipped when there is no current default and on the models
                    // listed in isHuaweiDevice.
                    if(!String.IsNullOrEmpty(currentDefault) && !isHuaweiDevice){ ClearDefault(category); }
                    ShowToast(instructions, toastPosition);
                    // Relaunching the category intent shows the chooser so the user can pick the
                    // new default. This happens at most every 10 seconds.
                    if (DateTime.Now.Subtract(tryStarting).TotalSeconds >= 10)
                    {
                        Intent intent = new Intent(Intent.ActionMain);
                        intent.AddCategory(category);
                        intent.SetFlags(ActivityFlags.NewTask);                        
                        mContext.StartActivity(intent);
                        tryStarting = DateTime.Now;
                    }
                    System.Threading.Thread.Sleep(mToastPause);
                    currentDefault = GetDefaultPackageName(category);
                }
            }
        }

        /// <summary>
        /// Intent-based version of the loop above. It also counts how many times the intent has
        /// been relaunched.
        /// </summary>
        private static void SetDefaultPackage(Intent forIntent, string newDefault, string instructions, GravityFlags toastPosition)
        {
            String currentDefault = GetDefaultPackageName(forIntent);
            // attempts grows only when the intent is relaunched, roughly once every 10 seconds, so
            // three attempts take about 20 to 30 seconds.
            int attempts = 0;
            
            if (currentDefault != newDefault)
            {
                DateTime tryStarting = DateTime.MinValue;
                while (currentDefault != newDefault)
                {
                    if (!String.IsNullOrEmpty(currentDefault) && !isHuaweiDevice) { ClearDefault(forIntent); }
                    ShowToast(instructions, toastPosition);
                    if (DateTime.Now.Subtract(tryStarting).TotalSeconds >= 10)
                    {
                        mContext.StartActivity(forIntent);
                        tryStarting = DateTime.Now;
                        attempts++;
                    }
                    System.Threading.Thread.Sleep(mToastPause);
                    currentDefault = GetDefaultPackageName(forIntent);
                    // After three relaunches, if the assistant intent still resolves to the
                    // specific search package that shouldStopCallingIntent checks, the user is
                    // sent to clear that default again.
                    if (shouldStopCallingIntent(forIntent) && attempts >= 3)
                    {
                        if (isHuaweiDevice) { ClearDefaultHuawei(forIntent); }
                        else                { ClearDefault(forIntent); }
                    }
                }
            }
        }

        /// <summary>
        /// Waits until the category no longer resolves to another app's default. It stops when the
        /// result is empty, this app, or the "android" chooser.
        /// </summary>
        private static void ClearDefault(string category)
        {
            DateTime tryStarting = DateTime.MinValue;
            String package = GetDefaultPackageName(category);
            // The package name is lowercased before being compared with "android", so case does
            // not matter.
            while (!String.IsNullOrEmpty(package) && package != mContext.PackageName && package.ToLower() != "android")
            {
                ShowToast("Locate and tap 'Clear Defaults'", GravityFlags.Bottom);
                if (DateTime.Now.Subtract(tryStarting).TotalSeconds >= 10)
                {
                    ShowInstalledAppDetails(package);
                    tryStarting = DateTime.Now;
                }
                System.Threading.Thread.Sleep(mToastPause);
                package = GetDefaultPackageName(category);
            }
        }

        /// <summary>
        /// Intent-based twin of the category ClearDefault, with the same stopping conditions.
        /// </summary>
        private static void ClearDefault(Intent forIntent)
        {
            DateTime tryStarting = DateTime.MinValue;
            String package = GetDefaultPackageName(forIntent);
            while (!String.IsNullOrEmpty(package) && package != mContext.PackageName && package.ToLower() != "android")
            {
                ShowToast("Locate and tap 'Clear Defaults'", GravityFlags.Bottom);
                if (DateTime.Now.Subtract(tryStarting).TotalSeconds >= 10)
                {
                    ShowInstalledAppDetails(package);
                    tryStarting = DateTime.Now;
                }
                System.Threading.Thread.Sleep(mToastPause);
                package = GetDefaultPackageName(forIntent);
            }
        }

        /// <summary>
        /// True only when this app is not the assist default and the intent resolves to the one
        /// hard-coded package.
        /// </summary>
        private static bool shouldStopCallingIntent(Intent forIntent)
        {
            bool shouldStop = false;
            if (!LockdownIsDefaultForAssistantIntent() && (GetDefaultPackageName(forIntent) == "com.google.android.googlequicksearchbox")) { shouldStop = true; }
            return shouldStop;
        }

        /// <summary>
        /// Shows the instruction once, at the top. It then keeps reopening App info until the
        /// intent resolves to an empty result, this app, "android" or the listed internal resolver
        /// package.
        /// </summary>
        private static void ClearDefaultHuawei(Intent forIntent)
        {
            DateTime tryStarting = DateTime.MinValue;
            String package = GetDefaultPackageName(forIntent);
            ShowToast("Locate and tap 'Clear Defaults'", GravityFlags.Top);
            while (!String.IsNullOrEmpty(package) && (package != Android.App.Application.Context.PackageName && (package.ToLower() != "android" && package != "com.huawei.android.internal.app")))
            {
                if (DateTime.Now.Subtract(tryStarting).TotalSeconds >= 10)
                {
                    ShowInstalledAppDetailsHuawei(package);
                    tryStarting = DateTime.Now;
                }
                System.Threading.Thread.Sleep(mToastPause);
                package = GetDefaultPackageName(forIntent);
            }
        }

        /// <summary>
        /// Same App info screen as ShowInstalledAppDetails on API 9 and later. It adds NoHistory,
        /// NewTask and ExcludeFromRecents and starts from the application context.
        /// </summary>
        public static void ShowInstalledAppDetailsHuawei(string packageName)
        {
            string scheme = "package";
            Intent intent = new Intent();
            intent.SetAction(Settings.ActionApplicationDetailsSettings);
            Android.Net.Uri uri = Android.Net.Uri.FromParts(scheme, packageName, null);
            intent.AddFlags(ActivityFlags.NoHistory | ActivityFlags.NewTask | ActivityFlags.ExcludeFromRecents); 
            intent.SetData(uri);
            Android.App.Application.Context.StartActivity(intent);
        }

        /// <summary>
        /// Returns true without querying services when the current process is the lockdown package
        /// itself. Otherwise it compares running service class names.
        /// </summary>
        private static bool ServiceRunning(string packageName)
        {
            if (CurrentExecutingProcessName() == LOCKDOWN_PACKAGE)
            {
                return true;
            }

            ActivityManager manager = (ActivityManager)Android.App.Application.Context.GetSystemService("activity");
            // Int32.MaxValue asks for every running service, so none are cut off by a limit.
            foreach (var service in manager.GetRunningServices(Int32.MaxValue))
            {
                if (packageName == service.Service.ClassName)
                {
                    return true;
                }
            }
            return false;
        }

        /// <summary>
        /// Finds this process's name by matching its PID in RunningAppProcesses. Returns an empty
        /// string when it is not listed.
        /// </summary>
        private static string CurrentExecutingProcessName()
        {
            string currentProcessName = "";
            int pid = Android.OS.Process.MyPid();

            ActivityManager activityManager = (ActivityManager)Android.App.Application.Context.GetSystemService("activity");
            var processes = activityManager.RunningAppProcesses;
            foreach (ActivityManager.RunningAppProcessInfo process in processes)
            {
                if (process.Pid == pid)
                {
                    currentProcessName = process.ProcessName;
                    break;
                }
            }
            return currentProcessName;
        }

        /// <summary>
        /// Opens the store listing through the market: scheme. NewTask is needed because mContext
        /// may not be an Activity.
        /// </summary>
        private static void LaunchGooglePlay(string package)
        {
            Intent intent = new Intent(Intent.ActionView, Android.Net.Uri.Parse("market://details?id=" + package));
            intent.AddFlags(ActivityFlags.BroughtToFront);
            intent.AddFlags(ActivityFlags.NewTask);
            mContext.StartActivity(intent);
        }

        /// <summary>
        /// Toasts must be created and shown on a Looper thread. Posting to the main looper lets the
        /// blocking loops call this from a background thread.
        /// </summary>
        private static void ShowToast(string text, GravityFlags gravity = GravityFlags.Bottom)
        {
            using (var h = new Handler(Looper.MainLooper)) {
                // The Post call returns at once, so the toast appears asynchronously while the
                // calling loop goes on to sleep.
                h.Post(() => {
                    if (mToast == null)
                    {
                        mToast = Toast.MakeText(Android.App.Application.Context, text, ToastLength.Long);
                    }
                    else
                    {
                        mToast.SetText(text);
                    }
                    mToast.SetGravity(gravity, 0, 0);
                    mToast.Show();
                });
            }
        }

        /// <summary>
        /// Removes the storage-permission flag file when it exists. EnforceResilientLock calls this
        /// whenever QUADABEX_PACKAGE is not installed.
        /// </summary>
        public static void DeleteStoragePermssionFlag()
        {
             PlatformFile beamingFlagFile = new PlatformFile("/Storage Card/Lockdown/CtrStoragePermissionMobile.txt", true);
             beamingFlagFile.DeleteIfExists();
        }

        #endregion
    }
}
