using System;
using System.Diagnostics;
using System.IO;
using System.Text;
using Bitmap = Android.Graphics.Bitmap;
using Color = Android.Graphics.Color;
using Xunit;

namespace QuadaBex.Tests
{
    /// <summary>J04-J07: log on from the welcome screen against the server stand-in, as a user does it. The app's state lives in its
    /// process (its service and statics outlast a new Device), so each test starts the device as the README does, in its own process.</summary>
    [Collection("Device")]
    public sealed class LogonTests : IClassFixture<ServerFixture>, IDisposable
    {
        readonly ServerFixture server;
        Process host;
        string dataDir, camera = "";
        const string LogonScreen = "activity: Act_AutoBridge\nform: frmLogon";
        public LogonTests(ServerFixture server) { this.server = server; }

        /// <summary>Starts the device (stubs/AndroidHost) on a fresh data folder and goes to the logon screen, or restarts it on the
        /// last one: its Legacy Mode setting on, HTTP_PROXY at the server.</summary>
        void Boot(bool restart = false)
        {
            Stop();
            if (!restart) dataDir = DeviceFixture.TempDir();
            Directory.CreateDirectory(Path.Combine(dataDir, "data", "files", "Zenvitec"));
            File.WriteAllText(Path.Combine(dataDir, "data", "files", "Zenvitec", "RalleniaLegacyMode"), "Legacy Mode (http)\n");
            var start = new ProcessStartInfo("dotnet") { ArgumentList = { Path.Combine(AppContext.BaseDirectory, "AndroidHost.dll") },
                RedirectStandardInput = true, RedirectStandardOutput = true, RedirectStandardError = true };
            start.Environment["QUADABEX_DEVICE_DATA"] = dataDir;
            start.Environment["QUADABEX_CAMERA_IMAGE"] = camera;
            start.Environment["HTTP_PROXY"] = "http://127.0.0.1:" + server.Port;
            host = Process.Start(start);
            host.ErrorDataReceived += (sender, e) => { };  // the app's log
            host.BeginErrorReadLine();
            Assert.StartsWith("device ready", host.StandardOutput.ReadLine());
            if (restart) return;
            Until("activity: Act_Top");
            Tap("Logon");
            Until(LogonScreen);
        }

        /// <summary>Runs one command; the help line an unknown command prints ends its output.</summary>
        string Run(string command)
        {
            host.StandardInput.WriteLine(command + "\nhelp");
            var output = new StringBuilder();
            for (string line; (line = host.StandardOutput.ReadLine()) != null && !line.StartsWith("commands:");) output.Append(line).Append('\n');
            return output.ToString();
        }

        /// <summary>A tap, a user's moment after the last one (the app ignores taps 200 ms apart).</summary>
        void Tap(string view) => Assert.Equal("", Run("wait 250\ntap " + view));

        public void Dispose()
        {
            Stop();
            if (camera != "") File.Delete(camera);
        }

        void Stop()
        {
            host?.StandardInput.WriteLine("quit");
            if (host?.WaitForExit(10000) == false) host.Kill();
            host?.Dispose();
            host = null;
        }

        /// <summary>Lets the device run until screen shows the text (at most 20 s) and returns that screen.</summary>
        string Until(string text)
        {
            string screen = "";
            for (int i = 0; i < 200 && !(screen = Run("screen")).Contains(text); i++) Run("wait 100");
            Assert.Contains(text, screen);
            return screen;
        }

        /// <summary>Lets the device run until the server's last request for the page holds the text (the outgoing queue goes every 60 s).</summary>
        string Received(string page, string text)
        {
            for (int i = 0; i < 90 && server.Request(page)?.Contains(text) != true; i++) Run("wait 1000");
            Assert.Contains(text, server.Request(page) ?? "(none)");
            return server.Request(page);
        }

        /// <summary>Taps the logon form's entry and types the text on the keyboard screen.</summary>
        void Enter(string entry, string text)
        {
            Tap(entry + "_Button");
            Until("activity: Act_KeyboardForm");
            Assert.Equal("", Run("type MbrValueLabel " + text));
            Tap("mbrOkButton");
            Until(LogonScreen);
        }

