/*
 * Asks for the cab and, when configured, the trailer before a post-job completion check. Once OK
 * sets the dialog result, the values are read back through getRegistration and getTrailer. The OK
 * button is only visible while both values are non-empty. When trailers are not prompted for, the
 * trailer is preset to NONE and kept off the panel, so only the cab matters. If defect reloading
 * was requested and the cab differs from the stored cab, OK first refreshes defects and vehicle
 * data for the new cab.
 */
using System;
using TsPlatform;
using static TelveTix.TsCommunications;
using static TelveTix.TsDrawingEnums;

namespace TelveTix
{
    public class frmCompletionCheckStart : TsPanelForm
    {
        public TsEntryButton mbrCabEntryButton = new TsEntryButton("mbrCabEntryButton", 0, 0, 220, 60, TsPersistentSettings.Cab, false ,true );
        public TsEntryButton mbrTrailerEntryButton = new TsEntryButton("mbrTrailerEntryButton", 0, 65, 220, 60, TsPersistentSettings.Trailer, false, true);
        TsButton mbrOkButton = new TsButton("mbrOkButton", 125, 270, 105, 40, enmButtonColor.Green, "OK", enmSymbol.None, true);

        public bool mbrReloadDefects;
        /// <summary>
        /// The cab setting as it was when the form opened; it is compared with the entry on OK to
        /// decide whether defects must be reloaded.
        /// </summary>
        string mbrPreviousCab;

        public frmCompletionCheckStart(TsForm ParentForm, string cabValue = null, string trailerValue = "", bool reloadDefects = false) : base(ParentForm, "Vehicle Details", TsPanel.enmBackoutOptions.DisableBackout, true)
        {
            if (!string.IsNullOrEmpty(TsCommunications.PostJobCompletionChecksTitle().Trim()))
            {
                SetTopLabelLegend(TsCommunications.PostJobCompletionChecksTitle());
            }

            mbrPreviousCab = TsPersistentSettings.Cab.Value;
            mbrReloadDefects = reloadDefects;

            // Makes sure the trailer options file exists, creating it with the single line NONE
            // when it is missing.
            PlatformFile TempFile = new PlatformFile(TsPersistentSettings.Trailer.OptionsFileName(), false);
            if (!TempFile.Exists())
            {
                TempFile.CreateTextFileAndOpenForWrite();
                TempFile.WriteLine("NONE");
                TempFile.Close();
            }

            Panel.AddObject(mbrCabEntryButton);
            if (!TsCommunications.PromptForTrailer())
            {
                mbrTrailerEntryButton.Value = "NONE";
            }
            else
            {
                // A null trailer value becomes empty, so the OK button stays hidden until a
                // trailer is entered.
                mbrTrailerEntryButton.Value = trailerValue ?? "";
                Panel.AddObject(mbrTrailerEntryButton);
            }

            mbrCabEntryButton.Value = cabValue ?? "";

            if (TsCommunications.isUsingVehicleBasedResourceAssignment())
            {
                // Each space-separated word of the logon full name except "driver", in any letter
                // case, is appended to the cab value with a leading space. For example, an empty
                // cab and the name "Driver X Y" give " X Y".
                string[] data = TsPersistentSettings.LogonFullName.Value.Split(' ');
                foreach(string name in data)
                {
                    if (name.ToLower() != "driver")
                    {
                        mbrCabEntryButton.Value += " " + name;
                    }
                }
            }

            mbrOkButton.Visible = !TsCommunications.PromptForTrailer() && !string.IsNullOrEmpty(mbrCabEntryButton.Value);
            CheckOkButton();
            AddObject(mbrOkButton);

            mbrOkButton.Click.AddEventHandler(new mbrOkButton_Click(),this);
            mbrCabEntryButton.ValueChanged.AddEventHandler(new mbrCabEntryButton_ValueChanged(), this);
            mbrTrailerEntryButton.ValueChanged.AddEventHandler(new mbrTrailerEntryButton_ValueChanged(), this);
        }

        /// <summary>
        /// Called from the constructor and from both value-changed handlers, so visibility follows
        /// every edit.
        /// </summary>
        void CheckOkButton()
        {
            mbrOkButton.Visible = !String.IsNullOrEmpty(mbrCabEntryButton.Value) &&
                                  !String.IsNullOrEmpty(mbrTrailerEntryButton.Value);
        }

        public string getRegistration()
        {
            return mbrCabEntryButton.Value;
        }

        public string getTrailer()
        {
            return mbrTrailerEntryButton.Value;
        }

        class mbrOkButton_Click : TsPlatform.TsEvent.EventHandler
        {
            public override void EventFired(ref object Param1, ref object Param2, ref object Param3)
            {
                frmCompletionCheckStart lclForm = ((frmCompletionCheckStart)ParentObject);

                // The cab is only required while its entry is visible. The trailer is always
                // required, and the message suggests NONE when no trailer is attached.
                if (lclForm.mbrCabEntryButton.Visible && string.IsNullOrEmpty(lclForm.mbrCabEntryButton.Value))
                {
                    TsMessageDialog.DisplayInfo(lclForm, "Please enter the cab identification.", true);
                    return;
                }
                if (string.IsNullOrEmpty(lclForm.mbrTrailerEntryButton.Value))
                {
                    TsMessageDialog.DisplayInfo(lclForm, "Please enter the trailer identification. If no trailer is attached, please enter the word NONE", true);
                    return;
                }

                // The reload runs only when it was requested, the cab entry is visible and the cab
                // has changed. The form is hidden and a wait form is shown while the company's
                // defects and vehicle are fetched for the new cab.
                if (lclForm.mbrReloadDefects && lclForm.mbrCabEntryButton.Visible && lclForm.mbrCabEntryButton.Value != lclForm.mbrPreviousCab)
                {
                    lclForm.Hide();
                    TsPleaseWaitForm.Show(null, "");
                    TsCommunications.updateDefectsAndVehicle(TsPersistentSettings.Company.Value, lclForm.mbrCabEntryButton.Value);
                    TsPleaseWaitForm.CloseQuietly();
                }

                lclForm.mbrDialogResult = TsForm.enmDialogResults.OK;
            }
        }

        class mbrCabEntryButton_ValueChanged : TsPlatform.TsEvent.EventHandler
        {
            public override void EventFired(ref object Param1)
            {
                var form = ((frmCompletionCheckStart)ParentObject);

                form.CheckOkButton();
            }
        }

        class mbrTrailerEntryButton_ValueChanged : TsPlatform.TsEvent.EventHandler
        {
            public override void EventFired(ref object Param1)
            {
                var form = ((frmCompletionCheckStart)ParentObject);

                form.CheckOkButton();
            }
        }
    }
}
