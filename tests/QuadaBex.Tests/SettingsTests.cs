using System;
using System.IO;
using System.Linq;
using TelveTix;
using Xunit;

namespace QuadaBex.Tests
{
    /// <summary>The Settings hub and its screens, the unlock code, Lockdown and the setup checks, each from the
    /// welcome screen on a device of its own process (HostProcess). What lies behind the unlock code starts where its success branch
    /// leaves the device (Lockdown released: CtrUnlockDuration.txt an hour ahead); no test computes or passes the code.</summary>
    [Collection("Settings")]
    public sealed class SettingsTests : IClassFixture<ServerFixture>, IDisposable
    {
        readonly ServerFixture server;
        readonly HostProcess device;
        /// <summary>A code no hour and day give: its third digit, the tens of the day, is 9.</summary>
        const string WrongCode = "1991";
        public SettingsTests(ServerFixture server) { this.server = server; device = new HostProcess(server); }

        public void Dispose() => device.Dispose();

        string Run(string command) => device.Run(command);
        void Tap(string view) => device.Tap(view);
        string Until(string text) => device.Until(text);

        string ZenvitecDir => Path.Combine(device.DataDir, "data", "files", "Zenvitec");

        /// <summary>A fresh device whose company is set on the logon screen, on the Settings screen from the welcome screen's Options.</summary>
        string Settings(string company = "ACMEHAUL", bool released = false)
        {
            device.Boot();
            if (released) Release();
            Tap("Logon");
            Until(HostProcess.LogonScreen);
            device.Type("mbrCompanyButton_Button", company);
            Until("mbrCompanyButton_Button Button \"" + company + "\"");
            Tap("mbrCancelButton");
            Until("mbrOptionsButton Button \"Options\"");
            Tap("mbrOptionsButton");
            Until("  - Button \"Settings\"");
            Tap("Settings");
            return Until("form: frmSetupMenu \"Settings\"");
        }

        /// <summary>Lockdown released for 60 minutes as TsLockdownCheck's success branch leaves it (PlatformDeviceLockdown.RemoveLockdown).</summary>
        void Release()
        {
            Directory.CreateDirectory(Path.Combine(ZenvitecDir, "Lockdown"));
            File.WriteAllText(Path.Combine(ZenvitecDir, "Lockdown", "CtrUnlockDuration.txt"),
                DateTime.Now.AddMinutes(60).Ticks + "\n"); // the device's clock (PlatformDateTime.TicksAsString)
        }

        /// <summary>Types the code on the unlock code keyboard.</summary>
        void UnlockCode(string code)
        {
            Until("tv_ScreenTitle TextView \"Enter Unlock Code 2\"");
            Assert.Equal("", Run("type MbrValueLabel " + code));
            Tap("mbrOkButton");
        }

        /// <summary>Lets the device run until the screen's buttons (those without an id) are the expected ones, in order (at most 60 s).</summary>
        void UntilButtons(string expected)
        {
            string screen = "";
            for (int i = 0; i < 600 && Buttons(screen = Run("screen")) != expected; i++) Run("wait 100");
            Assert.Equal(expected, Buttons(screen));
        }

        static string Buttons(string screen) =>
            string.Join(",", screen.Split('\n').Where(l => l.StartsWith("  - Button \"")).Select(l => l.Substring(12).TrimEnd('"')));

        [Fact]
        public void SettingsHubOffAndOnLockdownHome()
        {
            Settings();
            UntilButtons("Connection,Sound,Screensaver,Language,POD Settings,Version,Restart,Auto Turn Off");
            Assert.Equal("", Run("install com.NorreLio Lockdown\nhome com.NorreLio"));
            Tap("mbrUpButton");
            Until("  - Button \"Settings\"");
            Tap("Settings");
            UntilButtons("Connection,Bluetooth,Sound,Screensaver,Language,Release Lockdown,POD Settings,Version,Restart,Auto Turn Off");
        }

