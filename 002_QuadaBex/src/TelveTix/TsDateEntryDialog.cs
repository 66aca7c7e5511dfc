/*
 * Shows a date picker form with day, month and year choice buttons, and writes the chosen date
 * onto a caller's button as day/month/year. Display builds a DateEntry and calls its ShowDialog,
 * which fills the three buttons from strings. The OK handler turns a month name into a number with
 * ConvertMonthToInt and checks the whole date with DateIsValid. Only then does it set the parent
 * button's legend and an OK result; the Back handler just sets a Back result.
 */
using System;
using TsPlatform;
namespace TelveTix
{
    public static class TsDateEntryDialog
    {
        public class DateEntry : TsForm
        {
            private TsLabel mbrTopLabel = new TsLabel("mbrTopLabel", "", 10, 10, 220, 40, true, 10, 12);

            /// <summary>
            /// Spellings must match the list in ConvertMonthToInt, because OK converts the chosen
            /// name through that list.
            /// </summary>
            private string[] mbrMonths = new string[]{ "January", "February", "March", "April", "May", "June", "July", "August", "September",
                                                       "October", "November", "December"};
            private string[] mbrYears;

            private TsEntryButton mbrDay;
            private TsEntryButton mbrMonth;
            private TsEntryButton mbrYear;

            private TsButton mbrUpButton = new TsButton("mbrUpButton", 10, 270, 105, 40, TsDrawingEnums.enmButtonColor.Gray, "Back");
            private TsButton mbrOkButton = new TsButton("mbrOkButton", 125, 270, 105, 40, TsDrawingEnums.enmButtonColor.Green, "OK");
            private TsButton mbrParentButton;

            public DateEntry(TsForm ParentForm, string Title, bool DOBEntry = false) : base(ParentForm, Title)
            {
                mbrTopLabel.setLegend(Title);
                AddObject(mbrTopLabel);

                // Create the day list
                string[] DayArray = new string[31];
                // Offers days 1–31 for every month. A combination such as 31 February is caught at
                // OK by DateIsValid.
                for (int i = 0; i <= 30; i++)
                {
                    DayArray[i] = System.Convert.ToString(i + 1);
                }

                // Create buttons
                mbrDay = new TsEntryButton("mbrDay", 0, 0, 220, 60, "Day", "", TsPlatform.TsPersistentSetting.enmKeyBoardOption.None, null, DayArray);
                mbrMonth = new TsEntryButton("mbrMonth", 0, 60, 220, 60, "Month", "", TsPlatform.TsPersistentSetting.enmKeyBoardOption.None, null, mbrMonths);

                if (DOBEntry)
                {
                    System.Collections.Generic.List<string> Years = new System.Collections.Generic.List<string>();
                    // With current year Y, the list runs from Y−16 down to Y−105, newest first,
                    // giving 90 entries.
                    int start = TsPlatform.PlatformDateTime.Now().Year() - 16;
                    for (int i = 0; i < 90; i++)
                    {
                        Years.Add(System.Convert.ToString(start - i));
                    }

                    mbrYears = Years.ToArray();

                }
                else
                {
                    // Outside date-of-birth entry, only Y−1, Y and Y+1 are offered.
                    mbrYears = new string[] { System.Convert.ToString(TsPlatform.PlatformDateTime.Now().Year() - 1), System.Convert.ToString(TsPlatform.PlatformDateTime.Now().Year()), System.Convert.ToString(TsPlatform.PlatformDateTime.Now().Year() + 1)  };
                    
                }

                mbrYear = new TsEntryButton("mbrYear", 0, 120, 220, 60, "Year", "", TsPlatform.TsPersistentSetting.enmKeyBoardOption.None, null, mbrYears);

                AddObject(mbrDay);
                AddObject(mbrMonth);
                AddObject(mbrYear);
                AddObject(mbrUpButton);
                AddObject(mbrOkButton);

                // Assign events to the buttons
                mbrOkButton.Click.AddEventHandler(new mbrOkButton_Click(), this);
                mbrUpButton.Click.AddEventHandler(new mbrBackButton_Click(), this);
            }

