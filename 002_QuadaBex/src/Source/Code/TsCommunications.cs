/*
 * Holds the shared state behind outgoing communications: one folder per kind of queued request,
 * settings with their startup defaults, and the periodic TimerTick handler. Each tick first
 * refreshes continuous-tracking state. It then queues a GPS status report and runs mobile
 * geofencing while tracking is wanted, and stops GPS once a logged-off user's minimum tracking
 * time is over. If delivery is enabled, it next applies auto logoff and tries to deliver queued
 * messages. GetOutgoingFilesSubDirectory turns a category name into one of the folder paths, and
 * handleOOM shrinks an image size limit after memory runs out.
 */
using System;
using TsPlatform;
using static TelveTix.TsStruct;

namespace TelveTix
{
    public static partial class TsCommunications
    {
        private static PlatformCommunication mbrCommunicationPlatform = new PlatformCommunication();
        public static double ReportedLatitude = 0;
        public static double ReportedLongitude = 0;
        private static string mbrTextMessageReceived = "";

        public static bool QuickOnSitePhotos { get; private set; } = false;

        public struct DefectStruct
        {
            public int DefectNumber;
            public string Cab;
            public string Trailer;

            public string Category;
            public string SubCategory;
            public string OpSecCond;
            public string Summary;
            public string Notes;
        }

        /// <summary>
        /// Values are set explicitly, so reordering the members keeps each one's number.
        /// </summary>
        public enum enmHolidayReqTypes
        {
            GetBankHolidays = 0,
            GetUserHolidayData = 1,
            AddOrChangeHoliday = 2,
            DeleteHoliday = 3,
            GetUserForbiddenDays = 4
        }

        /// <summary>
        /// While false, TimerTick skips auto logoff and delivery and instead sets
        /// TsLogonFlag.LoggedOn to true on every firing.
        /// </summary>
        private static bool TimerEnabled = false;

        /// <summary>
        /// Each folder object is built once when the class is first used, with no flags, under the
        /// \My Documents root.
        /// </summary>
        private static PlatformDirectory mbrOutgoingImageDirectory = new PlatformDirectory(
            "\\My Documents\\Zenvitec Pictures\\Outgoing", TsDirectory.DirectoryFlag.NONE, false);

        /// <summary>
        /// Public, so other code can use it directly as well as through the LEGS lookup.
        /// </summary>
        public static PlatformDirectory mbrOutgoingLegReportDirectory = new PlatformDirectory(
            "\\My Documents\\OutgoingRequests\\LegReports", TsDirectory.DirectoryFlag.NONE, false);

        /// <summary>
        /// The path is read from frmJobOptions.PostScansDirectory when this class initialises, so a
        /// later change to that value does not reach this object.
        /// </summary>
        private static PlatformDirectory mbrOutgoingPostScanDirectory = new PlatformDirectory(TelveTix.frmJobOptions.PostScansDirectory, TsDirectory.DirectoryFlag.NONE,
            false);

        private static PlatformDirectory mbrOutgoingLogonReportDirectory = new PlatformDirectory(
            "\\My Documents\\OutgoingRequests\\LogonReports", TsDirectory.DirectoryFlag.NONE, false);

        private static PlatformDirectory mbrOutgoingLogoffReportDirectory = new PlatformDirectory(
            "\\My Documents\\OutgoingRequests\\LogoffReports", TsDirectory.DirectoryFlag.NONE, false);

        private static PlatformDirectory mbrOutgoingDefectReportDirectory = new PlatformDirectory(
            "\\My Documents\\OutgoingRequests\\VehicleDefects", TsDirectory.DirectoryFlag.NONE, false);

        private static PlatformDirectory mbrOutgoingVehicleOkReportDirectory = new PlatformDirectory(
            "\\My Documents\\OutgoingRequests\\VehicleOK", TsDirectory.DirectoryFlag.NONE, false);

        private static PlatformDirectory mbrOutgoingVehicleChecksDirectory = new PlatformDirectory(
            "\\My Documents\\OutgoingRequests\\VehicleChecks", TsDirectory.DirectoryFlag.NONE, false);