        [Fact]
        public void ConnectionSettingsRefuseAWrongUnlockCode()
        {
            Settings();
            Tap("Connection");
            string screen = Until("  - Button \"Release Settings\"");
            Assert.Contains("  - TextView \"Server\"\n  - Button \"www1.zenvitec.example\"\n  - TextView \"NP Server\"\n  - TextView \"NP Modules\"\n" +
                "  - TextView \"Company\"\n  - Button \"ACMEHAUL\"\n  - Button \"Outgoing Data\"\n  - Button \"Data Usage\"\n  - Button \"Release Settings\"", screen);
            Tap("Release Settings");
            UnlockCode(WrongCode);
            Until("mbrLabel TextView \"The unlock code you have entered is incorrect.\\nThe current date and time is: ");
            Tap("mbrButton1");
            Until("  - Button \"Release Settings\"");
            Tap("Outgoing Data");
            Until("form: frmOutgoingQueue \"Outgoing Data\"");
        }

        /// <summary>The app captures its traffic from the device's counters each minute into the day's log under Logs/Traffic Stats;
        /// Connection, Data Usage then lists Today, whose screen shows QuadaBex's Wi-Fi usage (the device has no mobile data), and Yesterday, its log's alone.</summary>
        [Fact]
        public void DataUsageTodayShowsTheAppsCapturedTraffic()
        {
            device.LogOn("jsmith", "1234", "ACMEHAUL");
            Tap("mbrMoreButtonFullWidth");
            Until("  - Button \"Settings\"");
            Tap("Settings");
            Until("  - Button \"Connection\"");
            Tap("Connection");
            Until("  - Button \"Outgoing Data\"\n  - Button \"Data Usage\"");
            string log = Path.Combine(ZenvitecDir, "Logs", "Traffic Stats", DateTime.Now.ToString("yyyy.MM.dd") + ".txt"), app = null;
            for (int i = 0; i < 150 && app?.Split('|')[2].StartsWith("0:") != false; i++) // a capture after the logon's requests
            {
                Run("wait 1000");
                try { app = File.ReadAllLines(log).FirstOrDefault(l => l.StartsWith("10000:QuadaBex:False|")); } catch (IOException) { }
            }
            Assert.Matches(@"^[1-9]\d*:[1-9]\d*:", app.Split('|')[2]); // Wi-Fi bytes received and sent
            File.WriteAllText(Path.Combine(Path.GetDirectoryName(log), DateTime.Now.AddDays(-1).ToString("yyyy.MM.dd") + ".txt"), "|357000000000001|False|1.0A|ACMEHAUL\n" +
                "0:0:-1:-1|3048000:1024000:-1:-1\n10000:QuadaBex:False|0:0:-1:-1|2048000:1024000:-1:-1\n10123:Maps:False|0:0:-1:-1|1000000:0:-1:-1\n");
            Tap("Data Usage");
            Until("  - Button \"Today\"\n  - Button \"Yesterday\"");
            Tap("Today");
            var shown = System.Text.RegularExpressions.Regex.Match(Until("  - Button \"QuadaBex\""), "wifiDataUsedLabel TextView \"Wi-Fi\\\\n(.+)\"\n  - Button \"QuadaBex\"\n  - Button \"(.+)\"");
            Assert.True(shown.Success && shown.Groups[1].Value == shown.Groups[2].Value && shown.Groups[1].Value != "0 Bytes", shown.Value);
            Tap("backButton");
            Until("form: frmDataUsageDateSelection");
            Tap("Yesterday"); // that day's log alone, not today's beside it
            Until("wifiDataUsedLabel TextView \"Wi-Fi\\n3.88 MB\"\n  - Button \"QuadaBex\"\n  - Button \"2.93 MB\"\n  - Button \"Maps\"\n  - Button \"976.56 KB\"");
        }

