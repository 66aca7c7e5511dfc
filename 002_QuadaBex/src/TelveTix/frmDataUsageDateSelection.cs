/*
 * Offers a list of date ranges for viewing data usage: the current allowance period, Today and
 * Yesterday when their log files exist, and one button for each other logged day. Each button's
 * tag holds one date or a start and end date. A click hides the panel, waits behind a please-wait
 * form until StatsLogger stops logging, then builds and shows frmDataUsage for that range.
 */
using TsPlatform;
using System.Collections.Generic;
using System.Threading;
using System;
using System.Linq;
using EventHandler = TsPlatform.TsEvent.EventHandler;

namespace TelveTix
{
    public class frmDataUsageDateSelection : TsPanelForm
    {
        private TsButtonList mbrButtonList;

        public frmDataUsageDateSelection(TsForm ParentForm) : base(ParentForm, "Data usage", TsPanel.enmBackoutOptions.EnableBackout, true)
        {
            PlatformDateTime todaysDate = PlatformDateTime.Now().Date();
            PlatformDateTime yesterdaysDate = todaysDate.AddDays(-1);
            int allowanceStartDay = TsPersistentSettings.DataAllowanceStartDay.IntValue;
            // The allowance start day is clamped to the month's length. If the result is after
            // today, the period began last month: with start day 20 and today the 10th of March,
            // the 20th of March is in the future, so the period runs from the 20th of February to
            // the 19th of March.
            PlatformDateTime startOfAllowanceMonth = new PlatformDateTime(todaysDate.Year(), todaysDate.Month(), System.Math.Min(allowanceStartDay, System.DateTime.DaysInMonth(todaysDate.Year(), todaysDate.Month())));
            // Both dates are at midnight, so a start day equal to today counts as the current
            // month.
            if (startOfAllowanceMonth.Ticks() > todaysDate.Ticks())
            {
                PlatformDateTime previousMonth = new PlatformDateTime(todaysDate.Year(), todaysDate.Month(), 1).AddMonths(-1);
                startOfAllowanceMonth = new PlatformDateTime(previousMonth.Year(), previousMonth.Month(), System.Math.Min(allowanceStartDay, System.DateTime.DaysInMonth(previousMonth.Year(), previousMonth.Month())));
            }
            PlatformDateTime endOfAllowanceMonth = startOfAllowanceMonth.AddMonths(1).AddDays(-1);

            PlatformFile todaysLogFile = StatsLogger.LogFileForDate(todaysDate);
            PlatformFile yesterdayLogFile = StatsLogger.LogFileForDate(todaysDate.AddDays(-1));

            mbrButtonList = new TsButtonList(this.Panel, 5);
            
            mbrButtonList.Add(DateRangeToString(startOfAllowanceMonth, endOfAllowanceMonth), new PlatformDateTime[] { startOfAllowanceMonth, endOfAllowanceMonth }, TsDrawingEnums.enmButtonColor.Green, TsDrawingEnums.enmSymbol.None, true);

            // LogFileForDate is treated as returning null when that day has no log, so the button
            // appears only when a log exists.
            if (todaysLogFile != null)
            {
                mbrButtonList.Add("Today", new PlatformDateTime[] { todaysDate }, TsDrawingEnums.enmButtonColor.Green, TsDrawingEnums.enmSymbol.None, true);
            }

            if (yesterdayLogFile != null)
            {
                mbrButtonList.Add("Yesterday", new PlatformDateTime[] { yesterdaysDate }, TsDrawingEnums.enmButtonColor.Green, TsDrawingEnums.enmSymbol.None, true);
            }

            List<long> datesAlreadyProccessed = new List<long>();
            // Buttons are added in the order StatsLogger.Logs returns, after the period, Today and
            // Yesterday buttons.
            GenerateButtonsFromLogs(StatsLogger.Logs(), todaysDate, yesterdaysDate, ref datesAlreadyProccessed);

            mbrButtonList.ButtonClicked.AddEventHandler(new mbrButtonList_ButtonClicked(), this);
        }

        public void GenerateButtonsFromLogs(string[] logs, PlatformDateTime todaysDate, PlatformDateTime yesterdaysDate, ref List<long> datesAlreadyProccessed)
        {
            // Several log files for one day produce a single button, keyed by that day's midnight
            // ticks. Today and Yesterday are skipped because they already have buttons.
            foreach (string tag in logs)
            {
                PlatformDateTime date = ExtractDateFromFilename(tag);

                // Only process a date once
                if (!datesAlreadyProccessed.Contains(date.Date().Ticks()))
                {
                    if (date.Date().Ticks() != todaysDate.Date().Ticks() && date.Date().Ticks() != yesterdaysDate.Date().Ticks())
                    {
                        datesAlreadyProccessed.Add(date.Date().Ticks());
                        mbrButtonList.Add(DateRangeToString(date, null), new PlatformDateTime[] { date }, TsDrawingEnums.enmButtonColor.Blue, TsDrawingEnums.enmSymbol.None, true);
                    }
                }
            }
        }

        /// <summary>
        /// Takes the file name without its extension and reads its first three dot-separated parts
        /// as year, month and day. A name with fewer than three parts, or parts that are not
        /// numbers, throws.
        /// </summary>
        public static PlatformDateTime ExtractDateFromFilename(string fullFilepath)
        {
            PlatformFile platformFile = new PlatformFile(fullFilepath, false);
            string[] split = platformFile.GetFilenameWithoutExtension().Split(".".ToCharArray());
            return new PlatformDateTime(int.Parse(split[0]), int.Parse(split[1]), int.Parse(split[2]));
        }
        public static string DateRangeToString(PlatformDateTime startDate, PlatformDateTime endDate)
        {
            string str;
            string YYMMMDD = "{dd MMM}";
            // A null end date gives a single formatted day, as used for the per-day buttons.
            if (endDate != null)
            {
                str = startDate.FormatToString(YYMMMDD) + " - " + endDate.FormatToString(YYMMMDD);
            }
            else
            {
                str = startDate.FormatToString(YYMMMDD);
            }
            return str;
        }

        private class mbrButtonList_ButtonClicked : EventHandler
        {
            public override void EventFired(ref Object theTag, ref Object Param2)
            {
                frmDataUsageDateSelection thisObject = (frmDataUsageDateSelection)ParentObject;
                TsButton button = (TsButton)Param2;
                PlatformDateTime startDate;
                PlatformDateTime endDate;

                // The tag is the array given to Add: length 1 for a single day, giving a null end
                // date, and length 2 for the allowance period.
                PlatformDateTime[] dateRange = (PlatformDateTime [])button.Tag;
                if (dateRange.Length == 1)
                {
                    startDate = dateRange[0];
                    endDate = null;
                }
                else
                {
                    startDate = dateRange[0];
                    endDate = dateRange[1];
                }

                thisObject.Hide();

                TsPleaseWaitForm.Show(null, "");
                // This polls once a second on the handler's thread until logging finishes, so
                // usage is read only after logging has stopped.
                while (StatsLogger.LoggingInProgress())
                {
                    Thread.Sleep(1000);
                }
                frmDataUsage frm = new frmDataUsage(thisObject, startDate, endDate);
                TsPleaseWaitForm.Close();

                frm.Show();
            }
        }
    }
}
