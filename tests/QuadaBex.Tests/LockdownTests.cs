using System;
using Xunit;

namespace QuadaBex.Tests
{
    /// <summary>Lockdown enforcement while a non-privileged user (ACMEHAUL qhollis) is logged on with Lockdown as the home screen, on a
    /// device of its own process (HostProcess).</summary>
    [Collection("Lockdown")]
    public sealed class LockdownTests : IClassFixture<ServerFixture>, IDisposable
    {
        readonly HostProcess device;
        public LockdownTests(ServerFixture server) { device = new HostProcess(server); }

        public void Dispose() => device.Dispose();

        string Run(string command) => device.Run(command);
        void Tap(string view) => device.Tap(view);
        string Until(string text) => device.Until(text);

        /// <summary>Contacts, Clear Call History (an SM-G390), confirmed: the call history app comes to the front.</summary>
        void ClearCallHistory()
        {
            Tap("Clear Call History");
            Until("Once you have cleared the call history please Exit the application to return back to Zenvitec");
            Tap("OK");
            Until("intent: Intent { act=android.intent.action.VIEW dat=content://call_log/calls }");
        }

        /// <summary>A fresh device with Lockdown installed and home (and the host commands given), qhollis logged on: the main menu.</summary>
        void LogOnWithLockdownHome(string commands)
        {
            device.Boot();
            Assert.Equal("", Run("install com.NorreLio Lockdown\nhome com.NorreLio" + commands));
            Tap("Logon");
            Until(HostProcess.LogonScreen);
            device.PasswordLogon("qhollis", "6464", "ACMEHAUL");
            Until("mbrMoreButtonFullWidth Button \"More\"");
        }

        /// <summary>The call history, opened without Lockdown released, goes to the front and the app brings itself back (OnPause,
        /// MoveTaskToFront); the dialler, opened with Lockdown released for it (TemporarilyUnlockLockdown), stays in front until the user
        /// comes back; the app's next resume ends the release: the call history is brought back again.</summary>
        [Fact]
        public void AnotherAppIsBroughtBackUnlessLockdownWasReleasedForIt()
        {
            LogOnWithLockdownHome("\nmodel SM-G390F");
            Tap("Contacts");
            Until("  - Button \"Clear Call History\"");
            ClearCallHistory();
            Assert.DoesNotContain("in front:", Run("wait 2000\nscreen"));
            Tap("Dial Number");
            Until("tv_ScreenTitle TextView \"Enter Phone Number\"");
            Assert.Equal("", Run("type MbrValueLabel 01632 960099"));
            Tap("mbrOkButton");
            Until("in front: Intent { act=android.intent.action.DIAL dat=tel:01632960099 }");
            Assert.Contains("in front: Intent { act=android.intent.action.DIAL", Run("wait 2000\nscreen"));
            Run("back");
            Assert.Contains("form: frmContactOptions", Until("  - Button \"Clear Call History\""));
            Assert.DoesNotContain("in front:", Run("screen"));
            ClearCallHistory();
            Assert.DoesNotContain("in front:", Run("wait 2000\nscreen"));
        }

        /// <summary>LockdownOverlayService on an ELNORIX device that has been locked (a logon with Lockdown home): another home screen
        /// chosen shows "Please activate Lockdown" over the app and relaunches Lockdown, which the app's OnPause sends back behind it;
        /// Lockdown home again removes the banner.</summary>
        [Fact]
        public void ActivateLockdownBannerOnElnorixOnceLocked()
        {
            LogOnWithLockdownHome("");
            Tap("Logoff");
            device.Pick("Enter Night Out", "No");
            Until("  - Button \"No\"");
            Tap("Logoff");
            Until("form: frmTurnOff");
            Tap("mbrLogonButton");
            Until("mbrLogonButton Button \"Logon\"");
            Tap("Logon");
            Until(HostProcess.LogonScreen);
            device.Type("mbrCompanyButton_Button", "ELNORIX");
            Until("mbrCompanyButton_Button Button \"ELNORIX\"");
            Assert.DoesNotContain("Please activate Lockdown", Run("screen"));
            Assert.Equal("", Run("home com.android.launcher"));
            Until("overlay: TextView \"Please activate Lockdown\"");
            Until("intent: Intent { act=android.intent.action.MAIN pkg=com.NorreLio }");
            string screen = "";
            for (int i = 0; i < 20 && (screen = Run("wait 250\nscreen")).Contains("in front:"); i++) { } // Lockdown relaunched again meanwhile
            Assert.DoesNotContain("in front:", screen);
            Assert.Equal("", Run("home com.NorreLio"));
            Assert.DoesNotContain("Please activate Lockdown", Run("wait 2000\nscreen"));
        }
    }
}
