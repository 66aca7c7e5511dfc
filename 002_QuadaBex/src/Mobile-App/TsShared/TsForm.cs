/*
 * Provides a base for screens that all draw on one shared static panel, and a static store of
 * holiday records that feeds year, month and day pickers. A screen built on a panel becomes the
 * top-level form. A screen built on another screen keeps it as its parent, so Show hides the
 * parent and Close shows it again. Each screen keeps an ordered list of child objects, and a
 * mouse-down on the shared panel goes to each visible child whose area contains the point. Holiday
 * data is refilled by LoadHolidayData from three server replies and summarised by colour for each
 * year, month and day.
 */
using System;

using TsPlatform;

namespace TelveTix
{
    /// <summary>
    /// Base screen that holds its child objects, a link to its parent screen and a dialog result
    /// code; its static members track the current screen and the one panel every screen shares.
    /// </summary>
    public class TsForm
    {
        /// <summary>
        /// The Visible setter sets this to true each time a form is shown; nothing in this class
        /// sets it back to false.
        /// </summary>
        public static bool IsLoading { get; set; } = false;

        /// <summary>
        /// Fired with the showing form as sender each time a form becomes visible, unless that show
        /// was requested quietly.
        /// </summary>
        public static TsEvent OnShow = new TsEvent(1);
        /// <summary>
        /// Static, and its handlers are cleared by Close and CloseQuietly on any form, so a
        /// subscription lasts only until the next such close.
        /// </summary>
        public static TsEvent OnFormLoaded = new TsEvent(0);
        /// <summary>
        /// Points to the form most recently made visible, and back to the parent when a child
        /// closes; Hide and CloseQuietly leave it unchanged.
        /// </summary>
        public static TsForm CurrentForm = null;
        protected TsForm mbrParentTsForm = null;
        string mbrName;
        /// <summary>
        /// Child objects in insertion order; each object's CollectionIndex is its position here at
        /// the moment it was added.
        /// </summary>
        PlatformCollection mbrObjectList = null;
        /// <summary>
        /// Language flag icon, built only for forms whose name passes includeFlag.
        /// </summary>
        TsPictureBox mbrFlag = null;
        public static TsPlatform.PlatformPanel ParentPanel
        {
            get
            {
                return mbrParentPanel;
            }
        }
        /// <summary>
        /// When true, Show returns at once without changing visibility, the current form or the
        /// flag.
        /// </summary>
        protected bool VoidFormShow { get; set; }
        bool mbrVisible = false;
        /// <summary>
        /// Lasts for one transition: Show stores the caller's choice, and the Visible setter reads
        /// it, skips OnShow once and resets it.
        /// </summary>
        bool mbrQuietTransition = false;
        /// <summary>
        /// The last form built with the panel constructor.
        /// </summary>
        static TsForm mbrTopLevelForm = null;
        /// <summary>
        /// Setting true makes this the current form, fires OnShow unless the transition is quiet,
        /// sends the form description to live help and logs navigation; setting false only stores
        /// the flag.
        /// </summary>
        public bool Visible
        {
            get
            {
                return mbrVisible;
            }
            set
            {
                mbrVisible = value;


                if (mbrVisible)
                {
                    IsLoading = true;

                    CurrentForm = this;
                    if (!mbrQuietTransition)
                    {
                        object argsender = this;
                        OnShow.Fire(ref argsender);
                    }
                    else
                    {
                        mbrQuietTransition = false;
                    }

                    // Sends the name and the visible children's descriptions joined by '|', as
                    // built by DescriptiveFormData.
                    TsPlatform.PlatformLiveHelp.UpdateScreen(DescriptiveFormData());

                    TsLogger.LogFormNavigation(this);
                }
            }
        }
        public void listFormTree()
        {
            if(mockForm.ParentForm!=null)
            {
                System.Console.WriteLine(mockForm.ParentForm.GetType().FullName);
                mockForm = this.ParentForm;
                mockForm.listFormTree();
            }
        }

