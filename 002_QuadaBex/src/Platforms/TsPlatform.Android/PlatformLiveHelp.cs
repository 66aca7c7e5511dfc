using System;

namespace TsPlatform
{
    /* Live Help (the helpdesk taking over the device) has no client on Android:
       the menus leave it out and a connect request fails with the usual message */
    public class PlatformLiveHelp
    {
        public bool IsAvailable()
        {
            return false;
        }

        public void Connect(string Company, string Driver)
        {
            throw new NotSupportedException("Live Help is not available on Android");
        }

        public static void UpdateScreen(string ScreenData)
        {
        }
    }
}
