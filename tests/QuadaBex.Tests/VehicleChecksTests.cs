using System;
using Xunit;

namespace QuadaBex.Tests
{
    /// <summary>Vehicle checks, defects, last checks, equipment checks, fuel entry and tacho modes, each run from the welcome
    /// screen on a device of its own process (HostProcess) against the server stand-in's NORTHFREIGHT, KESTREL and ACMEHAUL data.</summary>
    [Collection("VehicleChecks")]
    public sealed class VehicleChecksTests : IClassFixture<ServerFixture>, IDisposable
    {
        readonly ServerFixture server;
        readonly HostProcess device;
        public VehicleChecksTests(ServerFixture server) { this.server = server; device = new HostProcess(server); }

        public void Dispose() => device.Dispose();

        string Run(string command) => device.Run(command);
        string Until(string text) => device.Until(text);
        string Received(string page, string text) => device.Received(page, text);

        /// <summary>Taps the view, then lets the device run until screen shows the text.</summary>
        string Step(string view, string text)
        {
            device.Tap(view);
            return Until(text);
        }

        /// <summary>Taps the entry, types the text on the keyboard screen, OK, and lets the device run until screen shows the text.</summary>
        void Type(string entry, string text, string then)
        {
            Step(entry, "activity: Act_KeyboardForm");
            Assert.Equal("", Run("type MbrValueLabel " + text));
            Step("mbrOkButton", then);
        }

        /// <summary>A fresh device: the welcome screen, the logon screen, Logon.</summary>
        void Logon(string user, string password, string company)
        {
            device.Boot();
            Step("Logon", HostProcess.LogonScreen);
            device.PasswordLogon(user, password, company);
        }

        /// <summary>On the vehicle details: the odometer, and no trailer where it is asked.</summary>
        void VehicleDetails(string odometer, bool trailer = true)
        {
            Until("form: frmCheckStart \"Vehicle Details\"");
            Type("OdometerButton_Button", odometer, "OdometerButton_Button Button \"" + odometer + "\"");
            if (!trailer) return;
            Step("TrailerEntryButton_Button", "form: SelectForm \"Trailer\"");
            Step("NONE", "TrailerEntryButton_Button Button \"NONE\"");
        }

        /// <summary>The registration typed, first from the keyboard, later from the list of those entered before or as a new one.</summary>
        void Registration(string registration)
        {
            string then = "RegistrationEntryButton_Button Button \"" + registration + "\"";
            device.Tap("RegistrationEntryButton_Button");
            Run("wait 1000");
            if (Run("screen").Contains("form: SelectForm \"Registration\""))
            {
                if (Run("screen").Contains("Button \"" + registration + "\"")) { Step(registration, then); return; }
                Step("New Registration", "activity: Act_KeyboardForm");
            }
            Until("activity: Act_KeyboardForm");
            Assert.Equal("", Run("type MbrValueLabel " + registration));
            Step("mbrOkButton", then);
        }

        /// <summary>A category of Defect/OK (or Nil) answered; then the category shows again (or the text the answer leads to).</summary>
        string Answer(string category, string option, string then = null)
        {
            Step(category, "Button \"" + option + "\"");
            return Step(option, then ?? "  - Button \"" + category + "\"");
        }

        /// <summary>From the More menu (logged on) or the welcome screen's Options: Settings, Connection, Outgoing Data sends the queue
        /// now; then back where it started.</summary>
        void SendNow(bool loggedOn = true)
        {
            Step(loggedOn ? "Settings" : "Options", loggedOn ? "form: frmSetupMenu" : "Button \"Settings\"");
            if (!loggedOn) Step("Settings", "form: frmSetupMenu");
            Step("Connection", "form: frmNetworkSetup");
            Step("Outgoing Data", "mbrMessage TextView \"Queue empty\"");
            Step("mbrExitButton", "form: frmNetworkSetup");
            Step("mbrUpButton", "form: frmSetupMenu");
            Step("mbrUpButton", loggedOn ? "form: frmMainMenuMore" : "form: ");
        }

