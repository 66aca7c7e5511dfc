/*
 * Shows one contact's actions as a button list and carries out the one tapped. The constructor
 * adds dial, SMS, email, edit and delete buttons according to which of landline, mobile and email
 * are non-empty, the SendOptions mode, and whether the contacts list is locked. It copies each
 * field it uses into mbrContact. The single click handler dispatches on the button's legend text
 * and reads the contact back from mbrContact, except for dialling, which uses the number stored as
 * the button's value. frmContactList opens this form, so ParentForm is that list and further
 * ParentForm steps reach the forms that opened it.
 */
using System;

using EventHandler = TsPlatform.TsEvent.EventHandler;

namespace TelveTix
{
    public class frmContact : TsPanelForm
    {
        /// <summary>
        /// Mode passed from the list. It decides which buttons appear and whether the email path
        /// attaches a check identifier.
        /// </summary>
        private frmContactList.enmListOptions mbrSendOptions;
        private TsButtonList mbrButtonList;
        /// <summary>
        /// Holds only the fields whose buttons were added, so Landline is stored only in
        /// AllOptions. Edit and Delete exist only in that mode, so they see every non-empty field.
        /// </summary>
        private TsPlatform.PlatformContact mbrContact = new TsPlatform.PlatformContact();

        public frmContact(
            TsForm ParentForm,
            TsButton ParentButton,
            string FullName,
            string Landline,
            string Mobile,
            string Email,
            string ContactType,
            frmContactList.enmListOptions SendOptions) : base(ParentForm, FullName, TsPanel.enmBackoutOptions.EnableBackout, true)
        {
            mbrContact.SetName(FullName);
            mbrSendOptions = SendOptions;

            mbrButtonList = new TsButtonList(Panel, 5);

            // A landline can only be dialled, so it gets a button only when all options are
            // allowed.
            if (!string.IsNullOrEmpty(Landline) && (SendOptions == frmContactList.enmListOptions.AllOptions))
            {
                mbrButtonList.Add("Dial Landline", Landline, TsDrawingEnums.enmButtonColor.Green,
                    TsDrawingEnums.enmSymbol.Phone, true);
                mbrContact.SetLandline(Landline);
            }
            if (!string.IsNullOrEmpty(Mobile))
            {
                if ((SendOptions == frmContactList.enmListOptions.AllOptions))
                {
                    mbrButtonList.Add("Dial Mobile", Mobile, TsDrawingEnums.enmButtonColor.Green,
                        TsDrawingEnums.enmSymbol.Phone, true);
                }

                // Send SMS is offered in every mode once a mobile number exists, so the contact
                // form opened from an SMS-only list still has an action.
                mbrButtonList.Add("Send SMS", Mobile, TsDrawingEnums.enmButtonColor.Green,
                    TsDrawingEnums.enmSymbol.Envelope, true);
                mbrContact.SetMobile(Mobile);
            }
            if (!string.IsNullOrEmpty(Email))
            {

                // The email button carries no value; the handler takes the address from
                // mbrContact.
                mbrButtonList.Add("Send Email", null, TsDrawingEnums.enmButtonColor.Green,
                    TsDrawingEnums.enmSymbol.Envelope, true);
                mbrContact.SetEmail(Email);
            }

            var lockdown = new TsPlatform.PlatformDeviceLockdown();
            // Edit and Delete require the contacts list to be unlocked or the device's lockdown to
            // be off.
            if (TsContacts.ContactsListIsLocked() == false || lockdown.SystemIsUnlocked())
            {
                if ((SendOptions == frmContactList.enmListOptions.AllOptions))
                {
                    // The group is recorded only on this path, before the user-entered test, so
                    // getGroup on the Edit path returns this contact's group.
                    mbrContact.setGroup(ContactType);
                    if (mbrContact.isUserEnteredContact())
                    {
                        mbrButtonList.Add(
                            "Edit", null, TsDrawingEnums.enmButtonColor.Blue, TsDrawingEnums.enmSymbol.Keyboard, true);
                        mbrButtonList.Add(
                            "Delete", null, TsDrawingEnums.enmButtonColor.Red, TsDrawingEnums.enmSymbol.Bin, true);
                    }
                }
            }   

            mbrButtonList.ButtonClicked.AddEventHandler(new mbrButtonList_ButtonClicked(), this);
        }

