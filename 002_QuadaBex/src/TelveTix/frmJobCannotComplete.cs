/*
 * Builds a non-completion report form for the job shown by a parent on-site form. The constructor
 * finds contact numbers in the job address and checks them. It then shows a call button, or falls
 * back to a default contact number, or hides the button. Pressing the call button starts a
 * background listener and dials. The listener writes each call's number, start time and duration
 * into the job's call lists, and a static flag can cancel it. Send checks the inputs, queues the
 * report with the newest entry of each call list, records the NAC status, refreshes and shows the
 * job list, then closes this form and its parent.
 */
namespace TelveTix
{
    using System;
    using System.Collections.Generic;
    using System.Linq;
    using System.Text.RegularExpressions;
    using TsPlatform;
    using XamarinPlugin = Plugin.Permissions.Abstractions;

    public class frmJobCannotComplete : TsForm
    {
        /// <summary>
        /// Job being reported on; the call listener, the Send checks and the queued report all read
        /// or write its call lists and its attemptedCallToSiteContact flag.
        /// </summary>
        private TsJobData.JobDataStructure mbrJobStruct;
        private TsEntryButton mbrReasonsEntryButton;
        private TsLabel mbrTopLabel = new TsLabel("mbrTopLabel", "Non Completion Report", 10, 10, 220, 40, true, 10, 12, TsLabel.enmGravity.Default, false, true);
        private TsButton mbrCallButton = new TsButton("mbrCallButton", 10, 60, 220, 40, TsDrawingEnums.enmButtonColor.Blue, "Call site contact", TsDrawingEnums.enmSymbol.None, true);
        private TsEntryButton mbrLoadItemsEntryButton;
        /// <summary>
        /// Text after the Tel: word of the address with the spaces removed; it may hold several
        /// numbers separated by backslashes.
        /// </summary>
        private String mbrTelephoneNumber = "";
        private TsEntryButton mbrNotesEntryButton = new TsEntryButton("mbrNotesEntryButton", 10, 170, 220, 65, "Notes", "", TsPersistentSetting.enmKeyBoardOption.AlphaNumeric, "", (string[])null, false, false, true, false);
        private TsButton mbrPhotoButton = new TsButton("mbrPhotoButton", 10, 60, 285, 40, TsDrawingEnums.enmButtonColor.Blue, "Photo", TsDrawingEnums.enmSymbol.None, true);
        private TsButton mbrBackButton = new TsButton("mbrBackButton", 10, 270, 105, 40, TsDrawingEnums.enmButtonColor.Gray, "Cancel", TsDrawingEnums.enmSymbol.None, true);
        private TsButton mbrSendButton = new TsButton("mbrSendButton", 125, 270, 105, 40, TsDrawingEnums.enmButtonColor.Green, "Send", TsDrawingEnums.enmSymbol.None, true);
        private frmOnSite mbrTheParent;

