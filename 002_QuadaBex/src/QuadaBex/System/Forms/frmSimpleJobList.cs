/*
 * Job list screen that rebuilds its buttons from current job data each time it is shown. A
 * finished or not-doable job gets a single button that opens a details view. Every other job gets
 * an option button that pairs a details action with one next-step action, chosen from the job's
 * on-site state and requirements. Backing out opens the logoff form instead of running the default
 * backout.
 */
using System;
using static TelveTix.TsDrawingEnums;

namespace TelveTix
{
    public class frmSimpleJobList : TsPanelForm, iJobList
    {
        public frmSimpleJobList(TsForm ParentTsForm, bool PinLogon = false) : base(ParentTsForm, "Jobs", 
            TsPanel.enmBackoutOptions.EnableBackout, true)
        {
            // The default backout handlers are cleared first, so only the logoff handler added
            // next runs.
            this.Panel.BackOut.ClearEventHandlers();
            this.Panel.BackOut.AddEventHandler(new ShowLogoffForm(), this);
        }

        public override void Show(bool quietly = false)
        {
            // Rebuilding before the base Show makes the list reflect any job data changed since
            // the last display.
            RefreshJobList();
            base.Show(quietly);
        }

        public void RefreshJobList()
        {
           // Held in a local because the frmOnSite constructor takes the form by ref, and a
           // class's this cannot be passed by ref.
           TsForm tsFormObject = this;

           TsButtonList jobs = new TsButtonList(this.Panel, 5);
           TsJobData.GetJobButtonList(ref jobs, null);
           // Cleared only after the job buttons are gathered, then rebuilt from scratch, so no
           // button from an earlier refresh survives.
           this.Panel.Clear();
           
           foreach (TsObject tsObject in jobs)
           {
              TsButton jobButton = tsObject as TsButton;
              // jobButton and jobStructParam are declared inside the loop, so each click lambda
              // below captures its own job.
              TsJobData.JobDataStructure jobStructParam = jobButton.Tag as TsJobData.JobDataStructure;
              
              TsButton detailsButton = new TsButton("x", "Details", true, TsDrawingEnums.enmButtonColor.Blue, TsDrawingEnums.enmSymbol.None);

              // A done job is light gray and opens completed details. A not-doable job is orange
              // and opens the plain job details.
              if (jobStructParam.HasBeenDone || !jobStructParam.Doable)
              {
                 this.Panel.AddObject(new TsButton("x", jobButton.getLegend(false), true, jobStructParam.HasBeenDone ? TsDrawingEnums.enmButtonColor.LightGray : TsDrawingEnums.enmButtonColor.Orange, jobButton.Symbol).Click.AddEventHandler(new Action(() => 
                 {
                    if (jobStructParam.HasBeenDone)
                    {
                       new frmCompletedJobDetails(this, jobStructParam).Show();
                    }
                    else
                    {
                       new frmJobDetails(jobButton.getLegend(false), tsFormObject, jobStructParam).Show();
                    }
                 })));
              }
              else
              {
                 TsButton tsButton2;
                 // When not yet on site, the action is On Site and Details opens frmJobDetails.
                 // Once on site, Details opens frmOnSite instead.
                 if (!jobStructParam.CurrentlyOnSite)
                 {
                    tsButton2 = new TsButton("x", "On Site", true, TsDrawingEnums.enmButtonColor.Green, TsDrawingEnums.enmSymbol.None).Click.AddEventHandler(new Action(() 
                       => frmJobDetails.onSiteClick(tsFormObject, ref jobStructParam))) as TsButton;
                    detailsButton.Click.AddEventHandler(new Action(() => new frmJobDetails(jobButton.getLegend(false), tsFormObject, jobStructParam).Show()));
                 }
                 else
                 {
                    // Checked first, so a job needing POD gets the POD action even if it is also
                    // an export container collection.
                    if (TsJobData.requiresPOD(jobStructParam))
                    {
                       var podButton = new TsButton("x", "POD", true, TsDrawingEnums.enmButtonColor.Green, TsDrawingEnums.enmSymbol.None);
                       tsButton2 = podButton.Click.AddEventHandler(new Action(() 
                          => new frmOnSite(jobButton.getLegend(false), ref tsFormObject, jobStructParam).PODButton_Click())) as TsButton;
                    }
                    else if (jobStructParam.Action.ToUpper().Contains("COLLECT") && jobStructParam.ContainerHaulage && jobStructParam.isExport)
                    {
                       // Reached only for export container haulage jobs whose action contains
                       // COLLECT in any letter case, e.g. "Collect".
                       var containerAndSealButton = new TsButton("x", "CTN & Seal", true, TsDrawingEnums.enmButtonColor.Green, TsDrawingEnums.enmSymbol.None);
                       tsButton2 = containerAndSealButton.Click.AddEventHandler(new Action(() 
                          => new frmOnSite(jobButton.getLegend(false), ref tsFormObject, jobStructParam).ContainerAndSealButtonClick())) as TsButton;
                    }
                    else
                    {
                       var completeButton = new TsButton("x", "Complete", true, TsDrawingEnums.enmButtonColor.Green, TsDrawingEnums.enmSymbol.None);
                       tsButton2 = completeButton.Click.AddEventHandler(new Action(() 
                          => new frmOnSite(jobButton.getLegend(false), ref tsFormObject, jobStructParam).CompleteButton_Click())) as TsButton;
                    }
                    detailsButton.Click.AddEventHandler(new Action(() 
                       => new frmOnSite(jobButton.getLegend(false), ref tsFormObject, jobStructParam).Show()));
                 }
                
                 // The main button is yellow when on site and orange otherwise, and is grouped
                 // with Details and the chosen action.
                 this.Panel.AddObject(new TsOptionButton("mbrOptions", new TsButton("x", jobButton.getLegend(false), true, jobStructParam.CurrentlyOnSite ? TsDrawingEnums.enmButtonColor.Yellow : TsDrawingEnums.enmButtonColor.Orange, jobButton.Symbol), detailsButton, tsButton2));
              }
           }
        }

        public void Update(TsJobData.JobDataStructure jobStruct)
        {
            // Only calls Refresh; the job buttons themselves are rebuilt by RefreshJobList, which
            // Show calls.
            this.Refresh();
        }

        private class ShowLogoffForm : TsPlatform.TsEvent.EventHandler
        {
            public override void EventFired()
            {
                new frmLogoff(this.ParentObject as TsForm).Show();
            }
        }
    }
}
