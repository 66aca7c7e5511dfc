/*
 * Shows one stored text message read from the file named by the tapped button's tag, and lets the
 * user go back, delete it or reply. The constructor parses the file into a header and a body, and
 * decides whether the right-hand button reads Delete or Options. For a new message whose header
 * contains "@", it queues a read receipt once and marks the file so that no second receipt is
 * sent. It can also speak the body aloud. The nested handlers use the stored file, the two labels
 * and the chain of parent forms.
 */
using System;
using TsPlatform;

namespace TelveTix
{
    public class frmMessage : TsForm
    {
        private PlatformFile mbrMessageFile;
        /// <summary>
        /// Holds the header parsed from the file. The reply, delete and receipt logic all decide by
        /// searching this text for "SMS from" and "@".
        /// </summary>
        private TsLabel mbrTopLabel = new TsLabel("mbrTopLabel", "", 10, 10, 220, 60, true, 10, 12, TsLabel.enmGravity.Default, false, true);
        private TsLabel mbrMainMessage = new TsLabel("mbrMainMessage", "", 10, 80, 220, 130, true, 5, 12, TsLabel.enmGravity.Default, true, true);
        /// <summary>
        /// Public and hidden at first. It is shown only when the body label reports that some rows
        /// did not fit.
        /// </summary>
        public TsButton mbrViewAllButton = new TsButton("mbrViewAllButton", 10, 220, 220, 40, TsDrawingEnums.enmButtonColor.Gray, "View All", TsDrawingEnums.enmSymbol.None);
        private TsButton mbrBackButton = new TsButton("mbrBackButton", 10, 270, 105, 40, TsDrawingEnums.enmButtonColor.Gray, "Back", TsDrawingEnums.enmSymbol.Up);
        /// <summary>
        /// Starts as a red Delete button and becomes a blue Options button for replyable messages.
        /// </summary>
        private TsButton mbrReplyButton = new TsButton("mbrReplyButton", 125, 270, 105, 40, TsDrawingEnums.enmButtonColor.Red, "Delete", TsDrawingEnums.enmSymbol.None);

        public frmMessage(TsForm ParentForm, bool NewMessage, TsButton ParentButton)
            : base(ParentForm, "Message")
        {
            mbrMessageFile = new PlatformFile(ParentButton.Tag.ToString(), false);
            mbrMessageFile.OpenTextFileForRead();
            string content = mbrMessageFile.TextFileContents();
            mbrMessageFile.Close();

            string index = "";
            int result = 0;
            // Removes the marker that a read receipt appends, so it never appears in the shown
            // text.
            string messageText = content.TrimEnd();
            if (messageText.EndsWith(": Read receipt sent"))
            {
                messageText = messageText.Substring(0, messageText.Length - ": Read receipt sent".Length);
            }
            // Splits into at most three parts, so colons inside the body stay in it. For example,
            // "12:Subject:Body: more" gives index "12", header "Subject" and body "Body: more".
            string[] messageComponents = messageText.Split(new char[] { ':' }, 3, StringSplitOptions.None);
            if (int.TryParse(messageComponents[0], out result))
            {
                index = result + "";
                mbrTopLabel.setLegend(messageComponents[1].Trim());
                mbrMainMessage.setLegend(messageComponents[2].Trim());
            }
            else
            {
                // Without a leading number, the header is the text before the first colon and the
                // body is everything after it.
                mbrTopLabel.setLegend(messageComponents[0].Trim());
                mbrMainMessage.setLegend(messageText.Substring(messageText.IndexOf(':') + 1).Trim());
            }

            mbrViewAllButton.Visible = false;

            AddObject(mbrTopLabel);
            AddObject(mbrMainMessage);
            AddObject(mbrViewAllButton);
            AddObject(mbrBackButton);
            PlatformFile sessionFile = new PlatformFile("CtrTsSession.txt", false);
            // Replies are offered for SMS headers, or for "@" headers when the session file
            // exists.
            if ((sessionFile.Exists() && mbrTopLabel.getLegend(false).IndexOf("@") != -1) || (mbrTopLabel.getLegend(false).StartsWith("SMS from")))
            {
                mbrReplyButton.ButtonColor = TsDrawingEnums.enmButtonColor.Blue;
                mbrReplyButton.setLegend("Options");
            }
            AddObject(mbrReplyButton);

            // A receipt is queued only for files in a folder whose name contains "new messages",
            // with an "@" header, and not yet marked. Appending the marker stops a second receipt
            // the next time the file is opened.
            if (mbrMessageFile.GetDirectoryName().ToLower().IndexOf("new messages") != -1 && mbrTopLabel.getLegend(false).IndexOf("@") != -1 && !content.Contains("Read receipt sent"))
            {
                TsCommunications.QueueMessageReadReceipt(PlatformString.Replace(mbrTopLabel.getLegend(false), "Message from ", "").Trim(), mbrMainMessage.getLegend(false), PlatformDateTime.Now(), index);
                mbrMessageFile.OpenTextFileForAppend();
                mbrMessageFile.WriteLine(": Read receipt sent");
                mbrMessageFile.Close();
            }

            // Speaks the body only when the text-to-speech setting starts with "enable", in any
            // letter case.
            if (TsPersistentSettings.TextToSpeech.Value.ToLower().StartsWith("enable"))
            {
                PlatformTextToSpeech.getInstance().voice(mbrMainMessage.getLegend(false));
            }

            mbrBackButton.Click.AddEventHandler(new mbrBackButton_Click(), this);
            mbrReplyButton.Click.AddEventHandler(new mbrReplyButton_Click(), this);
            mbrViewAllButton.Click.AddEventHandler(new mbrViewAll_Click(), this);
            mbrMainMessage.RowsHidden.AddEventHandler(new mbrMainMessage_RowsHidden(), this);
        }

