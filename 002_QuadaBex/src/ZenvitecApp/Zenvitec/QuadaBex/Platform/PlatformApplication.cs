/*
 * Wraps Android package and activity operations for the rest of the app: version lookup, install
 * checks, and launching other apps, the store, the uninstaller, the in-app browser and the scanner
 * activities. Several methods start activities from a static activity reference stored by
 * SetActivity. DownloadFromMarket fills that reference from TsActivity.CurrentActivity when it is
 * null, but LaunchZenvitecScanner and openURLInWebBrowser use it as is, so SetActivity or an
 * earlier store launch must come first. Methods that need only a context use the application
 * context and add NewTask. The class also reads the scanner setting to pick a scanner activity and
 * reports free heap memory.
 */
using System;
using Android.App;
using Android.Runtime;
using TelveTix;
using Java.Lang;
using com.QuadaBex.Activities;
using Android.Content;
using Android.Net;
using com.QuadaBex;
using Android.Util;
using Android.Content.PM;

namespace TsPlatform
{
    public class PlatformApplication
    {
        /// <summary>
        /// Shared by all instances: the last activity passed to SetActivity or picked up by
        /// DownloadFromMarket.
        /// </summary>
        private static Android.App.Activity mbrActivity;

        public static string CurrentVersion
        {
            get
            {
                // The version name with "A" appended; if the lookup fails the name is empty and
                // the result is just "A".
                return PlatformApplication.GetApplicationVersion(Application.Context.PackageName) + "A";
            }
        }

        public static string CurrentVersionCode
        {
            get
            {
                return PlatformApplication.GetApplicationVersionCode(Android.App.Application.Context.PackageName);
            }
        }

        public static void SetActivity(Android.App.Activity act)
        {
            mbrActivity = act;
        } 

        public void DoEvents()
        {
        }
        
        public void UpdateActivityStamp()
        {
        }

        public static string GetApplicationVersion(string PackageName)
        {
            PackageInfo PackageInfo = null;
            
            try
            {
                // Lookup failures, such as an unknown package name, are swallowed and lead to an
                // empty string.
                PackageInfo = Application.Context.PackageManager.GetPackageInfo(PackageName, PackageInfoFlags.MetaData);
            }
            catch (System.Exception)
            {
            }

            if (PackageInfo != null)
            {
                return PackageInfo.VersionName;
            }
            
            return "";
        }

        public static string GetApplicationVersionCode(string PackageName)
        {
            PackageInfo PackageInfo = null;

            try
            {
                PackageInfo = Application.Context.PackageManager.GetPackageInfo(PackageName, PackageInfoFlags.MetaData);
            }
            catch (System.Exception)
            {
            }

            // The version code as text, or an empty string when the lookup failed.
            return PackageInfo?.VersionCode.ToString() ?? "";
        }
                
        public void StartService(string ServiceName)
        {
            // The package is limited to this app, so the action name resolves only to this app's
            // own service.
            Application.Context.StartService(new Intent(ServiceName).SetPackage(Application.Context.PackageName));
        }

        public void LaunchApplication(string packageName)
        {
            Intent intent = Application.Context.PackageManager.GetLaunchIntentForPackage (packageName);
            // NewTask is needed because the activity is started from the application context.
            intent.SetFlags (ActivityFlags.NewTask);
            Application.Context.StartActivity (intent);
        }

        public static bool ApplicationIsInstalled(string PackageName)
        {
            try
            {
                // PackageManager throws for a package that isn't installed, and the catch turns
                // that into false.
                Application.Context.PackageManager.GetPackageInfo(PackageName, PackageInfoFlags.Activities);
                return true;
            }
            catch (System.Exception)
            {
                return false;
            }
        }

        public void Uninstall(string package)
        {
            Intent uninstallAppIntent = new Intent(Intent.ActionDelete);
            uninstallAppIntent.SetData(Android.Net.Uri.Parse("package:" + package));
            uninstallAppIntent.SetFlags(ActivityFlags.NewTask);
            // Opens the system uninstall prompt for the package; the user still has to confirm it.
            Application.Context.StartActivity(uninstallAppIntent);
        }

