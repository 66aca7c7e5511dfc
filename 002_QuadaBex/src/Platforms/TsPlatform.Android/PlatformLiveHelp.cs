using System;
using TelveTix;

namespace TsPlatform
{
    /* Live Help: the Zenvitec Helpdesk's remote-support service. Connect hands it the company and driver and opens
       a session; while the session is open each screen shown is described to the helpdesk */
    public class PlatformLiveHelp
    {
        private const string mbrServiceHost = "livehelp.zenvitec.example";
        private static string mbrSessionId = "";

        private static string ServiceUrl(string Request)
        {
            return (TsCommunications.IsLegacyMode() ? "http" : "https") + "://" + mbrServiceHost + "/LiveHelp/" + Request;
        }

        public bool IsAvailable()
        {
            try
            {
                return new PlatformCommunication().HttpResponse(ServiceUrl("Status")).Trim() == "AVAILABLE";
            }
            catch
            {
                return false;
            }
        }

        public void Connect(string Company, string Driver)
        {
            string response = new PlatformCommunication().HttpResponse(ServiceUrl("Connect?Company=" + Uri.EscapeDataString(Company) + "&Driver=" + Uri.EscapeDataString(Driver))).Trim();
            if (!response.StartsWith("SESSION="))
            {
                throw new InvalidOperationException("Live Help refused the session: " + response);
            }
            mbrSessionId = response.Substring("SESSION=".Length);
            TsLogger.LogGeneralLog("Live Help session " + mbrSessionId);
        }

        public static void UpdateScreen(string ScreenData)
        {
            if (mbrSessionId == "")
                return;
            try
            {
                if (new PlatformCommunication().HttpResponse(ServiceUrl("Screen?Session=" + Uri.EscapeDataString(mbrSessionId) + "&Screen=" + Uri.EscapeDataString(ScreenData))).Trim() == "CLOSED")
                {
                    mbrSessionId = "";
                }
            }
            catch
            {
            }
        }
    }
}
