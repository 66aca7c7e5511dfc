/*
 * Declares the program's stored settings as static fields, each built once by a field initializer,
 * so other code reaches a setting through a named field here rather than by file name. Most fields
 * use an eight-argument TsPersistentSetting constructor: a readable name, a file name, a second
 * file name or empty string, an option array or null, an integer, a boolean, a keyboard option and
 * a closing string. Some use a four-argument overload, and ShowNearestJobsButton is a
 * TsPersistentFlag built from a path alone. Where several fields share a file, each one in this
 * class gets its own integer. Static initializers run in textual order, which matters for the two
 * private arrays at the top.
 */
using System;
using System.Collections.Generic;

namespace TelveTix
{
    /// <summary>
    /// Being static, the class can't be instantiated, and its initializers have run before any of
    /// its fields is first read.
    /// </summary>
    public static class TsPersistentSettings
    {
        /// <summary>
        /// Must stay declared above Server. Static field initializers run top to bottom, so if this
        /// array were moved below Server, null would be passed into Server's constructor instead of
        /// the nine host strings. The www3 host appears twice, once bare and once with port 8000,
        /// as two separate entries.
        /// </summary>
        private static string[] ServerArray = { "www1.fleetserver.example", "www2.fleetserver.example", "www3.fleetserver.example", "www3.fleetserver.example:8000", "www4.fleetserver.example", "www5.fleetserver.example", "www6.fleetserver.example", "www7.fleetserver.example", "www8.fleetserver.example" };
        /// <summary>
        /// Must stay above Language for the same ordering reason as ServerArray. It has two
        /// entries, and Language's closing string "English" is entry 0.
        /// </summary>
        private static string[] LanguageArray = { "English", "French" };

        /// <summary>
        /// Shares its first file with Company (integer 1) and HelperUsername (integer 3) and takes
        /// integer 0. It also names a second file, which HelperUsername reuses, and takes free text
        /// through the AlphaNumeric keyboard.
        /// </summary>
        static public TsPlatform.TsPersistentSetting Username = new TsPlatform.TsPersistentSetting("Username",
            "RalleniaLogon.txt",
            "RalleniaUsernames.txt",
            null,
            0,
            true,
            TsPlatform.TsPersistentSetting.enmKeyBoardOption.AlphaNumeric, "");

        /// <summary>
        /// Same first file as Username at integer 1, but with an empty second file name and no
        /// option list.
        /// </summary>
        static public TsPlatform.TsPersistentSetting Company = new TsPlatform.TsPersistentSetting("Company",
            "RalleniaLogon.txt",
            "",
            null,
            1,
            true,
            TsPlatform.TsPersistentSetting.enmKeyBoardOption.AlphaNumeric, "");

        /// <summary>
        /// Uses the four-argument overload: only the name, file, keyboard option and closing string
        /// are given here. The option list, integer and boolean are whatever that overload
        /// supplies.
        /// </summary>
        static public TsPlatform.TsPersistentSetting DeviceToken = new TsPlatform.TsPersistentSetting("DeviceToken",
            "RalleniaDevToken.txt",
            TsPlatform.TsPersistentSetting.enmKeyBoardOption.AlphaNumeric, "");

        /// <summary>
        /// The only field built from ServerArray, which gives nine host choices. Keyboard option
        /// None, unlike the free-text fields above.
        /// </summary>
        static public TsPlatform.TsPersistentSetting Server = new TsPlatform.TsPersistentSetting("Server",
            "RalleniaMessengerServer.txt",
            "",
            ServerArray,
            0,
            true,
            TsPlatform.TsPersistentSetting.enmKeyBoardOption.None,
            "www1.zenvitec.example");

        /// <summary>
        /// Has its own file and no option list. Its readable name contains a space, unlike its
        /// field name.
        /// </summary>
        static public TsPlatform.TsPersistentSetting NPServer = new TsPlatform.TsPersistentSetting("NP Server",
            "RalleniaNPServer.txt",
            "",
            null,
            0,
            true,
            TsPlatform.TsPersistentSetting.enmKeyBoardOption.None, "");

        /// <summary>
        /// Has the same readable name "Username" and the same two files as Username, so only
        /// integer 3 tells the two apart. No field in this class uses integer 2 for that first
        /// file.
        /// </summary>
        static public TsPlatform.TsPersistentSetting HelperUsername = new TsPlatform.TsPersistentSetting("Username",
            "RalleniaLogon.txt",
            "RalleniaUsernames.txt",
            null,
            3,
            true,
            TsPlatform.TsPersistentSetting.enmKeyBoardOption.AlphaNumeric, "");

