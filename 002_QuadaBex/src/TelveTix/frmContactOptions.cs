/*
 * Offers the top-level contacts menu and opens the screen for the chosen entry. Contact List and
 * Search Contacts are always present. New Contact needs the contacts list unlocked or the device
 * lockdown off. The dialling and call-history entries also need AllOptions mode, and some are
 * further limited to Android, to installed lockdown or to particular device names. The mode is
 * kept in mbrContactOptions and handed to every frmContactList opened from here, which passes it
 * on to frmContact.
 */
using System;

using EventHandler = TsPlatform.TsEvent.EventHandler;

namespace TelveTix
{
    public class frmContactOptions : TsPanelForm
    {
        private TsButtonList mbrButtonList;
        private frmContactList.enmListOptions mbrContactOptions;

        /// <summary>
        /// The mode defaults to AllOptions; callers wanting an SMS-only or email-only flow pass
        /// that mode instead.
        /// </summary>
        public frmContactOptions(TsForm ParentForm, frmContactList.enmListOptions contactOptions = frmContactList.enmListOptions.AllOptions) : base(ParentForm, "Contacts", TsPanel.enmBackoutOptions.EnableBackout, true)
        {
            mbrButtonList = new TsButtonList(Panel, 5);
            mbrContactOptions = contactOptions;
            var lockdown = new TsPlatform.PlatformDeviceLockdown();

            mbrButtonList.Add("Contact List", null, TsDrawingEnums.enmButtonColor.Blue, TsDrawingEnums.enmSymbol.List,
                true);
            mbrButtonList.Add("Search Contacts", null, TsDrawingEnums.enmButtonColor.Blue,
                TsDrawingEnums.enmSymbol.Search, true);
            if (TsContacts.ContactsListIsLocked() == false || lockdown.SystemIsUnlocked())
            {
                mbrButtonList.Add("New Contact", null, TsDrawingEnums.enmButtonColor.Blue,
                    TsDrawingEnums.enmSymbol.AddContact, true);

                // Dialling and call-history entries appear only when every action is allowed.
                if (mbrContactOptions == frmContactList.enmListOptions.AllOptions)
                {
                       
                    mbrButtonList.Add("Dial Number", null, TsDrawingEnums.enmButtonColor.Blue,
                        TsDrawingEnums.enmSymbol.Dialnumber, true);

                    if (TsPlatform.PlatformDeviceDetails.DeviceIsAndroid())
                    {
                        mbrButtonList.Add("Recently Dialled", null, TsDrawingEnums.enmButtonColor.Blue,
                            TsDrawingEnums.enmSymbol.RecentCall, true);
                        // Received Calls also needs lockdown to be installed on the Android
                        // device.
                        if (TsPlatform.PlatformDeviceDetails.LockdownIsInstalled())
                        {
                            mbrButtonList.Add("Received Calls", null, TsDrawingEnums.enmButtonColor.Blue,
                                TsDrawingEnums.enmSymbol.ReceivedCall, true);
                        }

                        // The device name is upper-cased before matching, so the model strings
                        // match whatever the name's case. The handler uses the same three strings
                        // to choose which screen to launch.
                        if ((TsPlatform.PlatformDeviceDetails.GetDeviceName()).ToUpper().Contains("VFD 500") ||
                            (TsPlatform.PlatformDeviceDetails.GetDeviceName()).ToUpper().Contains("SM-G390") ||
                            (TsPlatform.PlatformDeviceDetails.GetDeviceName()).ToUpper().Contains("SM-G935F"))
                        {
                            mbrButtonList.Add("Clear Call History", "Call History", TsDrawingEnums.enmButtonColor.Red,
                                TsDrawingEnums.enmSymbol.Bin, true);
                        }
                    }
                }
            }
            
            
            mbrButtonList.ButtonClicked.AddEventHandler(new mbrButtonList_ButtonClicked(), this);
        }

