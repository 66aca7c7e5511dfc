using System;
using System.IO;
using Xunit;

namespace QuadaBex.Tests
{
    /// <summary>Alerts that need time to pass or the driver to leave a job, and the auto logoff after the server's hours, from the app's
    /// start on a device of its own process: the app's clock follows the server's (restarted in another time zone) at its next sync.</summary>
    [Collection("TimedAlerts")]
    public sealed class TimedAlertsTests : IClassFixture<ServerFixture>, IDisposable
    {
        readonly ServerFixture server;
        readonly HostProcess device;
        public TimedAlertsTests(ServerFixture server) { this.server = server; device = new HostProcess(server); }

        public void Dispose() => device.Dispose();

        string Run(string command) => device.Run(command);
        void Tap(string view) => device.Tap(view);
        string Until(string text) => device.Until(text);

        [Fact]
        public void AutoLogoffOnceTheSessionIsOlderThanTheServersHours()
        {
            device.LogOn("ebarlow", "6601", "acmehaul");
            server.Restart("Etc/GMT-10");
            Tap("Jobs");
            Until("Refresh Jobs");
            Tap("Refresh Jobs");
            Until("Jobs have been refreshed");
            Tap("OK");
            bool ended = false;
            for (int i = 0; i < 5 && !ended; i++) ended = device.Ended();
            Assert.True(ended);
            Assert.False(File.Exists(Path.Combine(device.DataDir, "data", "files", "Zenvitec", "CtrTsSession.txt")));
            device.Boot(restart: true);
            Until("mbrLogonButton Button \"Logon\"");
            string report = device.Received("LogoffReport", "&Text14=AutoLogoff&");
            Assert.Contains("UK=1660&", report);
            Assert.Matches("&Span1=36\\d{10}&", report);
        }

        [Fact]
        public void LeavingAJobOnSite_ItsAlertViewOpensTheJob()
        {
            device.LogOn("gpryce", "6603", "acmehaul");
            Run("gps 53.4300 -2.9500");
            foreach (string entry in new[] { "Jobs", "Today's Jobs", "Quarry", "mbrOnSiteButton", "mbrButton2" })
            {
                Until(entry);
                Tap(entry);
            }
            Until("mbrCompleteButton");
            Tap("mbrUpButton");
            Until("form: frmJobList");
            Run("gps 53.4600 -2.9000 20");
            string screen = "";
            for (int i = 0; i < 2 && !screen.Contains("frmAlert"); i++) screen = Run("wait 30000\nscreen");
            Assert.Contains("mbrViewButton Button \"View\"", Until("form: frmAlert \"You have left Quarry please complete the job\""));
            Tap("mbrViewButton");
            Assert.Contains("mbrJobNumber_Button Button \"AH6600\"", Until("activity: Act_OnSite"));
            device.Received("UpdateLegReport", "LegKey=16600&StartOnSiteTimestamp=6");
        }

        /// <summary>fholt (tacho, GPS): a fix 11 km from where the rest started brings the rest alert.</summary>
        [Fact]
        public void MovingDuringARest_ItsAlertShows()
        {
            device.Boot();
            Tap("Logon");
            Until(HostProcess.LogonScreen);
            device.PasswordLogon("fholt", "6602", "acmehaul");
            device.Type("OdometerButton_Button", "50100");
            Until("OkButton Button \"OK\"");
            Tap("OkButton");
            Until("mbrMoreButtonFullWidth Button \"More\"");
            Run("wait 2000\ngps 53.40 -2.99"); // the GPS listens from a second after the logon
            Tap("More");
            Until("Start Rest");
            Tap("Start Rest");
            Until("Please ensure that Rest is selected on the Tacho Mode Switch");
            Tap("mbrButton2");
            Until("form: frmRestPOA \"Rest\"");
            Run("gps 53.50 -2.99"); // 11 km on
            Until("The vehicle is moving during a rest");
        }
    }
}