        public frmJobCannotComplete(frmOnSite theParent, ref TsJobData.JobDataStructure JobStruct, String[] Options) : base(theParent, "Unable to Complete")
        {

            mbrTheParent = theParent;

            mbrJobStruct = JobStruct;
            // Created here rather than at the field because its list of choices comes from the
            // Options argument.
            mbrReasonsEntryButton = new TsEntryButton("mbrReasonsEntryButton", 10, 105, 220, 65, "Reasons", "", TsPersistentSetting.enmKeyBoardOption.None, "", Options, false, false, true, false);

            // Pull out the telephone number to call, being careful to ignore the legacy * prefix in front of the ADDRESS: text

            String[] WorkArray;
            // For example, "*ADDRESS: 1 High St Tel: 01234 567890" gives the words after "Tel:"
            // joined as "01234567890". Only the words that follow the Tel: word are joined; text
            // attached to that word itself is not taken.
            WorkArray = mbrJobStruct.Address.Replace("*", "").Split(' ');
            this.mbrTelephoneNumber = "";
            int pos = 0;
            foreach (string str2 in WorkArray)
            {
                if (str2.StartsWith("Tel:"))
                {
                    for (int i = pos + 1; i < WorkArray.Length; i++)
                    {
                        this.mbrTelephoneNumber = this.mbrTelephoneNumber + WorkArray[i];
                    }
                    break;
                }
                pos++;
            }


            // Each backslash-separated number must be exactly 11 characters long. When no Tel:
            // word was found, the number is empty, splits into one empty part and fails this
            // check.
            bool TelNumCheckError = false;
            string[] tels = mbrTelephoneNumber.Split('\\');
            foreach (string tel in tels)
            {
                if (tel.Length != 11)
                {
                    TelNumCheckError = true; break;
                }
            }
            // The call button is shown if every number passed the check, or if a default contact
            // exists. In the second case the default number replaces the address number and the
            // button is relabelled.
            if (!TelNumCheckError || !string.IsNullOrEmpty(TsCommunications.DefaultNACContact()))
            {
                // Use a default NAC contact if provided

                    if (TelNumCheckError)
                    {
                        mbrTelephoneNumber = TsCommunications.DefaultNACContact();
                        mbrCallButton.setLegend("Call Office");
                    }

                mbrCallButton.Visible = true;
                AddObject(mbrCallButton);
            }
            else
            {
                mbrCallButton.Visible = false;
                if (mbrCallButton.Visible == false)
                {
                    // With the call button hidden, the Reasons and Notes entries move up 40 to
                    // close the gap it leaves.
                    mbrReasonsEntryButton.Top = mbrReasonsEntryButton.Top - 40;
                    mbrNotesEntryButton.Top = mbrNotesEntryButton.Top - 40;
                }
            }

            AddObject(mbrTopLabel);
            AddObject(mbrReasonsEntryButton);
            AddObject(mbrNotesEntryButton);
            AddObject(mbrPhotoButton);
            AddObject(mbrSendButton);
            AddObject(mbrBackButton);

            // The load item picker appears only for this company setting and only when the load
            // details hold something besides pipe characters.
            if (TsPersistentSettings.Company.Value.ToUpper() == "IXROLIX" && !string.IsNullOrEmpty(JobStruct.LoadDetails.Replace("|", "")))
            {
                // Load details are split on pipes, with two fixed choices added at the end. For
                // example, "A|B" gives A, B, All Items and N/A.
                string[] items = (JobStruct.LoadDetails + "|All Items|N/A").Split('|');
                mbrLoadItemsEntryButton = new TsEntryButton("mbrLoadItemsEntryButton", 10, 170, 220, 65, "Load Item", "", TsPersistentSetting.enmKeyBoardOption.None, (string)null, items, false, false, true, false);
                AddObject(mbrLoadItemsEntryButton);
            }

            // The call handler is an EventHandler object that gets this form as its ParentObject.
            // The other buttons use plain Action delegates.
            mbrCallButton.Click.AddEventHandler(new mbrCallButton_click(), this);
            mbrSendButton.Click.AddEventHandler(new Action(this.SendButton_Click));
            mbrBackButton.Click.AddEventHandler(new Action(this.BackButton_Click));
            mbrPhotoButton.Click.AddEventHandler(new Action(this.PhotoButton_Click));
        }

        /// <summary>
        /// Static cancel flag shared by every instance and by the listener thread.
        /// startCallListener clears it, cancelCallListener sets it, and the listener loops poll it.
        /// </summary>
        static bool voidCallListner;
        /// <summary>
        /// Clears the cancel flag first, so that a cancel from an earlier call does not stop the
        /// new listener at once, then runs the listener on a PlatformThread.
        /// </summary>
        public static void startCallListener(ref TsJobData.JobDataStructure jobStruct)
        {
            voidCallListner = false;

            var thread = new PlatformThread(new callListenerDelegate(ref jobStruct), false);
            thread.Run();


        }
        public static void cancelCallListener()
        {
            voidCallListner = true;
        }
        private class callListenerDelegate : PlatformDelegate
        {
            private TsJobData.JobDataStructure mbrJobStruct;
            public callListenerDelegate(ref TsJobData.JobDataStructure jobStruct)
            {
                this.mbrJobStruct = jobStruct;
            }
            /// <summary>
            /// Polls every 500 ms until a call starts or the listener is cancelled. It then notes
            /// the time, date and last dialled number, and counts one second per loop while the
            /// call lasts. The three call lists get one entry each, in the same order, so the lists
            /// stay index-aligned.
            /// </summary>
            public override void invoke()
            {
                int length = 0;
                while (!voidCallListner && !PlatformPhone.isInCall)
                {
                    PlatformThread.Sleep(500);
                }
                String timeStr = (PlatformDateTime.Now().ToShortTimeString() + " " + PlatformDateTime.Now().ToShortDateString());
                String number = PlatformPhone.LastCallNumber;
                while (!voidCallListner && PlatformPhone.isInCall)
                {
                    length++;
                    PlatformThread.Sleep(1000);
                }
                int seconds = length % 60;
                int minutes = length / 60;
                int hours = 0;
                // Hours is always 00, so minutes can pass 59. For example, 3725 seconds gives
                // seconds 5 and minutes 62, written as "00:62:05".
                String duration = PlatformString.Format(hours, "00") + ":" + PlatformString.Format(minutes, "00") + ":" + PlatformString.Format(seconds, "00");
                mbrJobStruct.callsMadeTo.Add(number);
                mbrJobStruct.callsMadeDuration.Add(duration);
                mbrJobStruct.callsMadeTime.Add(timeStr);
            }
            public override void invoke(int @int)
            {
            }
        }