        /// <summary>
        /// Removes the contact from the device's contact list and, on Android, from the
        /// user-entered backup. A failure in the backup step is queued as a diagnostic email rather
        /// than thrown, so the delete still completes for the caller.
        /// </summary>
        void DeleteThisContact()
        {
            var theContactList = new TsPlatform.PlatformContactList();
            theContactList.DeleteContact(mbrContact);
            if (TsPlatform.PlatformDeviceDetails.DeviceIsAndroid())
            {
                try
                {
                    TsContacts.deleteUserEnteredContactFromBackup(mbrContact);
                }
                catch (Exception ex)
                {
                    TsCommunications.QueueDiagnosticEmail(new TsPlatform.PlatformException(ex, ""));
                }
            }
        }

        class mbrButtonList_ButtonClicked : TsPlatform.TsEvent.EventHandler

        {
            public override void EventFired(ref object Param1, ref object Param2)
            {
                object ButtonValue = Param1;
                TsButton theButton = (TsButton)Param2;
                frmContact theForm = (frmContact)ParentObject;
                string buttonLegend = theButton.getLegend(false);

                // Every branch matches on legend text, so these strings must stay identical to the
                // legends passed to Add in the constructor.
                if ((buttonLegend == "Dial Landline") || (buttonLegend == "Dial Mobile"))
                {
                    var dialPermissionsCheck = new TsPermissionsCheck().checkPermission(
                        Plugin.Permissions.Abstractions.Permission.Phone, theForm,
                        "This is required to dial a number");

                    // A refused permission returns with this form still shown and nothing dialled.
                    if (dialPermissionsCheck == false)
                    {
                        return;
                    }

                    var thePhone = new TsPlatform.PlatformPhone();
                    // ButtonValue is the number given to Add for the tapped button, either the
                    // landline or the mobile.
                    thePhone.DialNumber(ButtonValue.ToString());
                }

                else if (buttonLegend == "Edit")
                {
                    theForm.Hide();
                    // The edit form is parented to the list's parent, and this form and the list
                    // are then both closed quietly, so the edit form replaces both of them.
                    var theEditContactForm = new frmEditContact(theForm.ParentForm.ParentForm,
                        theForm.mbrContact.getName(), theForm.mbrContact.Landline(), theForm.mbrContact.Mobile(),
                        theForm.mbrContact.Email(),
                        theForm.mbrContact.getGroup());
                    theEditContactForm.Show(false);
                    theForm.CloseQuietly();
                    theForm.ParentForm.CloseQuietly();
                }

                else if (buttonLegend == "Delete")
                {
                    // Hiding first leaves the confirm dialog alone on screen; a No answer brings
                    // this form back.
                    theForm.Hide();
                    if (TsMessageDialog.DisplayConfirm(null, "Are you sure you want to delete this contact?", "Delete",
                            TsDrawingEnums.enmButtonColor.Red, TsDrawingEnums.enmSymbol.None, true))
                    {
                        TsPleaseWaitForm.Show(theForm, "");
                        theForm.DeleteThisContact();
                        TsPleaseWaitForm.CloseQuietly();
                        theForm.Close();
                    }
                    else
                    {
                        theForm.Show(false);
                    }
                }

                else if (buttonLegend == "Send SMS")
                {
                    // These platforms hand off to the system SMS composer with an empty body. An
                    // Android device in home-screen lockdown, or any other platform, uses the
                    // in-app keyboard and TsSmsMessaging instead.
                    if ((TsPlatform.PlatformDeviceDetails.DeviceIsAndroid() &&
                         !TsPlatform.PlatformDeviceDetails.LockdownIsHomeScreen()) ||
                        TsPlatform.PlatformDeviceDetails.DeviceIsIPhone() ||
                        TsPlatform.PlatformDeviceDetails.DeviceIsWindowsPhone())
                    {
                        var theSMS = new TsPlatform.PlatformSMS();
                        theSMS.SendSMS(theForm.mbrContact.Mobile(), "");
                    }
                    else
                    {
                        theForm.Hide();
                        var theMessage = TsKeyboardDialog.Display(null, "", "Message",
                            TsPlatform.TsPersistentSetting.enmKeyBoardOption.AlphaNumeric, false);
                        // An empty or cancelled entry sends nothing and shows this form again.
                        if (string.IsNullOrEmpty(theMessage))
                        {
                            theForm.Show(false);
                        }
                        else
                        {
                            // After sending, the list form (ParentForm) is shown again rather than
                            // this contact.
                            theForm.CloseQuietly();
                            TsPleaseWaitForm.Show(null, "");
                            TsSmsMessaging.SendSMS(theForm.mbrContact.Mobile(), theMessage);
                            TsPleaseWaitForm.Close();
                            theForm.ParentForm.Show(false);
                        }
                    }
                }

                else if (buttonLegend == "Send Email")
                {
                    var theSessionFile = new TsPlatform.PlatformFile("CtrTsSession.txt", false);
                    // The session file's presence is the logged-on test; without it no email is
                    // queued.
                    if (!theSessionFile.Exists())
                    {
                        TsMessageDialog.DisplayOk(theForm,
                            "Emails cannot be sent when you are not Logged On", "Message", true);
                        return;
                    }

                    theForm.Hide();

                    var theMessage = "";
                    if (theForm.mbrSendOptions == frmContactList.enmListOptions.SendEmailOnly)
                    {
                        // Three levels up is the form that opened frmContactOptions, which opened
                        // frmContactList, which opened this form. Only when that form is
                        // frmChecksView is a check identifier attached.
                        if (theForm?.ParentForm?.ParentForm?.ParentForm is frmChecksView)
                        {
                            var theCheckIdentifier = (theForm.ParentForm.ParentForm.ParentForm as frmChecksView).GetIdentifier();
                            if (string.IsNullOrWhiteSpace(theCheckIdentifier))
                            {
                                TsMessageDialog.DisplayOk(theForm,
                                    "Please complete a check before attempting to send a report.", "Message", true);
                                return;
                            }

                            long lastCheckTime;
                            // LastCheckTime is read as DateTime ticks. A value that fails to parse
                            // leaves 0, which is year 1, so the age is far over a day and the user
                            // is asked to confirm.
                            long.TryParse(TsPersistentSettings.LastCheckTime.Value, out lastCheckTime);
                            var diff = DateTime.Now.Subtract(new DateTime(lastCheckTime));
                            // For example, a check 30 hours old gives TotalDays 1.25 and triggers
                            // the prompt. One 20 hours old gives about 0.83 and is sent without
                            // asking.
                            if (diff.TotalDays >= 1)
                            {
                                if (!TsMessageDialog.DisplayYesNo(theForm,
                                        "The check is over a day old are you sure you want to send this check?", true))
                                {
                                    return;
                                }
                            }

                            theMessage = ":CI:" + theCheckIdentifier;
                        }
                    }

                    var theTypedMessage = TsKeyboardDialog.Display(null, "", "Message",
                                     TsPlatform.TsPersistentSetting.enmKeyBoardOption.AlphaNumeric, false);
                    // The identifier tag goes after the typed text, so typing Late for check A1
                    // queues Late:CI:A1.
                    theMessage = theTypedMessage + theMessage;
                    // The test looks only at the typed text, so an empty entry sends nothing even
                    // when a check identifier was built.
                    if (string.IsNullOrEmpty(theTypedMessage))
                    {
                        theForm.Show(false);
                    }
                    else
                    {
                        TsCommunications.QueueOutgoingMessage(theForm.mbrContact.Email(),
                        theMessage);
                        TsMessageDialog.DisplayOk(theForm.ParentForm, "Message has been sent", "Message",
                            true);
                        theForm.CloseQuietly();
                    }
                }
            }
        }
    }
}