        // Options
        static public TsPlatform.TsPersistentSetting SignatureOrientation = new TsPlatform.TsPersistentSetting("Signature Orientation", "RalleniaSignature.txt", "", new String[] { "Portrait", "Landscape" }, 0, true, TsPlatform.TsPersistentSetting.enmKeyBoardOption.None, "Landscape");
        /// <summary>
        /// Shares its first file with Trailer (integer 1), and each names its own second file. The
        /// @ prefix changes nothing here because the strings hold no backslashes.
        /// </summary>
        static public TsPlatform.TsPersistentSetting Cab = new TsPlatform.TsPersistentSetting("Registration", @"RalleniaCabTrailer.txt", @"RalleniaCabs.txt", null, 0, true, TsPlatform.TsPersistentSetting.enmKeyBoardOption.AlphaNumeric, "");
        /// <summary>
        /// Has its own pair of files and keyboard option None, where Cab and Trailer use
        /// AlphaNumeric.
        /// </summary>
        static public TsPlatform.TsPersistentSetting VehicleType = new TsPlatform.TsPersistentSetting("Vehicle Type", "RalleniaVehicleType.txt", "RalleniaVehicle.txt", null, 0, true, TsPlatform.TsPersistentSetting.enmKeyBoardOption.None, "");
        /// <summary>
        /// Integer 1 in the file it shares with Cab. Swapping the two integers would swap which
        /// value each field touches.
        /// </summary>
        static public TsPlatform.TsPersistentSetting Trailer = new TsPlatform.TsPersistentSetting("Trailer", @"RalleniaCabTrailer.txt", @"RalleniaTrailers.txt", null, 1, true, TsPlatform.TsPersistentSetting.enmKeyBoardOption.AlphaNumeric, "");
        /// <summary>
        /// The only field here whose first file name is empty while its second is set. The second
        /// is a rooted path beginning with a backslash, and the boolean is false.
        /// </summary>
        static public TsPlatform.TsPersistentSetting IgnoredExceptions = new TsPlatform.TsPersistentSetting("IgnoredExecptions", "", @"\Storage Card\RalleniaIgnoredExeptions.txt", null, 0, false, TsPlatform.TsPersistentSetting.enmKeyBoardOption.None, "");
        /// <summary>
        /// Its first file is a rooted path under \Storage Card, where most others are bare names.
        /// Its option list is LanguageArray, which is why that array has to be initialized first.
        /// </summary>
        static public TsPlatform.TsPersistentSetting Language = new TsPlatform.TsPersistentSetting("Language", @"\Storage Card\RalleniaLanguage.txt", "", LanguageArray, 0, true, TsPlatform.TsPersistentSetting.enmKeyBoardOption.None, "English");
        /// <summary>
        /// Two-entry option list. The closing string "Disable Speech" matches entry 1, while the
        /// integer is 0.
        /// </summary>
        static public TsPlatform.TsPersistentSetting TextToSpeech = new TsPlatform.TsPersistentSetting("Speak Messages", "RalleniaTextToSpeech.txt", "", new String[] { "Enable Speech", "Disable Speech" }, 0, true, TsPlatform.TsPersistentSetting.enmKeyBoardOption.None, "Disable Speech");
        /// <summary>
        /// Follows the same pattern as TextToSpeech: two choices, with a closing string equal to
        /// the second one.
        /// </summary>
        static public TsPlatform.TsPersistentSetting VibrateOnAlert = new TsPlatform.TsPersistentSetting("Vibrate On Alert", "RalleniaVibrateOnAlert.txt", "", new String[] { "Enable Vibrate", "Disable Vibrate" }, 0, true, TsPlatform.TsPersistentSetting.enmKeyBoardOption.None, "Disable Vibrate");
        /// <summary>
        /// LogonFuelGauge and LogoffFuelGauge share the readable name "Fuel Gauge" and the same
        /// file, and differ only by integer 0 versus 1.
        /// </summary>
        static public TsPlatform.TsPersistentSetting LogonFuelGauge = new TsPlatform.TsPersistentSetting("Fuel Gauge", @"RalleniaFuelGauge.txt", "", null, 0, false, TsPlatform.TsPersistentSetting.enmKeyBoardOption.None, "");
        static public TsPlatform.TsPersistentSetting LogoffFuelGauge = new TsPlatform.TsPersistentSetting("Fuel Gauge", @"RalleniaFuelGauge.txt", "", null, 1, false, TsPlatform.TsPersistentSetting.enmKeyBoardOption.None, "");
        /// <summary>
        /// The closing string "Short Name" matches entry 0 of its two choices, and the boolean is
        /// false, unlike the option fields above it.
        /// </summary>
        static public TsPlatform.TsPersistentSetting ToggleStopNames = new TsPlatform.TsPersistentSetting("Stop Names", "RalleniaToggleStopNames.txt", "", new String[] { "Short Name", "Long Name" }, 0, false, TsPlatform.TsPersistentSetting.enmKeyBoardOption.None, "Short Name");

        /// <summary>
        /// First of five fields with empty readable names that share one file, numbered 0 through 4
        /// in declaration order. A sixth field in that file would take integer 5.
        /// </summary>
        static public TsPlatform.TsPersistentSetting BackgroundUpdateAttempts = new TsPlatform.TsPersistentSetting("", "RalleniaBackgroundUpdateAttempts.txt", "", null, 0, true, TsPlatform.TsPersistentSetting.enmKeyBoardOption.None, "0");
        /// <summary>
        /// Integer 1 in the background-update file. Its closing string is the text "0", like the
        /// attempt count.
        /// </summary>
        static public TsPlatform.TsPersistentSetting LastBackgroundUpdateAttempt = new TsPlatform.TsPersistentSetting("", "RalleniaBackgroundUpdateAttempts.txt", "", null, 1, true, TsPlatform.TsPersistentSetting.enmKeyBoardOption.None, "0");
        /// <summary>
        /// The closing string here is the text "false", not a bool, so code that compares it works
        /// with strings.
        /// </summary>
        static public TsPlatform.TsPersistentSetting BackgroundUpdateResult = new TsPlatform.TsPersistentSetting("", "RalleniaBackgroundUpdateAttempts.txt", "", null, 2, true, TsPlatform.TsPersistentSetting.enmKeyBoardOption.None, "false");
        /// <summary>
        /// Integer 3. This is the only field in the group whose closing string is empty.
        /// </summary>
        static public TsPlatform.TsPersistentSetting BackgroundDownloadedVersionPath = new TsPlatform.TsPersistentSetting("", "RalleniaBackgroundUpdateAttempts.txt", "", null, 3, true, TsPlatform.TsPersistentSetting.enmKeyBoardOption.None, "");
        /// <summary>
        /// Last of the group, at integer 4, with the closing text "false" like
        /// BackgroundUpdateResult.
        /// </summary>
        static public TsPlatform.TsPersistentSetting BackgroundNewVersionInstallTried = new TsPlatform.TsPersistentSetting("", "RalleniaBackgroundUpdateAttempts.txt", "", null, 4, true, TsPlatform.TsPersistentSetting.enmKeyBoardOption.None, "false");

