using System;
using Xunit;

namespace QuadaBex.Tests
{
    /// <summary>The driver's jobs from the list to the on-site screen, and the deep link, each test
    /// on a device of its own process (HostProcess) against the class's server stand-in, whose legs keep what the app reports.
    /// Sample users: ACMEHAUL dkowalski (status options, load lines, late/delay reasons, payment), NORTHFREIGHT rmorgan (error types,
    /// jobs NF9001 and NF9002 for the deep link).</summary>
    [Collection("Jobs")]
    public sealed class JobsTests : IClassFixture<ServerFixture>, IDisposable
    {
        readonly ServerFixture server;
        readonly HostProcess device;
        public JobsTests(ServerFixture server) { this.server = server; device = new HostProcess(server); }

        public void Dispose() => device.Dispose();

        string Run(string command) => device.Run(command);
        /// <summary>A tap, a user's moment after the last one, once the view is shown (at most 60 s).</summary>
        void Tap(string view)
        {
            string output = "";
            for (int i = 0; i < 240 && (output = Run("wait 250\ntap " + view)).StartsWith("no view "); i++) { }
            Assert.Equal("", output);
        }
        string Until(string text) => device.Until(text);

        /// <summary>dkowalski logs on and opens Today's Jobs.</summary>
        void TodaysJobs()
        {
            device.LogOn("dkowalski", "3141", "ACMEHAUL");
            Tap("Jobs");
            Until("form: frmJobOptions \"Jobs\"");
            Tap("Today's Jobs");
            Until("mbrBottomRightButton Button");
        }

        /// <summary>Lets the device run until screen shows one of the texts (at most 60 s) and returns that screen.</summary>
        string UntilAny(params string[] texts)
        {
            string screen = "";
            for (int i = 0; i < 600 && !Array.Exists(texts, (screen = Run("screen")).Contains); i++) Run("wait 100");
            Assert.True(Array.Exists(texts, screen.Contains), screen);
            return screen;
        }

        /// <summary>Lets the device run until a request the server received for the page holds all the parts (at most 90 s).</summary>
        string ReceivedWith(string page, params string[] parts)
        {
            for (int i = 0; i < 90; i++)
            {
                foreach (string file in System.IO.Directory.GetFiles(server.Received, "*_" + page + ".txt"))
                {
                    string request = System.IO.File.ReadAllText(file);
                    if (Array.TrueForAll(parts, request.Contains)) return request;
                }
                Run("wait 1000");
            }
            throw new Xunit.Sdk.XunitException("no " + page + " with " + string.Join(", ", parts));
        }

        /// <summary>Taps the stop in the job list and, unless an earlier test left it on site, arrives there.</summary>
        string OnSite(string stop)
        {
            Tap(stop);
            if (UntilAny("form: frmOnSite \"" + stop + "\"", "form: frmJobDetails \"" + stop + "\"").Contains("frmJobDetails"))
            {
                Tap("mbrOnSiteButton");
                Until("Please confirm that you are definitely on site at " + stop);
                Tap("mbrButton2");
            }
            return Until("activity: Act_OnSite\nform: frmOnSite \"" + stop + "\"");
        }

        /// <summary>Taps the entry and types the text on the keyboard screen.</summary>
        void Type(string entry, string text) => device.Type(entry, text);

        /// <summary>Taps the entry and, once its list shows the option, picks it and lets the device run until the list has closed.</summary>
        void Pick(string entry, string option)
        {
            Until(entry);
            Tap(entry);
            Assert.Contains("form: SelectForm", Until("  - Button \"" + option + "\"\n"));
            Tap(option);
            for (int i = 0; i < 600 && Run("screen").Contains("form: SelectForm"); i++) Run("wait 100");
        }

