/*
 * Shows a full-screen warning with an optional symbol picture and buttons, plays an alert sound,
 * and stays in step with the current system warning. The constructor records the warning text and
 * the application that was in front, and hooks one timer handler onto the shared five-second tick.
 * Each tick re-reads the system warning and triggers closing once the text changes. Both buttons
 * unhook that handler and fire Closed. Back returns to the earlier application, while View opens
 * the messages, job list, job details or on-site screen that the warning refers to.
 */
using TelveTix;
using static TelveTix.TsDrawingEnums;
using TsPlatform;

namespace TelveTix
{
    public class frmAlert : TsForm
    {
        private string mbrWarningMessage;
        private TsButton mbrCloseButton = new TsButton("mbrCloseButton",10,270,105,40,enmButtonColor.Gray,"Back",TsDrawingEnums.enmSymbol.Up,true);
        private TsButton mbrViewButton = new TsButton("mbrViewButton", 125, 270, 105, 40, enmButtonColor.Green, "View", TsDrawingEnums.enmSymbol.None, true);
        private string mbrActiveApp;
        private PlatformDateTime mbrLastAlertStamp;
        /// <summary>
        /// Kept as a field so the very same instance can be removed from the five-second tick when
        /// the form closes.
        /// </summary>
        private mbrSoundTimer_Tick mbrSoundTimer = new mbrSoundTimer_Tick();

        public TsEvent Closed = new TsEvent();