        /// <summary>
        /// The only field in its file, with closing string "0", matching the counters in the
        /// background-update group.
        /// </summary>
        static public TsPlatform.TsPersistentSetting LangPackDownloadAttempts = new TsPlatform.TsPersistentSetting("", "RalleniaLangPackDownloads.txt", "", null, 0, true, TsPlatform.TsPersistentSetting.enmKeyBoardOption.None, "0");

        /// <summary>
        /// Empty readable name and integer 1. No other field in this class uses its file.
        /// </summary>
        static public TsPlatform.TsPersistentSetting DailyExceptionLimitLog = new TsPlatform.TsPersistentSetting("", "RalleniaDailyExceptionLimitLog.txt", "", null, 1, true, TsPlatform.TsPersistentSetting.enmKeyBoardOption.None, "");

        /// <summary>
        /// Has an empty readable name, like the background-update and download-count fields.
        /// </summary>
        static public TsPlatform.TsPersistentSetting LastDefectCheckFolder = new TsPlatform.TsPersistentSetting("", "RalleniaLastDefectFolder.txt", "", null, 0, true, TsPlatform.TsPersistentSetting.enmKeyBoardOption.None, "");

        // tacho & fuel
        static public TsPlatform.TsPersistentSetting TotalDrivingTime = new TsPlatform.TsPersistentSetting("Total Driving Time", "RalleniaTsTachoFuel.txt", "", null, 0, false, TsPlatform.TsPersistentSetting.enmKeyBoardOption.None, "");
        /// <summary>
        /// Second of twelve fields sharing TotalDrivingTime's file, numbered 0 through 11 in
        /// declaration order. A new field in that file would need integer 12.
        /// </summary>
        static public TsPlatform.TsPersistentSetting TotalRestTime = new TsPlatform.TsPersistentSetting("Total Rest Time", "RalleniaTsTachoFuel.txt", "", null, 1, false, TsPlatform.TsPersistentSetting.enmKeyBoardOption.None, "");
        static public TsPlatform.TsPersistentSetting TotalOtherTime = new TsPlatform.TsPersistentSetting("Total Other Time", "RalleniaTsTachoFuel.txt", "", null, 2, false, TsPlatform.TsPersistentSetting.enmKeyBoardOption.None, "");
        /// <summary>
        /// The two epoch times take integers 3 and 4, between the three totals (0 to 2) and
        /// TotalPoaTime (5).
        /// </summary>
        static public TsPlatform.TsPersistentSetting ThisEpochDrivingTime = new TsPlatform.TsPersistentSetting("Epoch Driving Time", "RalleniaTsTachoFuel.txt", "", null, 3, false, TsPlatform.TsPersistentSetting.enmKeyBoardOption.None, "");
        static public TsPlatform.TsPersistentSetting ThisEpochRestTime = new TsPlatform.TsPersistentSetting("Epoch Rest Time", "RalleniaTsTachoFuel.txt", "", null, 4, false, TsPlatform.TsPersistentSetting.enmKeyBoardOption.None, "");
        static public TsPlatform.TsPersistentSetting TotalPoaTime = new TsPlatform.TsPersistentSetting("Total POA Time", "RalleniaTsTachoFuel.txt", "", null, 5, false, TsPlatform.TsPersistentSetting.enmKeyBoardOption.None, "");
        /// <summary>
        /// The three fuel quantities (integers 6 to 8) use the Numeric keyboard. The three
        /// odometers after them (9 to 11) use NumericNoDecimal.
        /// </summary>
        static public TsPlatform.TsPersistentSetting PumpFuel = new TsPlatform.TsPersistentSetting("Pump Fuel", "RalleniaTsTachoFuel.txt", "", null, 6, false, TsPlatform.TsPersistentSetting.enmKeyBoardOption.Numeric, "");
        static public TsPlatform.TsPersistentSetting BulkFuel = new TsPlatform.TsPersistentSetting("Bulk Fuel", "RalleniaTsTachoFuel.txt", "", null, 7, false, TsPlatform.TsPersistentSetting.enmKeyBoardOption.Numeric, "");
        static public TsPlatform.TsPersistentSetting OtherFuel = new TsPlatform.TsPersistentSetting("Other Fuel", "RalleniaTsTachoFuel.txt", "", null, 8, false, TsPlatform.TsPersistentSetting.enmKeyBoardOption.Numeric, "");
        /// <summary>
        /// Odometer readings use NumericNoDecimal, the same choice as LogonOdometer and
        /// VehicleChecksOdometer in the session group.
        /// </summary>
        static public TsPlatform.TsPersistentSetting PumpOdo = new TsPlatform.TsPersistentSetting("Pump Odometer", "RalleniaTsTachoFuel.txt", "", null, 9, false, TsPlatform.TsPersistentSetting.enmKeyBoardOption.NumericNoDecimal, "");
        static public TsPlatform.TsPersistentSetting BulkOdo = new TsPlatform.TsPersistentSetting("Bulk Odometer", "RalleniaTsTachoFuel.txt", "", null, 10, false, TsPlatform.TsPersistentSetting.enmKeyBoardOption.NumericNoDecimal, "");
        static public TsPlatform.TsPersistentSetting OtherOdo = new TsPlatform.TsPersistentSetting("Other Odometer", "RalleniaTsTachoFuel.txt", "", null, 11, false, TsPlatform.TsPersistentSetting.enmKeyBoardOption.NumericNoDecimal, "");

        /// <summary>
        /// Has its own file, with closing string "1".
        /// </summary>
        static public TsPlatform.TsPersistentSetting TachoMode = new TsPlatform.TsPersistentSetting("Tacho Mode", "RalleniaTsTachoMode.txt", "", null, 0, false, TsPlatform.TsPersistentSetting.enmKeyBoardOption.None, "1");

