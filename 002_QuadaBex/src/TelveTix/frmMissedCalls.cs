/*
 * Lists the device's missed calls as buttons, each tagged with its call log entry, and offers
 * calling or deleting when one is pressed. The constructor reads the log through PlatformPhone and
 * labels each entry by caller name, then by number, or as Private for withheld callers. It shows a
 * placeholder label if nothing was added, then resets the missed call count in TsMessaging. The
 * click handler reads the tag back and applies the same name and number rules to choose between an
 * info message, an options flow or a call prompt.
 */
using TelveTix;
using Plugin.Permissions.Abstractions;
using static TelveTix.TsCommunications;
using static TsPlatform.PlatformPhone;
using TsPlatform;
using System;

namespace TelveTix
{
    public class frmMissedCalls : TsPanelForm
    {
        TsButtonList mbrButtonList;

        /// <summary>
        /// Initializes a new instance of the <see cref="frmMissedCalls"/> class.
        /// </summary>
        /// <param name="ParentForm">The parent form.</param>
        public frmMissedCalls(TsForm ParentForm) : base(ParentForm, "Missed Calls")
        {
            mbrButtonList = new TsButtonList( Panel, 5);
            // Any exception while reading or listing the log is swallowed. Buttons added before
            // the exception stay, and the empty-list label is shown if none were added.
            try
            {
                PlatformPhone lPlatformPhone = new PlatformPhone();
                CallLogEntry[] lCalllogEntries = lPlatformPhone.GetMissedCalls();
                foreach (CallLogEntry lCallLogEntry in lCalllogEntries)
                {
                    String lName = "";
                    String lNumber = "";

                    // A caller name of "unknown", in any letter case, is treated as no name, so
                    // such callers fall back to their number.
                    if ((lCallLogEntry.CallerName != null) && (lCallLogEntry.CallerName.ToLower() != "unknown"))
                    {
                        lName = lCallLogEntry.CallerName;
                    }
                    if (lCallLogEntry.CallerNumber != null)
                    {
                        lNumber = lCallLogEntry.CallerNumber;
                    }

                    // Private needs both an unavailable caller ID and a blank number; an
                    // unavailable ID that still has a number shows the number.
                    if ((lCallLogEntry.CallerID == enumCallerIDType.Unavailable) && (String.IsNullOrEmpty(lNumber.Trim())))
                    {
                        mbrButtonList.Add("Private", lCallLogEntry, TsDrawingEnums.enmButtonColor.Gray, TsDrawingEnums.enmSymbol.Phone);
                    }
                    else
                    {
                        // A name wins over a number, so a caller named Sam is labelled Sam even
                        // when a number is present. An entry with neither a name nor a number, and
                        // not private, gets no button.
                        if (!String.IsNullOrEmpty(lName.Trim()))
                        {
                            mbrButtonList.Add(lName, lCallLogEntry, TsDrawingEnums.enmButtonColor.Green, TsDrawingEnums.enmSymbol.Phone);
                        }
                        else if (!String.IsNullOrEmpty(lNumber.Trim()))
                        {
                            mbrButtonList.Add(lNumber, lCallLogEntry, TsDrawingEnums.enmButtonColor.Green, TsDrawingEnums.enmSymbol.Phone);
                        }
                    }
                }

            }
            catch
            {
            }
            // Checked after the try, so both an empty log and a failed read show the label.
            if (mbrButtonList.ButtonCount() == 0)
            {
                TsLabel lLabel = new TsLabel("NoContents", "No missed calls found", 0, 80, 220, 60, false, 10, 12,TsLabel.enmGravity.Default, false, true);
                Panel.AddObject(lLabel);
            }
            // Runs whether or not any calls were found.
            TsMessaging.ResetMissedCalls();
            mbrButtonList.ButtonClicked.AddEventHandler(new mbrButtonList_ButtonClicked(), this);
        }

