/*
 * Lists each date that has jobs as an amber button, and clicking one opens frmJobAcceptanceList
 * filtered to that date. The dates come from a temporary job button list that is built only to
 * fill theDates. That list and the panel are then cleared before the date buttons are added. With
 * no dates, a "No Jobs found" label is shown instead.
 */
using System;
using static TelveTix.TsDrawingEnums;
using TsPlatform;

namespace TelveTix {
	public class frmJobAcceptanceDayList : TsPanelForm {

		TsButtonList mbrButtonList;

		public frmJobAcceptanceDayList(TsForm ParentForm) : base(ParentForm, "Accept Jobs", TsPanel.enmBackoutOptions.EnableBackout, true) {
			//	get the jobs
			PlatformDateTime[] theDates = new PlatformDateTime[0];
			TsButtonList theJobButtons = new TsButtonList(Panel, 5);
			TsJobData.GetJobButtonList(ref theJobButtons, null, ref theDates);

			//	Clear everything
			theJobButtons.Clear();
			Panel.Clear();

			mbrButtonList = new TsButtonList(Panel,5);
			foreach(PlatformDateTime theDate in theDates) {
				mbrButtonList.Add(frmJobDayList.JobDayString(theDate), theDate, enmButtonColor.Amber);
			}

			if (mbrButtonList.ButtonCount() == 0) {
				TsLabel mbrNoJobsText = new TsLabel("NoContents", "No Jobs found", 0, 80, 220, 60, false);
				Panel.AddObject(mbrNoJobsText);
			}
			mbrButtonList.ButtonClicked.AddEventHandler(new mbrButtonList_ButtonClicked(), this);
		}

		class mbrButtonList_ButtonClicked : TsEvent.EventHandler {
			public override void EventFired(ref object theTag, ref object Param2) {
				// The cast relies on the tag given to Add above being a PlatformDateTime.
				new frmJobAcceptanceList((frmJobAcceptanceDayList)ParentObject, (PlatformDateTime)theTag).Show();
			}
		}
	}
}
