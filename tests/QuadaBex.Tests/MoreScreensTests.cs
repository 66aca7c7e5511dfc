using System;
using System.IO;
using System.Linq;
using Xunit;

namespace QuadaBex.Tests
{
    /// <summary>The More menu's pictures, holidays, accident claim, expenses, unlocked apps and Live Help,
    /// from the app's start on a device of its own process, against the server stand-in. The tests are in two classes that run in
    /// parallel, as most wait for the outgoing queue (every 60 s).</summary>
    public abstract class MoreScreensDevice : IDisposable
    {
        protected readonly ServerFixture server;
        protected readonly HostProcess device;
        protected MoreScreensDevice(ServerFixture server) { this.server = server; device = new HostProcess(server); }

        public void Dispose() => device.Dispose();

        protected string Run(string command) => device.Run(command);
        /// <summary>Taps the view once the screen shows it (and the screen that showed it has settled).</summary>
        protected void Tap(string view)
        {
            Until(view);
            string output = Run("wait 250\ntap " + view);
            for (int i = 0; i < 20 && output.StartsWith("no view "); i++) output = Run("wait 250\ntap " + view);
            Assert.Equal("", output);
        }
        protected string Until(string text) => device.Until(text);

        /// <summary>A fresh device logged on as the ACMEHAUL user (logon odometer entered), on the More menu.</summary>
        protected void More(string user, string password)
        {
            device.Boot();
            Tap("Logon");
            Until(HostProcess.LogonScreen);
            device.PasswordLogon(user, password, "ACMEHAUL");
            device.Type("OdometerButton_Button", "50100");
            Until("OkButton Button \"OK\"");
            Tap("OkButton");
            Until("mbrMoreButtonFullWidth Button \"More\"");
            Tap("More");
            Until("form: frmMainMenuMore");
        }
    }

    [Collection("MoreScreens")]
    public sealed class MoreScreensTests : MoreScreensDevice, IClassFixture<ServerFixture>
    {
        public MoreScreensTests(ServerFixture server) : base(server) { }

        [Fact]
        public void TakeViewSendAndDeletePictures()
        {
            More("mfarrow", "3141");
            string pictures = Path.Combine(device.DataDir, "data", "files", "Zenvitec", "Pictures");
            for (int taken = 1; taken <= 2; taken++)
            {
                Tap("Pictures");
                Until("form: frmPictureOptions");
                Tap("Take New Picture");
                for (int i = 0; i < 100 && !File.Exists(Path.Combine(pictures, taken + ".jpg")); i++) Run("wait 100");
                Run("wait 1000");
                Tap("Back");
                Until("form: frmMainMenuMore");
            }
            Tap("Pictures");
            Tap("View Pictures");
            Until("form: frmPictures");
            Assert.Equal("", Run("draw gridView 5,5"));
            Until("right_button Button \"Send\"");
            Tap("Send");
            Until("Picture has been sent");
            Tap("OK");
            string sent = device.Received("SendPicture", "isEmail=True");
            string name = sent.Split("PictureName=")[1].Split('&')[0];
            Assert.True(new FileInfo(Path.Combine(server.Received, "uploads", "Signatures", name)).Length > 0);
            Until("form: frmPictures");
            Assert.Equal("", Run("draw gridView 5,5"));
            Tap("Delete");
            Until("Are you sure you want to delete this picture?");
            Tap("Delete");
            Until("Picture has been deleted");
            Assert.Single(Directory.GetFiles(pictures, "*.jpg"));
        }