        [Fact]
        public void JobListsRefreshAndTapByState()
        {
            device.LogOn("dkowalski", "3141", "ACMEHAUL");
            Tap("Jobs");
            Assert.Contains("form: frmJobOptions \"Jobs\"", Until("  - Button \"Today's Jobs\"\n  - Button \"Other Days\"\n  - Button \"Refresh Jobs\"\n  - Button \"All Jobs\""));
            Tap("Refresh Jobs");
            Until("mbrLabel TextView \"Jobs have been refreshed\"");
            Assert.Contains("DK=ACMEHAUL&V=1.0A&UK=1001", server.Request("GetAssignedLegs"));
            Tap("OK");
            Until("form: frmJobOptions");
            Tap("Other Days");
            Until("form: frmJobDayList \"Other Days\"");
            Tap(DateTime.Today.AddDays(1).DayOfWeek.ToString() + " " + DateTime.Today.AddDays(1).Day + Ordinal(DateTime.Today.AddDays(1).Day));
            Assert.Contains("form: frmJobList", Until("  - Button \"Depot\"\n  - Button \"Kilnworth\"\n"));
            Tap("mbrUpButton");
            Until("form: frmJobDayList");
            Tap("mbrUpButton");
            Until("form: frmJobOptions");
            Tap("Today's Jobs");
            Assert.Contains("mbrBottomRightButton Button \"Short Name\"", Until("  - Button \"Kiln Yard\"\n  - Button \"Yard\"\n"));
            Tap("mbrBottomRightButton");
            Assert.Contains("mbrBottomRightButton Button \"Long Name\"", Until("  - Button \"Kilnworth Builders Merchant, Brick Lane,...\""));
            Tap("mbrBottomRightButton");
            Until("  - Button \"Kiln Yard\"");
            Tap("Kiln Yard"); // done: the completed job's details
            Until("form: frmCompletedJobDetails \"Kiln Yard\"");
            Tap("mbrUpButton");
            Until("mbrBottomRightButton Button \"Short Name\"");
            Tap("Yard"); // not done: the job details
            Until("activity: Act_JobDetails\nform: frmJobDetails \"Yard\"");
        }

        static string Ordinal(int day) => day % 10 == 1 && day != 11 ? "st" : day % 10 == 2 && day != 12 ? "nd" : day % 10 == 3 && day != 13 ? "rd" : "th";

        [Fact]
        public void AcceptOneJobThenAllThenAllAccepted()
        {
            device.LogOn("dkowalski", "3141", "ACMEHAUL");
            Tap("Jobs");
            Until("form: frmJobOptions");
            Tap("Accept Jobs");
            Until("form: frmJobAcceptanceDayList \"Accept Jobs\"");
            Tap(DateTime.Today.DayOfWeek.ToString() + " " + DateTime.Today.Day + Ordinal(DateTime.Today.Day));
            Until("  - Button \"Accept All Jobs\"");
            Tap("Kilnworth");
            Until("Are you sure you want to accept this job?");
            Tap("mbrButton2");
            ReceivedWith("UpdateLegReport", "LegKey=10002&", "AcceptedFlag=True&");
            Until("form: frmJobAcceptanceList");
            Tap("Accept All Jobs");
            Until("Are you sure you want to accept All Jobs?");
            Tap("mbrButton2");
            ReceivedWith("UpdateLegReport", "LegKey=10001&", "AcceptedFlag=True&");
            Until("form: frmJobAcceptanceList");
            Tap("Accept All Jobs");
            Until("mbrLabel TextView \"All of the Jobs have already been Accepted\"");
        }