        /// <summary>The declaration confirmed, roadworthy or not, and the driver's signature drawn.</summary>
        void Declare(bool roadworthy = true)
        {
            Until("I confirm that all required");
            Step("mbrButton2", "safe and roadworthy?");
            if (roadworthy) Step("mbrButton2", "form: frmSignature");
            else
            {
                Step("mbrButton1", "really unsafe or unroadworthy? Pressing Yes will send a alert message to your office");
                device.Tap("mbrButton2");
            }
            Until("form: frmSignature");
            Step("Sign", "activity: Act_SignatureLandscape");
            Assert.Equal("", Run("draw mbrSignature 20,40 60,80 100,40 140,90; 30,120 150,110"));
            device.Tap("mbrOkButton");
        }

        /// <summary>akhan's logon check list (after the GDPR text and the regulation) ends on the main menu with the logon report's
        /// results; a missing registration is refused; More, Vehicle Checks, Perform Checks sends a vehicle check report.</summary>
        [Fact]
        public void LogonChecksEndOnMainMenuThenPerformChecks()
        {
            Logon("akhan", "2468", "NORTHFREIGHT");
            Until("Press Accept to continue.");
            Step("Accept", "form: RegulationForm \"Working Time Declaration\"");
            Step("mbrButton2", "form: frmCheckStart");
            VehicleDetails("45120");
            Step("OkButton", "Please enter the cab registration.");
            Step("mbrButton1", "form: frmCheckStart");
            Registration("NF19VAN");
            Assert.Contains("  - Button \"Bodywork\"\n  - Button \"Load area\"", Step("OkButton", "form: frmCheckList \"Vehicle Checks\""));
            Answer("Bodywork", "OK");
            Answer("Load area", "OK", "I confirm that all required");
            Declare();
            Assert.Contains("mbrMenuOption0 Button \"Jobs\"", Until("form: frmMainMenu \"Zenvitec\""));
            Step("mbrMoreButtonFullWidth", "form: frmMainMenuMore");
            SendNow();
            string report = Received("LogonReport", "DK=NORTHFREIGHT&");
            Assert.Contains("&LogonOdometer=45120&", report);
            Assert.Contains("&Cab=NF19VAN&Trailer=NONE&SignatureApiStatus=1&Summary=Nil%20Defects%20Observed&Results=O-O&Roadworthy=True&", report);
            Step("Vehicle Checks", "form: frmCheckOptions");
            Step("Perform Checks", "form: frmCheckStart");
            Registration("NF19VAN");
            VehicleDetails("45190");
            Step("OkButton", "form: frmCheckList");
            Answer("Bodywork", "Defect", "form: frmEnterNewDefect");
            Step("Enter Sub Category", "form: SelectForm \"Sub Category\"");
            Step("Mirrors", "Button \"Mirrors\"");
            if (Run("screen").Contains("Button \"Enter Type\""))
            {
                Step("Enter Type", "form: SelectForm \"Type\"");
                Step("Condition", "form: frmEnterNewDefect");
            }
            Step("Send Defect Report", "Defect Report has been sent");
            Step("mbrButton2", "form: frmCheckList");
            Answer("Load area", "OK", "I confirm that all required");
            Declare();
            Until("form: frmCheckOptions");
            Step("mbrUpButton", "form: frmMainMenuMore");
            SendNow();
            Assert.Contains("&Cab=NF19VAN&Trailer=NONE&SignatureApiStatus=1&Summary=1%20Defect%20Observed&Results=D-O&Roadworthy=True&LegID=-1&Action=Check%20Types/Van/&",
                Received("ReportVehicleCheck", "Action=Check%20Types/Van/"));
            Assert.Contains("&Cab=NF19VAN&Trailer=&Category=Bodywork&SubCategory=Mirrors&OpSecCond=Condition&", Received("ReportVehicleDefect", "DK=NORTHFREIGHT"));
        }