        /// <summary>
        /// Builds a multi-line dump of FromForm rather than of this form: its name, then one
        /// indented line for each child whose DebugData is not null.
        /// </summary>
        public string DebugFormStack(TsForm FromForm)
        {
            string theData = "";
            theData = FromForm.Name + Environment.NewLine;
            for (int i = 0; i <= FromForm.mbrObjectList.size() - 1; i++)
            {
                string Dat = ((TsObject)FromForm.mbrObjectList.Value(i)).DebugData();
                if (Dat != null)
                {
                    theData = theData + "   " + Dat + Environment.NewLine;
                }
            }
            return theData;
        }
        /// <summary>
        /// Returns the name, then '|' plus DescriptiveData for each visible child in list order;
        /// for a form named Main with visible children A and B the result is 'Main|A|B', where A
        /// and B stand for their descriptions.
        /// </summary>
        public string DescriptiveFormData()
        {
            string ReportedFormData = Name;
            for (int i = 0; i < mbrObjectList.size(); i++)
            {
                TsObject theObject = (TsObject)mbrObjectList.Value(i);
                if (theObject.Visible == true)
                {
                    ReportedFormData += "|" + theObject.DescriptiveData();
                }
            }
            return ReportedFormData;
        }
        /// <summary>
        /// Static, so every form shares the panel most recently passed to the panel constructor.
        /// </summary>
        static TsPlatform.PlatformPanel mbrParentPanel = null;
        public TsForm ParentForm
        {
            get
            {
                return mbrParentTsForm;
            }
        }
        public static TsForm TopLevelForm
        {
            get
            {
                return mbrTopLevelForm;
            }
        }
        public string Name
        {
            get
            {
                return mbrName;
            }
        }
        protected void SetName(string Value)
        {
            mbrName = Value;
        }
        TsForm mockForm = CurrentForm;//this is for debugging only
        /// <summary>
        /// Integer codes stored in mbrDialogResult; ShowDialog waits until the code moves off
        /// NoResultYet.
        /// </summary>
        public class enmDialogResults
        {
            public const int Yes = 1;
            public const int No = 2;
            public const int OK = 3;
            public const int Defect = 4;
            public const int Back = 5;
            public const int NewDefect = 6;
            public const int ExistingDefect = 7;
            public const int Button1 = 8;
            public const int Button2 = 9;
            public const int NoResultYet = 10;
        }

        /// <summary>
        /// Builds a child screen: records the parent, subscribes to panel mouse-downs with this
        /// form as owner, and adds the flag unless the name is excluded; the shared panel and the
        /// top-level form are left untouched.
        /// </summary>
        public TsForm(TsForm ParentTsForm, string Name)
        {
            mbrParentTsForm = ParentTsForm;
            mbrObjectList = new PlatformCollection();
            mbrName = Name;
            // Each constructed form adds its own handler to the static panel event; a handler does
            // nothing while its form is hidden.
            PlatformPanel.MouseDown.AddEventHandler(new ParentPanel_MouseDown(), this);
            if (includeFlag(this.mbrName)==true)
            {
                buildFlag();
            }
            
        }

        /// <summary>
        /// Builds a root screen, which becomes the top-level form; its panel replaces the shared
        /// ParentPanel for all forms.
        /// </summary>
        public TsForm(PlatformPanel ParentPanel, string Name)
        {
            mbrTopLevelForm = this;
            mbrParentPanel = ParentPanel;
            mbrObjectList = new PlatformCollection();
            mbrName = Name;
            PlatformPanel.MouseDown.AddEventHandler(new ParentPanel_MouseDown(), this);
            if (includeFlag(this.mbrName)==true)
            {
                buildFlag();
            }
           
        }

        /// <summary>
        /// Routes a panel mouse-down to the children of the form that owns this handler, reached
        /// through ParentObject.
        /// </summary>
        private class ParentPanel_MouseDown : TsEvent.EventHandler
        {
            public override void EventFired(int X, int Y)
            {
                try
                {


                    TsForm theTsForm = ((TsForm)ParentObject);
                    if (theTsForm.Visible)
                    {
                        for (int i = 0; i <= theTsForm.mbrObjectList.size() - 1; i++)
                        {
                            // A child's handler may change this form's list, so the index is
                            // checked again before each read so that it never goes past the end.
                            if (i > theTsForm.mbrObjectList.size() - 1) break;
                            TsObject theObject = ((TsObject)theTsForm.mbrObjectList.Value(i));
                            if (theObject.Visible == true)
                            {
                                // The loop does not stop at the first hit, so overlapping visible
                                // children that all contain the point each get the event.
                                if (theObject.SurfaceIsInArea(X, Y))
                                {
                                    theObject.HandleMouseDown();
                                }
                            }
                        }
                    }
                }
                catch (Exception e) { TsQuadaBex.ReportError(e); };
            }
        }
        protected void AddObjects(params TsObject[] objects)
        {
            foreach (TsObject o in objects)
            {
                this.AddObject(o);
            }
        }

