using System;
using System.IO;
using System.Linq;
using Xunit;

namespace QuadaBex.Tests
{
    /// <summary>The diagnostic e-mail's daily limit, from the app's start on a device of its own process: a non-privileged user whose
    /// Lockdown is no longer the home screen has that reported once a start, uploaded to MobileExceptions and e-mailed, until the
    /// server's DailyExceptionLimit (each e-mail counts when queued and when sent) is reached.</summary>
    [Collection("Diagnostics")]
    public sealed class DiagnosticsTests : IClassFixture<ServerFixture>, IDisposable
    {
        readonly ServerFixture server;
        readonly HostProcess device;
        public DiagnosticsTests(ServerFixture server) { this.server = server; device = new HostProcess(server); }

        public void Dispose() => device.Dispose();

        int Emails() => server.Pages().Count(p => p == "SendDiagnosticEmail");

        void UntilEmails(int count)
        {
            for (int i = 0; i < 100 && Emails() < count; i++) device.Run("wait 1000");
            Assert.Equal(count, Emails());
        }

        [Fact]
        public void DiagnosticEmailsReachTheServerUntilTheDailyLimit()
        {
            device.Boot();
            foreach (string command in new[] { "install com.NorreLio Lockdown", "home com.NorreLio" }) Assert.Equal("", device.Run(command));
            device.Tap("Logon");
            device.Until(HostProcess.LogonScreen);
            device.PasswordLogon("vkessler", "6060", "acmehaul");
            device.Until("mbrMoreButtonFullWidth Button \"More\"");
            device.Tap("Messages");
            device.Run("wait 12000");
            Assert.Equal("", device.Run("home com.android.launcher3"));
            device.Until("form: frmAlert \"Please install and activate lockdown\"");

            device.Boot(restart: true);
            UntilEmails(1);
            Assert.Contains("Subject=Mobile%20Exception%20from%20ACMEHAUL/vkessler&Filename=ACMEHAUL1680_", server.Request("SendDiagnosticEmail"));
            string[] uploaded = Directory.GetFiles(Path.Combine(server.Received, "uploads", "MobileExceptions"));
            Assert.Contains("Exception = Lockdown is installed but has not been set as the default home screen", File.ReadAllText(Assert.Single(uploaded)));

            device.Boot(restart: true);
            UntilEmails(2);
            string limitLog = Path.Combine(device.DataDir, "data", "files", "Zenvitec", "RalleniaDailyExceptionLimitLog.txt");
            for (int i = 0; i < 20 && File.ReadAllText(limitLog).Split('~').Length < 4; i++) device.Run("wait 500");
            Assert.Equal(4, File.ReadAllText(limitLog).Split('~').Length);

            device.Boot(restart: true);
            device.Until("form: frmMainMenu");
            device.Run("wait 15000");
            Assert.Empty(Directory.GetFiles(Path.Combine(device.DataDir, "data", "files", "Zenvitec", "Diagnostic Emails")));
            Assert.Equal(4, File.ReadAllText(limitLog).Split('~').Length);
            Assert.Equal(2, Emails());
        }
    }
}
