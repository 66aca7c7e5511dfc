/*
 * Shows a scrollable list of job buttons and opens the right job screen when one is tapped. The
 * list is filled for one day or for all jobs, or it is ordered by distance from the last reported
 * position. A tap is routed on the job's state: a finished job goes to the completed view, an
 * on-site job to the on-site screen, and any other job to job details. The stop-name button flips
 * a persisted setting and then opens a fresh list with the same filters. Update lets other screens
 * push a changed job back, so its button's colour and tag refresh in place.
 */
using TelveTix;
using TsPlatform;

namespace TelveTix
{
    public class frmJobList : TsPanelForm, iJobList
    {
        public frmJobList(TsForm ParentForm, bool InRestPOA, PlatformDateTime FilterDay, bool ByDistance)
            : base(ParentForm, "All Jobs", TsPanel.enmBackoutOptions.EnableBackout, true)
        {
            // The list must exist before RefreshJobList below, which clears it and refills it.
            mbrButtonList = new TsButtonList(Panel, 5);
            this.mbrInRestPOA = InRestPOA;
            this.mbrByDistance = ByDistance;
            mbrFilterDay = FilterDay;

            if (FilterDay != null)
            {
                // The heading is built at runtime from the filter day, and the translation-failure
                // flag is turned off before it is set.
                mbrTopLabel.mbrRecordFailedTranslation = false;
                mbrTopLabel.setLegend(frmJobDayList.JobDayString(FilterDay));
            }

            // This check runs after the day heading, so if both are given the "Nearest Jobs"
            // heading wins.
            if (ByDistance)
            {
                mbrTopLabel.setLegend("Nearest Jobs");
            }

            RefreshJobList();

            mbrButtonList.ButtonClicked.AddEventHandler(new Job_Click(), this);
            
            frmJobCannotComplete.cancelCallListener();

            // With a persisted job number filter, backing out opens the logoff form. The existing
            // handlers are cleared first so that only that handler runs.
            if (!string.IsNullOrEmpty(TsPersistentSettings.JobNumberFilter.Value))
            {
                Panel.BackOut.ClearEventHandlers();
                Panel.BackOut.AddEventHandler(new ShowLogoffForm(), this);
            }

            AddObject(mbrToggleStopNames);

            mbrToggleStopNames.Click.AddEventHandler(mbrToggleStopNames_Clicked);
        }

        private TsPlatform.PlatformDateTime mbrFilterDay;
        private TsButton mbrToggleStopNames = new TsButton("mbrBottomRightButton", 10, 270, 105, 40, TsDrawingEnums.enmButtonColor.Green, TsPersistentSettings.ToggleStopNames.Value, TsDrawingEnums.enmSymbol.Up, true);

        /// <summary>
        /// Param1 carries the tapped button's tag, which is the job structure. Param2 carries the
        /// button itself.
        /// </summary>
        private class Job_Click : TsPlatform.TsEvent.EventHandler
        {
            public override void EventFired(ref object Param1, ref object Param2)
            {
                TsJobData.JobDataStructure JobDataStruct = Param1 as TsJobData.JobDataStructure;
                TsButton TheButton = Param2 as TsButton;
                frmJobList mbrParentForm = ParentObject as frmJobList;
                // In rest POA the job is marked not doable before any detail form opens, so the
                // form receives the changed structure.
                if (mbrParentForm.mbrInRestPOA)
                {
                    JobDataStruct.Doable = false;
                }

                // HasBeenDone is checked before CurrentlyOnSite, so a job that has both flags
                // opens the completed view.
                if (JobDataStruct.HasBeenDone)
                {
                    new frmCompletedJobDetails(mbrParentForm, JobDataStruct).Show(false);
                }
                else if (JobDataStruct.CurrentlyOnSite)
                {
                    // frmOnSite takes its parent by ref, so a local variable is passed instead of
                    // the field.
                    TsForm Parent = mbrParentForm;
                    new frmOnSite(TheButton.getLegend(false), ref Parent, JobDataStruct).Show(false);
                }
                else
                {
                    new frmJobDetails(TheButton.getLegend(false), mbrParentForm, JobDataStruct).Show(false);
                }
            }
        }

