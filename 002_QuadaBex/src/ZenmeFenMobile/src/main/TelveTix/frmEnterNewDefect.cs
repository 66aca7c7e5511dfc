/*
 * Collects a vehicle defect report (category, sub-category, location, type, notes and optional
 * pictures) and queues it for sending. The constructor, setupButtons and addControlsToForm all
 * test one condition: trailer prompting off or trailer "NONE". When it holds, the location is
 * fixed to the cab unit and the category label takes the place of a location chooser. Otherwise
 * the user chooses between cab and trailer. Pictures go through a picture-options form whose
 * PictureSent event advances a counter, and that counter both numbers each picture and gives the
 * count sent with the report.
 */
using static TsPlatform.TsEvent;
using TsPlatform;

namespace TelveTix
{
    public class frmEnterNewDefect : TsPanelForm
    {
        public TsNameValueLabel mbrCategoryNameValueLabel;
        public TsEntryButton mbrSubcategoryEntryButton;
        public TsEntryButton mbrLocationEntryButton;
        public TsEntryButton mbrOpSecCondEntryButton;
        public TsEntryButton mbrNotesEntryButton;
        private TsButton mbrSendPicture;
        private TsButton mbrSendButton;
        private int mbrCategoryNumber;
        private string mbrCab;
        private string mbrTrailer;
        /// <summary>
        /// Static, so it is shared by every instance and holds the type of whichever form was
        /// constructed last; the send handler reads it when looking up the category name.
        /// </summary>
        private static string mbrType = "";
        private string[] mbrLocations;

        private frmPictureOptions pictureForm;
        /// <summary>
        /// Fixed once per form: database key, user key and the first 12 characters of the current
        /// ticks string, so all pictures of one report share this prefix.
        /// </summary>
        private string mbrPictureUID = TsCommunications.DatabaseKey() + TsCommunications.UserKey() + PlatformDateTime.Now().TicksAsString().Substring(0, 12);
        /// <summary>
        /// Starts at 1 and holds the number of the next picture, so the pictures sent so far are
        /// this value minus one; for example, after two sends it is 3 and the report says 2.
        /// </summary>
        private int mbrPictureCount = 1;

        private string mbrSubCategoryHeading = "Category";
        private string mbrLocationValue = "";

        public frmEnterNewDefect(TsForm ParentForm, string Category, int CategoryNumber, string Cab, string Trailer, string Type, string subCategory = null)
            : base(ParentForm, "New Defect", TsPanel.enmBackoutOptions.EnableBackout, true)
        {
            this.mbrCab = Cab;
            // Upper-cased so the "NONE" checks match whatever case the trailer was given in.
            this.mbrTrailer = Trailer.ToUpper();
            this.mbrCategoryNumber = CategoryNumber;
            mbrType = Type;

            // Cab-only mode presets "Cab Unit" as the only location, so the location check on send
            // passes without user input.
            if (!TsCommunications.PromptForTrailer() || this.mbrTrailer == "NONE")
            {
                this.mbrSubCategoryHeading = "Sub Category";
                this.mbrLocationValue = "Cab Unit";
                this.mbrLocations = new string[1] { this.mbrLocationValue };
            }
            else
            {
                this.mbrSubCategoryHeading = "Category";
                this.mbrLocations = new string[2] { "Cab Unit", TsCommunications.TrailerLegend() };
            }

            this.setupButtons(Category, subCategory);
            this.addControlsToForm();
            this.assignClickHandlers();
        }

        /// <summary>
        /// Called after a picture is sent; the picture form gets a fresh reference so the next
        /// picture takes the next number instead of reusing the old one.
        /// </summary>
        protected void OnPictureSent()
        {
            this.mbrPictureCount++;
            this.pictureForm.SetReference(this.CreatePictureReference());
        }

