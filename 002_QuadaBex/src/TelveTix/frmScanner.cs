/*
 * Holding form shown while the external scanner app runs, with helpers to relaunch the scanner and
 * to view scans. ShowPlatformScanningScreen starts a background watcher, then launches the scanner
 * with the form's directory, filename and scan parameters. The watcher waits for the scanner to
 * appear, then for it to close or pause, and then closes this form. The static OpenScanningScreen
 * holds the most recently constructed instance. scannedDocumentsCount reports how many .jpg files
 * are in the scanning directory.
 */
using System;
using System.Threading;
using TsPlatform;
using EventHandler = TsPlatform.TsEvent.EventHandler;
using static TsPlatform.TsSystemTimers;

namespace TelveTix
{
    public class frmScanner : TsForm
    {
        public static frmScanner OpenScanningScreen { get; set; } = null;

        /// <summary>
        /// Counts .jpg files on every read. Any exception during the count makes it return 0.
        /// </summary>
        public int scannedDocumentsCount
        {
            get
            {
                int imageScanned = 0;
                try
                {
                    PlatformDirectory dir = new PlatformDirectory(mbrScanningDirectory);
                    imageScanned = dir.GetFilesWithExtension("*.jpg").Length;
                }
                catch 
                {

                }
                return imageScanned;
            }
        }

        private TsLabel mbrCenterLabel = new TsLabel("mbrCenterLabel", "Loading Scanner", 10, 100, 220, 80, false, 10, 12,
            TsLabel.enmGravity.Default, false, true);

        private TsLabel mbrBottomLabel = new TsLabel("mbrBottomLabel", "Please Wait", 10, 270, 220, 40, true, 10, 12,
            TsLabel.enmGravity.Default, false, true);

        private string mbrScanningDirectory;

        private string mbrFilename;

        public frmScanner(TsForm ParentForm, string scanningDirectory, string filename) : base(ParentForm, "Scanner")
        {
            OpenScanningScreen = this;
            mbrFilename = filename;
            mbrScanningDirectory = scanningDirectory;
            AddObject(mbrCenterLabel);
            AddObject(mbrBottomLabel);
        }

        public void ShowPlatformScanningScreen()
        {
            // Load handlers are cleared before the launch, so handlers registered for this form's
            // load no longer run.
            OnFormLoaded.ClearEventHandlers();

            // The watcher is started before the launch so it is already polling when the scanner
            // appears.
            Thread thread = new Thread(() => waitForScannerToClose());
            thread.Start();

            openPlatformScanningScreen();
        }

        public void openPlatformScanningScreen()
        {
            PlatformApplication LaunchScanner = new PlatformApplication();
            LaunchScanner.LaunchZenvitecScanner(mbrScanningDirectory, mbrFilename, TsCommunications.ScanParameters());
        }

        private bool waitForScannerToClose()
        {
            var scannerTimeoutCounter = 0;

            // Waits up to 21 half-second intervals for the scanner to appear. If the scanner
            // appears, the counter equals the number of waits done, at most 21. The counter
            // reaches 22 only when all 21 waits ran out, so the check below fires only after about
            // 10.5 seconds.
            while (!PlatformApplication.ZenvitecScannerShowing && scannerTimeoutCounter++ < 21)
            {
                PlatformThread.Sleep(500);
            }

            // After a timeout the user is warned, the event is logged and a diagnostic is queued,
            // but the watcher still goes on to the next wait.
            if (scannerTimeoutCounter > 21)
            {
                TsLogger.LogGeneralLog("waitForScannerToClose() exceeded 10 seconds");
                PlatformToast mytoast = new PlatformToast();
                mytoast.showToastMessageShort("Scanner is taking too long to load please retry");
                TsCommunications.QueueDiagnosticEmail(new Exception("Scanner has was stuck in the while loop of waitForScannerToClose() for over 10 seconds."));
            }

            // Second phase: waits while the scanner is showing and not paused. Either state ending
            // leads to this form closing.
            while (PlatformApplication.ZenvitecScannerShowing && !PlatformApplication.ZenvitecScannerIsPaused)
            {
                PlatformThread.Sleep(500);
            }

            
            // Before closing, a frmOnSite parent has its POD button colour updated.
            if (ParentForm is frmOnSite)
                (ParentForm as frmOnSite).ChangePODButtonColour();
            Close();
            // The pause flag is reset after closing so the next session starts unpaused.
            PlatformApplication.ZenvitecScannerIsPaused = false;
            return true;
        }

        public void viewScannedDocuments()
        {
            // Passing a directory puts frmPictures in scanner mode, titled Scans. It runs modally,
            // and the scanner is relaunched when it returns.
            frmPictures viewScannedDocumentsScreen = new frmPictures(this, "", mbrScanningDirectory, formTitle: "Scans");
            viewScannedDocumentsScreen.ShowDialog();
            openPlatformScanningScreen();
        }

        public void viewScansHelper()
        {
            // On iPhone this does nothing. On Windows Phone no helper is shown and the scanner is
            // not relaunched. On other devices the scanner is relaunched unless the helper dialog
            // is cancelled.
            if (PlatformDeviceDetails.DeviceIsIPhone()) return;

            if (!PlatformDeviceDetails.DeviceIsWindowsPhone() &&
                new frmViewScansHelper(this).ShowDialog() != ButtonsPressed.Cancel) openPlatformScanningScreen();
        }

        private class mbrBackButton_Click : EventHandler
        {
            /// <summary>
            /// Clears the static reference to the open scanning screen when fired.
            /// </summary>
            public override void EventFired()
            {
                OpenScanningScreen = null;
            }
        }
    }
}