        /// <summary>
        /// Stamps the index before appending, so it equals the new position: with three children
        /// already present, the new one gets index 3. It also sets the parent, and a panel passes
        /// this form on to its own children.
        /// </summary>
        public void AddObject(TsObject theObject)
        {
            theObject.CollectionIndex = mbrObjectList.size();//add the index
            mbrObjectList.Add(theObject);
            theObject.ParentForm = this;

            if(theObject is TsPanel)
            {
                (theObject as TsPanel).SetObjectParents(this);
            }
            
        }
        public PlatformCollection GetObjects()
        {
            return mbrObjectList;
        }

        /// <summary>
        /// Removes every child, the flag included; nothing here adds the flag back.
        /// </summary>
        public void Clear(bool Refresh)
        {
            if (mbrObjectList != null)
            {
                mbrObjectList.Clear();
            }
        }

        /// <summary>
        /// Hides the parent first, so that only one form in a parent chain is visible, then shows
        /// this form and reveals its flag.
        /// </summary>
        public virtual void Show(bool quietly = false)
        {
            if (VoidFormShow == true) return;
            // Must be set before Visible is set to true, because the setter reads this flag and
            // then resets it.
            mbrQuietTransition = quietly;
            
            if (mbrParentTsForm != null)
            {
                mbrParentTsForm.Visible = false;
            }
            Visible = true;
            TsLogger.LogFormOpened(this);
            if (mbrFlag != null)
            {
                mbrFlag.Visible = true;
            }
        }

        /// <summary>
        /// Creates the flag only once, keeps its image in step with language changes, opens
        /// language setup on click, and appends the icon to this form's children.
        /// </summary>
        private void buildFlag()
        {
            if (mbrFlag == null)
            {
                mbrFlag = new TsPictureBox("mbrFlagIcon", TsLanguages.getFlagResource(""));
                // Each flag subscribes separately, so every form that has a flag refreshes its
                // icon when the language changes.
                frmLanguageSetup.LanguagesChanged += delegate
                {
                    mbrFlag.ImageName = TsLanguages.getFlagResource("");
                };
                mbrFlag.Click.AddEventHandler(new Action(flagClick));

            }
            this.AddObject(mbrFlag);
        }

        /// <summary>
        /// Opens the language setup screen as a child of this form.
        /// </summary>
        private void flagClick()
        {

            frmLanguageSetup language = new frmLanguageSetup(this);
            language.showLanguageOptions(this);
        }

        /// <summary>
        /// ShowDialog resets this to NoResultYet; SetDialogResult or a subclass changes it to end
        /// the dialog.
        /// </summary>
        protected int mbrDialogResult;
        /// <summary>
        /// Shows the form and then blocks, sleeping 300 ms and pumping UI events, until the result
        /// code changes; afterwards it hides or closes the form, hides the flag and returns the
        /// code.
        /// </summary>
        public virtual int ShowDialog(bool hideFormAfterComplete=false)
        {
            mbrDialogResult = enmDialogResults.NoResultYet;
            Show();
            while (mbrDialogResult == enmDialogResults.NoResultYet)
            {
                PlatformThread.Sleep(300);
				// Pumping events is what lets clicks run and set the result; without it the loop
				// would never see a change.
				new PlatformApplication().DoEvents();
                // LastClickTime is refreshed on every pass, about every 300 ms, for as long as the
                // dialog waits.
                TsObject.LastClickTime = PlatformDateTime.Now();
            }
            // Hide leaves the parent hidden and CurrentForm unchanged, whereas Close shows the
            // parent again and makes it current.
            if (hideFormAfterComplete)
            {
                Hide();
            }
            else
            {
                Close();
            }
            if (mbrFlag != null)
            {
                mbrFlag.Visible = false;
            }
            
            return mbrDialogResult;
        }

