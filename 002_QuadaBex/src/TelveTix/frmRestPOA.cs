/*
 * Panel form shown while the driver is in Rest or POA mode. A large clock shows the time since the
 * last mode change. Below it are per-shift totals for driving, rest, POA and other work, the total
 * shift time and, when GPS is available, the driving time remaining. SetTimes reads all these
 * values from TsTimeManagement, once in the constructor and then on every sixty-second timer tick.
 * The Return to Work button asks for confirmation, switches the mode to Work and closes the form.
 * The Options button opens the main menu in its RestPOA variant with this form as parent.
 */
using System;
using EventHandler = TsPlatform.TsEvent.EventHandler;
using static TsPlatform.TsSystemTimers;

namespace TelveTix
{
    public class frmRestPOA : TsPanelForm
    {
        private TsTimeDisplay mbrClock = new TsTimeDisplay("mbrClock", 0, 0, 220, 100, 8);
        private TsButton mbrMenuButton = new TsButton("mbrMenuButton", 0, 110, 220, 40, TsDrawingEnums.enmButtonColor.Blue, "Options", TsDrawingEnums.enmSymbol.List, true);
        private TsButton mbrWorkButton = new TsButton("mbrWorkButton", 0, 160, 220, 40, TsDrawingEnums.enmButtonColor.Amber, "Return to Work", TsDrawingEnums.enmSymbol.Hammers, true);
        /// <summary>
        /// Symbol bitmaps loaded from fixed device paths label each totals row.
        /// </summary>
        private TsPictureBox mbrTotalDrivingLabel = new TsPictureBox("mbrTotalDrivingLabel", 10, 210, 40, 40, "\\program files\\QuadaBexTS\\bitmaps\\SymbolWheel.bmp", false);
        private TsPictureBox mbrTotalRestLabel = new TsPictureBox("mbrTotalRestLabel", 10, 280, 40, 40, "\\program files\\QuadaBexTS\\bitmaps\\SymbolBed.bmp", false);
        private TsPictureBox mbrTotalPOALabel = new TsPictureBox("mbrTotalPOALabel", 10, 350, 40, 40, "\\program files\\QuadaBexTS\\bitmaps\\SymbolPOA.bmp", false);
        private TsPictureBox mbrTotalWorkLabel = new TsPictureBox("mbrTotalWorkLabel", 10, 410, 40, 40, "\\program files\\QuadaBexTS\\bitmaps\\SymbolHammers.bmp", false);
        private TsLabel mbrTotalShiftLabel = new TsLabel("mbrTotalShiftLabel", "Tot", 0, 490, 60, 20, false, 0, 10, TsLabel.enmGravity.Default, false, true);
        private TsLabel mbrDtrLabel = new TsLabel("mbrDtrLabel", "DTR", 0, 560, 60, 20, false, 0, 10, TsLabel.enmGravity.Default, false, true);
        private TsTimeDisplay mbrTotalDrivingClock = new TsTimeDisplay("mbrTotalDrivingClock", 70, 200, 150, 60, 5);
        private TsTimeDisplay mbrTotalRestClock = new TsTimeDisplay("mbrTotalRestClock", 70, 270, 150, 60, 5);
        private TsTimeDisplay mbrTotalPOAClock = new TsTimeDisplay("mbrTotalPOAClock", 70, 340, 150, 60, 5);
        private TsTimeDisplay mbrTotalWorkClock = new TsTimeDisplay("mbrTotalWorkClock", 70, 400, 150, 60, 5);
        private TsTimeDisplay mbrTotalShiftclock = new TsTimeDisplay("mbrTotalShiftclock", 70, 470, 150, 60, 5);
        private TsTimeDisplay mbrDtrclock = new TsTimeDisplay("mbrDtrclock", 70, 540, 150, 60, 5);
        /// <summary>
        /// Shared GPS instance. It is read once in the constructor to decide whether the
        /// driving-time-remaining row appears.
        /// </summary>
        private TsPlatform.PlatformGps mbrPlatformGps = TsPlatform.PlatformGps.Instance;
        private class mbrWorkButton_Click : EventHandler
        {
            public override void EventFired(ref object Param1, ref object Param2, ref object Param3)
            {
                var mbrForm = (frmRestPOA)ParentObject;
                // The form is hidden while the dialog is up. If the user cancels, the form is
                // shown again and the mode is left unchanged.
                mbrForm.Hide();

                if (TsMessageDialog.DisplayConfirm(null, "Please ensure that Work is selected on the Tacho Mode Switch", "OK", TsDrawingEnums.enmButtonColor.Amber, TsDrawingEnums.enmSymbol.Hammers))
                {
                    // On confirmation, the mode is set to Work before the form closes.
                    TsTimeManagement.SetModeToWork();
                    FormTimer.SixtySecondTick.RemoveEventHandler(this);
                    mbrForm.Close();
                }
                else
                {
                    mbrForm.Show(false);
                }
            }
        }

