using System;
using TsPlatform;
using static TelveTix.TsDrawingEnums;
using TelveTix;
using static TelveTix.TsPanel;
using EventHandler = TsPlatform.TsEvent.EventHandler;

namespace TelveTix
{
    /// <summary>
    /// The form for holiday change options.
    /// </summary>
    public class frmHolidayChangeOptions : TsPanelForm
    {
        /// <summary>
        /// Manage the button click event.
        /// </summary>
        private class mbrButton_Click : EventHandler
        {
            /// <summary>
            /// Event fired. 
            /// </summary>
            /// <param name="Param1">Param1 is the event data.  Typecast to your required data type e.g. int Value = (int)Param1; </param>
            public override void EventFired(ref object Param1, ref object Param2, ref object Param3)
            {
                // Param1 is the clicked button. Its legend, set in the constructor, decides the
                // action, so the two strings here must match those legends.
                TsButton ClickedButton = (TsButton) Param1;
	            frmHolidayChangeOptions ParentForm = (frmHolidayChangeOptions)ParentObject;

                string ButtonText = ClickedButton.getLegend(false);
                if (ButtonText == "Cancel Request")
                {
                    // Cancel the request
                    TsHolidayData.CancelHolidayRequest(ParentForm.mbrHoliday.theDate);
                    // The parent button's color, symbol and tag are updated here so the day list
                    // reflects the change while it stays open.
                    ParentForm.mbrParentButton.ButtonColor = enmButtonColor.Blue;
                    ParentForm.mbrParentButton.Symbol = enmSymbol.None;
                    TsHolidayData.HolidayDay tsHolidayDay = new TsHolidayData.HolidayDay();
                    tsHolidayDay.theDate = ParentForm.mbrHoliday.theDate;
                    tsHolidayDay.DayString = TsHolidayData.HolidayDayString(ParentForm.mbrHoliday.theDate);
                    tsHolidayDay.HolidayButtonColor = enmButtonColor.Blue;
                    ParentForm.mbrParentButton.Tag = tsHolidayDay;
                    ParentForm.Close();
                }
                else if (ButtonText == "Request Holiday")
                {
                    // The reason is taken as typed, even when empty. It is sent with the request
                    // and kept on the new tag so the Amber view can show it.
                    string response = TsKeyboardDialog.Display(null, "Enter Reason", "Holiday Request Reason", TsPlatform.TsPersistentSetting.enmKeyBoardOption.AlphaNumeric);

                    // mbrUnbookedDay is set only when the form opened on an unbooked day, the only
                    // case that shows this legend.
                    TsHolidayData.RequestHoliday(ParentForm.mbrUnbookedDay, response);
                    ParentForm.mbrParentButton.ButtonColor = enmButtonColor.Amber;
                    ParentForm.mbrParentButton.Symbol = enmSymbol.Holiday;
                    TsHolidayData.HolidayDay tsHolidayDay = new TsHolidayData.HolidayDay();
                    tsHolidayDay.theDate = ParentForm.mbrUnbookedDay;
                    tsHolidayDay.DayString = TsHolidayData.HolidayDayString(ParentForm.mbrUnbookedDay);
                    tsHolidayDay.HolidayButtonColor = enmButtonColor.Amber;
                    tsHolidayDay.Reason = response;
                    ParentForm.mbrParentButton.Tag = tsHolidayDay;
                    ParentForm.Close();
                }

            }
        }

        #region Class-level object declarations

        //Class-level object declarations
        /// <summary>
        /// The MBR label.
        /// </summary>
        TsLabel mbrLabel = new TsLabel("mbrLabel", "", 0, 0, 220, 80,true, 10, 12);
        /// <summary>
        /// The MBR button.
        /// </summary>
        TsButton mbrButton = new TsButton("mbrButton", 0, 90, 220, 40, enmButtonColor.Gray, "", enmSymbol.None, true);
        /// <summary>
        /// The MBR parent button.
        /// </summary>
        public TsButton mbrParentButton;