        [Fact]
        public void VersionPushFilesRestartAndResetSession()
        {
            device.LogOn("jsmith", "1234", "ACMEHAUL");
            Assert.True(File.Exists(Path.Combine(ZenvitecDir, "CtrTsSession.txt")));
            Release();
            Tap("mbrMoreButtonFullWidth");
            Until("  - Button \"Settings\"");
            Tap("Settings");
            string menu = Until("  - Button \"Push Files\"");
            Assert.DoesNotContain("Simple Logon", menu); // logged on
            Tap("Version");
            Until("mbrLabel TextView \"1.0A \"");
            Tap("mbrButton1");
            Until("form: frmSetupMenu");
            Tap("Push Files");
            Until("toast: Push Result : True");
            Assert.Equal("", Run("deny WRITE_EXTERNAL_STORAGE"));
            Tap("Push Files");
            Until("mbrLabel TextView \"The Storage permission has not been allowed.\\nPress Settings to allow it.\"");
            Tap("OK");
            Until("toast: Need to turn Storage Permission on.");
            Tap("Restart");
            Until("This will close Zenvitec and start it again, any recent entered data will be lost. Are you sure you want to proceed?");
            Tap("No");
            Until("form: frmSetupMenu");
            Tap("Reset Session");
            Until("mbrLabel TextView \"Are you sure you want to reset your Zenvitec session files?\"");
            Run("wait 250\ntap mbrButton2");
            Assert.True(device.Ended());
            Assert.False(File.Exists(Path.Combine(ZenvitecDir, "CtrTsSession.txt")));
            int logons = server.Pages().Count(p => p == "LogonAndGet");
            device.Boot(restart: true);
            Until("mbrLogonButton Button \"Logon\"");
            Assert.Equal(logons, server.Pages().Count(p => p == "LogonAndGet")); // no resume
        }

        [Fact]
        public void SpeechAndLockdownHomeVolumes()
        {
            Settings();
            Tap("Sound");
            UntilButtons("Disable Clicks,Disable Speech,Disable Vibrate,Enable Alerts");
            Tap("Disable Speech");
            Until("  - Button \"Enable\"");
            Tap("Enable");
            Until("  - Button \"Enable Speech\"");
            Assert.Equal("Enable Speech", File.ReadAllText(Path.Combine(ZenvitecDir, "RalleniaTextToSpeech.txt")).Trim());
            Assert.Equal("", Run("install com.NorreLio Lockdown\nhome com.NorreLio"));
            Tap("mbrUpButton");
            Until("form: frmSetupMenu");
            Tap("Sound");
            Until("  - TextView \"Ringer Volume\"\n  - Button \"5\"\n  - TextView \"Media Volume\"\n  - Button \"11\"\n" +
                "  - TextView \"Notification Volume\"\n  - Button \"5\"");
            Tap("5");
            Until("form: SelectForm \"Ringer Volume\"");
            Tap("Max");
            Until("  - TextView \"Ringer Volume\"\n  - Button \"Max\"\n  - TextView \"Media Volume\"\n  - Button \"11\"");
        }

        [Fact]
        public void ScreensaverRaisesTheDisplayTimeout()
        {
            Settings();
            Tap("Screensaver");
            Until("  - TextView \"Show Screensaver\"\n  - Button \"Never\"\n  - TextView \"Time Display\"\n  - Button \"Time Of Day\"\n" +
                "  - TextView \"Display Timeout\"\n  - Button \"After 2 Minutes\"");
            device.Pick("Never", "After 5 Minutes");
            Until("  - Button \"After 5 Minutes\"");
            device.Pick("Time Of Day", "Drive Time Remaining");
            Until("  - Button \"Drive Time Remaining\"");
            Tap("mbrUpButton");
            Until("form: frmSetupMenu");
            Tap("Screensaver");
            Until("  - Button \"After 10 Minutes\""); // at most the screensaver's delay: raised
            device.Pick("After 10 Minutes", "After 30 Minutes");
            Until("  - Button \"After 30 Minutes\"");
        }