        [Fact]
        public void ViewRequestAndCancelHolidays()
        {
            More("mfarrow", "3141");
            Tap("Holiday Entry");
            Tap("View Holiday");
            Until("form: frmHolidayYears \"Holiday Years\"\n  mbrTopLabel TextView \"View Holiday\"\n  mbrFlagIcon ImageView\n  - Button \"2026\"\n  - Button \"2027\"\n  mbrUpButton");
            Tap("2026");
            Tap("December");
            Until("form: frmHolidayDays \"December 2026\"\n  mbrTopLabel TextView \"December 2026\"\n  mbrFlagIcon ImageView\n  - Button \"Thursday 24th\"\n  mbrUpButton");
            Run("back");
            Until("form: frmHolidayOptions");
            Tap("Request Holiday");
            Tap("2027");
            Tap("January");
            Until("form: frmHolidayDays \"January 2027\"");
            Tap("Saturday 2nd");
            Run("wait 500");
            Until("form: frmHolidayDays \"January 2027\"");
            Tap("Tuesday 5th");
            Until("Holiday has been requested - Family visit");
            Tap("Cancel Request");
            Until("toast: Holiday Request Canceled : 05 January 2027");
            Tap("Thursday 7th");
            Until("No holiday requested");
            Tap("Request Holiday");
            Until("Enter Holiday Request Reason");
            Run("type MbrValueLabel Dentist");
            Tap("mbrOkButton");
            Until("form: frmHolidayDays \"January 2027\"");
            string[] changes = { };
            for (int i = 0; i < 90 && changes.Length < 2; i++, Run("wait 1000")) // the outgoing queue goes every 60 s
                changes = Directory.GetFiles(server.Received, "*_HolidayInterfaceReq.txt").Select(File.ReadAllText)
                    .Select(r => r.Split("requestType=")[1].Split("&Signal")[0]).Where(r => !r.StartsWith("Get")).OrderBy(r => r).ToArray();
            Assert.Equal(new[] { "AddOrChangeHoliday&holDate=07%20January%202027&reqReason=Dentist", "DeleteHoliday&holDate=05%20January%202027&reqReason=" }, changes);
        }

        [Fact]
        public void RefusedUserHasNoHolidaysAndCannotRequest()
        {
            More("tbright", "2718");
            Tap("Holiday Entry");
            Tap("View Holiday");
            Until("  - TextView \"No holidays found\"");
            Run("back");
            Tap("Request Holiday");
            Until("Holiday requests are not permitted for this user");
        }

        [Fact]
        public void LiveHelpSessionGetsTheScreensAndRefusesAnUnknownDriver()
        {
            More("mfarrow", "3141");
            Tap("Live Help");
            Until("You must be in contact with the Zenvitec Helpdesk before proceeding. Do you want to continue?");
            Tap("Yes");
            Until("form: frmMainMenuMore");
            Tap("Pictures");
            Until("form: frmPictureOptions");
            string session = Path.Combine(server.Received, "livehelp", "ACMEHAUL-mfarrow-1.txt");
            for (int i = 0; i < 100 && !(File.Exists(session) && File.ReadAllText(session).Contains("SCREEN Pictures|")); i++) Run("wait 100");
            string[] lines = File.ReadAllLines(session);
            Assert.Equal("SESSION ACMEHAUL-mfarrow-1 company ACMEHAUL driver mfarrow", lines[0]);
            Assert.StartsWith("SCREEN Zenvitec|", lines[1]);
            Assert.Contains(">B:Live Help;", lines[1]);
            Assert.StartsWith("SCREEN Pictures|", lines[2]);
            Assert.Contains(">B:Take New Picture;", lines[2]);
            Run("push body=livehelp"); // the server's livehelp command
            for (int i = 0; i < 100 && !File.Exists(Path.Combine(server.Received, "livehelp", "ACMEHAUL-mfarrow-2.txt")); i++) Run("wait 100");
            Assert.Equal("SESSION ACMEHAUL-mfarrow-2 company ACMEHAUL driver mfarrow", File.ReadAllLines(Path.Combine(server.Received, "livehelp", "ACMEHAUL-mfarrow-2.txt"))[0]);

            device.Boot(); // a company but no driver yet: the helpdesk refuses the session
            Tap("Logon");
            device.Type("mbrCompanyButton_Button", "ACMEHAUL");
            Until("mbrCompanyButton_Button Button \"ACMEHAUL\"");
            Tap("mbrCancelButton");
            Until("mbrOptionsButton Button \"Options\"");
            Tap("mbrOptionsButton");
            Until("  - Button \"Pictures\"\n  - Button \"Live Help\"\n  mbrUpButton");
            Tap("Live Help");
            Tap("Yes");
            Until("It was not possible to connect you to Live Help");
            Assert.Contains("QUERY Company=ACMEHAUL&Driver=\n", File.ReadAllText(Directory.GetFiles(server.Received, "*_LiveHelp_Connect.txt").Max()));
            Assert.Equal(2, Directory.GetFiles(Path.Combine(server.Received, "livehelp")).Length);
        }
    }