        /// <summary>
        /// The MBR holiday.
        /// </summary>
        private TsHolidayData.HolidayDay mbrHoliday;

        /// <summary>
        /// The MBR unbooked day.
        /// </summary>
        private PlatformDateTime mbrUnbookedDay;

        #endregion Class-level object declarations


        #region Form code

        #region Constructors
        /// <summary>
        /// Displays the form.
        /// </summary>
        /// <param name="ParentForm">The form that called this form.</param>
        public frmHolidayChangeOptions(TsForm ParentForm, TsHolidayData.HolidayDay theHoliday, TsButton ParentButton)
            : base(ParentForm, theHoliday.theDate.ToLongDateString(), enmBackoutOptions.EnableBackout, true)
        {
            mbrHoliday = theHoliday;
            mbrParentButton = ParentButton;

            // Amber means requested, Green means confirmed, and any other color means unbooked.
            // The label and the button follow from that.
            if (theHoliday.HolidayButtonColor == enmButtonColor.Amber)
            {
                string labelText = "Holiday has been requested";

                // A blank or whitespace-only reason is left off the label.
                if (string.IsNullOrWhiteSpace(mbrHoliday.Reason) == false)
                    labelText = labelText + " - " + mbrHoliday.Reason;

                mbrLabel.setLegend(labelText);
                mbrButton.setLegend("Cancel Request");
                mbrButton.Symbol = enmSymbol.Bin;
                mbrButton.ButtonColor = enmButtonColor.Red;
            }
            else if (theHoliday.HolidayButtonColor == enmButtonColor.Green)
            {
                mbrLabel.setLegend("Holiday has been confirmed");
                // A confirmed holiday offers no action here.
                mbrButton.Visible = false;
            }
            else
            {
                mbrLabel.setLegend("No holiday requested");
                mbrButton.setLegend("Request Holiday");
                mbrButton.Symbol = enmSymbol.Holiday;
                mbrButton.ButtonColor = enmButtonColor.Amber;

                mbrUnbookedDay = theHoliday.theDate;
                mbrParentButton = ParentButton;
            }

            //Adding items onto the panel
            this.Panel.AddObject(mbrLabel);
            this.Panel.AddObject(mbrButton);

            #region Register events
            //Register events 
            this.mbrButton.Click.AddEventHandler(new mbrButton_Click(), this);
            #endregion Register events
        }
        #endregion Constructors

        #region Other Functions

        #endregion Other Functions

        #endregion Form code

    }


    /// <summary>
    /// The form for holiday days.
    /// </summary>
    public class frmHolidayDays : TsPanelForm
    {
        /// <summary>
        /// Holsiday days button event handler .
        /// </summary>
        private class mbrButtonList_ButtonClicked : EventHandler
        {
            /// <summary>
            /// Execute the button click.
            /// </summary>
            /// <param name="Param1">The day to book holiday on.</param>
            /// <param name="Param2">The clicked button.</param>
            public override void EventFired(ref object Param1, ref object Param2)
            {
                object DayVal = Param1;
                TsButton ClickedButton = (TsButton)Param2;
                frmHolidayDays ParentForm = (frmHolidayDays)ParentObject;

                TsHolidayData.HolidayDay tshDayDay = (TsHolidayData.HolidayDay)DayVal;

                // Gray buttons open nothing.
                if (ClickedButton.ButtonColor != enmButtonColor.Gray)
                {
                    frmHolidayChangeOptions HolidayChangeOptions = new frmHolidayChangeOptions(ParentForm, tshDayDay, ClickedButton);
                    HolidayChangeOptions.Show(false);
                }
            }
        }

        #region Class-level object declarations
        //Class-level object declarations
        /// <summary>
        /// The MBR button list.
        /// </summary>
        private TsButtonList mbrButtonList;
        #endregion Class-level object declarations

        #region Form code

        #region Constructors

