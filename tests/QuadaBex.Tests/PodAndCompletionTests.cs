using System;
using System.IO;
using Bitmap = Android.Graphics.Bitmap;
using Color = Android.Graphics.Color;
using Xunit;

namespace QuadaBex.Tests
{
    /// <summary>What happens at the customer's site, from the app's start as a driver does it (ACMEHAUL kdrake, each
    /// test on a job of its own), checking what the server stand-in received.</summary>
    [Collection("Pod")]
    public sealed class PodAndCompletionTests : IClassFixture<ServerFixture>, IDisposable
    {
        readonly ServerFixture server;
        readonly HostProcess device;
        public PodAndCompletionTests(ServerFixture server) { this.server = server; device = new HostProcess(server); }

        public void Dispose() => device.Dispose();

        string Run(string command) => device.Run(command);
        void Tap(string view) => device.Tap(view);
        string Until(string text) => device.Until(text);

        /// <summary>kdrake logs on; Jobs, Today's Jobs, the job, On Site, confirmed: the on-site screen.</summary>
        string OnSite(string job)
        {
            JobDetails(job, "kdrake", "2580", "ACMEHAUL");
            Tap("On Site");
            Until("Please confirm that you are definitely on site at " + job);
            Tap("mbrButton2");
            return Until("form: frmOnSite \"" + job + "\"");
        }

        /// <summary>Complete, confirmed.</summary>
        void Complete(string job)
        {
            Tap("Complete");
            Until("Please confirm that you are definitely complete at " + job);
            Tap("mbrButton2");
        }

        /// <summary>POD, the server's disclaimer, the customer's e-mail and name, OK without signing refused, the strokes drawn, the
        /// feedback question answered; at completion the leg report names the signature and the answer, the signature file is uploaded.</summary>
        [Fact]
        public void CustomerSignatureGoesWithCompletion()
        {
            OnSite("Depot");
            Tap("POD");
            Assert.Contains("form: frmDisclaimer", Until("mbrMainMessage TextView \"Goods are signed for as seen, not as checked\""));
            Tap("mbrOKButton");
            Assert.Contains("form: frmSignature", Until("  - Button \"Goods collected in good condition\""));
            device.Type("Enter Customer email", "goodsin@brightmart.example");
            Until("Button \"goodsin@brightmart.example\"");
            Tap("Sign");
            Until("tv_ScreenTitle TextView \"Enter Signatory\"");
            Run("type MbrValueLabel Pat Quinn");
            Tap("mbrOkButton");
            Until("mbrSignature SignaturePadView");
            Tap("mbrOkButton");
            Until("mbrLabel TextView \"You must sign in the signature box\"");
            Tap("OK");
            Until("mbrSignature SignaturePadView");
            Assert.Equal("", Run("draw mbrSignature 20,40 60,80 100,40 140,80; 30,120 150,120"));
            Tap("mbrOkButton");
            Until("mbrTopLabel TextView \"Was the driver polite?\"");
            Tap("Yes");
            Until("form: frmOnSite \"Depot\"");
            Complete("Depot");
            Until("form: frmJobList");
            string report = device.Received("UpdateLegReport", "SignatureField=fldPocString");
            Assert.Contains("LegKey=11001&", report);
            Assert.Contains("&customerEmail=goodsin@brightmart.example&", report);
            Assert.Contains("&postSignatureFeedback=Was%20the%20driver%20polite?~Yes&", report);
            Assert.StartsWith("Pat Quinn|", File.ReadAllText(Path.Combine(server.Received, "uploads", "Signatures", "ACMEHAUL11001fldPocString.sig")));
        }

        /// <summary>The photo POD takes the camera's picture, stamps it, uploads it ("Image Saved") and names it in the leg report.</summary>
        [Fact]
        public void PhotoPodUploadedAndReported()
        {
            var picture = Bitmap.CreateBitmap(320, 240, Bitmap.Config.Argb8888);
            for (int y = 0; y < 240; y++) for (int x = 0; x < 320; x++) picture.SetPixel(x, y, Color.Rgb(x * 255 / 320, y * 255 / 240, 128));
            device.CameraSees(picture);
            OnSite("Harbour");
            Tap("POD");
            Until("toast: Image Saved");
            string report = device.Received("UpdateLegReport", "&Photos=ACMEHAUL11002_");
            string photo = System.Text.RegularExpressions.Regex.Match(report, "&Photos=([^&]+)&").Groups[1].Value;
            Assert.Contains("PictureName=" + photo + "&", server.Request("SendPicture"));
            Assert.True(new FileInfo(Path.Combine(server.Received, "uploads", "Signatures", photo)).Length > 1000);
        }
    

