/*
 * Shows one day's jobs for acceptance, with an Accept All Jobs button above them when there are
 * any. Tapping an unaccepted job asks for confirmation, records the acceptance and rebuilds the
 * list. Accept All counts the unaccepted jobs, confirms once, records each one and rebuilds.
 * RefreshJobList builds the panel in the constructor and after each acceptance, clearing the panel
 * every time.
 */
using System;
using static TelveTix.TsDrawingEnums;
using TsPlatform;

namespace TelveTix {
	public class frmJobAcceptanceList : TsPanelForm {

		TsButtonList mbrButtonList;
		PlatformDateTime mbrFilterDay;

		public frmJobAcceptanceList(TsForm ParentForm, PlatformDateTime FilterDay) : base(ParentForm, "Accept Jobs", TsPanel.enmBackoutOptions.EnableBackout, true) {
			mbrButtonList = new TsButtonList(Panel,5);
			mbrFilterDay = FilterDay;
			RefreshJobList();
			mbrButtonList.ButtonClicked.AddEventHandler(new Job_Click(), this);
		}
		public void AcceptAllClicked() {
			//	Check to see if either there's at least one job to accept and that they not all already accepted
			int unAccepted = 0;
			foreach (TsObject theObject in mbrButtonList) {
				if (!TsJobData.IsAccepted(((TsButton)theObject).Tag as TsJobData.JobDataStructure)) {
					unAccepted++;
				}
			}

			//	Check to see if the driver really wants to accept ALL jobs
			if(unAccepted > 0) {
				// With unaccepted jobs present, declining the confirmation changes nothing.
				if (TsMessageDialog.DisplayConfirm(null, "Are you sure you want to accept All Jobs?", "Accept", enmButtonColor.Amber)) {
					//	Accept them all
					foreach (TsObject theObject in mbrButtonList) {
						TsJobData.JobDataStructure theStruct = ((TsButton)theObject).Tag as TsJobData.JobDataStructure;
						if (!TsJobData.IsAccepted(theStruct)) {
							TsJobData.RecordAccepted(ref theStruct);
						}
					}
					RefreshJobList();
				}
			}
			if (unAccepted == 0) {
				// The "already accepted" message appears only when every job was accepted
				// beforehand, including when the list is empty.
				TsMessageDialog.DisplayOk(this, "All of the Jobs have already been Accepted", "Message", true);
			}
			Show();
		}
		public void RefreshJobList() {
			//	Refresh the button list
			mbrButtonList.Clear();
			Panel.Clear();
			TsLabel mbrNoJobsText = new TsLabel("NoContents", "No Jobs found", 0, 80, 220, 60, false);
			TsJobData.GetJobButtonList(ref mbrButtonList, mbrFilterDay.Date());
			// The first load only counts jobs. When there are any, the list and panel are cleared
			// so the Accept All button comes first and the jobs load again below it.
			if (mbrButtonList.ButtonCount() == 0) {
				Panel.AddObject(mbrNoJobsText);
			} else {
				mbrButtonList.Clear();
				Panel.Clear();

				TsButton mbrAcceptAll = new TsButton("Accept All Jobs", "Accept All Jobs", true, enmButtonColor.Green);
				Panel.AddObject(mbrAcceptAll.Click.AddEventHandler(new Action(AcceptAllClicked)));

				TsJobData.GetJobButtonList(ref mbrButtonList, mbrFilterDay.Date());
			}
		}
		class Job_Click : TsEvent.EventHandler {
			public override void EventFired(ref object Param1, ref object Param2) {
				TsJobData.JobDataStructure theJob = (TsJobData.JobDataStructure)Param1;
				frmJobAcceptanceList thisForm = (frmJobAcceptanceList)ParentObject;
				//	Check to see if already accepted
				if (TsJobData.IsAccepted(theJob)) {
					// A tap on an accepted job is ignored, and the form is not hidden.
					return;
				}
				thisForm.Hide();
				//	Confirm and accept
				if (TsMessageDialog.DisplayConfirm(null, "Are you sure you want to accept this job?", "Accept", enmButtonColor.Amber)) {
					TsJobData.RecordAccepted(ref theJob);
					thisForm.RefreshJobList();
				}
				thisForm.Show();
			}
		}
	}


}