        private class mbrBackButton_Click : TsEvent.EventHandler
        {
            public override void EventFired(ref object Param1, ref object Param2, ref object Param3)
            {
                ((frmMessage)ParentObject).Close();
            }
        }

        private class mbrReplyButton_Click : TsEvent.EventHandler
        {
            public override void EventFired(ref object Param1, ref object Param2, ref object Param3)
            {
                frmMessage frm = ((frmMessage)ParentObject);
                // The button's current legend picks the action: "Options" first asks the user to
                // choose Reply or Delete, and a cancelled choice falls through to re-show the
                // form.
                string option = ((TsButton)Param1).getLegend(false);

                if (option == "Options")
                {
                    TsSelectionForm optionsForm = new TsSelectionForm(null, "Message Options");
                    optionsForm.AddButton("Reply", TsDrawingEnums.enmButtonColor.Blue);
                    optionsForm.AddButton("Delete", TsDrawingEnums.enmButtonColor.Red);

                    if (optionsForm.ShowDialog(false) == TsForm.enmDialogResults.OK)
                    {
                        option = optionsForm.GetSelectedButton().getLegend(false);
                    }
                }

                if (option == "Delete")
                {
                    if (TsMessageDialog.DisplayConfirm(null, "Are you sure you want to delete this message?", "Delete", TsDrawingEnums.enmButtonColor.Red, TsDrawingEnums.enmSymbol.None))
                    {
                        // Deletes the file, then closes this form and its parent quietly and
                        // closes the grandparent normally, which leaves the list screens above
                        // this message.
                        frm.mbrMessageFile.Delete();
                        frm.CloseQuietly();
                        frm.ParentForm.CloseQuietly();
                        frm.ParentForm.ParentForm.Close();
                    }
                    else { frm.Show(false); }
                }
                else if (option == "Reply")
                {
                    frm.Hide();

                    // An empty or cancelled reply returns to the message without sending anything.
                    string messageBody = TsKeyboardDialog.Display(null, "", "Reply", TsPersistentSetting.enmKeyBoardOption.AlphaNumeric, false, true, TsPersistentSetting.enmKeyBoardOption.None, false, true);
                    if (string.IsNullOrEmpty(messageBody))
                    {
                        frm.Show(false);
                        return;
                    }

                    frm.Hide();

                    if (frm.mbrTopLabel.getLegend(false).StartsWith("SMS from"))
                    {
                        // Removes the 9-character "SMS from " prefix, so "SMS from 0123" sends to
                        // "0123".
                        string number = frm.mbrTopLabel.getLegend(false).Substring(9, PlatformString.Length(frm.mbrTopLabel.getLegend(false)) - 9);
                        TsPleaseWaitForm.Show(null, "");
                        TsSmsMessaging.SendSMS(number, messageBody);
                        TsPleaseWaitForm.Close();
                    }
                    else if (frm.mbrTopLabel.getLegend(false).IndexOf("@") != -1)
                    {
                        // Removes "Message from " from the header to get the recipient, and queues
                        // the reply rather than sending it at once.
                        TsCommunications.QueueOutgoingMessage(PlatformString.Replace(frm.mbrTopLabel.getLegend(false).Trim(), "Message from ", ""), messageBody);
                        TsMessageDialog.DisplayOk(null, "Message Reply has been sent", "Message");
                    }

                    frm.ParentForm.Show(false);
                    frm.CloseQuietly();
                }
                else
                {
                    frm.Show(false);
                }
            }
        }

        private class mbrViewAll_Click : TsEvent.EventHandler
        {
            public override void EventFired(ref object Param1, ref object Param2, ref object Param3)
            {
                frmMessage form = ((frmMessage)ParentObject);
                // Opens the full body in a paged viewer, with this form as its parent.
                new frmPagedMessage(form, form.mbrMainMessage.getLegend(false), "Message", true).Show(false);
            }
        }

        private class mbrMainMessage_RowsHidden : TsEvent.EventHandler
        {
            public override void EventFired()
            {
                ((frmMessage)ParentObject).mbrViewAllButton.Visible = true;
            }
        }
    }
}
