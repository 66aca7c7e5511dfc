/*
 * Lists the device's contacts as buttons, filtered by the mode the caller asks for: only contacts
 * with a mobile, only those with an email, or any with a number or address. A voicemail entry is
 * added when a voicemail number is set. Each button's value packs landline, mobile, email and
 * group joined by '/', and the click handler splits it back apart to open frmContact for the
 * tapped contact. When the contacts list is locked, contacts in the user-entered group are left
 * out. A second constructor does the same for names containing a search string.
 */
using static TsPlatform.TsEvent;

namespace TelveTix
{
    public class frmContactList : TsPanelForm
    {
        /// <summary>
        /// Chosen by frmContactOptions and passed on to frmContact. It decides which contacts are
        /// listed and which actions the contact form offers.
        /// </summary>
        public enum enmListOptions
        {
            SendSMSOnly,
            SendEmailOnly,
            AllOptions
        }

        private TsButtonList mbrButtonList;
        private enmListOptions mbrListOption;

        public frmContactList(TsForm ParentForm, enmListOptions ListOption) : base(ParentForm, "Contacts",
            TsPanel.enmBackoutOptions.EnableBackout, true)
        {
            mbrListOption = ListOption;
            mbrButtonList = new TsButtonList(Panel, 5);
            // While contacts are updating, only a notice is shown. Returning here leaves no
            // buttons and no click handler wired.
            if (TsContacts.IsUpdateInProgress())
            {
                var label = new TsLabel("lblUpdating", "Update in progress, please try again later.", 0, 80, 220, 40,
                    false, 10, 12, TsLabel.enmGravity.Default, false, true);
                Panel.AddObject(label);
                return;
            }

            var theContacts = new TsPlatform.PlatformContact[0];
            var theContactList = new TsPlatform.PlatformContactList();
            theContacts = theContactList.GetContacts();

            // SMS mode also offers a way to type a number not in the contacts. The handler catches
            // this button by its legend before any value splitting.
            if (mbrListOption == enmListOptions.SendSMSOnly)
            {
                mbrTopLabel.setLegend("Send SMS To");
                mbrButtonList.Add("Enter Number", "", TsDrawingEnums.enmButtonColor.Green,
                    TsDrawingEnums.enmSymbol.None, true);
            }

            if (mbrListOption == enmListOptions.SendEmailOnly)
            {
                mbrTopLabel.setLegend("Send Email To");
            }

            if (!string.IsNullOrEmpty(TsPersistentSettings.VoicemailNumber.Value) &
                !string.IsNullOrEmpty(TsPersistentSettings.VoicemailNumber.Value))

            {
                // The value is the number followed by four slashes, so splitting puts the number
                // in slot 0 and leaves mobile, email and group empty.
                mbrButtonList.Add("Voicemail",
                    TsPersistentSettings.VoicemailNumber.Value + "////",
                    TsDrawingEnums.enmButtonColor.Blue,
                    TsDrawingEnums.enmSymbol.Voicemail,
                    true);
            }

            foreach (var TheContact in theContacts)
            { 
                // A locked list hides only user-entered contacts; an unlocked list shows every
                // contact.
                if (TsContacts.ContactsListIsLocked() == false ||
                    (TsContacts.ContactsListIsLocked() &&
                     TheContact.getGroup() != TsPlatform.PlatformContactList.USER_ENTERED_CONTACTS_GROUP_NAMESPACE))
                {
                    if (mbrListOption == enmListOptions.SendSMSOnly)
                    {
                        if (!string.IsNullOrEmpty(TheContact.Mobile()))
                        {
                            // SMS mode leaves the email slot empty, as in L/M//G, so frmContact
                            // offers no email button.
                            mbrButtonList.Add(TheContact.getName(),
                                TheContact.Landline() + "/" + TheContact.Mobile() + "/" + "/" + TheContact.getGroup(),
                                TsDrawingEnums.enmButtonColor.Blue, TsDrawingEnums.enmSymbol.None, true);
                        }
                    }
                    else if (mbrListOption == enmListOptions.SendEmailOnly)
                    {
                        if (!string.IsNullOrEmpty(TheContact.Email()))
                        {
                            // Email mode leaves the mobile slot empty, as in L//E/G, so frmContact
                            // offers neither Dial Mobile nor Send SMS.
                            mbrButtonList.Add(TheContact.getName(),
                                TheContact.Landline() + "/" + "/" + TheContact.Email() + "/" + TheContact.getGroup(),
                                TsDrawingEnums.enmButtonColor.Blue, TsDrawingEnums.enmSymbol.None, true);
                        }
                    }
                    else
                    {
                        // In AllOptions a contact is listed if any of its three fields is
                        // non-empty.
                        if (!string.IsNullOrEmpty(TheContact.Landline()) ||
                            !string.IsNullOrEmpty(TheContact.Mobile()) ||
                            !string.IsNullOrEmpty(TheContact.Email()))
                        {
                            mbrButtonList.Add(TheContact.getName(),

                                TheContact.Landline() + "/" +
                                TheContact.Mobile() + "/" +
                                TheContact.Email() + "/" +
                                TheContact.getGroup(),
                                TsDrawingEnums.enmButtonColor.Blue, TsDrawingEnums.enmSymbol.None, true);
                        }
                    }
                }
            }

            // In SMS mode the Enter Number button keeps the count above zero, so this notice
            // appears only in the other modes.
            if (mbrButtonList.ButtonCount() == 0)
            {
                var label = new TsLabel("NoContacts", "No contacts found", 0, 80, 220, 40, false, 10, 12,
                    TsLabel.enmGravity.Default, false, true);
                Panel.AddObject(label);
            }

            mbrButtonList.ButtonClicked.AddEventHandler(new mbrButtonList_ButtonClicked(), this);
        }

