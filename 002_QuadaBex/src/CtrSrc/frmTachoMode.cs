/*
 * Offers two buttons that switch the tacho time mode, one to rest and one to the mode named by
 * TsCommunications.POALegend(). The click handler tells the buttons apart by legend text and asks
 * for confirmation where needed. It then sets the mode and opens frmRestPOA on the parent form, or
 * shows the parent again on cancel. After either button, this form closes quietly.
 */
namespace TelveTix;

using TsPlatform;

public class frmTachoMode : TsPanelForm
{
    private TsButtonList mbrButtonList;

    public frmTachoMode(TsForm ParentForm)
        : base(ParentForm, "Tacho", TsPanel.enmBackoutOptions.EnableBackout)
    {
        this.mbrButtonList = new TsButtonList(this.Panel, 5);
        this.mbrButtonList.Add("Start Rest", null, TsDrawingEnums.enmButtonColor.Amber, TsDrawingEnums.enmSymbol.Bed);
        this.mbrButtonList.Add("Start " + TsCommunications.POALegend(), null, TsDrawingEnums.enmButtonColor.Amber, TsDrawingEnums.enmSymbol.POA);
        this.mbrButtonList.ButtonClicked.AddEventHandler(new mbrButtonList_ButtonClicked(), this);
    }

    private class mbrButtonList_ButtonClicked : TsEvent.EventHandler
    {
        public override void EventFired(ref object ByValtheTag, ref object Param2)
        {
            TsButton Button;
            frmTachoMode Form;

            Button = (TsButton)Param2;
            Form = (frmTachoMode)this.ParentObject;
            // Matching relies on the legend text being identical to the strings passed to Add in
            // the constructor.
            if (Button.getLegend(false) == "Start Rest")
            {
                if (TsMessageDialog.DisplayConfirm(null, "Please ensure that Rest is selected on the Tacho Mode Switch", "OK", TsDrawingEnums.enmButtonColor.Amber, TsDrawingEnums.enmSymbol.Bed, true))
                {
                    TsTimeManagement.SetModeToRest();
                    new frmRestPOA(Form.ParentForm, "Rest").Show();
                }
                else
                {
                    Form.ParentForm.Show();
                }
            }
            else if (Button.getLegend(false) == "Start " + TsCommunications.POALegend())
            {
                // The confirmation appears only when the legend is exactly "POA". Any other legend
                // switches mode without asking, because || stops at the first true operand.
                if (TsCommunications.POALegend() != "POA" ||
                    TsMessageDialog.DisplayConfirm(null, "Please ensure that POA is selected on the Tacho Mode Switch", "OK", TsDrawingEnums.enmButtonColor.Amber, TsDrawingEnums.enmSymbol.POA, true))
                {
                    TsTimeManagement.SetModeToPOA();
                    new frmRestPOA(Form.ParentForm, TsCommunications.POALegend()).Show();
                }
                else
                {
                    Form.ParentForm.Show();
                }
            }

            Form.CloseQuietly();
        }
    }
}
