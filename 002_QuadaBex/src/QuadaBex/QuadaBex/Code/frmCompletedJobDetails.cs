/*
 * Shows a read-only summary of one completed job: arrival and departure times, load or container,
 * address, instructions, reference, notes and job number. The address button opens a fuller
 * address form. When the job's action code enables scanning, a Scan button opens the document
 * scanner on a fixed folder. The JPEG files in that folder are deleted when the form opens, and
 * any found there on back-out are recorded against the job, so the files recorded are those that
 * appeared while this form was open.
 */
using System;
using TsPlatform;
using static TelveTix.TsCommunications;
using static TelveTix.TsDrawingEnums;

namespace TelveTix
{
    public class frmCompletedJobDetails : TsPanelForm
    {
        TsTimeDisplay mbrArrived = new TsTimeDisplay("mbrArrived", 0, 0, 220, 100, 8);
        TsTimeDisplay mbrDeparted = new TsTimeDisplay("mbrDeparted", 0, 105, 220, 100, 8);
        TsNameValueLabel mbrInstructions = new TsNameValueLabel("mbrInstructions", 0, 330, 220, 60, "Instructions", "", false);
        TsNameValueLabel mbrReference = new TsNameValueLabel("mbrReference", 0, 400, 220, 60, "Reference", "", true);
        TsNameValueLabel mbrNotes = new TsNameValueLabel("mbrNotes", 0, 470, 220, 60, "Notes", "", true);
        TsNameValueLabel mbrJobNumber = new TsNameValueLabel("mbrJobNumber", 0, 330, 220, 60, "Job Number", "", true);

        TsNameValueLabel mbrContainerNumber = new TsNameValueLabel("mbrContainerNumber", 0, 200, 220, 60, "Load", "", true);
        TsNameValueLabel mbrLoadDetails = new TsNameValueLabel("mbrLoadDetails", 0, 200, 220, 60, "Details", "", true);

        /// <summary>
        /// Kept so that the scan and back-out handlers and the address form can use the job after
        /// construction.
        /// </summary>
        TsJobData.JobDataStructure mbrJobData;

        TsLabel mbrAddressLabel = new TsLabel("mbrAddressLabel", "Address", 0, 200, 220, 60, false, 10, 12, TsLabel.enmGravity.Default, false, true);

        TsButton mbrAddressButton = new TsButton("mbrAddressButton", 0, 265, 220, 60, enmButtonColor.Gray, "Address",
                                                 enmSymbol.None, false);

        TsButton mbrScanButton = new TsButton("mbrScanButton", 0, 465, 220, 40, enmButtonColor.Green, "Scan", enmSymbol.None);
        /// <summary>
        /// Folder used by the scanner, the clean-up on opening and the back-out handler; all three
        /// must use this same path.
        /// </summary>
        string mbrPostScanDirectory = "\\Storage Card\\Post Scans";