        [Fact]
        public void LanguageFromTheFlagAndFailedTranslationsAtLogoff()
        {
            device.Boot();
            Tap("mbrFlagIcon");
            Until("form: SelectForm \"Language\"");
            Tap("Deutsch");
            Until("mbrLogonButton Button \"Anmelden\"");
            Tap("mbrLogonButton");
            Until(HostProcess.LogonScreen);
            foreach (var (entry, text) in new[] { ("mbrUsernameEntryButton", "mweber"), ("mbrPasswordEntryButton", "3131"), ("mbrCompanyButton", "ACMEHAUL") })
            {
                device.Type(entry + "_Button", text);
                Until(HostProcess.LogonScreen);
            }
            Until("mbrCompanyButton_Button Button \"ACMEHAUL\"");
            Tap("mbrLogonButton");
            Assert.Contains("mbrMenuOption0 Button \"Aufträge\"", Until("mbrMoreButtonFullWidth Button \"Mehr\""));
            Tap("Abmelden");
            device.Pick("Enter Night Out", "Nein");
            Until("  - Button \"Nein\"");
            Tap("Abmelden");
            device.Received("FailedTranslation", "&UK=1501&Language=German&Phrase=");
            Assert.Contains(Directory.GetFiles(server.Received, "*_FailedTranslation.txt").Select(File.ReadAllText),
                r => r.Contains("QUERY DK=ACMEHAUL&V=1.0A&UK=1501&Language=German&Phrase=Night%20Out&"));
        }

        [Fact]
        public void BluetoothConfirmationThenSystemSettings()
        {
            Settings();
            Assert.Equal("", Run("install com.NorreLio Lockdown\nhome com.NorreLio"));
            Tap("mbrUpButton");
            Until("  - Button \"Settings\"");
            Tap("Settings");
            Until("  - Button \"Bluetooth\"");
            Tap("Bluetooth");
            Until("mbrLabel TextView \"When completed with Bluetooth settings please press the return key below the screen to return to Zenvitec\"");
            Tap("mbrButton2");
            Until("intent: Intent { act=android.settings.BLUETOOTH_SETTINGS");
        }

        [Fact]
        public void PodSettingsSimpleLogonAndLockdownRequired()
        {
            Settings("NORTHFREIGHT", released: true);
            Tap("POD Settings");
            Until("  - TextView \"Signature Orientation\"\n  - Button \"Landscape\"\n  - TextView \"Scanner Version\"\n  - Button \"1\"");
            Tap("mbrUpButton");
            Until("form: frmSetupMenu");
            Tap("Simple Logon");
            device.Pick("No", "Yes");
            Until("form: frmSimpleLogonSetup");
            Assert.Equal("Yes", File.ReadAllText(Path.Combine(ZenvitecDir, "RalleniaSimpleLogon.txt")).Trim());
            Tap("mbrUpButton");
            Until("form: frmSetupMenu");
            Tap("Lockdown Required");
            device.Pick("No", "Yes");
            Until("  - TextView \"Lockdown Required\"\n  - Button \"Yes\"");
            Tap("mbrUpButton");
            Until("form: frmSetupMenu");
            Tap("Lockdown Required");
            Until("  - TextView \"Lockdown Required\"\n  - Button \"Yes\"");
            foreach (var back in new[] { "form: frmSetupMenu", "  - Button \"Settings\"", "mbrLogonButton Button \"Logon\"" })
            {
                Tap("mbrUpButton");
                Until(back);
            }
            Tap("Logon");
            Until(HostProcess.LogonScreen);
            device.PasswordLogon("akhan", "2468", "NORTHFREIGHT"); // his logon vehicle check is skipped: the vehicle details, then the main menu
            Until("North Freight stores your name");
            Tap("Accept");
            Until("activity: Act_RegulationDialog");
            Tap("Accept");
            device.Type("RegistrationEntryButton_Button", "AB12CDE");
            device.Type("OdometerButton_Button", "1000");
            device.Pick("TrailerEntryButton_Button", "NONE");
            Until("OkButton Button \"OK\"");
            Tap("OkButton");
            Assert.DoesNotContain("Vehicle Checks", Until("mbrMoreButtonFullWidth Button \"More\""));
        }

        /// <summary>Reset Files: confirmed, the Zenvitec folder goes and the app restarts as on a first start (no company: QR Setup).</summary>
        [Fact]
        public void ResetFilesForgetsTheCompany()
        {
            Settings(released: true);
            Until("  - Button \"Reset Files\"");
            Tap("Reset Files");
            Until("mbrLabel TextView \"Are you sure you want to reset the Zenvitec folder?\"");
            Run("wait 250\ntap mbrButton2");
            Assert.True(device.Ended());
            Assert.False(File.Exists(Path.Combine(ZenvitecDir, "Lockdown", "CtrUnlockDuration.txt")));
            device.Boot(restart: true);
            Until("mbrOptionsButton Button \"QR Setup\"");
        }

