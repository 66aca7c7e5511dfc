/*
 * Presents a menu of job-list entry points and routes each tap by the button's legend text. The
 * buttons are added in a fixed order. "Nearest Jobs" appears only when a non-zero position has
 * been reported and the database key differs from one specific key, and "Accept Jobs" appears only
 * outside job preview mode. "Refresh Jobs" downloads the assigned legs through RefreshJobs behind
 * a please-wait form, and then reports one of three outcomes.
 */
using TelveTix;

namespace TelveTix
{
    public class frmJobOptions : TsPanelForm
    {
        public frmJobOptions(TsForm ParentForm, bool InRestPOA, string Title)
            : base(ParentForm, Title, TsPanel.enmBackoutOptions.EnableBackout, true)
        {
            mbrButtonList = new TsButtonList(Panel, 5);
            mbrInRestPOA = InRestPOA;

            mbrButtonList.Add("Today's Jobs", null, TsDrawingEnums.enmButtonColor.Blue, TsDrawingEnums.enmSymbol.TodaysJobs, true);
            mbrButtonList.Add("Other Days", null, TsDrawingEnums.enmButtonColor.Blue, TsDrawingEnums.enmSymbol.OtherJobs, true);
            mbrButtonList.Add("Refresh Jobs", null, TsDrawingEnums.enmButtonColor.Blue, TsDrawingEnums.enmSymbol.RefreshJobs, true);
            // A latitude or longitude of exactly zero is treated as having no position.
            if (TsCommunications.ReportedLatitude != 0 && TsCommunications.ReportedLongitude != 0 && !TsCommunications.DatabaseKey().Equals("CALRITRO"))
            {
                mbrButtonList.Add("Nearest Jobs", null, TsDrawingEnums.enmButtonColor.Blue, TsDrawingEnums.enmSymbol.NearestJobs, true);
            }
            mbrButtonList.Add("All Jobs", null, TsDrawingEnums.enmButtonColor.Blue, TsDrawingEnums.enmSymbol.AllJobs, true);

            if (!TsCommunications.isInJobPreviewMode())
            {
                mbrButtonList.Add("Accept Jobs", null, TsDrawingEnums.enmButtonColor.Amber, TsDrawingEnums.enmSymbol.Accept, true);
            }

            mbrButtonList.ButtonClicked.AddEventHandler(new mbrButtonList_ButtonClicked(), this);
        }

        private class mbrButtonList_ButtonClicked : TsPlatform.TsEvent.EventHandler
        {
            /// <summary>
            /// Dispatch compares the legend strings, so the texts here must match the ones added in
            /// the constructor exactly.
            /// </summary>
            public override void EventFired(ref object ByValtheTag, ref object Param2)
            {
                TsButton TheButton = Param2 as TsButton;
                frmJobOptions mbrForm = ParentObject as frmJobOptions;
                string Legend = TheButton.getLegend(false);
                if (Legend == "Nearest Jobs")
                {
                    // A null day together with byDistance true gives the distance-ordered list.
                    new frmJobList(mbrForm, mbrForm.mbrInRestPOA, null, true).Show(false);
                }
                else if (Legend == "Today's Jobs")
                {
                    // The filter is today's date with no time part.
                    new frmJobList(mbrForm, mbrForm.mbrInRestPOA, TsPlatform.PlatformDateTime.Now().Date(), false).Show(false);
                }
                else if (Legend == "Other Days")
                {
                    new frmJobDayList(mbrForm, mbrForm.mbrInRestPOA).Show(false);
                }
                else if (Legend == "Refresh Jobs")
                {
                    // The menu is scrolled up and hidden before the wait form appears, and the
                    // result dialog is shown against it afterwards.
                    mbrForm.Panel.ScrollToTop();
                    mbrForm.Hide();
                    TsPleaseWaitForm.Show(null, "");
                    bool success = false;
                    string errorMessage = "";
                    frmJobOptions.RefreshJobs(ref success, ref errorMessage);
                    TsPleaseWaitForm.Close();

                    // A failure with a message shows that message. Success shows a confirmation. A
                    // failure with an empty message shows "No Jobs have been received".
                    if (!success && !string.IsNullOrEmpty(errorMessage))
                    {
                        TsMessageDialog.DisplayOk(mbrForm, errorMessage, "Message", true);
                    }
                    else if (success)
                    {
                        TsMessageDialog.DisplayOk(mbrForm, "Jobs have been refreshed", "Message", true);
                    }
                    else
                    {
                        TsMessageDialog.DisplayOk(mbrForm, "No Jobs have been received", "Message", true);
                    }
                }
                else if (Legend == "All Jobs")
                {
                    // A null day with no distance ordering gives the unfiltered list.
                    new frmJobList(mbrForm, mbrForm.mbrInRestPOA, null, false).Show(false);
                }
                else if (Legend == "Accept Jobs")
                {
                    new frmJobAcceptanceDayList(mbrForm).Show(false);
                    mbrForm.Panel.ScrollToTop();
                }
            }
        }

        /// <summary>
        /// Repeats the download until tryDownload is cleared. On success the loop stops, the wait
        /// form closes, the refresh is flagged, and the error text is emptied. On an exception,
        /// HandleCommunicationException updates the error message, the retry flag and the attempt
        /// count by ref, and so decides whether the loop runs again. The result is both written to
        /// success and returned.
        /// </summary>
        public static bool RefreshJobs(ref bool success, ref string errorMessage)
        {
            int numTries = 0;
            bool tryDownload = true;
            while (tryDownload)
            {
                try
                {
                    TsJobData.Update(TsCommunications.GetAssignedLegs());

                    tryDownload = false;
                    TsPleaseWaitForm.Close();
                    TsCommunications.FlagJobsRefreshed();
                    success = true;
                    errorMessage = "";
                }
                catch (System.Exception Exception)
                {
                    TsConnectionManagement.HandleCommunicationException(new TsPlatform.PlatformException(Exception, ""), ref errorMessage, ref tryDownload, ref numTries);
                    if (!tryDownload)
                        success = false;
                }
            }

            return success;
        }

        /// <summary>
        /// This folder is set once, when the class's static fields are initialized, and is joined
        /// to the scanned-documents path with a backslash.
        /// </summary>
        public static string PostScansDirectory = frmOnSite.ScannedDocumentsPath + "\\PostScans";

        private TsButtonList mbrButtonList;
        private bool mbrInRestPOA;
    }
}