        private class mbrCallButton_click : TsPlatform.TsEvent.EventHandler
        {
            public mbrCallButton_click()
            {
            }
            /// <summary>
            /// Starts the listener before dialling so that the call is seen when it begins. The job
            /// is marked as having had a call attempted before the permission check, so the mark
            /// stays even if the permission is refused. Several numbers open a picker form; a
            /// single number is dialled directly.
            /// </summary>
            public override void EventFired(ref object SenderObject, ref object xObject, ref object yObject)
            {
                frmJobCannotComplete frmJobCannotComplete = (frmJobCannotComplete)this.ParentObject;
                TsButton tsButton = (TsButton)SenderObject;
                frmJobCannotComplete.startCallListener(ref frmJobCannotComplete.mbrJobStruct);
                frmJobCannotComplete.mbrJobStruct.attemptedCallToSiteContact = true;
                string[] tels = frmJobCannotComplete.mbrTelephoneNumber.Split('\\');
                if (tels.Length > 1)
                {
                    new frmDialOptions(frmJobCannotComplete, tsButton, tels).Show(false);
                }
                else
                {
                    if (!new TsPermissionsCheck().checkPermission(XamarinPlugin.Permission.Phone, frmJobCannotComplete, "This is required to dial a number"))
                    {
                        return;
                    }
                    PlatformPhone platformPhone = new PlatformPhone();
                    platformPhone.DialNumber(frmJobCannotComplete.mbrTelephoneNumber);
                }
            }
        }

