/*
 * Initialise starts the platform services, communications, lockdown, GPS, messaging and logging,
 * settles the language, then shows the top form and starts a background thread. ZenvitecActivated
 * resumes a logged-on session, and the six tick methods forward to the form and background timer
 * sets in TsSystemTimers. The timer and resume methods pass exceptions to ReportError, which
 * stores the first one in a static field. HandleException later shows that error, queues a
 * diagnostic email, commits the logs and soft-resets the device.
 */
using System;
using System.Linq;

using TelveTix;
using TsPlatform;
using System.Threading;

namespace TelveTix
{
    public class TsQuadaBex
    {
        frmTop TopTsForm;
        private static PlatformException ErrorEncountered;
        private static PlatformPanel MainTsPanel;

        public void Initialise(PlatformPanel MainPanel)
        {
            PlatformDeviceLockdown.DisableUpdateMode();

            PlatformNetworkStatus.Initialise();
            StatsLogger.Initialise("\\Storage Card\\Zenvitec Logs");
            StatsLogger.Start();
            new PlatformThread(new TsBackgroundVersionUpdate(), false).Run();

            TsCommunications.Initialise(TsPersistentSettings.Company.Value, TsPersistentSettings.Server.Value);

            PlatformDeviceLockdown dl = new PlatformDeviceLockdown();
            dl.Initialise(TsContacts.ContactsListIsLocked());

            TsScreenSaverAndAlertManager.Initialise();

            PlatformPowerStatus pStatus = new PlatformPowerStatus();
            PlatformGps gps = new PlatformGps();
            gps.Initialise();

            TsSmsMessaging.Initialise();
            TsConnectionManagement.Initialise();
            TsLogger.Initialise();

            // The options come from the sorted, de-duplicated language list, with one language
            // name filtered out.
            TsPersistentSettings.Language.SetOptionsArray(TsTranslation.getAvaliableLanguages(false, true).Where(lang => lang != "עברית").ToArray());

            try
            {
                // A stored "Bulgarian" is switched to the native-script entry when the list
                // contains it. Failures are ignored, so start-up continues either way.
                if (TsPersistentSettings.Language.Value == "Bulgarian" && TsTranslation.getAvaliableLanguages().contains("Български"))
                {
                    TsPersistentSettings.Language.Value = "Български";
                }
            }
            catch { }

            // The language is loaded only after the stored value has been migrated, so the
            // translation table matches what the options list shows.
            TsTranslation.setLanguage(TsPersistentSettings.Language.Value);

            // One stored company code is rewritten to another before the rest of start-up reads
            // it.
            if (TsPersistentSettings.Company.Value.ToUpper() == "BRARADEX")
            {
                TsPersistentSettings.Company.Value = "DFDSLOG";
            }

            // If lockdown is required but not installed, it is downloaded. If it is already
            // installed, the flag is cleared so the check does not repeat.
            if (TsPersistentSettings.LockdownRequired.Value.ToLower() == "yes")
            {
                if (!PlatformDeviceDetails.LockdownIsInstalled())
                {
                    PlatformApplyNewVersion anv = new PlatformApplyNewVersion();
                    anv.DownloadLockdownFromMarket();
                }
                else
                {
                    TsPersistentSettings.LockdownRequired.Value = "no";
                }
            }

            TopTsForm = new frmTop(MainPanel);
            TopTsForm.Show(false);

            // The message check and the camera megapixel query run off the UI thread with a 500 ms
            // gap between them, and a failure in either is ignored.
            new Thread(new ThreadStart(() =>
            {
                try
                {
                    TsMessaging.NewMessages();
                }
                catch {  }

                Thread.Sleep(500);

                try
                {
                    PlatformCamera.megaPixels();
                }
                catch { }

            })).Start();
        }

        public void ZenvitecActivated()
        {
            PlatformFile fileSession = new PlatformFile("CtrTsSession.txt", false);
            // A session is resumed only when the session file exists, the user is logged on, there
            // is a full name or a DLS vehicle, and the top form is current with a stored logon
            // timestamp.
            if (fileSession.Exists() && TsLogonFlag.LoggedOn)
            {
                if (!String.IsNullOrEmpty(TsPersistentSettings.LogonFullName.Value) || TsCommunications.isDLSVehicle())
                {
                    if (TsForm.CurrentForm is frmTop && !String.IsNullOrEmpty(TsPersistentSettings.LogonTimestamp.Value))
                    {
                        try
                        {
                            // The resume uses the odometer, timestamp and password saved at logon;
                            // a bad timestamp or a resume failure goes to ReportError.
                            TopTsForm.ResumeSession(TsPersistentSettings.LogonOdometer.Value, new PlatformDateTime(TsPersistentSettings.LogonTimestamp.Value),
                                TsPersistentSettings.LogonPassword.Value);
                        }
                        catch (Exception ex)
                        {
                            TsQuadaBex.ReportError(ex);
                        }
                    }
                }
            }
        }
        
