/*
 * Gathers up to three numeric expense amounts, labelled from the job data's expense types, and
 * lets the user photograph receipts. Each photo is queued for upload under a generated name. Those
 * names are kept so getReceiptPhotoList can return them as one string. ShowDialog loads the
 * caller's amounts into the fields, shows the form modally and writes the fields back to the
 * caller.
 */
using System;
using System.Collections.Generic;
using System.Text;
using TsPlatform;

namespace TelveTix
{
    public class frmExpensesEntry : TsPanelForm
    {
        private TsEntryButton mbrExpenses1 = new TsEntryButton("mbrExpenses1", 0, 0, 220, 60, "", "", TsPlatform.TsPersistentSetting.enmKeyBoardOption.Numeric, "", null, false, false, true, false);
        private TsEntryButton mbrExpenses2 = new TsEntryButton("mbrExpenses2", 0, 65, 220, 60, "", "", TsPlatform.TsPersistentSetting.enmKeyBoardOption.Numeric, "", null, false, false, true, false);
        private TsEntryButton mbrExpenses3 = new TsEntryButton("mbrExpenses3", 0, 130, 220, 60, "", "", TsPlatform.TsPersistentSetting.enmKeyBoardOption.Numeric, "", null, false, false, true, false);
        private TsButton mbrPhotoReceiptButton = new TsButton("mbrPhotoReceiptButton", "Take Receipt Photo", true, TsDrawingEnums.enmButtonColor.Red, TsDrawingEnums.enmSymbol.Camera);

        /// <summary>
        /// Created on the first photo taken, so it stays null when no receipt is photographed.
        /// </summary>
        private List<String> mbrPhotoReceiptList;

        public frmExpensesEntry(TsForm ParentForm)
            : base(ParentForm, "Expenses", TsPanel.enmBackoutOptions.EnableBackout, true)
        {
            string str1 = "";
            string str2 = "";
            string legend3 = "";
            TsJobData.GetExpensesTypes(ref str1, ref str2, ref legend3);
            // A field is added to the panel only when its label is non-empty; a field left off
            // still receives and returns the value passed to ShowDialog.
            if (!string.IsNullOrEmpty(str1))
            {
                this.mbrExpenses1.Name = str1;
                this.Panel.AddObject(this.mbrExpenses1);
            }
            if (!string.IsNullOrEmpty(str2))
            {
                this.mbrExpenses2.Name = str2;
                this.Panel.AddObject(this.mbrExpenses2);
            }
            if (!string.IsNullOrEmpty(legend3))
            {
                this.mbrExpenses3.Name = legend3;
                this.Panel.AddObject(this.mbrExpenses3);
            }
            this.Panel.AddObject(this.mbrPhotoReceiptButton);
            mbrPhotoReceiptButton.Click.AddEventHandler(new Action(mbrPhotoReceiptButtonClicked));
        }

        public void ShowDialog(ref string Expenses1Value, ref string Expenses2Value, ref string Expenses3Value)
        {
            this.mbrExpenses1.Value = Expenses1Value;
            this.mbrExpenses2.Value = Expenses2Value;
            this.mbrExpenses3.Value = Expenses3Value;

            base.ShowDialog(false);
            
            
            // Copied back whatever result the dialog ended with, so backing out still returns any
            // edits.
            Expenses1Value = this.mbrExpenses1.Value;
            Expenses2Value = this.mbrExpenses2.Value;
            Expenses3Value = this.mbrExpenses3.Value;
        }

        public void mbrPhotoReceiptButtonClicked()
        {
            // Camera permission is checked first, then whether large files may be sent; if either
            // check fails, the method returns without taking a photo.
            if (!new TsPermissionsCheck().checkPermission(Plugin.Permissions.Abstractions.Permission.Camera, this, "Camera Access is required to take a Photo of the Receipt"))
                return;

            if (!TsCommunications.CanSendLargeFiles())
            {
                TsMessageDialog.DisplayOk(this, "Photos cannot be taken when roaming.", "Message", true);
                return;
            }

            PlatformCamera platformCamera = new PlatformCamera();
            string fullPathToImageFile = platformCamera.TakePicture("\\My Documents\\Zenvitec Pictures", "");
            // An empty path from the camera means no picture, so nothing is recorded or queued.
            if (!string.IsNullOrEmpty(fullPathToImageFile))
            {
                string timeStringStampForReceiptImage = PlatformDateTime.Now().TicksAsString();
                // The upload name is database key, "_ExpenseReceipt_", user key, "_", current
                // ticks and ".jpg"; the ticks keep names from the same user apart.
                string urlForReceiptImage = TsCommunications.DatabaseKey() +
                                            "_ExpenseReceipt_" +
                                            TsCommunications.UserKey() +
                                            "_" +
                                            timeStringStampForReceiptImage +
                                            ".jpg";
                if (mbrPhotoReceiptList == null) mbrPhotoReceiptList = new List<String>();
                addToPhotoReceiptList(urlForReceiptImage);
                TsLogger.LogGeneralLog("Picture taken Log off Expenses" + new PlatformFile(fullPathToImageFile, false).GetFileName());
                // Queued under "Logoff_Expenses", with the larger of the photo height and width
                // settings passed as the size argument.
                TsCommunications.QueueImage(fullPathToImageFile, urlForReceiptImage, "Logoff_Expenses", false, Math.Max(TsCommunications.PhotoHeight, TsCommunications.PhotoWidth), TsQuery.shouldUseNewPlatform(TsQuery.enmCoreModule.TimesheetsAndChecks), null, null);
            }
        }

        private bool addToPhotoReceiptList(string url)
        {
            // An empty name is refused with false and is not added.
            if (string.IsNullOrEmpty(url))
            {
                return false;
            }

            mbrPhotoReceiptList.Add(url);

            return true;
        }

        public string getReceiptPhotoList()
        {
            StringBuilder photoListString = new StringBuilder();
            String photoListSeperator = "|";
            // Each name is followed by "|", including the last: two photos give "a.jpg|b.jpg|",
            // and no photos give an empty string.
            if(mbrPhotoReceiptList != null)
                foreach (string photoReceipt in mbrPhotoReceiptList)
                {
                    photoListString.Append(photoReceipt + photoListSeperator);
                }
            return photoListString.ToString();
        }
    }
}
