using System;
using System.IO;
using Xunit;

namespace QuadaBex.Tests
{
    /// <summary>The background parts (the alerts, the screen saver, the auto turn-off), from the app's start on a device of its own
    /// process: the status report with what the host gives, the server's commands in a push, the alerts the warnings raise.</summary>
    [Collection("Background")]
    public sealed class BackgroundTests : IClassFixture<ServerFixture>, IDisposable
    {
        readonly ServerFixture server;
        readonly HostProcess device;
        public BackgroundTests(ServerFixture server) { this.server = server; device = new HostProcess(server); }

        public void Dispose() => device.Dispose();

        string Run(string command) => device.Run(command);
        void Tap(string view) => device.Tap(view);
        string Until(string text) => device.Until(text);
        string Zenvitec(string file) => Path.Combine(device.DataDir, "data", "files", "Zenvitec", file);

        [Fact]
        public void StatusReportCarriesPositionBatteryAndPowerSave_ItsAnswerBecomesANewMessageAlert()
        {
            device.LogOn("gwhitlock", "8080", "acmehaul");
            foreach (string command in new[] { "token tok-gw-1", "wait 5000", "gps 53.4 -2.99", "battery 42", "powersave on" }) Assert.Equal("", Run(command));
            Assert.Contains("&DeviceToken=tok-gw-1&", device.Received("LogonReport", "UK=1550&"));
            for (int i = 0; i < 150 && server.Request("UpdateStatusReport")?.Contains("UK=1550&") != true; i++) Run("wait 1000");
            string report = server.Request("UpdateStatusReport") ?? "(none)";
            foreach (string field in new[] { "UK=1550&", "&Latitude2=53400000&Longitude2=-2990000&", "&ChargePercentage=42&", "&PowerSavingMode=ON&", "&GpsStatus=GPS_RECEIVER_ON&" })
                Assert.Contains(field, report);
            Assert.Contains("mbrViewButton Button \"View\"", Until("form: frmAlert \"You have new messages\""));
            Tap("mbrViewButton");
            Until("form: frmMessages");
        }

        [Fact]
        public void ServerCommandsInAPush_FileSystemMessageAutoLogoff()
        {
            device.LogOn("jsmith", "1234", "acmehaul");
            Assert.Equal("", Run("push body=filesystem"));
            for (int i = 0; i < 50 && !File.Exists(Zenvitec("Logs/Diagnostics/fileSystemSnap.txt")); i++) Run("wait 100");
            Assert.Contains("/data/files/Zenvitec", File.ReadAllText(Zenvitec("Logs/Diagnostics/fileSystemSnap.txt")));
            Run("push body=Depot gate code is 4521");
            Assert.Contains("Depot gate code is 4521", File.ReadAllText(Directory.GetFiles(Zenvitec("New Messages"))[0]));
            Run("push body=autologoff");
            Until("form: frmTop");
            Assert.False(File.Exists(Zenvitec("CtrTsSession.txt")));
            Assert.Contains("AutoLogoff", device.Received("LogoffReport", "UK=101&"));
        }

        [Fact]
        public void ScreenSaverAfterTheIdleTime_GoneAtATap()
        {
            device.LogOn("jsmith", "1234", "acmehaul");
            foreach (string entry in new[] { "More", "Settings", "Screensaver", "Never", "After 60 Seconds" })
            {
                Until(entry);
                Tap(entry);
            }
            Until("- TextView \"Show Screensaver\"\n  - Button \"After 60 Seconds\"");
            Tap("mbrUpButton");
            Until("form: frmSetupMenu");
            Assert.DoesNotContain("frmScreenSaver", Run("wait 45000\nscreen"));
            string saver = Until("form: frmScreenSaver");
            Assert.Matches("mbrTopMessage TextView \"\\d\\d:\\d\\d\"", saver);
            Tap("mbrTopMessage");
            Until("form: frmSetupMenu");
        }

        [Fact]
        public void GpsOffBlocksUntilOn_ASnoozedAlertStaysAway()
        {
            device.LogOn("pdrake", "8282", "acmehaul");
            Run("gps off");
            Assert.DoesNotContain("mbrCloseButton", Until("form: frmAlert \"Zenvitec needs GPS to be enabled."));
            Run("gps on");
            Until("form: frmMainMenu");
            Run("push body=Trailer 7 is ready");
            Until("form: frmAlert \"You have new messages\"");
            Tap("mbrCloseButton");
            Until("form: frmMainMenu");
            Assert.Contains("form: frmMainMenu", Run("wait 15000\nscreen"));
        }

        [Fact]
        public void AutoTurnOffFromSettings()
        {
            device.LogOn("jsmith", "1234", "acmehaul");
            foreach (string entry in new[] { "More", "Settings", "Auto Turn Off" })
            {
                Until(entry);
                Tap(entry);
            }
            Assert.Contains("- TextView \"Auto Turn Off\"\n  - Button \"Never\"", Until("form: frmAutoTurnOffSetup"));
            Tap("Never");
            Until("After 1 Minute");
            Tap("After 1 Minute");
            Until("This change will be applied after a soft reset.");
            Tap("Back");
            Until("- TextView \"Auto Turn Off\"\n  - Button \"After 1 Minute\"");
            Assert.Contains("After 1 Minute", File.ReadAllText(Zenvitec("RalleniaAutoTurnOff.txt")));
        }
    }
}
