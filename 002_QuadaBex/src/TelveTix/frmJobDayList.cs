/*
 * Shows a panel with one green button for each day, other than today, that has jobs. The list of
 * days comes from the shared job button builder, which is run on a throwaway button list that is
 * then cleared. Each button carries its date as its tag, and clicking it opens the job list for
 * that day with this form's rest flag. JobDayString gives the button text: the weekday name in the
 * user's language, then the day number, with an English ordinal suffix for English.
 */
using System;
using TsPlatform;
namespace TelveTix
{
    public class frmJobDayList : TsPanelForm
    {
        private TsButtonList mbrButtonList;
        private bool mbrInRestPOA;

        public frmJobDayList(TsForm ParentForm, bool InRestPOA) : base(ParentForm, "Other Days", TsPanel.enmBackoutOptions.EnableBackout, true)
        {



            this.mbrInRestPOA = InRestPOA;
            PlatformDateTime[] days = new PlatformDateTime[0];
            TsButtonList b = new TsButtonList(base.Panel, 5);
            // Called only for the days array it fills; the buttons it adds to the temporary list
            // are discarded together with anything on the panel.
            TsJobData.GetJobButtonList(ref b, (PlatformDateTime)null, ref days);
            b.Clear();
            base.Panel.Clear();
            this.mbrButtonList = new TsButtonList(base.Panel, 5);
            foreach (PlatformDateTime jobDay in days)
            {
                // Compares dates by ticks of the date part, so any job time on today's date is
                // left out.
                if (jobDay.Date().Ticks() != PlatformDateTime.Now().Date().Ticks())
                {
                    this.mbrButtonList.Add(JobDayString(jobDay), jobDay, TsDrawingEnums.enmButtonColor.Green, TsDrawingEnums.enmSymbol.None, false);
                }
            }
            // If no buttons were added, a "No Jobs found" label fills the panel instead.
            if (this.mbrButtonList.ButtonCount() == 0)
            {
                TsLabel obj = new TsLabel("NoContents", "No Jobs found", 0, 80, 220, 60, false, 10, 12, TsLabel.enmGravity.Default, false, true);
                base.Panel.AddObject(obj);
            }
            this.mbrButtonList.ButtonClicked.AddEventHandler(new mbrButtonList_ButtonClicked(), this);
        }

        /// <summary>
        /// English maps to en-GB. Any other language uses the culture name translated from
        /// "$Local". If the culture lookup throws, en-GB is used and English suffixes apply.
        /// Suffixes: 1, 21 and 31 get st; 2 and 22 get nd; 3 and 23 get rd; the rest, 11 to 13
        /// included, get th. For example, day 22 on a Saturday gives "Saturday 22nd".
        /// </summary>
        public static string JobDayString(PlatformDateTime forDay)
        {
            string value = TsPersistentSettings.Language.Value;
            int num = forDay.Day();
            string text = "";
            System.Globalization.CultureInfo cultureInfo;
            string cultureString = TsTranslation.translate("$Local", false);
            try
            {
                if (value.ToLower().Equals("english"))
                {
                    cultureInfo = System.Globalization.CultureInfo.GetCultureInfo("en-GB");
                }
                else
                {
                    cultureInfo = System.Globalization.CultureInfo.GetCultureInfo(cultureString);
                }
            }
            catch (System.Exception)
            {
                cultureInfo = System.Globalization.CultureInfo.GetCultureInfo("en-GB");
                value = "english";
            }
            if (value.ToLower().Equals("english"))
            {
                if (num == 1 | num == 21 | num == 31)
                {
                    text += "st";
                }
                else if (num == 2 | num == 22)
                {
                    text += "nd";
                }
                else if (num == 3 | num == 23)
                {
                    text += "rd";
                }
                else
                {
                    text += "th";
                }
            }
            // Rebuilt from year, month and day only, so just the date part is formatted.
            DateTime dateTime = new DateTime(forDay.Year(), forDay.Month(), forDay.Day());
            return dateTime.ToString("dddd", cultureInfo) + " " + num + text;
        }

        private class mbrButtonList_ButtonClicked : TsPlatform.TsEvent.EventHandler
        {
            /// <summary>
            /// The tag is the PlatformDateTime stored with the clicked button and becomes the day
            /// of the new job list.
            /// </summary>
            public override void EventFired(ref object theTag, ref object Param2)
            {
                TelveTix.frmJobDayList frmJobDayList = (TelveTix.frmJobDayList)this.ParentObject;
                new frmJobList(frmJobDayList, frmJobDayList.mbrInRestPOA, (TsPlatform.PlatformDateTime)theTag, false).Show(false);
            }
        }
    }
}