        private class mbrMenuButton_Click : EventHandler
        {
            public override void EventFired(ref object Param1, ref object Param2, ref object Param3)
            {
                var mbrForm = (frmRestPOA)ParentObject;
                new frmMainMenu(mbrForm, frmMainMenu.enmMenuTypes.RestPOA).Show(false);
            }
        }

        private class mbrTimer_Tick : EventHandler
        {
            public override void EventFired()
            {
                // Sixty-second callback that recomputes every time value and repaints, so the
                // clocks advance while the form is open.
                var mbrForm = (frmRestPOA)ParentObject;
                mbrForm.SetTimes();
                mbrForm.Refresh();
            }
        }

        public frmRestPOA(TsForm ParentForm, string Title) : base(ParentForm, Title, TsPanel.enmBackoutOptions.DisableBackout, true)
        {
            // The title picks the big clock's legend: Rest, or the configured POA legend. Any
            // other title leaves the default legend.
            if (Title == "Rest")
            {
                mbrClock.LhLegend = "Time in this Rest";
            }
            else if (Title == TsCommunications.POALegend())
            {
                mbrClock.LhLegend = "Time in this " + TsCommunications.POALegend();
            }
            Panel.AddObject(mbrClock);
            Panel.AddObject(mbrMenuButton);
            Panel.AddObject(mbrWorkButton);
            Panel.AddObject(mbrTotalDrivingLabel);
            Panel.AddObject(mbrTotalDrivingClock);
            Panel.AddObject(mbrTotalRestLabel);
            Panel.AddObject(mbrTotalRestClock);
            Panel.AddObject(mbrTotalPOALabel);
            Panel.AddObject(mbrTotalPOAClock);
            Panel.AddObject(mbrTotalWorkLabel);
            Panel.AddObject(mbrTotalWorkClock);
            Panel.AddObject(mbrTotalShiftLabel);
            Panel.AddObject(mbrTotalShiftclock);
            // With no GPS the driving-time-remaining row is left off the panel, though SetTimes
            // still sets its value.
            if (mbrPlatformGps.CurrentGpsOption() != "NO GPS")
            {
                Panel.AddObject(mbrDtrLabel);
                Panel.AddObject(mbrDtrclock);
            }
            // Values are set before the timer is subscribed, so the clocks are filled at once
            // instead of after the first minute.
            SetTimes();
            FormTimer.SixtySecondTick.AddEventHandler(new mbrTimer_Tick(), this);

            mbrWorkButton.Click.AddEventHandler(new mbrWorkButton_Click(), this);
            mbrMenuButton.Click.AddEventHandler(new mbrMenuButton_Click(), this);
        }

        private void SetTimes()
        {
            // The big clock shows the current stint. The other clocks are shift totals per tacho
            // state, with OtherTime feeding the work total.
            mbrClock.setTimeValue(TsTimeManagement.TimeSinceLastModeChange());
            mbrTotalDrivingClock.setTimeValue(TsTimeManagement.TimeThisShift(TsTimeManagement.enmTachoStates.Driving));
            mbrTotalWorkClock.setTimeValue(TsTimeManagement.TimeThisShift(TsTimeManagement.enmTachoStates.OtherTime));
            mbrTotalRestClock.setTimeValue(TsTimeManagement.TimeThisShift(TsTimeManagement.enmTachoStates.Rest));
            mbrTotalPOAClock.setTimeValue(TsTimeManagement.TimeThisShift(TsTimeManagement.enmTachoStates.POA));
            mbrTotalShiftclock.setTimeValue(TsTimeManagement.TotalTimeThisShift());

            mbrDtrclock.setTimeValue(TsTimeManagement.DrivingTimeRemaining());
        }

    }
}