        class mbrButtonList_ButtonClicked : TsPlatform.TsEvent.EventHandler
        {
            public override void EventFired(ref object Param1, ref object Param2)
            {
                TsButton theButton = (TsButton)Param2;
                frmContactOptions theForm = (frmContactOptions)ParentObject;

                // Dispatch is by legend text, so each string here must match the one passed to Add
                // in the constructor.
                if (theButton.getLegend(false) == "Contact List")
                {
                    theForm.Hide();
                    // The wait form covers construction of the list, because that constructor
                    // reads the whole contact store; it closes before the list is shown.
                    TsPleaseWaitForm.Show(null, "");
                    var theForm2 = new frmContactList(theForm, theForm.mbrContactOptions);
                    TsPleaseWaitForm.CloseQuietly();
                    theForm2.Show(false);
                }

                else if (theButton.getLegend(false) == "Search Contacts")
                {
                    theForm.Hide();
                    var SearchString = (string)null;
                    SearchString = TsKeyboardDialog.Display(null, "", "Search Text",
                        TsPlatform.TsPersistentSetting.enmKeyBoardOption.AlphaNumeric, false);
                    // Empty or cancelled search text shows this menu again, so the search
                    // constructor never receives an empty string from here.
                    if (string.IsNullOrEmpty(SearchString))
                    {
                        theForm.Show(false);
                        return;
                    }

                    theForm.Hide();
                    TsPleaseWaitForm.Show(null, "");
                    var theForm2 = new frmContactList(theForm, theForm.mbrContactOptions, SearchString);
                    TsPleaseWaitForm.CloseQuietly();
                    theForm2.Show(false);
                }

                else if (theButton.getLegend(false) == "New Contact")
                {
                    // Unlike the other entries, New Contact does not hide this menu first.
                    var theForm2 = new frmNewContact(theForm);
                    theForm2.Show(false);
                }

                else if (theButton.getLegend(false) == "Dial Number")
                {
                    // A numeric keyboard collects the number. An empty entry does nothing, and a
                    // refused phone permission also returns without dialling.
                    var NumberToDial = TsKeyboardDialog.Display(theForm, "", "Phone Number",
                        TsPlatform.TsPersistentSetting.enmKeyBoardOption.Numeric, false);
                    if (!string.IsNullOrEmpty(NumberToDial))
                    {
                        var dialPermissionsCheck = new TsPermissionsCheck().checkPermission(
                            Plugin.Permissions.Abstractions.Permission.Phone, theForm,
                            "This is required to dial a number");

                        if (dialPermissionsCheck == false)
                        {
                            return;
                        }

                        var thePhone = new TsPlatform.PlatformPhone();
                        thePhone.DialNumber(NumberToDial);
                    }
                }

                else if (theButton.getLegend(false) == "Recently Dialled")
                {
                    theForm.Hide();
                    TsPleaseWaitForm.Show(null, "");
                    // frmCalls receives the title and the call direction, and the wait form spans
                    // its construction as it does for the contact list.
                    var theForm2 = new frmCalls(theForm, "Recently Dialled", frmCalls.enmCallsType.Outgoing);
                    TsPleaseWaitForm.Close();
                    theForm2.Show(false);
                }

                else if (theButton.getLegend(false) == "Received Calls")
                {
                    theForm.Hide();
                    TsPleaseWaitForm.Show(null, "");
                    var theForm2 = new frmCalls(theForm, "Received Calls", frmCalls.enmCallsType.Received);
                    TsPleaseWaitForm.Close();
                    theForm2.Show(false);
                }

                else if (theButton.getLegend(false) == "Clear Call History")
                {
                    // The user must confirm the instruction before the system call-history screen
                    // is launched. The branch is chosen by the same device-name strings the
                    // constructor tested, so one branch runs whenever this button exists.
                    if (TsMessageDialog.DisplayConfirm(theForm,
                            "Once you have cleared the call history please Exit the application to return back to Zenvitec",
                            "OK",TsDrawingEnums.enmButtonColor.Blue, TsDrawingEnums.enmSymbol.None,
                            true))
                    {
                        
                        if ((TsPlatform.PlatformDeviceDetails.GetDeviceName()).ToUpper().Contains("VFD 500"))
                        {
                            TsPlatform.PlatformPhone.LaunchVodafoneCallPlusHistoryActivity();
                        }
                        else if ((TsPlatform.PlatformDeviceDetails.GetDeviceName()).ToUpper().Contains("SM-G390") ||
                                 (TsPlatform.PlatformDeviceDetails.GetDeviceName()).ToUpper().Contains("SM-G935F"))
                        {
                            TsPlatform.PlatformPhone.LaunchCallHistoryActivity();
                        }
                    }
                }
            }
        }
    }
}
