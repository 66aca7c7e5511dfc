using System;
using System.Linq;
using TelveTix;
using Xunit;

namespace QuadaBex.Tests
{
    /// <summary>The error screen, the outgoing queue, the More menu and log off, as screen shows them. Each test
    /// starts from the welcome screen whatever an earlier test left; those that log on start a server of their own.</summary>
    [Collection("Device")]
    public class MenuAndLogoffTests
    {
        /// <summary>Booted once, on the data folder the app started with: a fresh folder would lack the folders the app made then.</summary>
        static readonly AndroidHost.Device Device = new AndroidHost.Device();

        /// <summary>Runs the command; a tap comes 250 ms after the last command, as the app ignores taps 200 ms apart.</summary>
        static string Run(string command) => Device.Run(command.StartsWith("tap ") ? "wait 250" : "") + Device.Run(command);

        /// <summary>Lets the device run until screen shows one of the texts (at most 60 s) and returns that screen.</summary>
        static string UntilAny(params string[] texts)
        {
            string screen = "";
            for (int i = 0; i < 600 && !texts.Any((screen = Run("screen")).Contains); i++) Run("wait 100");
            return screen;
        }

        static string Until(string text)
        {
            string screen = UntilAny(text);
            Assert.Contains(text, screen);
            return screen;
        }

        /// <summary>Back to the welcome screen (once the app, on its first start, has made it).</summary>
        frmTop Top()
        {
            if (TsForm.TopLevelForm == null) Until("form: frmTop");
            TsForm.TopLevelForm.Show();
            Until("activity: Act_Top");
            return (frmTop)TsForm.TopLevelForm;
        }

        /// <summary>jsmith logs on from the welcome screen (or resumes the session an earlier test left) to the main menu.</summary>
        void MainMenu(ServerFixture server)
        {
            server.PointApp();
            Top();
            Run("tap mbrLogonButton");
            if (UntilAny("form: frmLogon", "form: frmMainMenu \"Zenvitec\"").Contains("form: frmLogon"))
            {
                foreach (var (entry, name, text) in new[] { ("mbrUsernameEntryButton", "Username", "jsmith"), ("mbrPasswordEntryButton", "Password", "1234"), ("mbrCompanyButton", "Company", "ACMEHAUL") })
                    if (!Run("screen").Contains(entry + "_Button Button \"" + text + "\"")) // not kept from an earlier logon
                    {
                        Run("tap " + entry + "_Button");
                        if (UntilAny("activity: Act_KeyboardForm", "form: SelectForm").Contains("form: SelectForm")) Run("tap New " + name); // the names of other tests' logons listed
                        Until("activity: Act_KeyboardForm");
                        Run("type MbrValueLabel " + text);
                        Run("tap mbrOkButton");
                        Until("form: frmLogon");
                    }
                Until("mbrLogonButton Button \"Logon\"");
                Run("tap mbrLogonButton");
            }
            Until("mbrMoreButtonFullWidth Button \"More\"");
        }

        /// <summary>Main menu Logoff, Night Out answered, Logoff tapped.</summary>
        void Logoff(string nightOut)
        {
            Run("tap Logoff");
            Until("form: frmLogoff");
            Run("tap Enter Night Out");
            Until("form: SelectForm \"Night Out\"");
            Run("tap " + nightOut);
            Until("Button \"" + nightOut + "\"\n  - Button \"Logoff\"");
            Run("tap Logoff");
        }

        /// <summary>A form whose button's handler throws, as a slip in a form's code would.</summary>
        class BrokenForm : TsPanelForm
        {
            public BrokenForm(TsForm parent) : base(parent, "Broken")
            {
                var button = new TsButton("mbrBreak", "Break", false, TsDrawingEnums.enmButtonColor.Blue);
                button.Click.AddEventHandler(() => throw new InvalidOperationException("Broken form"));
                Panel.AddObject(button);
            }
        }