        /// <summary>
        /// Empty readable name and its own file, with no option list.
        /// </summary>
        static public TsPlatform.TsPersistentSetting MaintenanceModule = new TsPlatform.TsPersistentSetting("", "RalleniaMaintenanceModule.txt", "", null, 0, false, TsPlatform.TsPersistentSetting.enmKeyBoardOption.None, "");

        // Contacts Lock
        static public TsPlatform.TsPersistentSetting TsContactsLock = new TsPlatform.TsPersistentSetting("Contacts Lock", "TsContactsLock.txt", "", null, 0, false, TsPlatform.TsPersistentSetting.enmKeyBoardOption.None, "");
        /// <summary>
        /// Integer 1 in the file it shares with TsContactsLock, which holds integer 0.
        /// </summary>
        static public TsPlatform.TsPersistentSetting ContactsSubFolder = new TsPlatform.TsPersistentSetting("Contacts Sub Folder", "TsContactsLock.txt", "", null, 1, false, TsPlatform.TsPersistentSetting.enmKeyBoardOption.None, "");

        // Session
        static public TsPlatform.TsPersistentSetting LogonOdometer = new TsPlatform.TsPersistentSetting("Logon Odometer", "RalleniaTsSession.txt", "", null, 0, false, TsPlatform.TsPersistentSetting.enmKeyBoardOption.NumericNoDecimal, "");
        /// <summary>
        /// Second of seven fields sharing LogonOdometer's file, with integers 0 through 6.
        /// </summary>
        static public TsPlatform.TsPersistentSetting LogonTimestamp = new TsPlatform.TsPersistentSetting("Logon Timestamp", "RalleniaTsSession.txt", "", null, 1, false, TsPlatform.TsPersistentSetting.enmKeyBoardOption.None, "");
        /// <summary>
        /// LogonPassword and LogonHelperPassword share the readable name "Password", and the two
        /// full-name fields share "Full Name". Only the integers 2/4 and 3/5 keep each pair apart,
        /// so both numbers must stay distinct.
        /// </summary>
        static public TsPlatform.TsPersistentSetting LogonPassword = new TsPlatform.TsPersistentSetting("Password", "RalleniaTsSession.txt", "", null, 2, false, TsPlatform.TsPersistentSetting.enmKeyBoardOption.None, "");
        static public TsPlatform.TsPersistentSetting LogonFullName = new TsPlatform.TsPersistentSetting("Full Name", "RalleniaTsSession.txt", "", null, 3, false, TsPlatform.TsPersistentSetting.enmKeyBoardOption.None, "");
        /// <summary>
        /// The helper's password and full name sit at integers 4 and 5, right after the driver's
        /// pair at 2 and 3.
        /// </summary>
        static public TsPlatform.TsPersistentSetting LogonHelperPassword = new TsPlatform.TsPersistentSetting("Password", "RalleniaTsSession.txt", "", null, 4, false, TsPlatform.TsPersistentSetting.enmKeyBoardOption.None, "");
        static public TsPlatform.TsPersistentSetting LogonHelperFullName = new TsPlatform.TsPersistentSetting("Full Name", "RalleniaTsSession.txt", "", null, 5, false, TsPlatform.TsPersistentSetting.enmKeyBoardOption.None, "");
        /// <summary>
        /// Last of the session group at integer 6. It takes digits without a decimal point, like
        /// LogonOdometer.
        /// </summary>
        static public TsPlatform.TsPersistentSetting VehicleChecksOdometer = new TsPlatform.TsPersistentSetting("Odometer", "RalleniaTsSession.txt", "", null, 6, false, TsPlatform.TsPersistentSetting.enmKeyBoardOption.NumericNoDecimal, "");

        /// <summary>
        /// A different type from the fields around it, constructed from a rooted path alone, with
        /// no name, integer, keyboard option or closing string.
        /// </summary>
        static public TsPersistentFlag ShowNearestJobsButton = new TsPersistentFlag(@"\Storage Card\RalleniaShowNearestJobs.txt");

        /// <summary>
        /// Has its own file, with no option list.
        /// </summary>
        static public TsPlatform.TsPersistentSetting JobNumberFilter = new TsPlatform.TsPersistentSetting("Job filter", "RalleniaJobFilter.txt", "", null, 0, false, TsPlatform.TsPersistentSetting.enmKeyBoardOption.None, "");
        /// <summary>
        /// Has its own file, with no option list.
        /// </summary>
        static public TsPlatform.TsPersistentSetting UserID = new TsPlatform.TsPersistentSetting("UserID", "RalleniaUserID.txt", "", null, 0, false, TsPlatform.TsPersistentSetting.enmKeyBoardOption.None, "");

        /// <summary>
        /// Has no option list but the closing string "No". SimpleLogon and LockdownRequired below
        /// pass an explicit Yes/No array instead.
        /// </summary>
        static public TsPlatform.TsPersistentSetting AutoLogon = new TsPlatform.TsPersistentSetting("AutoLogon", "RalleniaAutoLogon.txt", "", null, 0, false, TsPlatform.TsPersistentSetting.enmKeyBoardOption.None, "No");
        /// <summary>
        /// The closing string "No" is entry 1 of its two choices.
        /// </summary>
        static public TsPlatform.TsPersistentSetting SimpleLogon = new TsPlatform.TsPersistentSetting("Simple Logon", "RalleniaSimpleLogon.txt", "", new string[] { "Yes", "No" }, 0, true, TsPlatform.TsPersistentSetting.enmKeyBoardOption.None, "No");
        /// <summary>
        /// Built the same way as SimpleLogon, with its own file.
        /// </summary>
        static public TsPlatform.TsPersistentSetting LockdownRequired = new TsPlatform.TsPersistentSetting("Lockdown Required", "RalleniaLockdownRequired.txt", "", new string[] { "Yes", "No" }, 0, true, TsPlatform.TsPersistentSetting.enmKeyBoardOption.None, "No");

