/*
 * Asks whether a check category that already has recorded defects is getting a new defect or an
 * existing one, and lists those existing defects as buttons. Each of the two buttons only stores
 * its choice in mbrDialogResult on the form. Clicking a listed defect opens a details form for it.
 * Every handler reaches the form through ParentObject, which is the form registered alongside that
 * handler.
 */
using System;
using static TelveTix.TsDrawingEnums;
using TsPlatform;
using EventHandler = TsPlatform.TsEvent.EventHandler;
using static TelveTix.TsCommunications;

namespace TelveTix {
	public class frmNewOrExistingDefect: TsPanelForm {
		
		private TsButton mbrNewDefectButton;
		private TsButton mbrExistingDefectButton;
		private TsButtonList mbrDefectList;
		
		public frmNewOrExistingDefect(TsForm ParentForm, String CheckCategory, PlatformArrayList<DefectStruct> ExistingDefects) : base(ParentForm, CheckCategory, TsPanel.enmBackoutOptions.EnableBackout, true) {
			// The top label is disconnected before the message label is placed at the panel's top
			// edge.
			Panel.DisconnectTopLabel();

			var TheLabel = new TsLabel("mbrMessage", "Existing defects are recorded. Are you reporting a new defect?", 0, 0, 220, 100, true, 10, 12, TsLabel.enmGravity.Default, false, true);
			Panel.AddObject(TheLabel);

			mbrExistingDefectButton = new TsButton("mbrExistingDefectButton", 0, 110, 220, 40, enmButtonColor.Red, "Existing Defect", enmSymbol.None, true);
			mbrNewDefectButton = new TsButton("mbrNewDefectButton", 0, 160, 220, 40, enmButtonColor.Red, "New Defect", enmSymbol.None, true);
			Panel.AddObject(mbrNewDefectButton);
			Panel.AddObject(mbrExistingDefectButton);
			
			TheLabel = new TsLabel("mbrExistingLabel", "Existing defects", 0, 200, 220, 40, true, 10, 12, TsLabel.enmGravity.Default, false, true);
			Panel.AddObject(TheLabel);
			
			mbrDefectList = new TsButtonList(Panel, 250);
			
			// Add the existing defects to the list
			for(var ThisOne = 0; ThisOne < ExistingDefects.Count(); ThisOne++) {
				var WorkingDetails = ExistingDefects[ThisOne];
				// Each defect becomes a button captioned by its SubCategory, with the whole
				// DefectStruct as its tag; an empty ExistingDefects adds no buttons.
				mbrDefectList.Add(WorkingDetails.SubCategory, WorkingDetails, enmButtonColor.Red, enmSymbol.None, true);
			}

			// Passing this as the second argument is what lets each handler cast ParentObject back
			// to frmNewOrExistingDefect.
			mbrNewDefectButton.Click.AddEventHandler(new mbrNewDefectButton_Click(), this);
			mbrExistingDefectButton.Click.AddEventHandler(new mbrExistingDefectButton_Click(), this);
			mbrDefectList.ButtonClicked.AddEventHandler(new mbrDefectList_ButtonClicked(), this);
		}
		
		private class mbrNewDefectButton_Click: EventHandler {
			public override void EventFired(ref Object Param1, ref Object Param2, ref Object Param3) {
				var WorkingForm = (frmNewOrExistingDefect)ParentObject;
				// This handler records the choice and does nothing else.
				WorkingForm.mbrDialogResult = TsDialogResult.NewDefect;
			}
		}

		private class mbrExistingDefectButton_Click: EventHandler {
			public override void EventFired(ref Object Param1, ref Object Param2, ref Object Param3) {
				var WorkingForm = (frmNewOrExistingDefect)ParentObject;
				WorkingForm.mbrDialogResult = TsDialogResult.ExistingDefect;
			}
		}
		
		private class mbrDefectList_ButtonClicked: EventHandler {
			public override void EventFired(ref Object Param1, ref Object Param2) {
				// Param1 is the DefectStruct stored as the tag in the Add call above, so this cast
				// matches what the list was filled with.
				var WorkingDefectDetails = (DefectStruct)Param1;
				// The details form takes this form as its parent, and it is shown with the same
				// Show(false) call that the other child forms use.
				new frmShowDefectDetails(DefectDetails:WorkingDefectDetails, ParentForm:(frmNewOrExistingDefect)ParentObject).Show(false);
			}
		}
	}
}
