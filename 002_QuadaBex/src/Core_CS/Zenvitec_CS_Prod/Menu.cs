/*
 * Supports the application's menu, dialog and messaging screens. It checks menu captions against
 * an optional menu text file, shows a modal message dialog with up to two buttons through several
 * wrappers, and provides a caption-and-value panel. It also keeps messages as text files in a
 * new-messages folder and an old-messages folder. Incoming server text goes to HandleMessage,
 * which runs command keywords or hands other text to StoreNewMessage; that writes a file named
 * with the user key and a timestamp and raises the new-message notification. Readers list only
 * files whose names carry the current user key, MarkMessageAsRead moves a file from the new folder
 * to the old one, and the old-message lists group files by the date encoded after the last '~' in
 * each name.
 */
using System;
using TsPlatform;
using TsPersistentSettings = TelveTix.TsPersistentSettings;
using frmMessage = TelveTix.TsMessageDialog.MessageForm;

namespace TelveTix
{
    /// <summary>
    /// Answers caption lookups from an optional text file that lists menu captions, one per line.
    /// </summary>
    public static class TsMenuFile
    {
        public static bool IsPresent()
        {
            return MenuFile.Exists();
        }

        /// <summary>
        /// When the menu file is absent every query returns true; with the file present only a line
        /// equal to the caption, ignoring case, returns true.
        /// </summary>
        public static bool IsInMenuFile(string MenuText)
        {
            if (!IsPresent())
            {
                return true;
            }

            bool IsInMenuFile = false;

            // The file must be opened before TextFileContentArray is read, and it is closed after
            // the scan, also after the early break on the first match.
            MenuFile.OpenTextFileForRead();
            foreach (string Text in MenuFile.TextFileContentArray())
            {
                // Compares whole lines after lower-casing both sides, so "Reports" matches a line
                // "REPORTS" but not "Reports " with a trailing space.
                if (Text.ToLower() == MenuText.ToLower())
                {
                    IsInMenuFile = true;
                    break;
                }
            }
            MenuFile.Close();

            return IsInMenuFile;
        }

        /// <summary>
        /// One PlatformFile instance is shared by every query and is opened and closed within each
        /// IsInMenuFile call.
        /// </summary>
        private static PlatformFile MenuFile = new PlatformFile("\\Storage Card\\TsMenu.txt", false);

    }

    public static class TsMessageDialog
    {
        /// <summary>
        /// A modal form with a message label, an optional large picture and up to two buttons; each
        /// button's click handler writes its own TsDialogResult into the form, so Display can tell
        /// from ShowDialog which button was pressed.
        /// </summary>
        public class MessageForm : TsForm
        {
            public MessageForm(TsForm ParentForm,
                                     string Message,
                                     string Button1Legend = "",
                                     TsDrawingEnums.enmButtonColor Button1Color = TsDrawingEnums.enmButtonColor.Gray,
                                     string Button2Legend = "",
                                     TsDrawingEnums.enmButtonColor Button2Color = TsDrawingEnums.enmButtonColor.Gray,
                                     TsDrawingEnums.enmSymbol Button1Symbol = TsDrawingEnums.enmSymbol.None,
                                     TsDrawingEnums.enmSymbol Button2Symbol = TsDrawingEnums.enmSymbol.None,
                                     TsDrawingEnums.enmSymbol BigSymbol = TsDrawingEnums.enmSymbol.None,
                                     string messageFormName = "Message",
                                     bool recordFailedTranslate = true)
                : base(ParentForm, messageFormName)
            {
                // Without a big symbol the label gets 245 pixels of height; with one it shrinks to
                // 145 (ending at 155) so the 80 by 80 picture fits from 170 to 250, above the
                // buttons at 270.
                if (BigSymbol == TsDrawingEnums.enmSymbol.None)
                {
                    TsLabel Label = new TsLabel("mbrLabel", Message, 10, 10, 220, 245, true, 10, 12, TsLabel.enmGravity.Default, false, recordFailedTranslate);
                    AddObject(Label);
                }
                else
                {
                    TsLabel Label = new TsLabel("mbrLabel", Message, 10, 10, 220, 145, true, 10, 12, TsLabel.enmGravity.Default, false, recordFailedTranslate);
                    AddObject(Label);
                    // The bitmap file name is the enum member's name plus ".bmp", so each symbol
                    // used here needs a bitmap file of exactly that name.
                    TsPictureBox Icon = new TsPictureBox("mbrIcon", 80, 170, 80, 80, @"\program files\QuadaBexTS\bitmaps\" + BigSymbol.ToString() + ".bmp", false);
                    AddObject(Icon);
                }

                // A button is created when it has a legend or a symbol; with an empty legend and
                // None the field stays null and no handler is attached. DisplayOk passes an empty
                // legend and None for button 1, so only the right-hand OK button appears.
                if ((!string.IsNullOrEmpty(Button1Legend)) | (Button1Symbol != TsDrawingEnums.enmSymbol.None))
                {
                    // Button 1 sits on the left at x 10 and button 2 on the right at x 125; both
                    // are 105 wide, leaving a 10-pixel gap between them.
                    mbrButton1 = new TsButton("mbrButton1", 10, 270, 105, 40, Button1Color, Button1Legend, Button1Symbol, true);
                    AddObject(mbrButton1);
                    // The form is registered as the handler's parent object, which is how
                    // Button1_Click reaches mbrDialogResult by casting ParentObject.
                    mbrButton1.Click.AddEventHandler(new Button1_Click(), this);
                }
                if ((!string.IsNullOrEmpty(Button2Legend)) | (Button2Symbol != TsDrawingEnums.enmSymbol.None))
                {
                    mbrButton2 = new TsButton("mbrButton2", 125, 270, 105, 40, Button2Color, Button2Legend, Button2Symbol, true);
                    AddObject(mbrButton2);
                    mbrButton2.Click.AddEventHandler(new Button2_Click(), this);
                }
            }

            private TsButton mbrButton1;

            private TsButton mbrButton2;

            /// <summary>
            /// Records Button1Clicked on the owning form; the cast to MessageForm holds because the
            /// handler is registered with the form itself as parent.
            /// </summary>
            private class Button1_Click : TsEvent.EventHandler
            {
                public override void EventFired(ref object SenderObject, ref object xObject, ref object yObject)
                {
                    ((MessageForm)ParentObject).mbrDialogResult = TsDialogResult.Button1Clicked;
                }
            }

            private class Button2_Click : TsEvent.EventHandler
            {
                public override void EventFired(ref object SenderObject, ref object xObject, ref object yObject)
                {
                    ((MessageForm)ParentObject).mbrDialogResult = TsDialogResult.Button2Clicked;
                }
            }
        }

