/*
 * Shows the defects already recorded for one check category as a list of red buttons, each
 * carrying its DefectStruct, and opens a details form for whichever defect the driver taps.
 */
using System;
using System.Linq;
using TsPlatform;
using static TelveTix.TsCommunications;
using static TelveTix.TsDrawingEnums;

namespace TelveTix
{
    public class frmCheckView : TsPanelForm
    {
        TsButtonList mbrDefectList;

        public frmCheckView(TsForm ParentForm, string CheckCategory, PlatformArrayList<DefectStruct> ExistingDefects) : base(ParentForm, CheckCategory, TsPanel.enmBackoutOptions.EnableBackout, true)
        {
            mbrDefectList = new TsButtonList(this.Panel, 5);

            for (int counter = 0; counter < ExistingDefects.Count(); counter++)
            {
                DefectStruct CurrentDefect = ExistingDefects[counter];

                // The defect itself is stored as the button's data object. The click handler gets
                // it back in Param1 and casts it to DefectStruct, so only DefectStruct values may
                // be added to this list.
                mbrDefectList.Add(CurrentDefect.SubCategory, CurrentDefect, enmButtonColor.Red, enmSymbol.None, true);
            }

            mbrDefectList.ButtonClicked.AddEventHandler(new mbrDefectList_ButtonClicked(),this);
        }

        class mbrDefectList_ButtonClicked : TsPlatform.TsEvent.EventHandler
        {
            public override void EventFired(ref object Param1, ref object Param2)
            {
                object CurrentButton = Param1;

                frmCheckView lclForm = ((frmCheckView)ParentObject);

                frmShowDefectDetails ShowDefects = new frmShowDefectDetails((DefectStruct)CurrentButton, lclForm);
                ShowDefects.Show(false);
            }
        }

    }
}
