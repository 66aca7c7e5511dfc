using System;
using System.IO;
using Xunit;

namespace QuadaBex.Tests
{
    /// <summary>Log on from the welcome screen against the server stand-in, as a user does it, each test on a device of its
    /// own process (HostProcess).</summary>
    [Collection("Device")]
    public sealed class LogonTests : IClassFixture<ServerFixture>, IDisposable
    {
        readonly ServerFixture server;
        readonly HostProcess device;
        const string LogonScreen = HostProcess.LogonScreen;
        public LogonTests(ServerFixture server) { this.server = server; device = new HostProcess(server); }

        public void Dispose() => device.Dispose();

        /// <summary>A fresh device, on the logon screen; or the device restarted on its last data folder.</summary>
        void Boot(bool restart = false)
        {
            device.Boot(restart);
            if (restart) return;
            Tap("Logon");
            Until(LogonScreen);
        }

        string Run(string command) => device.Run(command);
        void Tap(string view) => device.Tap(view);
        string Until(string text) => device.Until(text);
        string Received(string page, string text) => device.Received(page, text);
        void PasswordLogon(string user, string password, string company) => device.PasswordLogon(user, password, company);
        void Type(string entry, string text) => device.Type(entry, text);
        void Pick(string entry, string option) => device.Pick(entry, option);

        /// <summary>Taps the logon form's entry and types the text on the keyboard screen.</summary>
        void Enter(string entry, string text)
        {
            Type(entry + "_Button", text);
            Until(LogonScreen);
        }

        [Fact]
        public void PasswordLogonToMainMenuAndLogonReport()
        {
            Boot();
            PasswordLogon("jsmith", "1234", "acmehaul");
            Assert.Contains("  mbrMenuOption0 Button \"Jobs\"\n  mbrMenuOption1 Button \"Contacts\"\n  mbrMenuOption2 Button \"Messages\"\n  mbrMenuOption3 Button \"Logoff\"",
                Until("form: frmMainMenu \"Zenvitec\""));
            Assert.Contains("DK=ACMEHAUL&V=1.0A&UK=-1&a=1.0A&b=jsmith&c=1234", server.Request("LogonAndGet"));
            Assert.Contains("PATH /CtmLogonReportV2.aspx\nQUERY DK=ACMEHAUL&V=1.0A&UK=101&LogonTimestamp=", Received("LogonReport", "DK=ACMEHAUL&"));
        }

        /// <summary>A Lockdown update offered at logon (Lockdown home, older than the server's) is downloaded and its installer
        /// opened; left uninstalled, the logon goes on to the main menu.</summary>
        [Fact]
        public void LockdownUpdateLeftUninstalledLogonGoesOn()
        {
            device.Boot();
            Assert.Equal("", Run("install com.NorreLio Lockdown\nhome com.NorreLio"));
            Tap("Logon");
            Until(LogonScreen);
            PasswordLogon("lupdike", "4848", "ACMEHAUL");
            Until("intent: Intent { act=android.intent.action.INSTALL_PACKAGE dat=content://com.QuadaBex.fileprovider/root/");
            Until("mbrMoreButtonFullWidth Button \"More\"");
            Assert.Equal(File.ReadAllBytes(Path.Combine(AppContext.BaseDirectory, "data", "downloads", "Lockdown.apk")),
                File.ReadAllBytes(Path.Combine(device.DataDir, "data", "files", "Update.apk")));
        }

        [Fact]
        public void PinLogon()
        {
            Boot();
            Enter("mbrCompanyButton", "ACMEHAUL");
            Tap("PIN Logon");
            Assert.Contains("tv_ScreenTitle TextView \"Enter Pin\"", Until("activity: Act_KeyboardForm"));
            Run("type MbrValueLabel 4711");
            Tap("OK");
            Until("form: frmMainMenu");
            Assert.Contains("DK=ACMEHAUL&", Received("LogonAndGet", "&k=4711&"));
        }

        [Fact]
        public void QrLogon()
        {
            device.CameraSeesQr("TC|jsmith|1234|ACMEHAUL");
            Boot();
            Tap("QR Logon");
            Until("form: frmMainMenu");
            Assert.Contains("DK=ACMEHAUL&V=1.0A&UK=-1&a=1.0A&b=jsmith&c=1234", server.Request("LogonAndGet"));
        }