        /// <summary>
        /// Displays the form.
        /// </summary>
        /// <param name="ParentForm">The form that called this form.</param>
        public frmHolidayDays(TsForm ParentForm, int forYear, int forMonth, string MonthName, frmHolidayOptions.enmHolidayMode Mode)
            : base(ParentForm, MonthName + " " + forYear.ToString(), enmBackoutOptions.EnableBackout, true)
        {
            // 5 is the gap between buttons.
            mbrButtonList = new TsButtonList(this.Panel, 5);

            if (Mode == frmHolidayOptions.enmHolidayMode.RequestHoliday)
            {
                int newMonth;
                int newYear;
                // The last day of the month is the first of the next month minus one day. Month 12
                // rolls over, so month 12 of year Y ends one day before day 1 of month 1 of Y+1.
                if (forMonth == 12)
                {
                    // Month is December - set it to January of next year
                    newMonth = 1;
                    newYear = forYear + 1;
                }
                else
                {
                    newMonth = forMonth + 1;
                    newYear = forYear;
                }

                PlatformDateTime dateTimeBegin = new PlatformDateTime(forYear, forMonth, 1);
                PlatformDateTime dateTimeEnd = new PlatformDateTime(newYear, newMonth, 1);
                // Subtract 1 day off the first day of the next month.
                dateTimeEnd = dateTimeEnd.AddDays(-1);
                TsHolidayData.HolidayDay[] holidayDays = TsHolidayData.HolidayDays(forYear, forMonth);

                // The >= 0 keeps the last day in the loop, so every day of the month gets a
                // button.
                while (dateTimeEnd.Subtract(dateTimeBegin).TotalDays() >= 0)
                {
                    TsHolidayData.HolidayDay tshDay = new TsHolidayData.HolidayDay();
                    tshDay.theDate = dateTimeBegin;
                    // Because && binds tighter than ||, weekdays always qualify and weekends only
                    // when the setting is exactly the string "true". Other days are added Gray.
                    if (dateTimeBegin.DayOfWeek().ToLower() != "sunday" && dateTimeBegin.DayOfWeek().ToLower() != "saturday" ||
                        TsPersistentSettings.EnableWeekendHolidayRequests.Value == "true")
                    {
                        bool FoundHoliday = false;

                        // Check if there is a holiday for this day
                        foreach (TsHolidayData.HolidayDay theHoliday in holidayDays)
                        {
                            // Only the day of month is compared, so this relies on holidayDays
                            // holding days of this month. Two entries for the same day give two
                            // buttons.
                            if (dateTimeBegin.Day() == theHoliday.theDate.Day())
                            {
                                mbrButtonList.Add(theHoliday.DayString, theHoliday, theHoliday.HolidayButtonColor, enmSymbol.Holiday, true);
                                FoundHoliday = true;
                            }
                        }
                        // The Blue color on tshDay matters only when no holiday was found and
                        // tshDay itself is added.
                        tshDay.HolidayButtonColor = enmButtonColor.Blue;
                        // Add blue day
                        if (FoundHoliday == false)
                        {
                            mbrButtonList.Add(TsHolidayData.HolidayDayString(dateTimeBegin), tshDay, enmButtonColor.Blue);
                        }
                    }
                    else
                    {
                        tshDay.HolidayButtonColor = enmButtonColor.Gray;
                        mbrButtonList.Add(TsHolidayData.HolidayDayString(dateTimeBegin), tshDay, enmButtonColor.Gray);
                    }
                    dateTimeBegin = dateTimeBegin.AddDays(1);

                }

            }
            else if (Mode == frmHolidayOptions.enmHolidayMode.ViewHoliday)
            {
                TsHolidayData.HolidayDay[] holidayDays = TsHolidayData.HolidayDays(forYear, forMonth);

                foreach (TsHolidayData.HolidayDay theHoliday in holidayDays)
                {
                    // Gray entries are left out of the view list.
                    if (theHoliday.HolidayButtonColor != enmButtonColor.Gray)
                    {
                        mbrButtonList.Add(theHoliday.DayString, theHoliday, theHoliday.HolidayButtonColor, enmSymbol.Holiday);
                    }
                }
            }

            #region Register events
            //Register events 

            //A button list can only have one event per list.  To have multiple events per list you will need to create another button list item (lower down in this region).
            this.mbrButtonList.ButtonClicked.AddEventHandler(new mbrButtonList_ButtonClicked(), this);
            #endregion Register events
        }