        /// <summary>
        /// Shows a single left-hand "Back" button with an Up symbol, and the result from Display is
        /// ignored.
        /// </summary>
        public static void DisplayInfo(TsForm ParentForm, string InfoMessage, bool recordFailedTranslate = true)
        {
            Display(ParentForm, InfoMessage, "Back", TsDrawingEnums.enmButtonColor.Gray, "", TsDrawingEnums.enmButtonColor.Gray, TsDrawingEnums.enmSymbol.Up, TsDrawingEnums.enmSymbol.None, TsDrawingEnums.enmSymbol.None, recordFailedTranslate: recordFailedTranslate);
        }

        /// <summary>
        /// "No" is button 1 (red, left) and "Yes" is button 2 (green, right). Display maps every
        /// result other than Button1Clicked to the second legend, so true is returned whenever
        /// button 1 is not reported as clicked.
        /// </summary>
        public static bool DisplayYesNo(TsForm ParentForm, string YesNoMessage, bool recordFailedTranslate = true)
        {
            return Display(ParentForm, YesNoMessage, "No", TsDrawingEnums.enmButtonColor.Red, "Yes", TsDrawingEnums.enmButtonColor.Green, TsDrawingEnums.enmSymbol.None, TsDrawingEnums.enmSymbol.None, TsDrawingEnums.enmSymbol.None, recordFailedTranslate: recordFailedTranslate) == "Yes";
        }

        /// <summary>
        /// Uses the same layout as DisplayYesNo, with Cancel on the left and Retry on the right;
        /// true means Display returned "Retry".
        /// </summary>
        public static bool DisplayRetryCancel(TsForm ParentForm, string RetryCancelMessage, bool recordFailedTranslate = true)
        {
            return Display(ParentForm, RetryCancelMessage, "Cancel", TsDrawingEnums.enmButtonColor.Red, "Retry", TsDrawingEnums.enmButtonColor.Green, TsDrawingEnums.enmSymbol.None, TsDrawingEnums.enmSymbol.None, TsDrawingEnums.enmSymbol.None, recordFailedTranslate: recordFailedTranslate) == "Retry";
        }

        /// <summary>
        /// Only button 2 is created, because button 1 has neither a legend nor a symbol;
        /// MessageFormName is passed on as the form's name.
        /// </summary>
        public static void DisplayOk(TsForm ParentForm, string OkMessage, string MessageFormName = "Message", bool recordFailedTranslate = true)
        {
            Display(ParentForm, OkMessage, "", TsDrawingEnums.enmButtonColor.Gray, "OK", TsDrawingEnums.enmButtonColor.Green, TsDrawingEnums.enmSymbol.None, TsDrawingEnums.enmSymbol.None, TsDrawingEnums.enmSymbol.None, messageFormName: MessageFormName, recordFailedTranslate: recordFailedTranslate);
        }

        /// <summary>
        /// Returns false only when the left "Settings" button is reported as clicked; any other
        /// outcome yields "OK" and true.
        /// </summary>
        public static bool DisplayOkWithSettings(TsForm ParentForm, string Message, bool recordFailedTranslate = true)
        {
            return Display(ParentForm, Message, "Settings", TsDrawingEnums.enmButtonColor.Gray, "OK", TsDrawingEnums.enmButtonColor.Green, TsDrawingEnums.enmSymbol.None, TsDrawingEnums.enmSymbol.None, TsDrawingEnums.enmSymbol.None, recordFailedTranslate: recordFailedTranslate) == "OK";
        }

        /// <summary>
        /// Has no parent form and no buttons, because both legends are empty and both symbols are
        /// None.
        /// </summary>
        public static void DisplayMessageOnly(string Message, bool recordFailedTranslate = true)
        {
            Display(null, Message, "", TsDrawingEnums.enmButtonColor.Gray, "", TsDrawingEnums.enmButtonColor.Gray, TsDrawingEnums.enmSymbol.None, TsDrawingEnums.enmSymbol.None, TsDrawingEnums.enmSymbol.None, recordFailedTranslate: recordFailedTranslate);
        }

        /// <summary>
        /// The left button is "Back" with an Up symbol, and the right button carries the caller's
        /// legend and colour; BigIcon adds the large picture. Returns true when the returned legend
        /// equals ConfirmLegend.
        /// </summary>
        public static bool DisplayConfirm(TsForm ParentForm, string ConfirmMessage, string ConfirmLegend = "OK", TsDrawingEnums.enmButtonColor ConfirmColor = TsDrawingEnums.enmButtonColor.Green, TsDrawingEnums.enmSymbol BigIcon = TsDrawingEnums.enmSymbol.None, bool recordFailedTranslate = true)
        {
            if (Display(ParentForm, ConfirmMessage, "Back", TsDrawingEnums.enmButtonColor.Gray, ConfirmLegend, ConfirmColor, TsDrawingEnums.enmSymbol.Up, TsDrawingEnums.enmSymbol.None, BigIcon, recordFailedTranslate: recordFailedTranslate) == ConfirmLegend)
            {
                return true;
            }

            return false;
        }