        [Fact]
        public void EmptyCompanyAndWrongPasswordAreRefused()
        {
            device.CameraSeesQr("TC|jsmith|1234|");
            Boot();
            string lastLogon = server.Request("LogonAndGet");
            Tap("QR Logon");
            Until("mbrLabel TextView \"Please enter Company Name\"");
            Assert.Equal(lastLogon, server.Request("LogonAndGet"));
            Tap("Back");
            Until(LogonScreen);
            PasswordLogon("jsmith", "9999", "ACMEHAUL");
            Until("mbrLabel TextView \"Zenvitec cannot log you on - the passwo"); // the password supplied was incorrect
            Assert.Contains("&b=jsmith&c=9999&", server.Request("LogonAndGet"));
            Tap("OK");
            Until(LogonScreen);
        }

        [Fact]
        public void GdprAndRegulationAccepted()
        {
            Boot();
            PasswordLogon("lpatel", "1111", "NORTHFREIGHT");
            Until("North Freight stores your name, location and job records");
            Tap("Accept");
            Assert.Contains("mbrTopLabel TextView \"Working Time Declaration\"", Until("activity: Act_RegulationDialog"));
            Tap("Accept");
            Assert.Contains("mbrMenuOption1 Button \"Messages\"", Until("form: frmMainMenu"));
            Assert.Contains("&gdprTimestamp=6", Received("LogonReport", "DK=NORTHFREIGHT&"));
            Assert.Contains("Results=Accepted", Received("ReportVehicleCheck", "DK=NORTHFREIGHT&"));
        }

        [Fact]
        public void RegulationBackRefusesLogon()
        {
            Boot();
            PasswordLogon("lpatel", "1111", "NORTHFREIGHT");
            Until("North Freight stores your name");
            Tap("Accept");
            Until("activity: Act_RegulationDialog");
            Tap("Back");
            Until("mbrLabel TextView \"You must agree with the regulation before y"); // the label shows what fits
            Tap("OK");
            Until(LogonScreen);
        }

        /// <summary>The fuel gauge screen: picks the value and taps OK.</summary>
        void Gauge(string value)
        {
            Pick("Enter Fuel Gauge", value);
            Until("  - Button \"OK\"");
            Tap("OK");
        }

        /// <summary>The fuel gauge and vehicle details at logon, the odometers and fuel gauge at logoff (bjones): a logoff gauge equal to the logon one is
        /// refused, a logoff odometer below the logon one questioned; the reports carry what was entered.</summary>
        [Fact]
        public void FuelGaugeAndOdometerAtLogonAndLogoff()
        {
            const string LogoffButton = "  - Button \"Logoff\"";
            Boot();
            PasswordLogon("bjones", "5678", "ACMEHAUL");
            Gauge("6/8");
            Type("OdometerButton_Button", "120500");
            Until("OkButton Button \"OK\"");
            Tap("OkButton");
            Until("form: frmMainMenu");
            Tap("Logoff");
            Assert.Contains("  - TextView \"Logon Odometer\"\n  - Button \"120500\"", Until(LogoffButton));
            Pick("Enter Night Out", "No");
            Type("Enter Logoff Odometer", "120400");
            Until("  - Button \"120400\"");
            Tap("Logoff");
            Gauge("6/8");
            Until("The fuel gauge you entered at logoff must be different from the fuel entered at logon.");
            Tap("OK");
            Until(LogoffButton);
            Tap("Logoff");
            Gauge("3/8");
            Until("The Logon Odometer value of 120500 is inconsistent with the Logoff Odometer value of 120400. Would you like to continue?");
            Tap("No");
            Until(LogoffButton);
            Type("120400", "120730");
            Until("  - Button \"120730\"");
            Tap("Logoff");
            Gauge("3/8");
            Until("form: frmOutgoingQueue");
            Assert.Contains("&LogonFuelGauge=6&", Received("LogonReport", "&LogonOdometer=120500&"));
            Assert.Contains("&Text11=3&", Received("LogoffReport", "&Value1=120730&Value2=120500&"));
            Assert.Contains("&Text16=6&", server.Request("LogoffReport"));
        }

        [Fact]
        public void ResumeAfterRestart()
        {
            Boot();
            PasswordLogon("jsmith", "1234", "ACMEHAUL");
            Until("form: frmMainMenu");
            Boot(restart: true);
            Assert.Contains("&b=jsmith&c=1234&", Received("LogonAndGet", "&l=Yes&"));
            Until("form: frmMainMenu");
        }
    }
}
