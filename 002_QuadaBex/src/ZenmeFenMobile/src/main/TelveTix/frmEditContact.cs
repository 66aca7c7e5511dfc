/*
 * Edits a device contact by replacing it. The form is pre-filled from the caller's values, and
 * those values are also kept as a snapshot of the original. Save looks the stored contact up by
 * its original name, deletes it, applies the edited fields and saves it again. On Android and for
 * two particular company settings, the edited contact is also removed from and re-added to a
 * backup of user-entered contacts. A please-wait form covers the save and is closed before this
 * form closes.
 */
using TsPlatform;
using static TsPlatform.TsEvent;

namespace TelveTix
{
    public class frmEditContact : TsPanelForm
    {
        public TsEntryButton mbrName = new TsEntryButton("mbrName", 0, 0, 220, 60, "Name", "", TsPersistentSetting.enmKeyBoardOption.AlphaNumeric, "", null, false, false, true, false);
        public TsEntryButton mbrLandlineNumber = new TsEntryButton("mbrLandlineNumber", 0, 65, 220, 60, "Landline Number", "", TsPersistentSetting.enmKeyBoardOption.Numeric, "", null, false, false, true, false);
        public TsEntryButton mbrMobileNumber = new TsEntryButton("mbrMobileNumber", 0, 130, 220, 60, "Mobile Number", "", TsPersistentSetting.enmKeyBoardOption.Numeric, "", null, false, false, true, false);
        public TsEntryButton mbrEmailAddress = new TsEntryButton("mbrEmailAddress", 0, 200, 220, 60, "Email Address", "", TsPersistentSetting.enmKeyBoardOption.Email, "", null, false, false, true, false);
        private TsButton mbrOkButton = new TsButton("mbrOkButton", 0, 285, 220, 40, TsDrawingEnums.enmButtonColor.Green, "Save", TsDrawingEnums.enmSymbol.None, true);
        /// <summary>
        /// Snapshot of the values passed in; only its name is used afterwards, as the key for
        /// finding the stored contact.
        /// </summary>
        private PlatformContact mbrOriginalContact = new PlatformContact();

        public frmEditContact(TsForm ParentForm, string Name, string Landline, string Mobile, string Email, string ContactType)
         : base(ParentForm, "Edit Contact", TsPanel.enmBackoutOptions.EnableBackout, true)
        {
            this.mbrName.Value = Name;
            this.mbrOriginalContact.SetName(Name);
            this.mbrLandlineNumber.Value = Landline;
            this.mbrOriginalContact.SetLandline(Landline);
            this.mbrMobileNumber.Value = Mobile;
            this.mbrOriginalContact.SetMobile(Mobile);
            this.mbrEmailAddress.Value = Email;
            this.mbrOriginalContact.SetEmail(Email);
            // The contact type is stored on the snapshot only; no entry field shows or edits it.
            this.mbrOriginalContact.setGroup(ContactType);

            this.Panel.AddObject(mbrName);
            this.Panel.AddObject(mbrLandlineNumber);
            this.Panel.AddObject(mbrMobileNumber);
            this.Panel.AddObject(mbrEmailAddress);
            this.Panel.AddObject(mbrOkButton);
            this.mbrOkButton.Click.AddEventHandler(new mbrOkButton_Click(), this);
        }

        private class mbrOkButton_Click : EventHandler
        {
            public override void EventFired(ref object Param1, ref object Param2, ref object Param3)
            {
                frmEditContact frmEdit = (frmEditContact)this.ParentObject;
                TsPleaseWaitForm.Show(frmEdit, "");
                PlatformContactList platformContactList = new PlatformContactList();
                // Takes the first match for the original name, so the code needs at least one
                // match; when several contacts share that name, the first one returned is the one
                // replaced.
                PlatformContact platformContact = new PlatformContactList().SearchContacts(frmEdit.mbrOriginalContact.getName())[0];
                // The contact is deleted before its fields change and is then saved again; blank
                // edited fields are skipped below, so they keep the stored values rather than
                // clearing them.
                platformContactList.DeleteContact(platformContact);
                platformContact.SetName(frmEdit.mbrName.Value);
                if (!string.IsNullOrEmpty(frmEdit.mbrLandlineNumber.Value))
                    platformContact.SetLandline(frmEdit.mbrLandlineNumber.Value);
                if (!string.IsNullOrEmpty(frmEdit.mbrMobileNumber.Value))
                    platformContact.SetMobile(frmEdit.mbrMobileNumber.Value);
                if (!string.IsNullOrEmpty(frmEdit.mbrEmailAddress.Value))
                    platformContact.SetEmail(frmEdit.mbrEmailAddress.Value);
                platformContactList.SaveContact(platformContact);
                // The company comparison is case-insensitive through ToLower.
                if (PlatformDeviceDetails.DeviceIsAndroid() && 
                    (TsPersistentSettings.Company.Value.ToLower() == "zensazo" || TsPersistentSettings.Company.Value.ToLower() == "mobiledemo"))
                {
                    try
                    {
                        TsContacts.deleteUserEnteredContactFromBackup(platformContact);
                        TsContacts.backupUserEnteredContact(platformContact);

                    }
                    catch (System.Exception exceptionDetails)
                    {
                        // A backup failure is queued as a diagnostic email and does not stop the
                        // save or the closing of the form.
                        TsCommunications.QueueDiagnosticEmail(new PlatformException(exceptionDetails, ""));
                    }
                }
                // Pauses 300 ms with the please-wait form still showing, then closes it quietly
                // before closing the editor.
                PlatformThread.Sleep(300);
                TsPleaseWaitForm.CloseQuietly();
                frmEdit.Close();
            }
        }
    }
}