        [Fact]
        public void ReleaseLockdownRefusesAWrongCodeAndReleasedShowsTheUnlockedEntries()
        {
            Settings();
            Assert.Equal("", Run("install com.NorreLio Lockdown\nhome com.NorreLio"));
            Tap("mbrUpButton");
            Until("  - Button \"Settings\"");
            Tap("Settings");
            Until("  - Button \"Release Lockdown\"");
            Tap("Release Lockdown");
            UnlockCode(WrongCode);
            Until("mbrLabel TextView \"The unlock code you have entered is incorrect\"");
            Assert.False(File.Exists(Path.Combine(ZenvitecDir, "Lockdown", "CtrUnlockDuration.txt")));
            Tap("mbrButton1");
            Assert.DoesNotContain("Reset Session", Until("form: frmSetupMenu"));
            Release();
            Tap("mbrUpButton");
            Until("  - Button \"Settings\"");
            Tap("Settings");
            UntilButtons("Connection,Bluetooth,Sound,Screensaver,Language,Release Lockdown,Simple Logon,Lockdown Required,POD Settings,Version,Restart,Auto Turn Off," +
                "Reset Session,Reset Files,Push Files");
        }

        /// <summary>On a Dalvik device: the location permission denied stops the logon with its rationale; granted, GPS switched off
        /// brings the setup instruction, whose Settings button opens the location settings and whose watcher goes on once GPS is on.</summary>
        [Fact]
        public void LocationPermissionThenGpsSetupInstruction()
        {
            device.Boot();
            Assert.Equal("", Run("runtime dalvik\ngps off\ndeny ACCESS_FINE_LOCATION"));
            Tap("Logon");
            Until(HostProcess.LogonScreen);
            device.PasswordLogon("kdorsey", "5353", "ACMEHAUL");
            Until("mbrLabel TextView \"The Location permission has not been allowed.\\nPress Settings to allow it.\"");
            Tap("OK");
            Until("mbrLogonButton Button \"Logon\"");
            Assert.Equal("", Run("grant ACCESS_FINE_LOCATION"));
            Tap("mbrLogonButton");
            Until("  - TextView \"Zenvitec needs GPS to be enabled. Please press Settings then enable Location and ensuring Mode is either 'GPS Only' or 'High Accuracy'\"");
            Tap("Settings");
            Until("intent: Intent { act=android.settings.LOCATION_SOURCE_SETTINGS }");
            Assert.Equal("", Run("gps on"));
            Until("mbrMoreButtonFullWidth Button \"More\"");
        }

        /// <summary>A non-privileged user is refused without Lockdown installed, then without it as the home screen; with it home she
        /// logs on, the overlay service (started with Lockdown installed) blocks the status bar, and the resilient lock relaunches Lockdown
        /// once another home screen is chosen.</summary>
        [Fact]
        public void LockdownRequiredForANonPrivilegedUserAndEnforced()
        {
            device.Boot();
            Tap("Logon");
            Until(HostProcess.LogonScreen);
            device.PasswordLogon("nlockhart", "7272", "ACMEHAUL");
            Until("mbrLabel TextView \"Logon failed. Please install and activate lockdown and retry.\"");
            device.Boot(restart: true);
            Assert.Equal("", Run("install com.NorreLio Lockdown")); // before the welcome screen, which starts the overlay service
            Until("mbrLogonButton Button \"Logon\"");
            Tap("Logon");
            Until("mbrUsernameEntryButton_Button Button \"nlockhart\""); // kept from the last logon, with the company
            device.Type("mbrPasswordEntryButton_Button", "7272");
            Until("mbrLogonButton Button \"Logon\"");
            Tap("mbrLogonButton");
            Until("mbrLabel TextView \"Logon failed. Please activate lockdown and retry.\"");
            Assert.DoesNotContain("overlay:", Run("screen"));
            Tap("mbrButton1");
            Until("mbrLogonButton Button \"Logon\"");
            Assert.Equal("", Run("home com.NorreLio"));
            Tap("mbrLogonButton");
            Until("mbrMoreButtonFullWidth Button \"More\"");
            Until("overlay: ImageView");
            Run("wait 3000\nscreen");
            Assert.DoesNotContain("intent:", Run("wait 2000\nscreen")); // Lockdown home: left alone
            Assert.Equal("", Run("home com.android.launcher"));
            Until("intent: Intent { act=android.intent.action.MAIN pkg=com.NorreLio }");
        }

