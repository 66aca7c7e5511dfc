/*
 * Pulls popup messages out of a job's notes and shows them at the matching moment. Each message
 * sits between an opening tag such as <SOS_POPUP> and its closing form </SOS_POPUP>. The
 * constructor works out from the leg whether the job is at its start and extracts up to four
 * messages. ShowPopup picks one message by start versus finish and on-site versus complete, and
 * ExtractAllMessagePopups strips the tagged messages back out of a notes string. All tag searches
 * ignore case.
 */
using System;

namespace TelveTix
{
    public class TsJobPopup
    {
        /// <summary>
        /// True only for a start-of-leg job; chooses which pair of messages ShowPopup uses.
        /// </summary>
        private bool jobStart = false;
        private string startOnSiteTag = "<SOS_POPUP>";
        private string startCompleteTag = "<SC_POPUP>";
        private string finishOnSiteTag = "<FOS_POPUP>";
        private string finishCompleteTag = "<FC_POPUP>";
        private string startOnSiteMessage = "";
        private string startCompleteMessage = "";
        private string finishOnSiteMessage = "";
        private string finishCompleteMessage = "";

        public TsJobPopup(TsJobData.JobDataStructure theJobStruct)
        {
            if (theJobStruct.LegStartFinish == TsJobData.enmStartFinish.StartOfLeg)
            {
                jobStart = true;
            }

            string notes = theJobStruct.Notes;
            // A quick check for any popup tag before searching for each specific one.
            if (!string.IsNullOrWhiteSpace(notes) && notes.IndexOf("_POPUP>", StringComparison.OrdinalIgnoreCase) != -1)
            {
                
                if (notes.IndexOf(startOnSiteTag, StringComparison.OrdinalIgnoreCase) != -1)
                {
                    ExtractMessage(startOnSiteTag, notes);
                }

                if (notes.IndexOf(startCompleteTag, StringComparison.OrdinalIgnoreCase) != -1)
                {
                    ExtractMessage(startCompleteTag, notes);
                }
                

                if (notes.IndexOf(finishOnSiteTag, StringComparison.OrdinalIgnoreCase) != -1)
                {
                    ExtractMessage(finishOnSiteTag, notes);
                }

                if (notes.IndexOf(finishCompleteTag, StringComparison.OrdinalIgnoreCase) != -1)
                {
                    ExtractMessage(finishCompleteTag, notes);
                }
            }
        }

        private void ExtractMessage(string popupTag, string notes)
        {
            // Uses the first opening tag and the last closing tag, so with several pairs
            // everything between them, with tags removed, becomes one message.
            int startIndex = notes.IndexOf(popupTag, StringComparison.OrdinalIgnoreCase);
            string closingTag = popupTag.Replace("<", "</");
            int closingIndex = notes.LastIndexOf(closingTag, StringComparison.OrdinalIgnoreCase);
            // A missing closing tag gives -1 and returns, leaving that message empty.
            if (closingIndex < startIndex)
            {
                return;
            }
            // The closing tag is one character longer than the opening tag, so this length reaches
            // the end of the last closing tag. Example: "<SC_POPUP>Hi</SC_POPUP>" has start 0 and
            // closing index 12, giving 12 + 10 + 1 - 0 = 23, the whole string, which becomes "Hi".
            int lengthFromStartIndex = closingIndex + popupTag.Length + 1 - startIndex;
            string message = notes.Substring(startIndex, lengthFromStartIndex).Replace(popupTag, "", StringComparison.OrdinalIgnoreCase).Replace(closingTag, "", StringComparison.OrdinalIgnoreCase);

            // Tags are compared by value against the fields; a tag matching none of the first
            // three goes to the finish-complete message.
            if (popupTag == startOnSiteTag)
            {
                startOnSiteMessage = message;
            }
            else if (popupTag == startCompleteTag)
            {
                startCompleteMessage = message;
            }
            else if (popupTag == finishOnSiteTag)
            {
                finishOnSiteMessage = message;
            }
            else
            {
                finishCompleteMessage = message;
            }
        }

        public string ExtractAllMessagePopups(string notes)
        {
            // Blank messages are skipped, and removal matches only the exact tag, message and
            // closing tag sequence, ignoring case.
            if (!string.IsNullOrWhiteSpace(startOnSiteMessage))
            {
                notes = notes.Replace(startOnSiteTag + startOnSiteMessage + startOnSiteTag.Replace("<", "</"),
                    "",
                    StringComparison.OrdinalIgnoreCase);
            }
            if (!string.IsNullOrWhiteSpace(startCompleteMessage))
            {
                notes = notes.Replace(startCompleteTag + startCompleteMessage + startCompleteTag.Replace("<", "</"),
                    "",
                    StringComparison.OrdinalIgnoreCase);
            }
            if (!string.IsNullOrWhiteSpace(finishOnSiteMessage))
            {
                notes = notes.Replace(finishOnSiteTag + finishOnSiteMessage + finishOnSiteTag.Replace("<", "</"),
                    "",
                    StringComparison.OrdinalIgnoreCase);
            }
            if (!string.IsNullOrWhiteSpace(finishCompleteMessage))
            {
                notes = notes.Replace(finishCompleteTag + finishCompleteMessage + finishCompleteTag.Replace("<", "</"),
                    "",
                    StringComparison.OrdinalIgnoreCase);
            }
            return notes;
        }

        public void ShowPopup(enumOnSiteOrFinish onSiteOrFinish)
        {
            // OnSite selects the on-site message, and any other value selects the complete
            // message.
            if (jobStart)
            {
                if (onSiteOrFinish == enumOnSiteOrFinish.OnSite)
                {
                    if (!string.IsNullOrWhiteSpace(startOnSiteMessage))
                    {
                        // The dialog is shown with no parent form.
                        TsMessageDialog.DisplayOk(null, startOnSiteMessage, "Message", false);
                    }
                }
                else
                {
                    if (!string.IsNullOrWhiteSpace(startCompleteMessage))
                    {
                        TsMessageDialog.DisplayOk(null, startCompleteMessage, "Message", false);
                    }
                }
            }
            else
            {
                if (onSiteOrFinish == enumOnSiteOrFinish.OnSite)
                {
                    if (!string.IsNullOrWhiteSpace(finishOnSiteMessage))
                    {
                        TsMessageDialog.DisplayOk(null, finishOnSiteMessage, "Message", false);
                    }
                }
                else
                {
                    if (!string.IsNullOrWhiteSpace(finishCompleteMessage))
                    {
                        TsMessageDialog.DisplayOk(null, finishCompleteMessage, "Message", false);
                    }
                }
            }
        }

        public enum enumOnSiteOrFinish
        {
            OnSite = 0,
            Finish = 1
        }
    }
}