        /// <summary>
        /// SearchString must not be null. An empty string would match every name, because IndexOf
        /// of an empty string returns 0.
        /// </summary>
        public frmContactList(TsForm ParentForm, enmListOptions ListOption, string SearchString) : base(ParentForm,
            "Contacts", TsPanel.enmBackoutOptions.EnableBackout, true)
        {
            var theContacts = new TsPlatform.PlatformContact[0];
            var theContactList = new TsPlatform.PlatformContactList();
            theContacts = theContactList.GetContacts();
            mbrListOption = ListOption;
            mbrButtonList = new TsButtonList(Panel, 5);
            foreach (var TheContact in theContacts)
            {
                var item = TheContact.getName();
                // The match is a case-insensitive substring test on the name, so a search for ann
                // finds Joanne. Locked-list filtering is the same as in the first constructor.
                if (item.ToLower().IndexOf(SearchString.ToLower()) != -1 &&
                    (TsContacts.ContactsListIsLocked() == false ||
                     TheContact.getGroup() != TsPlatform.PlatformContactList.USER_ENTERED_CONTACTS_GROUP_NAMESPACE))
                {
                    // The nested conditional applies the same per-mode field test as the first
                    // constructor, but the button value below carries all three fields whatever
                    // the mode.
                    if (mbrListOption == enmListOptions.SendSMSOnly ? !string.IsNullOrEmpty(TheContact.Mobile()) :
                        mbrListOption == enmListOptions.SendEmailOnly ? !string.IsNullOrEmpty(TheContact.Email()) :
                        (!string.IsNullOrEmpty(TheContact.Landline()) ||
                        !string.IsNullOrEmpty(TheContact.Mobile()) ||
                        !string.IsNullOrEmpty(TheContact.Email())))
                    {
                        mbrButtonList.Add(TheContact.getName(),
                            TheContact.Landline() + "/" + TheContact.Mobile() + "/" + TheContact.Email() + "/" +
                            TheContact.getGroup(),
                            TsDrawingEnums.enmButtonColor.Blue, TsDrawingEnums.enmSymbol.None, true);
                    }
                }
            }

            if (!string.IsNullOrEmpty(TsPersistentSettings.VoicemailNumber.Value) &
                !string.IsNullOrEmpty(TsPersistentSettings.VoicemailNumber.Value))
            {
                var search = "voicemail";
                // Voicemail is listed when the search text is part of the word voicemail, so a
                // search for mail includes it.
                if (search.ToLower().IndexOf(SearchString.ToLower()) != -1)
                {
                    mbrButtonList.Add("Voicemail",
                        TsPersistentSettings.VoicemailNumber.Value + "////",
                        TsDrawingEnums.enmButtonColor.Blue,
                        TsDrawingEnums.enmSymbol.Voicemail,
                        true);
                }
            }


            if (mbrButtonList.ButtonCount() == 0)
            {
                var label = new TsLabel("NoContacts", "No contacts found", 0, 80, 220, 40, false, 10, 12,
                    TsLabel.enmGravity.Default, false, true);
                Panel.AddObject(label);
            }

            mbrButtonList.ButtonClicked.AddEventHandler(new mbrButtonList_ButtonClicked(), this);
        }

        class mbrButtonList_ButtonClicked : EventHandler
        {
            public override void EventFired(ref object Param1, ref object Param2)
            {
                object ButtonValue = Param1;
                TsButton theButton = (TsButton)Param2;
                frmContactList theForm = (frmContactList)ParentObject;
                // The list is hidden before either path, and the form opened next takes the
                // screen.
                theForm.Hide();
                
                if (theButton.getLegend(false) == "Enter Number")
                {
                    // On Android outside home-screen lockdown, the system composer opens with no
                    // recipient. Otherwise frmMessageTo opens under this list's parent.
                    if (!TsPlatform.PlatformDeviceDetails.LockdownIsHomeScreen() &&
                        TsPlatform.PlatformDeviceDetails.DeviceIsAndroid())
                    {
                        var theSMS = new TsPlatform.PlatformSMS();
                        theSMS.SendSMS("", "");
                    }
                    else
                    {
                        var theForm2 = new frmMessageTo(theForm.ParentForm);
                        theForm2.Show(false);
                    }

                    return;
                }

                // Slots 0 to 2 are landline, mobile and email, and the group is taken from the
                // last slot. L/M/E/G yields group G, while a voicemail value's empty trailing slot
                // yields an empty group. A value with fewer than two slashes would fail here,
                // which is why Enter Number returns above.
                var theLandline = ButtonValue.ToString().Split('/')[0];
                var theMobile = ButtonValue.ToString().Split('/')[1];
                var theEmail = ButtonValue.ToString().Split('/')[2];
                var theGroup = ButtonValue.ToString().Split('/')[ButtonValue.ToString().Split('/').GetUpperBound(0)];
                // The tapped button's legend, the contact's name, becomes the contact form's
                // title.
                var theForm3 = new frmContact(theForm, theButton, theButton.getLegend(false), theLandline, theMobile, theEmail, theGroup,
                    theForm.mbrListOption);
                theForm3.Show(false);
            }
        }
    }
}