        /// <summary>rcollins' Tipper check list with each special check type; a registration off the folder's pattern is refused;
        /// unroadworthy at logon goes back to the welcome screen, logged off, and the logon report says so.</summary>
        [Fact]
        public void SpecialCheckTypesAndUnroadworthyLogon()
        {
            Logon("rcollins", "3141", "KESTREL");
            VehicleDetails("88000");
            Registration("KT21AB");
            Step("OkButton", "Please follow the pattern LLNNLLL 'N' for Number 'L' for letter");
            Step("mbrButton1", "form: frmCheckStart");
            Registration("KT21ABC");
            Step("OkButton", "form: frmCheckList");
            Answer("Lights", "OK", "form: frmAreDefectsResolved");
            Step("mbrNoButton", "  - Button \"Lights\"");
            Answer("Tyres", "OK");
            Type("Axles", "3", "Button \"Axles (3)\"");
            Step("Spill kit", "Is the spill kit on board?");
            Step("mbrButton2", "Keep it behind the seat.");
            Step("mbrButton2", "form: frmCheckList");
            Step("Seal number", "Enter the seal on the tank cover.");
            Step("mbrButton2", "activity: Act_KeyboardForm");
            Assert.Equal("", Run("type MbrValueLabel S4471"));
            Step("mbrOkButton", "form: frmCheckList");
            Step("Load sheeted", "Is the load sheeted?");
            Step("mbrButton1", "tv_ScreenTitle TextView \"Enter Why not\"");
            Assert.Equal("", Run("type MbrValueLabel Empty run"));
            Step("mbrOkButton", "form: frmCheckList");
            Step("Fuel level", "form: SelectForm \"Fuel level\"");
            Step("Half", "form: frmCheckList");
            Step("Tipping gear", "form: frmCheckList");
            Step("Start time", "form: TimeEntry \"Enter Time\"");
            Step("mbrOkButton", "form: frmCheckList");
            Step("Load photo", "Take a photo of the load from the rear.");
            Step("mbrButton2", "Would you like to take additional photos?");
            Step("mbrButton1", "form: frmPictures");
            Step("okButton", "form: frmCheckList");
            Step("Fire extinguisher", "Button \"Spare bottles\"");
            Type("Pressure", "12", "I confirm that all required");
            Declare(false);
            Assert.Contains("mbrLogonButton Button \"Logon\"", Until("activity: Act_Top"));
            SendNow(false);
            string report = Received("LogonReport", "DK=KESTREL&V=1.0A&UK=1201&");
            Assert.Matches("&Cab=KT21ABC&Trailer=NONE&SignatureApiStatus=1&Summary=1%20Defect%20Observed&Results=D-O-3-Y-S4471-Empty%20run-Half-Y-\\d\\d:\\d\\d-"
                + "~VehiclePhoto_1201_\\d+_\\d+\\.jpg-\\(Pressure%20:%2012\\)&Roadworthy=False&", report);
            Assert.Contains("&ExistingDefectIDs=12001&", report);
        }

