/*
 * Shows a header and disclaimer text with Back and OK buttons, and records which one closed the
 * form in its dialog result for the caller to read. The View All button starts hidden. It is
 * revealed only when the main message label raises its RowsHidden event, meaning part of the text
 * did not fit. Tapping it then opens the full text in a paged message form on top of this one.
 */
using static TsPlatform.TsEvent;

namespace TelveTix
{
    public class frmDisclaimer : TsForm
    {
        private TsLabel mbrTopLabel = new TsLabel("mbrTopLabel", "", 10, 10, 220, 60, true, 10, 12, TsLabel.enmGravity.Default, false, true);
        private TsLabel mbrMainMessage = new TsLabel("mbrMainMessage", "", 10, 80, 220, 130, true, 5, 12, TsLabel.enmGravity.Default, false, true);
        public TsButton mbrViewAllButton = new TsButton("mbrViewAllButton", 10, 220, 220, 40, TsDrawingEnums.enmButtonColor.Gray, "View All", TsDrawingEnums.enmSymbol.None, true);
        private TsButton mbrBackButton = new TsButton("mbrBackButton", 10, 270, 105, 40, TsDrawingEnums.enmButtonColor.Gray, "Back", TsDrawingEnums.enmSymbol.Up, true);
        private TsButton mbrOKButton = new TsButton("mbrOKButton", 125, 270, 105, 40, TsDrawingEnums.enmButtonColor.Green, "OK", TsDrawingEnums.enmSymbol.None, true);

        public frmDisclaimer(TsForm ParentForm, string Header, string Disclaimer)
            : base(ParentForm, "Disclaimer")
        {
            this.mbrTopLabel.setLegend(Header);
            this.mbrMainMessage.setLegend(Disclaimer);
            // Hidden here and made visible only by the RowsHidden handler, so a disclaimer that
            // fits never shows the button.
            this.mbrViewAllButton.Visible = false;

            this.AddObject(this.mbrTopLabel);
            this.AddObject(this.mbrMainMessage);
            this.AddObject(this.mbrViewAllButton);
            this.AddObject(this.mbrBackButton);
            this.AddObject(this.mbrOKButton);

            this.mbrBackButton.Click.AddEventHandler(new mbrBackButton_Click(), this);
            this.mbrOKButton.Click.AddEventHandler(new mbrOKButton_Click(), this);
            this.mbrViewAllButton.Click.AddEventHandler(new mbrViewAll_Click(), this);
            this.mbrMainMessage.RowsHidden.AddEventHandler(new mbrMainMessage_RowsHidden(), this);
        }

        private class mbrBackButton_Click : EventHandler
        {
            public override void EventFired(ref object Param1, ref object Param2, ref object Param3)
            {
                frmDisclaimer frmDisclaimer = (frmDisclaimer)this.ParentObject;
                // Back and OK differ only in the result they store before closing; the caller
                // tells acceptance from refusal by this value.
                frmDisclaimer.mbrDialogResult = TsForm.enmDialogResults.Back;
                frmDisclaimer.Close();
            }
        }

        private class mbrOKButton_Click : EventHandler
        {
            public override void EventFired(ref object Param1, ref object Param2, ref object Param3)
            {
                frmDisclaimer frmDisclaimer = (frmDisclaimer)this.ParentObject;
                frmDisclaimer.mbrDialogResult = TsForm.enmDialogResults.OK;
                frmDisclaimer.Close();
            }
        }

        private class mbrViewAll_Click : EventHandler
        {
            public override void EventFired(ref object Param1, ref object Param2, ref object Param3)
            {
                frmDisclaimer frmDisclaimer = (frmDisclaimer)this.ParentObject;
                // Reads the text back from the label rather than keeping a copy, so the paged view
                // shows what the label holds; this form stays open underneath.
                new frmPagedMessage(frmDisclaimer, frmDisclaimer.mbrMainMessage.getLegend(false), "Disclaimer", true).Show(false);
            }
        }

        private class mbrMainMessage_RowsHidden : EventHandler
        {
            public override void EventFired()
            {
                frmDisclaimer frmDisclaimer = (frmDisclaimer)this.ParentObject;
                // Only ever turns the button on; nothing in this form hides it again.
                frmDisclaimer.mbrViewAllButton.Visible = true;
            }
        }
    }
}