        private void setupButtons(string category, string subCategory)
        {
            this.mbrCategoryNameValueLabel = new TsNameValueLabel("mbrCategoryNameValueLabel", 0, 0, 220, 60, "Category", category, true);
            // Created at 0,0 so that in trailer mode it sits at the top, where no category label
            // is added; its options come from the type and category number.
            this.mbrSubcategoryEntryButton = new TsEntryButton("mbrSubcategoryEntryButton", 0, 0, 220, 60, this.mbrSubCategoryHeading, "", TsPlatform.TsPersistentSetting.enmKeyBoardOption.None, "", TsDefectCategories.ToStringArray(TsDefectCategories.getDefectSubCategoryList(mbrType, this.mbrCategoryNumber)), false, true, true, false);

            if(subCategory != null)
            {
                mbrSubcategoryEntryButton.Value = subCategory;
            }

            this.mbrLocationEntryButton = new TsEntryButton("mbrLocationEntryButton", 0, 65, 220, 60, "Location", this.mbrLocationValue, TsPlatform.TsPersistentSetting.enmKeyBoardOption.None, "", this.mbrLocations, false, false, true, false);
            this.mbrOpSecCondEntryButton = new TsEntryButton("mbrOpSecCondEntryButton", 0, 130, 220, 60, "Type", "", TsPlatform.TsPersistentSetting.enmKeyBoardOption.None, "", TsDefectCategories.ToStringArray(TsDefectCategories.getDefectTypeList(mbrType)), false, true, true, false);
            this.mbrNotesEntryButton = new TsEntryButton("mbrNotesEntryButton", 0, 200, 220, 60, "Notes", "", TsPlatform.TsPersistentSetting.enmKeyBoardOption.AlphaNumeric, "", null, false, false, true, false);
            this.mbrSendPicture = new TsButton("mbrSendPicture", 0, 285, 220, 40, TsDrawingEnums.enmButtonColor.Blue, "Attach Picture", TsDrawingEnums.enmSymbol.None, true);
            this.mbrSendButton = new TsButton("mbrSendButton", 0, 350, 220, 40, TsDrawingEnums.enmButtonColor.Red, "Send Defect Report", TsDrawingEnums.enmSymbol.None, true);

            if (!TsCommunications.PromptForTrailer() || this.mbrTrailer == "NONE")
            {
                // In cab-only mode the location button is never added, so the sub-category button
                // takes its slot below the category label.
                this.mbrSubcategoryEntryButton.Left = this.mbrLocationEntryButton.Left;
                this.mbrSubcategoryEntryButton.Top = this.mbrLocationEntryButton.Top;
            }
        }

        private void addControlsToForm()
        {
            if (!TsCommunications.PromptForTrailer() || this.mbrTrailer == "NONE")
            {
                this.Panel.AddObject(this.mbrCategoryNameValueLabel);
            }
            else
            {
                // The category's default location is trimmed and applied only when it is not
                // blank; a single-location entry, when present, then replaces the choices offered.
                var location = TsDefectCategories.getCategory(mbrType).defaultLocationEntry().Trim();
                if (!string.IsNullOrWhiteSpace(location))
                {
                    mbrLocationEntryButton.Value = location;
                }

                if (TsDefectCategories.getCategory(mbrType).singleLocationEntry() != null)
                {
                    mbrLocationEntryButton.setOptions(TsDefectCategories.getCategory(mbrType).singleLocationEntry());
                }

                this.Panel.AddObject(this.mbrLocationEntryButton);
            }
            this.Panel.AddObject(this.mbrSubcategoryEntryButton);
            this.Panel.AddObject(this.mbrOpSecCondEntryButton);
            this.Panel.AddObject(this.mbrNotesEntryButton);
            this.Panel.AddObject(this.mbrSendPicture);
            this.Panel.AddObject(this.mbrSendButton);
        }

        private void assignClickHandlers()
        {
            this.mbrSendPicture.Click.AddEventHandler(new mbrSendPicture_Click(), this);
            this.mbrSendButton.Click.AddEventHandler(new mbrSendButton_Click(), this);
        }