        /// <summary>A defect in a category with existing defects (New/Existing), its entry with the checks on category, type and the
        /// photo the server demands, and existing defects declared resolved; the defect and vehicle-OK reports the server receives.</summary>
        [Fact]
        public void NewDefectWithPhotoAndDefectsResolved()
        {
            Logon("nwebb", "2718", "KESTREL");
            VehicleDetails("120500");
            Registration("KT68TNK");
            Assert.Contains("  - Button \"Valves\"\n  - Button \"Hoses\"\n  - Button \"Earthing\"", Step("OkButton", "form: frmCheckList"));
            Assert.Contains("  - Button \"Outlet valve\"", Answer("Valves", "Defect", "activity: Act_NewOrExistingDefect"));
            Step("mbrNewDefectButton", "form: frmEnterNewDefect");
            Step("Send Defect Report", "Please enter the defect category, type and location");
            Step("mbrButton1", "form: frmEnterNewDefect");
            Step("Enter Sub Category", "form: SelectForm \"Sub Category\"");
            Step("Foot valve", "form: frmEnterNewDefect");
            Step("Enter Type", "form: SelectForm \"Type\"");
            Step("Security", "form: frmEnterNewDefect");
            Type("Enter Notes", "Handle loose", "Button \"Handle loose\"");
            Step("Send Defect Report", "A photo of the defect is required.");
            Step("mbrButton1", "form: frmEnterNewDefect");
            Step("Attach Picture", "form: frmPictureOptions");
            Step("Take New Picture", "form: frmPictureOptions");
            Run("wait 4000");
            Step("mbrUpButton", "form: frmEnterNewDefect");
            Step("Send Defect Report", "Defect Report has been sent");
            Step("mbrButton2", "form: frmCheckList");
            Answer("Hoses", "Nil");
            Assert.Contains("  - Button \"Clamp\"", Answer("Earthing", "Nil", "activity: Act_AreDefectsResolved"));
            Step("mbrYesButton", "I confirm that all required");
            Declare();
            Until("form: frmMainMenu \"Zenvitec\"");
            Step("mbrMoreButtonFullWidth", "form: frmMainMenuMore");
            SendNow();
            Assert.Contains("&Cab=KT68TNK&Trailer=&Category=Valves&SubCategory=Foot%20valve&OpSecCond=Security&Summary=Handle%20loose&PictureUID=KESTREL1202",
                Received("ReportVehicleDefect", "Cab=KT68TNK&"));
            Assert.Contains("&Cab=KT68TNK&Trailer=NONE&Category=Earthing&", Received("ReportVehicleOK", "Cab=KT68TNK&"));
            Assert.Contains("&Results=D-O-O&", Received("LogonReport", "Cab=KT68TNK&"));
        }

        /// <summary>View Last Checks shows the last check's categories, a red one its existing defects and their details; Send Report
        /// e-mails a contact with the check's identifier (Back on the message keyboard sends nothing).</summary>
        [Fact]
        public void ViewLastChecksAndSendReport()
        {
            Logon("nwebb", "2718", "KESTREL");
            VehicleDetails("64000");
            Registration("KT70TNK");
            Step("OkButton", "form: frmCheckList");
            Answer("Valves", "Defect", "activity: Act_NewOrExistingDefect");
            Step("mbrExistingDefectButton", "  - Button \"Valves\"");
            Answer("Hoses", "Nil");
            Answer("Earthing", "Nil", "I confirm that all required");
            Declare();
            Step("mbrMoreButtonFullWidth", "form: frmMainMenuMore");
            Step("Vehicle Checks", "form: frmCheckOptions");
            string view = Step("View Last Checks", "form: frmChecksView \"Last Checks\"");
            Assert.Contains("  - TextView \"Registration\"\n  - Button \"KT70TNK\"", view);
            Assert.Contains("  - Button \"Send Report\"\n  - Button \"Valves\"\n  - Button \"Hoses\"\n  - Button \"Earthing\"", view);
            Step("Valves", "form: frmCheckView \"Valves\"");
            Assert.Contains("  - Button \"Operation\"\n  - TextView \"Details\"\n  - Button \"Foot valve sticks\"\n  - TextView \"Notes\"\n  - Button \"Free it with the bar\"",
                Step("Foot valve", "form: frmShowDefectDetails \"KT70TNK Foot valve\""));
            Step("mbrUpButton", "form: frmCheckView");
            Step("mbrUpButton", "form: frmChecksView");
            Step("Send Report", "form: frmContactOptions");
            Assert.DoesNotContain("Kestrel Night Desk", Step("Contact List", "form: frmContactList"));
            Step("Kestrel Yard", "form: frmContact");
            Step("Send Email", "activity: Act_KeyboardForm");
            Run("back"); // no message typed: nothing sent, the contact again
            Assert.DoesNotContain("Message has been sent", Run("wait 1000\nscreen"));
            Until("form: frmContact");
            Type("Send Email", "Valve report", "Message has been sent");
            Step("mbrButton2", "form: frmContactList");
            Step("mbrUpButton", "form: frmContactOptions");
            Step("mbrUpButton", "form: frmChecksView");
            Step("mbrUpButton", "form: frmCheckOptions");
            Step("mbrUpButton", "form: frmMainMenuMore");
            SendNow();
            Assert.Matches("&EmailAddress=yard@kestrel.example&messageInfo=Message%20from%20Noel%20Webb&MessageText=Valve%20report:CI:1202-\\d+&",
                Received("SendOutgoingMessage", "UK=1202&"));
            Assert.DoesNotContain(System.IO.Directory.GetFiles(server.Received, "*_SendOutgoingMessage.txt"),
                f => System.IO.File.ReadAllText(f).Contains("&MessageText=:CI:"));
        }

