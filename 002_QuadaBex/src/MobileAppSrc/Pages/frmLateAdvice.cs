/*
 * Collects an ETA, late reasons and notes for a job, checks them, and queues a late advice for
 * sending. The ETA starts at the current hour and minute, and it is read back from the ETA
 * button's legend after time entry. The Reason 2 field is shown only when its option list does not
 * start with "notapplicable"; otherwise it is preset to that value so the send checks pass. The
 * custom back handler asks for confirmation once anything has been entered.
 */
using System;
using TelveTix;
using TsPlatform;

namespace TelveTix
{
    public class frmLateAdvice : TsPanelForm
    {
        public TsButton mbrParentButton;

        public frmLateAdvice(TsForm ParentForm, TsJobData.JobDataStructure JobStruct, TsButton ParentButton)
            : base(ParentForm, "Late Advice", TsPanel.enmBackoutOptions.EnableBackout, true)
        {
            mbrJobStruct = JobStruct;

            mbrParentButton = ParentButton;

            Panel.AddObject(mbrETALegend);

            Panel.AddObject(mbrETAButton);
            
            Panel.AddObject(mbrLateReason1);
            Panel.AddObject(mbrLateNotes);

            Panel.AddObject(mbrSendLateAdvice);

            // The default back handlers are cleared so that only the confirmation handler runs.
            Panel.BackButton.Click.ClearEventHandlers();
            Panel.BackButton.Click.AddEventHandler(mbrBackButton_Click);

            mbrSendLateAdvice.Click.AddEventHandler(mbrSendLateAdvice_Click);
            mbrETAButton.Click.AddEventHandler(mbrETAButton_Click);
            
            // This assumes the options list has at least one element.
            if(TsJobData.LateReason2Options()[0] != "notapplicable")
            {
                Panel.AddObject(mbrLateReason2);
            }
            else
            {
                // Presetting the value keeps the empty-field check in send from blocking when
                // Reason 2 is hidden.
                mbrLateReason2.Value = "notapplicable";
            }

        }
                

        private void mbrSendLateAdvice_Click()
        {
            // Checks run in order: both reasons present, then notes when "other" is chosen, then
            // the ETA rules. Each failure shows a dialog and returns, except the TBA warning.
            if (String.IsNullOrEmpty(mbrLateReason1.Value) || String.IsNullOrEmpty(mbrLateReason2.Value))
            {
                if (TsJobData.LateReason2Options()[0] == "notapplicable")
                {
                    TsMessageDialog.DisplayOk(this, "You must enter Reason 1", "Message", true);
                    return;
                }
                else
                {
                    TsMessageDialog.DisplayOk(this, "You must enter Reason 1 and Reason 2", "Message", true);
                    return;
                }
            }
            else
            if (mbrLateReason1.Value.ToLower() == "other" || mbrLateReason2.Value == "other")
            {
                if (String.IsNullOrEmpty(mbrLateNotes.Value.Trim()))
                {
                    TsMessageDialog.DisplayOk(this, "You selected Other as a late reason, please provide additional information in notes", "Message", true);
                    return;
                }
            }

            // This only warns and does not return, so 00:00 is still sent as the ETA.
            if (mbrETAHours == 0 && mbrETAMinutes == 0)
            {
                TsMessageDialog.DisplayOk(this, "No ETA has been entered. ETA will be assumed to be TBA (To Be Advised)", "Message", true);
            }

            // For one database key, the ETA may not be earlier than the appointment finish time,
            // comparing hour and minute only. With a finish of 14:30, an ETA of 14:15 (same hour,
            // 15 < 30) or 13:50 (13 < 14) is rejected, and 15:00 passes.
            if (mbrJobStruct.DatabaseKey.Equals("MISAVIK"))
            {
                PlatformDateTime dt = mbrJobStruct.AppointmentFinishDateTime;

                if ((mbrETAHours == dt.Hour() && mbrETAMinutes < dt.Minute()) || mbrETAHours < dt.Hour())
                {
                    
                    TsMessageDialog.DisplayOk(this, "You can not enter an ETA that is before the jobs planned time of departure: " + dt.ToShortTimeString(), "Message", true);
                    
                    return;
                }
            }

            // The job is flagged and its originating button greyed before the advice is queued.
            // The confirmation is shown on the parent because this form closes next.
            mbrJobStruct.LateSent = true;
            mbrParentButton.ButtonColor = TsDrawingEnums.enmButtonColor.Gray;
            TsCommunications.QueueLateAdvice(mbrJobStruct.DatabaseKey, mbrJobStruct.LegKey, mbrETAHours, mbrETAMinutes, mbrLateReason1.Value, mbrLateReason2.Value, mbrLateNotes.Value, mbrJobStruct.LegStartFinish.ToString(), mbrJobStruct.Server);

            TsMessageDialog.DisplayOk(ParentForm, "Late Advice has been sent", "Message", true);

            CloseQuietly();
        }

