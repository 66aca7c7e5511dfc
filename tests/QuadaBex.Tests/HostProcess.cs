using System;
using System.Diagnostics;
using System.IO;
using System.Text;
using Bitmap = Android.Graphics.Bitmap;
using Color = Android.Graphics.Color;
using Xunit;

namespace QuadaBex.Tests
{
    /// <summary>The device (stubs/AndroidHost) in a process of its own, started as the README does: its data folder with the Legacy
    /// Mode setting, HTTP_PROXY at the server stand-in, the camera's picture. The app's state lives in its process (its service and
    /// statics outlast a new Device), so a test that needs a fresh app boots a fresh host.</summary>
    public sealed class HostProcess : IDisposable
    {
        readonly ServerFixture server;
        Process host;
        /// <summary>The device's data folder (QUADABEX_DEVICE_DATA) and the picture the camera sees (QUADABEX_CAMERA_IMAGE).</summary>
        public string DataDir, Camera = "";
        public const string LogonScreen = "activity: Act_AutoBridge\nform: frmLogon";

        public HostProcess(ServerFixture server) { this.server = server; }

        /// <summary>Starts the device on a fresh data folder and waits for the welcome screen, or restarts it on the last folder.</summary>
        public void Boot(bool restart = false)
        {
            Stop();
            if (!restart) DataDir = DeviceFixture.TempDir();
            Directory.CreateDirectory(Path.Combine(DataDir, "data", "files", "Zenvitec"));
            File.WriteAllText(Path.Combine(DataDir, "data", "files", "Zenvitec", "RalleniaLegacyMode"), "Legacy Mode (http)\n");
            var start = new ProcessStartInfo("dotnet") { ArgumentList = { Path.Combine(AppContext.BaseDirectory, "AndroidHost.dll") },
                RedirectStandardInput = true, RedirectStandardOutput = true, RedirectStandardError = true };
            start.Environment["QUADABEX_DEVICE_DATA"] = DataDir;
            start.Environment["QUADABEX_CAMERA_IMAGE"] = Camera;
            start.Environment["HTTP_PROXY"] = "http://127.0.0.1:" + server.Port;
            host = Process.Start(start);
            host.ErrorDataReceived += (sender, e) => { };  // the app's log
            host.BeginErrorReadLine();
            Assert.StartsWith("device ready", host.StandardOutput.ReadLine());
            if (!restart) Until("activity: Act_Top");
        }

        /// <summary>Runs one command; the help line an unknown command prints ends its output.</summary>
        public string Run(string command)
        {
            host.StandardInput.WriteLine(command + "\nhelp");
            var output = new StringBuilder();
            for (string line; (line = host.StandardOutput.ReadLine()) != null && !line.StartsWith("commands:");) output.Append(line).Append('\n');
            return output.ToString();
        }

        /// <summary>A tap, a user's moment after the last one (the app ignores taps 200 ms apart).</summary>
        public void Tap(string view) => Assert.Equal("", Run("wait 250\ntap " + view));

        /// <summary>Lets the device run until screen shows the text (at most 60 s) and returns that screen.</summary>
        public string Until(string text)
        {
            string screen = "";
            for (int i = 0; i < 600 && !(screen = Run("screen")).Contains(text); i++) Run("wait 100");
            Assert.Contains(text, screen);
            return screen;
        }

        /// <summary>Lets the device run until the server's last request for the page holds the text (the outgoing queue goes every 60 s).</summary>
        public string Received(string page, string text)
        {
            for (int i = 0; i < 90 && server.Request(page)?.Contains(text) != true; i++) Run("wait 1000");
            Assert.Contains(text, server.Request(page) ?? "(none)");
            return server.Request(page);
        }

        /// <summary>Taps the entry (shown once the text is on screen) and types the text on the keyboard screen.</summary>
        public void Type(string entry, string text)
        {
            Until(entry);
            Tap(entry);
            Until("activity: Act_KeyboardForm");
            Assert.Equal("", Run("type MbrValueLabel " + text));
            Tap("mbrOkButton");
        }

        /// <summary>Taps the entry, picks the option from the list it opens and lets the device run until the list has closed.</summary>
        public void Pick(string entry, string option)
        {
            Until(entry);
            Tap(entry);
            Until("form: SelectForm");
            Tap(option);
            for (int i = 0; i < 600 && Run("screen").Contains("form: SelectForm"); i++) Run("wait 100");
        }

        /// <summary>On the logon screen: the three entries, then Logon.</summary>
        public void PasswordLogon(string user, string password, string company)
        {
            foreach (var (entry, text) in new[] { ("mbrUsernameEntryButton", user), ("mbrPasswordEntryButton", password), ("mbrCompanyButton", company) })
            {
                Type(entry + "_Button", text);
                Until(LogonScreen);
            }
            Assert.Contains("mbrCompanyButton_Button Button \"" + company.ToUpperInvariant() + "\"", Until("mbrLogonButton Button \"Logon\""));
            Tap("mbrLogonButton");
        }

        /// <summary>A fresh device, from the welcome screen through the logon screen to the main menu.</summary>
        public void LogOn(string user, string password, string company)
        {
            Boot();
            Tap("Logon");
            Until(LogonScreen);
            PasswordLogon(user, password, company);
            Until("mbrMoreButtonFullWidth Button \"More\"");
        }

        /// <summary>The camera sees the picture (for the next boot).</summary>
        public void CameraSees(Bitmap bitmap)
        {
            if (Camera == "") Camera = DeviceFixture.TempDir() + ".png";
            using (var file = File.Create(Camera)) bitmap.Compress(Bitmap.CompressFormat.Png, 100, file);
        }

        /// <summary>The camera sees a QR code with the text.</summary>
        public void CameraSeesQr(string text)
        {
            var matrix = new ZXing.QrCode.QRCodeWriter().encode(text, ZXing.BarcodeFormat.QR_CODE, 480, 480);
            var bitmap = Bitmap.CreateBitmap(matrix.Width, matrix.Height, Bitmap.Config.Argb8888);
            for (int y = 0; y < matrix.Height; y++)
                for (int x = 0; x < matrix.Width; x++) bitmap.SetPixel(x, y, matrix[x, y] ? Color.Black : Color.White);
            CameraSees(bitmap);
        }

        /// <summary>Waits (at most 20 s) for the app to end the device's process itself, as its restart does (Process.KillProcess).</summary>
        public bool Ended() => host.WaitForExit(20000);

        public void Dispose()
        {
            Stop();
            if (Camera != "") File.Delete(Camera);
        }

        void Stop()
        {
            if (host?.HasExited == false) host.StandardInput.WriteLine("quit");
            if (host?.WaitForExit(10000) == false) host.Kill();
            host?.Dispose();
            host = null;
        }
    }
}