        /// <summary>A container number with a wrong ISO 6346 check digit is questioned at Complete (No goes back), the right one
        /// completes: the completion leg report carries the complete time and the container number.</summary>
        [Fact]
        public void ContainerCheckDigitThenComplete()
        {
            OnSite("Quay");
            device.Type("mbrContainerNumber_Button", "ACMU1234567");
            Until("mbrContainerNumber_Button Button \"ACMU1234567\"");
            Tap("Complete");
            Until("ACMU1234567 has an incorrect check digit. Are you sure you want to complete?");
            Tap("No");
            Until("form: frmOnSite \"Quay\"");
            device.Type("mbrContainerNumber_Button", "ACMU1234562");
            Until("mbrContainerNumber_Button Button \"ACMU1234562\"");
            Complete("Quay");
            Until("form: frmJobList");
            string report = device.Received("UpdateLegReport", "&StartCompleteTimestamp=6");
            Assert.Contains("LegKey=11004&", report);
            Assert.Contains("&ContainerNumber=ACMU1234562&", report);
        }
    

        /// <summary>A Zenvitec label: the item, "0" and the job number, times 13, then the check digit.</summary>
        static string Label(int item, string job)
        {
            string decoded = item + "0" + job;
            return (long.Parse(decoded) * 13).ToString() + decoded[decoded.Length - 2];
        }

        /// <summary>The labels POD scans what the camera sees: a wrong check digit, another job's label and an item past 250 are
        /// refused, a good label is counted (n/m); Back records them; Complete wants them all (the POD), then they go with the completion
        /// leg report.</summary>
        [Fact]
        public void LabelsCheckedCountedAndReported()
        {
            device.CameraSeesQr(Label(1, "880123"));
            OnSite("Mill Yard");
            Tap("POD");
            Assert.Contains("form: frmJobBarcodes \"Labels\"", Until("  - Button \"1 - Not captured\"\n  - Button \"2 - Not captured\"\n  - Button \"3 - Not captured\""));
            device.CameraSeesQr(Label(1, "880123")[..^1] + "7");
            Tap("1 - Not captured"); // an item not captured yet scans as Scan does
            Until("mbrLabel TextView \"Invalid barcode - Please retry\"");
            Tap("OK");
            Until("form: frmJobBarcodes");
            foreach (var (label, message) in new[] { (Label(1, "880123")[..^1] + "7", "Invalid barcode - Please retry"), (Label(1, "880999"), "Invalid barcode - Barcode does not belong to this job"),
                (Label(251, "880123"), "Invalid barcode - failed range check") })
            {
                device.CameraSeesQr(label);
                Tap("Scan");
                Until("mbrLabel TextView \"" + message + "\"");
                Tap("OK");
                Until("form: frmJobBarcodes");
            }
            device.CameraSeesQr(Label(2, "880123"));
            Tap("Scan");
            Until("- Button \"2 - " + Label(2, "880123") + "\"");
            Until("Labels (1/3)");
            Tap("Back");
            Until("form: frmOnSite \"Mill Yard\"");
            Tap("Complete");
            Until("mbrLabel TextView \"You must record a POD before completing this job\"");
            Tap("OK");
            Until("form: frmOnSite \"Mill Yard\"");
            Tap("POD");
            Until("- Button \"2 - " + Label(2, "880123") + "\"");
            foreach (int item in new[] { 1, 3 })
            {
                device.CameraSeesQr(Label(item, "880123"));
                Tap("Scan");
                Until("- Button \"" + item + " - " + Label(item, "880123") + "\"");
            }
            Until("Labels (3/3)");
            Tap("Back");
            Until("form: frmOnSite \"Mill Yard\"");
            Complete("Mill Yard");
            Until("form: frmJobList");
            string report = device.Received("UpdateLegReport", "&StartCompleteTimestamp=6");
            Assert.Contains("LegKey=11003&", report);
            Assert.Matches("&startBarcodes=[^&]*2/" + Label(2, "880123") + "/", report);
        }
    

