/*
 * Downloads an APK update to a staging file, retries on failure, and launches the system package
 * installer on it, falling back to the app store listing. Apply drives DownloadAndInstall, which
 * calls download and, on success, install. download puts the device lockdown into update mode and
 * then makes up to three attempts. install starts the installer intent from a background thread
 * after a short pause. A separate background path, downloadNewVersionInBackground, fetches to a
 * different staging file and is guarded by static flags shared across instances, one of which
 * cancelBackgroundDownload sets.
 */
using System;
using System.Threading;
using Android.Content;
using Android.Widget;
using TelveTix;
using com.QuadaBex.Activities;
using System.IO;
using Android.Util;

namespace TsPlatform
{
    public class PlatformApplyNewVersion
    {
        /// <summary>
        /// -1 until a caller sets it; UserMessage puts it in its text, while the file path property
        /// isn't read by this class.
        /// </summary>
        double mbrNewVersion =   -1;
        string mbrNewVersionFilePath = "";
        /// <summary>
        /// Static so every instance sees the same in-progress state; it is set before the fetch and
        /// cleared both on success and on exception.
        /// </summary>
        private static bool mbrBackgroundDownloadInProgress = false;
        /// <summary>
        /// Passed by reference to the background fetch; cancelBackgroundDownload sets it.
        /// </summary>
        private static bool mbrCancelFlag = false;
        private static string TAG = "QuadaBex PlatformApplyNewVersion";

        public double NewVersion
        {
            get
            {
                return mbrNewVersion;
            }
            set
            {
                mbrNewVersion = value;
            }
        }

        public string NewVersionFilePath
        {
            get
            {
                return mbrNewVersionFilePath;
            }
            set
            {
                mbrNewVersionFilePath = value;
            }
        }

        public bool IsAvailable()
        {
            return true;
        }

        public string UserMessage()
        {
            return "A new version of Zenvitec is available (" + NewVersion + "). Please press OK to continue.";
        }

        public void Apply(string newVersionPath, long fileSize, PlatformDelegate downloadProgressUpdater, bool tryMarket = true)
        {
            try
            {
                // A logging failure is swallowed so it can't stop the update.
                TelveTix.TsLogger.LogGeneralLog("Applying update: " + newVersionPath);
            }
            catch { }

            // Download the update and install it.

            if (!DownloadAndInstall(newVersionPath, downloadProgressUpdater) && tryMarket)
            {
                // If all else fails try the play store.
                new PlatformApplication().DownloadFromMarket("com.QuadaBex");
                // A toast has to be shown on the UI thread, so it is posted to the current
                // activity; the store launch above does its own posting.
                TsActivity.CurrentActivity.RunOnUiThread(new Action(() =>
                {
                    Toast.MakeText(Android.App.Application.Context, "Failed to download please check your internet connection.", ToastLength.Long).Show();
                }));
            }
        }

        public bool downloadNewVersionInBackground(string newVersionPath)
        {
            bool ret = false;
            // A different path from the one download uses, so a background fetch and a foreground
            // download write to separate files.
            string stagingFile = PlatformDirectory.GetApplicationDirectory() + "/Zenvitec/ZenvitecUpdate/Update.apk";

            // We are already currently downloading update.
            if (mbrBackgroundDownloadInProgress)
            {
                // A second call while a fetch is running returns false at once without fetching.
                ret = false;
            }
            else
            {
                mbrBackgroundDownloadInProgress = true;
                try
                {
                    PlatformCommunication.GetFileFromServer(newVersionPath, stagingFile, null, ref mbrCancelFlag);
                    mbrBackgroundDownloadInProgress = false;
                    ret = true;
                }
                catch (Exception Ex)
                {
                    mbrBackgroundDownloadInProgress = false;
                }
            }
            return ret;
        }

        public bool DownloadAndInstallPELNEZAMobile()
        {
            // No progress updater is passed; this follows the same retry and install path as Apply
            // but has no store fallback.
            return DownloadAndInstall("http://downloads.example/PELNEZAMobile.apk", null);
        }

        public void DownloadLockdownFromMarket()
        {
            new PlatformApplication().DownloadFromMarket("com.NorreLio");
        }

        public void DownloadZenvitecFromMarket()
        {
            new PlatformApplication().DownloadFromMarket("com.QuadaBex");
        }

        public void LaunchStore(string packageName)
        {
            new PlatformApplication().DownloadFromMarket(packageName);
        }