        private class mbrSendButton_Click : EventHandler
        {
            public override void EventFired(ref object Param1, ref object Param2, ref object Param3)
            {
                frmEnterNewDefect ParentForm = (frmEnterNewDefect)this.ParentObject;
                
                // Sub-category, type and location must all be non-empty before anything is queued;
                // notes may be blank.
                if (string.IsNullOrEmpty(ParentForm.mbrSubcategoryEntryButton.Value) || string.IsNullOrEmpty(ParentForm.mbrOpSecCondEntryButton.Value) || string.IsNullOrEmpty(ParentForm.mbrLocationEntryButton.Value))
                {
                    TsMessageDialog.DisplayInfo(ParentForm, "Please enter the defect category, type and location", true);
                    return;
                }

                // With the photo requirement on, a report is refused while count minus one is
                // zero, that is before any picture has been sent.
                if (TsStateSettings.DefectPhotoRequired && ParentForm.mbrPictureCount - 1 <= 0)
                {
                    TsMessageDialog.DisplayInfo(ParentForm, "A photo of the defect is required. Please take or attach a photo before trying again.", true);
                    return;
                }

                string Cab = "";
                string Trailer = "";
                // The location decides which identifier goes with the report: cab unit sends the
                // cab with an empty trailer, a trailer choice sends the trailer with an empty cab,
                // and any other value sends both empty.
                if (ParentForm.mbrLocationEntryButton.Value == "Cab Unit")
                    Cab = ParentForm.mbrCab;
                else if (ParentForm.mbrLocationEntryButton.Value == "Trailer" || ParentForm.mbrLocationEntryButton.Value == TsCommunications.TrailerLegend())
                    Trailer = ParentForm.mbrTrailer;
                // The category name is looked up by the stored number in the current type's list;
                // the UID and count passed here are the same values that built each picture's
                // reference.
                TsCommunications.QueueVehicleDefect(Cab, Trailer, TsDefectCategories.getDefectCategoryList(mbrType)[ParentForm.mbrCategoryNumber], ParentForm.mbrSubcategoryEntryButton.Value, ParentForm.mbrOpSecCondEntryButton.Value, ParentForm.mbrNotesEntryButton.Value, ParentForm.mbrPictureUID, ParentForm.mbrPictureCount - 1, TsPersistentSettings.LogonOdometer.Value);
                ParentForm.Hide();
                TsMessageDialog.DisplayOk(null, "Defect Report has been sent", "Message", true);
                ParentForm.mbrDialogResult = TsForm.enmDialogResults.Defect;
            }
        }

        private class mbrSendPicture_Click : EventHandler
        {
            public override void EventFired(ref object Param1, ref object Param2, ref object Param3)
            {
                frmEnterNewDefect ParentForm = this.ParentObject as frmEnterNewDefect;
                // Each tap builds a new picture form and subscribes OnPictureSent to it; the
                // reference reflects the current count, so numbering carries on across taps.
                ParentForm.pictureForm = new frmPictureOptions(ParentForm, "");
                ParentForm.pictureForm.PictureSent += new frmPictureOptions.PictureSentEventHandler(ParentForm.OnPictureSent);
                ParentForm.pictureForm.SetReference(ParentForm.CreatePictureReference());
                ParentForm.pictureForm.Show(false);
            }
        }

        private string CreatePictureReference()
        {
            // The new-platform format joins UID and count with a dash, giving UID-1 for the first
            // picture; the other concatenates database key, user key, UID and count with no
            // separator.
            if (TsQuery.shouldUseNewPlatform(TsQuery.enmCoreModule.TimesheetsAndChecks))
            {
                return string.Format("{0}-{1}", this.mbrPictureUID, this.mbrPictureCount);
            }
            return TsCommunications.DatabaseKey() + TsCommunications.UserKey().ToString() + this.mbrPictureUID + this.mbrPictureCount.ToString();
        }
    }
}