        /// <summary>A job's own (company-supplied) labels: the camera's scan ticks its item, the same label typed by Manual Entry is
        /// refused as already scanned.</summary>
        [Fact]
        public void CompanyLabelScannedTwiceRefused()
        {
            device.CameraSeesQr("5012345678917");
            OnSite("Cash Carry");
            Tap("POD");
            Until("  - Button \"Item 1\"\n  - Button \"Item 2\"");
            Tap("Scan");
            Until("  - Button \"Item 1\"\n  - Button \"2 - 5012345678917\"");
            device.Type("Manual Entry", "5012345678917");
            Until("mbrLabel TextView \"Barcode has already been scanned\"");
            Tap("OK");
            Until("  - Button \"2 - 5012345678917\"");
        }

        /// <summary>The user (pnavarro of SWIFTPARCEL unless named) logs on; Jobs, Today's Jobs, the job: its details.</summary>
        void JobDetails(string job, string user = "pnavarro", string password = "9753", string company = "SWIFTPARCEL")
        {
            device.LogOn(user, password, company);
            Tap("Jobs");
            Until("form: frmJobOptions");
            Tap("Today's Jobs");
            Until("Button \"" + job + "\"");
            Tap(job);
            Until("mbrOnSiteButton Button \"On Site\"");
        }

        /// <summary>A job with completion checks: after the confirm the vehicle details (OK once both are in), the check list, the
        /// declaration and the driver's signature; ReportVehicleCheck names the leg, then the completion leg report goes.</summary>
        [Fact]
        public void CompletionChecksBeforeTheLegReport()
        {
            JobDetails("Canal Store");
            Tap("On Site");
            Until("Please confirm that you are definitely on site at Canal Store");
            Tap("mbrButton2");
            Until("form: frmOnSite \"Canal Store\"");
            Tap("Complete");
            Until("Please confirm that you are definitely complete at Canal Store");
            Tap("mbrButton2");
            Until("mbrCabEntryButton_Button Button \"Enter Registration\"");
            device.Type("mbrCabEntryButton_Button", "SP19VAN");
            device.Pick("mbrTrailerEntryButton_Button", "NONE");
            Until("mbrOkButton Button \"OK\"");
            Tap("mbrOkButton");
            Until("  - Button \"Load area\"");
            Tap("Load area");
            Until("  - Button \"Defect\"\n  - Button \"OK\"");
            Tap("OK");
            Until("I confirm that all required vehicle checks have been performed");
            Tap("Confirm");
            Until("Is the vehicle safe and roadworthy?");
            Tap("Yes");
            Until("  - Button \"Paz Navarro\"\n  - Button \"Sign\"");
            Tap("Sign");
            Until("mbrSignature SignaturePadView");
            Assert.Equal("", Run("draw mbrSignature 20,40 60,80 100,40 140,80"));
            Tap("mbrOkButton");
            Until("form: frmJobList");
            Assert.Contains("&Cab=SP19VAN&Trailer=NONE&", device.Received("ReportVehicleCheck", "&LegID=11009&"));
            Assert.Contains("LegKey=11009&", device.Received("UpdateLegReport", "&StartCompleteTimestamp=6"));
        }

        /// <summary>Navigate with no maps app says so; with Google Maps installed it sends the google.navigation: intent; on a ZenmeFen
        /// PRO 8275 the NavApp plans the trip and its app is launched.</summary>
        [Fact]
        public void NavigateToTheJob()
        {
            JobDetails("Lock Works");
            Tap("Navigate");
            Until("toast: Please install a maps application");
            Run("install com.google.android.apps.maps Maps");
            Tap("Navigate");
            Until("intent: Intent { act=android.intent.action.VIEW dat=google.navigation:q=53.42,-2.97 }");
            Run("model ZenmeFen PRO 8275");
            Run("install com.zenmefen.navpad.navapp NavApp");
            Tap("Navigate");
            Until("intent: Intent { act=android.intent.action.MAIN pkg=com.zenmefen.navpad.navapp }");
        }