        #endregion Constructors

        #endregion Form code

    }


    /// <summary>
    /// The form for showing/setting holiday months.
    /// </summary>
    public class frmHolidayMonths : TsPanelForm
    {
        /// <summary>
        /// frmHolidayMonths button event handler .
        /// </summary>
        private class mbrButtonList_ButtonClicked : EventHandler
        {
            /// <summary>
            /// Execute the button click.
            /// </summary>
            /// <param name="Param1">The month to book holiday on.</param>
            /// <param name="Param2">The clicked button.</param>
            public override void EventFired(ref object Param1, ref object Param2)
            {
                object MonthVal = Param1;
                TsButton ClickedButton = (TsButton)Param2;
                frmHolidayMonths ParentForm = (frmHolidayMonths)ParentObject;

                // The days form is parented two levels up, to the options form, and the months and
                // years forms are then closed quietly, so backing out of the days form returns to
                // the options menu. The month button's tag is its number and its legend becomes
                // the title.
                new frmHolidayDays(ParentForm.ParentForm.ParentForm, ParentForm.mbrYear, int.Parse(MonthVal.ToString()), ClickedButton.getLegend(false), ParentForm.mbrMode).Show(false);
                ParentForm.CloseQuietly();
                ParentForm.ParentForm.CloseQuietly();
            }
        }

        #region Class-level object declarations
        //Class-level object declarations
        /// <summary>
        /// The MBR button list.
        /// </summary>
        private TsButtonList mbrButtonList;

        /// <summary>
        /// The MBR mode.
        /// </summary>
        private frmHolidayOptions.enmHolidayMode mbrMode;

        /// <summary>
        /// The MBR year.
        /// </summary>
        private int mbrYear;

        #endregion Class-level object declarations

        #region Form code

        #region Constructors

        /// <summary>
        /// Displays the form.
        /// </summary>
        public frmHolidayMonths(TsForm ParentForm, int forYear, frmHolidayOptions.enmHolidayMode Mode)
            : base(ParentForm, forYear.ToString(), enmBackoutOptions.EnableBackout, true)
        {
            mbrYear = forYear;
            mbrMode = Mode;
            mbrButtonList = new TsButtonList(this.Panel, 5);

            if (Mode == frmHolidayOptions.enmHolidayMode.RequestHoliday)
            {
                mbrButtonList.Add("January", 1, enmButtonColor.Blue);
                mbrButtonList.Add("February", 2, enmButtonColor.Blue);
                mbrButtonList.Add("March", 3, enmButtonColor.Blue);
                mbrButtonList.Add("April", 4, enmButtonColor.Blue);
                mbrButtonList.Add("May", 5, enmButtonColor.Blue);
                mbrButtonList.Add("June", 6, enmButtonColor.Blue);
                mbrButtonList.Add("July", 7, enmButtonColor.Blue);
                mbrButtonList.Add("August", 8, enmButtonColor.Blue);
                mbrButtonList.Add("September", 9, enmButtonColor.Blue);
                mbrButtonList.Add("October", 10, enmButtonColor.Blue);
                mbrButtonList.Add("November", 11, enmButtonColor.Blue);
                mbrButtonList.Add("December", 12, enmButtonColor.Blue);

                TsHolidayData.HolidayMonth[] holidayMonths = TsHolidayData.HolidayMonths(forYear);

                foreach (TsHolidayData.HolidayMonth theMonth in holidayMonths)
                {
                    // Button indexes are MonthNumber - 1, which relies on the twelve buttons above
                    // being added January to December.
                    mbrButtonList.SetButtonColor((int) ((theMonth.MonthNumber) - 1), theMonth.HolidayButtonColor);
                    mbrButtonList.SetButtonSymbol((int)((theMonth.MonthNumber) - 1), enmSymbol.Holiday);
                }

            }
            else if (Mode == frmHolidayOptions.enmHolidayMode.ViewHoliday)
            {
                TsHolidayData.HolidayMonth[] holidayMonths = TsHolidayData.HolidayMonths(forYear);

                foreach (TsHolidayData.HolidayMonth theMonth in holidayMonths)
                {
                    // In view mode only months returned by the data get buttons, but the tag is
                    // still the month number.
                    mbrButtonList.Add(theMonth.MonthString, theMonth.MonthNumber, theMonth.HolidayButtonColor, enmSymbol.Holiday);
                }
            }

            #region Register events
            //Register events 

            //A button list can only have one event per list.  To have multiple events per list you will need to create another button list item (lower down in this region).
            this.mbrButtonList.ButtonClicked.AddEventHandler(new mbrButtonList_ButtonClicked(), this);
            #endregion Register events
        }
        #endregion Constructors
        #endregion Form code

    }