        /// <summary>
        /// Builds the form, shows it modally and turns the result into a legend: Button1Clicked
        /// returns Button1Legend, and every other result returns Button2Legend, which is empty when
        /// no second legend was given.
        /// </summary>
        public static string Display(TsForm ParentForm,
                                     string Message,
                                     string Button1Legend = "",
                                     TsDrawingEnums.enmButtonColor Button1Color = TsDrawingEnums.enmButtonColor.Gray,
                                     string Button2Legend = "",
                                     TsDrawingEnums.enmButtonColor Button2Color = TsDrawingEnums.enmButtonColor.Gray,
                                     TsDrawingEnums.enmSymbol Button1Symbol = TsDrawingEnums.enmSymbol.None,
                                     TsDrawingEnums.enmSymbol Button2Symbol = TsDrawingEnums.enmSymbol.None,
                                     TsDrawingEnums.enmSymbol BigSymbol = TsDrawingEnums.enmSymbol.None,
                                     string messageFormName = "Message",
                                     bool recordFailedTranslate = true)
        {
            MessageForm mbrMessageForm = new MessageForm(ParentForm, Message, Button1Legend, Button1Color, Button2Legend, Button2Color, Button1Symbol, Button2Symbol, BigSymbol, messageFormName, recordFailedTranslate);
            if (mbrMessageForm.ShowDialog(false) == TsDialogResult.Button1Clicked)
            {
                return Button1Legend;
            }
            else
            {
                return Button2Legend;
            }
        }
    }
    /// <summary>
    /// Keeps message files in a new-messages folder and an old-messages folder, with names that
    /// start "UK=&lt;key&gt;~" and end in a timestamp plus ".txt".
    /// </summary>
    public static class TsMessaging
    {
        /// <summary>
        /// Non-null exactly while a notification created by updateNewMessagesNotification is
        /// showing; this field is the only record of that state, so cancelling the notification
        /// depends on it.
        /// </summary>
        private static PlatformNotification mbrNewMessageNotification = null;

        /// <summary>
        /// Missed calls or voicemail together with new messages give PhoneEnvelope, phone items
        /// alone give Phone, messages alone give Envelope, and nothing gives None. Each call also
        /// refreshes the notification through NewMessages.
        /// </summary>
        public static TsDrawingEnums.enmSymbol GetMessageSymbol()
        {
            if (MissedCalls() || Voicemails())
            {
                if (NewMessages())
                {
                    return TsDrawingEnums.enmSymbol.PhoneEnvelope;
                }
                else
                {
                    return TsDrawingEnums.enmSymbol.Phone;
                }
            }
            else if (NewMessages())
            {
                return TsDrawingEnums.enmSymbol.Envelope;
            }
            else
            {
                return TsDrawingEnums.enmSymbol.None;
            }
        }

        /// <summary>
        /// Each of these three phone helpers creates a fresh PlatformPhone and forwards a single
        /// call to it.
        /// </summary>
        public static void ResetMissedCalls()
        {
            PlatformPhone Phone = new PlatformPhone();
            Phone.ResetMissedCalls();
        }

        public static bool MissedCalls()
        {
            PlatformPhone Phone = new PlatformPhone();
            return Phone.MissedCalls();
        }

        public static bool Voicemails()
        {
            PlatformPhone Phone = new PlatformPhone();
            return Phone.Voicemails();
        }

        /// <summary>
        /// True when the new-messages folder holds at least one file for the current user key; any
        /// exception during the count leaves the result false.
        /// </summary>
        public static bool NewMessages()
        {
            bool newMessages = false;

            string directoryPath = "\\Program Files\\QuadaBexTS\\New Messages";
            PlatformDirectory NewMessages = new PlatformDirectory(directoryPath);

            try
            {
                // The pattern "UK=<key>~*" matches only this user's files: for key 42 it counts
                // "UK=42~..." but not "UK=420~...", because the '~' ends the key.
                newMessages = TsDirectory.getFileCount(NewMessages, "UK=" + TsCommunications.UserKey().ToString() + "~*") > 0;
            }
            catch
            {
            }

            // Runs even when the count threw, so a failed count also cancels any shown
            // notification and sets the badge to 0.
            updateNewMessagesNotification(newMessages);

            return newMessages;
        }

        /// <summary>
        /// Does nothing only when both LockdownIsHomeScreen and DeviceIsAndroid are true; any
        /// exception is swallowed.
        /// </summary>
        public static void updateNewMessagesNotification(bool newMessageAvailable)
        {
            try
            {
                if (!PlatformDeviceDetails.LockdownIsHomeScreen() || !PlatformDeviceDetails.DeviceIsAndroid())
                {
                    // Handles three cases. If messages are gone while a notification is shown, it
                    // is cancelled and the badge is zeroed. If messages are present and none is
                    // shown, one is created and the badge is set to 1. Otherwise the notification
                    // is left as it is and only the badge is rewritten.
                    if (!newMessageAvailable && mbrNewMessageNotification != null)
                    {
                        mbrNewMessageNotification.cancel();
                        mbrNewMessageNotification = null;
                        PlatformNotification.setAppBadgeNotificationCount(0);
                    }
                    else if (newMessageAvailable && mbrNewMessageNotification == null)
                    {
                        mbrNewMessageNotification = new PlatformNotification("New_Message_Available"
                            , "New Message Available"
                            , "New Message");
                        PlatformNotification.setAppBadgeNotificationCount(1);
                    }
                    else
                    {
                        PlatformNotification.setAppBadgeNotificationCount(newMessageAvailable ? 1 : 0);//update the badge counter as its possible multiple messages were marked as read and just showing/hiding the badge doesn't cover that scenario.
                    }
                }
            }
            catch (Exception){ /*not sure if logging or app still functional. just try and mitigate all the risk.*/ }
        }