        /// <summary>
        /// This builds an unfiltered list straight from AddJobListToButtonList and does not call
        /// RefreshJobList. mbrFilterDay stays null and mbrByDistance stays false, and the backout
        /// behaviour is left unchanged.
        /// </summary>
        public frmJobList(TsForm ParentForm)
            : base(ParentForm, "Jobs Near", TsPanel.enmBackoutOptions.EnableBackout, true)
        {
            mbrButtonList = new TsButtonList(Panel, 5);
            mbrInRestPOA = false;

            mbrButtonList.Clear();

            Panel.Clear();

            TsJobData.AddJobListToButtonList(ref mbrButtonList);

            if (mbrButtonList.ButtonCount() == 0)
            {
                TsLabel NoContentsLabel = new TsLabel("NoContents", "No Jobs found", 0, 80, 220, 60, false, 10, 12, TsLabel.enmGravity.Default, false, true);
                Panel.AddObject(NoContentsLabel);
            }

            mbrButtonList.ButtonClicked.AddEventHandler(new Job_Click(), this);

            TelveTix.frmJobCannotComplete.cancelCallListener();

            AddObject(mbrToggleStopNames);

            // This uses its own toggle handler, which reopens this unfiltered variant.
            mbrToggleStopNames.Click.AddEventHandler(mbrToggleStopNamesFilteredList_Clicked);
        }

        /// <summary>
        /// Clears the buttons, then fills them by distance from the last reported latitude and
        /// longitude, or by the filter day. If nothing was added, a "No Jobs found" label is placed
        /// on the panel.
        /// </summary>
        public void RefreshJobList()
        {
            mbrButtonList.Clear();

            if (mbrByDistance)
            {
                TsJobData.GetJobsByDistance(TsCommunications.ReportedLatitude, TsCommunications.ReportedLongitude, ref mbrButtonList);
            }
            else
            {
                TsJobData.GetJobButtonList(ref mbrButtonList, mbrFilterDay);
            }

            if (mbrButtonList.ButtonCount() == 0)
            {
                TsLabel NoContentsLabel = new TsLabel("NoContents", "No Jobs found", 0, 80, 220, 60, false, 10, 12, TsLabel.enmGravity.Default, false, true);
                Panel.AddObject(NoContentsLabel);
            }
        }

        /// <summary>
        /// Finds the first button whose tag matches on both LegKey and LegStartFinish, then
        /// recolours it from the new data and replaces its tag. If no button matches, nothing
        /// changes.
        /// </summary>
        public void Update(TsJobData.JobDataStructure JobDataStruct)
        {
            for (int i = 0; i <= mbrButtonList.ButtonCount() - 1; i++)
            {
                TsJobData.JobDataStructure Tag = (TsJobData.JobDataStructure)mbrButtonList.ButtonTag(i);
                if (Tag.LegKey == JobDataStruct.LegKey && Tag.LegStartFinish == JobDataStruct.LegStartFinish)
                {
                    mbrButtonList.SetButtonColor(i, TsJobData.ButtonColor(JobDataStruct));
                    mbrButtonList.set_ButtonTag(i, JobDataStruct);
                    return;
                }
            }
        }

        private class ShowLogoffForm : TsPlatform.TsEvent.EventHandler
        {
            public override void EventFired()
            {
                new frmLogoff(ParentObject as TsForm).Show();
            }
        }

        private TsButtonList mbrButtonList;
        private bool mbrInRestPOA;
        private bool mbrByDistance;

        private void toggleStopNames()
        {
            // Any value containing "Short" becomes "Long Name", and anything else becomes "Short
            // Name". For example, "Long Name" flips to "Short Name".
            TsPersistentSettings.ToggleStopNames.Value = TsPersistentSettings.ToggleStopNames.Value.Contains("Short") ? "Long Name" : "Short Name";

            mbrToggleStopNames.setLegend(TsPersistentSettings.ToggleStopNames.Value);
        }

        /// <summary>
        /// Opens a new list with the same rest-POA flag, day and distance filters, then closes this
        /// one quietly so only the new list remains.
        /// </summary>
        private void mbrToggleStopNames_Clicked()
        {
            toggleStopNames();

            new frmJobList(ParentForm, mbrInRestPOA, mbrFilterDay, mbrByDistance).Show(false);

            CloseQuietly();
        }

        private void mbrToggleStopNamesFilteredList_Clicked()
        {
            toggleStopNames();

            // Unlike the filtered variant, this one does not close the current form after opening
            // the new list.
            new frmJobList(ParentForm).Show(false);
        }
    }
}
