/*
 * Shows a check list built from a defect-category folder, with one button per category, and
 * records each answer in per-category result and timestamp arrays. The constructor picks the
 * folder and title from the check type and pre-completes entries whose configuration supplies a
 * default. It attaches Check_Click to every button, and when a pre-job or regulation list has a
 * single special entry it fires that button straight away. Check_Click runs the prompt for the
 * entry's type, turns the returned code into a button colour and a stored answer, and once every
 * button is complete it asks for confirmation, roadworthiness and a signature.
 * HandleSignature.exitChecks then encodes the answers, counts defects, queues a logon report or
 * vehicle check, and closes or redirects the forms.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using TsDialog = TelveTix.TsForm;
using TsPlatform;

namespace TelveTix
{
    /// <summary>
    /// The nested handlers reach this form's private state by casting their ParentObject back to
    /// frmCheckList, so these fields act as the state shared between the constructor, Check_Click
    /// and HandleSignature.
    /// </summary>
    public class frmCheckList : TsPanelForm
    {
        /// <summary>
        /// Buttons are added in category order, so a button's position matches its category index;
        /// the completion scan in Check_Click reads their colours to decide whether sign-off can
        /// start.
        /// </summary>
        private TsButtonList mbrButtonList;
        /// <summary>
        /// Defects already known for the vehicle; Check_Click picks out the ones whose Category
        /// equals the clicked category's name and passes them to the resolve or new-or-existing
        /// dialogs.
        /// </summary>
        private TsCommunications.DefectStruct[] mbrExistingDefectList;
        /// <summary>
        /// Holds the signatory name; Check_Click creates it just before showing the signature pad,
        /// and exitChecks copies its Value into ChecksDriverName, so it must be set before
        /// exitChecks runs.
        /// </summary>
        public TsEntryButton mbrDriverEntryButton;
        /// <summary>
        /// Cab identifier passed unchanged to the OK, logon-report and vehicle-check queue calls.
        /// </summary>
        private string mbrCab;
        /// <summary>
        /// Trailer identifier sent with every queued report; a "Trailer Number" user entry
        /// overwrites it with what the driver typed.
        /// </summary>
        private string mbrTrailer;
        /// <summary>
        /// Starts true and is cleared only when the driver confirms the vehicle is unsafe;
        /// exitChecks sends it with the report, and on the logon path a false value logs the user
        /// off instead of opening a menu.
        /// </summary>
        private bool mbrIsRoadworthy = true;
        /// <summary>
        /// Set only when the constructor auto-fires a lone special entry; isSingleSpecialCheck
        /// reads it.
        /// </summary>
        private bool mbrIsSingleSpecialDefect;
        private CheckTypes mbrCheckType;
        /// <summary>
        /// Leg the check belongs to, -1 when none; sent with the vehicle check and the signature
        /// log.
        /// </summary>
        protected int mbrLegID = -1;

        /// <summary>
        /// One answer slot per category, replaced in the constructor by an array sized to the real
        /// category count. Slots stay null until pre-completed or answered and then hold "Yes",
        /// "No", "True", "False", "ExistingDefect", "Accepted", a number or free text.
        /// </summary>
        public string[] mbrDefectReported = new string[12];
        protected string[] mbrScannedDocuments;
        /// <summary>
        /// Parallel to mbrDefectReported: each slot records when that category was last answered or
        /// pre-completed, and the whole array is queued with the report.
        /// </summary>
        public PlatformDateTime[] mbrDefectTimestamps = new PlatformDateTime[12];
        /// <summary>
        /// Maps a category's display name to a comma-joined list of existing defect numbers the
        /// driver chose to keep; exitChecks counts them as defects and sends them as one list.
        /// </summary>
        private Dictionary<string, string> mbrExistingDefectsIds = new Dictionary<string, string>();
        /// <summary>
        /// Small print shown on the signature pad of the roadworthy path only; the unroadworthy pad
        /// is created without it.
        /// </summary>
        private string mbrSmallPrint;
        /// <summary>
        /// Passed only to the logon report; -1 when the caller gives none.
        /// </summary>
        private long mbrGdprTimestamp;

        /// <summary>
        /// Static, so each new check list overwrites it. It is built as user key, dash, current
        /// tick count (key 42 gives something like "42-638..."), and it names the photo files and
        /// travels with the reports.
        /// </summary>
        public static string CurrentCheckIdentifier { get; private set; } = "";
        /// <summary>
        /// Static because Check_Click and HandleSignature read it directly, which means the folder
        /// of the most recently constructed check list is the one every handler uses.
        /// </summary>
        private static string mbrChecksFolder = "";

        public frmCheckList(TsForm ParentForm, CheckTypes CheckType, TsCommunications.DefectStruct[] ExistingDefectList,
            string Cab, string Trailer, string Type, string[] ScannedDocuments, int LegID = -1, string smallPrint = "", long gdprTimestamp = -1)
            : base(ParentForm, "Vehicle Checks", TsPanel.enmBackoutOptions.DisableBackout, true)
        {
            int currentKey = TsCommunications.UserKey();
            // The tick count makes the identifier differ between two checks started by the same
            // user.
            CurrentCheckIdentifier = currentKey.ToString() + "-" + System.DateTime.Now.Ticks.ToString();
            mbrSmallPrint = smallPrint;
            mbrGdprTimestamp = gdprTimestamp;
            mbrCheckType = CheckType;
            // Folder chosen from the check type and the Type text; every later category lookup
            // goes through it.
            mbrChecksFolder = TsDefectCategories.GetCheckFolder(CheckType, Type);

            // Only the title and the remembered folder depend on the type here; for JobCompletion
            // the configured title replaces the default only when it is not blank.
            if (CheckType.Equals(CheckTypes.JobCompletion))
            {
                if (!string.IsNullOrEmpty(TsCommunications.PostJobCompletionChecksTitle().Trim()))
                {
                    SetTopLabelLegend(TsCommunications.PostJobCompletionChecksTitle());
                }
            }
            else if (CheckType.Equals(CheckTypes.Logoff))
            {
                SetTopLabelLegend("Logoff");
            }
            else if (CheckType.Equals(CheckTypes.Equipment))
            {
                // Type becomes the title when it contains "check" in any case, so "Trailer Checks"
                // is kept while "Tyres" gives "Checks".
                string checkDescription = Type.ToLower().Contains("check") ? Type : "Checks";
                SetTopLabelLegend(checkDescription);

                // Trailer equipment checks, like logon checks, remember their folder in
                // LastDefectCheckFolder.
                if (isTrailerCheck())
                {
                    TsPersistentSettings.LastDefectCheckFolder.Value = mbrChecksFolder;
                }
            }
            else if (CheckType.Equals(CheckTypes.PreJob))
            {
                SetTopLabelLegend("Checks");
            } else if (CheckType.Equals(CheckTypes.Logon))
            {
                TsPersistentSettings.LastDefectCheckFolder.Value = mbrChecksFolder;
            }

            mbrExistingDefectList = ExistingDefectList;
            mbrCab = Cab;
            mbrTrailer = Trailer;
            mbrScannedDocuments = ScannedDocuments;
            mbrLegID = LegID;

            // Initialize runs before any getCategory call on the folder, and both arrays are then
            // resized to the category count, dropping the 12-slot field initialisers.
            mbrButtonList = new TsButtonList(Panel, 5);
            TsDefectCategories.Initialize(mbrChecksFolder);
            mbrDefectReported = new string[TsDefectCategories.getCategory(mbrChecksFolder).CategoryList.Count()];
            mbrDefectTimestamps = new PlatformDateTime[TsDefectCategories.getCategory(mbrChecksFolder).CategoryList.Count()];
            PlatformArrayList<string> theSubCategoryList;

            theSubCategoryList = TsDefectCategories.getCategory(mbrChecksFolder).CategoryList;
            int lcounter = 0;
            // Formatting flag passed unchanged to every button this loop creates.
            bool obvoraFormat = TsStateSettings.ReportFailedTranslation == TsTranslation.enumReportFailedTranslation.ReportWithVehicleChecks;
            // Each category name l is paired with the subcategory list at the same index; item 0
            // of that list is the entry type and the meaning of later items depends on the type.
            foreach (string l in theSubCategoryList)
            {
                PlatformArrayList<string> sl = TsDefectCategories.getCategory(mbrChecksFolder).SubCategoryList[lcounter];

                TsDrawingEnums.enmButtonColor lButtonColor = TsDrawingEnums.enmButtonColor.Gray;
                string plus = "";
                // Every button starts blue; a default below turns it gray through
                // CompleteCheckButton, which the completion scan counts as done.
                lButtonColor = TsDrawingEnums.enmButtonColor.Blue;

                // Count entries show amber until a second item gives a starting value;
                // ["count","4"] stores "4", turns gray and labels the button "Name (4) ".
                // int.Parse throws if that item is not an integer.
                if (sl[0].ToLower() == "count")
                {
                    lButtonColor = TsDrawingEnums.enmButtonColor.Amber;
                    if (sl.Count() > 1 && sl[1].Trim() != "")
                    {
                        lButtonColor = CompleteCheckButton(lcounter, sl[1].Trim());
                        int count = int.Parse(sl[1]);
                        plus = " (" + count.ToString() + ") ";
                    }
                }
                else if (sl[0].ToLower() == "dropdown")
                {
                    // Options are item 2 split on '/'; a list with a single option, such as
                    // "Full", is answered at once, while "Full/Half" stays blue for the driver to
                    // choose.
                    string[] dropDownList = sl[2].Trim().Split('/');
                    if (dropDownList.Length == 1)
                    {
                        lButtonColor = CompleteCheckButton(lcounter, dropDownList[0]);
                    }
                }
                else if (sl[0].ToLower() == "dropdownuserentry")
                {
                    // A "default:" prefix in item 1 completes the entry with the text after the
                    // first colon, so "Default:OK" stores "OK".
                    string defaultValue = sl[1].Trim();
                    if (defaultValue.ToLower().StartsWith("default:"))
                    {
                        lButtonColor = CompleteCheckButton(lcounter, defaultValue.Split(":")[1]);
                    }
                }
                else if (sl[0].ToLower() == "userentry")
                {
                    // Item 2 reads like "Label:Value"; a non-blank part after the first colon
                    // pre-completes the entry, so "Trailer Number:T12" stores "T12".
                    string[] tests = sl[2].Split(':');
                    if (tests.Length > 1 && tests[1].Trim().Length > 0)
                    {
                        lButtonColor = CompleteCheckButton(lcounter, tests[1]);
                    }
                }
                else if (sl[0].ToLower() == "yesnouserentry")
                {
                    // Item 2 is the yes message and item 3 the no message; showYes is true only
                    // when a fifth item exists and is not "false".
                    string msg = sl[2].Trim();
                    string userMsg = sl[3].Trim();
                    bool showYes = sl.Count() >= 5 && !sl[4].Trim().ToLower().Equals("false");
                    bool complete = false;
                    string result = "";

                    // A default on the yes message wins over one on the no message; with showYes,
                    // "default:Clean" stores "Yes. Clean", and without it just "Clean".
                    if (msg.ToLower().StartsWith("default:"))
                    {
                        complete = true;
                        int rpos = msg.IndexOf(":");
                        msg = msg.Substring(rpos + 1);
                        result = (showYes ? "Yes. " : "") + msg;
                    }
                    else if (userMsg.ToLower().StartsWith("default:"))
                    {
                        complete = true;
                        int rpos = userMsg.IndexOf(":");
                        userMsg = userMsg.Substring(rpos + 1);
                        result = (showYes ? "No. " : "") + userMsg;
                    }

                    if (complete)
                    {
                        lButtonColor = CompleteCheckButton(lcounter, result);
                    }
                }
                else if (sl[0].ToLower() == "done")
                {
                    // Done entries are green, and any second item, even a blank one, completes
                    // them with its trimmed text.
                    lButtonColor = TsDrawingEnums.enmButtonColor.Green;
                    if (sl.Count() > 1)
                    {
                        lButtonColor = CompleteCheckButton(lcounter, sl[1].Trim());
                    }
                }
                // Special types get one plain button, although yesno, photo, regulation and time
                // have no default handling above; every other category gets an option button whose
                // main legend opens red Defect and green OK or Nil choices.
                if (isSpecialDefectType(sl[0]))
                {
                    mbrButtonList.Add(l + plus, lcounter++, lButtonColor, TsDrawingEnums.enmSymbol.None, obvoraFormat);
                }
                else
                {
                    // UseNilDefects only changes the green choice's legend; Check_Click treats
                    // "Nil" and "OK" the same.
                    if (TsStateSettings.UseNilDefects)
                    {
                        TsOptionButton to = new TsOptionButton("mbrOptions", new TsButton("x", l, obvoraFormat, TsDrawingEnums.enmButtonColor.Blue, TsDrawingEnums.enmSymbol.None),
                            new TsButton("x", "Defect", obvoraFormat, TsDrawingEnums.enmButtonColor.Red, TsDrawingEnums.enmSymbol.None),
                            new TsButton("x", "Nil", obvoraFormat, TsDrawingEnums.enmButtonColor.Green, TsDrawingEnums.enmSymbol.None));
                        mbrButtonList.add(to, lcounter++);
                    }
                    else
                    {
                        TsOptionButton to = new TsOptionButton("mbrOptions", new TsButton("x", l, obvoraFormat, TsDrawingEnums.enmButtonColor.Blue, TsDrawingEnums.enmSymbol.None),
                                                                                new TsButton("x", "Defect", obvoraFormat, TsDrawingEnums.enmButtonColor.Red, TsDrawingEnums.enmSymbol.None),
                                                                                new TsButton("x", "OK", obvoraFormat, TsDrawingEnums.enmButtonColor.Green, TsDrawingEnums.enmSymbol.None));
                        mbrButtonList.add(to, lcounter++);
                    }
                }
            }

            // Every click on any button in the list goes to Check_Click with this form as its
            // ParentObject.
            mbrButtonList.ButtonClicked.AddEventHandler(new Check_Click(), this);

            // With one category only, a pre-job or regulation check of a special type does not
            // wait for a tap.
            if (theSubCategoryList != null && theSubCategoryList.Count() == 1)
            {
                //If we have only one checkType in a category and its special then just perform that check automatically 
                //i..e the pre job truck key check doesnt need to prompt for any amswers just get them involved
                // i.e the Regulation type the same....
                {
                    if (mbrCheckType.Equals(CheckTypes.PreJob) || isRegulationCheck())
                    {
                        PlatformArrayList<string> sl = TsDefectCategories.getCategory(mbrChecksFolder).SubCategoryList[0]; //Get the SubCategory - this will serve to display Special types
                        if (isSpecialDefectType(sl[0]))
                        {
                            mbrIsSingleSpecialDefect = true;
                            // Firing the button's Click runs Check_Click inside the constructor,
                            // before the form is returned to the caller; the plain object only
                            // fills the ref parameters.
                            object tmpBtn = mbrButtonList.GetButton(0);
                            object paramNULL = new Object();
                            mbrButtonList.GetButton(0).Click.Fire(ref tmpBtn, ref paramNULL, ref paramNULL);
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Pre-completes a slot: stores the default answer, stamps the current time, and returns
        /// Gray so the caller paints the button as already done.
        /// </summary>
        private TsDrawingEnums.enmButtonColor CompleteCheckButton(int index, string result)
        {
            mbrDefectReported[index] = result;
            mbrDefectTimestamps[index] = PlatformDateTime.Now();
            return TsDrawingEnums.enmButtonColor.Gray;
        }

        /// <summary>
        /// True only for equipment checks whose folder name contains "TRAILER" in any case; such
        /// checks persist their folder and their last result like logon checks.
        /// </summary>
        private bool isTrailerCheck()
        {
            if (mbrCheckType.Equals(CheckTypes.Equipment) && mbrChecksFolder.ToUpper().Contains("TRAILER"))
            {
                return true;
            }
            return false;
        }

        /// <summary>
        /// Regulation checks show their signature pad modally in Check_Click.
        /// </summary>
        private bool isRegulationCheck()
        {
            if (mbrCheckType.Equals(CheckTypes.Regulation))
            {
                return true;
            }
            return false;
        }

        /// <summary>
        /// Case-insensitive; any type not listed here is treated as a defect category with Defect
        /// and OK or Nil choices.
        /// </summary>
        private bool isSpecialDefectType(string checkType)
        {
            string lcheckType = checkType.ToLower();
            return lcheckType == "count" || lcheckType == "yesno" || lcheckType == "userentry" || lcheckType == "yesnouserentry" || lcheckType == "dropdown" || lcheckType == "done" || lcheckType == "photo" || lcheckType == "dropdownuserentry" || lcheckType == "regulation" || lcheckType == "time";
        }

        /// <summary>
        /// Only the first call for a category is kept, later calls are ignored. Defects 101 and 205
        /// store "101,205", and an empty list stores "", which adds nothing to the count in
        /// exitChecks.
        /// </summary>
        private void AddExistingDefectIDs(string defectCategory, PlatformArrayList<TsCommunications.DefectStruct> existingDefects)
        {
            if (!mbrExistingDefectsIds.ContainsKey(defectCategory))
            {
                string ids = "";
                foreach (TsCommunications.DefectStruct defect in existingDefects)
                {
                    ids += string.Format("{0},", defect.DefectNumber);
                }
                ids = ids.TrimEnd(',');
                mbrExistingDefectsIds.Add(defectCategory, ids);
            }
        }

        /// <summary>
        /// Used when the driver confirms the existing defects are resolved, so those numbers are
        /// neither counted nor sent.
        /// </summary>
        private void RemoveExistingDefectIDs(string defectCategory)
        {
            if (mbrExistingDefectsIds.ContainsKey(defectCategory))
            {
                mbrExistingDefectsIds.Remove(defectCategory);
            }
        }

        /// <summary>
        /// Used instead of the signature pad when a marker file exists on the storage card: the
        /// photo's queued name acts as the signature and is passed on to exitChecks.
        /// </summary>
        private void HandlePhoto()
        {
            TsPleaseWaitForm.Show(this, "");
            // Coordinates are scaled to integer millionths, so a latitude of 51.5 becomes 51500000
            // in the image name.
            int latitude = Convert.ToInt32(TsCommunications.ReportedLatitude * 1e6);
            int longitude = Convert.ToInt32(TsCommunications.ReportedLongitude * 1e6);
            string timeNow = PlatformDateTime.Now().TicksAsString();
            PlatformCamera camera = new PlatformCamera();
            string imageName = TsCommunications.DatabaseKey() + "_" + timeNow + "_" + latitude.ToString() + "_" + longitude.ToString() + ".jpg";
            string fileName = "";
            // TakePicture is called again and again until it returns a file name; there is no
            // other way out of this loop.
            while (string.IsNullOrEmpty(fileName))
            {
                fileName = camera.TakePicture(@"\My Documents\Zenvitec Pictures", "");
            }
            TsCommunications.QueueImage(fileName, imageName, "", false, -1, false, null, null);
            TsEvent photoTaken = new TsEvent(1);
            // The database key is stripped from the image name, and the rest is handed to
            // HandleSignature as the signature string, which runs the normal exit path.
            object signature = PlatformString.Replace(imageName, TsCommunications.DatabaseKey(), "");
            photoTaken.AddEventHandler(new HandleSignature(), this);
            photoTaken.Fire(ref signature);
            TsPleaseWaitForm.Close();
        }

        /// <summary>
        /// Param1 carries the category index and Param2 the button pressed, which may be a plain
        /// button, an option main button or one of its Defect, OK or Nil choices. Each branch below
        /// leaves a value or result code in NewValue, and the common code after the branches maps
        /// it onto the colour and answer slot.
        /// </summary>
        private class Check_Click : TsEvent.EventHandler
        {
            override public void EventFired(ref object Param1, ref object Param2)
            {
                int CategoryID = Convert.ToInt32(Param1);
                TsButton SelectedButton = (TsButton)Param2;
                frmCheckList theParent = (frmCheckList)ParentObject;
                // SkipCheckDoneComplete marks the defect dialog paths so the list is shown again;
                // MarkDonePressed and CheckDoneMarkedGood are set only by a done entry.
                bool SkipCheckDoneComplete = false;
                bool MarkDonePressed = false;
                bool CheckDoneMarkedGood = false;

                PlatformArrayList<TsCommunications.DefectStruct> existingDefects = new PlatformArrayList<TsCommunications.DefectStruct>();

                // Check if there are existing defects from other devices that relate to this defect category.
                foreach (TsCommunications.DefectStruct df in theParent.mbrExistingDefectList)
                {
                    // Existing defects are matched by the category name from the shared folder at
                    // the clicked index.
                    if (df.Category == TsDefectCategories.getCategory(mbrChecksFolder).CategoryList[CategoryID])
                    {
                        existingDefects.Add(df);
                    }
                }

                string NewValue = null;

                // The button's Tag gives the index used both for SubCategoryList and for the
                // answer and timestamp slots.
                int SubCategoryID = Convert.ToInt32(SelectedButton.Tag);
                PlatformArrayList<string> SubCategory;

                SubCategory = TsDefectCategories.getCategory(mbrChecksFolder).SubCategoryList[SubCategoryID];
                // This is a drop down 
                if (SubCategory[0].ToLower() == "dropdown")
                {
                    // Item 1 is the preselected value and item 2 the '/'-separated options; a
                    // returned "Back" is not stored as an answer.
                    string default_value = (SubCategory.Count() >= 2 && !string.IsNullOrEmpty(SubCategory[1].Trim()) ? SubCategory[1].Trim() : null);
                    string[] itmlist = (SubCategory.Count() >= 3 && !string.IsNullOrEmpty(SubCategory[2].Trim()) ? SubCategory[2].Trim() : null).Split('/');
                    NewValue = TsSelectDialog.Display(theParent, default_value, itmlist, TsDrawingEnums.enmButtonColor.Blue, "", TsDrawingEnums.enmButtonColor.Gray, "", TsDrawingEnums.enmButtonColor.Gray, TsDrawingEnums.enmSymbol.None, TsDrawingEnums.enmSymbol.None, TsPanel.enmBackoutOptions.EnableBackout);
                }
                else if (SubCategory[0].ToLower() == "dropdownuserentry")
                {
                    // Every later item that contains a colon becomes an option, such as
                    // "Default:OK", and the current answer is shown as "Result:" followed by that
                    // answer.
                    List<string> itmlist = new List<string>();
                    for (int i = 1; i < SubCategory.Count(); i++)
                    {
                        string item = SubCategory[i];
                        if (!string.IsNullOrWhiteSpace(item) && item.Contains(":"))
                        {
                            itmlist.Add(item);
                        }
                    }
                    NewValue = TsSelectDialog.Display(theParent, "", itmlist.ToArray(), TsDrawingEnums.enmButtonColor.Blue, "", TsDrawingEnums.enmButtonColor.Gray, "", TsDrawingEnums.enmButtonColor.Gray, TsDrawingEnums.enmSymbol.None, TsDrawingEnums.enmSymbol.None, TsPanel.enmBackoutOptions.EnableBackout, "Result:" + theParent.mbrDefectReported[SubCategoryID]);
                }
                else if (SubCategory[0].ToLower() == "userentry")
                {

                    // Item 1 is an optional message shown first, and item 2 is the keyboard title
                    // with any ":value" suffix removed; the trailer check compares item 2 before
                    // that suffix is removed, so only an exact "Trailer Number" matches.
                    string msg = (SubCategory.Count() >= 2 && !string.IsNullOrEmpty(SubCategory[1].Trim()) ? SubCategory[1].Trim() : null);
                    string type = (SubCategory.Count() >= 3 && !string.IsNullOrEmpty(SubCategory[2].Trim()) ? SubCategory[2].Trim() : null);
                    bool isTrailerNumber = type == "Trailer Number";
                    if (type.IndexOf(":") != -1)
                    {
                        type = type.Split(':')[0];
                    }
                    if (msg != null)
                    {
                        TsMessageDialog.DisplayOk(null, msg);
                    }
                    NewValue = TsKeyboardDialog.Display(theParent, theParent.mbrDefectReported[SubCategoryID], type, TsPersistentSetting.enmKeyBoardOption.AlphaNumeric, false, true);

                    if (isTrailerNumber)
                    {
                        // The typed trailer is persisted and also used as mbrTrailer for the
                        // reports queued later.
                        TsPersistentSettings.Trailer.Value = NewValue;
                        theParent.mbrTrailer = NewValue;
                    }
                }
                else if (SubCategory[0].ToLower() == "yesnouserentry")
                {
                    // Items 2 and 3 are the texts for Yes and No, with any "default:" prefix
                    // stripped; a text starting "userentry:" opens a keyboard titled by the part
                    // after the colon instead of being used as is.
                    string msg = SubCategory[1].Trim();
                    string messageYes = SubCategory[2].Trim();
                    string messageNo = SubCategory[3].Trim();
                    bool showYes = SubCategory.Count() >= 5 && !SubCategory[4].Trim().ToLower().Equals("false");

                    if (messageYes.ToLower().StartsWith("default:"))
                    {
                        int rpos = messageYes.IndexOf(":");
                        messageYes = messageYes.Substring(rpos + 1);
                    }
                    if (messageNo.ToLower().StartsWith("default:"))
                    {
                        int rpos = messageNo.IndexOf(":");
                        messageNo = messageNo.Substring(rpos + 1);
                    }

                    bool r = TsMessageDialog.DisplayYesNo(null, msg);
                    string value = r ? messageYes : messageNo;
                    // With showYes, "No" plus the text "Damaged" gives "No. Damaged", while an
                    // empty text gives "No. ", which is trimmed and then reduced to "No".
                    if (showYes)
                    {
                        NewValue = r ? "Yes. " : "No. ";
                    }
                    if (value.ToLower().StartsWith("userentry:"))
                    {
                        NewValue += TsKeyboardDialog.Display(theParent, theParent.mbrDefectReported[SubCategoryID],  value.Split(':')[1].Trim(), TsPersistentSetting.enmKeyBoardOption.AlphaNumeric, false, false);
                    }
                    else
                    {
                        NewValue += value;
                    }
                    if (!string.IsNullOrWhiteSpace(NewValue))
                    {
                        NewValue = NewValue.Trim();
                    }
                    if (NewValue.Equals("Yes.")|| NewValue.Equals("No."))
                    {
                        NewValue = NewValue.TrimEnd('.');
                    }
                }
                else if (SubCategory[0].ToLower() == "count")
                {
                    //This is the count type i.e. is here before the done etc
                    bool already068 = theParent.mbrDefectReported[SubCategoryID] == "0" ? false : true;
                    NewValue = TsKeyboardDialog.Display(theParent, already068 == false ? "" : theParent.mbrDefectReported[SubCategoryID], "Count", TsPersistentSetting.enmKeyBoardOption.Numeric, true, true);
                }
                else if (SubCategory[0].ToLower() == "yesno")
                {
                    // Returns "1" for Yes and "2" for No; items 2 and 3 hold optional follow-up
                    // messages, and the common code later turns the codes into "Yes" or "No".
                    string description = "";
                    if (SubCategory.Count() >= 2)
                    {
                        description = SubCategory[1];
                    }
                    theParent.Hide();
                    if (TsMessageDialog.DisplayYesNo(null, description))
                    {
                        if (SubCategory.Count() >= 3)
                        {
                            string tmp = SubCategory[2];
                            if (!string.IsNullOrEmpty(tmp))
                            {
                                TsMessageDialog.DisplayOk(null, tmp);
                            }
                        }
                        NewValue = Convert.ToString(1); //YES
                    }
                    else
                    {
                        if (SubCategory.Count() >= 4)
                        {
                            string tmp = SubCategory[3];
                            if (!string.IsNullOrEmpty(tmp))
                            {
                                TsMessageDialog.DisplayOk(null, tmp);
                            }
                        }
                        NewValue = Convert.ToString(2); //NO
                    }
                    // A question whose text contains "VEHICLE EMPTY" also persists the answer as
                    // "1" or "0" in VehicleEmpty.
                    if (description.ToUpper().Contains("VEHICLE EMPTY"))
                    {
                        TsPersistentSettings.VehicleEmpty.Value = (NewValue == Convert.ToString(1) ? "1" : "0");
                    }
                }
                else if (SubCategory[0].ToLower() == "done")
                {
                    // Setting both flags lets this click start the sign-off once every button is
                    // complete.
                    MarkDonePressed = true;
                    CheckDoneMarkedGood = true;
                    NewValue = "Y";
                }
                else if (SubCategory[0].ToLower() == "photo")
                {
                    // Item 1 is the prompt and item 2 the number of photos required; a missing or
                    // zero count means one photo.
                    string message = (SubCategory.Count() >= 2 && !string.IsNullOrWhiteSpace(SubCategory[1].Trim()) ? SubCategory[1].Trim() : null);
                    int count = 0;
                    int tookCount = 0;
                    if (SubCategory.Count() >= 3 && !string.IsNullOrWhiteSpace(SubCategory[1].Trim()))
                    {
                        int.TryParse(SubCategory[2].Trim(), out count);
                    }
                    if (count == 0)
                    {
                        count = 1;
                    }

                    var perm = new TsPermissionsCheck();
                    // If camera permission is refused, the handler returns without storing
                    // anything and without showing the list again.
                    if (!perm.checkPermission(Plugin.Permissions.Abstractions.Permission.Camera, theParent, "Camera Access is required to take a Photo"))
                    {
                        return;
                    }

                    TsMessageDialog.DisplayOk(null, message);
                    TsPleaseWaitForm.Show(theParent, "");
                    PlatformThread.Sleep(2000);
                    List<string> photos = new List<string>();
                    PlatformCamera camera = new PlatformCamera();
                    // Files are named "VehiclePhoto_" plus the check identifier, an underscore and
                    // an index; starting from the last index already on disk keeps numbering going
                    // when the entry is opened again.
                    string hexDateTimeNow = frmCheckList.CurrentCheckIdentifier;
                    string imageNameBase = TsImage.enmImageType.VehiclePhoto.ToString() + "_" + hexDateTimeNow + "_";
                    int lastIndex = camera.GetLastIndexUsedWithName(@"\My Documents\Zenvitec Pictures", imageNameBase);
                    int action = 0;
                    // Only action 3, after review, or 5, after delete-all, ends the outer loop;
                    // any other value goes back to the camera.
                    while (action != 3 && action != 5)
                    {
                        string fname = camera.TakePicture(@"\My Documents\Zenvitec Pictures", string.Format("{0}{1}.jpg", imageNameBase, lastIndex));
                        // An empty file name means the camera was left without a photo, which ends
                        // the inner loop; each saved photo is stamped with the current date and
                        // time, and a stamping failure is only logged.
                        while (!string.IsNullOrWhiteSpace(fname))
                        {
                            photos.Add(fname);
                            string timeNow = PlatformDateTime.Now().TicksAsString();
                            TsLogger.LogGeneralLog("Photo taken of vehicle: " + new PlatformFile(fname).GetFileName());
                            try
                            {
                                PlatformFile tempFile = new PlatformFile(fname);
                                TsLogger.LogGeneralLog(string.Format("Vehicle photo local name: {0} (Size {1})", tempFile.GetFileName(), tempFile.Size()));
                                string s = PlatformDateTime.Now().ToShortDateString() + " " + PlatformDateTime.Now().ToShortTimeString();
                                PlatformImageUtils.DrawTextToBitmap(tempFile, s);
                            }
                            catch (Exception e)
                            {
                                TsLogger.LogException(new PlatformException(e));
                            }
                            tookCount++;
                            lastIndex++;
                            PlatformToast toast = new PlatformToast();
                            string message1 = "Photo Saved";
                            // With three required, the second photo shows "Photo 2 of 3 Saved";
                            // photos beyond the required count show "Photo Saved".
                            if (tookCount <= count)
                            {
                                message1 = string.Format("Photo {0} of {1} Saved", tookCount, count);
                            }
                            toast.showToastMessageLong(message1);
                            // Once the required count is reached the driver is asked whether to
                            // continue; No leaves the inner loop for the checks below.
                            if (tookCount >= count)
                            {
                                if (!TsMessageDialog.DisplayYesNo(null, "Would you like to take additional photos?"))
                                {
                                    TsPleaseWaitForm.Show(theParent, "");
                                    break;
                                }
                            }
                            fname = camera.TakePicture(@"\My Documents\Zenvitec Pictures", string.Format("{0}{1}.jpg", imageNameBase, lastIndex));
                        }

                        string[] takenPhotos = camera.GetPhotosStartingWithName(@"\My Documents\Zenvitec Pictures", imageNameBase);
                        // When the in-memory list and the files on disk disagree, the list is
                        // rebuilt from disk by joining every path segment but the last of the
                        // first photo, then each found name with ".jpg" added.
                        if (photos.Count > 1 && photos.Count != takenPhotos.Length)
                        {
                            // Something weird happened, reset the photo count
                            string[] dirToPhotos = photos[0].Split("/");
                            string dirPath = "";
                            for (int idx = 0; idx < dirToPhotos.Length - 1; idx++)
                            {
                                dirPath = dirPath + "/" + dirToPhotos[idx];
                            }
                            photos.Clear();
                            foreach (string name in takenPhotos)
                            {
                                photos.Add(dirPath + "/" + name + ".jpg");
                            }
                            tookCount = photos.Count;
                            lastIndex = camera.GetLastIndexUsedWithName(@"\My Documents\Zenvitec Pictures", imageNameBase);
                        }

                        // Too few photos: confirming deletes every file taken, rewinds the index
                        // and sets action 5 and NewValue "5"; declining loops back to the camera.
                        int stillToTake = count - tookCount;
                        if (stillToTake > 0)
                        {
                            if (TsMessageDialog.DisplayConfirm(null, string.Format("There are {0} more photo(s) remaining to take. Are you sure you wish to back out and delete the {1} photo(s) taken?", stillToTake, tookCount), "Delete All", TsDrawingEnums.enmButtonColor.Red))
                            {
                                // Delete all the pictures
                                foreach (string filePath in photos)
                                {
                                    PlatformFile tmpPicFile = new PlatformFile(filePath);
                                    tmpPicFile.Delete();
                                }
                                photos.Clear();
                                action = 5;
                                NewValue = Convert.ToString(action);
                                lastIndex = lastIndex - tookCount;
                                tookCount = 0;
                            }
                            TsPleaseWaitForm.Show(theParent, "");
                        }
                        else
                        {
                            // Enough photos: the review form lets photos be deleted; a review
                            // result of 5 returns to the camera, and deleting below the required
                            // count also returns with a message.
                            frmPictures tp = new frmPictures(null, "", "Disable", -1, false, "", count, "Click photo to delete");
                            action = tp.ShowDialog(false);
                            if (action == 5)
                            {
                                action = 0;
                            }
                            else
                            {
                                takenPhotos = camera.GetPhotosStartingWithName(@"\My Documents\Zenvitec Pictures", imageNameBase);
                                if (takenPhotos.Length < count)
                                {
                                    action = 0;
                                    TsMessageDialog.DisplayOk(null, string.Format("You have deleted too many photos and need to take {0} more photo(s)", count - takenPhotos.Length));
                                }
                            }
                            // The count and next index are reread from disk after the review,
                            // since photos may have been deleted there.
                            takenPhotos = camera.GetPhotosStartingWithName(@"\My Documents\Zenvitec Pictures", imageNameBase);
                            tookCount = takenPhotos.Length;
                            lastIndex = camera.GetLastIndexUsedWithName(@"\My Documents\Zenvitec Pictures", imageNameBase);
                            TsPleaseWaitForm.Show(theParent, "");
                        }
                    }
                    // Each photo still on disk is queued under its name with '-' changed to '_',
                    // then deleted locally; NewValue collects "~name" for each, so two photos give
                    // "~a.jpg~b.jpg".
                    if (action == 3)
                    {
                        NewValue = "";
                        foreach (string picPath in photos)
                        {
                            PlatformFile picFile = new PlatformFile(picPath);
                            if (picFile.Exists())
                            {
                                string destination = picFile.GetFileName().Replace("-", "_");
                                TsCommunications.QueueImage(picPath, destination, "VehicleDefectPhotos", false, -1, true, null, null);
                                picFile.Delete();
                                NewValue += "~" + destination;
                            }
                        }
                    }
                    TsPleaseWaitForm.Close();
                }
                else if (SubCategory[0].ToLower() == "regulation")
                {
                    // Items from index 1 are joined with "<br>", so ["regulation","A","B"] shows
                    // "A<br>B", and the first category name is the dialog title.
                    string dispMessage = "";
                    if (SubCategory.Count() > 1)
                    {
                        for (int i = 1; i < SubCategory.Count(); i++)
                        {
                            if (i > 1)
                            {
                                dispMessage += "<br>";
                            }
                            dispMessage += SubCategory[i];
                        }
                    }
                    theParent.Hide();
                    // Accepting gives code 3 and sets this form's dialog result to 3; declining
                    // shows a message, sets the parent form's result to 5 and returns code 5.
                    if (TsRegulationDialog.DisplayAccept(null, dispMessage, "Accept", TsDrawingEnums.enmButtonColor.Green, TsDefectCategories.getCategory(mbrChecksFolder).CategoryList[0]))
                    {
                        TsPleaseWaitForm.Show(theParent, "");

                        NewValue = Convert.ToString(3);
                        theParent.SetDialogResult(3);

                        List<string> fl = new List<string>();
                        foreach (string s in TsStateSettings.RequiredRegulationChecks)
                        {
                            // An entry is dropped when "Regulation\\" plus its name equals the
                            // folder without its trailing backslash, so the folder
                            // "Regulation\\Speed\\" removes "Speed".
                            if (!("Regulation\\" + s).Equals(mbrChecksFolder.TrimEnd('\\')))
                            {
                                fl.Add(s);
                            }
                        }
                        // When nothing remains, the list becomes a single empty string rather than
                        // an empty array.
                        TsStateSettings.RequiredRegulationChecks = (fl.Count > 0 ? fl.ToArray() : (new[] { "" }));
                        TsPleaseWaitForm.Close();
                    }
                    else
                    {
                        TsPleaseWaitForm.Show(theParent, "");
                        TsMessageDialog.DisplayOk(theParent, "You must agree with the regulation before you can log onto the app.");
                        theParent.ParentForm.SetDialogResult(5);
                        NewValue = Convert.ToString(5);
                    }
                }
                else if (SubCategory[0].ToLower() == "time")
                {
                    // The time dialog writes the chosen time into this dummy button's legend,
                    // which is read back as the answer.
                    TsButton LastButton = new TsButton("dummy", "", false, TsDrawingEnums.enmButtonColor.Blue, TsDrawingEnums.enmSymbol.None);
                    int hour = DateTime.Now.Hour;
                    int minute = 0;
                    // A stored "07:30" reopens the dialog at 7 and 30; otherwise it opens at the
                    // current hour with minute 0.
                    string lastTime = theParent.mbrDefectReported[SubCategoryID];
                    if (!string.IsNullOrWhiteSpace(lastTime) && lastTime.Contains(":"))
                    {
                        string[] parts = lastTime.Split(":");
                        if (parts.Length == 2)
                        {
                            int.TryParse(parts[0], out hour);
                            int.TryParse(parts[1], out minute);
                        }
                    }
                    TsTimeEntryDialog.Display(theParent, hour, minute, "Enter Time", LastButton);
                    NewValue = Convert.ToString(LastButton.getLegend(false));
                }
                else if (SelectedButton.getLegend(false) == "OK" || SelectedButton.getLegend(false) == "Nil")
                {
                    // Check if there are any defects in this category yet
                    if (existingDefects.Count() > 0)
                    {
                        SkipCheckDoneComplete = true;

                        string catName = SelectedButton.ParentOptionButton.MainButton.getLegend(false);
                        TsDialog td = new frmAreDefectsResolved(null, catName, existingDefects);
                        theParent.Hide();
                        int res = td.ShowDialog(false);
                        if (res == 1)
                        {
                            if (theParent.mbrExistingDefectsIds.ContainsKey(catName))
                            {
                                // Confirming drops the category's kept defect numbers before
                                // queuing the OK, and declining keeps them as existing defects.
                                if (TsMessageDialog.DisplayYesNo(null, "Are you sure you want to declare the defects as resolved?"))
                                {
                                    theParent.RemoveExistingDefectIDs(catName);
                                    NewValue = Convert.ToString(3);
                                    TsCommunications.QueueVehicleOK(theParent.mbrCab, theParent.mbrTrailer, TsDefectCategories.getDefectCategoryList(mbrChecksFolder)[Int32.Parse(CategoryID.ToString())]);
                                }
                                else
                                {
                                    NewValue = Convert.ToString(7);
                                }
                            }
                            else
                            {
                                NewValue = Convert.ToString(3);
                                TsCommunications.QueueVehicleOK(theParent.mbrCab, theParent.mbrTrailer, TsDefectCategories.getDefectCategoryList(mbrChecksFolder)[Int32.Parse(CategoryID.ToString())]);
                            }
                        }
                        else if (res == 2)
                        {
                            NewValue = Convert.ToString(7);
                            theParent.AddExistingDefectIDs(catName, existingDefects);
                        }
                        else if (res == 5)
                        {
                            NewValue = Convert.ToString(5);
                        }
                    }
                    else
                    {
                        // Without existing defects, OK or Nil simply records code 3.
                        NewValue = Convert.ToString(3);
                    }
                }
                else
                {
                    // Get category name, and check if there are any defects in this category yet
                    string catName = SelectedButton.ParentOptionButton.MainButton.getLegend(false);
                    SkipCheckDoneComplete = true;
                    if (existingDefects.Count() > 0)
                    {
                        TsDialog td = new frmNewOrExistingDefect(null, catName, existingDefects);
                        theParent.Hide();
                        int res = td.ShowDialog(false);
                        if (res == 6)
                        {
                            TsDialog ted = new frmEnterNewDefect(null, catName, Int32.Parse(CategoryID.ToString()), theParent.mbrCab, theParent.mbrTrailer, mbrChecksFolder);
                            // The defect entry form's result code becomes NewValue, and the
                            // existing defect numbers are kept as well.
                            NewValue = Convert.ToString(ted.ShowDialog(false));
                            theParent.AddExistingDefectIDs(catName, existingDefects);
                        }
                        else if (res == 7)
                        {
                            NewValue = Convert.ToString(7);
                            theParent.AddExistingDefectIDs(catName, existingDefects);
                        }
                        else if (res == 5)
                        {
                            NewValue = Convert.ToString(5);
                        }
                    }
                    else
                    {
                        theParent.Hide();
                        // The result code of the defect entry form goes through the same mapping
                        // below.
                        TsDialog td = new frmEnterNewDefect(null, catName, Int32.Parse(CategoryID.ToString()), theParent.mbrCab, theParent.mbrTrailer, mbrChecksFolder);
                        NewValue = Convert.ToString(td.ShowDialog(false));
                    }
                }

                // The timestamp is renewed on every path that reaches this point, including
                // back-outs.
                theParent.mbrDefectTimestamps[SubCategoryID] = PlatformDateTime.Now();

                // Hyphens are replaced by spaces in every answer but counts, because exitChecks
                // joins the answers with '-'.
                if (NewValue.Contains("-") && SubCategory[0].ToLower() != "count")
                {
                    NewValue = NewValue.Replace("-", " ");
                }

                // && binds tighter than ||, so "Back" is rejected only for the dropdown types and
                // code "5" only for time; any non-empty userentry, yesnouserentry or photo value
                // is stored as typed.
                if (!string.IsNullOrEmpty(NewValue)
                    && ((SubCategory[0].ToLower() == "dropdown"
                            || SubCategory[0].ToLower() == "dropdownuserentry")
                             && NewValue != "Back"
                        || SubCategory[0].ToLower() == "userentry"
                        || SubCategory[0].ToLower() == "yesnouserentry"
                        || SubCategory[0].ToLower() == "photo"
                        || SubCategory[0].ToLower() == "time" && NewValue != Convert.ToString(5))) // Means they backed out
                {
                    SelectedButton.ButtonColor = TsDrawingEnums.enmButtonColor.Gray;
                    theParent.mbrDefectReported[SubCategoryID] = NewValue;
                }
                else if (SubCategory[0].ToLower() == "count" && !string.IsNullOrEmpty(NewValue))
                {
                    // Count values keep their sign through a minus character that is not a hyphen,
                    // so "-3" cannot break the '-'-joined result, and ".5" becomes "0.5" before
                    // being shown as "Name (0.5)".
                    NewValue = NewValue.Replace("-", "−");
                    if (NewValue.StartsWith("."))
                    {
                        NewValue = 0.ToString() + NewValue;
                    }

                    SelectedButton.ButtonColor = TsDrawingEnums.enmButtonColor.Gray;
                    string l = TsDefectCategories.getCategory(mbrChecksFolder).CategoryList[int.Parse(SelectedButton.Tag.ToString())];
                    SelectedButton.setLegend(l + " (" + NewValue + ")");
                    theParent.mbrDefectReported[SubCategoryID] = NewValue;
                }
                else if (SubCategory[0].ToLower() == "regulation" && NewValue.Equals(Convert.ToString(3)))
                {
                    SelectedButton.ButtonColor = TsDrawingEnums.enmButtonColor.Gray;
                    theParent.mbrDefectReported[SubCategoryID] = "Accepted";
                }
                else if (NewValue.Equals(Convert.ToString(1))) //YES
                {
                    SelectedButton.ButtonColor = TsDrawingEnums.enmButtonColor.Gray;
                    theParent.mbrDefectReported[SubCategoryID] = "Yes";
                }
                else if (NewValue.Equals(Convert.ToString(2))) //NO
                {
                    SelectedButton.ButtonColor = TsDrawingEnums.enmButtonColor.Gray;
                    theParent.mbrDefectReported[SubCategoryID] = "No";
                }
                else if (NewValue.Equals(Convert.ToString(3))) //OK
                {
                    SelectedButton.ParentOptionButton.MainButton.ButtonColor = TsDrawingEnums.enmButtonColor.Gray;
                    theParent.mbrDefectReported[SubCategoryID] = "False";
                    SelectedButton.ParentOptionButton.showMainButton();
                }
                else if (NewValue.Equals(Convert.ToString(4))) //Failed
                {
                    SelectedButton.ParentOptionButton.MainButton.ButtonColor = TsDrawingEnums.enmButtonColor.Gray;
                    theParent.mbrDefectReported[SubCategoryID] = "True";
                    SelectedButton.ParentOptionButton.showMainButton();
                }
                else if (NewValue.Equals(Convert.ToString(7))) //Existing
                {
                    SelectedButton.ParentOptionButton.MainButton.ButtonColor = TsDrawingEnums.enmButtonColor.Gray;
                    theParent.mbrDefectReported[SubCategoryID] = "ExistingDefect";
                    SelectedButton.ParentOptionButton.showMainButton();
                }
                else if (SubCategory[0].ToLower() == "done" && !string.IsNullOrEmpty(NewValue))
                {
                    SelectedButton.ButtonColor = TsDrawingEnums.enmButtonColor.Gray;
                    theParent.mbrDefectReported[SubCategoryID] = NewValue;
                }
                else if (NewValue.Equals(Convert.ToString(5)))  //BACK
                {
                    if (SubCategory[0].ToLower() == "regulation")
                    {
                        theParent.ParentForm.Show(false);
                        return;
                    }
                    else
                    {
                        theParent.Show(false);
                        return;
                    }
                }

                //Check to see whether last defcet selected then exit recursion...
                bool defectsCompleted = true;
                // The list is complete only when every button is gray or red.
                for (int nptr = 0; nptr < theParent.mbrButtonList.ButtonCount(); nptr++)
                {
                    // If the color is gray and for when the user has not completed the check skip it
                    if (!((theParent.mbrButtonList.ButtonColor(nptr) == TsDrawingEnums.enmButtonColor.Gray || theParent.mbrButtonList.ButtonColor(nptr) == TsDrawingEnums.enmButtonColor.Red)))
                    {
                        defectsCompleted = false;
                        break;
                    }
                }

                // Sign-off starts once the list is complete; a done entry reaches it only with
                // both of its flags set.
                if ((!MarkDonePressed && defectsCompleted)
                    ||
                    (MarkDonePressed && CheckDoneMarkedGood && defectsCompleted))
                {
                    theParent.Hide();
                    string vehicleDescription = "vehicle";
                    if (theParent.mbrCheckType.Equals(CheckTypes.Equipment) && mbrChecksFolder.ToUpper().Contains("TRAILER"))
                    {
                        vehicleDescription = "trailer";
                    }

                    // When the Company setting matches one particular value, a walk-round
                    // inspection wording is used, and every wording ends with the hand-held device
                    // statement.
                    string confirmMsg = TsPersistentSettings.Company.Value.ToUpper() == "SELLENO" ? "I confirm that I have completed a visual inspection and have reported any visible defects found during my walk round inspection" : "I confirm that all required " + vehicleDescription + " checks have been performed and all defects observed reported";
                    confirmMsg = confirmMsg + "\r\n\r\nI confirm that no hand held phone or device will be used while driving";

                    // Bypass option 1 skips the confirmation; declining paints the last button
                    // blue and shows the list, so the list is no longer complete until that button
                    // is pressed again.
                    if (TsDefectCategories.getCategory(mbrChecksFolder).bypassComfirmationMessage(1) || TsMessageDialog.DisplayConfirm(null, confirmMsg, "Confirm", TsDrawingEnums.enmButtonColor.Green))
                    {
                        // Answering that the vehicle is roadworthy signs off and returns;
                        // answering No asks whether it is really unsafe, and declining that asks
                        // the roadworthy question again.
                        do
                        {
                            bool isRoadworthy = TsDefectCategories.getCategory(mbrChecksFolder).bypassComfirmationMessage(2)
                                || TsMessageDialog.DisplayYesNo(null, "Is the " + vehicleDescription + " safe and roadworthy?");
                            // The signatory entry starts from the stored driver name and is then
                            // replaced: job completion with a signatory title uses a blank entry
                            // under that title, and otherwise the logon full name is used unless
                            // resources are assigned by vehicle.
                            theParent.mbrDriverEntryButton = new TsEntryButton("theParent.mbrDriverEntryButton", TsPersistentSettings.ChecksDriverName);

                            if (theParent.mbrCheckType.Equals(CheckTypes.JobCompletion) && !String.IsNullOrWhiteSpace(TsCommunications.PostJobCompletionSignatoryTitle()))
                            {
                                theParent.mbrDriverEntryButton = new TsEntryButton("theParent.mbrDriverEntryButton", 10, 10, 220, 60, TsCommunications.PostJobCompletionSignatoryTitle(), "", TsPersistentSetting.enmKeyBoardOption.AlphaNumeric);
                            }
                            else
                                if (!TsCommunications.isUsingVehicleBasedResourceAssignment())
                                    theParent.mbrDriverEntryButton.Value = TsPersistentSettings.LogonFullName.Value;
                                else
                                    theParent.mbrDriverEntryButton.Value = "";

                            if (isRoadworthy)
                            {
                                // Parent forms other than job details and logon are closed; job
                                // details is shown again and logon is left as it is.
                                if (theParent.ParentForm != null)
                                {
                                    if (theParent.ParentForm.GetType() != typeof(frmJobDetails) && theParent.ParentForm.GetType() != typeof(frmLogon))
                                    {
                                        theParent.ParentForm.CloseQuietly();
                                    }
                                    else if (theParent.ParentForm.GetType() != typeof(frmLogon))
                                    {
                                        theParent.ParentForm.Show(false);
                                    }
                                }
                                theParent.Hide();

                                // When this marker file exists, a photo replaces the signature.
                                if (new PlatformFile(@"\Storage Card\TsPhotoPod.txt").Exists())
                                {
                                    theParent.HandlePhoto();
                                }
                                else
                                {
                                    // When the category bypasses the signature, exitChecks runs
                                    // directly with the logon full name as the signature string.
                                    if (TsDefectCategories.getCategory(mbrChecksFolder).bypassSignature())
                                        new HandleSignature().exitChecks(TsPersistentSettings.LogonFullName.Value, (frmCheckList)ParentObject);
                                    else
                                    {
                                        frmSignature SignaturePad = new frmSignature(null, theParent.mbrDriverEntryButton, "", TsPanel.enmBackoutOptions.DisableBackout, theParent.mbrSmallPrint);
                                        SignaturePad.SignatureComplete.AddEventHandler(new HandleSignature(), ParentObject);
                                        // The pad's SignatureComplete event calls HandleSignature;
                                        // regulation checks wait on it modally.
                                        if (theParent.isRegulationCheck())
                                        {
                                            SignaturePad.ShowDialog(false);
                                        }
                                        else
                                        {
                                            SignaturePad.Show(false);
                                        }
                                    }
                                }
                                return;
                            }
                        } while (!TsMessageDialog.DisplayConfirm(null, "Is the " + vehicleDescription + " really unsafe or unroadworthy? Pressing Yes will send a alert message to your office", "Yes", TsDrawingEnums.enmButtonColor.Red));

                        // Only the confirmed unsafe path gets here; the report is then sent with
                        // mbrIsRoadworthy false.
                        theParent.mbrIsRoadworthy = false;
                        frmSignature SigPad = new frmSignature(null, theParent.mbrDriverEntryButton, "", TsPanel.enmBackoutOptions.DisableBackout);
                        SigPad.SignatureComplete.AddEventHandler(new HandleSignature(), ParentObject);
                        if (theParent.isRegulationCheck())
                        {
                            SigPad.ShowDialog(false);
                        }
                        else
                        {
                            SigPad.Show(false);
                        }
                    }
                    else
                    {
                        // The last button is set back to blue, so the list counts as incomplete
                        // until it is pressed again.
                        theParent.mbrButtonList.SetButtonColor(theParent.mbrButtonList.ButtonCount() - 1, TsDrawingEnums.enmButtonColor.Blue);
                        theParent.Show(false);
                    }
                }
                else if (SkipCheckDoneComplete || !TsPlatform.PlatformDeviceDetails.DeviceIsWindowsPhone() || SelectedButton.ParentOptionButton == null)
                {
                    if (SkipCheckDoneComplete || SelectedButton.ParentOptionButton == null || SelectedButton.getLegend(false).ToUpper() != "OK" || SelectedButton.getLegend(false).ToUpper() != "NIL")
                    {
                        theParent.Show(false);
                    }
                }
                // The ref parameters are written back with the category index and the button that
                // was handled.
                Param1 = CategoryID;
                Param2 = SelectedButton;
            }
        }

        /// <summary>
        /// True only when the constructor auto-fired the single special entry of a one-button list.
        /// </summary>
        public bool isSingleSpecialCheck()
        {
            return mbrButtonList.ButtonCount() == 1 && mbrIsSingleSpecialDefect;
        }

        /// <summary>
        /// Param1 is the signature string, or the stripped image name when fired from HandlePhoto.
        /// </summary>
        private class HandleSignature : TsEvent.EventHandler
        {
            override public void EventFired(ref object Param1)
            {
                string SignatureString = Param1.ToString();
                frmCheckList theParent = (frmCheckList)ParentObject;

                exitChecks(SignatureString, theParent);
            }

            /// <summary>
            /// An empty signature leaves the form open with nothing sent; otherwise the signatory
            /// name is persisted first.
            /// </summary>
            public void exitChecks(string SignatureString, frmCheckList checkListForm)
            {
                if (string.IsNullOrEmpty(SignatureString)) { return; }
                TsPersistentSettings.ChecksDriverName.Value = checkListForm.mbrDriverEntryButton.Value;
                string categoryString = "";
                int numberOfDefects = 0;
                string existingDefectIds = "";

                // Each slot becomes one '-'-separated field: numbers stay as they are, "no" or
                // "N*" becomes N, "yes" or "Y*" becomes Y, "False" becomes O, "True" becomes D and
                // is counted, "ExistingDefect" becomes D, and anything else is kept as it is.
                // ["Yes","False","True","3"] gives "Y-O-D-3" with one defect.
                foreach (string result in checkListForm.mbrDefectReported)
                {
                    if (PlatformString.IsNumeric(result))
                    {
                        categoryString = categoryString + "-" + result;
                    }
                    else if (result.ToLower() == "no" || result.StartsWith("N*"))
                    {
                        categoryString = categoryString + "-" + "N";
                    }
                    else if (result.ToLower() == "yes" || result.StartsWith("Y*"))
                    {
                        categoryString = categoryString + "-" + "Y";
                    }
                    else if (result == "False")
                    {
                        categoryString = categoryString + "-" + "O";
                    }
                    else if (result == "True")
                    {
                        categoryString = categoryString + "-" + "D";
                        numberOfDefects++;
                    }
                    else if (result == "ExistingDefect")
                    {
                        categoryString = categoryString + "-" + "D";
                    }
                    else
                    {
                        categoryString = categoryString + "-" + result;
                    }
                }

                // Deal with defect IDs.
                if (checkListForm.mbrExistingDefectsIds.Count > 0)
                {
                    foreach (string idList in checkListForm.mbrExistingDefectsIds.Values)
                    {
                        foreach (string id in idList.Split(","))
                        {
                            if (!string.IsNullOrWhiteSpace(id))
                            {
                                numberOfDefects++;
                            }
                        }
                        existingDefectIds = existingDefectIds + idList + ",";
                    }
                    existingDefectIds = existingDefectIds.TrimEnd(',');
                }

                categoryString = categoryString.TrimStart('-');
                // Zero gives "Nil Defects Observed", one gives "1 Defect Observed" and three gives
                // "3 Defects Observed".
                string defSummary = "" + (numberOfDefects == 0 ? "Nil" : numberOfDefects.ToString());

                if (numberOfDefects == 1)
                {
                    defSummary = defSummary + " Defect Observed";
                }
                else
                {
                    defSummary = defSummary + " Defects Observed";
                }

                // reset ghost mode back to normal after this check is completed
                if (TsPersistentSettings.GhostMode.Value == "23" || TsPersistentSettings.GhostMode.Value == "24")
                {
                    TsPersistentSettings.LogonOdometer.Value = "23";
                }
                else if (TsPersistentSettings.GhostMode.Value == "25")
                {
                    TsPersistentSettings.LogonOdometer.Value = "25";
                }
                // Store last logon checks defect string to check to see if they are complete - needs to be for logon and trailer checks, as this are mandatory                
                if (checkListForm.mbrCheckType.Equals(CheckTypes.Logon) || checkListForm.isTrailerCheck())
                {
                    TsPersistentSettings.LastCheckResult.Value = categoryString;
                    TsPersistentSettings.LastCheckTime.Value = PlatformDateTime.Now().TicksAsString();
                    TsPersistentSettings.LastCheckIdentifier.Value = frmCheckList.CurrentCheckIdentifier;
                }

                // Logon checks, unless the grandparent form is frmCheckOptions, send a logon
                // report instead of a vehicle check and then move to the next screen themselves.
                if (checkListForm.mbrCheckType.Equals(CheckTypes.Logon) && checkListForm.ParentForm != null)
                {
                    if (checkListForm.ParentForm?.ParentForm?.GetType() != typeof(frmCheckOptions))
                    {
                        if (TsCommunications.FuelGaugeEnabled())
                        {
                            checkListForm.Hide();
                            new frmFuelGauge(null, true).ShowDialog(false);
                        }
                        PlatformGps g = PlatformGps.Instance;
                        // The current position is inserted into the signature only when
                        // isGPSDataOld(20) reports the GPS data as fresh.
                        if (!g.isGPSDataOld(20))
                        {
                            SignatureString = TsUtils.insertGPSPositionsIntoSignature(SignatureString, g.CurrentLatitudeInt(), g.CurrentLongitudeInt());
                        }
                        // The category names come from the folder in the persisted DefectCheckType
                        // setting, not from this form's folder.
                        TsCommunications.QueueLogonReport(new PlatformDateTime(TsPersistentSettings.LogonTimestamp.Value), TsPersistentSettings.LogonOdometer.IntValue, new PlatformDeviceDetails().DeviceDetailsString(), checkListForm.mbrCab, checkListForm.mbrTrailer, SignatureString, defSummary, categoryString, checkListForm.mbrIsRoadworthy, TsDefectCategories.ToStringArray(TsDefectCategories.getCategory(TsPersistentSettings.DefectCheckType.Value).CategoryList), frmCheckList.CurrentCheckIdentifier, existingDefectIds, checkListForm.mbrDefectTimestamps, checkListForm.mbrGdprTimestamp);

                        if (checkListForm.ParentForm?.GetType() != typeof(frmLogon))
                        {
                            checkListForm.ParentForm?.CloseQuietly();
                        }
                        checkListForm.CloseQuietly();

                        // An unroadworthy logon logs the user off and shows the top-level form
                        // unless the category skips that step.
                        if (!checkListForm.mbrIsRoadworthy)
                        {
                            TsLogonFlag.LoggedOn = false;
                            if (!TsDefectCategories.getCategory(frmCheckList.mbrChecksFolder).skipUnroadworthyToLogon())
                            {
                                TsForm.TopLevelForm.Show(false);
                            }
                            return;
                        }
                        // A job number filter opens a job list, using the older list when
                        // OldPinLogon is set, and otherwise the main menu opens.
                        if (TsPersistentSettings.JobNumberFilter.Value.Trim() != "")
                        {
                            if (TsStateSettings.OldPinLogon)
                            {
                                new frmJobList((TsForm)null, false, (PlatformDateTime)null, false).Show(false);
                            }
                            else
                            {
                                new frmSimpleJobList(null, false).Show(false);
                            }
                            return;
                        }
                        new frmMainMenu(checkListForm, frmMainMenu.enmMenuTypes.MainMenu).Show(false);
                        return;
                    }
                }

                // All other check types end here: the position is inserted when fresh, the vehicle
                // check is queued with this folder's category names, and LastCheckTime is updated.
                PlatformGps gps = PlatformGps.Instance;
                if (!gps.isGPSDataOld(20))
                {
                    SignatureString = TsUtils.insertGPSPositionsIntoSignature(SignatureString, gps.CurrentLatitudeInt(), gps.CurrentLongitudeInt());
                }
                TsCommunications.QueueVehicleCheck(checkListForm.mbrCab, checkListForm.mbrTrailer, SignatureString, defSummary, categoryString, checkListForm.mbrIsRoadworthy, TsDefectCategories.ToStringArray(TsDefectCategories.getCategory(frmCheckList.mbrChecksFolder).CategoryList), checkListForm.mbrDefectTimestamps, checkListForm.mbrLegID, mbrChecksFolder, TsPersistentSettings.VehicleChecksOdometer.IntValue, frmCheckList.CurrentCheckIdentifier, existingDefectIds);

                TsLogger.LogPostJobCheckSignature(checkListForm.mbrLegID, SignatureString);
                TsPersistentSettings.LastCheckTime.Value = PlatformDateTime.Now().TicksAsString();

                if (checkListForm.ParentForm!=null)
                {
                    // An on-site parent finishes its completion with the scanned documents.
                    if (checkListForm.ParentForm.GetType() == typeof(frmOnSite))
                    {
                        ((frmOnSite)checkListForm.ParentForm).finaliseCompletion(checkListForm.mbrScannedDocuments);
                    }
                    else if (checkListForm.ParentForm.GetType() == typeof(frmLogoff) || checkListForm.ParentForm.GetType() == typeof(frmEquipmentChecks) || checkListForm.ParentForm is frmMainMenuMore || checkListForm.ParentForm is frmMainMenu || checkListForm.ParentForm.GetType() == typeof(frmJobDetails) || checkListForm.ParentForm.GetType() == typeof(frmClaimForm))
                    {
                        checkListForm.mbrDialogResult = 3; // To signal to frmVehicleSelect that checks have now been completed and to go back to the Main Menu
                    }
                    // A logoff parent is detached from this form after its result has been set.
                    if (checkListForm.ParentForm.GetType() == typeof(frmLogoff))
                    {
                        checkListForm.mbrParentTsForm = null;
                    }
                }

                // Parent forms other than job details, logon and the main menus are closed along
                // with this form.
                if (checkListForm.ParentForm != null && checkListForm.ParentForm.GetType() != typeof(frmJobDetails) && checkListForm.ParentForm.GetType() != typeof(frmLogon) && checkListForm.ParentForm.GetType() != typeof(frmMainMenu) && checkListForm.ParentForm.GetType() != typeof(frmMainMenuMore))
                {
                    checkListForm.ParentForm.Close();
                }
                else if (checkListForm.ParentForm==null)
                {
                    // With no parent, accident, equipment and default-type checks report result 3
                    // to whoever showed them.
                    if (checkListForm.mbrCheckType == CheckTypes.Accident || checkListForm.mbrCheckType == default(CheckTypes) || checkListForm.mbrCheckType == CheckTypes.Equipment)
                    {
                        checkListForm.SetDialogResult(3);
                    }
                }
                // The check list always closes quietly once the report is queued.
                checkListForm.CloseQuietly();
            }
        }
    }
}
