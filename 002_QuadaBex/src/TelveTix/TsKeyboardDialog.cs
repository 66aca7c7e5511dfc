namespace TelveTix
{
    using TsPlatform;
    using static TsPlatform.TsEvent;

    /// <summary>
    /// On-screen keyboard dialog used to enter alphanumeric, numeric or e-mail values.
    /// </summary>
    public static class TsKeyboardDialog
    {
        /// <summary>
        /// Display the keyboard and return the entered value.
        /// </summary>
        /// <param name="ParentForm">
        /// The parent form.
        /// </param>
        /// <param name="Value">
        /// The initial value.
        /// </param>
        /// <param name="Title">
        /// The title.
        /// </param>
        /// <param name="KeyboardType">
        /// The keyboard type.
        /// </param>
        /// <param name="ForEmail">
        /// The for email.
        /// </param>
        /// <param name="AllowBackout">
        /// The allow backout.
        /// </param>
        /// <param name="CurrentKeyboardMode">
        /// The current keyboard mode.
        /// </param>
        /// <param name="checkValid">
        /// The check valid.
        /// </param>
        /// <param name="recordFailedTranslation">
        /// The record failed translation.
        /// </param>
        /// <returns>
        /// The <see cref="string"/>.
        /// </returns>
        public static string Display(TsForm ParentForm, string Value, string Title, TsPersistentSetting.enmKeyBoardOption KeyboardType, bool ForEmail = false, bool AllowBackout = true, TsPersistentSetting.enmKeyBoardOption CurrentKeyboardMode = TsPersistentSetting.enmKeyBoardOption.None, bool checkValid = false, bool recordFailedTranslation = true)
        {
            KeyboardForm theForm = new KeyboardForm(ParentForm, Title, KeyboardType, ForEmail, AllowBackout, CurrentKeyboardMode, checkValid, recordFailedTranslation);
            return theForm.ShowDialog(Value);
        }

        /// <summary>
        /// The keyboard form.
        /// </summary>
        public class KeyboardForm : TsForm
        {
            /// <summary>
            /// The mbr title.
            /// </summary>
            private string mbrTitle;

            /// <summary>
            /// The mbr back button.
            /// </summary>
            private TsButton mbrBackButton;

            /// <summary>
            /// The mbr current mode.
            /// </summary>
            private TsPersistentSetting.enmKeyBoardOption mbrCurrentMode;

            /// <summary>
            /// The mbr current value.
            /// </summary>
            private string mbrCurrentValue = string.Empty;

            /// <summary>
            /// The mbr value label.
            /// </summary>
            private TsLabel MbrValueLabel;

            /// <summary>
            /// The mbr ok button.
            /// </summary>
            private TsButton mbrOkButton;

            /// <summary>
            /// The mbr alpha numeric.
            /// </summary>
            private bool mbrAlphaNumeric;

            /// <summary>
            /// The mbr allow backout.
            /// </summary>
            private bool mbrAllowBackout;

            /// <summary>
            /// The mbr for email.
            /// </summary>
            private bool mbrForEmail;

            /// <summary>
            /// The mbr check valid.
            /// </summary>
            private bool mbrCheckValid;

            /// <summary>
            /// The mbr record failed translate.
            /// </summary>
            private bool mbrRecordFailedTranslation;

            /// <summary>
            /// Initializes a new instance of the <see cref="KeyboardForm"/> class.
            /// </summary>
            /// <param name="ParentForm">
            /// The parent form.
            /// </param>
            /// <param name="Title">
            /// The title.
            /// </param>
            /// <param name="KeyboardType">
            /// The keyboard type.
            /// </param>
            /// <param name="ForEmail">
            /// The for email.
            /// </param>
            /// <param name="AllowBackout">
            /// The allow backout.
            /// </param>
            /// <param name="CurrentKeyboardMode">
            /// The current keyboard mode.
            /// </param>
            /// <param name="checkValid">
            /// The check valid.
            /// </param>
            /// <param name="recordFailedTranslation">
            /// The record failed translation.
            /// </param>
            public KeyboardForm(TsForm ParentForm, string Title, TsPersistentSetting.enmKeyBoardOption KeyboardType, bool ForEmail = false, bool AllowBackout = true, TsPersistentSetting.enmKeyBoardOption CurrentKeyboardMode = TsPersistentSetting.enmKeyBoardOption.None, bool checkValid = false, bool recordFailedTranslation = true)
                : base(ParentForm, "Zenvitec Keyboard")
            {
                this.mbrRecordFailedTranslation = recordFailedTranslation;
                this.mbrTitle = "Enter " + Title;
                if (string.IsNullOrEmpty(this.mbrCurrentValue))
                {
                    this.mbrCurrentValue = this.mbrTitle;
                }

                if (KeyboardType == TsPersistentSetting.enmKeyBoardOption.Numeric)
                {
                    this.mbrAlphaNumeric = false;
                }
                else if (KeyboardType == TsPersistentSetting.enmKeyBoardOption.AlphaNumeric)
                {
                    this.mbrAlphaNumeric = true;
                }

                if (CurrentKeyboardMode != TsPersistentSetting.enmKeyBoardOption.None)
                {
                    this.mbrCurrentMode = CurrentKeyboardMode;
                }
                else
                {
                    this.mbrCurrentMode = KeyboardType;
                }

                this.mbrForEmail = ForEmail;

                this.mbrCheckValid = checkValid;

                this.mbrAllowBackout = AllowBackout;
            }

            /// <summary>
            /// The show dialog.
            /// </summary>
            /// <param name="InitialValue">
            /// The initial value.
            /// </param>
            /// <returns>
            /// The <see cref="string"/>.
            /// </returns>
            public string ShowDialog(string InitialValue)
            {
                if (InitialValue == null)
                {
                    InitialValue = "";
                }

                if (!string.IsNullOrEmpty(InitialValue))
                {
                    this.mbrCurrentValue = InitialValue;
                }

                // Draw the basic UI
                this.DrawKeys();

                // Show the form and, if the result is OK, then return the value, 
                //  otherwise return the initial value
                if (base.ShowDialog(false) == TsForm.enmDialogResults.OK)
                {
                    return this.MbrValueLabel.getLegend();
                }

                return InitialValue;
            }

            /// <summary>
            /// The get title.
            /// </summary>
            /// <param name="translated">
            /// The translated.
            /// </param>
            /// <returns>
            /// The <see cref="string"/>.
            /// </returns>
            public string GetTitle(bool translated = false)
            {
                if (!translated)
                {
                    return this.mbrTitle;
                }
                else
                {
                    return TsTranslation.translate(this.mbrTitle, false);
                }
            }

            /// <summary>
            /// The add key.
            /// </summary>
            /// <param name="theForm">
            /// The the form.
            /// </param>
            /// <param name="Legend">
            /// The legend.
            /// </param>
            /// <param name="Left">
            /// The left.
            /// </param>
            /// <param name="Top">
            /// The top.
            /// </param>
            /// <param name="Width">
            /// The width.
            /// </param>
            /// <param name="Height">
            /// The height.
            /// </param>
            /// <param name="ButtonColor">
            /// The button color.
            /// </param>
            /// <param name="ButtonSymbol">
            /// The button symbol.
            /// </param>
            private void AddKey(TsForm theForm, 
                                string Legend, 
                                int Left, 
                                int Top, 
                                int Width, 
                                int Height, 
                                TsDrawingEnums.enmButtonColor ButtonColor = TsDrawingEnums.enmButtonColor.Blue, 
                                TsDrawingEnums.enmSymbol ButtonSymbol = TsDrawingEnums.enmSymbol.None)
            {
                TsButton theButton = new TsButton("theKey", Left, Top, Width, Height, (TsDrawingEnums.enmButtonColor)ButtonColor, Legend, (TsDrawingEnums.enmSymbol)ButtonSymbol);

                theForm.AddObject(theButton);

                theButton.Click.AddEventHandler(new Key_Click(), this);
            }

            /// <summary>
            /// The draw keys.
            /// </summary>
            private void DrawKeys()
            {
                // Display
                if (this.mbrForEmail)
                {
                    this.MbrValueLabel = new TsLabel("MbrValueLabel", this.mbrCurrentValue, 10, 0, 220, 60, false, 10, 10, TsLabel.enmGravity.Default, false,this.mbrRecordFailedTranslation);
                }
                else
                {
                    this.MbrValueLabel = new TsLabel("MbrValueLabel", this.mbrCurrentValue, 10, 0, 220, 60, false, 10, 12, TsLabel.enmGravity.Default, false,this.mbrRecordFailedTranslation);
                }

                this.AddObject(this.MbrValueLabel);

                if (this.mbrCurrentMode == TsPersistentSetting.enmKeyBoardOption.AlphaNumeric)
                {
                    // Draw alphanumeric keyboard
                    // First row
                    this.AddKey(this, "A", 1, 61, 46, 35);
                    this.AddKey(this, "B", 49, 61, 46, 35);
                    this.AddKey(this, "C", 97, 61, 46, 35);
                    this.AddKey(this, "D", 145, 61, 46, 35);
                    this.AddKey(this, "E", 193, 61, 46, 35);

                    // Second row
                    this.AddKey(this, "F", 1, 98, 46, 35);
                    this.AddKey(this, "G", 49, 98, 46, 35);
                    this.AddKey(this, "H", 97, 98, 46, 35);
                    this.AddKey(this, "I", 145, 98, 46, 35);
                    this.AddKey(this, "J", 193, 98, 46, 35);

                    // Third row
                    this.AddKey(this, "K", 1, 135, 46, 35);
                    this.AddKey(this, "L", 49, 135, 46, 35);
                    this.AddKey(this, "M", 97, 135, 46, 35);
                    this.AddKey(this, "N", 145, 135, 46, 35);
                    this.AddKey(this, "O", 193, 135, 46, 35);

                    // Fourth row
                    this.AddKey(this, "P", 1, 172, 46, 35);
                    this.AddKey(this, "Q", 49, 172, 46, 35);
                    this.AddKey(this, "R", 97, 172, 46, 35);
                    this.AddKey(this, "S", 145, 172, 46, 35);
                    this.AddKey(this, "T", 193, 172, 46, 35);

                    // Fifth row
                    this.AddKey(this, "U", 1, 209, 46, 35);
                    this.AddKey(this, "V", 49, 209, 46, 35);
                    this.AddKey(this, "W", 97, 209, 46, 35);
                    this.AddKey(this, "X", 145, 209, 46, 35);
                    this.AddKey(this, "Y", 193, 209, 46, 35);

                    // Sixth row
                    this.AddKey(this, "Z", 1, 246, 46, 35);
                    this.AddKey(this, string.Empty, 49, 246, 46, 35, TsDrawingEnums.enmButtonColor.Blue, TsDrawingEnums.enmSymbol.Left);
                    if (this.mbrForEmail)
                    {
                        this.AddKey(this, "@", 97, 246, 46, 35);
                        this.AddKey(this, ".", 145, 246, 46, 35);
                    }
                    else
                    {
                        this.AddKey(this, " ", 97, 246, 46, 35);
                    }

                    if (this.mbrAlphaNumeric)
                    {
                        if (this.mbrForEmail)
                        {
                            this.AddKey(this, "12", 193, 246, 46, 35);
                        }
                        else
                        {
                            this.AddKey(this, "123", 145, 246, 94, 35);
                        }
                    }
                    else
                    {
                        this.AddKey(this, "Space", 145, 246, 94, 35);
                    }

                    // Seventh row
                    this.mbrBackButton = new TsButton("mbrBackButton", 49, 283, 94, 35, TsDrawingEnums.enmButtonColor.Gray, "Back");
                    this.AddObject(this.mbrBackButton);

                    this.mbrOkButton = new TsButton("mbrOkButton", 145, 283, 94, 35, TsDrawingEnums.enmButtonColor.Green, "OK");
                    this.mbrOkButton.Visible = !string.IsNullOrEmpty(this.mbrCurrentValue) && !this.mbrCurrentValue.StartsWith("Enter ");
                    this.AddObject(this.mbrOkButton);
                }
                else if (this.mbrCurrentMode == TsPersistentSetting.enmKeyBoardOption.Numeric || this.mbrCurrentMode == TsPersistentSetting.enmKeyBoardOption.NumericNoDecimal)
                {
                    // Draw numeric keyboard
                    // First row
                    this.AddKey(this, "1", 9, 61, 68, 43);
                    this.AddKey(this, "2", 86, 61, 68, 43);
                    this.AddKey(this, "3", 163, 61, 68, 43);

                    // Second row
                    this.AddKey(this, "4", 9, 112, 68, 43);
                    this.AddKey(this, "5", 86, 112, 68, 43);
                    this.AddKey(this, "6", 163, 112, 68, 43);

                    // Third row
                    this.AddKey(this, "7", 9, 163, 68, 43);
                    this.AddKey(this, "8", 86, 163, 68, 43);
                    this.AddKey(this, "9", 163, 163, 68, 43);

                    // Fourth row
                    this.AddKey(this, string.Empty, 9, 214, 68, 43, TsDrawingEnums.enmButtonColor.Blue, TsDrawingEnums.enmSymbol.Left);
                    this.AddKey(this, "0", 86, 214, 68, 43);

                    // If NumericNoDecimal mode is set then no decimal point/negative sign is required
                    if (this.mbrCurrentMode != TsPersistentSetting.enmKeyBoardOption.NumericNoDecimal)
                    {
                        if (this.mbrAlphaNumeric)
                        {
                            this.AddKey(this, "ABC", 163, 214, 68, 43);
                        }
                        else
                        {
                            // Decimal point and negative sign
                            this.AddKey(this, ".", 163, 214, 68, 43);

                            this.AddKey(this, "-", 9, 255, 68, 43);
                        }
                    }

                    this.mbrBackButton = new TsButton("mbrBackButton", 86, 266, 68, 43, TsDrawingEnums.enmButtonColor.Gray, "Back");
                    this.AddObject(this.mbrBackButton);

                    this.mbrOkButton = new TsButton("mbrOkButton", 163, 266, 68, 43, TsDrawingEnums.enmButtonColor.Green, "OK");
                    this.mbrOkButton.Visible = !string.IsNullOrEmpty(this.mbrCurrentValue) && !this.mbrCurrentValue.StartsWith("Enter ");
                    this.AddObject(this.mbrOkButton);
                }

                // Check for allow backout - we don't want it on VIN number for example
                if (!this.mbrAllowBackout)
                {
                    this.mbrBackButton.Visible = false;
                }

                this.mbrBackButton.Click.AddEventHandler(new mbrBackButton_Click(), this);
                this.mbrOkButton.Click.AddEventHandler(new mbrOkButton_Click(), this);
            }

            /// <summary>
            /// The set current value.
            /// </summary>
            /// <param name="value">
            /// The value.
            /// </param>
            public void SetCurrentValue(string value)
            {
                this.mbrCurrentValue = value;

                if (!this.mbrOkButton.Visible && !string.IsNullOrEmpty(this.mbrCurrentValue))
                {
                    this.mbrOkButton.Visible = true;
                }
                else if (this.mbrOkButton.Visible && string.IsNullOrEmpty(this.mbrCurrentValue))
                {
                    this.mbrOkButton.Visible = false;
                }
            }

            /// <summary>
            /// The is alpha numeric.
            /// </summary>
            /// <returns>
            /// The <see cref="bool"/>.
            /// </returns>
            public bool IsAlphaNumeric()
            {
                return this.mbrAlphaNumeric;
            }

            /// <summary>
            /// The current mode.
            /// </summary>
            /// <returns>
            /// The <see cref="TsPersistentSetting.enmKeyBoardOption"/>.
            /// </returns>
            public TsPersistentSetting.enmKeyBoardOption CurrentMode()
            {
                return this.mbrCurrentMode;
            }

            /// <summary>
            /// The check valid.
            /// </summary>
            /// <returns>
            /// The <see cref="bool"/>.
            /// </returns>
            public bool checkValid()
            {
                return this.mbrCheckValid;
            }

            /// <summary>
            /// The mbr back button_ click.
            /// </summary>
            private class mbrBackButton_Click : EventHandler
            {
                /// <summary>
                /// The event fired.
                /// </summary>
                /// <param name="Param1">
                /// The param 1.
                /// </param>
                /// <param name="Param2">
                /// The param 2.
                /// </param>
                /// <param name="Param3">
                /// The param 3.
                /// </param>
                public override void EventFired(ref object Param1, ref object Param2, ref object Param3)
                {
                    KeyboardForm theForm = (KeyboardForm)this.ParentObject;

                    theForm.mbrDialogResult = TsForm.enmDialogResults.Back;
                }
            }

            /// <summary>
            /// The mbr ok button_ click.
            /// </summary>
            private class mbrOkButton_Click : EventHandler
            {
                /// <summary>
                /// The event fired.
                /// </summary>
                /// <param name="Param1">
                /// The param 1.
                /// </param>
                /// <param name="Param2">
                /// The param 2.
                /// </param>
                /// <param name="Param3">
                /// The param 3.
                /// </param>
                public override void EventFired(ref object Param1, ref object Param2, ref object Param3)
                {
                    KeyboardForm theForm = (KeyboardForm)this.ParentObject;

                    TsLogger.LogButtonPress(new TsButton("keyboardEntry", 0, 0, 0, 0, TsDrawingEnums.enmButtonColor.Gray, "KB: " + theForm.mbrCurrentValue));

                    theForm.mbrDialogResult = TsForm.enmDialogResults.OK;
                }
            }

            /// <summary>
            /// The key_ click.
            /// </summary>
            public class Key_Click : EventHandler
            {
                /// <summary>
                /// The event fired.
                /// </summary>
                /// <param name="Param1">
                /// The param 1.
                /// </param>
                /// <param name="Param2">
                /// The param 2.
                /// </param>
                /// <param name="Param3">
                /// The param 3.
                /// </param>
                public override void EventFired(ref object Param1, ref object Param2, ref object Param3)
                {
                    TsButton SenderButton = (TsButton)Param1;
                    KeyboardForm theForm = (KeyboardForm)this.ParentObject;
                    TsButton theTsButton = SenderButton;

                    // Check for a remove of cursor
                    if (theForm.MbrValueLabel.getLegend().EndsWith("_"))
                    {
                        theForm.MbrValueLabel.setLegend(theForm.MbrValueLabel.getLegend().Substring(0, TsPlatform.PlatformString.Length(theForm.MbrValueLabel.getLegend()) - 1));
                    }

                    // Check for number/alpha change
                    if (theTsButton.getLegend() == "123" || theTsButton.getLegend() == "12")
                    {
                        theForm.mbrCurrentMode = TsPersistentSetting.enmKeyBoardOption.Numeric;
                        theForm.DrawKeys();
                        theForm.Refresh();
                        return;
                    }

                    if (theTsButton.getLegend() == "ABC")
                    {
                        theForm.mbrCurrentMode = TsPersistentSetting.enmKeyBoardOption.AlphaNumeric;
                        theForm.DrawKeys();
                        theForm.Refresh();
                        return;
                    }

                    // Clear the prompt text
                    if (theForm.MbrValueLabel.getLegend().StartsWith("Enter "))
                    {
                        theForm.MbrValueLabel.setLegend(string.Empty);
                    }

                    // Check for delete command
                    if (theTsButton.getLegend() == "Delete" || theTsButton.getLegend() == "Del" || theTsButton.Symbol == TsDrawingEnums.enmSymbol.Left)
                    {
                        // Trap for deletion of the last character
                        if (TsPlatform.PlatformString.Length(theForm.MbrValueLabel.getLegend()) >= 1)
                        {
                            theForm.MbrValueLabel.setLegend(theForm.MbrValueLabel.getLegend().Substring(0, TsPlatform.PlatformString.Length(theForm.MbrValueLabel.getLegend()) - 1));
                        }
                    }
                    else
                    {
                        // Check for space
                        if (theTsButton.getLegend() == " " || theTsButton.getLegend() == "Space")
                        {
                            // Place in a cursor
                            theForm.MbrValueLabel.setLegend(theForm.MbrValueLabel.getLegend() + " _");
                        }
                        else
                        {
                            // Add the character to the end of the string
                            theForm.MbrValueLabel.setLegend(theForm.MbrValueLabel.getLegend() + theTsButton.getLegend());
                        }
                    }

                    // Check to see if the OK button is missing
                    theForm.mbrCurrentValue = theForm.MbrValueLabel.getLegend();

                    if (!theForm.mbrOkButton.Visible && !string.IsNullOrEmpty(theForm.mbrCurrentValue))
                    {
                        theForm.mbrOkButton.Visible = true;
                    }
                }
            }
        }
    }
}
