/*
 * Wraps one gray button in a fixed, non-scrolling panel so a value appears as a tappable legend.
 * Tapping it, or calling displayInfo, opens an info dialog with the full legend. The
 * recordFailedTranslateValue flag is passed to both the button and the dialog, so one setting
 * governs both.
 */
using System;

using TsPlatform;
using static TelveTix.TsDrawingEnums;

namespace TelveTix
{
	public class TsValueButton : TsPanel
    {
        public TsButton mbrValueButton;
        private bool recordFailedTranslationValue = true;

        public TsValueButton(string ObjectName, int Left, int Top, int Width, int Height, string theValue, bool recordFailedTranslateValue = true)
            : base(ObjectName, Left, Top, Width, Height, Height, enmScrollOptions.NotScrollable, enmBackoutOptions.DisableBackout, null)

        {
            recordFailedTranslationValue = recordFailedTranslateValue;

            // The button is placed at 0,0 with the panel's own width and height, so it fills the
            // whole panel.
            mbrValueButton = new TsButton("mbrValueButton", 0, 0, Width, Height, enmButtonColor.Gray, theValue, TsDrawingEnums.enmSymbol.None, recordFailedTranslationValue);

            AddObject(mbrValueButton);

            mbrValueButton.Click.AddEventHandler(new mbrValueLabel_Click(), this);
        }

        public string Value
        {
            get
            {
                return mbrValueButton.getLegend(false);
            }

            set
            {
                mbrValueButton.setLegend(value);
            }
        }

        public void displayInfo()
        {
            TsMessageDialog.DisplayInfo(mbrValueButton.ParentForm, mbrValueButton.getLegend(false), recordFailedTranslationValue);
        }

        public void HandleMouseDown()
        {
            mbrValueButton.HandleMouseDown();
        }

        //===============================================================================
        private class mbrValueLabel_Click : TsPlatform.TsEvent.EventHandler
        {
            public override void EventFired(ref object Param1, ref object Param2, ref object Param3)
            {
                try
                {
                    TsValueButton VB = (TsValueButton)ParentObject;
                    TsMessageDialog.DisplayInfo(VB.mbrValueButton.ParentForm, VB.mbrValueButton.getLegend(false), VB.recordFailedTranslationValue);
                }
                catch (Exception ex)
                {
                    // The error goes to ReportError, which keeps only the first exception until
                    // HandleException reports it.
                    TsQuadaBex.ReportError(ex);
                }
            }
        }
    }
}