        private class mbrButtonList_ButtonClicked : TsPlatform.TsEvent.EventHandler
        {
            public override void EventFired(ref Object theTag, ref Object Param2)
            {
                TsButton lButton = (TsButton)Param2;
                frmMissedCalls lForm = (frmMissedCalls)ParentObject;
                // The tag is the CallLogEntry given to Add in the constructor.
                CallLogEntry lCallLogEntry = (CallLogEntry)theTag;

                // Used only in the number-only branch, where a locked contacts list turns the call
                // prompt into a plain message.
                Boolean lAllowCall = !TsContacts.ContactsListIsLocked();

                if (lButton.getLegend(false) == "Private")
                {
                    // Private calls only show the date and time of the call; nothing can be
                    // dialled.
                    TsMessageDialog.DisplayInfo(lForm, "Missed call from withheld number on " + lCallLogEntry.StartTime.ToLongDateString() + " at " + lCallLogEntry.StartTime.ToShortTimeString(), true);
                    return;
                }
                
                String lName = "";
                String lNumber = "";
                if ((lCallLogEntry.CallerName != null) && (lCallLogEntry.CallerName.ToLower() != "unknown"))
                {
                    lName = lCallLogEntry.CallerName;
                }
                if (lCallLogEntry.CallerNumber != null)
                {
                    lNumber = lCallLogEntry.CallerNumber;
                }

                if (!String.IsNullOrEmpty(lName.Trim()))
                {
                    // Named callers first get a confirm dialog; declining it ends the handler with
                    // nothing else shown.
                    if (TsMessageDialog.DisplayConfirm(lForm, "Missed call from " + lName + " on " + lCallLogEntry.StartTime.ToLongDateString() + " at " + lCallLogEntry.StartTime.ToShortTimeString() , "Options", TsDrawingEnums.enmButtonColor.Green, TsDrawingEnums.enmSymbol.None, true))
                    {
                        TsPermissionsCheck lPermissionsCheck = new TsPermissionsCheck();
                        if (!lPermissionsCheck.checkPermission(Permission.Phone, lForm, "This is required to dial a number")) return;

                        String lOption = "";
                        TsSelectionForm lSelectionForm = new TsSelectionForm(null, "Missed Call Options");
                        lSelectionForm.AddButton("Call", TsDrawingEnums.enmButtonColor.Green);
                        lSelectionForm.AddButton("Delete", TsDrawingEnums.enmButtonColor.Red);

                        Boolean lDelete = false;

                        // If the selection form is not confirmed, lOption stays empty and neither
                        // action runs, so this form is simply shown again below.
                        if (lSelectionForm.ShowDialog(false) == TsForm.enmDialogResults.OK)
                        {
                            lOption = lSelectionForm.GetSelectedButton().getLegend(false);
                        }
                        if (lOption == "Call")
                        {
                            PlatformPhone lPhone = new PlatformPhone();
                            lPhone.DialNumber(lNumber);
                        }
                        else if (lOption == "Delete")
                        {
                            // Deletes by the button's position in the list, not through the tag.
                            PlatformPhone.DeleteMissedCallEntry(lButton.CollectionIndex);
                            lDelete = true;
                        }

                        lSelectionForm.CloseQuietly();

                        // After a delete, this list is out of date, so the parent is shown and
                        // this form closed instead of being redisplayed.
                        if (lDelete)
                        {
                            lForm.ParentForm.Show(false);
                            lForm.CloseQuietly();
                        }
                        else
                        {
                            lForm.Show(false);
                        }
                    }
                }
                else if (!String.IsNullOrEmpty(lNumber.Trim()))
                {
                    String lMessage = "Missed call from " + lNumber + " on " + lCallLogEntry.StartTime.ToLongDateString() + " at " + lCallLogEntry.StartTime.ToShortTimeString();
                    // Declining the call, or having a locked contacts list, falls through to the
                    // else branch, which shows the same text as a plain message.
                    if (lAllowCall && TsMessageDialog.DisplayConfirm(lForm, lMessage, "Call", TsDrawingEnums.enmButtonColor.Green, TsDrawingEnums.enmSymbol.None, true))
                    {
                        TsPermissionsCheck lPermissionsCheck = new TsPermissionsCheck();
                        if (!lPermissionsCheck.checkPermission(Permission.Phone, lForm, "This is required to dial a number")) return;

                        PlatformPhone lPhone = new PlatformPhone();
                        lPhone.DialNumber(lNumber);
                    }
                    else
                    {
                        TsMessageDialog.DisplayOk(lForm, lMessage, "Message", true);
                    }
                }
            }
        }
    }
}