        public void SetDialogResult(int dialogResult)
        {
            mbrDialogResult = dialogResult;
        }
        public int GetDialogResult()
        {
            return mbrDialogResult;
        }

        /// <summary>
        /// Making the parent visible goes through its Visible setter, so OnShow fires for the
        /// parent and live help is updated; all OnFormLoaded handlers are cleared afterwards.
        /// </summary>
        public virtual void Close()
        {
            Visible = false;
            if (mbrParentTsForm != null)
            {
                mbrParentTsForm.Visible = true;
                CurrentForm = mbrParentTsForm;
            }
            OnFormLoaded.ClearEventHandlers();
            TsLogger.LogFormClosed(this);
        }

        /// <summary>
        /// Like Close, but the parent stays hidden and CurrentForm is not changed.
        /// </summary>
        public virtual void CloseQuietly()
        {
            Visible = false;
            OnFormLoaded.ClearEventHandlers();
            TsLogger.LogFormClosed(this);
        }

        /// <summary>
        /// Only hides and logs; OnFormLoaded handlers are kept and the parent is not shown.
        /// </summary>
        public virtual void Hide()
        {
            Visible = false;
            TsLogger.LogFormClosed(this);
        }

        public void Refresh()
        {
            if (Visible)
            {
            }
        }

        /// <summary>
        /// Matches case-insensitively: 'Please Wait' becomes 'PLEASE WAIT' and returns false, and
        /// any name not listed returns true.
        /// </summary>
        bool includeFlag(string formName)
        {
            switch(formName.ToUpper())
            {
                case "PLEASE WAIT":
                case "OUTGOING DATA":
				case "SCANNER":
				case "MESSAGE":
                case "ADDRESS":
                    return false;
            }
            return true;
        }

      

      
    }

    /// <summary>
    /// Static store of the user's holiday records. LoadHolidayData refills it from the server,
    /// RequestHoliday and CancelHolidayRequest edit it locally, and the summary methods turn it
    /// into display rows.
    /// </summary>
    public static class TsHolidayData
        {
#region "Data"


        /// <summary>
        /// LoadHolidayData casts the type codes from the reply straight into these values, so the
        /// numbers must match the codes the server sends.
        /// </summary>
        private enum enmHolidayType
        {
            Requested = 2,
            Confirmed = 3,
            RequestCancelled = 4,
            BankHoliday = 5,
            Prohibited = 6
        }

        /// <summary>
        /// A value type, so a change to a record must be written back into the list, as
        /// CancelHolidayRequest does.
        /// </summary>
        private struct HolidayRecord
        {
            public enmHolidayType HolidayType;
            public TsPlatform.PlatformDateTime HolidayDate;
            public string Reason;
        }

        private static TsPlatform.PlatformArrayList<HolidayRecord> mbrHoliday = new TsPlatform.PlatformArrayList<HolidayRecord>();

        /// <summary>
        /// Starts true; LoadHolidayData can only switch it off, and ClearHolidayData does not reset
        /// it.
        /// </summary>
        private static bool mbrCanRequestHoliday = true;
#endregion
#region "Object types"
        /// <summary>
        /// Display rows returned by the summary methods; the colour shows which kind of record lies
        /// behind each row.
        /// </summary>
        public class HolidayDay
        {
            public TsDrawingEnums.enmButtonColor HolidayButtonColor;
            public TsPlatform.PlatformDateTime theDate;
            public string DayString;
            public string Reason;
		}

        public class HolidayMonth
        {
            public int MonthNumber;
            public string MonthString;
            public TsDrawingEnums.enmButtonColor HolidayButtonColor;
		}
        public class HolidayYear
        {
            public int Year;
            public TsDrawingEnums.enmButtonColor HolidayButtonColor;
		}
		#endregion