        private static PlatformDirectory mbrOutgoingLateAdviceDirectory = new PlatformDirectory(
            "\\My Documents\\OutgoingRequests\\LateAdvice", TsDirectory.DirectoryFlag.NONE, false);

        private static PlatformDirectory mbrOutgoingDelayAdviceDirectory = new PlatformDirectory(
            "\\My Documents\\OutgoingRequests\\DelayAdvice", TsDirectory.DirectoryFlag.NONE, false);

        /// <summary>
        /// Public like the leg report folder, and also reachable through the HOLIDAY REQUESTS
        /// lookup.
        /// </summary>
        public static PlatformDirectory mbrOutgoingHolidayRequestDirectory = new PlatformDirectory(
            "\\My Documents\\OutgoingRequests\\HolidayRequests",TsDirectory.DirectoryFlag.NONE, false);
        
        private static PlatformDirectory mbrOutgoingMessageDirectory = new PlatformDirectory(
            "\\My Documents\\OutgoingRequests\\Messages", TsDirectory.DirectoryFlag.NONE, false);

        private static PlatformDirectory mbrOutgoingMessageReadReceiptDirectory = new PlatformDirectory(
            "\\My Documents\\OutgoingRequests\\MessageReadReceipts", TsDirectory.DirectoryFlag.NONE,false);

        private static PlatformDirectory mbrOutgoingNACReportDirectory = new PlatformDirectory(
            "\\My Documents\\OutgoingRequests\\NACReports",TsDirectory.DirectoryFlag.NONE, false);

        private static PlatformDirectory mbrOutgoingAccidentClaimDirectory = new PlatformDirectory(
            "\\My Documents\\OutgoingRequests\\AccidentClaims", TsDirectory.DirectoryFlag.NONE, false);

        /// <summary>
        /// Sits directly under My Documents, not under OutgoingRequests like the request folders.
        /// </summary>
        private static PlatformDirectory mbrOutgoingDiagnosticEmailDirectory = 
            new PlatformDirectory("\\My Documents\\Diagnostic Emails", TsDirectory.DirectoryFlag.NONE, false);

        private static PlatformDirectory mbrLogoffWarningsDirectory =
            new PlatformDirectory("\\My Documents\\OutgoingRequests\\LogoffWarnings", TsDirectory.DirectoryFlag.NONE, false);

        private static PlatformDirectory mbrOutgoingFilesDirectory =
            new PlatformDirectory("\\My Documents\\OutgoingFiles", TsDirectory.DirectoryFlag.NONE, false);

        private static PlatformDirectory mbrAdjustSequenceNumberDirectory = new PlatformDirectory(
            "\\My Documents\\OutgoingRequests\\AdjustSequeunceRequests", TsDirectory.DirectoryFlag.NONE, false);

        private static PlatformDirectory mbrFailedTranslationsDirectory = new PlatformDirectory(
            "\\My Documents\\OutgoingRequests\\FailedTranslations", TsDirectory.DirectoryFlag.NONE, false);

