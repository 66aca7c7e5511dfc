using System;
using System.IO;
using System.Linq;
using TelveTix;
using Xunit;

namespace QuadaBex.Tests
{
    /// <summary>J46-J54, J59, J60, J62: the Settings hub and its screens, the unlock code, Lockdown and the setup checks, each from the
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
                TsPlatform.PlatformDateTime.Now().Add(new TsPlatform.PlatformTimeSpan(0, 60, 0)).TicksAsString() + "\n");
        }

        /// <summary>Types the code on the unlock code keyboard.</summary>
        void UnlockCode(string code)
        {
            Assert.Contains("tv_ScreenTitle TextView \"Enter Unlock Code 2\"", Until("activity: Act_KeyboardForm"));
            Assert.Equal("", Run("type MbrValueLabel " + code));
            Tap("mbrOkButton");
        }

        static string Buttons(string screen) =>
            string.Join(",", screen.Split('\n').Where(l => l.StartsWith("  - Button \"")).Select(l => l.Substring(12).TrimEnd('"')));

        [Fact]
        public void J46_SettingsHubOffAndOnLockdownHome()
        {
            Assert.Equal("Connection,Sound,Screensaver,Language,POD Settings,Version,Restart", Buttons(Settings()));
            Assert.Equal("", Run("install com.NorreLio Lockdown\nhome com.NorreLio"));
            Tap("mbrUpButton");
            Until("  - Button \"Settings\"");
            Tap("Settings");
            Assert.Equal("Connection,Bluetooth,Sound,Screensaver,Language,Release Lockdown,POD Settings,Version,Restart",
                Buttons(Until("form: frmSetupMenu \"Settings\"")));
        }

        [Fact]
        public void J47_ConnectionSettingsRefuseAWrongUnlockCode()
        {
            Settings();
            Tap("Connection");
            string screen = Until("  - Button \"Release Settings\"");
            Assert.Contains("  - TextView \"Server\"\n  - Button \"www1.zenvitec.example\"\n  - TextView \"NP Server\"\n  - TextView \"NP Modules\"\n" +
                "  - TextView \"Company\"\n  - Button \"ACMEHAUL\"\n  - Button \"Outgoing Data\"\n  - Button \"Release Settings\"", screen);
            Tap("Release Settings");
            UnlockCode(WrongCode);
            Until("mbrLabel TextView \"The unlock code you have entered is incorrect.\\nThe current date and time is: ");
            Tap("mbrButton1");
            Assert.Contains("  - Button \"Release Settings\"", Until("form: frmNetworkSetup"));
            Tap("Outgoing Data");
            Until("form: frmOutgoingQueue \"Outgoing Data\"");
        }

        [Fact]
        public void J52_ReleaseLockdownRefusesAWrongCodeAndReleasedShowsTheUnlockedEntries()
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
            Assert.Equal("Connection,Bluetooth,Sound,Screensaver,Language,Release Lockdown,Simple Logon,Lockdown Required,POD Settings,Version,Restart," +
                "Reset Session,Reset Files,Push Files", Buttons(Until("form: frmSetupMenu \"Settings\"")));
        }
    }
}