        /// <summary>Equipment checks where the server enables them (a Forklift check sent as a vehicle check; no logon check to
        /// report on), and the message where the company has none.</summary>
        [Fact]
        public void EquipmentChecksAndNoneSetUp()
        {
            Logon("jmarsh", "1732", "KESTREL");
            Until("form: frmMainMenu \"Zenvitec\"");
            Step("mbrMoreButtonFullWidth", "form: frmMainMenuMore");
            Step("Equipment Checks", "form: frmEquipmentChecks \"Equipment Checks\"\n  mbrTopLabel TextView \"Equipment Checks\"\n  mbrFlagIcon ImageView\n  - Button \"Trailer\"\n  - Button \"Forklift\"");
            Step("Forklift", "form: frmCheckList");
            Answer("Forks", "OK");
            Answer("Mast", "OK");
            Answer("Horn", "OK", "I confirm that all required");
            Declare();
            Until("form: frmEquipmentChecks");
            Step("mbrUpButton", "form: frmMainMenuMore");
            SendNow();
            Assert.Contains("&Summary=Nil%20Defects%20Observed&Results=O-O-O&Roadworthy=True&LegID=-1&Action=Equipment*Forklift*&",
                Received("ReportVehicleCheck", "UK=1204&"));
            Step("Vehicle Checks", "form: frmCheckOptions");
            Step("View Last Checks", "form: frmChecksView");
            Step("Send Report", "form: frmContactOptions");
            Step("Contact List", "form: frmContactList");
            Step("Kestrel Yard", "form: frmContact");
            Step("Send Email", "Please complete a check before attempting to send a report.");

            Logon("dmoss", "1414", "ACMEHAUL");
            Until("form: frmMainMenu \"Zenvitec\"");
            Step("mbrMoreButtonFullWidth", "form: frmMainMenuMore");
            Step("Equipment Checks", "No equipment checks have been setup for your company");
        }