        /// <summary>The pre-completion "No" opens the non-completion report: no reason, "Other" without notes and no call to the
        /// office are refused; the call dialled and made (the call state the host gives) goes with the reason and notes in ReportNoAccess.</summary>
        [Fact]
        public void CannotCompleteReport()
        {
            JobDetails("Parcel Hub");
            Tap("On Site");
            Until("Please confirm that you are definitely on site at Parcel Hub");
            Tap("mbrButton2");
            Until("form: frmOnSite \"Parcel Hub\"");
            Tap("Complete");
            Until("mbrLabel TextView \"Are you able to complete the job?\"");
            Tap("No");
            Until("mbrCallButton Button \"Call Office\"");
            foreach (var (step, message) in new[] { ("", "Please enter a reason before sending this report."),
                ("Other", "Because the reason Other has been selected you cannot leave the Notes section blank"),
                ("Gate locked", "A site contact is avaliable. Please call them before sending this report") })
            {
                if (step == "Other") device.Pick("mbrReasonsEntryButton_Button", "Other");
                if (step == "Gate locked") device.Type("mbrNotesEntryButton_Button", "Gate locked");
                Until("form: frmJobCannotComplete");
                if (step != "") Until("Button \"" + step + "\"");
                Tap("Send");
                Until("mbrLabel TextView \"" + message + "\"");
                Tap("OK");
            }
            Until("form: frmJobCannotComplete");
            Tap("Call Office");
            Until("intent: Intent { act=android.intent.action.DIAL dat=tel:01632960050 }");
            Run("install com.NorreLio Lockdown"); // the app hears the phone's call state through Lockdown
            Run("call offhook 01632960050");
            Run("wait 2500");
            Run("call idle");
            Run("wait 1500");
            Tap("Send");
            Until("form: frmJobList");
            string report = device.Received("ReportNoAccess", "DK=SWIFTPARCEL&");
            Assert.Contains("&LegID=11005&Reason=Other&Notes=Gate%20locked&", report);
            Assert.Contains("&callNumbers=01632960050&callDurations=00:00:0", report);
        }
    }

    /// <summary>The document scanner (Act_Scan2, OpenCV) from the on-site POD, in the test process as the x64 runner needs
    /// (the "Device" collection): the camera sees a page, Scan, Save, Finish; Complete queues the scan as an image and the
    /// completion leg report goes. Logs off at the end, so the next in-process test finds the welcome screen.</summary>
    [Collection("Device")]
    public sealed class DocumentScanTests : IClassFixture<ServerFixture>
    {
        readonly ServerFixture server;
        public DocumentScanTests(ServerFixture server) { this.server = server; }

        static AndroidHost.Device device;

        /// <summary>Runs the command; a tap comes 250 ms after the last command, as the app ignores taps 200 ms apart.</summary>
        static string Run(string command) => device.Run(command.StartsWith("tap ") ? "wait 250" : "") + device.Run(command);

        /// <summary>Lets the device run until screen shows the text (at most 60 s; 15 minutes for the scanner, slow when emulated).</summary>
        static string Until(string text, int seconds = 60)
        {
            string screen = "";
            for (var end = DateTime.Now.AddSeconds(seconds); !(screen = Run("screen")).Contains(text) && DateTime.Now < end;) Run("wait 100");
            Assert.Contains(text, screen);
            return screen;
        }

