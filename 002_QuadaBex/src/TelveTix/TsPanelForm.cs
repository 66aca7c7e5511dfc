/*
 * A form with a title label above a scrollable panel, whose back-out is relayed to the form's own
 * BackOut event. Subscribers receive a bool by reference, initially true. If it is still true
 * afterwards, the form closes, except when mbrDialogResult is 10; then it is changed to 5 instead.
 */
using System;
using TsPlatform;
using static TelveTix.TsPanel;
using static TelveTix.TsDrawingEnums;

namespace TelveTix
{
    public class TsPanelForm : TsForm
    {
        private TsPanel mbrPanel;
        public TsLabel mbrTopLabel;
        public TsPanel Panel
        {
            get { return mbrPanel; }
        }
        public TsEvent BackOut = new TsEvent(1);
        public TsPanelForm(TsForm ParentTsForm, string Name, enmBackoutOptions BackoutOption = enmBackoutOptions.EnableBackout, bool recordFailedTranslate = true) : base(ParentTsForm, Name)
        {
            bool recordFailedTranslation = recordFailedTranslate;

            // Created before the panel so the panel receives this label and shows its page counter
            // in it.
            mbrTopLabel = new TsLabel("mbrTopLabel", Name, 10, 10, 220, 40, true, 10, 12, TsLabel.enmGravity.Default, false, recordFailedTranslation);
            // Step 200 equals the panel height, so each Back or More click moves one full view.
            mbrPanel = new TsPanel("mbrPanel", 10, 60, 220, 200, 200, enmScrollOptions.Scrollable, BackoutOption, this, ref mbrTopLabel);

            AddObject(mbrTopLabel);
            AddObject(mbrPanel);
            mbrPanel.BackOut.AddEventHandler(new mbrPanel_BackOut(), this);
        }

        protected void SetTopLabelLegend(string value)
        {
            mbrTopLabel.setLegend(value);
        }

        public void SetBackOutOption(enmBackoutOptions value)
        {
            Panel.BackoutOption = value;
        }

        private class mbrPanel_BackOut : TsEvent.EventHandler
        {
            public override void EventFired()
            {
                TsPanelForm ThisPanelForm = (TsPanelForm)ParentObject;
                object o_xObject = (object)true;
                ThisPanelForm.BackOut.Fire(ref o_xObject);
                // A handler that sets the value to false cancels closing.
                if (bool.Parse(o_xObject.ToString()))
                {
                    if (ThisPanelForm.mbrDialogResult == 10)
                    {
                        ThisPanelForm.mbrDialogResult = 5;
                    }
                    else
                    {
                        ThisPanelForm.Close();
                    }
                    
                }
            }
        }
    }
}