        /// <summary>
        /// Returns one entry for each year that has a requested or confirmed record. The first pass
        /// adds years that have requested records, and the second adds only years not already
        /// present; the colour comes from the stored type.
        /// </summary>
        public static HolidayYear[] HolidayYears()
        {
            var YearHolidayTypesHT = new TsPlatform.PlatformSortedList();

            // we want the highest priority holiday type for a year (confirmed) to override a lesser one (requested)
            for (int i = 0; i < mbrHoliday.Count(); i++)
            {
                if (mbrHoliday[i].HolidayType == enmHolidayType.Requested)
                {
                    if (!YearHolidayTypesHT.ContainsKey(TsPlatform.PlatformString.Convert(mbrHoliday[i].HolidayDate.Year()))) YearHolidayTypesHT.Add(TsPlatform.PlatformString.Convert(mbrHoliday[i].HolidayDate.Year()), enmHolidayType.Requested);
				}
            }
            for (int i = 0; i < mbrHoliday.Count(); i++)
            {
                if (mbrHoliday[i].HolidayType == enmHolidayType.Confirmed)
                {
                    if (!YearHolidayTypesHT.ContainsKey(TsPlatform.PlatformString.Convert(mbrHoliday[i].HolidayDate.Year()))) YearHolidayTypesHT.Add(TsPlatform.PlatformString.Convert(mbrHoliday[i].HolidayDate.Year()), enmHolidayType.Confirmed);
				}
            }

            // The list holds one entry per year key, so its size gives the array length.
            var YearsArray = new HolidayYear[YearHolidayTypesHT.Count()];

            int Index = 0;
            foreach (TsPlatform.DictionaryEntry YearHolidayType in YearHolidayTypesHT)
            {
                YearsArray[Index] = new HolidayYear();
                YearsArray[Index].Year = int.Parse(YearHolidayType.Key);
                YearsArray[Index].HolidayButtonColor = HolidayButtonColor((enmHolidayType)YearHolidayType.Value);
                Index += 1;
			}
        
            return YearsArray;
        }

        /// <summary>
        /// Uses the same two-pass scheme for each month of forYear, but stores the colour directly
        /// instead of the type.
        /// </summary>
        public static HolidayMonth[] HolidayMonths(int forYear)
        {
            var MonthHolidayTypesHT = new TsPlatform.PlatformSortedList();

            // we want the highest priority holiday type for a month (confirmed) to override a lesser one (requested)
            for (int i = 0; i < mbrHoliday.Count(); i++)
            {
                if (mbrHoliday[i].HolidayType == enmHolidayType.Requested && !MonthHolidayTypesHT.ContainsKey(TsPlatform.PlatformString.Convert(mbrHoliday[i].HolidayDate.Month())) && mbrHoliday[i].HolidayDate.Year() == forYear)
                {
                    MonthHolidayTypesHT.Add(TsPlatform.PlatformString.Convert(mbrHoliday[i].HolidayDate.Month()), HolidayButtonColor(enmHolidayType.Requested));
				}
            }
            for (int i = 0; i < mbrHoliday.Count(); i++)
            {
                if (mbrHoliday[i].HolidayType == enmHolidayType.Confirmed && !MonthHolidayTypesHT.ContainsKey(TsPlatform.PlatformString.Convert(mbrHoliday[i].HolidayDate.Month())) && mbrHoliday[i].HolidayDate.Year() == forYear)
                {
                    MonthHolidayTypesHT.Add(TsPlatform.PlatformString.Convert(mbrHoliday[i].HolidayDate.Month()), HolidayButtonColor(enmHolidayType.Confirmed));
				}
            }

            var MonthsHT = new TsHolidayData.HolidayMonth[MonthHolidayTypesHT.Count()];

            int Index = 0;
            foreach (TsPlatform.DictionaryEntry MonthHolidayType in MonthHolidayTypesHT)
            {
                MonthsHT[Index] = new HolidayMonth();
                // Month keys are numbers converted to text, so they parse back to 1 to 12.
                MonthsHT[Index].MonthNumber = int.Parse(MonthHolidayType.Key);
                MonthsHT[Index].MonthString = HolidayMonthString(int.Parse(MonthHolidayType.Key));
                MonthsHT[Index].HolidayButtonColor = (TsDrawingEnums.enmButtonColor)MonthHolidayType.Value;
                Index += 1;
			}


            return MonthsHT;
        }

