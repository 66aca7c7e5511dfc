/*
 * Manages the device lockdown's temporary unlock window and hands enforcement to
 * NorreLio.LockEnforcer. The unlock expiry lives in a static timestamp and is also written as
 * ticks to CtrUnlockDuration.txt, so SystemIsUnlocked can reload it after the in-memory value has
 * lapsed. Once the timer is enabled, a handler on the one-second privileged tick enforces the lock
 * whenever no unlock window is open. Update mode is signalled only by the presence of a flag file.
 * Because all of this state is static, instances are created and thrown away freely.
 */
using System;
using System.Collections.Generic;
using static TsPlatform.TsSystemTimers;

namespace TsPlatform
{
    public class PlatformDeviceLockdown
    {
        /// <summary>
        /// Static, so only the first Initialise call in the process registers the timer.
        /// </summary>
        private static bool Initialised = false;
        private static bool ResilientLockTimerEnabled = false;
        /// <summary>
        /// Starts in the past, so the system counts as locked until a release or the unlock file
        /// says otherwise.
        /// </summary>
        private static PlatformDateTime mbrUnlockTimestamp = new PlatformDateTime(2001, 1, 1);
        /// <summary>
        /// Starts at a date no real file time should match, so the first load reads the file.
        /// </summary>
        private static PlatformDateTime mbrUnauthorisedProcessesLastMod = new PlatformDateTime(2001, 1, 1);
        /// <summary>
        /// Holds trimmed, lower-cased, de-duplicated process names.
        /// </summary>
        private static List<String> mbrUnauthorisedProcesses = new List<String>();

        private static ResilientLockTimerHandler mbrResilientLockTimerHandler = new ResilientLockTimerHandler();
        private class ResilientLockTimerHandler : TsEvent.EventHandler
        {
            /// <summary>
            /// Runs each second while enabled; a new instance works because the unlock state is
            /// static.
            /// </summary>
            public override void EventFired()
            {
                PlatformDeviceLockdown Lockdown = new PlatformDeviceLockdown();
                if (!Lockdown.SystemIsUnlocked())
                    Lockdown.EnforceResilientLock();
            }
        }

        public static void SetContext(Android.Content.Context context)
        {
            NorreLio.LockEnforcer.SetContext(context);
        }

        /// <summary>
        /// Resets the enforcer's unlock timestamp, opens a window of now plus Duration, persists it
        /// to the unlock file, then opens system settings unless HideSettings is set.
        /// </summary>
        public bool RemoveLockdown(PlatformTimeSpan Duration, bool HideSettings = false)
        {
            NorreLio.LockEnforcer.resetUnlockTimestamp();
            mbrUnlockTimestamp = PlatformDateTime.Now().Add(Duration);
            try
            {
                // The extra write with flag true happens only when lockdown is installed and
                // storage permission is held; the write with false always follows.
                if (PlatformDeviceDetails.LockdownIsInstalled() && NorreLio.LockdownOverlayService.StoragePermissionQuadaBex)
                {
                    new PlatformFile("/Storage Card/Lockdown/CtrUnlockDuration.txt", true).
                        DeleteIfExists().CreateTextFileAndOpenForWrite().
                        WriteLine(mbrUnlockTimestamp.TicksAsString()).Close();
                }
                new PlatformFile("/Storage Card/Lockdown/CtrUnlockDuration.txt", false).
                    DeleteIfExists().CreateTextFileAndOpenForWrite().
                    WriteLine(mbrUnlockTimestamp.TicksAsString()).Close();
            }
            catch (Exception thex)
            {
                // A file failure is only reported, and the in-memory window set above still
                // applies.
                TelveTix.TsCommunications.QueueDiagnosticEmail(thex, "RemoveLockdown() -> PlatformDeviceLockdown");
            }
            if (!HideSettings)
            {
                Android.Content.Intent settings = new Android.Content.Intent("android.settings.SETTINGS");
                settings.AddFlags(Android.Content.ActivityFlags.NewTask);
                settings.AddFlags(Android.Content.ActivityFlags.BroughtToFront);
                Android.App.Application.Context.StartActivity(settings);
            }
            // Returns false in every case.
            return false;
        }

        public void ActivateZenvitec()
        {
            Android.Content.Intent intent = new
                   Android.Content.Intent("com.QuadaBex.ZenvitecActivity");
            // Starting an activity from the application context, which is not an Activity,
            // requires NewTask.
            intent.SetFlags(Android.Content.ActivityFlags.NewTask);
            Android.App.Application.Context.StartActivity(intent);
        }

        public void EnforceResilientLock()
        {
            NorreLio.LockEnforcer.EnforceResilientLock();
        }

        public string LockdownVersion()
        {
            return NorreLio.LockEnforcer.LockdownVersion();
        }

        public bool LockdownInstalled()
        {
            return NorreLio.LockEnforcer.LockdownInstalled();
        }

        /// <summary>
        /// Returns an empty string when lockdown is not installed.
        /// </summary>
        public string CurrentLockdownVersion()
        {
            String lockVersion = "";
            if (LockdownInstalled())
            {
                lockVersion = LockdownVersion();
            }
            return lockVersion;
        }

        public static string[] BlockedWebsites
        {
            get
            {
                PlatformFile f = new PlatformFile(@"\Storage Card\LDV2\CtrBW.txt", false);
                // Null, not an empty array, when the file is missing.
                if (!f.Exists())
                    return null;

                f.OpenTextFileForRead();
                String[] contents = f.TextFileContentArray();
                f.Close();
                return contents;
            }
        }