        void PasswordLogon(string user, string password, string company)
        {
            Enter("mbrUsernameEntryButton", user);
            Enter("mbrPasswordEntryButton", password);
            Enter("mbrCompanyButton", company);
            Assert.Contains("mbrCompanyButton_Button Button \"" + company.ToUpperInvariant() + "\"", Until("mbrLogonButton Button \"Logon\""));
            Tap("mbrLogonButton");
        }

        [Fact]
        public void J04_PasswordLogonToMainMenuAndLogonReport()
        {
            Boot();
            PasswordLogon("jsmith", "1234", "acmehaul");
            Assert.Contains("  mbrMenuOption0 Button \"Jobs\"\n  mbrMenuOption1 Button \"Contacts\"\n  mbrMenuOption2 Button \"Messages\"\n  mbrMenuOption3 Button \"Logoff\"",
                Until("form: frmMainMenu \"Zenvitec\""));
            Assert.Contains("DK=ACMEHAUL&V=1.0.0A&UK=-1&a=1.0.0A&b=jsmith&c=1234", server.Request("LogonAndGet"));
            Assert.Contains("PATH /CtmLogonReportV2.aspx\nQUERY DK=ACMEHAUL&V=1.0.0A&UK=101&LogonTimestamp=", Received("LogonReport", "DK=ACMEHAUL&"));
        }

        [Fact]
        public void J04_PinLogon()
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

        /// <summary>The camera sees a QR code with the text.</summary>
        void CameraSeesQr(string text)
        {
            var matrix = new ZXing.QrCode.QRCodeWriter().encode(text, ZXing.BarcodeFormat.QR_CODE, 480, 480);
            var bitmap = Bitmap.CreateBitmap(matrix.Width, matrix.Height, Bitmap.Config.Argb8888);
            for (int y = 0; y < matrix.Height; y++)
                for (int x = 0; x < matrix.Width; x++) bitmap.SetPixel(x, y, matrix[x, y] ? Color.Black : Color.White);
            camera = DeviceFixture.TempDir() + ".png";
            using (var file = File.Create(camera)) bitmap.Compress(Bitmap.CompressFormat.Png, 100, file);
        }

        [Fact]
        public void J04_QrLogon()
        {
            CameraSeesQr("TC|jsmith|1234|ACMEHAUL");
            Boot();
            Tap("QR Logon");
            Until("form: frmMainMenu");
            Assert.Contains("DK=ACMEHAUL&V=1.0.0A&UK=-1&a=1.0.0A&b=jsmith&c=1234", server.Request("LogonAndGet"));
        }

        [Fact]
        public void J04_EmptyCompanyAndWrongPasswordAreRefused()
        {
            CameraSeesQr("TC|jsmith|1234|");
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
        public void J05_GdprAndRegulationAccepted()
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
        public void J05_RegulationBackRefusesLogon()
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

        /// <summary>Taps the entry and types the text on the keyboard screen, or picks the option from the list it opens.</summary>
        void Type(string entry, string text)
        {
            Until(entry);
            Tap(entry);
            Until("activity: Act_KeyboardForm");
            Assert.Equal("", Run("type MbrValueLabel " + text));
            Tap("mbrOkButton");
        }

        void Pick(string entry, string option)
        {
            Until(entry);
            Tap(entry);
            Until("form: SelectForm");
            Tap(option);
        }

        /// <summary>The fuel gauge screen: picks the value and taps OK.</summary>
        void Gauge(string value)
        {
            Pick("Enter Fuel Gauge", value);
            Until("  - Button \"OK\"");
            Tap("OK");
        }

        /// <summary>J04's fuel gauge and vehicle details, J43's odometers and fuel gauge (bjones): a logoff gauge equal to the logon one is
        /// refused, a logoff odometer below the logon one questioned; the reports carry what was entered.</summary>
        [Fact]
        public void J04_J43_FuelGaugeAndOdometerAtLogonAndLogoff()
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
        public void J06_ResumeAfterRestart()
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