        /// <summary>
        /// Returns the weekday plus the day with an English suffix: 1, 21 and 31 take 'st'; 2 and
        /// 22 take 'nd'; 3 and 23 take 'rd'; everything else, 11 to 13 included, takes 'th'.
        /// </summary>
        public static string HolidayDayString(TsPlatform.PlatformDateTime forDay)
        {
            string result = forDay.DayOfWeek() + " " + forDay.Day().ToString();

            if (forDay.Day() == 1 || forDay.Day() == 21 || forDay.Day() == 31) result += "st";
            else if (forDay.Day() == 2 || forDay.Day() == 22) result += "nd";
            else if (forDay.Day() == 3 || forDay.Day() == 23) result += "rd";
            else result += "th";

            return result;
        }
        /// <summary>
        /// Gives at most one row per date in the given month, and the first record for a date in
        /// list order wins. Records of every type except RequestCancelled are included, so a
        /// cancelled request disappears from the list.
        /// </summary>
        public static HolidayDay[] HolidayDays(int forYear, int forMonth)
        {
            var HolidayDaysHT = new TsPlatform.PlatformSortedList();

            // this function concerns dates with multiple knowledge for an individual date (you can request a holiday on the same day that you use a floater)
            // here we make a list (sortedlist will not contain duplicate dates) - although we will not be using the lists *contents* we want to use it's contents-EXISTS method
            // in order to make sure that each day will be shown (once) in the list only

            for (int i = 0; i < mbrHoliday.Count(); i++)
            {
                string x = HolidayDayString(mbrHoliday[i].HolidayDate);
                // Key is the year followed by a zero-padded month and day; month 3, day 2 gives
                // the year followed by '0302'.
                string d = mbrHoliday[i].HolidayDate.Year().ToString() + TsPlatform.PlatformString.Format(mbrHoliday[i].HolidayDate.Month(), "00") + TsPlatform.PlatformString.Format(mbrHoliday[i].HolidayDate.Day(), "00");

                if ((mbrHoliday[i].HolidayType == enmHolidayType.Requested || mbrHoliday[i].HolidayType == enmHolidayType.Confirmed || mbrHoliday[i].HolidayType == enmHolidayType.BankHoliday || mbrHoliday[i].HolidayType == enmHolidayType.Prohibited) && !HolidayDaysHT.ContainsKey(d) && mbrHoliday[i].HolidayDate.Year() == forYear && mbrHoliday[i].HolidayDate.Month() == forMonth)
                {
                    // Packs display text, colour code, ticks and reason into one '%'-separated
                    // value, which is split again below; a null reason becomes empty text.
                    HolidayDaysHT.Add(d, x + "%" + Convert.ToInt32(HolidayButtonColor(mbrHoliday[i].HolidayType)).ToString() + "%" + mbrHoliday[i].HolidayDate.Ticks().ToString() + "%" + mbrHoliday[i].Reason);
                    //x + "%" holds the display text, the button color tells us what the information is

				}
            }

            var DaysArray = new HolidayDay[HolidayDaysHT.Count()];

            int Index = 0;
            foreach (TsPlatform.DictionaryEntry HolidayRecord in HolidayDaysHT)
            {
                string[] ItemParts = Convert.ToString(HolidayRecord.Value).Split('%');
                DaysArray[Index] = new HolidayDay();
                DaysArray[Index].DayString = ItemParts[0];
                // The colour travels through its integer value and is turned back into a colour
                // here.
                DaysArray[Index].HolidayButtonColor = TsDrawingEnums.ButtonColorForValue(TsPlatform.PlatformString.ConvertToInt((ItemParts[1])));
                DaysArray[Index].theDate = new TsPlatform.PlatformDateTime(ItemParts[2]);
                DaysArray[Index].Reason = ItemParts[3];
                Index += 1;
			}
            return DaysArray;
        }