        public void Initialise(bool ContactListIsLocked)
        {
            if (!Initialised)
            {
                Initialised = true;
                EnableResilientLockTimer();
            }
        }

        public static void EnableResilientLockTimer()
        {
            // The flag keeps the handler from being registered twice on the shared tick.
            if (!ResilientLockTimerEnabled)
            {
                ResilientLockTimerEnabled = true;
                PlatformDeviceLockdown Lockdown = new PlatformDeviceLockdown();
                PrivilegedBackgroundTimer.OneSecondTick.AddEventHandler(mbrResilientLockTimerHandler, Lockdown);
            }
        }

        public static void DisableResilientLockTimer()
        {
            if (ResilientLockTimerEnabled)
            {
                ResilientLockTimerEnabled = false;
                PrivilegedBackgroundTimer.OneSecondTick.RemoveEventHandler(mbrResilientLockTimerHandler);
            }
        }

        /// <summary>
        /// Checks the in-memory expiry first and reads the file only after it has lapsed. A
        /// 30-minute release at 10:00 stores 10:30; at 10:20 the difference is 10 minutes, so the
        /// system is unlocked; at 10:31 it is -1, so the file is read, and the window stays open
        /// only if the file holds a later time.
        /// </summary>
        public bool SystemIsUnlocked()
        {
            bool results = false;
            if (mbrUnlockTimestamp.Subtract(PlatformDateTime.Now()).TotalMinutes() > 0)
            {
                results = true;
            }
            else
            {
                PlatformFile Timestamp = new PlatformFile(@"/Storage Card/Lockdown/CtrUnlockDuration.txt", false);
                String TimestampContents = "";
                if (Timestamp.Exists())
                {
                    Timestamp.OpenTextFileForRead();
                    TimestampContents = Timestamp.TextFileContents();
                    Timestamp.Close();
                    if (TimestampContents != "")
                    {
                        // The file text is the ticks string written by TicksAsString; it replaces
                        // the cached expiry, so later calls use it without rereading.
                        mbrUnlockTimestamp = new PlatformDateTime(TimestampContents);
                        results = mbrUnlockTimestamp.Subtract(PlatformDateTime.Now()).TotalMinutes() > 0;
                    }
                }
            }
            return results;
        }

        public String ActiveApplication()
        {
            return "Zenvitec";
        }

        /// <summary>
        /// Opens a window like RemoveLockdown but writes only the false-flag file, leaves the
        /// enforcer and settings alone and lets file exceptions propagate.
        /// </summary>
        public void temporaryRelease(PlatformTimeSpan Duration)
        {
            mbrUnlockTimestamp = PlatformDateTime.Now().Add(Duration);
            PlatformFile UnlockTime = new PlatformFile(@"/Storage Card/Lockdown/CtrUnlockDuration.txt", false);
            if (UnlockTime.Exists())
                UnlockTime.Delete();
            UnlockTime.CreateTextFileAndOpenForWrite();
            UnlockTime.WriteLine(mbrUnlockTimestamp.TicksAsString());
            UnlockTime.Close();
        }

        public static void EnableUpdateMode()
        {
            // Only the file's existence matters; it is created empty.
            PlatformFile UpdateModeFile = new PlatformFile(@"/Storage Card/LDV2/CtrUpdateMode.txt", false);
            if (!UpdateModeFile.Exists())
            {
                UpdateModeFile.CreateTextFileAndOpenForWrite();
                UpdateModeFile.Close();
            }
        }

        public static void DisableUpdateMode()
        {
            PlatformFile UpdateModeFile = new PlatformFile(@"/Storage Card/LDV2/CtrUpdateMode.txt", false);
            if (UpdateModeFile.Exists())
                UpdateModeFile.Delete();
        }

        public static bool UpdateModeEnabled()
        {
            PlatformFile UpdateModeFile = new PlatformFile(@"/Storage Card/LDV2/CtrUpdateMode.txt", false);
            return UpdateModeFile.Exists();
        }

        public void SetUnlockedApps(string[] apps)
        {
        }

        public bool MessageBeingReceived
        {
            get { return false; }
            set { ; }
        }

        private void LoadUnauthorisedProcesses()
        {
            PlatformFile UnauthorisedProcesses = new PlatformFile(@"/Storage Card/LDV2/CtrUP.txt", false);
            // In update mode the list is not loaded at all.
            if (!UpdateModeEnabled() && UnauthorisedProcesses.Exists())
            {
                // The file is reread only when its modified time differs from the time recorded at
                // the last load.
                if (mbrUnauthorisedProcessesLastMod == null || UnauthorisedProcesses.GetLastModifiedTime().Ticks() != mbrUnauthorisedProcessesLastMod.Ticks())
                {
                    String[] Processes = null;
                    UnauthorisedProcesses.OpenTextFileForRead();
                    Processes = UnauthorisedProcesses.TextFileContentArray();
                    UnauthorisedProcesses.Close();
                    mbrUnauthorisedProcesses.Clear();
                    foreach (String Process in Processes)
                    {
                        // Lines starting with "//" are comments and blank lines are skipped; "
                        // Chrome " and "chrome" collapse to the single entry "chrome".
                        if (!Process.Trim().StartsWith("//") && Process.Trim() != "" &&
                            !mbrUnauthorisedProcesses.Contains(Process.ToLower().Trim()))
                            mbrUnauthorisedProcesses.Add(Process.ToLower().Trim());
                    }
                    // Recording the time after loading lets the next call skip an unchanged file.
                    mbrUnauthorisedProcessesLastMod = UnauthorisedProcesses.GetLastModifiedTime();
                }
            }
        }
    }
}