        public frmAlert(TsForm ParentForm, string Message, TsDrawingEnums.enmSymbol BigSymbol, bool DisplayBackButton= true) : base(ParentForm,Message)
        {
            // Without a symbol the label takes a height of 180. With a symbol it shrinks to 80 so
            // the picture fits below it.
            if (BigSymbol == TsDrawingEnums.enmSymbol.None)
            {
                AddObject(new TsLabel("mbrLabel", Message, 10, 75, 220, 180, true, 10, 12, TsLabel.enmGravity.Default, false, true));
            }
            else
            {

                AddObject(new TsLabel("mbrLabel", Message, 10, 75, 220, 80, true, 10, 12, TsLabel.enmGravity.Default, false, true));
                AddObject(new TsPictureBox("mbrIcon", 80, 170, 80, 80, "\\program files\\QuadaBexTS\\bitmaps\\" + BigSymbol.ToString() + ".bmp", false));
            }
            mbrWarningMessage = Message;

            PlatformDeviceLockdown dl = new PlatformDeviceLockdown();
            // Captured now so closing can bring back whichever application the alert interrupted.
            mbrActiveApp = dl.ActiveApplication();

            TsSystemTimers.FormTimer.FiveSecondTick.AddEventHandler(mbrSoundTimer, this);
            var logo = new TsPictureBox("mbrZenvitecLogo", @"\style\" + TelveTix.TsCommunications.Logo);

            AddObject(logo);
            // Only these three symbols have a screen to view, so the View button is added for them
            // alone.
            if (BigSymbol == enmSymbol.PhoneEnvelope || BigSymbol == enmSymbol.TruckLeaving || BigSymbol == enmSymbol.TruckApproaching)
            {
                AddObject(mbrViewButton);
            }

            if (DisplayBackButton)
            {
                AddObject(mbrCloseButton);
            }
            mbrCloseButton.Click.AddEventHandler(new mbrCloseButton_Click(), this);
            mbrViewButton.Click.AddEventHandler(new mbrViewButton_Click(), this);
        }

        public void Show()
        {
            base.Show(false);
            TsPlaySound.PlayAlert();
        }

        private class mbrCloseButton_Click : TsEvent.EventHandler
        {
            public override void EventFired(ref object Param1, ref object Param2, ref object Param3)
            {
                var frmAlert = (frmAlert)ParentObject;

                // Unhooking first stops the tick from polling a form that is already closed.
                TsSystemTimers.FormTimer.FiveSecondTick.RemoveEventHandler(frmAlert.mbrSoundTimer);
                frmAlert.Close();
                frmAlert.Closed.Fire();

                PlatformDeviceLockdown dl = new PlatformDeviceLockdown();
                dl.MessageBeingReceived = false;

                // The application name captured at construction decides which navigation
                // application is restarted, and a name that matches neither ending restarts
                // nothing.
                if (frmAlert.mbrActiveApp.EndsWith("ZenmeFen Navigator"))
                {
                    PlatformZenmeFenInterface tt = new PlatformZenmeFenInterface();
                    tt.StartZenmeFen();  
                }
                if (frmAlert.mbrActiveApp.EndsWith("CoPilot"))
                {
                    PlatformCopilotInterface co = new PlatformCopilotInterface();
                    co.StartCoPilot(true);
                }
            }
        }

        private class mbrSoundTimer_Tick : TsEvent.EventHandler
        {
            public override void EventFired()
            {
                var frmAlert = (frmAlert)ParentObject;

                string WarningMessage = "";
                TsDrawingEnums.enmSymbol WarningSymbol = TsDrawingEnums.enmSymbol.None;
                TsSystemWarning.GetWarning();
                WarningMessage = TsSystemWarning.WarningText;
                WarningSymbol = TsSystemWarning.WarningIcon;
                // A different warning text means this alert is stale, so the close-button logic is
                // triggered.
                if (frmAlert.mbrWarningMessage != WarningMessage)
                {
                    new mbrCloseButton_Click().EventFired();
                }
                else if (WarningSymbol == TsDrawingEnums.enmSymbol.BatteryCharging)
                {

                    // A charging warning repeats the sound at most once every 900 seconds, which
                    // is 15 minutes. The stamp starts null, so the first matching tick plays at
                    // once.
                    if (frmAlert.mbrLastAlertStamp == null || PlatformDateTime.Now().Subtract(frmAlert.mbrLastAlertStamp).TotalSeconds() > 900)
                    {
                        frmAlert.mbrLastAlertStamp = PlatformDateTime.Now();

                        TsPlaySound.PlayAlert();
                    }
                }
            }
        }

        private class mbrViewButton_Click : TsEvent.EventHandler
        {
            public override void EventFired(ref object Param1, ref object Param2, ref object Param3)
            {
                var frmAlert = (frmAlert)ParentObject;

                TsSystemTimers.FormTimer.FiveSecondTick.RemoveEventHandler(frmAlert.mbrSoundTimer);
                frmAlert.CloseQuietly();
                frmAlert.Closed.Fire();

                // Routing uses a case-sensitive substring of the warning text, checked in order,
                // so "2 new messages and jobs" opens the message screen.
                if (frmAlert.mbrWarningMessage.IndexOf("messages")!=-1)
                {
                    new frmMessages(frmAlert.ParentForm, frmAlert.mbrViewButton).Show(false);
                }
                else if (frmAlert.mbrWarningMessage.IndexOf("jobs") != -1)
                {
                    new frmJobList(frmAlert.ParentForm).Show(false);
                }
                else
                {
                    // Walks up the parent chain to the nearest job-details or on-site form and
                    // uses that form's parent, so the new job screen takes its place instead of
                    // stacking on top. If no such form is found, the alert's own parent is used.
                    TsForm FormList = frmAlert.ParentForm;
                    TsForm ParentForm = null;
                    while (FormList != null)
                    {
                        if (FormList is frmJobDetails || FormList is frmOnSite)
                        {
                            ParentForm = FormList.ParentForm;
                            break;
                        }
                        FormList = FormList.ParentForm;
                    }

                    if (ParentForm == null)
                    {
                        ParentForm = frmAlert.ParentForm;
                    }

                    var jd = TsJobData.GetFirstJobInWarningList();

                    if (TsJobData.IsOnSite())
                    {
                        // Asterisks are stripped from the address before it is passed on.
                        new frmOnSite(jd.Address.Replace("*",""),ref ParentForm, jd).Show(false);
                    }
                    else
                    {
                        new frmJobDetails(jd.Address.Replace("*", ""),ParentForm,jd).Show(false);
                    }
                }
            }
        }
        
    }
}