    [Collection("MoreScreensClaim")]
    public sealed class MoreScreensClaimTests : MoreScreensDevice, IClassFixture<ServerFixture>
    {
        public MoreScreensClaimTests(ServerFixture server) : base(server) { }

        [Fact]
        public void AccidentClaimWithPhotoSent()
        {
            More("mfarrow", "3141");
            Tap("Accident Claim");
            Until("form: frmClaimForm");
            Tap("Insurance Details");
            Until("Insurer: Harbour Mutual, policy HM-448120");
            Tap("Back");
            Tap("Third Party Details");
            device.Type("Enter Driver Name", "Jo Carter");
            Until("  - Button \"Jo Carter\"");
            Tap("Back");
            Tap("Witness Details");
            device.Type("Enter Name", "Sam Reid");
            Until("  - Button \"Sam Reid\"");
            Tap("Back");
            Tap("Send");
            Until("Please enter the accident time");
            Tap("Back");
            Tap("Accident Details");
            Until("form: frmAccidentDetails");
            Tap("Enter Time");
            Until("form: TimeEntry");
            Tap("mbrOkButton");
            foreach (var (entry, option) in new[] { ("Lighting", "Daylight"), ("Atmospheric Conditions", "Rain"), ("Road Conditions", "Wet"),
                ("Traffic Conditions", "Heavy"), ("Are You Responsible?", "No"), ("Claim Type", "Mirror Damage"), ("Police Present", "No") })
                device.Pick("Enter " + entry, option);
            foreach (var (entry, text) in new[] { ("Estimated speed (MPH)", "20"), ("Own Damage", "Nearside mirror"),
                ("Accident Description", "Van clipped mirror at junction"), ("Own Injuries", "None") })
                device.Type("Enter " + entry, text);
            Until("  - Button \"None\"");
            Tap("Back");
            Tap("Send");
            Until("Please enter the locaton of the accident");
            Tap("Back");
            Tap("Accident Details");
            device.Type("Enter Accident Location", "A38 Northport");
            Until("  - Button \"A38 Northport\"");
            Tap("Back");
            Tap("Driver Details");
            device.Type("Enter Driver Name", "Maya Farrow");
            device.Pick("Enter Depot", "Southam");
            Until("  - Button \"Southam\"");
            Tap("Back");
            Tap("Send");
            Until("You are required to take 1 more photo.");
            Tap("Back");
            Tap("Accident Details");
            Tap("Add photos");
            Until("Please take a photo of the damage");
            Tap("OK");
            Tap("Take New Picture");
            Until("form: frmAccidentDetails");
            Tap("Back");
            Tap("Send");
            Until("Details of your accident have been sent to the office");
            string claim = device.Received("SubmitAccidentClaim", "&Location=A38%20Northport&");
            Assert.Contains("&EstimatedSpeed=20mph&Responsible=No&AccidentDescription=Van%20clipped%20mirror%20at%20junction&", claim);
            Assert.Contains("&Depot=Southam&", claim);
            Assert.Contains("&TPName=Jo%20Carter&", claim);
            Assert.Contains("&WitnessName=Sam%20Reid&", claim);
            string uid = claim.Split("&PictureUID=")[1].Split('&')[0];
            Assert.Contains("&PictureCount=1&", claim);
            device.Received("SendPicture", "PictureName=" + uid + "0.jpg&");
            Assert.True(File.Exists(Path.Combine(server.Received, "uploads", "Signatures", uid + "0.jpg")));
            Tap("Back");
            Tap("Accident Claim"); // a new claim: the date of birth dialog left without a date, then opened again
            Tap("Driver Details");
            Tap("Enter Date of Birth");
            Until("form: DateEntry \"Enter Your Date of Birth\"");
            Tap("Back");
            Until("form: frmDriverDetails");
            Tap("Enter Date of Birth");
            Until("form: DateEntry \"Enter Your Date of Birth\"");
        }