        /// <summary>
        /// Empties the records only; the request permission flag is left as it is.
        /// </summary>
        public static void ClearHolidayData()
        {
            mbrHoliday.Clear();
        }
        /// <summary>
        /// Set when a load is skipped because requests are still queued; the next full load shows a
        /// toast and clears it.
        /// </summary>
        static bool mbrAwaitingUpdate = false;
        public static void LoadHolidayData()
        {
            // Any queued request file blocks the load, because loading clears the list and would
            // drop the local records added by RequestHoliday.
            if (TsCommunications.mbrOutgoingHolidayRequestDirectory.Exists() && TsCommunications.mbrOutgoingHolidayRequestDirectory.CountFiles() > 0)
            {
                new TsPlatform.PlatformToast().showToastMessageLong("Waiting for requested holidays to be sent.");
                mbrAwaitingUpdate = true;
                return;
            }
            // fires up the data from the logistics system, usally once a day after a successful controller login

            ClearHolidayData();

            string HolidaysList = "";
            // Each of the three requests asks for data from one year before today and receives its
            // reply through the ref string.
            TsCommunications.SendHolidayInterfaceReq(TsCommunications.enmHolidayReqTypes.GetUserHolidayData.ToString(), TsPlatform.PlatformDateTime.Now().Date().AddYears(-1), "", TsCommunications.UserKey(), ref HolidaysList);
            string BankHolidaysList = "";
            TsCommunications.SendHolidayInterfaceReq(TsCommunications.enmHolidayReqTypes.GetBankHolidays.ToString(), TsPlatform.PlatformDateTime.Now().Date().AddYears(-1), "", TsCommunications.UserKey(), ref BankHolidaysList);
            string ForbiddenHolidaysList = "";
            TsCommunications.SendHolidayInterfaceReq(TsCommunications.enmHolidayReqTypes.GetUserForbiddenDays.ToString(), TsPlatform.PlatformDateTime.Now().Date().AddYears(-1), "", TsCommunications.UserKey(), ref ForbiddenHolidaysList);


            string HolidaysListCountString = "0"; 
            // The first item of each reply is its record count; int.Parse throws if that item is
            // not a number.
            TsResponseFormat.GetItem(ref HolidaysListCountString, ref HolidaysList);
            int HolidaysListCount = int.Parse(HolidaysListCountString);

            string BankHolidaysListCountString = "0"; 
            TsResponseFormat.GetItem(ref BankHolidaysListCountString, ref BankHolidaysList);
            int BankHolidaysListCount = int.Parse(BankHolidaysListCountString);


            string ForbiddenHolidaysListCountString = "0"; 
            TsResponseFormat.GetItem(ref ForbiddenHolidaysListCountString, ref ForbiddenHolidaysList);
            int ForbiddenHolidaysListCount = int.Parse(ForbiddenHolidaysListCountString);

            // User records hold a type, then a reason for Requested records only, then a
            // timestamp; all of them are read to keep the position in the reply, but only
            // Requested and Confirmed records are kept.
            for (int i = 0; i < HolidaysListCount ; i++)
            {
                var Record = new HolidayRecord();
                var HolidayTypeTemp = TsResponseFormat.GetInt(ref HolidaysList);
                Record.HolidayType = (enmHolidayType)HolidayTypeTemp;
                if (Record.HolidayType == enmHolidayType.Requested)
                {
                    Record.Reason = TsResponseFormat.GetItem(ref HolidaysList);
                }
                Record.HolidayDate = TsResponseFormat.GetTimestamp(ref HolidaysList);
                if (Record.HolidayType == enmHolidayType.Requested || Record.HolidayType == enmHolidayType.Confirmed) mbrHoliday.Add(Record);
            }
            for (int i = 0; i < BankHolidaysListCount; i++)
            {
                var Record = new HolidayRecord();
                Record.HolidayType = enmHolidayType.BankHoliday;
                // Each bank holiday entry is a timestamp followed by a weekday item, which must
                // still be read to move on through the reply.
                Record.HolidayDate = TsResponseFormat.GetTimestamp(ref BankHolidaysList);
                string junk = TsResponseFormat.GetItem(ref BankHolidaysList); //unused weekday result
                mbrHoliday.Add(Record);
			}

            for (int i = 0; i < ForbiddenHolidaysListCount; i++)
            {
                var Record = new HolidayRecord();
                Record.HolidayType = enmHolidayType.Prohibited;
                Record.HolidayDate = TsResponseFormat.GetTimestamp(ref ForbiddenHolidaysList);

                mbrHoliday.Add(Record);
                // A prohibited date equal to this fixed date switches off holiday requests, and
                // nothing in this class turns them back on.
                PlatformDateTime DisableDate = new PlatformDateTime(1986, 05, 26);
                if (DisableDate.IsTheSameAs(Record.HolidayDate,false))
                {
                    mbrCanRequestHoliday = false;
                }
            }
            if(mbrAwaitingUpdate)
            {
                new TsPlatform.PlatformToast().showToastMessageLong("Holidays Updated");
                mbrAwaitingUpdate = false;
            }
        }