        /// <summary>
        /// Six choices are written inline instead of in a shared array, so unlike Server this field
        /// doesn't depend on declaration order.
        /// </summary>
        static public TsPlatform.TsPersistentSetting Network = new TsPlatform.TsPersistentSetting("Network", "RalleniaNetwork.txt", "", new string[] { "BT", "O2", "Orange", "T-mobile", "Vodafone", "Internet VPN" }, 0, true, TsPlatform.TsPersistentSetting.enmKeyBoardOption.None, "");

        /// <summary>
        /// First of four fields sharing one file, at integers 0 through 3. All four have empty
        /// closing strings.
        /// </summary>
        static public TsPlatform.TsPersistentSetting PhotoPodCamQuality = new TsPlatform.TsPersistentSetting("TsPhotoPodCamQuality", "TsPhotoPod.txt", "", null, 0, true, TsPlatform.TsPersistentSetting.enmKeyBoardOption.None, "");

        /// <summary>
        /// Integer 1 in the shared photo file.
        /// </summary>
        static public TsPlatform.TsPersistentSetting PhotoPodCamWidth = new TsPlatform.TsPersistentSetting("TsPhotoPodCamWidth", "TsPhotoPod.txt", "", null, 1, true, TsPlatform.TsPersistentSetting.enmKeyBoardOption.None, "");

        /// <summary>
        /// Integer 2 in the shared photo file.
        /// </summary>
        static public TsPlatform.TsPersistentSetting PhotoPodCamHeight = new TsPlatform.TsPersistentSetting("TsPhotoPodCamHeight", "TsPhotoPod.txt", "", null, 2, true, TsPlatform.TsPersistentSetting.enmKeyBoardOption.None, "");

        /// <summary>
        /// Kept in the same file as the camera values, at integer 3.
        /// </summary>
        static public TsPlatform.TsPersistentSetting ProofOfVehicleChecksMessage = new TsPlatform.TsPersistentSetting("ProofOfVehicleChecksMessage", "TsPhotoPod.txt", "", null, 3, true, TsPlatform.TsPersistentSetting.enmKeyBoardOption.None, "");

        /// <summary>
        /// Its file is a rooted path under \Program Files, like the applet and display fields that
        /// follow.
        /// </summary>
        static public TsPlatform.TsPersistentSetting NetworkAlreadySet = new TsPlatform.TsPersistentSetting("Network Already Set", @"\Program Files\QuadaBexTS\RalleniaNetworkSet.txt", "", null, 0, false, TsPlatform.TsPersistentSetting.enmKeyBoardOption.None, "");
        /// <summary>
        /// Has its own rooted file and integer 0.
        /// </summary>
        static public TsPlatform.TsPersistentSetting VoicemailNumber = new TsPlatform.TsPersistentSetting("Voicemail Number", @"\Program Files\QuadaBexTS\RalleniaVoicemailNumber.txt", "", null, 0, false, TsPlatform.TsPersistentSetting.enmKeyBoardOption.None, "");

        // Applets settings
        static public TsPlatform.TsPersistentSetting ChecksDriverName = new TsPlatform.TsPersistentSetting("Driver Name", @"\Program Files\QuadaBexTS\RalleniaDriverName.txt", @"\Program Files\QuadaBexTS\RalleniaDriverNames.txt", null, 0, false, TsPlatform.TsPersistentSetting.enmKeyBoardOption.AlphaNumeric, "");
        /// <summary>
        /// LastCheckResult, LastCheckTime and LastCheckIdentifier each get their own file and
        /// integer 0, so they don't depend on one another's numbering.
        /// </summary>
        static public TsPlatform.TsPersistentSetting LastCheckResult = new TsPlatform.TsPersistentSetting("Check Result", @"\Program Files\QuadaBexTS\RalleniaLastCheckResult.txt", "", null, 0, false, TsPlatform.TsPersistentSetting.enmKeyBoardOption.None, "");
        /// <summary>
        /// Has its own file under the same directory.
        /// </summary>
        static public TsPlatform.TsPersistentSetting LastCheckTime = new TsPlatform.TsPersistentSetting("Check Result", @"\Program Files\QuadaBexTS\RalleniaLastCheckTime.txt", "", null, 0, false, TsPlatform.TsPersistentSetting.enmKeyBoardOption.None, "");
        /// <summary>
        /// Has its own file under the same directory.
        /// </summary>
        static public TsPlatform.TsPersistentSetting LastCheckIdentifier = new TsPlatform.TsPersistentSetting("Check Result", @"\Program Files\QuadaBexTS\RalleniaLastCheckIdentifier.txt", "", null, 0, false, TsPlatform.TsPersistentSetting.enmKeyBoardOption.None, "");

        /// <summary>
        /// Two choices, and the closing string matches entry 0.
        /// </summary>
        static public TsPlatform.TsPersistentSetting ScreenSaverTime = new TsPlatform.TsPersistentSetting("Time Display", @"\Program Files\QuadaBexTS\RalleniaScreenSaverTime.txt", "", new String[] { "Time Of Day", "Drive Time Remaining" }, 0, false, TsPlatform.TsPersistentSetting.enmKeyBoardOption.None, "Time Of Day");
        /// <summary>
        /// Shares its file with PlayAlerts, at integer 0.
        /// </summary>
        static public TsPlatform.TsPersistentSetting SoundSetting = new TsPlatform.TsPersistentSetting("Key Clicks", @"\Program Files\QuadaBexTS\RalleniaKeyClicks.txt", "", new String[] { "Enable Clicks", "Disable Clicks" }, 0, false, TsPlatform.TsPersistentSetting.enmKeyBoardOption.None, "Disable Clicks");
        /// <summary>
        /// Integer 1 in the key-clicks file. The closing string "Enable Alerts" is entry 0 of its
        /// own list.
        /// </summary>
        static public TsPlatform.TsPersistentSetting PlayAlerts = new TsPlatform.TsPersistentSetting("Alert Sound", @"\Program Files\QuadaBexTS\RalleniaKeyClicks.txt", "", new String[] { "Enable Alerts", "Disable Alerts" }, 1, false, TsPlatform.TsPersistentSetting.enmKeyBoardOption.None, "Enable Alerts");