        /// <summary>
        /// Upper-cases the name before matching, so "legs", "Legs" and "LEGS" all give the leg
        /// report folder. An unmatched name returns the empty string, and a null name throws from
        /// ToUpper.
        /// </summary>
        public static string GetOutgoingFilesSubDirectory(string directoryName)
        {
            string result = @"";
            //needs to be case insensitive
            //http://stackoverflow.com/questions/3830899/how-to-get-the-case-of-string-to-be-ignored-in-switch-statement
            switch (directoryName.ToUpper())
            {
                case "LEGS":
                    result = mbrOutgoingLegReportDirectory.Directory();
                    break;
                case "LOGON":
                    result = mbrOutgoingLogonReportDirectory.Directory();
                    break;
                case "LOGOFF":
                    result = mbrOutgoingLogoffReportDirectory.Directory();
                    break;
                case "DEFECTS":
                    result = mbrOutgoingDefectReportDirectory.Directory();
                    break;
                case "VEHICLE OK":
                    result = mbrOutgoingVehicleOkReportDirectory.Directory();
                    break;
                case "VEHICLE CHECKS":
                    result = mbrOutgoingVehicleChecksDirectory.Directory();
                    break;
                case "LATE ADVICE":
                    result = mbrOutgoingLateAdviceDirectory.Directory();
                    break;
                case "DELAY ADVICE":
                    result = mbrOutgoingDelayAdviceDirectory.Directory();
                    break;
                case "HOLIDAY REQUESTS":
                    result = mbrOutgoingHolidayRequestDirectory.Directory();
                    break;
                case "MESSAGES":
                    result = mbrOutgoingMessageDirectory.Directory();
                    break;
                // The key is the short form, so "Message Read" resolves to the read receipts
                // folder while "Message Read Receipts" returns empty.
                case "MESSAGE READ":
                    result = mbrOutgoingMessageReadReceiptDirectory.Directory();
                    break;
                case "NAC":
                    result = mbrOutgoingNACReportDirectory.Directory();
                    break;
                case "ACCIDENT CLAIM":
                    result = mbrOutgoingAccidentClaimDirectory.Directory();
                    break;
                case "DIAGNOSTIC EMAIL":
                    result = mbrOutgoingDiagnosticEmailDirectory.Directory();
                    break;
                // Singular key; "LOGOFF WARNINGS" falls through and returns the empty string.
                case "LOGOFF WARNING":
                    result = mbrLogoffWarningsDirectory.Directory();
                    break;
                case "ADJUST SEQUENCE NUMBER":
                    result = mbrAdjustSequenceNumberDirectory.Directory();
                    break;
                case "FAILED TRANSLATIONS":
                    result = mbrFailedTranslationsDirectory.Directory();
                    break;
            }
            return result;
        }

        /// <summary>
        /// Position and motion are whole numbers here, unlike the double ReportedLatitude and
        /// ReportedLongitude fields.
        /// </summary>
        public class StatusReport
        {
            public string Status;
            public int Longitude;
            public int Latitude;
            public int Direction;
            public int Speed;
        }

        /// <summary>
        /// Groups two user status reports with a count for the first, plus the PIN and job number
        /// they belong to.
        /// </summary>
        private class StatusReportPair
        {
            public UserStatusReportStruct mbrStatusReport1;
            public int mbrStatusReport1Count;
            public UserStatusReportStruct mbrStatusReport2;
            public string pin;
            public string jobNumber;
        }

        private static PlatformQueue mbrStatusReportQueue = new PlatformQueue();
        private static bool Report1Loaded = false;

        /// <summary>
        /// Forces a garbage collection, cuts the limit to 75% (truncated) and caps it at 2000. It
        /// returns true while the new limit stays above 400. For example, 3000 becomes 2250 then
        /// 2000 and returns true, while 520 becomes 390, which logs, queues a diagnostic email and
        /// returns false. The reduced value is written back through the ref in both cases.
        /// </summary>
        public static bool handleOOM(ref int maxDimensions)
        {
            bool blnOutOfMemory = false;
            GC.Collect();
            maxDimensions = (int)(maxDimensions * 0.75);
            maxDimensions = Math.Min(maxDimensions, 2000);
            if (maxDimensions > 400)
                blnOutOfMemory = true;
            else
            {
                TsLogger.LogGeneralLog("Somethings Wrong in TsCommunications.handleOOM()! Max Dimensions less than 400 : " + maxDimensions);
                QueueDiagnosticEmail("Somethings Wrong in TsCommunications.handleOOM()! Max Dimensions less than 400 : " + maxDimensions);
            }

            return blnOutOfMemory;
        }