        /// <summary>A form's button handler throws; the service's one-second tick shows the error, Details the exception. OK would
        /// soft-reset (end the process), so the test stops at Details: that dialog keeps waiting and the tick that showed it stays parked.</summary>
        [Fact]
        public void FormThrowsShowsErrorScreen()
        {
            new BrokenForm(Top()).Show();
            Until("  - Button \"Break\"");
            Run("tap Break");
            string error = Until("Zenvitec has encountered an unexpected error");
            Assert.Contains("form: MessageForm \"Message\"", error);
            Assert.Contains("  mbrButton1 Button \"Details\"\n  mbrButton2 Button \"OK\"", error);
            Run("tap Details");
            Assert.Contains("mbrMessageLabel TextView \"Broken form System InvalidOperationException:", Until("form: frmPagedMessage \"Error Details\""));
            Top();
        }

        /// <summary>With the server down the LogoffReport stays queued and the queue screen lists it; with
        /// the server back, Settings, Connection, Outgoing Data sends it.</summary>
        [Fact]
        public void OutgoingQueueListedThenSent()
        {
            using (var server = new ServerFixture()) MainMenu(server); // then the server stops: the app reaches nobody
            Logoff("No");
            string queue = Until("form: frmOutgoingQueue \"Outgoing Data\"");
            Assert.Contains("mbrMessage TextView \"Please leave the device switched on whilst outgoing data is being sent.\"", queue);
            Assert.Matches("  mbrTotalItemsLabel TextView \"Queue size: [12]\"\n  mbrSentItemsLabel TextView \"Sent: 0\"\n  mbrExitButton Button \"Logon\"\n", queue);
            using var back = new ServerFixture(); // the server is back
            back.PointApp();
            Run("tap mbrExitButton");
            Until("mbrOptionsButton Button \"Options\"");
            Run("tap Options");
            Until("Button \"Settings\"");
            Run("tap Settings");
            Until("form: frmSetupMenu");
            Run("tap Connection");
            Until("form: frmNetworkSetup");
            Run("tap Outgoing Data");
            Assert.Contains("mbrExitButton Button \"Back\"", Until("mbrMessage TextView \"Queue empty\""));
            Assert.Contains("&UK=101&", back.Request("LogoffReport"));
        }

        /// <summary>The More menu lists what the server's settings allow, each button opening its screen.</summary>
        [Fact]
        public void MoreMenuButtonsOpenTheirScreens()
        {
            using var server = new ServerFixture();
            MainMenu(server);
            Run("tap More");
            Assert.Contains("  - Button \"Vehicle Checks\"\n  - Button \"Pictures\"\n  - Button \"Settings\"\n  - Button \"Live Help\"", Until("form: frmMainMenuMore"));
            foreach (var (button, form) in new[] { ("Vehicle Checks", "frmCheckOptions"), ("Pictures", "frmPictureOptions"), ("Settings", "frmSetupMenu") })
            {
                Run("tap " + button);
                Until("form: " + form);
                Run("tap Back");
                Until("form: frmMainMenuMore");
            }
            Run("tap Live Help");
            Until("You must be in contact with the Zenvitec Helpdesk before proceeding.");
            Run("tap Yes");
            Until("form: frmMainMenuMore"); // the helpdesk's Live Help session opened
            Run("tap Back");
            Until("form: frmMainMenu \"Zenvitec\"");
        }

        /// <summary>Night Out Yes needs a message; Logoff sends the LogoffReport and returns to the welcome screen.</summary>
        [Fact]
        public void LogoffWithNightOut()
        {
            using var server = new ServerFixture();
            MainMenu(server);
            Logoff("Yes");
            Until("Please enter the location of the night out in the Message box\"");
            Run("tap OK");
            Until("Button \"Enter Message\"");
            Run("tap Enter Message");
            Until("activity: Act_KeyboardForm");
            Run("type MbrValueLabel Northport services");
            Run("tap mbrOkButton");
            Until("Button \"Northport services\"");
            Run("tap Logoff");
            Until("activity: Act_Top");
            Assert.Contains("&UK=101&", server.Request("LogoffReport"));
            Assert.Contains("&Flag=True&Text7=Northport%20services/&", server.Request("LogoffReport"));
        }
    }
}