        /// <summary>
        /// True when the old-messages folder exists and holds any file, whatever user key the file
        /// carries.
        /// </summary>
        public static bool OldMessages()
        {
            PlatformDirectory OldMessages = new PlatformDirectory("\\Program Files\\QuadaBexTS\\Old Messages");
            return (OldMessages.Exists() && OldMessages.GetFiles().GetLength(0) > 0);
        }

        // Assigns the given user key to any old or new message files whose names do not carry one yet.
        public static bool UpdateAllMessagesWithUserKey(int userkey)
        {
            // Count the files renamed in each folder, and are written to the log on success.
            int numOldMessagesBefore = 0;
            int numNewMessagesBefore = 0;

            // Old Messages
            try
            {
                // One try block covers both folders. An exception part way through returns false,
                // leaves already renamed files under their new names, and may leave the
                // new-messages folder untouched.
                PlatformDirectory oldMessages = new PlatformDirectory("\\Program Files\\QuadaBexTS\\Old Messages");
                if (oldMessages.Exists())
                {
                    foreach (string messageFileName in oldMessages.GetFiles())
                    {
                        // Any path already containing "UK=" is treated as keyed and left alone,
                        // whatever key it carries.
                        if (!messageFileName.Contains("UK="))
                        {
                            // First, get the original filename of the message
                            string filenameWithoutPath = messageFileName.Substring(messageFileName.LastIndexOf('/') + 1);
                            // With key 7 and a listed file named msg.txt, the target becomes
                            // "<folder>\UK=7~msg.txt"; the bare name is taken after the last '/'
                            // in the listed path.
                            PlatformFile messageFileWithUK = new PlatformFile(oldMessages.FullName + "\\UK=" + userkey.ToString() + "~" + filenameWithoutPath);

                            // Now rename the message file on disk
                            PlatformFile messageFile = new PlatformFile(messageFileName);
                            // The move keeps the file in its folder and only changes its name.
                            messageFile.Move(messageFileWithUK.GetFullPathName());

                            numOldMessagesBefore++;
                        }
                    }
                }

                // New Messages 
                PlatformDirectory newMessages = new PlatformDirectory("\\Program Files\\QuadaBexTS\\New Messages");
                if (newMessages.Exists())
                {
                    foreach (string messageFileName in newMessages.GetFiles())
                    {
                        if (!messageFileName.Contains("UK="))
                        {
                            // First, get the original filename of the message
                            string filenameWithoutPath = messageFileName.Substring(messageFileName.LastIndexOf('/') + 1);
                            PlatformFile messageFileWithUK = new PlatformFile(newMessages.FullName + "\\UK=" + userkey.ToString() + "~" + filenameWithoutPath);

                            // Now rename the message file on disk
                            PlatformFile messageFile = new PlatformFile(messageFileName);
                            messageFile.Move(messageFileWithUK.GetFullPathName());

                            numNewMessagesBefore++;
                        }
                    }
                }
            }
            catch (Exception exception)
            {
                // Logs the full exception text; false tells the caller that some files may not
                // have been renamed.
                TsLogger.LogGeneralLog(string.Format("Exception Caught. It occured in UpdateAllMessagesWithUserKey(). Exception : {0}", exception));
                return false;
            }

            TsLogger.LogGeneralLog(string.Format("Message filenames updated. Old Messages = {0} | New Messages = {1} ", numOldMessagesBefore, numNewMessagesBefore));
            return true;
        }

        /// <summary>
        /// Saves an incoming message as a new file unless identical text already exists in either
        /// folder. The new-messages folder is created on first use, and the notification is raised
        /// after writing.
        /// </summary>
        public static void StoreNewMessage(string MessageReceived)
        {
            if (!AlreadyReceived(MessageReceived))
            {
                PlatformDirectory NewMessages = new PlatformDirectory("\\Program Files\\QuadaBexTS\\New Messages");
                if (!NewMessages.Exists())
                {
                    NewMessages.Create();
                }

                if (!AlreadyReceived(MessageReceived))
                {
                    PlatformFile file = null;
                    // With the new-platform flag for tracking and messaging on, the name also
                    // carries the sanitised text before the first ':' as an id. Key 42 and
                    // "A17:Load ready" give "UK=42~MessID=A17~<timestamp>.txt"; text without ':'
                    // uses the whole message as the id.
                    if (TsQuery.shouldUseNewPlatform(TsQuery.enmCoreModule.TrackingAndMessaging))
                    {
                        // The timestamp is the year, then month, day, hour, minute and second
                        // padded to two digits, then milliseconds padded to at least two (5 gives
                        // "05", 123 gives "123"). GetDateFromFileName later reads only its first
                        // eight digits.
                        file = new PlatformFile
                            ("\\Program Files\\QuadaBexTS\\New Messages\\"
                            + "UK=" + TsCommunications.UserKey().ToString()
                            + "~MessID=" + MessageIdForFileName(MessageReceived.Split(':')[0])
                            + "~" + PlatformDateTime.Now().Year().ToString() + PlatformString.Format(PlatformDateTime.Now().Month(), "00") + PlatformString.Format(PlatformDateTime.Now().Day(), "00") + PlatformString.Format(PlatformDateTime.Now().Hour(), "00") + PlatformString.Format(PlatformDateTime.Now().Minute(), "00") + PlatformString.Format(PlatformDateTime.Now().Second(), "00") + PlatformString.Format(PlatformDateTime.Now().MilliSecond(), "00") + ".txt");
                    }
                    else
                    {
                        // Legacy behavior.
                        file = new PlatformFile
                            ("\\Program Files\\QuadaBexTS\\New Messages\\"
                            + "UK=" + TsCommunications.UserKey().ToString()
                            + "~" + PlatformDateTime.Now().Year().ToString() + PlatformString.Format(PlatformDateTime.Now().Month(), "00") + PlatformString.Format(PlatformDateTime.Now().Day(), "00") + PlatformString.Format(PlatformDateTime.Now().Hour(), "00") + PlatformString.Format(PlatformDateTime.Now().Minute(), "00") + PlatformString.Format(PlatformDateTime.Now().Second(), "00") + PlatformString.Format(PlatformDateTime.Now().MilliSecond(), "00") + ".txt");
                    }
                    // Writes the message with WriteLine and closes the file in one chain, then
                    // records that the notification is showing.
                    file.CreateTextFileAndOpenForWrite().WriteLine(MessageReceived).Close();

                    updateNewMessagesNotification(true);
                }
            }
        }