        private void mbrETAButton_Click()
        {
            // The dialog writes the chosen time into the ETA button's legend, and it is parsed
            // back from there.
            TsTimeEntryDialog.Display(this, mbrETAHours, mbrETAMinutes, "Enter ETA", mbrETAButton);

            // Without a colon, for example while the legend is still "Enter ETA", the previous
            // hour and minute are kept.
            if (mbrETAButton.getLegend(false).IndexOf(":") != -1)
            {
                mbrETAHours = TsPlatform.PlatformString.ConvertToInt(mbrETAButton.getLegend(false).Split(':')[0]);
                mbrETAMinutes = TsPlatform.PlatformString.ConvertToInt(mbrETAButton.getLegend(false).Split(':')[1]);
            }
        }

        private void mbrBackButton_Click()
        {
            // The prompt appears if the ETA legend has changed or either reason is not blank;
            // notes alone do not trigger it. "Yes" closes the form, and "No" shows it again.
            if (mbrETAButton.getLegend(false) != "Enter ETA" || !string.IsNullOrWhiteSpace(mbrLateReason1.Value) || !string.IsNullOrWhiteSpace(mbrLateReason2.Value))
            {
                if (TsMessageDialog.DisplayYesNo(null, "Are you sure you want to back out without sending the Late Advice?", true))
                {
                    Close();
                    return;
                }
                else
                {
                    Show(false);
                    return;
                }
            }
            else
            {
                Close();
                return;
            }
        }

        public TsJobData.JobDataStructure mbrJobStruct;

        private TsLabel mbrETALegend = new TsLabel("mbrETALegend", "ETA", 0, 0, 220, 20, false, 0, 12, TsLabel.enmGravity.Default, false, true);
        
        private TsButton mbrETAButton = new TsButton("mbrETAButton", 0, 20,
                            220, 40, TsDrawingEnums.enmButtonColor.Blue, "Enter ETA", TsDrawingEnums.enmSymbol.None, true);
        public TsEntryButton mbrLateReason1 = new TsEntryButton("mbrLateReason1", 0,
                            65, 220, 60, "Reason 1", "", TsPersistentSetting.enmKeyBoardOption.None, "", TsJobData.LateReason1Options(), false, false, true, false);

        public TsEntryButton mbrLateReason2 = new TsEntryButton("mbrLateReason2", 0,
                    130, 220, 60, "Reason 2", "", TsPersistentSetting.enmKeyBoardOption.None, "", TsJobData.LateReason2Options(), false, false, true, false);
        public TsEntryButton mbrLateNotes = new TsEntryButton("mbrLateNotes", 0,
                    200, 220, 60, "Notes", "", TsPersistentSetting.enmKeyBoardOption.AlphaNumeric, "", null, false, false, true, false);
        private TsButton mbrSendLateAdvice = new TsButton("mbrSendLateAdvice", 0, 285,
                                220, 40, TsDrawingEnums.enmButtonColor.Red, "Send Late Advice", TsDrawingEnums.enmSymbol.None, true);

        /// <summary>
        /// Because the ETA defaults to the current time, the 00:00 warning in send only applies if
        /// 00:00 was chosen or it is currently midnight.
        /// </summary>
        private int mbrETAHours = TsPlatform.PlatformDateTime.Now().Hour();
        private int mbrETAMinutes = TsPlatform.PlatformDateTime.Now().Minute();
    }
}
