/*
 * Builds a labelled entry field: a label above a button whose legend shows the current value, or
 * "Enter <name>" when the value is empty. Clicking hides the parent form and asks for a value. It
 * uses a keyboard dialog when no options exist, or otherwise a selection dialog over a fixed
 * option array or the entries remembered in an options file. Typed values are appended to that
 * file. Each accepted value goes through ValueChanged, whose handlers may rewrite it before it is
 * stored back. One constructor binds to a persistent setting and forwards ValueChanged to it.
 */
using System;
using static TelveTix.TsDrawingEnums;
using TsPlatform;

namespace TelveTix
{
    public class TsEntryButton : TsPanel
    {
        private TsLabel mbrLabel;
        private TsButton mbrButton;
        /// <summary>
        /// Forwarded only to the two numeric keyboard dialogs in the first keyboard path.
        /// </summary>
        private bool mbrCheckValid;
        /// <summary>
        /// When true, a filled-in button turns gray instead of staying blue. The persistent-setting
        /// constructor never sets it, so those buttons stay blue.
        /// </summary>
        private bool mbrShowCompleted { get; set; }

        /// <summary>
        /// Passed to the selection dialog along with the options. TranslatedValue does not use it.
        /// </summary>
        public bool mbrReportFailedTranslationValue { get; set; }

        public string Value
        {
            get { return mbrValue; }
            // An empty value restores the prompt legend and fires ValueChanged with that value. A
            // non-empty value only updates the button, so code that accepts input fires
            // ValueChanged itself.
            set
            {
                mbrValue = value;
                if (string.IsNullOrEmpty(value))
                {
                    mbrButton.setLegend("Enter " + mbrName);
                    mbrButton.ButtonColor = enmButtonColor.Blue;

                    object Param1 = value;
                    ValueChanged.Fire(ref Param1);
                }
                else
                {
                    mbrButton.setLegend(value);
                    if (mbrShowCompleted)
                    {
                        mbrButton.ButtonColor = enmButtonColor.Gray;
                    }
                    else
                    {
                        mbrButton.ButtonColor = enmButtonColor.Blue;
                    }
                }
            }
        }

        public string TranslatedValue
        {
            get
            {
                return TsTranslation.translate(mbrValue, false);
            }
        }

        public string Name
        {
            get { return mbrName; }
            // The button legend follows the name only while no value is set, so a value already
            // shown is kept.
            set
            {
                mbrName = value;
                mbrLabel.setLegend(value);

                if  (string.IsNullOrEmpty(mbrValue))
                {
                    mbrButton.setLegend("Enter " + mbrName);
                }
            }
        }

        public string TranslatedName
        {
            get
            {
                return TsTranslation.translate(mbrName, mbrReportFailedTranslationName);
            }
        }

        /// <summary>
        /// Defaults to true and is only read by TranslatedName.
        /// </summary>
        public bool mbrReportFailedTranslationName { get; set; } = true;



        public TsEvent EntryFormOpened = new TsEvent();
        public TsEvent EntryFormClosed = new TsEvent();

        /// <summary>
        /// Handlers receive the value by reference in Param1 and may replace it, and the click
        /// handler writes the result back into Value.
        /// </summary>
        public TsEvent ValueChanged = new TsEvent(true);

        /// <summary>
        /// Options are loaded before Value is set because defaultValue looks at them. The button
        /// must exist before then because the Value setter changes its legend and colour. With
        /// defaultValue, a single-entry option array is chosen in place of theValue, or failing
        /// that a single remembered entry.
        /// </summary>
        public TsEntryButton(string ObjectName, int Left, int Top, int Width, int Height, string Name, string theValue, TsPersistentSetting.enmKeyBoardOption KeyboardOption = TsPersistentSetting.enmKeyBoardOption.AlphaNumeric, string OptionsFilename = "", string[] OptionsArray = null, bool checkValid = false, bool defaultValue = false, bool translateValue = true, bool showComplete = false) : base(ObjectName, Left, Top, Width, Height, Height, enmScrollOptions.NotScrollable, enmBackoutOptions.DisableBackout)
        {
            mbrShowCompleted = showComplete;
            mbrReportFailedTranslationValue = translateValue;
            ValueChanged.setParentRecord(this);
            enmSymbol ButtonIcon = TsDrawingEnums.enmSymbol.None;

            if (!string.IsNullOrEmpty(OptionsFilename))
            {
                mbrOptionsFile = new PlatformFile(OptionsFilename, false);
            }

            mbrOptionsArray = OptionsArray;
            // GetOptionsData returns the array itself when one is given, so the file is only read
            // when OptionsArray is null.
            mbrOptionsList = GetOptionsData();
            mbrCheckValid = checkValid;

            mbrName = Name;
            mbrKeyboardOption = KeyboardOption;
            mbrLabel = new TsLabel("mbrLabel", Name, 0, 0, Width, 20, false, 0, 12, TsLabel.enmGravity.Default, false, true);
            mbrButton = new TsButton("mbrButton", 0, 20, Width, 40, enmButtonColor.Blue, "", ButtonIcon, true);

            if (defaultValue)
            {
                if (mbrOptionsArray.Length == 1)
                {
                    Value = mbrOptionsArray[0];
                }
                else if (mbrOptionsList.Length == 1)
                {
                    Value = mbrOptionsList[0];
                }
                else
                {
                    Value = theValue;
                }
            }
            else
            {
                Value = theValue;
            }
            AddObject(mbrLabel);
            AddObject(mbrButton);

            mbrButton.Click.AddEventHandler(new mbrButton_Click(), this);
        }