        public static string PackageName
        {
            get
            {
                return Application.Context.PackageName;
            }
        }

        public static string AppName
        {
            get
            {
                try
                {
                    PackageManager packMan = Application.Context.PackageManager;
                    ApplicationInfo iApplicationInfo = packMan.GetApplicationInfo(PackageName, PackageInfoFlags.Activities);
                    // Any failure gives an empty string.
                    return packMan.GetApplicationLabel(iApplicationInfo);
                }
                catch (System.Exception)
                {
                    return "";
                }
            }
        }

        /// <summary>
        /// Work out the scanner version to use from persistent settings 
        /// based on format #0(Gallery crop~100~false~false~0)
        /// </summary>
        public static int ScannerVersionToUse
        {
            get
            {
                // The first '~'-separated field is the version. Example: "2~100~false" gives "2"
                // and then 2; an empty setting gives 1; a field that isn't an integer makes
                // Convert.ToInt32 throw.
                string ScannerVersion = TsStateSettings.NewScannerParams.Split(new char[] { '~' })[0].Trim();
                // Check if SOAP compatible date (scanned before November 2011) so trigger v1 scanner
                int CompatibleScannerVersion = ScannerVersion == "" ? 1 : Convert.ToInt32(ScannerVersion);
                //added as extra safety in case v2 crash and ensure the default for gsm5830 is always v1                
                if (PlatformCamera.supportsOpenCV)
                    return CompatibleScannerVersion;
                else
                    return 1;
            }
        }

        /// <summary>
        /// Static flags shared across the app, both false at start.
        /// </summary>
        public static bool ZenvitecScannerIsPaused 
        { 
            get; 
            set; 
        } = false;

        public static bool ZenvitecScannerShowing 
        { 
            get; 
            set; 
        } = false;

        public void LaunchZenvitecScanner(string ScanDirectory, string FileName, string ScanParams)
        {
            Intent intent = null;
            // A device name containing a fixed model string takes priority. Otherwise the OpenCV
            // scanner is used when the version is 2, and the portrait scanner in every other case.
            if (PlatformDeviceDetails.GetDeviceName().ToLower().Contains("gt-s5830"))
            {
                intent = new Intent(mbrActivity, typeof(Act_ScanLandscape));
            }
            else if (PlatformCamera.supportsOpenCV && ScannerVersionToUse == 2) //if device supports openCV and v2 scanner selected
            {
                intent = new Intent(mbrActivity, typeof(Act_Scan2));
            }
            else
            {
                intent = new Intent(mbrActivity, typeof(Act_ScanPortrait)); //default
            }
           
            // The scan directory is resolved through PlatformDirectory before it is handed to the
            // scanner activity under the ScanDirectory key.
            intent.PutExtra("ScanDirectory", new PlatformDirectory(ScanDirectory, TsDirectory.DirectoryFlag.NONE, false).Directory());
            intent.PutExtra("FileName", FileName);
            intent.PutExtra("Params", ScanParams);
            
            intent.AddFlags(ActivityFlags.NoAnimation);

            mbrActivity.StartActivity(intent);

        }

        public static bool CamScannerInstalled()
        {
            return false;
        }
        
        public static void LaunchCamScanner()
        {
            new PlatformApplication().LaunchApplication("com.intsig.camscanner");
        }

        //Launches the android market which is installed on the device.
        public void DownloadFromMarket(string appMarketUrl)
        {
            try
            {
                // Falls back to the current activity and keeps it for later calls; with neither
                // available the call does nothing.
                mbrActivity = mbrActivity ?? TsActivity.CurrentActivity;
                if (mbrActivity == null) return;
                // The intent is started on the UI thread, so callers on background threads, such
                // as Apply's fallback, can use this.
                mbrActivity.RunOnUiThread(() =>
                {
                    Intent intent = new Intent(Intent.ActionView, Android.Net.Uri.Parse("market://details?id=" + appMarketUrl));
                    intent.AddFlags(ActivityFlags.BroughtToFront);
                    intent.AddFlags(ActivityFlags.NewTask);
                    mbrActivity.StartActivity(intent);
                });
            }
            catch (System.Exception Ex)
            {
                // Exceptions thrown while posting are queued as a diagnostic email. Exceptions
                // inside the posted action run later on the UI thread and aren't caught here.
                TsCommunications.QueueDiagnosticEmail(Ex, "");
            }
        }