        /// <summary>
        /// Checks run in order and stop at the first failure: a reason is needed; the reason
        /// "other" (in any case, trimmed) also needs notes; and when the call button is shown and
        /// calling is mandatory, a call must have been attempted.
        /// </summary>
        private void SendButton_Click()
        {
            string HoldReason = mbrReasonsEntryButton.Value;
            string HoldNotes = mbrNotesEntryButton.Value;

            if (HoldReason == null || string.IsNullOrEmpty(HoldReason))
            {
                TsMessageDialog.DisplayOk(this, "Please enter a reason before sending this report.", "Message", true);
                return;
            }
            else if (HoldReason.ToLower().Trim() == "other"
                && string.IsNullOrEmpty(HoldNotes.Trim()))
            {
                TsMessageDialog.DisplayOk(this, "Because the reason Other has been selected you cannot leave the Notes section blank", "Message", true);
                return;
            }
            else if (this.mbrCallButton.Visible && TsCommunications.NACContactisMandatory() && !this.mbrJobStruct.attemptedCallToSiteContact)
            {
                TsMessageDialog.DisplayOk(this, "A site contact is avaliable. Please call them before sending this report", "Message", true);
                return;
            }
            string LoadItemDetails = "";
            // For a value starting with "Qty", only the third word is kept, with colons removed.
            // For example, "Qty  2 Box: Red" becomes "Qty 2 Box: Red", giving ": Box". With fewer
            // than three words the index throws, and the whole value is kept.
            if (mbrLoadItemsEntryButton != null && !string.IsNullOrEmpty(mbrLoadItemsEntryButton.Value))
            {
                LoadItemDetails = ": " + mbrLoadItemsEntryButton.Value;
                string loadStr = RemoveDoubleSpaces(mbrLoadItemsEntryButton.Value);
                if (loadStr.Trim().StartsWith("Qty"))
                {
                    try
                    {
                        LoadItemDetails = ": " + loadStr.Split(' ')[2].Replace(":", "");
                    }
                    catch
                    {
                        //just dont split string
                    }
                }
            }

            PlatformTimeSpan TimeOnSiteForSending = TsJobData.TimeOnSite(this.mbrJobStruct);
            // Time on site as two-digit hours and minutes, for example 1 hour 5 minutes gives
            // "01:05".
            string TimeOnSiteString = PlatformString.Format(TimeOnSiteForSending.Hours(), "00") + ":" + PlatformString.Format(TimeOnSiteForSending.Minutes(), "00");

            // Shared counter passed through the three arrayToParam calls below; it goes 1, 2, 3
            // and tags any diagnostic with the list it came from.
            int listCounter = 1;

            // Only the newest entry of each call list is sent, so earlier calls in the lists are
            // not in the report.
            TsCommunications.QueueNACReport(
                                TsPersistentSettings.Company.Value,
                                TsPersistentSettings.UserID.Value,
                                HoldReason,
                                HoldNotes + LoadItemDetails,
                                Convert.ToString(this.mbrJobStruct.LegKey),
                                TimeOnSiteString,
                                arrayToParam(this.mbrJobStruct.callsMadeTo, ref listCounter),
                                arrayToParam(this.mbrJobStruct.callsMadeTime, ref listCounter),
                                arrayToParam(this.mbrJobStruct.callsMadeDuration, ref listCounter)
            );

            // The NAC record is made on the parent's job data. The status text below is then set
            // on this form's copy, for example reason "Closed", no load item and notes "x" give
            // "NAC: Closed: x".
            TsJobData.RecordNAC(ref mbrTheParent.mbrJobStruct);
            this.mbrJobStruct.Status = "NAC: " + HoldReason + LoadItemDetails + ": " + HoldNotes;
            TsJobData.RecordStatus(ref this.mbrJobStruct, false, false);
            this.mbrTheParent.HideStatusButton();
            // The job list is refreshed only when the parent list implements iJobList, but it is
            // shown whenever it is not null.
            if (this.mbrTheParent.mbrParentJobList is iJobList jobList)
            {
                jobList.RefreshJobList();
            }
            if (this.mbrTheParent.mbrParentJobList != null)
            {
                this.mbrTheParent.mbrParentJobList.Show(false);
            }
            this.CloseQuietly();
            this.mbrTheParent.CloseQuietly();
        }



        public void BackButton_Click()
        {
            this.Close();
        }

        public void PhotoButton_Click()
        {
            ((frmOnSite)mbrTheParent).PhotoButton_Click(this);
        }

        /// <summary>
        /// Returns the last entry of the list. A blank last entry queues a diagnostic email naming
        /// the counter and returns an empty string. An empty list returns an empty string with no
        /// email. On every path the counter steps 1 to 2, 2 to 3 and 3 back to 1.
        /// </summary>
        public String arrayToParam(PlatformArrayList<string> arr, ref int listCounter)
        {

            if (arr.Count() >= 1)
            {
                String str = arr[arr.Count() - 1];
                if (!string.IsNullOrWhiteSpace(str))
                {
                    if (listCounter == 3)
                    {
                        listCounter = 1;
                    }
                    else
                    {
                        listCounter++;
                    }
                    return str;
                }
                else
                {
                    TsCommunications.QueueDiagnosticEmail(new PlatformException(new Exception(String.Format("frmJobCannotComplete.arrayToParam() has come across null value in the list. List: {0}", listCounter)), ""));
                }
            }
            if (listCounter == 3)
            {
                listCounter = 1;
            }
            else
            {
                listCounter++;
            }
            return "";
        }

        /// <summary>
        /// Collapses each run of two or more spaces into one, for example "a   b" becomes "a b".
        /// Other whitespace is left alone.
        /// </summary>
        private string RemoveDoubleSpaces(string str)
        {
            RegexOptions options = RegexOptions.None;
            Regex regex = new Regex("[ ]{2,}", options);
            return regex.Replace(str, " ");
        }
    }
}