    /// <summary>
    /// Displays a menu  to select holiday from various forms.
    /// </summary>
    public class frmHolidayOptions : TsPanelForm
    {
        /// <summary>
        /// All controls are generated onto one single button list.
        /// This event manages a single button click from the button list.
        /// </summary>
        private class mbrButtonList_Button : EventHandler
        {
            /// <summary>
            /// Event fired. 
            /// </summary>
            /// <param name="Param1">Param1 is the event data.  Typecast to your required data type e.g. int Value = (int)Param1; </param>
            public override void EventFired(ref Object Param1, ref Object Param2)
            {
                TsButton ClickedButton = (TsButton)Param2;
                frmHolidayOptions ParentForm = (frmHolidayOptions)this.ParentObject;

                // The legend text decides the action, so it must match the strings added in the
                // constructor.
                if (ClickedButton.getLegend(false) == "View Holiday")
                {
                    new frmHolidayYears(ParentForm, enmHolidayMode.ViewHoliday).Show(false);
                }
                else if (ClickedButton.getLegend(false) == "Request Holiday")
                {
                    // Permission is checked at click time, so the button appears even for users
                    // who may not request.
                    if (TsHolidayData.canRequestHoliday())
                    {
                        new frmHolidayYears(ParentForm, enmHolidayMode.RequestHoliday).Show(false);
                    }
                    else
                    {
                        TsMessageDialog.DisplayOk(ParentForm, "Holiday requests are not permitted for this user", "Message");
                    }
                }
            } //Event Fired
        } //Class mbrButtonList_Button


        #region Class-level object declarations
        //Class-level object declarations
        /// <summary>
        /// The MBR button list.
        /// </summary>
        private TsButtonList mbrButtonList;

        /// <summary>
        /// The enm holiday mode.
        /// </summary>
        public enum enmHolidayMode { ViewHoliday, RequestHoliday };

        #endregion Class-level object declarations

        #region Form code

        #region Constructors

        /// <summary>
        /// Displays the form.
        /// </summary>
        /// <param name="ParentForm">The form that called this form.</param>
        public frmHolidayOptions(TsForm ParentForm)
            : base(ParentForm, "Holiday Options", enmBackoutOptions.EnableBackout, true)
        {
            try
            {
                //Adding a list of buttons onto the panel.
                //The second integer is the horizontal gap between each button
                mbrButtonList = new TsButtonList(this.Panel, 5);


                //Prepare the buttons that will appear on the menu.
                mbrButtonList.Add("View Holiday", null, enmButtonColor.Blue, enmSymbol.Holiday);
                // In job preview mode only viewing is offered.
                if (TsCommunications.isInJobPreviewMode() == false)
                {
                    mbrButtonList.Add("Request Holiday", null, enmButtonColor.Blue, enmSymbol.RequestHoliday);
                }
                // Loaded inside the try so that a failure closes this form before it is shown.
                TsHolidayData.LoadHolidayData();

                #region Register events
                //Register events 
                //Only register one event per ButtonList as that event will apply to all buttons within that list.
                this.mbrButtonList.ButtonClicked.AddEventHandler(new mbrButtonList_Button(), this);
                #endregion Register events
            }
            catch(Exception e)
            {
                // Any exception in the try, not only a network one, closes the form quietly, stops
                // it from being shown and queues a diagnostic email.
                CloseQuietly();
                VoidFormShow = true;
                TsMessageDialog.DisplayOk(ParentForm, "Please check your internet connection and try again", "Message");
                TsCommunications.QueueDiagnosticEmail(e, "");
            }
        }
        #endregion Constructors
        #endregion Form code

    } //fmrHolidayOptions


