using System;
using System.IO;
using Bitmap = Android.Graphics.Bitmap;
using Xunit;

namespace QuadaBex.Tests
{
    /// <summary>The document scan POD through the scanner a device picks when scanner 2 / OpenCV is not used (Act_ScanPortrait),
    /// from the app's start (ACMEHAUL wvellum, scanner version 1), checking what the server stand-in received.</summary>
    [Collection("PortraitScan")]
    public sealed class PortraitScanTests : IClassFixture<ServerFixture>, IDisposable
    {
        readonly ServerFixture server;
        readonly HostProcess device;
        public PortraitScanTests(ServerFixture server) { this.server = server; device = new HostProcess(server); }

        public void Dispose() => device.Dispose();

        void Tap(string view) => device.Tap(view);
        string Until(string text) => device.Until(text);

        /// <summary>POD on a `P:d` stop opens the default scanner on what the camera sees; Scan, Save, Complete, then the job's
        /// Complete: the scan is uploaded to Scans and named in the completion leg report's POD string.</summary>
        [Fact]
        public void PortraitScanQueuedAtCompletion()
        {
            var pixels = new int[2592 * 1944]; // a light page on a dark desk
            for (int y = 0; y < 1944; y++)
                for (int x = 0; x < 2592; x++) pixels[y * 2592 + x] = Math.Abs(x - 1296) < 800 && Math.Abs(y - 972) < 560 ? (y % 40 < 8 ? unchecked((int)0xFF282828) : unchecked((int)0xFFE6E6E6)) : unchecked((int)0xFF1E1E1E);
            var lens = Bitmap.CreateBitmap(2592, 1944, Bitmap.Config.Argb8888);
            lens.SetPixels(pixels, 0, 2592, 0, 0, 2592, 1944);
            device.CameraSees(lens);
            device.LogOn("wvellum", "1717", "ACMEHAUL");
            Tap("Jobs");
            Until("form: frmJobOptions");
            Tap("Today's Jobs");
            Until("Button \"Ledger House\"");
            Tap("Ledger House");
            Until("mbrOnSiteButton Button \"On Site\"");
            Tap("On Site");
            Until("Please confirm that you are definitely on site at Ledger House");
            Tap("mbrButton2");
            Until("form: frmOnSite \"Ledger House\"");
            string logs = Path.Combine(device.DataDir, "data", "files", "Zenvitec", "Logs"); // made at the logger's first flush, a minute in
            for (int i = 0; i < 120 && !Directory.Exists(logs); i++) device.Run("wait 1000");
            Tap("POD");
            Until("activity: Act_ScanPortrait");
            Tap("Scan");
            Until("- RotatableButton \"Save\"");
            Tap("Save");
            Until("- RotatableButton \"Complete\"");
            Tap("Complete");
            Until("form: frmOnSite \"Ledger House\"");
            Tap("Complete");
            Until("Please confirm that you are definitely complete at Ledger House");
            Tap("mbrButton2");
            Until("form: frmJobList");
            Assert.Contains("LegKey=17000&", device.Received("UpdateLegReport", "&SignatureField=fldPocString&ImageCount=1&"));
            string pod = File.ReadAllText(Path.Combine(server.Received, "uploads", "Signatures", "ACMEHAUL17000fldPocString.sig")).Trim();
            Assert.Equal("~ACMEHAUL17000-REF-WV1700_0.jpg", pod);
            Assert.Contains("&Subfolder=Scans&", device.Received("SendPicture", "PictureName=ACMEHAUL17000-REF-WV1700_0.jpg&"));
            Assert.True(new FileInfo(Path.Combine(server.Received, "uploads", "Signatures", "Scans", "ACMEHAUL17000-REF-WV1700_0.jpg")).Length > 10000);
        }
    }
}