        public static void LaunchCoPilot()
        {
            new PlatformApplication().LaunchApplication(mbrCoPilotPackageName);
        }

        /// <summary>
        /// CoPilotInstalled changes this to whichever candidate is installed, and LaunchCoPilot
        /// uses its current value.
        /// </summary>
        private static string mbrCoPilotPackageName = "com.alk.copilot.market.eu.major.truck";

        public static bool CoPilotInstalled()
        {
            // The two candidates are checked in order, and the first installed one is remembered.
            if (ApplicationIsInstalled("com.alk.copilot.market.eu.major.truck"))
            {
                mbrCoPilotPackageName = "com.alk.copilot.market.eu.major.truck";
                return true;
            }
            else if (ApplicationIsInstalled("com.alk.copilot.mapviewer"))
            {
                mbrCoPilotPackageName = "com.alk.copilot.mapviewer";
                return true;
            }
            else
            {
                return false;
            }
        }

        public static void openURLInWebBrowser(string url)
        {
            // Needs mbrActivity to be set, since it supplies both the intent's context and the
            // StartActivity call.
            Intent intent = new Intent(mbrActivity, typeof(Act_WebBrowser));
            intent.PutExtra("url", url);
            intent.AddFlags(ActivityFlags.NoAnimation);
            mbrActivity.StartActivity(intent);
        }
        
        public static void AttemptPacketDataFix()
        {
        }

        
        
    
        public static void AttemptFlightModeFix()
        {
        }

        public static void GetActivityChangeLog(ref PlatformQueue Log)
        {
            TsActivity.GetActivityChangeLog(ref Log);
        }

        //New code to trigger queue flush once before shutting down the app.
        public static void BackoutApplication()
        {
            try
            {
                //safe to assume Android platform should always dealing with AutoBridgeActivity - negate unhandleable Cast error exception exception
                ((Act_AutoBridge)TsActivity.CurrentActivity).Finish(); //provides time for TsApplication timer to run once when back-out is called.
            }
            catch(System.Exception ex)
            {
                // Any failure, including a failed cast, is queued as a diagnostic email instead of
                // propagating.
                TelveTix.TsCommunications.QueueDiagnosticEmail(new PlatformException(ex, ""));
            }
        }

        private static readonly string LTAG = "QuadaBex_Memory";
        /// <summary>
        /// Calculates available heap size in Mb. Also records method name and position where called from.
        /// </summary>
        public static long MemoryAvailableHeapSizeMB(string methodName = "", enmMethodPosition enmPosition = enmMethodPosition.NA)
        {
            Runtime RT = Runtime.GetRuntime();            
            // Used memory is total minus free; available is max minus used. Each value is cut to
            // whole MiB by integer division. Example: max 256 MiB, total 100 MiB and free 40 MiB
            // give used 60 and available 196.
            long used = (RT.TotalMemory() - RT.FreeMemory()) / 1048576L;
            long avail = (RT.MaxMemory() / 1048576L) - used;
            Log.Debug(LTAG, string.Format("Calling from method ({0}). Method Position ({1}). Available memory = {2}MB", methodName, enmPosition, avail));
            return avail;
        }

        /// <summary>
        /// The position value appears only in the log line.
        /// </summary>
        public enum enmMethodPosition
        {
            Start = 0,
            End = 1,
            NA = 2,
            A = 3,
            B = 4,
            C = 5,
            D = 6,
            E = 7,
            F = 8
        }

        // Installed play services name.
        public static string GooglePlayServicesPackage = "com.google.android.gms";
    }
}