        /// <summary>
        /// Does the periodic work in a fixed order: tracking flags are refreshed before anything
        /// reads them, tracking shutdown comes after reporting, and the activity stamp is updated
        /// last.
        /// </summary>
        private class TimerTick : TsPlatform.TsEvent.EventHandler
        {
            public override void EventFired()
            {
                // Must come first so the MinimumTrackingDurationReached checks below see this
                // firing's state.
                TsContinuousTracking.UpdateMinimumTrackingDurationReached();

                // A report is queued while logged on, while logged-off tracking is enabled, or
                // after logoff until the minimum tracking duration has been reached.
                if (TsLogonFlag.LoggedOn || TsJobData.LoggedOffTrackingEnabled() ||
                    (TsContinuousTracking.IsLoggedOff() && !TsContinuousTracking.MinimumTrackingDurationReached()))
                {
                    TsCommunications.QueueGpsStatusReport();

                    //do mobile geofencing from here
                    if (TsStateSettings.MobileGeofenceDistance > 0)
                    {
                        PlatformGps gps = PlatformGps.Instance;
                        TsJobData.CurrentlyOnSite();
                        TsJobData.GetJobsListForWarning(TsUtils.toDouble(gps.CurrentLatitude()), TsUtils.toDouble(gps.CurrentLongitude()));
                    }

                    if (TsDebugSettings.DebugEnabled(TsDebugSettings.DebugModule.ContinuousTracking))
                    {
                        TsLogger.LogGeneralLog("Continuous Tracking - Queuing Gps Status Report. TsContinuousTracking.IsLoggedOff() = " + TsContinuousTracking.IsLoggedOff().ToString() + " | TsContinuousTracking.MinimumTrackingDurationReached() = " + TsContinuousTracking.MinimumTrackingDurationReached().ToString());
                    }
                }

                // The opposite of the third case above: logged off with the minimum duration
                // already reached.
                if (TsContinuousTracking.IsLoggedOff() && TsContinuousTracking.MinimumTrackingDurationReached())
                {

                    if (TsDebugSettings.DebugEnabled(TsDebugSettings.DebugModule.ContinuousTracking))
                    {
                        TsLogger.LogGeneralLog("Continuous Tracking - User is logged off and Minimum Tracking Duration has been reached. TsContinuousTracking.IsLoggedOff() = " + TsContinuousTracking.IsLoggedOff().ToString() + " | TsContinuousTracking.MinimumTrackingDurationReached() = " + TsContinuousTracking.MinimumTrackingDurationReached().ToString());
                    }

                    // The duration is then set to -1. Once it reads back as -1 this test fails on
                    // later firings, so stopping GPS, resetting the power mode and deleting the
                    // logon timestamp happen once rather than on every tick.
                    if (TsContinuousTracking.MinimumTrackingDuration() > 0)
                    {
                        if (TsDebugSettings.DebugEnabled(TsDebugSettings.DebugModule.ContinuousTracking))
                        {
                            TsLogger.LogGeneralLog("Continuous Tracking - Stopping GPS and setting Tracking Duration to -1. Currently Tracking Duration =  " + TsContinuousTracking.MinimumTrackingDuration().ToString());
                        }

                        PlatformGps gps = PlatformGps.Instance;
                        PlatformPowerStatus ps = new PlatformPowerStatus();

                        gps.StopReporting();
                        // Restores the default power mode alongside stopping GPS reports.
                        ps.SetPowerMode(PlatformPowerStatus.enmPowerMode.DefaultPowerMode);

                        TsContinuousTracking.SetMinimumTrackingDuration(-1);
                        TsContinuousTracking.DeleteContinuousTrackingLogonTimestamp();

                        if (TsDebugSettings.DebugEnabled(TsDebugSettings.DebugModule.ContinuousTracking))
                        {
                            TsLogger.LogGeneralLog("Continuous Tracking - GPS Stopped, LoginTimestamp Deleted, Tracking Duration (should be set to -1) =  " + TsContinuousTracking.MinimumTrackingDuration().ToString());
                        }
                    }
                }

                // Auto logoff and delivery both need TimerEnabled and OutgoingDataEnabled();
                // otherwise only the logon flag is forced on.
                if (TimerEnabled && OutgoingDataEnabled())
                {
                    // Auto logoff needs a positive mbrAutoLogoffHour (the default 0 turns it off)
                    // and a non-blank saved logon timestamp. The Hours() of the time since that
                    // stamp must also be at least the limit, so with a limit of 12 it waits for a
                    // difference giving 12 or more.
                    if (TsLogonFlag.LoggedOn && mbrAutoLogoffHour > 0
                        && !string.IsNullOrWhiteSpace(TsPersistentSettings.LogonTimestamp.Value) &&
                        PlatformDateTime.Now()
                            .Subtract(new PlatformDateTime(TsPersistentSettings.LogonTimestamp.Value)).Hours() >=
                        mbrAutoLogoffHour)
                    {
                        // Delivery is still attempted in this same firing after the logoff.
                        PerformAutoLogoff(true, false);
                    }

                    if (TsDebugSettings.DebugEnabled(TsDebugSettings.DebugModule.FileUpload))
                        TsLogger.LogGeneralLog("Attempt Deliver being called from EventFired()");

                    AttemptDeliverMessages();
                }
                else
                    TsLogonFlag.LoggedOn = true;

                // Runs on every firing, whichever branches were taken above.
                new PlatformApplication().UpdateActivityStamp();
            }
        }

