using System;
using System.IO;
using System.Runtime.CompilerServices;
using Android.App;
using AndroidHost;
using Xunit;

namespace QuadaBex.Tests
{
    /// <summary>Tests that run the app on the device (stubs/AndroidHost): the device and the app's state are process-wide, so they
    /// share this collection and run alone, one class after another.</summary>
    [CollectionDefinition("Device", DisableParallelization = true)]
    public class DeviceCollection
    {
        /// <summary>No test reads the machine's own device folder: the run starts on a fresh one.</summary>
        [ModuleInitializer]
        internal static void FreshDevice() => DeviceHost.DataDir = DeviceFixture.TempDir();
    }

    /// <summary>A device with a fresh data folder, booted once per test class.</summary>
    public sealed class DeviceFixture
    {
        public readonly Device Device;
        public DeviceFixture() { DeviceHost.DataDir = TempDir(); Device = new Device(); }
        internal static string TempDir() => Path.Combine(Path.GetTempPath(), "quadabex-device-" + Guid.NewGuid().ToString("N"));

        /// <summary>Lets the device run until screen shows the text (at most 60 s) and returns that screen.</summary>
        public string Until(string text)
        {
            string screen = "";
            for (int i = 0; i < 600 && !(screen = Device.Run("screen")).Contains(text); i++) Device.Run("wait 100");
            Assert.Contains(text, screen);
            return screen;
        }
    }

    /// <summary>The splash, the welcome screen and the pre-logon Options menu, as screen shows them.</summary>
    [Collection("Device")]
    public class StartTests : IClassFixture<DeviceFixture>
    {
        readonly DeviceFixture device;
        public StartTests(DeviceFixture device) { this.device = device; }

        [Fact]
        public void SplashThenWelcomeThenOptionsMenu()
        {
            Assert.Contains("activity: ZenvitecActivity\nform: frmTop \"Zenvitec\"\n  imgZenvitecLogo ImageView", device.Device.Run("screen"));
            string top = device.Until("activity: Act_Top");
            Assert.Contains("  mbrOptionsButton Button \"QR Setup\"\n  mbrLogonButton Button \"Logon\"", top); // no company yet
            Assert.Contains("  mbrFlag ImageView", top);

            TelveTix.TsPersistentSettings.Company.Value = "ACME"; // as the QR setup or the logon screen sets it
            Assert.Contains("Please take great care when using this device", device.Until("mbrOptionsButton Button \"Options\""));
            Assert.Equal("", device.Device.Run("tap Options"));
            string menu = device.Until("  mbrUpButton Button \"Back\"");
            Assert.Contains("activity: Act_ButtonList\nform: frmMainMenu \"Zenvitec\"\n  mbrTopLabel TextView \"Options\"", menu);
            Assert.Contains("  - Button \"QR Logon\"\n  - Button \"Messages\"\n  - Button \"Contacts\"\n  - Button \"Settings\"\n  - Button \"Pictures\"", menu);
        }
    }
}