        /// <summary>The simple job list through the deep link, and the pre-job checks button (job NF9002: a chilled delivery with a Pre-Job check folder,
        /// an export collection); logged off, the link again (job NF9001) ending in a separator logs on the same way.</summary>
        [Fact]
        public void DeepLinkLogsOnToSimpleListCtnAndSeal()
        {
            device.Boot();
            Run("launch quadabex://username=rmorgan&password=8080&company=NORTHFREIGHT&job=NF9002");
            Assert.Contains("form: frmSimpleJobList \"Jobs\"",
                Until("  - Button \"Hub\"\n  - Button \"Bakery\"\n  - Button \"Hub Yard\"\n  - Button \"Port\"\n  mbrUpButton Button \"Back\""));
            Assert.Contains("b=rmorgan&c=8080", server.Request("LogonAndGet"));
            Tap("Bakery");
            Assert.Contains("form: frmJobDetails \"Bakery\"", Until("  mbrPreJobChecksButton Button \"Pre-Job Checks\"\n"));
            Tap("mbrUpButton");
            Until("form: frmSimpleJobList");
            Tap("Hub Yard");
            Until("  - Button \"Details\"\n  - Button \"On Site\"");
            Tap("On Site");
            Until("Please confirm that you are definitely on site at Hub Yard");
            Tap("mbrButton2");
            ReceivedWith("UpdateLegReport", "LegKey=10104&StartOnSiteTimestamp=6");
            Until("form: frmSimpleJobList");
            Tap("Hub Yard");
            Until("  - Button \"Details\"\n  - Button \"CTN & Seal\"");
            Tap("CTN & Seal");
            Assert.Contains("form: frmContainerAndSeal \"Container & Seal Numbers\"",
                Until("  - Button \"Enter Container Number\"\n  - TextView \"Seal Number\"\n  - Button \"Enter Seal Number\"\n  - Button \"OK\""));
            Tap("mbrUpButton");
            Until("form: frmOnSite \"Hub Yard\"");
            Tap("mbrUpButton");
            Until("form: frmSimpleJobList");
            Tap("mbrUpButton");
            Until("form: frmLogoff");
            Pick("Enter Night Out", "No");
            Tap("Logoff");
            Until("activity: Act_Top");
            Run("launch quadabex://username=rmorgan&password=8080&company=NORTHFREIGHT&job=NF9001&"); // the last item is empty: no "="
            Assert.Contains("form: frmSimpleJobList \"Jobs\"", Until("  - Button \"Hub\"\n  - Button \"Bakery\"\n  - Button \"Bakery\"\n  - Button \"Hub\"\n"));
        }

        [Fact]
        public void JobDetailsLoadLinesSmsAndSequence()
        {
            TodaysJobs();
            Tap("Riverside");
            string details = Until("activity: Act_JobDetails\nform: frmJobDetails \"Riverside\"");
            Assert.Contains("  mbrInstructionsValueButton Button \"09:30 - 10:00 Deliver\"\n", details);
            Assert.Contains("  mbrETAButton Button \"Options\"\n", details);
            Assert.Contains("  mbrJobDetails2_Label TextView \"Reference\"\n  mbrJobDetails2_Button Button \"RF-1|RF-2|RF-3\"\n", details);
            Tap("mbrJobDetails1_Button");
            Until("mbrMessageLabel TextView \"10 x pallets dry goods\\n\\n4 x chilled cages\\n\\n2 x returns\"");
            Tap("mbrUpButton");
            Until("form: frmJobDetails \"Riverside\"");
            Tap("mbrWarningPhone");
            Until("advising that you will be with them shortly");
            Tap("mbrButton2");
            Until("intent: Intent { act=android.intent.action.VIEW dat=sms:07700 900441");
            Type("mbrSequenceNumber_Button", "3");
            ReceivedWith("AdjustLegSequenceNumber", "UK=1001&LegID=10001&SequenceNumber=");
        }

        [Fact]
        public void OnSiteStatusAndLoadLimit()
        {
            TodaysJobs();
            string onSite = OnSite("Riverside Returns");
            Assert.Contains("mbrTimeOnSite_v2LLegend TextView \"Time On Site\"", onSite);
            Assert.Contains("  mbrStatus_Label TextView \"Status\"\n  mbrStatus_Button Button \"Collected OK\"", onSite);
            ReceivedWith("UpdateLegReport", "LegKey=10002&StartOnSiteTimestamp=6");
            Pick("mbrStatus_Button", "Part load");
            Until("mbrStatus_Button Button \"Part load\"");
            Type("mbrContainerNumber_Button", new string('L', 51));
            Until("mbrLabel TextView \"Load field is limited to 50 characters\"");
            ReceivedWith("UpdateLegReport", "LegKey=10002&", "ContainerNumber=" + new string('L', 51) + "&");
        }

