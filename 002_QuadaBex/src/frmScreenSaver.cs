namespace TelveTix
{
    using TsPlatform;

    /// <summary>The screen saver (Act_ScreenSaver): the time of day, or the drive time remaining, above the logo; a tap closes it.</summary>
    public class frmScreenSaver : TsForm
    {
        private TsLabel mbrTopMessage = new TsLabel("mbrTopMessage", "", 10, 10, 220, 60, false, 10, 24, TsLabel.enmGravity.Default, false, false);
        private PlatformDateTime mbrShownStamp = PlatformDateTime.Now();

        public frmScreenSaver(TsForm ParentForm) : base(ParentForm, "Screen Saver")
        {
            AddObject(mbrTopMessage);
            AddObject(new TsPictureBox("mbrZenvitecLogo", @"\style\" + TsCommunications.Logo));
            new mbrTimer_Tick { ParentObject = this }.EventFired();
            TsSystemTimers.FormTimer.OneSecondTick.AddEventHandler(new mbrTimer_Tick(), this);
        }

        private class mbrTimer_Tick : TsEvent.EventHandler
        {
            public override void EventFired()
            {
                var frmScreenSaver = (frmScreenSaver)ParentObject;
                if (TsObject.LastClickTime.Ticks() > frmScreenSaver.mbrShownStamp.Ticks())
                {
                    TsSystemTimers.FormTimer.OneSecondTick.RemoveEventHandler(this);
                    frmScreenSaver.Close();
                    return;
                }
                PlatformTimeSpan driveTime = TsTimeManagement.DrivingTimeRemaining();
                frmScreenSaver.mbrTopMessage.setLegend(TsPersistentSettings.ScreenSaverTime.Value == "Drive Time Remaining"
                    ? driveTime.Hours() + ":" + driveTime.Minutes().ToString("00") : PlatformDateTime.Now().ToShortTimeString());
            }
        }
    }
}