        public void OneSecFormTimerTick()
        {
            try
            {
                TsSystemTimers.FormTimer.OneSecondActivity();

                // The privileged timer has its own try, so its failure is dropped silently and
                // never reaches ReportError.
                try
                {
                    TsSystemTimers.PrivilegedFormTimer.OneSecondActivity();
                }
                catch { /* no phase 2 functionality */ }
            }
            catch (Exception ex)
            {
                TsQuadaBex.ReportError(ex);
            }
        }

        public void FiveSecFormTimerTick()
        {
            try
            {
                TsSystemTimers.FormTimer.FiveSecondActivity();
            }
            catch (Exception ex)
            {
                TsQuadaBex.ReportError(ex);
            }
        }

        public void SixtySecFormTimerTick()
        {
            try
            {
                TsSystemTimers.FormTimer.SixtySecondActivity();
            }
            catch (Exception ex)
            {
                TsQuadaBex.ReportError(ex);
            }
        }
        
        public void OneSecBackgroundTimerTick()
        {
            try
            {
                // Both timer sets share one try, so if the base timer throws, the privileged timer
                // is skipped for that tick.
                TsSystemTimers.BackgroundTimer.OneSecondActivity();
                TsSystemTimers.PrivilegedBackgroundTimer.OneSecondActivity();
            }
            catch (Exception ex)
            {
                TsQuadaBex.ReportError(ex);
            }
        }

        public void FiveSecBackgroundTimerTick()
        {
            try
            {
                TsSystemTimers.BackgroundTimer.FiveSecondActivity();
                TsSystemTimers.PrivilegedBackgroundTimer.FiveSecondActivity();
            }
            catch (Exception ex)
            {
                TsQuadaBex.ReportError(ex);
            }
        }

        public void SixtySecBackgroundTimerTick()
        {
            try
            {
                TsSystemTimers.BackgroundTimer.SixtySecondActivity();
                TsSystemTimers.PrivilegedBackgroundTimer.SixtySecondActivity();
            }
            catch (Exception ex)
            {
                TsQuadaBex.ReportError(ex);
            }
        }

        public static void ReportError(Exception ex)
        {
            // Only the first exception is kept; later ones are dropped, so the details shown
            // describe the earliest failure.
            if (ErrorEncountered == null)
            {
                ErrorEncountered = new PlatformException(ex);
            }
        }

        /// <summary>
        /// Does nothing unless ReportError has stored an exception. Otherwise the error ends in a
        /// soft reset, because the device restarts at the end of this method.
        /// </summary>
        public static void HandleException()
        {
            if (ErrorEncountered != null)
            {
                PlatformCursor pointer = new PlatformCursor();
                pointer.SetCurrentCursor(false);

                TsForm.CurrentForm.Hide();

                string message = "";

                // The two messages differ only in the final instruction: iPhone users are told to
                // restart the device themselves.
                if (PlatformDeviceDetails.DeviceIsIPhone())
                {
                    message = "Zenvitec has encountered an unexpected error. If the problem persists please contact Zenvitec support. Tel : UK (08000000000) International (+448000000000) or Email : helpdesk@support.example. Please press OK then restart your device";
                }
                else
                {
                    message = "Zenvitec has encountered an unexpected error. If the problem persists please contact Zenvitec support. Tel : UK (08000000000) International (+448000000000) or Email : helpdesk@support.example. Please press OK to restart";
                }

                // The result is the legend of the pressed button, and only "Details" opens the
                // stack trace view.
                string result = TsMessageDialog.Display(null, message, "Details", TsDrawingEnums.enmButtonColor.Blue, "OK", TsDrawingEnums.enmButtonColor.Green, TsDrawingEnums.enmSymbol.None, TsDrawingEnums.enmSymbol.None, TsDrawingEnums.enmSymbol.None, "Message", true
        );

                try
                {
                    if (result == "Details")
                    {
                        // The trace is made readable in the paged view: for example,
                        // "QuadaBexTS.TelveTix.frmTop.Show" becomes "TelveTix frmTop Show" once
                        // the prefix is stripped and the dots become spaces.
                        string trace = PlatformString.Replace(ErrorEncountered.StackTrace(), "QuadaBexTS.", "");
                        trace = PlatformString.Replace(trace, Environment.NewLine, " ");
                        trace = PlatformString.Replace(trace, ".", " ");
                        frmPagedMessage pm = new frmPagedMessage(TsForm.CurrentForm, ErrorEncountered.getMessage() + " " + trace, "Error Details", true);
                        pm.ShowDialog(false);
                    }

                    if (PlatformDeviceDetails.DeviceIsIPhone())
                    {
                        TsMessageDialog.DisplayMessageOnly("Please restart your device", true);
                    }
                }
                catch { }

                TsPleaseWaitForm.Show(null);

                try
                {
                    // A failure to queue the diagnostic email is ignored, so logging and the reset
                    // still happen.
                    TsCommunications.QueueDiagnosticEmail(ErrorEncountered);
                }
                catch
                {
                }

                // The please-wait screen stays up for two seconds before the logs are committed
                // and the device is reset.
                PlatformThread.Sleep(2000);

                TsLogger.CommitLogs();

                PlatformPowerStatus ps = new PlatformPowerStatus();
                ps.SoftReset();
            }
        }
    }
}