        [Fact]
        public void ErrorDetailsOkOnceAllChosen()
        {
            device.Boot();
            Run("launch quadabex://username=rmorgan&password=8080&company=NORTHFREIGHT&job=NF9001");
            Until("form: frmSimpleJobList \"Jobs\"");
            Tap("Hub");
            Until("  - Button \"On Site\"");
            Tap("On Site");
            Until("Please confirm that you are definitely on site at Hub");
            Tap("mbrButton2");
            Until("form: frmSimpleJobList");
            Tap("Hub");
            Until("  - Button \"Details\"");
            Tap("Details");
            Assert.Contains("  mbrTrailerEntryLabel TextView \"Trailer\"\n  mbrTrailerEntryButton Button \"Enter Trailer\"\n", Until("activity: Act_OnSite\nform: frmOnSite \"Hub\""));
            Tap("mbrOptionsButton");
            Until("  - Button \"Error\"");
            Tap("Error");
            Until("  - Button \"New\"");
            Tap("New");
            Until("form: SelectForm \"Error for\"");
            Tap("Yeast 4 boxes");
            string errorDetails = Until("  - Button \"Enter Urgency\"\n");
            Assert.Contains("form: frmErrorDetails \"Error Details\"", errorDetails);
            Assert.DoesNotContain("Button \"OK\"", errorDetails);
            Type("Enter Quantity", "2");
            Pick("Enter Error type", "Missing");
            Assert.DoesNotContain("Button \"OK\"", Until("  - Button \"Missing\""));
            Pick("Enter Urgency", "High");
            Until("  - Button \"High\"\n  - Button \"OK\"");
            Tap("OK");
            Until("form: frmOnSite \"Hub\"");
        }

        [Fact]
        public void DelayAdviceNeedsReasonThenSent()
        {
            TodaysJobs();
            OnSite("Depot");
            Tap("mbrOptionsButton");
            Until("  - Button \"Delay\"");
            Tap("Delay");
            Until("form: frmDelayAdvice \"Delay Advice\"");
            Tap("Send Delay Advice");
            Until("mbrLabel TextView \"You must enter a Reason for the delay\"");
            Tap("OK");
            Until("form: frmDelayAdvice");
            Pick("Enter Reason", "Paperwork");
            Until("  - Button \"Paperwork\"");
            Tap("mbrUpButton");
            Until("Are you sure you want to back out without sending the Delay Advice?");
            Tap("mbrButton1");
            Until("form: frmDelayAdvice");
            Tap("Send Delay Advice");
            Until("mbrLabel TextView \"Delay Advice has been sent\"");
            Assert.Contains("UK=1001&LegKey=10001&", device.Received("SendDelayAdvice", "Reason1=Paperwork&"));
        }