        /// <summary>
        /// Uses fixed 1, 2, 3, 4 geometry. The chained call always passes true for translation, and
        /// the body then replaces it with translateValue.
        /// </summary>
        public TsEntryButton(string ObjectName, string Name, string theValue, TsPersistentSetting.enmKeyBoardOption KeyboardOption, string OptionsFilename, string[] OptionsArray, bool checkValid = false, bool translateValue = true) : this(ObjectName, 1, 2, 3, 4, Name, theValue, KeyboardOption, OptionsFilename, OptionsArray, checkValid, false, true)
        {
            mbrReportFailedTranslationValue = translateValue;
        }

        public TsEntryButton(string ObjectName, int Left, int Top, int Width, int Height, TsPersistentSetting PS, bool checkValid = false, bool translateValue = true) : base(ObjectName, Left, Top, Width, Height, Height, enmScrollOptions.NotScrollable, enmBackoutOptions.DisableBackout)
        {
            mbrReportFailedTranslationValue = translateValue; 
            ValueChanged.setParentRecord(this);
            enmSymbol ButtonIcon = TsDrawingEnums.enmSymbol.None;

            mbrName = PS.Name();
            mbrKeyboardOption = PS.Keyboard();
            if (!string.IsNullOrEmpty(PS.OptionsFileName()))
            {
                mbrOptionsFile = new PlatformFile(PS.OptionsFileName(), false);
            }

            mbrOptionsArray = PS.OptionsArray();
            mbrOptionsList = GetOptionsData();
            mbrCheckValid = checkValid;

            mbrLabel = new TsLabel("mbrLabel", mbrName, 0, 0, Width, 20, false, 0, 12, TsLabel.enmGravity.Default, false, true);
            mbrButton = new TsButton("mbrButton", 0, 20, Width, 40, enmButtonColor.Blue, "", ButtonIcon, true);

            AddObject(mbrLabel);
            AddObject(mbrButton);

            // Set before the setting's handler is attached, so loading an empty value fires
            // ValueChanged without writing back to the setting.
            Value = PS.Value;

            mbrButton.Click.AddEventHandler(new mbrButton_Click(), this);
            // From here on every ValueChanged fire also reaches this handler, with the persistent
            // setting as its parent.
            ValueChanged.AddEventHandler(new TsPlatform.TsPersistentSetting.ValueChanged(), PS);
        }

        public TsEntryButton(string ObjectName, TsPersistentSetting PS) : this(ObjectName, 1, 2, 3, 4, PS)
        {
        }

        public override string DebugData()
        {
            // Produces "EB:<label>/<button legend>".
            return "EB:" + mbrLabel.getLegend(false) + "/" + mbrButton.getLegend(false);
        }

        private string mbrName;
        private string mbrValue;
        private TsPersistentSetting.enmKeyBoardOption mbrKeyboardOption;