        // Display settings
        static public TsPlatform.TsPersistentSetting ScreensaverTimeout = new TsPlatform.TsPersistentSetting("Show Screensaver", @"\Program Files\QuadaBexTS\RalleniaScreensaver.txt", "", new String[] { "After 60 Seconds", "After 5 Minutes", "Never" }, 0, false, TsPlatform.TsPersistentSetting.enmKeyBoardOption.None, "Never");
        /// <summary>
        /// Five choices in ascending order from 2 to 30 minutes, with a closing string equal to the
        /// first. AutoTurnOff and BacklightTimeout list theirs in descending order, so a position
        /// means a different time in each list.
        /// </summary>
        static public TsPlatform.TsPersistentSetting DisplayTimeout = new TsPlatform.TsPersistentSetting("Display Timeout", @"\Program Files\QuadaBexTS\RalleniaDisplayTimeout.txt", "", new String[] { "After 2 Minutes", "After 5 Minutes", "After 10 Minutes", "After 20 Minutes", "After 30 Minutes" }, 0, false, TsPlatform.TsPersistentSetting.enmKeyBoardOption.None, "After 2 Minutes");
        /// <summary>
        /// Four choices run 5, 3 and 1 minutes and then "Never". The closing string "Never" is
        /// entry 3.
        /// </summary>
        static public TsPlatform.TsPersistentSetting AutoTurnOff = new TsPlatform.TsPersistentSetting("Auto Turn Off", @"\Program Files\QuadaBexTS\RalleniaAutoTurnOff.txt", "", new String[] { "After 5 Minutes", "After 3 Minutes", "After 1 Minute", "Never" }, 0, false, TsPlatform.TsPersistentSetting.enmKeyBoardOption.None, "Never");
        /// <summary>
        /// Uses exactly the same four strings as AutoTurnOff, in the same order, but in its own
        /// file.
        /// </summary>
        static public TsPlatform.TsPersistentSetting BacklightTimeout = new TsPlatform.TsPersistentSetting("Dim Screen", @"\Program Files\QuadaBexTS\RalleniaBacklightTimeout.txt", "", new String[] { "After 5 Minutes", "After 3 Minutes", "After 1 Minute", "Never" }, 0, false, TsPlatform.TsPersistentSetting.enmKeyBoardOption.None, "Never");
        /// <summary>
        /// DefectCheckType and DefectCheckTypeVersion share a readable name and a file, at integers
        /// 0 and 1.
        /// </summary>
        static public TsPlatform.TsPersistentSetting DefectCheckType = new TsPlatform.TsPersistentSetting("Defect check types", @"RalleniaDefectsCheckTypes.txt", "", null, 0, false, TsPlatform.TsPersistentSetting.enmKeyBoardOption.None, "");
        /// <summary>
        /// Integer 1 in the defect-check-types file.
        /// </summary>
        static public TsPlatform.TsPersistentSetting DefectCheckTypeVersion = new TsPlatform.TsPersistentSetting("Defect check types", @"RalleniaDefectsCheckTypes.txt", "", null, 1, false, TsPlatform.TsPersistentSetting.enmKeyBoardOption.None, "");
        /// <summary>
        /// Has its own file, with the closing string "2".
        /// </summary>
        static public TsPlatform.TsPersistentSetting KeyboardType = new TsPlatform.TsPersistentSetting("Simple Logon", @"RalleniaKeyboardType.txt", "", null, 0, false, TsPlatform.TsPersistentSetting.enmKeyBoardOption.None, "2");
        /// <summary>
        /// Closing string "0" and its own file.
        /// </summary>
        static public TsPlatform.TsPersistentSetting MonthlyDataAllowance = new TsPlatform.TsPersistentSetting("Monthly Data Allowance", "RalleniaMonthlyDataAllowance.txt", "", null, 0, false, TsPlatform.TsPersistentSetting.enmKeyBoardOption.None, "0");
        /// <summary>
        /// Integer 1 in its own file, with the closing string "0".
        /// </summary>
        static public TsPlatform.TsPersistentSetting DataAllowanceStartDay = new TsPlatform.TsPersistentSetting("Data Allowance Start Day", "RalleniaDataAllowanceStartDay.txt", "", null, 1, false, TsPlatform.TsPersistentSetting.enmKeyBoardOption.None, "0");
        /// <summary>
        /// The four distance fields each use a separate file at integer 0, with the closing string
        /// "0". Each distance has a matching quality field.
        /// </summary>
        static public TsPlatform.TsPersistentSetting DistanceTravelledToday = new TsPlatform.TsPersistentSetting("Distance Travelled Today", "RalleniaDistanceTracking.txt", "", null, 0, false, TsPlatform.TsPersistentSetting.enmKeyBoardOption.None, "0");
        /// <summary>
        /// Quality counterpart to DistanceTravelledToday, in its own file.
        /// </summary>
        static public TsPlatform.TsPersistentSetting DistanceQualityToday = new TsPlatform.TsPersistentSetting("Distance Quality Today", "RalleniaDistanceTrackingQuality.txt", "", null, 0, false, TsPlatform.TsPersistentSetting.enmKeyBoardOption.None, "0");
        /// <summary>
        /// Per-leg distance, kept apart from the daily total in a separate file.
        /// </summary>
        static public TsPlatform.TsPersistentSetting DistanceTravelledThisLeg = new TsPlatform.TsPersistentSetting("Distance Travelled this Leg", "RalleniaDistanceTrackingLeg.txt", "", null, 0, false, TsPlatform.TsPersistentSetting.enmKeyBoardOption.None, "0");
        /// <summary>
        /// Quality counterpart to DistanceTravelledThisLeg.
        /// </summary>
        static public TsPlatform.TsPersistentSetting DistanceQualityThisLeg = new TsPlatform.TsPersistentSetting("Distance Quality this Leg", "RalleniaDistanceTrackingLegQuality.txt", "", null, 0, false, TsPlatform.TsPersistentSetting.enmKeyBoardOption.None, "0");
        /// <summary>
        /// Has its own file and no keyboard option.
        /// </summary>
        static public TsPlatform.TsPersistentSetting PinLoginValue = new TsPlatform.TsPersistentSetting("Entered Logon Pin", "RalleniaPinLogon.txt", "", null, 0, false, TsPlatform.TsPersistentSetting.enmKeyBoardOption.None, "");
        /// <summary>
        /// Its file ends in .tps rather than .txt.
        /// </summary>
        static public TsPlatform.TsPersistentSetting NewPlatformFeatureString = new TsPlatform.TsPersistentSetting("NP FeatureString", "RalleniaNPFeatureString.tps", "", null, 0, false, TsPlatform.TsPersistentSetting.enmKeyBoardOption.None, "");