        /// <summary>
        /// Replaces each '\', '/' and each character the platform reports as invalid in file names
        /// with '_'; for example "A/17\B" becomes "A_17_B".
        /// </summary>
        private static string MessageIdForFileName(string messageId)
        {
            char[] invalidChars = System.IO.Path.GetInvalidFileNameChars();
            char[] chars = messageId.ToCharArray();
            for (int i = 0; i < chars.Length; i++)
            {
                if (chars[i] == '\\' || chars[i] == '/' || Array.IndexOf(invalidChars, chars[i]) >= 0)
                {
                    chars[i] = '_';
                }
            }
            return new string(chars);
        }

        /// <summary>
        /// Adds one blue button per new-message file of the current user, with the message text
        /// after the sender part as the legend and the file's full path as the button's value.
        /// </summary>
        public static void GetNewMessagesToButtonList(ref TsButtonList ButtonList)
        {
            PlatformDirectory NewMessages = new PlatformDirectory("\\Program Files\\QuadaBexTS\\New Messages");

            if (NewMessages.Exists())
            {
                foreach (string messageFileName in NewMessages.GetFiles())
                {
                    if (messageFileContainsUserKey(messageFileName))
                    {
                        PlatformFile messageFile = new PlatformFile(messageFileName);

                        messageFile.OpenTextFileForRead();
                        string Message = messageFile.TextFileContents();
                        messageFile.Close();

                        // Searches for ':' from "from " onward (ignoring case), or from the start
                        // when "from " is absent, so "Message from Ops: Call in" gives "Call in".
                        // With no ':' at all, IndexOf returns -1, Position becomes 0 and the whole
                        // text is used.
                        int Position = Message.IndexOf(':', Math.Max(0, Message.IndexOf("from ", StringComparison.OrdinalIgnoreCase))) + 1;
                        if (Position != -1)
                        {
                            // Line breaks become spaces so the legend stays on a single line of
                            // the button.
                            string messageText = Message.Substring(Position).Replace("\r", " ").Replace("\n", " ").Trim();
                            ButtonList.Add(messageText, messageFile.GetFullPathName(), TsDrawingEnums.enmButtonColor.Blue, TsDrawingEnums.enmSymbol.None, true);
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Deletes every file in both folders, including files of other user keys, but keeps the
        /// folders themselves.
        /// </summary>
        public static void DeleteAllMessages()
        {
            PlatformDirectory NewMessages = new PlatformDirectory("\\Program Files\\QuadaBexTS\\New Messages");
            if (NewMessages.Exists())
            {
                foreach (string FileName in NewMessages.GetFiles())
                {
                    PlatformFile file = new PlatformFile(FileName);
                    file.Delete();
                }
            }

            PlatformDirectory OldMessages = new PlatformDirectory("\\Program Files\\QuadaBexTS\\Old Messages");
            if (OldMessages.Exists())
            {
                foreach (string FileName in OldMessages.GetFiles())
                {
                    PlatformFile file = new PlatformFile(FileName);
                    file.Delete();
                }
            }
        }

        /// <summary>
        /// Adds one button for each day, from today back to 20 days ago, that has at least one old
        /// message for the current user; each button's value is that day's date.
        /// </summary>
        public static void GetOldMessagesDayList(ref TsButtonList ButtonList)
        {
            PlatformDirectory OldMessages = new PlatformDirectory("\\Program Files\\QuadaBexTS\\Old Messages");

            if (OldMessages.Exists())
            {
                string[] files = OldMessages.GetFiles();
                // Slot i stands for "i days before today", so the 21 slots cover days 0 to 20.
                bool[] dayProcessed = new bool[21];
                for (int i = 0; i <= 20; i++)
                {
                    dayProcessed[i] = false;
                }
                foreach (string messageFile in files)
                {
                    if (messageFileContainsUserKey(messageFile))
                    {
                        PlatformFile file = new PlatformFile(messageFile);
                        PlatformDateTime MessageDate = GetDateFromFileName(file.GetFileName());
                        // Measures the gap from today's date in days, converted to an int by
                        // Convert.ToInt32; a file stamped three days ago gives 3 and sets slot 3.
                        // Files older than 20 days are skipped and stay on disk.
                        int Day = Convert.ToInt32(PlatformDateTime.Now().Date().Subtract(MessageDate).TotalDays());
                        if (Day < 0)
                        {
                            // Message is from the future somehow. Delete it.
                            new PlatformFile(messageFile).Delete();

                            // Record diagnostic
                            TsCommunications.QueueDiagnosticEmail(new PlatformException(new Exception(), "Deleting message in future: " + messageFile));
                        }
                        else if (Day <= 20)
                        {
                            dayProcessed[Day] = true;
                        }
                    }
                }

                // Starting at 0 adds the newest day first; each date is rebuilt from today, which
                // is the value GetOldMessagesForDay later compares against.
                for (int i = 0; i <= 20; i++)
                {
                    if (dayProcessed[i])
                    {
                        PlatformDateTime dateTime = PlatformDateTime.Now().Date().AddDays(-i);
                        ButtonList.Add(dateTime.ToLongDateString(), dateTime, TsDrawingEnums.enmButtonColor.Blue, TsDrawingEnums.enmSymbol.None, true);
                    }
                }
            }
        }

        /// <summary>
        /// Requires "UK=&lt;key&gt;~" anywhere in the path; null or empty paths give false.
        /// </summary>
        private static bool messageFileContainsUserKey(string messageFilePath)
        {
            return !string.IsNullOrEmpty(messageFilePath) && messageFilePath.Contains(string.Format("UK={0}~", TsCommunications.UserKey()));
        }

        /// <summary>
        /// Adds a button for each of the current user's old messages stamped on forDay, with the
        /// file path as the button's value.
        /// </summary>
        public static void GetOldMessagesForDay(PlatformDateTime forDay, ref TsButtonList ButtonList)
        {
            PlatformDirectory OldMessages = new PlatformDirectory("\\Program Files\\QuadaBexTS\\Old Messages");

            if (OldMessages.Exists())
            {
                string[] files = OldMessages.GetFiles();
                // Reverses the order returned by GetFiles, so buttons appear in the opposite order
                // to the directory listing.
                string[] files2 = new string[files.Length];
                for (int i = 0; i < files.Length; i++)
                {
                    files2[i] = files[files.Length - 1 - i];
                }
                foreach (string messageFile in files2)
                {
                    if (messageFileContainsUserKey(messageFile))
                    {
                        PlatformFile file = new PlatformFile(messageFile);
                        // Compares the date read from the file name with forDay, passing false as
                        // IsTheSameAs's second argument.
                        if (GetDateFromFileName(file.GetFileName()).IsTheSameAs(forDay, false))
                        {
                            file.OpenTextFileForRead();
                            string MessageText = file.TextFileContents();
                            file.Close();

                            // The legend is the text after the first ':' following "Message From",
                            // once ": Read receipt sent" is removed. "Message From Ops: Call in:
                            // Read receipt sent" gives "Call in". Without "Message From" the
                            // search starts at 0, and without any ':' the legend stays empty.
                            int SenderIndex = MessageText.IndexOf("Message From", System.StringComparison.OrdinalIgnoreCase);
                            if (SenderIndex == -1)
                            {
                                SenderIndex = 0;
                            }
                            string[] splitArray = MessageText.Substring(SenderIndex).Replace(": Read receipt sent", "").Split(new[] { ':' }, 2);
                            string ButtonLegend = "";
                            if (splitArray.Length > 1)
                            {
                                ButtonLegend = splitArray[1].Replace("\r", " ").Replace("\n", " ").Trim();
                            }

                            ButtonList.Add(ButtonLegend, messageFile, TsDrawingEnums.enmButtonColor.Blue, TsDrawingEnums.enmSymbol.None, true);
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Takes the part of the name after the last '~' and before the first '.', reading
        /// characters 0–3 as the year, 4–5 as the month and 6–7 as the day; the time digits are
        /// ignored. A part shorter than eight characters makes Substring throw, and non-digits make
        /// int.Parse throw.
        /// </summary>
        private static PlatformDateTime GetDateFromFileName(string fileName)
        {
            string[] components = fileName.Substring(fileName.LastIndexOf('~') + 1).Split('.');
            string dateTimeString = components[0];
            string year = dateTimeString.Substring(0, 4);
            string month = dateTimeString.Substring(4, 2);
            string day = dateTimeString.Substring(6, 2);
            return new PlatformDateTime(int.Parse(year), int.Parse(month), int.Parse(day));
        }

        /// <summary>
        /// Moves a message file into the old-messages folder under the same name, creating the
        /// folder if needed; a missing file is ignored. Keeping the name preserves the user key and
        /// timestamp that the old-message lists depend on.
        /// </summary>
        public static void MarkMessageAsRead(string theMessageFile)
        {
            PlatformFile theFile = new PlatformFile(theMessageFile);

            if (!theFile.Exists()) { return; };

            string FileName = theFile.GetFileName();
            PlatformDirectory OldMessages = new PlatformDirectory("\\Program Files\\QuadaBexTS\\Old Messages\\");
            if (!OldMessages.Exists())
            {
                OldMessages.Create();
            }

            theFile.Move(OldMessages.Directory() + FileName);
        }

        // This function checks if a message was already received before
        private static bool AlreadyReceived(string theMessage)
        {
            // Reads every file in both folders, whatever its user key, and compares its whole
            // contents with the message; the first exact match returns true. Each call opens every
            // stored file, so its cost grows with the number of messages.
            PlatformDirectory NewMessages = new PlatformDirectory("\\Program Files\\QuadaBexTS\\New Messages");

            if (NewMessages.Exists())
            {
                foreach (string FileName in NewMessages.GetFiles())
                {
                    PlatformFile file = new PlatformFile(FileName);

                    file.OpenTextFileForRead();
                    string MessageFromFile = file.TextFileContents();
                    file.Close();

                    if (MessageFromFile == theMessage)
                    {
                        return true;
                    }
                }
            }

            PlatformDirectory OldMessages = new PlatformDirectory("\\Program Files\\QuadaBexTS\\Old Messages");

            if (OldMessages.Exists())
            {
                foreach (string FileName in OldMessages.GetFiles())
                {
                    PlatformFile file = new PlatformFile(FileName);

                    file.OpenTextFileForRead();
                    string MessageFromFile = file.TextFileContents();
                    file.Close();

                    if (MessageFromFile == theMessage)
                    {
                        return true;
                    }
                }
            }

            return false;
        }

        /// <summary>
        /// A trailing '~' on the trimmed response turns diagnostic sending on and is stripped;
        /// otherwise sending is turned off. message is overwritten only when the response contains
        /// none of "&lt;HTML", "&lt;WML" or "DOCTYPE" in any case, so a returned page leaves the
        /// caller's message unchanged.
        /// </summary>
        public static void HandleResponseMessage(string response, ref string message)
        {
            if (response.Trim().EndsWith("~"))
            {
                TsJobData.EnableDiagnosticSending();
                response = response.Trim('~');
            }
            else
            {
                TsJobData.DisableDiagnosticSending();
            }

            if (response.ToUpper().IndexOf("<HTML") == -1 && response.ToUpper().IndexOf("<WML") == -1 && response.ToUpper().IndexOf("DOCTYPE") == -1)
            {
                message = response;
            }


            if (message != null)
            {
                // "^NP^srv^feat^text" splits into "", "NP", "srv", "feat" and "text": the server
                // and feature string are stored and "text" becomes the message. Fewer than five
                // parts make the indexing throw, and message text containing '^' is cut at that
                // character.
                if (message.StartsWith("^NP^"))
                {
                    string[] segment = message.Split('^');
                    TsPersistentSettings.NPServer.Value = segment[2];
                    TsPersistentSettings.NewPlatformFeatureString.Value = segment[3];
                    message = segment[4];
                }
            }
        }

        /// <summary>
        /// Picks a command by the prefix of the trimmed, lower-cased text: livehelp, softreset,
        /// filesystem or autologoff. StartsWith means "softresetnow" also resets. Command messages
        /// are never stored, each command swallows its own exceptions, blank or null input is
        /// ignored, and other text is stored only when storeMessage is true.
        /// </summary>
        public static void HandleMessage(string receivedMessage, bool storeMessage = true)
        {
            if (!string.IsNullOrWhiteSpace(receivedMessage))
            {
                if (receivedMessage.Trim().ToLower().StartsWith("livehelp"))
                {
                    try
                    {
                        TsLogger.LogGeneralLog("Live help command received from server");

                        // The company setting with " SUB" removed is used as the device identifier
                        // for the live help connection.
                        var device = TsPersistentSettings.Company.Value.Replace(" SUB", "");
                        var userName = TsPersistentSettings.Username.Value;

                        var liveHelp = new PlatformLiveHelp();
                        liveHelp.Connect(device, userName);

                        TsLogger.LogGeneralLog("Successfully connected to live help");
                    }
                    catch
                    {
                    }
                }
                else if (receivedMessage.Trim().ToLower().StartsWith("softreset"))
                {
                    try
                    {
                        TsLogger.LogGeneralLog("Initiating soft reset");
                        // Commits pending log entries, including the line above, before the reset
                        // call.
                        TsLogger.CommitLogs();

                        var powerStatus = new PlatformPowerStatus();
                        powerStatus.SoftReset();
                    }
                    catch
                    {
                    }
                }
                else if (receivedMessage.Trim().ToLower().StartsWith("filesystem"))
                {
                    try
                    {
                        TsLogger.LogGeneralLog("File System snapshot started");
                        PlatformFile.takeFileSystemSnapshot();
                        TsLogger.LogGeneralLog("File System snapshot finished");
                    }
                    catch
                    {
                    }
                }
                else if (receivedMessage.Trim().ToLower().StartsWith("autologoff")) /*internal trigger from server*/
                {
                    try
                    {
                        bool LogoffResult = false;
                        TsLogger.LogGeneralLog("AutoLogoff : PerfomAutoLogoff()");
                        // The result is written to the log; a failed logoff is not reported in any
                        // other way.
                        LogoffResult = TsCommunications.PerformAutoLogoff(false, true);
                        TsLogger.LogGeneralLog("AutoLogoff : AutoLogoff Success = " + LogoffResult.ToString());
                    }
                    catch
                    {
                    }
                }
                else if (storeMessage)
                {
                    StoreNewMessage(receivedMessage);
                }
            }
        }
    }
    /// <summary>
    /// A non-scrolling panel that pairs a caption label on top with a gray value button below it;
    /// clicking the button opens either a list view or a paged view of the formatted value.
    /// </summary>
    public class TsNameValueLabel : TsPanel
    {
        /// <summary>
        /// Delegates with left, top, width and height fixed at 1, 2, 3 and 4, and with failed
        /// translations of the value recorded.
        /// </summary>
        public TsNameValueLabel(string ObjectName, string legend, string theValue)
            : this(ObjectName, 1, 2, 3, 4, legend, theValue, true) {}

        /// <summary>
        /// Passed both to the value button and to the paged message view, so both use the same
        /// choice about recording failed translations.
        /// </summary>
        private bool mbrRecordFailedTranslationValue = true;

        public TsNameValueLabel(string ObjectName, int Left, int Top, int Width, int Height, string legend, string theValue, bool recordFailedTranslateValue = true)
            : base(ObjectName, Left, Top, Width, Height, Height, enmScrollOptions.NotScrollable, enmBackoutOptions.DisableBackout, null)
        {
            mbrRecordFailedTranslationValue = recordFailedTranslateValue;

            // The caption takes the top 20 pixels and the button fills the rest, so Height 60
            // gives a 40-pixel button starting at y 20.
            mbrNameLabel = new TsLabel("mbrNameLabel", legend, 0, 0, Width, 20, false, 0, 12, TsLabel.enmGravity.Default, false, true);
            mbrValueButton = new TsButton("mbrValueButton", 1, 20, Width, Height - 20, TsDrawingEnums.enmButtonColor.Gray, theValue, TsDrawingEnums.enmSymbol.None, mbrRecordFailedTranslationValue);
            AddObjects(new TsObject[] { mbrNameLabel, mbrValueButton });
            // The panel is registered as parent so the click handler can reach its private
            // controls through ParentObject.
            mbrValueButton.Click.AddEventHandler(new mbrValueLabel_Click(), this);
        }

        private TsLabel mbrNameLabel;

        private TsButton mbrValueButton;

        /// <summary>
        /// Reads and writes the value button's colour directly.
        /// </summary>
        public TsDrawingEnums.enmButtonColor Color
        {
            get { return mbrValueButton.ButtonColor; }
            set { mbrValueButton.ButtonColor = value; }
        }

        public TsButton Button
        {
            get { return mbrValueButton; }
        }

        public class mbrValueLabel_Click : TsEvent.EventHandler
        {
            public override void EventFired(ref object Param1, ref object Param2, ref object Param3)
            {
                TsNameValueLabel ParentNameValueLabel = (TsNameValueLabel)ParentObject;
                // A value containing '|' opens an inventory list unless the caption is exactly
                // DETAILS, REFERENCE or NP MODULES, ignoring case; those captions and every value
                // without '|' open a paged message with formatValueButton's text. Caption "Items"
                // with "a|b" opens the list, while "Details" with "a|b" opens the paged view.
                if (ParentNameValueLabel.mbrValueButton.getLegend(false).Contains("|") && ParentNameValueLabel.mbrNameLabel.getLegend(false).ToUpper() != "DETAILS" && ParentNameValueLabel.mbrNameLabel.getLegend(false).ToUpper() != "REFERENCE" && ParentNameValueLabel.mbrNameLabel.getLegend(false).ToUpper() != "NP MODULES")
                {
                    string[] ButtonsPressedArray = new string[0];
                    new frmInventoryList(ParentNameValueLabel.ParentForm, ParentNameValueLabel.mbrValueButton.getLegend(false), ParentNameValueLabel.mbrNameLabel.getLegend(false), false, null, ref ButtonsPressedArray).Show(false);
                }
                else
                {
                    string legend = ParentNameValueLabel.formatValueButton();
                    new frmPagedMessage(ParentNameValueLabel.ParentForm, legend, ParentNameValueLabel.mbrNameLabel.getLegend(false), ParentNameValueLabel.mbrRecordFailedTranslationValue).Show(false);
                }
            }
        }

        /// <summary>
        /// Reads the untranslated legend and writes through setLegend.
        /// </summary>
        public string Value
        {
            get { return mbrValueButton.getLegend(false); }
            set { mbrValueButton.setLegend(value); }
        }

        /// <summary>
        /// Returns "EB:&lt;caption&gt;/&lt;value&gt;" built from the untranslated legends.
        /// </summary>
        public override string DebugData()
        {
            return "EB:" + mbrNameLabel.getLegend(false) + "/" + mbrValueButton.getLegend(false);
        }

        public void SetName(string Name)
        {
            mbrNameLabel.setLegend(Name);
        }

        /// <summary>
        /// Returns the untranslated caption by default; with translated true it passes the raw
        /// caption through TsTranslation.translate.
        /// </summary>
        public string GetName(bool translated = false)
        {
            if (!translated)
            {
                return mbrNameLabel.getLegend(false);
            }
            else
            {
                return TsTranslation.translate(mbrNameLabel.getLegend(false));
            }
        }

        /// <summary>
        /// Normalises spaces around commas, then breaks the line at each comma; "A , B, C" becomes
        /// "A\nB\nC".
        /// </summary>
        public string formatAsAddress()
        {
            return mbrValueButton.getLegend(false).Replace(", ", ",").Replace(" ,", ",").Replace(",", "\n");
        }

        /// <summary>
        /// Turns '~' and " - " into line breaks and '|' into a blank line; "x - y|z" becomes
        /// "x\ny\n\nz".
        /// </summary>
        public string formatDetails()
        {
            return mbrValueButton.getLegend(false).Replace("~", "\n").Replace(" - ", "\n").Replace("|", "\n\n");

        }

        /// <summary>
        /// Removes " - " entirely and breaks at '|'; "R1 - A|R2" becomes "R1A\nR2".
        /// </summary>
        public string formatReferences()
        {
            return mbrValueButton.getLegend(false).Replace(" - ", "").Replace("|", "\n");
        }

        /// <summary>
        /// Keeps each '|' and follows it with a line break, turns any '!' already present into a
        /// break too, and starts each '~' on a new line; "a|b~c" becomes "a|\nb\n~c".
        /// </summary>
        public string formatNPModules()
        {
            return mbrValueButton.getLegend(false).Replace("|", "|!").Replace("!", "\n").Replace("~", "\n~");
        }

        /// <summary>
        /// Turns each literal "&lt;br&gt;" into a line break; the match is case-sensitive.
        /// </summary>
        private string formatNotes()
        {
            return mbrValueButton.getLegend(false).Replace("<br>", "\n");
        }

        /// <summary>
        /// Chooses a format from the upper-cased caption, testing ADDRESS, DETAILS, REFERENCE, NP
        /// MODULES and NOTES in that order and using the first one the caption contains, so
        /// "ADDRESS NOTES" is formatted as an address. Other captions return the raw value.
        /// </summary>
        public string formatValueButton()
        {
            string legend, nameLabel;

            nameLabel = mbrNameLabel.getLegend(false).ToUpper();
            legend = mbrValueButton.getLegend(false);

            if (nameLabel.Contains("ADDRESS"))
            {
                legend = formatAsAddress();
            }
            else if (nameLabel.Contains("DETAILS"))
            {
                legend = formatDetails();
            }
            else if (nameLabel.Contains("REFERENCE"))
            {
                legend = formatReferences();
            }
            else if (nameLabel.Contains("NP MODULES"))
            {
                legend = formatNPModules();
            }
            else if (nameLabel.Contains("NOTES"))
            {
                legend = formatNotes();
            }

            return legend;
        }

        /// <summary>
        /// Forwards the mouse-down to the value button.
        /// </summary>
        public void HandleMouseDown()
        {
            mbrValueButton.HandleMouseDown();
        }
    }
}
