/*
 * Dialog that shows the container and seal entry buttons with an OK button. Pressing OK hands
 * control back to the parent on-site form's completion step.
 */
using System;
using static TelveTix.TsDrawingEnums;

namespace TelveTix
{
   public class frmContainerAndSeal : TsPanelForm
    {
        public frmContainerAndSeal(TsForm parentForm, TsJobData.JobDataStructure jobStruct,
           TsEntryButton containerNumber, TsEntryButton sealNumber)
           : base(parentForm, "Container & Seal Numbers", TsPanel.enmBackoutOptions.EnableBackout, true)
        {
            Panel.AddObjects(containerNumber, sealNumber, new TsButton("mbrOkButton", "OK", true, TsDrawingEnums.enmButtonColor.Green, TsDrawingEnums.enmSymbol.None).Click.AddEventHandler(new Action(OkButtonClicked)));
        }

        private void OkButtonClicked()
        {
          // Hides itself, runs the parent's completion step, then closes quietly.
          Hide();
          frmOnSite parentForm = ParentForm as frmOnSite;
            parentForm.CompleteButton_Click();
            CloseQuietly();
        }
    }
}