        private bool DownloadAndInstall(string source, PlatformDelegate downloadProgressUpdater)
        {
            // Overwritten by download through the ref parameter.
            string stagingFile = PlatformDirectory.GetApplicationDirectory() + "/Update.apk";

            bool DownloadSuccessful = download(source, downloadProgressUpdater, ref stagingFile);

            try
            {
                TelveTix.TsLogger.LogGeneralLog(String.Format("Download Successful = {0}", DownloadSuccessful));
            }
            catch { }
            // install runs only after a successful download, and its outcome doesn't change the
            // returned value.
            if (DownloadSuccessful)
            {
                install(stagingFile);
            }

            return DownloadSuccessful;
        }

        public bool download(string source, PlatformDelegate downloadProgressUpdater, ref string stagingFile)
        {
            bool successful = false;
            int failureCount = 0;
            // Whatever path the caller passes is replaced, so the caller always gets back the
            // application-directory Update.apk.
            stagingFile = PlatformDirectory.GetApplicationDirectory() + "/Update.apk";

            PlatformDeviceLockdown.EnableUpdateMode();

            // At most three attempts. Each failure is logged and followed by a 3 second sleep,
            // including the last one, so three failures wait about 9 seconds before returning
            // false.
            while ((!successful) && (failureCount < 3))
            {
                try
                {
                    // A fresh local flag for each attempt, so cancelBackgroundDownload has no
                    // effect on this loop.
                    bool lCancelFlag = false;
                    PlatformCommunication.GetApkFromServer(source, stagingFile, downloadProgressUpdater, ref lCancelFlag);
                    successful = true;
                }
                catch (System.Exception Ex)
                {
                    failureCount++;
                    TelveTix.TsLogger.LogGeneralLog(String.Format("Update failed. Failure Count = {0}. Exception Message : {1}. Stack Trace : {2}. Other information : Source = {3}", failureCount, Ex.Message, Ex.StackTrace, source));

                    System.Threading.Thread.Sleep(3000);
                }
            }

            return successful;
        }

        public bool install(String file)
        {
            bool success = false;
            // If the file doesn't exist, no thread is started.
            if (System.IO.File.Exists(file))
            {
                new Thread(new ThreadStart(delegate
                {
                    // Runs on a new thread and waits 750 ms before starting the installer.
                    System.Threading.Thread.Sleep(750);
                    try
                    {
                        // Now install the update from the download dir.
                        if (PlatformDeviceDetails.getSDKVersion() >= 24)
                        {
                            Log.Info(TAG, "Version 24 or greater");
                            Java.IO.File file2 = new Java.IO.File(file);
                            Intent intent = new Intent(Intent.ActionInstallPackage);
                            // NewTask is needed because the intent is started from the application
                            // context rather than an activity.
                            intent.SetFlags(ActivityFlags.GrantReadUriPermission | ActivityFlags.NewTask);
                            Android.Net.Uri apkUri = Android.Support.V4.Content.FileProvider.GetUriForFile(Android.App.Application.Context, PlatformApplication.PackageName + ".fileprovider", file2);
                            intent.SetData(apkUri);
                            Log.Info(TAG, "START Activity to install");
                            Android.App.Application.Context.StartActivity(intent);
                            Log.Info(TAG, "END Activity to install");
                        }
                        else
                        {
                            Log.Info(TAG, "Version 23 or less");
                            Intent intent = new Intent(Intent.ActionView);
                            intent.SetDataAndType(Android.Net.Uri.FromFile(new Java.IO.File(file)), "application/vnd.android.package-archive");
                            intent.SetFlags(ActivityFlags.NewTask);
                            Log.Info(TAG, "START INTENT");
                            Android.App.Application.Context.StartActivity(intent);
                            Log.Info(TAG, "FINISH INTENT");
                        }
                    }
                    catch (System.Exception Ex)
                    {
                        String exMessage = Ex.ToString();
                        Log.Error(TAG, "Exception = " + exMessage);
                        // The failure happens off the caller's thread and can't be returned, so it
                        // is logged twice: once as a platform exception and once as a general log
                        // line.
                        TelveTix.TsLogger.LogException(new PlatformException(Ex, "Exception thrown in PlatformApplyNewVersion.Install(). Other information : File = " + file));

                        TelveTix.TsLogger.LogGeneralLog("Exception thrown in PlatformApplyNewVersion.Install(). Exception Message : " + Ex.Message + ". Stack Trace : " + Ex.StackTrace + ". Other information : File = " + file);
                    }
                })).Start();
            }
            return success;
        }

        public static void cancelBackgroundDownload()
        {
            // Only fetches started by downloadNewVersionInBackground read this flag.
            mbrCancelFlag = true;
        }

    }
}
