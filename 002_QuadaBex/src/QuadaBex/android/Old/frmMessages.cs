/*
 * Builds the Messages menu as a list of buttons whose contents depend on the device and on the
 * current message state, and sends each button press to the matching action. The constructor
 * stores the button that opened the menu, fills the list through refreshButtonList, then attaches
 * one click handler for the whole list. refreshButtonList can be called again later to rebuild the
 * same list in place, clearing the existing buttons instead of creating a second list. The click
 * handler chooses its action by comparing the pressed button's legend with the text used when that
 * button was added, so a label changed in one place must be changed in the other.
 */
using System;
using Android.Content;
using Android.Graphics;
using Android.OS;
using Android.Text;
using Android.Text.Method;
using Android.Text.Style;
using Android.Views;
using Android.Widget;
using Plugin.Permissions.Abstractions;
using static TelveTix.TsDrawingEnums;
using TsPlatform;

namespace TelveTix
{
    public class frmMessages : TsPanelForm
    {
        /// <summary>
        /// Created on the first refreshButtonList call and reused afterwards, so the click handler
        /// attached in the constructor stays connected across refreshes.
        /// </summary>
        private TsButtonList mbrButtonList;

        /// <summary>
        /// Button on the parent form that opened this menu; several handlers recolour it blue once
        /// the new items have been viewed.
        /// </summary>
        public TsButton mbrParentButton;

        /// <summary>
        /// Initializes a new instance of the <see cref="frmMessages"/> class.
        /// </summary>
        /// <param name="ParentForm">The parent form.</param>
        /// <param name="ParentButton">The parent button.</param>
        public frmMessages(TsForm ParentForm, TsButton ParentButton) : base(ParentForm, "Messages")
        {
            mbrParentButton = ParentButton;

            // Must run before the next line, because mbrButtonList is only created inside
            // refreshButtonList.
            refreshButtonList();

            mbrButtonList.ButtonClicked.AddEventHandler(new mbrButtonList_ButtonClicked(), this);
        }

        public void refreshButtonList()
        {
            if (mbrButtonList == null)
            {
                mbrButtonList = new TsButtonList(Panel, 5);
            }
            else
            {
                mbrButtonList.Clear();
            }

            // The voicemail entry is offered only on devices other than iPhone, and only while
            // TsMessaging reports voicemails.
            if ((!TsPlatform.PlatformDeviceDetails.DeviceIsIPhone()) && (TsMessaging.Voicemails()))
            {
                mbrButtonList.Add("Voicemails", "Voicemails", enmButtonColor.Green, enmSymbol.Phone);
            }

            if (TsMessaging.NewMessages())
            {
                mbrButtonList.Add("New Messages", "New Messages", enmButtonColor.Green, enmSymbol.Envelope);
            }


            if (TsPlatform.PlatformDeviceDetails.DeviceIsAndroid() && TsPlatform.PlatformDeviceDetails.LockdownIsHomeScreen())
            {
                // Missed Calls is always listed on Android with home-screen lockdown; red marks
                // outstanding missed calls and orange marks none.
                enmButtonColor lColor = TsMessaging.MissedCalls() ? enmButtonColor.Red : enmButtonColor.Orange;
                mbrButtonList.Add("Missed Calls", "Missed Calls", lColor, enmSymbol.Phone);
            }

            if (TsMessaging.OldMessages())
            {
                mbrButtonList.Add("Old Messages", "Old Messages", enmButtonColor.Blue, enmSymbol.List);
            }

            // The send and delete actions are added on every refresh, whatever the message state.
            mbrButtonList.Add("Send SMS", "Send SMS", enmButtonColor.Blue, enmSymbol.SendSms);
            mbrButtonList.Add("Send Email", "Send Email", enmButtonColor.Blue, enmSymbol.SendEmail);
            mbrButtonList.Add("Delete Messages", "Delete Messages", enmButtonColor.Red, enmSymbol.Bin);

            if (TsPlatform.PlatformDeviceDetails.DeviceIsAndroid() && TsPlatform.PlatformDeviceDetails.LockdownIsHomeScreen())
            {
                mbrButtonList.Add("Delete Missed Calls", "Delete Missed Calls", enmButtonColor.Red, enmSymbol.Bin);
            }

        }