        [Fact]
        public void PaymentPaidChangeShort()
        {
            TodaysJobs();
            OnSite("Depot");
            Tap("mbrOptionsButton");
            Until("  - Button \"Payment\"");
            Tap("Payment");
            Until("form: frmPayment \"Payment\"");
            Type("mbrPrice_Button", "7.35"); // pence amounts print as the app's runtime did: 15 significant digits (7.35 - 5 is 2.3499999999999996)
            Type("mbr5Pound", "1");
            Assert.Contains("mbr5Pound Button \"£5 x 1\"",
                Until("  mbrPaid_Button Button \"£5\"\n  mbrChange_Label TextView \"Change\"\n  mbrChange_Button Button \"£0\"\n  mbrShort_Label TextView \"Short\"\n  mbrShort_Button Button \"£2.35\""));
            Type("mbr5Pound", "2");
            Assert.Contains("mbr5Pound Button \"£5 x 2\"",
                Until("  mbrPaid_Button Button \"£10\"\n  mbrChange_Label TextView \"Change\"\n  mbrChange_Button Button \"£2.65\"\n  mbrShort_Label TextView \"Short\"\n  mbrShort_Button Button \"£0\""));
            Tap("mbrCancelButton");
            Until("Are you sure you want to cancel this payment ?");
            Tap("mbrButton1");
            Until("form: frmPayment");
            Tap("mbrAcceptButton");
            Until("form: frmOnSite \"Depot\"");
            Tap("mbrOptionsButton");
            Until("  - Button \"Payment\"");
            Tap("Payment");
            Until("form: frmPayment \"Payment\"");
            Type("mbrPrice_Button", "0.30"); // three 10p coins pay 30p exactly: no change (not 5.55E-17 of a pound), nothing short
            Type("mbr10Pence", "3");
            Assert.Contains("mbr10Pence Button \"10p x 3\"",
                Until("  mbrPaid_Button Button \"£0.3\"\n  mbrChange_Label TextView \"Change\"\n  mbrChange_Button Button \"£0\"\n  mbrShort_Label TextView \"Short\"\n  mbrShort_Button Button \"£0\""));
        }

        [Fact]
        public void LateAdviceNeedsReasonOneThenSent()
        {
            TodaysJobs();
            Tap("Riverside");
            Until("form: frmJobDetails \"Riverside\"");
            Tap("mbrETAButton");
            Until("  - Button \"ETA\"\n  - Button \"Late\"");
            Tap("Late");
            Until("form: frmLateAdvice \"Late Advice\"");
            Tap("Send Late Advice");
            Until("mbrLabel TextView \"You must enter Reason 1\"");
            Tap("OK");
            Until("form: frmLateAdvice");
            Pick("Enter Reason 1", "Traffic");
            Until("  - Button \"Traffic\"");
            Tap("Send Late Advice");
            Until("mbrLabel TextView \"Late Advice has been sent\"");
            Assert.Contains("UK=1001&LegKey=10001&EtaHour=", device.Received("SendLateAdvice", "Reason1=Traffic&Reason2=notapplicable&"));
        }

        [Fact]
        public void CompletedJobDetailsWithPostScan()
        {
            TodaysJobs();
            Tap("Kiln Yard");
            string completed = Until("activity: Act_AutoBridge\nform: frmCompletedJobDetails \"Kiln Yard\"");
            Assert.Contains("  mbrArrived_v2LLegend TextView \"Arrived\"\n  mbrArrived_v2RLegend TextView \"\"\n  mbrArrived_v2Time TextView \"00:05\"\n", completed);
            Assert.Contains("  mbrDeparted_v2LLegend TextView \"Departed\"\n  mbrDeparted_v2RLegend TextView \"\"\n  mbrDeparted_v2Time TextView \"00:20\"\n", completed);
            Assert.Contains("  mbrScanButton Button \"Scan\"\n", completed);
            Tap("mbrUpButton");
            Until("form: frmJobList");
            Tap("Yard");
            Until("form: frmJobDetails \"Yard\"");
        }

        [Fact]
        public void AddressContactAndDial()
        {
            TodaysJobs();
            Tap("Riverside");
            Until("form: frmJobDetails \"Riverside\"");
            Tap("mbrAddressButton");
            Assert.Contains("form: frmJobAddress \"Address\"",
                Until("mbrAddress TextView \"Riverside Foods\\n4 Mill Wharf\\nRiverford\\nRV1 4AB   \\n\\nContact:\\nSam Reed\\n\\nTel:\\n01632960441\\n07700900441\""));
            Tap("mbrDial");
            Until("  - Button \"07700900441\"");
            Tap("07700900441");
            Until("intent: Intent { act=android.intent.action.DIAL dat=tel:07700900441 }");
        }
    }
}
