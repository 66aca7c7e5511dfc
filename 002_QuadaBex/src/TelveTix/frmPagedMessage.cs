/*
 * Panel form that holds a message for display. When the text contains document links marked with
 * @http or @www, the constructor rewrites them as short titles and adds an Open Links button that
 * opens a web page built from the encoded links. GetMessageContents returns the rewritten text and
 * GetLink returns the built address, which stays null when no link marker is found.
 */
using System;
using System.Net;
using TsPlatform;

namespace TelveTix
{
    public class frmPagedMessage : TsPanelForm
    {
        private string mbrMessageCont;
        private string link;
        public frmPagedMessage(TsForm ParentForm, string MessageContents, string Title, bool recordFailedTranslation = true) : base(ParentForm, Title, TsPanel.enmBackoutOptions.EnableBackout, recordFailedTranslation)
        {
            if (MessageContents.Contains("@http") || MessageContents.Contains("@www"))
            {
                // Everything from the first @ to the end of the text is treated as the link list,
                // so any text after the first link becomes part of it.
                int startIndex = MessageContents.IndexOf("@", StringComparison.InvariantCultureIgnoreCase);
                string links = MessageContents.Substring(startIndex);
                MessageContents = "\n" + MessageContents;
                
                // The raw link list, before any title rewriting, is URL-encoded into the query
                // string together with the upper-cased company setting.
                string encoded = WebUtility.UrlEncode(links);
                link = "www3.zenvitec.example/CtmSOP.aspx?DK=" + TsPersistentSettings.Company.Value.ToUpper() + "&DocLinks=" + encoded;

                // get text middle of link str and remove the ';'
                string[] filePaths = links.Split('@');
                // the result must also contain the titles of these documents
                string result = "";
                // Each @-separated entry is trimmed of whitespace, semicolons and commas, cut to
                // its last backslash-separated segment, and stripped from its first dot onward.
                // For example, an entry ending in \Guide.pdf; becomes @Guide; and the titles are
                // joined in their original order.
                foreach (string filePath in filePaths)
                {
                    if (!string.IsNullOrWhiteSpace(filePath))
                    {
                        string[] nameArray = filePath.Trim().Trim(';').Trim(',').Split('\\');
                        string test = nameArray[nameArray.Length - 1];
                        int dotIndex = test.IndexOf(".");
                        string fileExtension = dotIndex >= 0 ? test.Substring(dotIndex) : "";
                        result = result + "@" + (dotIndex >= 0 ? test.Replace(fileExtension, "") : test) + "; ";
                    }
                }
                // The link list in the displayed text is replaced by the title list, while the
                // encoded address keeps the full entries.
                MessageContents = MessageContents.Replace(links, result.Trim());                
                TsButton linkButton = new TsButton("mbrLinkButton", 0, 160, 105, 40, TsDrawingEnums.enmButtonColor.Blue, "Open Links", TsDrawingEnums.enmSymbol.None, true);
                AddObject(linkButton.Click.AddEventHandler(OpenLink));
            }
            mbrMessageCont = MessageContents;
        }

        private void OpenLink()
        {
            // The temporary lockdown unlock flag is set before the address is handed to the
            // platform browser.
            TsStateSettings.TemporarilyUnlockLockdown = true;
            PlatformApplication.openURLInWebBrowser(link);
        }

        /// <summary>
        /// Gets the contents of the message.
        /// </summary>
        /// <returns></returns>
        public string GetMessageContents()
        {
            return mbrMessageCont;
        }
        public string GetLink()
        {
            return link;
        }
    }
}
