using System;
using System.IO;
using Bitmap = Android.Graphics.Bitmap;
using Color = Android.Graphics.Color;
using Xunit;

namespace QuadaBex.Tests
{
    /// <summary>J16-J19, J22, J23, J26: what happens at the customer's site, from the app's start as a driver does it (ACMEHAUL kdrake, each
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
            device.LogOn("kdrake", "2580", "ACMEHAUL");
            Tap("Jobs");
            Until("form: frmJobOptions");
            Tap("Today's Jobs");
            Until("Button \"" + job + "\"");
            Tap(job);
            Until("mbrOnSiteButton Button \"On Site\"");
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

        /// <summary>J16: POD, the server's disclaimer, the customer's e-mail and name, OK without signing refused, the strokes drawn, the
        /// feedback question answered; at completion the leg report names the signature and the answer, the signature file is uploaded.</summary>
        [Fact]
        public void J16_CustomerSignatureGoesWithCompletion()
        {
            OnSite("Depot");
            Tap("POD");
            Assert.Contains("mbrMainMessage TextView \"Goods are signed for as seen, not as checked\"", Until("form: frmDisclaimer"));
            Tap("mbrOKButton");
            Assert.Contains("  - Button \"Goods collected in good condition\"", Until("form: frmSignature"));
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

        /// <summary>J18: the photo POD takes the camera's picture, stamps it, uploads it ("Image Saved") and names it in the leg report.</summary>
        [Fact]
        public void J18_PhotoPodUploadedAndReported()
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
    

        /// <summary>J22: a container number with a wrong ISO 6346 check digit is questioned at Complete (No goes back), the right one
        /// completes: the completion leg report carries the complete time and the container number.</summary>
        [Fact]
        public void J22_ContainerCheckDigitThenComplete()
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

        /// <summary>J19: the labels POD scans what the camera sees: a wrong check digit, another job's label and an item past 250 are
        /// refused, a good label is counted (n/m); Back records them; Complete wants them all (the POD), then they go with the completion
        /// leg report.</summary>
        [Fact]
        public void J19_LabelsCheckedCountedAndReported()
        {
            device.CameraSeesQr(Label(1, "880123"));
            OnSite("Mill Yard");
            Tap("POD");
            Assert.Contains("  - Button \"1 - Not captured\"\n  - Button \"2 - Not captured\"\n  - Button \"3 - Not captured\"", Until("form: frmJobBarcodes \"Labels\""));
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
            Assert.Contains("- Button \"2 - " + Label(2, "880123") + "\"", Until("Labels (1/3)"));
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
            Assert.Matches("&startBarcodes=[^&]*2/" + Label(2, "880123") + "/", device.Received("UpdateLegReport", "LegKey=11003&"));
        }
    

        /// <summary>pnavarro (SWIFTPARCEL) logs on; Jobs, Today's Jobs, the job: its details.</summary>
        void JobDetails(string job)
        {
            device.LogOn("pnavarro", "9753", "SWIFTPARCEL");
            Tap("Jobs");
            Until("form: frmJobOptions");
            Tap("Today's Jobs");
            Until("Button \"" + job + "\"");
            Tap(job);
            Until("mbrOnSiteButton Button \"On Site\"");
        }

        /// <summary>J26: Navigate with no maps app says so; with Google Maps installed it sends the google.navigation: intent; on a ZenmeFen
        /// PRO 8275 the NavApp plans the trip and its app is launched.</summary>
        [Fact]
        public void J26_NavigateToTheJob()
        {
            JobDetails("Lock Works");
            Tap("Navigate");
            Until("toast: Please install a maps application");
            Run("install com.google.android.apps.maps Maps");
            Tap("Navigate");
            Assert.Contains("toast: Launching Maps\nintent: Intent { act=android.intent.action.VIEW dat=google.navigation:q=53.42,-2.97 }", Until("intent:"));
            Run("model ZenmeFen PRO 8275");
            Run("install com.zenmefen.navpad.navapp NavApp");
            Tap("Navigate");
            Assert.Contains("toast: Launching Maps\nintent: Intent { act=android.intent.action.MAIN pkg=com.zenmefen.navpad.navapp }", Until("intent:"));
        }

        /// <summary>J23: the pre-completion "No" opens the non-completion report: no reason, "Other" without notes and no call to the
        /// office are refused; the call dialled and made (the call state the host gives) goes with the reason and notes in ReportNoAccess.</summary>
        [Fact]
        public void J23_CannotCompleteReport()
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
}
