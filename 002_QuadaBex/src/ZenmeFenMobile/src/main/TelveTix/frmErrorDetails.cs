/*
 * Asks for error quantity, type and urgency and hands the values back through the ref parameters
 * of ShowError. When no urgency list is available, the quantity and urgency fields are hidden and
 * hold fixed values of "1" and "Urgent". The OK button appears only once every visible field has a
 * value. ShowError attaches the handlers, shows the form modally, copies values back only on OK,
 * then closes the form.
 */
using static TsPlatform.TsEvent;

namespace TelveTix
{
    public class frmErrorDetails : TsPanelForm
    {
        private TsEntryButton mbrQuantity = new TsEntryButton("mbrQuantity", 0, 0, 220, 60, "Quantity", "", TsPlatform.TsPersistentSetting.enmKeyBoardOption.NumericNoDecimal, "", null, false, false, true, false);
        private TsEntryButton mbrErrorType = new TsEntryButton("mbrErrorType", 0, 65, 220, 60, "Error type", "", TsPlatform.TsPersistentSetting.enmKeyBoardOption.None, "", TsJobData.getErrorTypes(), false, false, true, false);
        private TsEntryButton mbrUrgency = new TsEntryButton("mbrUrgency", 0, 130, 220, 60, "Urgency", "", TsPlatform.TsPersistentSetting.enmKeyBoardOption.None, "", TsJobData.getErrorUrgencies(), false, false, true, false);
        private TsButton mbrOkButton = new TsButton("mbrOkButton", 125, 270, 105, 40, TsDrawingEnums.enmButtonColor.Green, "OK", TsDrawingEnums.enmSymbol.None, true);

        public frmErrorDetails(TsForm ParentForm, string Title)
            : base(ParentForm, "Error Details", TsPanel.enmBackoutOptions.EnableBackout, true)
        {
            // Both the quantity and urgency fields depend on the urgency list; when it is null
            // they are hidden but given defaults, so the OK check and the ref outputs still have
            // values.
            if (TsJobData.getErrorUrgencies() != null)
                this.Panel.AddObject(this.mbrQuantity);
            else
            {
                this.mbrQuantity.Value = "1";
                this.mbrQuantity.Visible = false;
            }
            this.Panel.AddObject(this.mbrErrorType);
            if (TsJobData.getErrorUrgencies() != null)
                this.Panel.AddObject(this.mbrUrgency);
            else
            {
                this.mbrUrgency.Value = "Urgent";
                this.mbrUrgency.Visible = false;
            }
            // Starts hidden; EntryButton_ValueChanged shows it once the inputs are complete.
            this.mbrOkButton.Visible = false;
            this.Panel.AddObject(this.mbrOkButton);
        }

        public void ShowError(ref string Quantity, ref string ErrorType, ref string Urgency)
        {
            this.mbrOkButton.Click.AddEventHandler(new mbrOkButton_Click(), this);
            this.mbrQuantity.ValueChanged.AddEventHandler(new EntryButton_ValueChanged(), this);
            this.mbrErrorType.ValueChanged.AddEventHandler(new EntryButton_ValueChanged(), this);
            this.mbrUrgency.ValueChanged.AddEventHandler(new EntryButton_ValueChanged(), this);
            // Previous values are restored only when Quantity is non-empty, and in that case the
            // error type and urgency passed in are applied as given.
            if (!string.IsNullOrEmpty(Quantity))
            {
                this.mbrQuantity.Value = Quantity;
                this.mbrErrorType.Value = ErrorType;
                this.mbrUrgency.Value = Urgency;
            }
            this.ShowDialog(false);
            // Any other result, such as backing out, leaves the caller's three strings unchanged.
            if (mbrDialogResult == TsForm.enmDialogResults.OK)
            {
                Quantity = this.mbrQuantity.Value;
                ErrorType = this.mbrErrorType.Value;
                Urgency = this.mbrUrgency.Value;
            }
            this.Close();
        }

        private class mbrCancelButton_Click : EventHandler
        {
            public override void EventFired(ref object Param1, ref object Param2, ref object Param3)
            {
                ((frmErrorDetails)this.ParentObject).mbrDialogResult = TsForm.enmDialogResults.Back;
            }
        }

        private class mbrOkButton_Click : EventHandler
        {
            public override void EventFired(ref object Param1, ref object Param2, ref object Param3)
            {
                ((frmErrorDetails)this.ParentObject).mbrDialogResult = TsForm.enmDialogResults.OK;
            }
        }

        private class EntryButton_ValueChanged : EventHandler
        {
            public override void EventFired(ref object Param1)
            {
                frmErrorDetails ParentObject = (frmErrorDetails)this.ParentObject;
                // OK shows when quantity and urgency are each filled or hidden and the error type
                // is filled; with both hidden, choosing an error type alone is enough.
                ParentObject.mbrOkButton.Visible = (!string.IsNullOrEmpty(ParentObject.mbrQuantity.Value) || !ParentObject.mbrQuantity.Visible) && (!string.IsNullOrEmpty(ParentObject.mbrUrgency.Value) || !ParentObject.mbrUrgency.Visible) && !string.IsNullOrEmpty(ParentObject.mbrErrorType.Value);
            }
        }
    }
}