        /// <summary>
        /// Has its own file and an empty closing string.
        /// </summary>
        static public TsPlatform.TsPersistentSetting UniqueId = new TsPlatform.TsPersistentSetting("Unique Id UUID", @"RalleniaUniqueId.txt", "", null, 0, false, TsPlatform.TsPersistentSetting.enmKeyBoardOption.None, "");

        /// <summary>
        /// Two choices, "1" and "2". The closing string "2" is entry 1.
        /// </summary>
        static public TsPlatform.TsPersistentSetting ScannerVersion = new TsPlatform.TsPersistentSetting("Scanner Version", @"RalleniaScannerVersion.txt", "", new String[] { "1", "2" }, 0, false, TsPlatform.TsPersistentSetting.enmKeyBoardOption.None, "2");

        /// <summary>
        /// Has its own file, with no option list.
        /// </summary>
        static public TsPlatform.TsPersistentSetting AppName = new TsPlatform.TsPersistentSetting("App Name", @"RalleniaAppName.txt", "", null, 0, false, TsPlatform.TsPersistentSetting.enmKeyBoardOption.None, "");

        /// <summary>
        /// Has its own file, with no option list.
        /// </summary>
        static public TsPlatform.TsPersistentSetting Logo = new TsPlatform.TsPersistentSetting("Logo", "RalleniaLogo.txt", "", null, 0, false, TsPlatform.TsPersistentSetting.enmKeyBoardOption.None, "");

        /// <summary>
        /// Its file name starts with a lowercase letter, like SplashScreenBarColor and
        /// LastDriverFolder.
        /// </summary>
        static public TsPlatform.TsPersistentSetting BackgroundColor = new TsPlatform.TsPersistentSetting("Background Color", @"ralleniaBackgroundColor.txt", "", null, 0, false, TsPlatform.TsPersistentSetting.enmKeyBoardOption.None, "");
        
        /// <summary>
        /// Has its own file and an empty closing string.
        /// </summary>
        static public TsPlatform.TsPersistentSetting SplashScreenBarColor = new TsPlatform.TsPersistentSetting("Splash Bar Color", @"ralleniaSplashBarColor.txt", "", null, 0, false, TsPlatform.TsPersistentSetting.enmKeyBoardOption.None, "");

        /// <summary>
        /// Four-argument overload with an empty readable name.
        /// </summary>
        static public TsPlatform.TsPersistentSetting LastDriverFolder = new TsPlatform.TsPersistentSetting("", "ralleniaLastDriverFolder.txt", TsPlatform.TsPersistentSetting.enmKeyBoardOption.None, "");

        /// <summary>
        /// Four-argument overload that takes digits without a decimal point.
        /// </summary>
        static public TsPlatform.TsPersistentSetting GhostMode = new TsPlatform.TsPersistentSetting("Ghost Mode", "RalleniaGhostMode.txt", TsPlatform.TsPersistentSetting.enmKeyBoardOption.NumericNoDecimal, "");

        /// <summary>
        /// Four-argument overload with free-text entry.
        /// </summary>
        static public TsPlatform.TsPersistentSetting DebugSettings = new TsPlatform.TsPersistentSetting("Debug Settings", "RalleniaDebugSettings.txt", TsPlatform.TsPersistentSetting.enmKeyBoardOption.AlphaNumeric, "");

        /// <summary>
        /// Eight-argument form whose file name has no extension. The closing string matches entry 0
        /// of its two choices.
        /// </summary>
        static public TsPlatform.TsPersistentSetting ChangeBackgroundGhostMode = new TsPlatform.TsPersistentSetting("Ghost Mode Background Change", "RalleniaGhostBackGroundChange", "", new string[] { "Change BG Colour Enabled", "Change BG Colour Disabled" }, 0, false, TsPlatform.TsPersistentSetting.enmKeyBoardOption.None, "Change BG Colour Enabled");

        /// <summary>
        /// Four-argument overload with free-text entry.
        /// </summary>
        static public TsPlatform.TsPersistentSetting DebugServer = new TsPlatform.TsPersistentSetting("Debug Server", "RalleniaDebugServer.txt", TsPlatform.TsPersistentSetting.enmKeyBoardOption.AlphaNumeric, "");