        private class mbrButtonList_ButtonClicked : TsPlatform.TsEvent.EventHandler
        {
            public override void EventFired(ref object theTag, ref object Param2)
            {
                // Param2 carries the pressed button, and ParentObject is the form passed to
                // AddEventHandler.
                TsButton lButton = (TsButton)Param2;
                frmMessages lForm = (frmMessages)ParentObject;

                if (lButton.getLegend(false) == "Missed Calls")
                {
                    // The menu is hidden while the missed call form is built under the wait
                    // screen. Both buttons then turn blue, because the frmMissedCalls constructor
                    // resets the missed call count.
                    lForm.Hide();
                    TsPleaseWaitForm.Show(null, "");
                    frmMissedCalls lMissedCallsForm = new frmMissedCalls(lForm);
                    TsPleaseWaitForm.Close();
                    lButton.ButtonColor = enmButtonColor.Blue;
                    lForm.mbrParentButton.ButtonColor = enmButtonColor.Blue;
                    lMissedCallsForm.Show(false);
                }
                else if (lButton.getLegend(false) == "Voicemails")
                {
                    TsPermissionsCheck lPermissionsCheck = new TsPermissionsCheck();

                    // Returns without recolouring if phone permission is refused.
                    if (!lPermissionsCheck.checkPermission(Permission.Phone, lForm, "This is required to dial a number")) return;

                    PlatformPhone lPhone = new PlatformPhone();
                    // On Android, a saved voicemail number is dialled and a missing one produces a
                    // message instead; on other platforms, the stored value is dialled as it is.
                    if (PlatformDeviceDetails.DeviceIsAndroid() && !string.IsNullOrEmpty(TsPersistentSettings.VoicemailNumber.Value))
                    {
                        lPhone.DialNumber(TsPersistentSettings.VoicemailNumber.Value);
                    }
                    else if (PlatformDeviceDetails.DeviceIsAndroid() && string.IsNullOrEmpty(TsPersistentSettings.VoicemailNumber.Value))
                    {
                        TsMessageDialog.DisplayOk(lForm, "Unable to access voicemail, unknown network.", "Message", true);
                    }
                    else
                    {
                        lPhone.DialNumber(TsPersistentSettings.VoicemailNumber.Value);
                    }


                    // Reached after either the dial or the message dialog, so the buttons turn
                    // blue in both cases.
                    lButton.ButtonColor = enmButtonColor.Blue;
                    lForm.mbrParentButton.ButtonColor = enmButtonColor.Blue;
                }
                else if (lButton.getLegend(false) == "New Messages")
                {
                    frmNewMessages lNewMessagesForm = new frmNewMessages(lForm);
                    lNewMessagesForm.Show(false);
                    lButton.ButtonColor = enmButtonColor.Blue;
                    lForm.mbrParentButton.ButtonColor = enmButtonColor.Blue;
                }
                else if (lButton.getLegend(false) == "Old Messages")
                {
                    frmOldMessages lOldMessagesForm = new frmOldMessages(lForm);
                    lOldMessagesForm.Show(false);
                }
                else if (lButton.getLegend(false) == "Send SMS")
                {
                    // On iPhone, this opens the platform SMS sender with an empty recipient and
                    // empty text. Other devices need contacts permission and pick the recipient
                    // from the contact list.
                    if (PlatformDeviceDetails.DeviceIsIPhone())
                    {
                        PlatformSMS SMS = new PlatformSMS();
                        SMS.SendSMS("", "");
                    }
                    else
                    {
                        TsPermissionsCheck lPermissionsCheck = new TsPermissionsCheck();
                        if (!lPermissionsCheck.checkPermission(Permission.Contacts, lForm, "This is required to send sms messages to your company contacts")) return;

                        frmContactList lContactFrm = new frmContactList(lForm, frmContactList.enmListOptions.SendSMSOnly);
                        lContactFrm.Show(false);
                    }
                }
                else if (lButton.getLegend(false) == "Send Email")
                {
                    TsPermissionsCheck lPermissionsCheck = new TsPermissionsCheck();
                    if (!lPermissionsCheck.checkPermission(Permission.Contacts, lForm, "This is required to send emails to your company contacts")) return;

                    frmContactList lContactFrm = new frmContactList(lForm, frmContactList.enmListOptions.SendEmailOnly);
                    lContactFrm.Show(false);
                }
                else if (lButton.getLegend(false) == "Delete Messages")
                {
                    // The menu is hidden so the confirmation shows alone. Confirming deletes all
                    // messages and closes this menu; declining scrolls back to the top and shows
                    // the menu again.
                    lForm.Hide();

                    if (TsMessageDialog.DisplayConfirm(null, "Are you sure you want to delete all messages?", "Delete", enmButtonColor.Red, enmSymbol.None, true ))
                    {
                        TsMessaging.DeleteAllMessages();
                        lForm.Close();
                    }
                    else
                    {
                        lForm.Panel.ScrollToTop();
                        lForm.Show(false);
                    }
                }
                else if (lButton.getLegend(false) == "Delete Missed Calls")
                {
                    lForm.Hide();

                    // Follows the same hide, confirm, and close-or-reshow pattern as Delete
                    // Messages, applied to the device's missed call log; this time the menu is not
                    // scrolled when the user declines.
                    if (TsMessageDialog.DisplayConfirm(null, "Are you sure you want to delete all missed calls?", "Delete", enmButtonColor.Red, enmSymbol.None, true))
                    {
                        PlatformPhone.DeleteMissedCallLogs();
                        lForm.Close();
                    }
                    else
                    {
                        lForm.Show(false);
                    }
                }
            }
        }

    }
}