        /// <summary>At the start (the splash, 2 s) the storage permission denied opens the storage permission error screen, a
        /// removed card the SD card error screen, whose monitor ends the app once the card is back; the permission granted on the error
        /// screen and a link opened, the welcome screen's Logon works.</summary>
        [Fact]
        public void StoragePermissionAndSdCardErrorScreens()
        {
            device.Boot();
            device.Boot(restart: true);
            Assert.Equal("", Run("deny WRITE_EXTERNAL_STORAGE"));
            Until("  - TextView \"Storage permission is required.\"");
            device.Boot(restart: true);
            Assert.Equal("", Run("sdcard removed"));
            Until("  - TextView \"The storage card is not available.\"");
            Run("sdcard mounted");
            Assert.True(device.Ended());
            device.Boot(restart: true);
            Until("activity: Act_Top");
            device.Boot(restart: true);
            Assert.Equal("", Run("deny WRITE_EXTERNAL_STORAGE"));
            Until("  - TextView \"Storage permission is required.\"");
            Assert.Equal("", Run("grant WRITE_EXTERNAL_STORAGE\nlaunch quadabex://job="));
            Until("mbrLogonButton Button \"Logon\"");
            Tap("mbrLogonButton");
            Until(HostProcess.LogonScreen);
        }
    }

    /// <summary>The connection settings behind the unlock code, on the core form in the test process: in the "Device" collection, as it sets the in-process app's
    /// settings.</summary>
    [Collection("Device")]
    public sealed class ReleasedSettingsTests
    {
        /// <summary>Behind the code: the form as ReleaseLockDownButton_Click's success branch redraws it (Panel cleared,
        /// addScreenButtons(false)); the Debug Server entry's normalisation to http://.</summary>
        [Fact]
        public void ReleasedConnectionSettingsAndDebugServerNormalisation()
        {
            var form = new frmNetworkSetup(null);
            form.Panel.Clear();
            typeof(frmNetworkSetup).GetMethod("addScreenButtons", System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Instance)
                .Invoke(form, new object[] { false });
            var objects = form.Panel.GetObjects().Cast<TsObject>().ToList();
            Assert.Equal("server,NP Server,NP Modules,Company,outgoingDataButton,dataUsageButton,Ghost Mode,Change Background colour GM,Debug Server,Toggle Legacy Mode",
                string.Join(",", objects.Where(o => o.Name != "mbrDebugServerReset" && o.Name != "mbrNPServerReset").Select(o => o.Name)));
            Assert.IsType<TsEntryButton>(objects[0]);
            Assert.IsType<TsEntryButton>(objects[3]);
            var debugServer = (TsEntryButton)objects.Single(o => o.Name == "Debug Server");
            string kept = TsPersistentSettings.DebugServer.Value;
            try
            {
                foreach (var (typed, kept2) in new[] { ("devbox:8080/", "http://devbox:8080/"), ("http:dev.example/", "http://dev.example/"),
                    ("httpdev.example", "http://dev.example"), ("HTTP://Dev.example", "HTTP://Dev.example") })
                {
                    object value = typed;
                    debugServer.ValueChanged.Fire(ref value);
                    Assert.Equal(kept2, value);
                    Assert.Equal(kept2, TsPersistentSettings.DebugServer.Value);
                }
            }
            finally { TsPersistentSettings.DebugServer.Value = kept; }
        }
    }
}