        /// <summary>
        /// Four-argument overload with the Numeric keyboard, which allows a decimal point, unlike
        /// NumericNoDecimal.
        /// </summary>
        static public TsPlatform.TsPersistentSetting MinimumTrackingDuration = new TsPlatform.TsPersistentSetting("Minimum Tracking Duration", "RalleniaMinimumTrackingDuration.txt", TsPlatform.TsPersistentSetting.enmKeyBoardOption.Numeric, "");

        /// <summary>
        /// Integer 1 in its own file.
        /// </summary>
        static public TsPlatform.TsPersistentSetting ContinuousTrackingLogonTimestamp = new TsPlatform.TsPersistentSetting("Continuous Tracking Logon Timestamp", "RalleniaContinuousTrackingLogonTimestamp.txt", "", null, 1, false, TsPlatform.TsPersistentSetting.enmKeyBoardOption.None, "");

        /// <summary>
        /// Uses the four-argument overload and AlphaNumeric, whereas LogonTimestamp sits in the
        /// session file with keyboard None.
        /// </summary>
        static public TsPlatform.TsPersistentSetting LogoffTimestamp = new TsPlatform.TsPersistentSetting("Logoff Timestamp", "RalleniaLogoffTimestamp.txt", TsPlatform.TsPersistentSetting.enmKeyBoardOption.AlphaNumeric, "");

        /// <summary>
        /// Four-argument overload with free-text entry.
        /// </summary>
        static public TsPlatform.TsPersistentSetting PostSignatureFeedbackQandA = new TsPlatform.TsPersistentSetting("Post Signature Feedback", "RalleniaPostSignatureFeedback.txt", TsPlatform.TsPersistentSetting.enmKeyBoardOption.AlphaNumeric, "");

        /// <summary>
        /// Two choices, and the closing string "NP Mode (https)" is entry 1. The file name has no
        /// extension.
        /// </summary>
        static public TsPlatform.TsPersistentSetting LegacyMode = new TsPlatform.TsPersistentSetting("Toggle Legacy Mode", "RalleniaLegacyMode", "", new string[] { "Legacy Mode (http)", "NP Mode (https)" }, 0, false, TsPlatform.TsPersistentSetting.enmKeyBoardOption.None, "NP Mode (https)");

        /// <summary>
        /// Closing string "-1", which VehicleEmpty uses as well.
        /// </summary>
        static public TsPlatform.TsPersistentSetting CustomJobIconLastModified = new TsPlatform.TsPersistentSetting("Custom Job Icon Last Modified", "RalleniaCustomJobIconLastModified.txt", TsPlatform.TsPersistentSetting.enmKeyBoardOption.AlphaNumeric, "-1");

        /// <summary>
        /// Four-argument overload with an empty closing string.
        /// </summary>
        static public TsPlatform.TsPersistentSetting CameraMegaPixels = new TsPlatform.TsPersistentSetting("Camera Mega Pixels", "RalleniaCameraMegaPixels.txt", TsPlatform.TsPersistentSetting.enmKeyBoardOption.AlphaNumeric, "");

        /// <summary>
        /// Closing string "-1", matching CustomJobIconLastModified.
        /// </summary>
        static public TsPlatform.TsPersistentSetting VehicleEmpty = new TsPlatform.TsPersistentSetting("Vehicle Empty", "RalleniaVehicleEmpty.txt", TsPlatform.TsPersistentSetting.enmKeyBoardOption.AlphaNumeric, "-1");

        /// <summary>
        /// Four-argument overload with free-text entry.
        /// </summary>
        static public TsPlatform.TsPersistentSetting FailedTranslations = new TsPlatform.TsPersistentSetting("Failed Translation", "RalleniaFailedTranslations.txt", TsPlatform.TsPersistentSetting.enmKeyBoardOption.AlphaNumeric, "");

        /// <summary>
        /// The readable name "Accident Depot List" differs from the field name.
        /// </summary>
        static public TsPlatform.TsPersistentSetting DriverDepotList = new TsPlatform.TsPersistentSetting("Accident Depot List", "RalleniaAccidentDepotList.txt", TsPlatform.TsPersistentSetting.enmKeyBoardOption.AlphaNumeric, "");

        // Accident report photos option string
        static public TsPlatform.TsPersistentSetting AccidentRequiredPhotosString = new TsPlatform.TsPersistentSetting("Accident Required Photos String", "RalleniaAccidentRequiredPhotosString", TsPlatform.TsPersistentSetting.enmKeyBoardOption.AlphaNumeric, "");

        /// <summary>
        /// Four-argument overload whose closing string is the text "false", with keyboard None.
        /// </summary>
        static public TsPlatform.TsPersistentSetting EnableWeekendHolidayRequests = new TsPlatform.TsPersistentSetting("Enable Weekend Holiday Requests", "RalleniaEnableWeekendHolidayRequests.txt", TsPlatform.TsPersistentSetting.enmKeyBoardOption.None, "false");

        /// <summary>
        /// Built the same way as EnableWeekendHolidayRequests, with its own file.
        /// </summary>
        static public TsPlatform.TsPersistentSetting EnableManualBarcodeEntry = new TsPlatform.TsPersistentSetting("Enable Manual Barcode Entry", "RalleniaEnableManualBarcodeEntry.txt", TsPlatform.TsPersistentSetting.enmKeyBoardOption.None, "false");

        /// <summary>
        /// Four-argument overload with an empty closing string, and the last field in the class.
        /// </summary>
        static public TsPlatform.TsPersistentSetting ApproachingSmsMessage = new TsPlatform.TsPersistentSetting("Approaching SMS Message", "RalleniaApproachingSMSMessage.txt", TsPlatform.TsPersistentSetting.enmKeyBoardOption.None, "");


    }
}