        /// <summary>
        /// Starts at the time the class is first used, not at an actual send.
        /// </summary>
        private static PlatformDateTime LastSuccessfulSendTime = PlatformDateTime.Now();
        private static bool mbrIsPrivilegedUser = false;

        private static int mbrAutoLogoffHour = 0;

        private static bool mbrOneCollectionAtATime = false;

        private static string mbrDisclaimer = "";

        private static bool mbrCheckForVoices = false;

        private static string mbrScanParameters = "";

        /// <summary>
        /// Default of 30 until a setting replaces it.
        /// </summary>
        private static int mbrDailyExceptionLimit = 30;

        public static bool HideSealNumberEntry { get; private set; } = false;

        private static string mbrVehicleType = "";

        private static bool mbrNumericTicketEntry = false;

        public static bool processMessages = false;

        public static int ShowTrailEntryWhileOnSite { get; private set; } = 0;

        private static bool mbrHideBulkAndOtherFuel = false;
        private static bool mbrShowFuelCardEntry = false;
        /// <summary>
        /// Default display names, in the order pump, bulk, other.
        /// </summary>
        private static string[] mbrFuelNames = { "Pump Fuel", "Bulk Fuel", "Other Fuel" };

        /// <summary>
        /// Null until options are supplied.
        /// </summary>
        private static string[] mbrNightOutMessageOptions = null;

        private static bool mbrShowAccidentClaimForm = false;
        private static bool mbrCachedLogonFlag = false;
        private static bool mbrHasRefreshedJobs = false;
        private static bool mbrMandatoryExpensesEntry = false;
        private static bool mbrMandatoryFuelEntry = false;
        private static bool mbrPreciseFuelEntryEnabled = false;

        public static string RedJobButtonTrigger { get; private set; } = "";

        public static string RequireOnSitePhotoTrigger { get; private set; } = "";

        private static int mbrDistanceTrackingSetting = 0;

        private static bool mbrDistanceTrackingLogging = false;

        private static int mbrEnableEquipmentChecks = 0;

        /// <summary>
        /// Defaults of 59 and 480 hold until a setting replaces them.
        /// </summary>
        public static int PosHistorySaveInterval { get; private set; } = 59;

        public static int StationaryPosInterval { get; private set; } = 480;

        public static bool EnablePaymentScreen { get; private set; } = false;

        private static string mbrDefaultNACContact = "";

        private static bool mbrNACContactMandatory = false;

        private static bool mbrAndroidSpecificChecks = false;

        /// <summary>
        /// Starts one hour before the class is first used rather than at that moment.
        /// </summary>
        private static PlatformDateTime mbrDataUsageSentTimestamp = PlatformDateTime.Now().AddHours(-1);
        /// <summary>
        /// Counters and the last report stamp all start fresh when the class is first used.
        /// </summary>
        private static int mbrRejectedStatusReportCount = 0;
        private static PlatformDateTime mbrLastStatusReportStamp = PlatformDateTime.Now();
        private static bool mbrHasSentAtLeast1StatusReport = false;

        public static string EmailForPhotoSend { get; private set; } = "";

        private static int debugCounter = 0;
        
        private static int mbrLogonReportDelayCount = 0;
        private static int mbrLogoffDelayCounter = 0;
        private static long limitOutgoingFilesDebug = 0;
    }
}