    /// <summary>
    /// The form for selecting the holiday year.
    /// </summary>
    public class frmHolidayYears : TsPanelForm
    {
        /// <summary>
        /// Manage the button list button.
        /// </summary>
        private class mbrButtonList_ButtonClicked : EventHandler
        {
            /// <summary>
            /// Event fired. 
            /// </summary>
            /// <param name="Param1">Param1 is the event data.  Typecast to your required data type e.g. int Value = (int)Param1; </param>
            public override void EventFired(ref object Param1, ref object Param2)
            {
                TsButton ClickedButton = (TsButton)Param2;

                // The legend is the year number and the tag is the mode set in the constructor;
                // both are read back here.
                new frmHolidayMonths((frmHolidayYears)ParentObject, int.Parse(ClickedButton.getLegend(false)), (frmHolidayOptions.enmHolidayMode)ClickedButton.Tag).Show(false);
            }
        }

        #region Class-level object declarations

        //Class-level object declarations
        /// <summary>
        /// The MBR button list.
        /// </summary>
        private TsButtonList mbrButtonList;

        #endregion Class-level object declarations


        #region Form code

        #region Constructors

        /// <summary>
        /// Displays the form.
        /// </summary>
        /// <param name="ParentForm">The form that called this form.</param>
        public frmHolidayYears(TsForm ParentForm, frmHolidayOptions.enmHolidayMode Mode)
            : base(ParentForm, "Holiday Years", enmBackoutOptions.EnableBackout, true)
        {
            //Adding a list of buttons onto the panel.
            //The second integer is the horizontal gap between each button
            mbrButtonList = new TsButtonList(this.Panel, 5);

            if (Mode == frmHolidayOptions.enmHolidayMode.RequestHoliday)
            {
                mbrTopLabel.setLegend("Request Holiday");
                int currYear = PlatformDateTime.Now().Year();
                // Offers three years around the current one: for current year Y, the buttons are
                // Y-1, Y and Y+1.
                for (int yearNum = currYear - 1; yearNum <= currYear + 1; yearNum++)
                {
                    mbrButtonList.Add(yearNum.ToString(), Mode, enmButtonColor.Blue);
                }
            }

            else if (Mode == frmHolidayOptions.enmHolidayMode.ViewHoliday)
            {
                mbrTopLabel.setLegend("View Holiday");
                TsHolidayData.HolidayYear[] holidayYears = TsHolidayData.HolidayYears();
                foreach(TsHolidayData.HolidayYear hy in holidayYears)
                {
                    mbrButtonList.Add(hy.Year.ToString(), Mode, hy.HolidayButtonColor, enmSymbol.Holiday);
                }

                // An empty list shows a label instead of buttons.
                if (mbrButtonList.ButtonCount() == 0)
                {
                    this.Panel.AddObject(new TsLabel("NoContents", "No holidays found", 0, 80, 220, 60, false, 10, 12));
                }
            }



            #region Register events
            //Register events 
            this.mbrButtonList.ButtonClicked.AddEventHandler(new mbrButtonList_ButtonClicked(), this);
            #endregion Register events
        }

        #endregion Constructors


        #endregion Form code

    }
}