        [OpenCvFact]
        public void ScannedDocumentQueuedAtCompletion()
        {
            var pixels = new int[2592 * 1944]; // the camera's landscape frame: a light page on a dark desk
            for (int y = 0; y < 1944; y++)
                for (int x = 0; x < 2592; x++) pixels[y * 2592 + x] = Math.Abs(x - 1296) < 800 && Math.Abs(y - 972) < 560 ? (y % 40 < 8 ? unchecked((int)0xFF282828) : unchecked((int)0xFFE6E6E6)) : unchecked((int)0xFF1E1E1E);
            var lens = Bitmap.CreateBitmap(2592, 1944, Bitmap.Config.Argb8888);
            lens.SetPixels(pixels, 0, 2592, 0, 0, 2592, 1944);
            string picture = Path.Combine(Path.GetTempPath(), Guid.NewGuid() + ".png");
            using (var file = File.Create(picture)) lens.Compress(Bitmap.CompressFormat.Png, 100, file);
            Android.App.DeviceHost.CameraImage = picture;
            device ??= new AndroidHost.Device();
            server.PointApp();
            foreach (string left in new TsPlatform.PlatformDirectory(TelveTix.frmOnSite.ScannedDocumentsPath).GetFilesWithExtension("*.jpg"))
                new TsPlatform.PlatformFile(left).Delete(); // no scan left waiting by an earlier scanner test (it would go with this job)
            if (TelveTix.TsForm.TopLevelForm == null) Until("form: frmTop");
            TelveTix.TsForm.TopLevelForm.Show();
            Until("activity: Act_Top");
            Run("tap mbrLogonButton");
            Until("form: frmLogon");
            foreach (var (entry, name, text) in new[] { ("mbrUsernameEntryButton", "Username", "kdrake"), ("mbrPasswordEntryButton", "Password", "2580"), ("mbrCompanyButton", "Company", "ACMEHAUL") })
            {
                Run("tap " + entry + "_Button");
                string screen = "";
                for (var end = DateTime.Now.AddSeconds(60); (screen = Run("screen")).Contains("form: frmLogon") && DateTime.Now < end;) Run("wait 100");
                if (screen.Contains("form: SelectForm")) Run("tap New " + name); // the names of other tests' logons listed
                Until("activity: Act_KeyboardForm");
                Run("type MbrValueLabel " + text);
                Run("tap mbrOkButton");
                Until("form: frmLogon");
            }
            Run("tap mbrLogonButton");
            Until("mbrMoreButtonFullWidth Button \"More\"");
            Run("tap Jobs");
            Until("form: frmJobOptions");
            Run("tap Today's Jobs");
            Until("Button \"Print Works\"");
            Run("tap Print Works");
            Until("mbrOnSiteButton Button \"On Site\"");
            Run("tap On Site");
            Until("Please confirm that you are definitely on site at Print Works");
            Run("tap mbrButton2");
            Until("form: frmOnSite \"Print Works\"");
            Run("tap POD");
            Until("scanner2_btn_left Button \"Scan\"", 900);
            Run("tap Scan");
            Until("scanner2_btn_left Button \"Save\"", 900);
            Run("tap Save");
            Until("scanner2_btn_right Button \"Finish\"", 900);
            Run("tap Finish");
            Until("form: frmOnSite \"Print Works\"", 120);
            Run("tap Complete");
            Until("Please confirm that you are definitely complete at Print Works");
            Run("tap mbrButton2");
            Until("form: frmJobList");
            for (int i = 0; i < 180 && server.Request("UpdateLegReport")?.Contains("&StartCompleteTimestamp=6") != true; i++) Run("wait 1000");
            Assert.Contains("LegKey=11007&", server.Request("UpdateLegReport"));
            Assert.Contains("&StartCompleteTimestamp=6", server.Request("UpdateLegReport"));
            Assert.Contains("SignatureField=fldPocString&ImageCount=1&", server.Request("UpdateLegReport"));
            string pod = File.ReadAllText(Path.Combine(server.Received, "uploads", "Signatures", "ACMEHAUL11007fldPocString.sig")).Trim();
            Assert.Matches(@"^~ACMEHAUL11007-REF-KD1005_0\.N\.jpg$", pod); // the POD string names the scan
            Assert.Contains("PictureName=" + pod.TrimStart('~') + "&", server.Request("SendPicture"));
            Assert.Contains("&Subfolder=Scans&", server.Request("SendPicture"));
            Assert.True(new FileInfo(Path.Combine(server.Received, "uploads", "Signatures", "Scans", pod.TrimStart('~'))).Length > 10000);
            Run("tap Back");
            Until("form: frmJobOptions");
            Run("tap Back");
            Until("mbrMoreButtonFullWidth Button \"More\"");
            Run("tap Logoff");
            Until("form: frmLogoff");
            Run("tap Enter Night Out");
            Until("form: SelectForm \"Night Out\"");
            Run("tap No");
            Until("Button \"No\"\n  - Button \"Logoff\"");
            Run("tap Logoff");
            Until("activity: Act_Top", 120);
        }
    }
}