        public frmCompletedJobDetails(TsForm ParentForm, TsJobData.JobDataStructure JobData) : base(ParentForm, JobData.theName, TsPanel.enmBackoutOptions.EnableBackout, false)
        {
            mbrJobData = JobData;
            // Only the time of day of each timestamp is shown; the date part is dropped.
            mbrArrived.setTimeValue(new TsPlatform.PlatformTimeSpan(JobData.ArrivalTimestamp.TimeOfDay().Ticks()));
            mbrDeparted.setTimeValue(new TsPlatform.PlatformTimeSpan(JobData.DepartureTimestamp.TimeOfDay().Ticks()));
            mbrArrived.LhLegend = "Arrived";
            mbrDeparted.LhLegend = "Departed";

            // Asterisks are stripped from the address before it becomes the button legend.
            mbrAddressButton.setLegend(JobData.Address.Replace("*", ""));
            mbrInstructions.Value = TsJobData.RemovePColonFromString(JobData.Instructions);
            mbrReference.Value = JobData.Reference;
            // Notes are trimmed, and one space after each line break is removed, e.g. "a\n b"
            // becomes "a\nb".
            mbrNotes.Value = JobData.Notes.Trim().Replace("\n ", "\n");
            mbrJobNumber.Value = JobData.JobNumber;

            // When load details are present, they are shown with the container number in front
            // unless they already start with it; e.g. container C1 and details 10 pallets give
            // C1|10 pallets. An empty container number always satisfies StartsWith, so in that
            // case the details are shown unchanged. Without load details, only the container
            // number is shown, relabelled for container haulage jobs.
            if (!String.IsNullOrWhiteSpace(JobData.LoadDetails))
            {
                if (JobData.LoadDetails.StartsWith(JobData.ContainerNumber))
                {
                    mbrLoadDetails.Value = JobData.LoadDetails;
                } else
                {
                    mbrLoadDetails.Value = JobData.ContainerNumber + "|" + JobData.LoadDetails;
                }
                Panel.AddObject(mbrLoadDetails);
            }
            else
            {
                if (mbrJobData.ContainerHaulage)
                    mbrContainerNumber.SetName("Container Number");
                mbrContainerNumber.Value = JobData.ContainerNumber;

                Panel.AddObject(mbrContainerNumber);
            }
            Panel.AddObject(mbrArrived);
            Panel.AddObject(mbrDeparted);

            Panel.AddObject(mbrAddressLabel);
            Panel.AddObject(mbrAddressButton);

            Panel.AddObject(mbrInstructions);
            Panel.AddObject(mbrReference);
            Panel.AddObject(mbrNotes);

            Panel.AddObject(mbrJobNumber);

            mbrAddressButton.Click.AddEventHandler(mbrAddressButton_Click);

            if (ScanEnabledForJob(JobData.Action))
            {
                PlatformDirectory TheDirectory = null;

                this.Panel.AddObject(mbrScanButton);

                this.mbrScanButton.Click.AddEventHandler(new OnScanButtonClick(), this);
                this.BackOut.AddEventHandler(new OnBackOut(), this);

                TheDirectory = new PlatformDirectory(mbrPostScanDirectory, TsDirectory.DirectoryFlag.NONE);

                // Clears JPEGs already in the folder before any scanning, so the back-out handler
                // does not record them.
                if (TheDirectory.Exists())
                {
                    string[] Files = TheDirectory.GetFilesWithExtension("*.jpg");

                    foreach (string FileName in Files)
                    {
                        PlatformFile CurrentFile = new PlatformFile(FileName);

                        CurrentFile.Delete();
                    }
                }
            }
        }

        private void mbrAddressButton_Click()
        {
            frmJobAddress JobAddress = new frmJobAddress(mbrAddressButton.getLegend(), this, ref mbrJobData);
            JobAddress.Show(false);
        }

        /// <summary>
        /// Scanning is enabled when the part of the action between the first and second colon
        /// contains the letter d. Examples: "x:abd" gives true, "x" with no colon gives false, and
        /// "x:b:d" gives false because only "b" is examined.
        /// </summary>
        private bool ScanEnabledForJob(string jobAction)
        {
            bool Result = false;

            Result = false;

            if (jobAction.IndexOf(":") != -1)
            {
                char[] Commands = jobAction.Split(':')[1].ToCharArray();

                foreach (char CurrentCommand in Commands)
                {
                    if (CurrentCommand == 'd')
                    {
                        Result = true;
                        break;
                    }
                }
            }

            return Result;
        }

        class OnScanButtonClick : TsPlatform.TsEvent.EventHandler
        {
            public override void EventFired(ref object Param1, ref object Param2, ref object Param3)
            {
                frmCompletedJobDetails lclForm = null;

                lclForm = (frmCompletedJobDetails)ParentObject;

                // The scanner is given the job's leg key and reference, and the same folder that
                // the back-out handler later reads.
                frmOnSite.OpenDocumentScanner(lclForm, lclForm.mbrJobData.LegKey, lclForm.mbrJobData.Reference, lclForm.mbrPostScanDirectory);
            }
        }

        class OnBackOut : TsPlatform.TsEvent.EventHandler
        {
            /// <summary>
            /// Records only when the folder exists and holds at least one JPEG. The job's parent
            /// form is passed on rather than this form.
            /// </summary>
            public override void EventFired(ref object Param1)
            {
                frmCompletedJobDetails lclForm = ParentObject as frmCompletedJobDetails;
                PlatformDirectory TheDirectory = new PlatformDirectory(lclForm.mbrPostScanDirectory, TsDirectory.DirectoryFlag.NONE);

                TheDirectory = new PlatformDirectory(lclForm.mbrPostScanDirectory, TsDirectory.DirectoryFlag.NONE);

                if (TheDirectory.Exists())
                {
                    string[] Files = TheDirectory.GetFilesWithExtension("*.jpg");

                    if (Files.Length > 0)
                    {
                        TsJobData.RecordScannedDocuments(Files, lclForm.mbrJobData, lclForm.ParentForm, true);
                    }
                }
            }
        }
    }
}