            /// <summary>
            /// A numeric month such as "3" is shown as "March". Non-numeric text, or a number
            /// outside 1–12 whose index throws, is kept as given. Day and year are set unchanged.
            /// </summary>
            public void ShowDialog(string day, string month, string year, TsButton ParentButton)
            {
                mbrParentButton = ParentButton;

                mbrDay.Value = day;

                try
                {
                    int intMonth = Convert.ToInt32(month);
                    mbrMonth.Value = mbrMonths[intMonth - 1];
                }
                catch
                {
                    mbrMonth.Value = month;
                }

                mbrYear.Value = year;

                // Calls the base form's ShowDialog overload to display the form.
                ShowDialog(false);
            }

            public class mbrOkButton_Click : TsPlatform.TsEvent.EventHandler
            {
                public override void EventFired(ref object Param1, ref object Param2, ref object Param3)
                {
                    DateEntry ParentObj = (DateEntry)ParentObject;
                    int Month = -1;

                    try
                    {
                        // The month value is either a number or a name. Names fall back to
                        // ConvertMonthToInt, which gives −1 when nothing matches.
                        Month = System.Convert.ToInt32(ParentObj.mbrMonth.Value);
                    }
                    catch
                    {
                        Month = TsDateEntryDialog.ConvertMonthToInt(ParentObj.mbrMonth.Value);
                    }

                    if (TsDateEntryDialog.DateIsValid(ParentObj.mbrDay.Value, Month.ToString(), ParentObj.mbrYear.Value))
                    {
                        // The month number is stored back before the legend is built, so day 5
                        // with "March" shows as "5/3/" followed by the year.
                        ParentObj.mbrMonth.Value = Month.ToString();
                        ParentObj.mbrParentButton.setLegend(ParentObj.mbrDay.Value + "/" + ParentObj.mbrMonth.Value + "/" + ParentObj.mbrYear.Value);
                        // The OK result is set only for a valid date. Otherwise the message below
                        // is shown and the result is left unchanged, so the user can correct the
                        // entry.
                        ParentObj.mbrDialogResult = TsForm.enmDialogResults.OK;
                    }
                    else
                    {
                        TsMessageDialog.DisplayOk(ParentObj, "The date (" + ParentObj.mbrDay.Value + "/" + ParentObj.mbrMonth.Value + "/" + ParentObj.mbrYear.Value + ") is not valid. Please try again.", "Message", true);
                    }
                }
            }

            public class mbrBackButton_Click : TsPlatform.TsEvent.EventHandler
            {
                public override void EventFired(ref object Param1, ref object Param2, ref object Param3)
                {
                    ((DateEntry)ParentObject).mbrDialogResult = TsForm.enmDialogResults.Back;
                }
            }
        }

        /// <summary>
        /// Builds a new DateEntry on every call and passes the starting values and the target
        /// button to it.
        /// </summary>
        public static void Display(TsForm ParentForm, string day, string month, string year, string Title, bool DOBEntry, TsButton ParentButton)
        {
            DateEntry De = new DateEntry(ParentForm, Title, DOBEntry);
            De.ShowDialog(day, month, year, ParentButton);
        }

        /// <summary>
        /// Joins the parts as "day/month/year" and parses the string with DateTime.TryParse, which
        /// follows the current culture's date order. Day "31" with month "2" fails either way,
        /// while "13/2" depends on that order.
        /// </summary>
        public static bool DateIsValid(string day, string month, string year)
        {
            DateTime datevar;
            return DateTime.TryParse(day + "/" + month + "/" + year, out datevar);
        }

        /// <summary>
        /// Case-insensitive and 1-based, so "march" gives 3 and an unmatched name gives −1. A null
        /// month throws on ToUpper.
        /// </summary>
        public static int ConvertMonthToInt(string month)
        {
            string[] Months = new string[]{"January", "February", "March", "April", "May", "June", "July", "August", "September",
                                                       "October", "November", "December"};
            for (int i = 0; i <= 11; i++)
            {
                if (Months[i].ToUpper() == month.ToUpper())
                {
                    // Months are 1-based
                    return i + 1;
                }
            }

            return -1;
        }
    }
}
