/*
 * Collects an estimated time of departure, a reason and notes for a delay on a job, and queues
 * them as a delay advice for that job's leg and server. The ETD starts at the current hour and
 * minute, and it is replaced whenever the time dialog writes an H:M legend onto the ETD button.
 * Sending needs a reason; it marks the job structure as delay-sent, queues the message and closes.
 * The back button is rewired so that leaving with anything entered asks for confirmation first.
 */
using System;

using EventHandler = TsPlatform.TsEvent.EventHandler;

namespace TelveTix
{
    public class frmDelayAdvice : TsPanelForm
    {
        private TsJobData.JobDataStructure mbrJobStruct;
        /// <summary>
        /// The ETD starts at the time the form is built, so the 00:00 TBA case arises only when
        /// midnight is current or is chosen.
        /// </summary>
        private int mbrETDHours = TsPlatform.PlatformDateTime.Now().Hour();
        private int mbrETDMinutes = TsPlatform.PlatformDateTime.Now().Minute();
        private TsLabel mbrETDLegend = new TsLabel("mbrETDLegend", "ETD", 0, 0, 220, 20, false, 0, 12, TsLabel.enmGravity.Default, false, true);
        private TsButton mbrETDButton = new TsButton("mbrETDButton", 0, 20, 220, 40, TsDrawingEnums.enmButtonColor.Blue, "Enter ETD", TsDrawingEnums.enmSymbol.None, true);
        /// <summary>
        /// Its options come from TsJobData.DelayOptions(), and the send handler refuses to queue
        /// while its value is empty.
        /// </summary>
        public TsEntryButton mbrDelayReason = 
            new TsEntryButton("mbrDelayReason", 0, 65, 220, 60, "Reason", "", TsPlatform.TsPersistentSetting.enmKeyBoardOption.None, "",
                TsJobData.DelayOptions());

        public TsEntryButton mbrDelayNotes =
            new TsEntryButton("mbrDelayNotes", 0, 130, 220, 60, "Notes", "",
                TsPlatform.TsPersistentSetting.enmKeyBoardOption.AlphaNumeric, "");

        private TsButton mbrSendDelay;
        private string mbrDelayAdviceName = "Delay Advice";

        public frmDelayAdvice(TsForm ParentForm, TsJobData.JobDataStructure theJobStruct) : base(ParentForm,
            "Delay Advice", TsPanel.enmBackoutOptions.EnableBackout, true)
        {
            mbrJobStruct = theJobStruct;
            // A non-blank DelayAdviceRenamed setting replaces the name in the title, the send
            // button and the sent confirmation.
            mbrDelayAdviceName = (string.IsNullOrWhiteSpace(TsStateSettings.DelayAdviceRenamed) ? mbrDelayAdviceName : TsStateSettings.DelayAdviceRenamed);
            SetTopLabelLegend(mbrDelayAdviceName);
            mbrSendDelay = new TsButton("mbrSendDelay", 0, 200, 220, 40, TsDrawingEnums.enmButtonColor.Red, "Send " + mbrDelayAdviceName,
                TsDrawingEnums.enmSymbol.None, true);
            Panel.AddObject(mbrETDLegend);
            Panel.AddObject(mbrETDButton);
            Panel.AddObject(mbrDelayReason);
            Panel.AddObject(mbrSendDelay);
            Panel.AddObject(mbrDelayNotes);

            // Clearing first removes the panel's default back behaviour, so only the confirmation
            // check below runs.
            Panel.BackButton.Click.ClearEventHandlers();
            Panel.BackButton.Click.AddEventHandler(
                new Action(mbrBackButton_Click));


            mbrSendDelay.Click.AddEventHandler(
                new Action(mbrSendDelay_Click));

            mbrETDButton.Click.AddEventHandler(
                new Action(mbrETDButton_Click));
        }

        void mbrSendDelay_Click()
        {
            if (string.IsNullOrEmpty(mbrDelayReason.Value))
            {
                TsMessageDialog.DisplayOk(this, "You must enter a Reason for the delay", "Message", true);
            }
            else
            {
                // Zero hours and zero minutes count as no ETD. The user is warned, but the advice
                // is still sent.
                if ((mbrETDHours == 0) && (mbrETDMinutes == 0))
                {
                    TsMessageDialog.DisplayOk(this,
                        "No ETD has been entered. ETD will be assumed to be TBA (To Be Advised)", "Message", true);
                }

                mbrJobStruct.DelaySent = true;

                TsCommunications.QueueDelayAdvice(mbrJobStruct.DatabaseKey, mbrJobStruct.LegKey, mbrETDHours,
                    mbrETDMinutes,
                    mbrDelayReason.Value, mbrDelayNotes.Value, mbrDelayAdviceName, mbrJobStruct.Server);
                // The confirmation is shown on the parent form because this form is closed next.
                TsMessageDialog.DisplayOk(ParentForm, mbrDelayAdviceName + " has been sent", "Message", true);
                CloseQuietly();
            }
        }

        private void mbrETDButton_Click()
        {

            // The dialog writes the chosen time onto mbrETDButton's legend. A legend of 14:05
            // splits into hours 14 and minutes 5, while a legend with no colon, such as the
            // initial Enter ETD, leaves both values unchanged.
            TsTimeEntryDialog.Display(this, mbrETDHours, mbrETDMinutes, "Enter ETD", mbrETDButton);
            if (mbrETDButton.getLegend(false).IndexOf(":") != -1)
            {
                mbrETDHours = TsPlatform.PlatformString.ConvertToInt(mbrETDButton.getLegend(false).Split(':')[0]);
                mbrETDMinutes = TsPlatform.PlatformString.ConvertToInt(mbrETDButton.getLegend(false).Split(':')[1]);
            }
        }

        private void mbrBackButton_Click()
        {
            // Any entry triggers the prompt: a changed ETD legend, or a non-blank reason or notes.
            // Yes closes the form and No shows it again.
            if ((mbrETDButton.getLegend(false) != "Enter ETD") ||
                (!string.IsNullOrWhiteSpace(mbrDelayReason.Value) ||
                (!string.IsNullOrWhiteSpace(mbrDelayNotes.Value))))
            {
                if (TsMessageDialog.DisplayYesNo(null,
                        "Are you sure you want to back out without sending the Delay Advice?", true))
                {
                    Close();
                }
                else
                {
                    Show(false);
                }
            }
            else
            {
                Close();
            }
        }
    }
}