        [Fact]
        public void ExpensesWithReceiptPhotoInLogoffReport()
        {
            More("mfarrow", "3141");
            Tap("Back");
            Tap("Logoff");
            Tap("Expenses");
            Until("form: frmExpensesEntry \"Expenses\"\n  mbrTopLabel TextView \"Expenses\"\n  mbrFlagIcon ImageView\n  - TextView \"Parking\"\n  - Button \"Enter Parking\"\n"
                + "  - TextView \"Meals\"\n  - Button \"Enter Meals\"\n  - TextView \"Tolls\"");
            device.Type("Enter Parking", "12.50");
            device.Type("Enter Meals", "8");
            Until("  - Button \"8\"");
            Tap("Take Receipt Photo");
            string receipt = device.Received("SendPicture", "&Subfolder=Logoff_Expenses&").Split("PictureName=")[1].Split('&')[0];
            Assert.StartsWith("ACMEHAUL_ExpenseReceipt_1401_", receipt);
            Assert.True(File.Exists(Path.Combine(server.Received, "uploads", "Signatures", "Logoff_Expenses", receipt)));
            Tap("Back");
            device.Type("Enter Logoff Odometer", "50230");
            device.Pick("Enter Night Out", "No");
            Until("  - Button \"No\"");
            Tap("Logoff");
            Until("form: frmOutgoingQueue");
            Assert.Contains("&Text8=12.50&Text9=8&Text10=&", device.Received("LogoffReport", "&Text15=" + receipt + "&"));
        }

        [Fact]
        public void UnlockedWebPagesAndApps()
        {
            device.Boot();
            Run("install com.NorreLio Lockdown");
            Run("home com.NorreLio");
            Tap("Logon");
            Until(HostProcess.LogonScreen);
            device.PasswordLogon("kdrummond", "1618", "ACMEHAUL");
            Until("mbrMoreButtonFullWidth Button \"More\"");
            Tap("More");
            Tap("Route Planner");
            Until("webView WebView \"http://www.routeplanner.example/routes/today.html Today's route Route for today Northport depot - A38");
            Assert.Contains("PATH /routes/today.html", server.Request("routes_today.html"));
            Run("wait 2500");
            Assert.DoesNotContain("Site blocked", Run("screen"));
            Tap("closeButton");
            Tap("Video Clips");
            Until("toast: Site blocked");
            Until("webView WebView \"http://www.video.example/clips/today.html \""); // cleared
            Tap("closeButton");
            Tap("Fuel Finder");
            Until("Fuel Finder is not installed on this device. Would you like to download it from Google Play?");
            Tap("Yes");
            Until("intent: Intent { act=android.intent.action.VIEW dat=market://details?id=com.fuelfinder.app }");
            Run("install com.fuelfinder.app Fuel Finder");
            Tap("Fuel Finder");
            Until("When completed with Fuel Finder please press the return key below the screen to return to Zenvitec");
            Tap("OK");
            Until("intent: Intent { act=android.intent.action.MAIN pkg=com.fuelfinder.app }");
            Tap("PPW Route");
            Until("PPW Route is currently not installed on this device.");
            Tap("Install");
            Until("intent: Intent { act=android.intent.action.INSTALL_PACKAGE dat=content://com.QuadaBex.fileprovider/root/");
            Assert.Equal(File.ReadAllBytes(Path.Combine(AppContext.BaseDirectory, "data", "downloads", "PELNEZAMobile.apk")),
                File.ReadAllBytes(Path.Combine(device.DataDir, "data", "files", "Update.apk")));
            Until("form: frmMainMenuMore");
            Tap("Back");
            Tap("Jobs");
            Tap("All Jobs");
            Tap("Brightmart");
            Tap("mbrJobDetails3_Button");
            Until("mbrMessageLabel TextView \"\\nLoading rules @Loading; @SiteMap;\"");
            Tap("Open Links");
            Until("webView WebView \"http://www3.zenvitec.example/CtmSOP.aspx?DK=ACMEHAUL&DocLinks=%40www.acmehaul.example%5Cdocs%5CLoading.pdf%3B+%40www.acmehaul.example%5Cdocs%5CSiteMap.pdf Loading.pdf SiteMap.pdf\"");
            Assert.Contains("QUERY DK=ACMEHAUL&DocLinks=%40www.acmehaul.example%5Cdocs%5CLoading.pdf%3B+%40www.acmehaul.example%5Cdocs%5CSiteMap.pdf",
                device.Received("SOP", "DocLinks="));
        }
    }
}