        public static bool canRequestHoliday()
        {
            return mbrCanRequestHoliday;
        }

        /// <summary>
        /// Queues the request only when outgoing data is enabled, but always adds a Requested
        /// record locally so the pickers show it at once; the next full load replaces local records
        /// with server data.
        /// </summary>
        public static void RequestHoliday(TsPlatform.PlatformDateTime theHolidayDate, string reason)
        {
            if (TsCommunications.OutgoingDataEnabled())
            {
                TsCommunications.QueueHolidayInterfaceReq(TsCommunications.enmHolidayReqTypes.AddOrChangeHoliday, theHolidayDate, reason, TsCommunications.UserKey());
			}
            
            //put the change in the holiday data immediate effect so user sees it
            HolidayRecord newHolidayRecord = new HolidayRecord();
            newHolidayRecord.HolidayDate = theHolidayDate;
            newHolidayRecord.HolidayType = enmHolidayType.Requested;
            newHolidayRecord.Reason = reason;
            mbrHoliday.Add(newHolidayRecord);
        }

        /// <summary>
        /// Marks a record on that date as RequestCancelled instead of removing it, which hides it
        /// from HolidayDays. Because the loop keeps overwriting entry, it ends up holding the index
        /// found for the last record that matches.
        /// </summary>
        public static void CancelHolidayRequest(TsPlatform.PlatformDateTime theHolidayDate)
        {
            if (TsCommunications.OutgoingDataEnabled())
            {
                TsCommunications.QueueHolidayInterfaceReq(TsCommunications.enmHolidayReqTypes.DeleteHoliday, theHolidayDate, "", TsCommunications.UserKey());
			}
            //put the change in the holiday data immediate effect so user sees it
            int entry = -1;
            foreach (var holidayRecord in mbrHoliday)
            {
                if (holidayRecord.HolidayDate.IsTheSameAs(theHolidayDate,false))
                {
                    entry = mbrHoliday.indexOf(holidayRecord);
                }
            }
            if (entry != -1)
            {
                // Copies the record out, changes it and writes it back, because HolidayRecord is a
                // struct.
                HolidayRecord oldRecord = mbrHoliday[entry];
                oldRecord.HolidayType = enmHolidayType.RequestCancelled;
                mbrHoliday[entry] = oldRecord;
                new TsPlatform.PlatformToast().showToastMessageLong("Holiday Request Canceled : " + oldRecord.HolidayDate.ToLongDateString());
            }

        }
        /// <summary>
        /// Requested maps to Amber and Confirmed to Green; every other type, such as bank holiday,
        /// prohibited or cancelled, maps to Gray.
        /// </summary>
        private static TsDrawingEnums.enmButtonColor HolidayButtonColor(enmHolidayType HolidayType)
        {

            if (HolidayType == enmHolidayType.Requested)
            {
                return TsDrawingEnums.enmButtonColor.Amber;
			}
            if (HolidayType == enmHolidayType.Confirmed)
            {
                return TsDrawingEnums.enmButtonColor.Green;
			}
			return TsDrawingEnums.enmButtonColor.Gray;
        }
        /// <summary>
        /// Returns the full English month name using British culture, so 3 gives 'March'; numbers
        /// outside 1 to 12 give an empty string. The current year is used only to build a valid
        /// date.
        /// </summary>
        private static string HolidayMonthString(int MonthNumber)
        {
            if (MonthNumber < 1 || MonthNumber > 12) return "";

            var MonthDate = new System.DateTime(System.DateTime.Now.Year, MonthNumber, 1);
            return MonthDate.ToString("MMMM", new System.Globalization.CultureInfo("en-GB"));
		}
    }
}
