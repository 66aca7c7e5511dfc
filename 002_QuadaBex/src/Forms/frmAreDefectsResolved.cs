/*
 * Asks whether defects already recorded for a vehicle category are resolved, and lists those
 * defects below the question. The Yes and No buttons set the form's dialog result to 1 and 2.
 * Tapping a listed defect opens its details form with this form as parent.
 */
using System;
using TsPlatform;

namespace TelveTix
{
	public class frmAreDefectsResolved : TsPanelForm
	{
		TsButton mbrYesButton;
		TsButton mbrNoButton;
		TsButtonList mbrDefectList;

		public frmAreDefectsResolved(TsForm ParentForm, string CheckCategory, PlatformArrayList<TsCommunications.DefectStruct> ExistingDefects) : base(ParentForm, CheckCategory, TsPanel.enmBackoutOptions.EnableBackout)
		{
			Panel.DisconnectTopLabel();

			TsLabel loMessage = new TsLabel("Message", "Defects have been recorded for this vehicle in this category. Are they resolved?", 0, 0, 220, 100, true, 10);
			Panel.AddObject(loMessage);

			mbrYesButton = new TsButton("mbrYesButton", 0, 110, 220, 40, TsDrawingEnums.enmButtonColor.Green, "Defects are resolved", TsDrawingEnums.enmSymbol.None);
			mbrNoButton = new TsButton("mbrNoButton", 0, 160, 220, 40, TsDrawingEnums.enmButtonColor.Red, "Defects not resolved", TsDrawingEnums.enmSymbol.None);

			Panel.AddObject(mbrYesButton);
			Panel.AddObject(mbrNoButton);

			TsLabel loDefectsLabel = new TsLabel("ExistingLabel", "Existing defects", 0, 200, 220, 40, true, 10);
			Panel.AddObject(loDefectsLabel);

			mbrDefectList = new TsButtonList(Panel, 250);

			// Each existing defect becomes a red button labelled with its subcategory and tagged
			// with the whole record, and that tag is what the click handler receives as Param1. An
			// empty list adds no buttons.
			for (Int32 Counter = 0; Counter < ExistingDefects.Count(); Counter++)
			{
				TsCommunications.DefectStruct Record = ExistingDefects[Counter];
				mbrDefectList.Add(Record.SubCategory, Record, TsDrawingEnums.enmButtonColor.Red, TsDrawingEnums.enmSymbol.None);
			}

			mbrYesButton.Click.AddEventHandler(new mbrYesButton_Click(), this);
			mbrNoButton.Click.AddEventHandler(new mbrNoButton_Click(), this);
			mbrDefectList.ButtonClicked.AddEventHandler(new mbrDefectList_ButtonClicked(), this);
		}

		private class mbrYesButton_Click : TsEvent.EventHandler
		{
			public override void EventFired(ref Object Param1, ref Object Param2, ref Object Param3)
			{
				((frmAreDefectsResolved)ParentObject).mbrDialogResult = 1;
			}
		}

		private class mbrNoButton_Click : TsEvent.EventHandler
		{
			public override void EventFired(ref Object Param1, ref Object Param2, ref Object Param3)
			{
				((frmAreDefectsResolved)ParentObject).mbrDialogResult = 2;
			}
		}

		private class mbrDefectList_ButtonClicked : TsEvent.EventHandler
		{
			public override void EventFired(ref Object Param1, ref Object Param2)
			{
				// Param1 carries the tag set in the constructor, so the cast to DefectStruct holds
				// for every button in the list.
				Object ButtonTag = Param1;
				frmAreDefectsResolved Form = (frmAreDefectsResolved)ParentObject;
				new frmShowDefectDetails((TsCommunications.DefectStruct)(ButtonTag), Form).Show();
			}
		}
	}
}