        private class mbrButton_Click : TsEvent.EventHandler
        {
            /// <summary>
            /// Runs the whole entry round trip while the parent form is hidden. Both exits show the
            /// form again and fire EntryFormClosed.
            /// </summary>
            public override void EventFired(ref object Param1, ref object Param2, ref object Param3)
            {
                var entryButton = (TsEntryButton)ParentObject;
                entryButton.mbrParentForm.Hide();
                if (entryButton.mbrButton.getLegend(false) != "Enter " + entryButton.mbrName & entryButton.mbrOptionsFile == null)
                {
                    if (!(entryButton.mbrLabel.getLegend(false) == "Username" && entryButton.mbrButton.getLegend(false) == "T"))
                    {
                        entryButton.RememberData(entryButton.mbrButton.getLegend(false));
                    }
                }

                string[] options = entryButton.GetOptionsData();
                // With no options the user types freely, and the keyboard option picks the dialog.
                // Email uses the alphanumeric keyboard plus an extra flag. Any other option, such
                // as None, opens nothing and leaves the value alone.
                if (options.GetLength(0) == 0)
                {
                    string newValue = "";
                    entryButton.EntryFormOpened.Fire();
                    if (entryButton.mbrKeyboardOption == TsPersistentSetting.enmKeyBoardOption.Numeric)
                    {
                        
                        newValue = TsKeyboardDialog.Display(null, entryButton.mbrButton.getLegend(false), entryButton.mbrName, TsPersistentSetting.enmKeyBoardOption.Numeric, true, true, TsPersistentSetting.enmKeyBoardOption.None, entryButton.mbrCheckValid);
                    }
                    else if (entryButton.mbrKeyboardOption == TsPersistentSetting.enmKeyBoardOption.NumericNoDecimal)
                    {
                        newValue = TsKeyboardDialog.Display(null, entryButton.mbrButton.getLegend(false), entryButton.mbrName, TsPersistentSetting.enmKeyBoardOption.NumericNoDecimal, false, true, TsPersistentSetting.enmKeyBoardOption.None, entryButton.mbrCheckValid);
                    }
                    else if (entryButton.mbrKeyboardOption == TsPersistentSetting.enmKeyBoardOption.AlphaNumeric)
                    {
                        newValue = TsKeyboardDialog.Display(null, entryButton.mbrButton.getLegend(false), entryButton.mbrName, TsPersistentSetting.enmKeyBoardOption.AlphaNumeric);
                    }
                    else if (entryButton.mbrKeyboardOption == TsPersistentSetting.enmKeyBoardOption.Email)
                    {                        
                        newValue = TsKeyboardDialog.Display(null, entryButton.mbrButton.getLegend(false), entryButton.mbrName, TsPersistentSetting.enmKeyBoardOption.AlphaNumeric, true);
                    }

                    // Blank input, "Back" and the unchanged prompt text are rejected, so closing
                    // the keyboard without typing keeps the old value.
                    if (!string.IsNullOrWhiteSpace(newValue) && newValue != "Back" && newValue != "Enter " + entryButton.mbrName)
                    {
                        entryButton.Value = newValue.Trim();
                        entryButton.RememberData(entryButton.Value);
                        object Param1Value = entryButton.Value;
                        entryButton.ValueChanged.Fire(ref Param1Value);
                        // If a handler sets Param1 to null, Convert.ToString returns an empty
                        // string. The setter then shows the prompt and reports the change through
                        // ValueChanged again.
                        entryButton.Value = Convert.ToString(Param1Value);
                    }
                    entryButton.mbrParentForm.Show(false);
                    entryButton.EntryFormClosed.Fire();
                    return;
                }

                string ClearList = "";
                string NewName = "";
                // Clear and New buttons are offered only when typing is allowed. With None, both
                // captions stay empty.
                if (entryButton.mbrKeyboardOption != TsPersistentSetting.enmKeyBoardOption.None)
                {
                    ClearList = "Clear List";
                    NewName = "New " + entryButton.mbrName;
                }

                entryButton.EntryFormOpened.Fire();
                string resp = TsSelectDialog.Display(null, entryButton.mbrName, options, TsDrawingEnums.enmButtonColor.Green, ClearList, TsDrawingEnums.enmButtonColor.Red, NewName, TsDrawingEnums.enmButtonColor.Blue, TsDrawingEnums.enmSymbol.Bin, TsDrawingEnums.enmSymbol.Keyboard, TsPanel.enmBackoutOptions.EnableBackout, "", entryButton.mbrReportFailedTranslationValue);
                // The response is the caption of the chosen button or option, compared against the
                // captions built above.
                if (resp != "Back")
                {
                    if (resp == "New " + entryButton.mbrName)
                    {
                        string newValue = "";
                        if (entryButton.mbrKeyboardOption == TsPersistentSetting.enmKeyBoardOption.Numeric)
                        {
                            newValue = TsKeyboardDialog.Display(null, "", entryButton.mbrName, TsPersistentSetting.enmKeyBoardOption.Numeric);
                        }
                        else if (entryButton.mbrKeyboardOption == TsPersistentSetting.enmKeyBoardOption.NumericNoDecimal)
                        {
                            newValue = TsKeyboardDialog.Display(null, "", entryButton.mbrName, TsPersistentSetting.enmKeyBoardOption.NumericNoDecimal);
                        }
                        else if (entryButton.mbrKeyboardOption == TsPersistentSetting.enmKeyBoardOption.AlphaNumeric)
                        {
                            newValue = TsKeyboardDialog.Display(null, "", entryButton.mbrName, TsPersistentSetting.enmKeyBoardOption.AlphaNumeric);
                        }
                        else if (entryButton.mbrKeyboardOption == TsPersistentSetting.enmKeyBoardOption.Email)
                        {  
                            newValue = TsKeyboardDialog.Display(null, "", entryButton.mbrName, TsPersistentSetting.enmKeyBoardOption.AlphaNumeric, true);
                        }

                        // Unlike the first keyboard path, only an empty result is rejected here,
                        // and the text is not trimmed.
                        if (!string.IsNullOrEmpty(newValue))
                        {
                            entryButton.Value = newValue;
                            entryButton.RememberData(entryButton.Value);
                            object Param1Value = entryButton.Value;
                            entryButton.ValueChanged.Fire(ref Param1Value);
                            entryButton.Value = Convert.ToString(Param1Value);
                        }
                    }
                    else if (resp == ClearList)
                    {
                        if (TsMessageDialog.DisplayConfirm(null, "Are you sure you want to clear the list of previous entries?", "Clear", enmButtonColor.Red))
                        {
                            // Setting Value to empty afterwards also fires ValueChanged, so
                            // listeners see the cleared field.
                            entryButton.mbrOptionsFile.Delete();
                            entryButton.mbrOptionsList = new string[0];
                            entryButton.Value = "";
                        }
                    }
                    else
                    {
                        // A picked option is not remembered again, since it came from the list.
                        entryButton.Value = resp;
                        object Param1Value = entryButton.Value;
                        entryButton.ValueChanged.Fire(ref Param1Value);
                        entryButton.Value = Convert.ToString(Param1Value);
                    }
                }
                entryButton.mbrParentForm.Show(false);
                entryButton.EntryFormClosed.Fire();
            }
        }

