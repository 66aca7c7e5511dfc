using System;
using System.IO;
using Xunit;

namespace QuadaBex.Tests
{
    /// <summary>POD and the non-completion report as the server's settings and the job's address vary them (SWIFTPARCEL ocastellan, double signature on), from
    /// the app's start, checking what the server stand-in received.</summary>
    [Collection("PodVariants")]
    public sealed class PodVariantsTests : IClassFixture<ServerFixture>, IDisposable
    {
        readonly ServerFixture server;
        readonly HostProcess device;
        public PodVariantsTests(ServerFixture server) { this.server = server; device = new HostProcess(server); }

        public void Dispose() => device.Dispose();

        void Tap(string view) => device.Tap(view);
        string Until(string text) => device.Until(text);

        /// <summary>ocastellan logs on; Jobs, Today's Jobs, the job, On Site, confirmed: the on-site screen.</summary>
        void OnSite(string job)
        {
            device.LogOn("ocastellan", "4826", "SWIFTPARCEL");
            Tap("Jobs");
            Until("form: frmJobOptions");
            Tap("Today's Jobs");
            Until("Button \"" + job + "\"");
            Tap(job);
            Until("mbrOnSiteButton Button \"On Site\"");
            Tap("On Site");
            Until("Please confirm that you are definitely on site at " + job);
            Tap("mbrButton2");
            Until("form: frmOnSite \"" + job + "\"");
        }

        /// <summary>Double signature: POD asks the customer's signature (the signatory asked at Sign), then the driver's (the
        /// driver's name given); at completion the leg report names the signature field and its file holds both, customer first.</summary>
        [Fact]
        public void DoubleSignatureCustomerThenDriver()
        {
            OnSite("Goods In");
            Tap("POD");
            Until("form: frmSignature \"Customer Signature\"");
            Tap("Sign");
            Until("tv_ScreenTitle TextView \"Enter Signatory\"");
            Assert.Equal("", device.Run("type MbrValueLabel Ada Brook"));
            Tap("mbrOkButton");
            Until("mbrSignature SignaturePadView");
            Assert.Equal("", device.Run("draw mbrSignature 20,40 60,80 100,40 140,80"));
            Tap("mbrOkButton");
            Assert.Contains("  - Button \"Orla Castellan\"\n  - Button \"Sign\"", Until("form: frmSignature \"Driver Signature\""));
            Tap("Sign");
            Until("mbrSignature SignaturePadView");
            Assert.Equal("", device.Run("draw mbrSignature 30,120 150,120"));
            Tap("mbrOkButton");
            Until("form: frmOnSite \"Goods In\"");
            Tap("Complete");
            Until("Please confirm that you are definitely complete at Goods In");
            Tap("mbrButton2");
            Until("form: frmJobList");
            Assert.Contains("LegKey=16200&", device.Received("UpdateLegReport", "SignatureField=fldPocString"));
            Assert.Matches(@"^Ada Brook\|[0-9|]+%Orla Castellan\|[0-9|]+$",
                File.ReadAllText(Path.Combine(server.Received, "uploads", "Signatures", "SWIFTPARCEL16200fldPocString.sig")).Trim());
        }

        /// <summary>Site contact: the job's address holds an 11-digit Tel:, so the report calls the site (not the office); the call
        /// dialled and made goes with the reason in ReportNoAccess.</summary>
        [Fact]
        public void CannotCompleteCallsTheSiteContact()
        {
            OnSite("Wharf Store");
            Tap("Complete");
            Until("mbrLabel TextView \"Are you able to complete the job?\"");
            Tap("No");
            Until("mbrCallButton Button \"Call site contact\"");
            device.Pick("mbrReasonsEntryButton_Button", "No access to site");
            Until("Button \"No access to site\"");
            Tap("Call site contact");
            Until("intent: Intent { act=android.intent.action.DIAL dat=tel:01632960062 }");
            device.Run("install com.NorreLio Lockdown");
            device.Run("call offhook 01632960062");
            device.Run("wait 2500");
            device.Run("call idle");
            device.Run("wait 1500");
            Tap("Send");
            Until("form: frmJobList");
            string report = device.Received("ReportNoAccess", "&LegID=16201&");
            Assert.Contains("&Reason=No%20access%20to%20site&", report);
            Assert.Contains("&callNumbers=01632960062&callDurations=00:00:0", report);
            Assert.Matches(@"&callTimes=\d\d:\d\d%20\S", report);
        }
    }
}
