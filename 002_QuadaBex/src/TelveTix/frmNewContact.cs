/*
 * Form for entering a new contact, with name, landline, mobile and email fields and a Save button.
 * Saving requires a name plus at least one other field. It then builds a PlatformContact, places
 * it in the user-entered contacts group and adds it through PlatformContactList. On Android, it
 * also backs the contact up through TsContacts before closing.
 */
using System;
using TsPlatform;
using static TelveTix.TsContacts;
using static TsPlatform.PlatformContactList;

namespace TelveTix
{
    public class frmNewContact : TsPanelForm
    {
        readonly TsEntryButton mbrName = new TsEntryButton("mbrName", 0, 0, 220, 60, "Name", "", TsPersistentSetting.enmKeyBoardOption.AlphaNumeric, "");
        readonly TsEntryButton mbrLandlineNumber = new TsEntryButton("mbrLandlineNumber", 0, 65, 220, 60, "Landline Number", "", TsPersistentSetting.enmKeyBoardOption.NumericNoDecimal, "");
        readonly TsEntryButton mbrMobileNumber = new TsEntryButton("mbrMobileNumber", 0, 130, 220, 60, "Mobile Number", "", TsPersistentSetting.enmKeyBoardOption.NumericNoDecimal, "");
        readonly TsEntryButton mbrEmailAddress = new TsEntryButton("mbrEmailAddress", 0, 200, 220, 60, "Email Address", "", TsPersistentSetting.enmKeyBoardOption.Email, "");

        readonly TsButton mbrOkButton = new TsButton("mbrOkButton", 0, 285, 220, 40, TsDrawingEnums.enmButtonColor.Green, "Save");

        /// <summary>Initializes a new instance of the <see cref="frmNewContact"/> class.</summary>
        /// <param name="ParentForm">The parent form.</param>
        public frmNewContact(TsForm ParentForm) : base(ParentForm, "New Contact")
        {
            Panel.AddObject(mbrName);
            Panel.AddObject(mbrLandlineNumber);
            Panel.AddObject(mbrMobileNumber);
            Panel.AddObject(mbrEmailAddress);
            Panel.AddObject(mbrOkButton);

            mbrOkButton.Click.AddEventHandler(new mbrOkButton_Click(), this);
        }

        /// <summary>
        /// Returns false when the name is empty; otherwise, returns true if any of the three other
        /// fields holds text, and whitespace counts as text.
        /// </summary>
        Boolean CheckSaveButton()
        {
            if (String.IsNullOrEmpty(mbrName.Value))
                return false;

            return ((!String.IsNullOrEmpty(mbrLandlineNumber.Value)) ||
                (!String.IsNullOrEmpty(mbrMobileNumber.Value)) ||
                (!String.IsNullOrEmpty(mbrEmailAddress.Value))) ;
        }

        private class mbrOkButton_Click : TsPlatform.TsEvent.EventHandler
        {
            public override void EventFired(ref Object Param1, ref Object Param2, ref Object Param3)
            {
                frmNewContact lForm = (frmNewContact)ParentObject;

                // Validation runs on Save instead of through enabling the button, so an incomplete
                // form gets a message and stays open.
                if (!lForm.CheckSaveButton())
                {
                    TsMessageDialog.DisplayOk(lForm, "A contact requires a name and at least one other field to be entered", "Message", true);
                    return;
                }

                TsPleaseWaitForm.Show(lForm, "");

                PlatformContactList lContactList = new PlatformContactList();
                
                PlatformContact lContact = new PlatformContact();
                // Only the first two space-separated words are kept. For example, "Ann Marie
                // Jones" is saved as "Ann Marie", and "Ann" stays "Ann".
                String[] lNameParts = lForm.mbrName.Value.Split(' ');

                //Max 2 names

                lContact.SetName(lNameParts.Length > 1 ? lNameParts[0] + " " + lNameParts[1] : lNameParts[0]);

                // Each number or email address is set only when entered, so blank fields are left
                // unset on the contact.
                if (!String.IsNullOrEmpty(lForm.mbrLandlineNumber.Value))
                {
                    lContact.SetLandline(lForm.mbrLandlineNumber.Value);
                }
                if (!String.IsNullOrEmpty(lForm.mbrMobileNumber.Value))
                {
                    lContact.SetMobile(lForm.mbrMobileNumber.Value);
                }
                if (!String.IsNullOrEmpty(lForm.mbrEmailAddress.Value))
                {
                    lContact.SetEmail(lForm.mbrEmailAddress.Value);
                }

                // Puts the contact in the group named by USER_ENTERED_CONTACTS_GROUP_NAMESPACE.
                lContact.setGroup(USER_ENTERED_CONTACTS_GROUP_NAMESPACE);
                
                lContactList.AddNewContact(lContact);

                // The contact has already been added by this point. A failed backup is queued as a
                // diagnostic email, and the save still completes.
                try
                {
                    //only for android
                    if (PlatformDeviceDetails.DeviceIsAndroid())
                        TsContacts.backupUserEnteredContact(lContact);

                }
                catch (Exception ex)
                {
                    TelveTix.TsCommunications.QueueDiagnosticEmail(new TsPlatform.PlatformException(ex));
                }

                // Pauses 300 ms before the wait screen is closed quietly and the form closes.
                TsPlatform.PlatformThread.Sleep(300);

                TsPleaseWaitForm.CloseQuietly();
                lForm.Close();
            }
        }
    }
}