        /// <summary>Fuel entry's litre limit and precise-entry rule, Clear, the logoff prompt for unentered
        /// fuel, the Logoff check list, and the fuel values the logoff report carries.</summary>
        [Fact]
        public void FuelEntryRulesAndLogoffReport()
        {
            Logon("tfinch", "1618", "KESTREL");
            VehicleDetails("30000", false);
            Step("OkButton", "form: frmMainMenu \"Zenvitec\"");
            Step("mbrMoreButtonFullWidth", "form: frmMainMenuMore");
            Assert.Contains("mbrPumpFuel_Label TextView \"Diesel\"", Step("Fuel Entry", "activity: Act_FuelEntry"));
            Type("mbrPumpFuel_Button", "1500", "mbrPumpFuel_Button Button \"1500\"");
            Step("mbrUpButton", "Diesel value must be 1200 litres or less");
            Step("mbrButton2", "You must enter an odometer value for Diesel");
            Step("mbrButton2", "activity: Act_FuelEntry");
            Type("mbrPumpFuel_Button", "85", "mbrPumpFuel_Button Button \"85\"");
            Type("mbrPumpOdometer_Button", "30050", "mbrPumpOdometer_Button Button \"30050\"");
            Step("mbrUpButton", "Diesel must be entered exactly as displayed on the pump, to the decimal.");
            Step("mbrButton2", "activity: Act_FuelEntry");
            Type("mbrPumpFuel_Button", "85.40", "mbrPumpFuel_Button Button \"85.40\"");
            Type("mbrBulkFuel_Button", "200.5", "mbrBulkFuel_Button Button \"200.5\"");
            Type("mbrBulkOdometer_Button", "30060", "mbrBulkOdometer_Button Button \"30060\"");
            Type("mbrOtherFuel_Button", "12.5", "mbrOtherFuel_Button Button \"12.5\"");
            Step("mbrOtherDelete", "mbrOtherFuel_Button Button \"Enter Red diesel\"");
            Step("mbrUpButton", "form: frmMainMenuMore");
            Step("mbrUpButton", "form: frmMainMenu");
            Step("Logoff", "form: frmLogoff");
            Type("Enter Logoff Odometer", "30120", "Button \"30120\"");
            Step("Enter Night Out", "form: SelectForm \"Night Out\"");
            Step("No", "Button \"No\"\n  - Button \"Logoff\"");
            Step("Logoff", "Do you have unentered fuel?");
            Assert.Contains("  - Button \"Cab left clean\"\n  - Button \"Keys returned\"", Step("mbrButton1", "mbrTopLabel TextView \"Logoff\""));
            Answer("Cab left clean", "OK");
            Answer("Keys returned", "OK", "I confirm that all required");
            Declare();
            Until("activity: Act_Top");
            Assert.Contains("&Value1=30120&Value2=30000&", Received("LogoffReport", "UK=1203&"));
            Assert.Contains("&Text1=85.40&Text2=200.5&Text3=0&Text4=30050&Text5=30060&Text6=30000&", server.Request("LogoffReport"));
            Assert.Contains("&Results=O-O&Roadworthy=True&LegID=-1&Action=Logoff*&", Received("ReportVehicleCheck", "UK=1203&"));
        }

        /// <summary>Start Rest from More (the tacho switch prompt), the Rest screen with its clocks, its Options menu (View Jobs),
        /// Return to Work; a job's Tacho button (frmTachoMode), Start POA and back to the job.</summary>
        [Fact]
        public void RestScreenOptionsAndReturnToWork()
        {
            Logon("tfinch", "1618", "KESTREL");
            VehicleDetails("31000", false);
            Step("OkButton", "form: frmMainMenu \"Zenvitec\"");
            Step("mbrMoreButtonFullWidth", "form: frmMainMenuMore");
            Step("Start Rest", "Please ensure that Rest is selected on the Tacho Mode Switch");
            string rest = Step("mbrButton2", "form: frmRestPOA \"Rest\"");
            Assert.Contains("activity: Act_AutoBridge", rest);
            Assert.Matches("  mbrClock TextView \"00:0\\d\"\n  mbrMenuButton Button \"Options\"\n  mbrWorkButton Button \"Return to Work\"\n", rest);
            Assert.Matches("  mbrDtrLabel TextView \"DTR\"\n  mbrDtrclock TextView \"\\d\\d:\\d\\d\"", rest);
            Assert.Contains("  mbrMenuOption0 Button \"View Jobs\"", Step("mbrMenuButton", "mbrTopLabel TextView \"Rest Options\""));
            Step("mbrBackButtonHalfWidth", "form: frmRestPOA");
            Step("mbrWorkButton", "Please ensure that Work is selected on the Tacho Mode Switch");
            Step("mbrButton2", "form: frmMainMenuMore");

            Step("mbrUpButton", "form: frmMainMenu");
            Step("Jobs", "form: frmJobOptions");
            Step("Today's Jobs", "form: frmJobList");
            Step("Quarry", "form: frmJobDetails \"Quarry\"");
            Assert.Contains("  - Button \"Start Rest\"\n  - Button \"Start POA\"", Step("mbrTachoButton", "form: frmTachoMode \"Tacho\""));
            Step("Start POA", "Please ensure that POA is selected on the Tacho Mode Switch");
            Assert.Contains("mbrTotalPOALabel ImageView", Step("mbrButton2", "form: frmRestPOA \"POA\""));
            Step("mbrWorkButton", "Please ensure that Work is selected on the Tacho Mode Switch");
            Step("mbrButton2", "form: frmJobDetails \"Quarry\"");
        }
    }
}
