/*
 * Shows a helper form with a "Don't show again" checkbox and an OK button, and stores the
 * dismissal as the mere existence of a per-user marker file in a "Dismissed Dialogs" directory.
 * Show and ShowDialog check that file on every call and skip displaying the form when it exists.
 * The OK handler makes the file's presence match the checkbox, closes the form quietly, which also
 * backs out of the application, and on Android starts a background thread that polls the scanner's
 * paused flag.
 */
using System;

using TsPlatform;
using TelveTix;
using EventHandler = TsPlatform.TsEvent.EventHandler;

namespace TelveTix
{
    public class TsHelperScreen : TsForm
    {
        #region Objects
        TsCheckBox mbrDismissCheckBox = new TsCheckBox("mbrCheckBox", "Don't show again", false);
        TsButton mbrOkButton = new TsButton("mbrOkButton", "OK", true, TsDrawingEnums.enmButtonColor.Green, TsDrawingEnums.enmSymbol.None);
        #endregion Objects

        public bool isDialog = false;
        public bool isHelper = false;
        public TsHelperScreen(TsForm ParentForm, string formName) : base(ParentForm, "Scanner Helper")
        {
            // The marker file name comes from the runtime type, so each subclass gets its own
            // file; for frmViewScansHelper and user "bob" this gives "Dialog_ViewScansHelper_bob".
            // Replace changes every "frm" in the name, not just a leading one.
            string filename = this.GetType().Name.Replace("frm", "Dialog_");
            filename = filename + "_" + TsPersistentSettings.Username.Value;

            mbrDismissedDialogsSettingsDirectory = new PlatformDirectory("Dismissed Dialogs", TsDirectory.DirectoryFlag.NONE, false);
            mbrPermenantlyDismissedSettingsFile = new PlatformFile(mbrDismissedDialogsSettingsDirectory.Directory() + filename, false);

            this.AddObjects(new TsObject[] { mbrDismissCheckBox, mbrOkButton });
            mbrOkButton.Click.AddEventHandler(new OkButton_Click(), this);
        }

        public void ShowHelper()
        {
            isHelper = true;
            ShowDialog(true);
        }

        public override int ShowDialog(bool closeQuietly = false)
        {        
            // isDialog is set even when the form is already dismissed and nothing is shown.
            isDialog = true;

            // If dismissed permenantly show the scan area
            if (PermenanetlyDismissed)
            {
                return 2;
            }
            else
            {
                return base.ShowDialog(closeQuietly);
            }


        }

        public override void Show(bool quietly = false)
        {
            // If dismissed permenantly don't show the form
            if (!PermenanetlyDismissed)
            {
                base.Show();
            }
        }

        public override void CloseQuietly()
        {
            base.CloseQuietly();
            // The OK handler depends on this override, so closing from OK also calls
            // BackoutApplication.
            PlatformApplication.BackoutApplication();
        }

        /// <summary>
        /// This is not cached: the file is checked again on every Show or ShowDialog, so deleting
        /// the file brings the helper back.
        /// </summary>
        private bool PermenanetlyDismissed
        {
            get
            {
                return mbrPermenantlyDismissedSettingsFile.Exists();
            }
        }

        private TsPlatform.PlatformDirectory mbrDismissedDialogsSettingsDirectory;
        private TsPlatform.PlatformFile mbrPermenantlyDismissedSettingsFile;


        #region eventHandlers
        private class OkButton_Click : EventHandler
        {
            public override void EventFired(ref Object Param1, ref Object Param2, ref Object Param3)
            {

                TsHelperScreen thisObject = (TsHelperScreen)ParentObject;

                // Disk is touched only when the file's state differs from the checkbox; if they
                // already agree, neither branch runs.
                if (thisObject.mbrDismissCheckBox.Checked && !thisObject.mbrPermenantlyDismissedSettingsFile.Exists())
                {
                    // If the Dismissed Dialogs directory is missing, then create it
                    if (!thisObject.mbrDismissedDialogsSettingsDirectory.Exists())
                    {
                        // The directory must exist before the marker file can be created inside
                        // it.
                        thisObject.mbrDismissedDialogsSettingsDirectory.Create();
                    }
                    // The file is created empty and closed at once; only its existence is ever
                    // read.
                    thisObject.mbrPermenantlyDismissedSettingsFile.CreateTextFileAndOpenForWrite();
                    thisObject.mbrPermenantlyDismissedSettingsFile.Close();
                }
                else if (!thisObject.mbrDismissCheckBox.Checked && thisObject.mbrPermenantlyDismissedSettingsFile.Exists())
                {
                    thisObject.mbrPermenantlyDismissedSettingsFile.Delete();
                }

                // Set the dialog result, close quietly and re-open the scanning screen
                thisObject.mbrDialogResult = 3;
                thisObject.CloseQuietly();

                if (TsPlatform.PlatformDeviceDetails.DeviceIsAndroid())
                {

                    // The polling runs on its own thread so this handler returns without blocking
                    // on the sleeps.
                    new System.Threading.Thread(new System.Threading.ThreadStart(delegate ()
                    {
                        System.Threading.Thread.Sleep(10); // Wait a tick, then if the scanner is still paused after about a second open the scanning screen

                        int tryCount = 0;
                        while (PlatformApplication.ZenvitecScannerIsPaused)
                        {
                            // Post-increment means the test first passes on the eleventh check,
                            // after ten 100 ms sleeps; if the scanner unpauses sooner, the loop
                            // ends without opening the scanning screen.
                            if (tryCount++ > 9)
                            {
                                frmScanner.OpenScanningScreen.openPlatformScanningScreen();
                                break;
                            }

                            System.Threading.Thread.Sleep(100);
                        }
                    })).Start();
                }
            }
        }
        #endregion evenHandlers
    }
}
