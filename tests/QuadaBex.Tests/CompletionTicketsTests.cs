using System;
using Xunit;

namespace QuadaBex.Tests
{
    /// <summary>Tickets at Complete and the PIN mode, from the app's start (ACMEHAUL hbarlow, tickets switched on; hscanlon, tickets scanned
    /// on deliveries; hpinnock, PIN 8642 and two legs), checking what the server stand-in received.</summary>
    [Collection("Tickets")]
    public sealed class CompletionTicketsTests : IClassFixture<ServerFixture>, IDisposable
    {
        readonly ServerFixture server;
        readonly HostProcess device;
        public CompletionTicketsTests(ServerFixture server) { this.server = server; device = new HostProcess(server); }

        public void Dispose() => device.Dispose();

        void Tap(string view) => device.Tap(view);
        string Until(string text) => device.Until(text);

        /// <summary>On site at the stop, then Complete: the ticket's keyboard (no OK while empty, no Back), its answer, the yes/no, the
        /// second answer, the confirm.</summary>
        void CompleteWithTicket(string stop, string ticketTitle, string ticket, string question, string secondTitle, string second)
        {
            Tap(stop);
            Until("mbrOnSiteButton Button \"On Site\"");
            Tap("On Site");
            Until("Please confirm that you are definitely on site at " + stop);
            Tap("mbrButton2");
            Until("form: frmOnSite \"" + stop + "\"");
            Tap("Complete");
            string keyboard = Until("activity: Act_KeyboardForm");
            Assert.Contains("tv_ScreenTitle TextView \"Enter " + ticketTitle + "\"", keyboard);
            Assert.DoesNotContain("mbrOkButton", keyboard); // no empty ticket, and no way back
            Assert.DoesNotContain("Back", keyboard);
            device.Run("type MbrValueLabel " + ticket);
            Tap("mbrOkButton");
            Until("mbrLabel TextView \"" + question + "\"");
            Tap("Yes");
            Assert.Contains("tv_ScreenTitle TextView \"Enter " + secondTitle + "\"", Until("activity: Act_KeyboardForm"));
            device.Run("type MbrValueLabel " + second);
            Tap("mbrOkButton");
            Until("Please confirm that you are definitely complete at " + stop);
            Tap("mbrButton2");
            Until("form: frmJobList");
        }

        /// <summary>With the server's ticket button on, Complete asks a collection ticket and the customer's ticket at the
        /// collection, a tip ticket and the weight at the delivery (numeric entry: the letters typed are not taken); each goes as the
        /// status of its completion leg report.</summary>
        [Fact]
        public void TicketsAtCollectionAndDelivery()
        {
            device.LogOn("hbarlow", "1606", "ACMEHAUL");
            Tap("Jobs");
            Until("form: frmJobOptions");
            Tap("Today's Jobs");
            Until("Button \"Tip Site\"");
            CompleteWithTicket("Quarry", "Collection Ticket", "4711", "Has the customer issued you a ticket?", "Customer ticket", "C889");
            Assert.Contains("LegKey=16001&", device.Received("UpdateLegReport", "&SignatureField=fldPocString&"));
            Assert.Contains("&SignatureSubmitStatus=4711~889&", server.Request("UpdateLegReport"));
            CompleteWithTicket("Tip Site", "Tip Ticket", "5120", "Do you need to enter a weight?", "Weight", "18.4");
            Assert.Contains("&SignatureSubmitStatus=5120~18.4&", device.Received("UpdateLegReport", "&SignatureField=fldPodString&"));
        }

        /// <summary>Tickets scanned on deliveries only (hscanlon): the collection completes without one; at the delivery, with the
        /// camera refused, Complete asks the ticket, then says the permission is missing and stays on site; once it is allowed, Complete
        /// opens the scanner.</summary>
        [Fact]
        public void ScannedTicketNeedsTheCamera()
        {
            device.LogOn("hscanlon", "1608", "ACMEHAUL");
            Tap("Jobs");
            Until("form: frmJobOptions");
            Tap("Today's Jobs");
            Until("Button \"Weighbridge\"");
            Tap("Ferry Yard");
            Until("mbrOnSiteButton Button \"On Site\"");
            Tap("On Site");
            Until("Please confirm that you are definitely on site at Ferry Yard");
            Tap("mbrButton2");
            Until("form: frmOnSite \"Ferry Yard\"");
            Tap("Complete"); // a collection: no ticket
            Until("Please confirm that you are definitely complete at Ferry Yard");
            Tap("mbrButton2");
            Until("form: frmJobList");
            Tap("Weighbridge");
            Until("mbrOnSiteButton Button \"On Site\"");
            Tap("On Site");
            Until("Please confirm that you are definitely on site at Weighbridge");
            Tap("mbrButton2");
            Until("form: frmOnSite \"Weighbridge\"");
            device.Run("deny CAMERA");
            Tap("Complete");
            Until("mbrLabel TextView \"Please scan your ticket\"");
            Tap("OK");
            Until("mbrLabel TextView \"The Camera permission has not been allowed. This is required for you to be able to scan a document.");
            Tap("OK");
            Until("activity: Act_OnSite\nform: frmOnSite \"Weighbridge\"");
            device.Run("grant CAMERA");
            Tap("Complete");
            Until("mbrLabel TextView \"Please scan your ticket\"");
            Tap("OK");
            Until("form: frmScanner \"Scanner\"");
        }

        /// <summary>A PIN logon whose answer names a job opens the simple job list with all the driver's legs; completing the
        /// first leg's delivery sends its leg report (with the PIN), and the leg in progress the status reports give moves on to the
        /// next leg.</summary>
        [Fact]
        public void PinModeGoesOnToTheNextLeg()
        {
            device.Boot();
            Tap("Logon");
            Until(HostProcess.LogonScreen);
            device.Type("mbrCompanyButton_Button", "ACMEHAUL");
            Until(HostProcess.LogonScreen);
            device.Type("PIN Logon", "8642");
            Assert.Contains("form: frmSimpleJobList \"Jobs\"", Until("  - Button \"Wharf\"\n  - Button \"Mill Lane\"\n  - Button \"Depot\"\n"));
            Tap("Wharf");
            Until("  - Button \"On Site\"");
            Tap("On Site");
            Until("Please confirm that you are definitely on site at Wharf");
            Tap("mbrButton2");
            Until("form: frmSimpleJobList");
            Tap("Wharf");
            Until("  - Button \"Complete\"");
            Tap("Complete");
            Until("Please confirm that you are definitely complete at Wharf");
            Tap("mbrButton2");
            Until("form: frmSimpleJobList");
            string report = device.Received("UpdateLegReport", "&SignatureField=fldPodString&");
            Assert.Contains("UK=1602&LegKey=16002&", report);
            Assert.Contains("&pin=8642&", report);
            for (int i = 0; i < 180 && server.Request("UpdateStatusReport")?.Contains("&LegInProgress1_1=16003&") != true; i++) device.Run("wait 1000");
            Assert.Matches("UK=1602&.*&LegInProgress1_1=16003&", server.Request("UpdateStatusReport") ?? "(none)");
        }
    }
}