        /// <summary>
        /// Appends a typed value to the options file so it is offered next time. Nothing is written
        /// when there is no file, for a "T" in a Username field, or when the value already appears
        /// in mbrOptionsList ignoring case.
        /// </summary>
        private void RememberData(string Name)
        {
            if ((mbrLabel.getLegend(false) == "Username") && (Name == "T")) return;
            if (mbrOptionsFile == null)
            {
                return;
            }

            // Check we don't already know this one!
            foreach (String s in mbrOptionsList)
            {
                if (s.ToUpper() == Name.ToUpper())
                {
                    return;
                }
            }

            if (!mbrOptionsFile.Exists())
            {
                mbrOptionsFile.CreateTextFileAndOpenForWrite();
            }
            else
            {
                mbrOptionsFile.OpenTextFileForAppend();
            }
            mbrOptionsFile.WriteLine(Name);
            mbrOptionsFile.Close();
        }

        private PlatformFile mbrOptionsFile;
        private string[] mbrOptionsList;
        private string[] mbrOptionsArray;

        /// <summary>
        /// Replaces the option array, which GetOptionsData reads on the next click. mbrOptionsList,
        /// used for the duplicate check, is left as it was.
        /// </summary>
        public void setOptions(string[] options)
        {
            mbrOptionsArray = options;
        }

        /// <summary>
        /// A supplied array is returned as is. Otherwise the file's lines are de-duplicated through
        /// the sorted list, copied out and passed to TsSorting.SortByName, so a file holding B, A,
        /// B yields two entries. With no file, or with any exception while reading, the result is
        /// an empty array.
        /// </summary>
        private string[] GetOptionsData()
        {
            if (mbrOptionsArray!=null)
            {
                return mbrOptionsArray;
            }

            try
            {
                if (mbrOptionsFile == null)
                {
                    return new string[0];
                }

                PlatformSortedList FileList = new PlatformSortedList();

                mbrOptionsFile.OpenTextFileForRead();
                foreach (String Item in mbrOptionsFile.TextFileContentArray())
                {
                    if (!FileList.ContainsKey(Item))
                    {
                        FileList.Add(Item, Item);
                    }
                }
                mbrOptionsFile.Close();

                string[] strArrayNames = new string[FileList.Count()];
                int Count = 0;
                foreach (DictionaryEntry Item in FileList)
                {
                    strArrayNames[Count] = Item.Key;
                    Count++;
                }

                TsSorting.SortByName(strArrayNames);
                return strArrayNames;
            }
            catch
            {
                return new string[0];
            }
        }

        /// <summary>
        /// Forwards a press to the inner button and reports any exception through
        /// TsQuadaBex.ReportError instead of letting it escape.
        /// </summary>
        public void HandleMouseDown()
        {
            try
            {
                mbrButton.HandleMouseDown();
            }
            catch (Exception expError)
            {
                TsQuadaBex.ReportError(expError);
            }
        }

        /// <summary>
        /// Gives callers direct access to the inner button, so changes made through it affect this
        /// field's display.
        /// </summary>
        public TsButton GetTsButton()
        {
            return this.mbrButton;
        }
    }
}
