/*
 * Queues outgoing driver and vehicle requests as text files on the device and later uploads them
 * from those files. Initialise tidies the company setting, stores the upper-cased database key and
 * a full server URL, then registers a sixty-second timer. Each Queue method checks
 * OutgoingDataEnabled, packs its fields into one package string with CtmFmt.WriteItem and writes
 * it to a new file named by the current tick count in that request's folder. Status reports are
 * paired in memory and put on a queue instead. AttemptDeliverMessages runs at most once at a time
 * and drains every queue in a fixed order.
 */
using System;
using System.Linq;

namespace TelveTix
{
    public static partial class TsCommunications
    {
        /// <summary>
        /// Constant package identifier, used as it stands.
        /// </summary>
        public const string QUADABEX_PACKAGE = "com.QuadaBex";

        /// <summary>
        /// Development only flag to bypass controls for testing the night out warning
        /// </summary>
        public static bool DontCheckNightOut = false;

        private static bool mbrFuelGaugeEnabled;
        private static string mbrUrl;
        /// <summary>
        /// Set by SetLegInProgress and copied into every status report, where it also decides
        /// whether a report counts as a duplicate of the held one.
        /// </summary>
        private static int mbrLeg1InProgress;			// Current mbrLeg1InProgress
        /// <summary>
        /// Set by Initialise to the upper-cased key with " SUB" removed; stays null until
        /// Initialise runs.
        /// </summary>
        private static string mbrDatabaseKey;			// This clients TYR number
        /// <summary>
        /// Stamped into the logon, leg report, message and sequence packages, and returned by
        /// UserKey.
        /// </summary>
        private static int mbrUserID;						// set from the logon response
        /// <summary>
        /// Used as the user of the second logon report when dual logon is on.
        /// </summary>
        private static int mbrHelperUserID;					// set from the logon response
        /// <summary>
        /// When true, QueueLogonReport writes two logon files: one for the main user and one for
        /// the helper.
        /// </summary>
        private static bool mbrDualLogonEnabled;
        private static bool mbrGpsModuleEnabled;
        private static bool mbrTrackingModuleEnabled;
        private static bool mbrMaintenanceModuleEnabled;
        private static string[] mbrUnlockedApps;
        private static bool mbrForceCorrectOdoEntry;
        private static bool mbrPromptForTrailer;
        private static bool mbrPromptForRegistration;
        private static bool mbrHideTachoButton;
        private static bool mbrLogonToAccessContacts;
        private static TsPlatform.PlatformDateTime mbrLastSuccessfulTimeSync;
        private static string mbrLogoffCheckMessage;
        private static string mbrLogoffCheckNoResponse;
        private static string mbrNightOutButtonHeader;
        private static string mbrTrailerLegend;
        private static string mbrPostJobCompletionChecksTitle;
        private static string mbrPostJobCompletionSignatoryTitle;

        /// <summary>
        /// Verbatim strings, so the trailing backslash is a literal character in each identifier.
        /// </summary>
        public const string GENERAL_SUCCESS_IDENTIFIER = @"SUCCESS=TRUE\";
        public const string GENERAL_DELAY_IDENTIFIER = @"SUCCESS=DELAY\";

        public const int DEFAULT_IMAGE_HEIGHT = 640;
        public const int DEFAULT_IMAGE_WIDTH = 320;

        public const int DEFAULT_ACCIDENT_IMAGE_SIZE = 1500;

        public const string EXCEPTION_SEPARATOR = "##########";

        private static bool mbrHidePODButton;
        private static bool mbrHideStatusButton;
        private const string mbrTrafficStatsLogTag = ".trafficstats";

        /// <summary>
        /// Device paths for the per-kind outgoing request folders. A file in one of these folders
        /// is a request that has not been delivered yet.
        /// </summary>
        public const string OutgoingImagesFolder = @"\My Documents\Zenvitec Pictures\Outgoing";
        public const string OutgoingLegReportsFolder = @"\My Documents\OutgoingRequests\LegReports";
        public const string OutgoingLogonReportsFolder = @"\My Documents\OutgoingRequests\LogonReports";
        public const string OutgoingLogoffReportsFolder = @"\My Documents\OutgoingRequests\LogoffReports";
        public const string OutgoingVehicleDefectsFolder = @"\My Documents\OutgoingRequests\VehicleDefects";
        public const string OutgoingVehicleOKReportsFolder = @"\My Documents\OutgoingRequests\VehicleOK";
        public const string OutgoingVehicleChecksFolder = @"\My Documents\OutgoingRequests\VehicleChecks";
        public const string OutgoingLateAdviceFolder = @"\My Documents\OutgoingRequests\LateAdvice";
        public const string OutgoingDelayAdviceFolder = @"\My Documents\OutgoingRequests\DelayAdvice";
        public const string OutgoingHolidayRequestsFolder = @"\My Documents\OutgoingRequests\HolidayRequests";
        public const string OutgoingMessagesFolder = @"\My Documents\OutgoingRequests\Messages";
        public const string OutgoingMessageReadReceiptsFolder = @"\My Documents\OutgoingRequests\MessageReadReceipts";
        public const string OutgoingNACReportsFolder = @"\My Documents\OutgoingRequests\NACReports";
        public const string OutgoingAccidentClaimsFolder = @"\My Documents\OutgoingRequests\AccidentClaims";
        public const string OutgoingDiagnosticEmails = @"\My Documents\Diagnostic Emails";
        public const string OutgoingFilesFolder = @"\My Documents\OutgoingFiles";
        public const string QuarantineFolder = @"\My Documents\Quarantine";
        public const string OutgoingLogoffWarningsFolder = @"\My Documents\OutgoingRequests\LogoffWarnings";
        public const string PictureFolder = @"\My Documents\Zenvitec Pictures";
        public const string OutgoingSequenceNumberFolder = @"\My Documents\OutgoingRequests\AdjustSequeunceRequests";
        public const string OutgoingFailedTranslationFolder = @"\My Documents\OutgoingRequests\FailedTranslations";

        /// <summary>
        /// Holds the first report of a status pair between calls to QueueStatusReport. It is
        /// replaced by a new pair whenever Report1Loaded is false.
        /// </summary>
        private static StatusReportPair CurrentStatusReportPair;
        /// <summary>
        /// Last GPS reading that QueueGpsStatusReport accepted. It is null until the first one,
        /// which forces the first reading through.
        /// </summary>
        private static StatusReport mbrLastStatusReport;
        private static string mbrStoredCab;
        private static string mbrStoredTrailer;
        private static DefectStruct[] mbrStoredDefects;
        private static string mbrStoredMessages;

        public static string InsuranceDetails { get; private set; }

        public static bool AskForEmailAtSignature { get; private set; }

        public static System.Collections.Generic.List<string> ETAButtonTriggers { get; private set; }

        public static bool SendLogoffWarnings { get; private set; }

        /// <summary>
        /// Returns the server URL and repairs it first if it names neither of the two accepted
        /// hosts.
        /// </summary>
        public static string Url()
        {
            // mbrUrl is dereferenced here, so Initialise must have run before the first call.
            if (!mbrUrl.ToLower().Contains("www1.zenvitec.example") && !mbrUrl.ToLower().Contains("www3.zenvitec.example"))
            {
                try
                {
                    // Sends the bad value and a stack trace as a diagnostic. The empty catch keeps
                    // a failure to queue it from stopping the repair below.
                    QueueDiagnosticEmail("Fixing invalid server value: " + mbrUrl + " Trace: " + System.Environment.StackTrace);
                }
                catch
                {

                }
                // Writes the default back to the persisted setting so the repair also holds after
                // a restart.
                TsPersistentSettings.Server.Value = TsPersistentSettings.Server.DefaultValue;

                mbrUrl = (IsLegacyMode() ? "http" : "https") + "://" + TsPersistentSettings.Server.Value;
            }

            return mbrUrl;
        }

        public static string DatabaseKey()
        {
            // The null-conditional makes this return null, not throw, before Initialise has set
            // the key.
            return mbrDatabaseKey?.ToUpper();
        }

        public static int UserKey()
        {
            return mbrUserID;
        }

        public static bool DataIsFlowing()
        {
            // True only when the last successful send was under 120 minutes ago. A gap of 119.5
            // minutes gives true and exactly 120 gives false.
            return (TsPlatform.PlatformDateTime.Now().Subtract(LastSuccessfulSendTime).TotalMinutes() < 120);
        }

        public static TsPlatform.PlatformDateTime GetLastSuccessfulSendTime()
        {
            return LastSuccessfulSendTime;
        }

        public static void SetLegInProgress(int Leg1)
        {
            mbrLeg1InProgress = Leg1;
        }

        /// <summary>
        /// Must run before Url or any Queue method, since it sets the URL and key they read, and it
        /// starts the delivery timer.
        /// </summary>
        public static void Initialise(string DatabaseKey, string Url)
        {
            // Repeats until no double space is left, because one Replace pass halves a run without
            // removing it. Four spaces become two after the first pass and one after the second.
            while (TsPersistentSettings.Company.Value.Contains("  "))
            {
                TsPersistentSettings.Company.Value = TsPersistentSettings.Company.Value.Replace("  ", " ");
            }
            TsPersistentSettings.Company.Value = TsPersistentSettings.Company.Value.Trim();

            // Upper-casing comes first so a lower-case " sub" also matches. For example "abc sub"
            // becomes "ABC".
            mbrDatabaseKey = DatabaseKey.ToUpper().Replace(" SUB", "");

            // Any URL shorter than 7 characters is replaced with the default server before the
            // scheme check.
            if (Url.Length < 7)
            {
                Url = TsPersistentSettings.Server.DefaultValue;
            }

            if (!Url.StartsWith((IsLegacyMode() ? "http" : "https") + "://"))
            {
                mbrUrl = (IsLegacyMode() ? "http" : "https") + "://" + Url;
            }
            else
            {
                mbrUrl = Url;
            }
            // StartTimer only registers the tick handler once, so calling Initialise again does
            // not add a second handler.
            StartTimer();
        }

        public static bool IsLegacyMode()
        {
            // Every mode counts as legacy unless the LegacyMode setting starts with "NP"; legacy
            // mode selects plain http in Url and Initialise.
            return !TsPersistentSettings.LegacyMode.Value.StartsWith("NP");
        }

        #region Queue requests for upload

        /// <summary>
        /// This function defines the package used in a PXLogon web service request.
        /// </summary>
        public static void QueueLogonReport(TsPlatform.PlatformDateTime LogonTimestamp, int LogonOdometer, string VersionString, string Cab, string Trailer, string Signature, string Summary, string Results, bool Roadworthy, string[] Categories, string checkIdentifier, string ExistingDefectIDs, TsPlatform.PlatformDateTime[] DefectTimestamps = null, long gdprTimestamp = -1)
        {
            // An odometer value of exactly 23 returns at once: no file is written and LoggedOn is
            // not set.
            if (LogonOdometer == 23)
            {
                return;
            }

            // The first pass uses the main user and the given signature; a second pass, if any,
            // replaces both.
            int CurrentUser = mbrUserID;
            string CurrentSignature = Signature;

            // Runs once, or twice when dual logon is enabled.
            for (int DualLogonCounter = 1; DualLogonCounter <= (mbrDualLogonEnabled ? 2 : 1); DualLogonCounter++)
            {
                string CategoriesToSend = "";
                string DefectTimestampsToSend = "";
                // Builds query-style fragments from parallel arrays. Categories {"A","B"} give
                // "&Cat0=A&Cat1=B" and "&Cat0T=<ticks>&Cat1T=<ticks>". DefectTimestamps is indexed
                // alongside Categories, so it needs at least as many entries.
                for (int DefectCount = 0; DefectCount <= Categories.GetUpperBound(0); DefectCount++)
                {
                    CategoriesToSend += "&Cat" + DefectCount + "=" + Categories[DefectCount];
                    DefectTimestampsToSend += "&Cat" + DefectCount + "T=" + DefectTimestamps[DefectCount].Ticks();
                }

                //Item 0
                string PackageToSend = "";

                // The items are written in this fixed order, which the logon queue reader depends
                // on; the database key is the upper-cased value from DatabaseKey().
                CtmFmt.WriteItem(ref PackageToSend,
                                 LogonTimestamp.TicksAsString(),
                                 LogonOdometer,
                                 VersionString,
                                 Cab,
                                 Trailer,
                                 CurrentSignature,
                                 Summary,
                                 Results,
                                 Roadworthy,
                                 CategoriesToSend,
                                 DefectTimestampsToSend,
                                 CurrentUser,
                                 TsPersistentSettings.PinLoginValue,
                                 checkIdentifier,
                                 gdprTimestamp,
                                 DatabaseKey(),
                                 ExistingDefectIDs);

                // Creates the logon folder if needed; each pass writes its own file in it.
                TsPlatform.PlatformDirectory OutFolder = new TsPlatform.PlatformDirectory(OutgoingLogonReportsFolder,TsDirectory.DirectoryFlag.NONE,false).CreateIfNotExists();

                //Create the file
                TsPlatform.PlatformFile OutFile = new TsPlatform.PlatformFile($"{OutFolder.Directory()}/{System.DateTime.Now.Ticks}.txt", false).CreateTextFileAndOpenForWrite();
                // The whole package is written as one line and the file is closed at once, so the
                // timer can pick it up later.
                OutFile.WriteLine(PackageToSend).Close();

                // With dual logon off, the loop ends after the main user's file.
                if (!mbrDualLogonEnabled)
                {
                    break;
                }

                //Switch to the helper
                CurrentUser = mbrHelperUserID;
                // The helper's report carries no signature.
                CurrentSignature = "";

                // File names come from DateTime.Now.Ticks, so this one-second pause gives the
                // helper's file a different name from the main user's.
                TsPlatform.PlatformThread.Sleep(1000);
            }

            // Set after the files are written, whether or not dual logon is on.
            TsLogonFlag.LoggedOn = true;
        }

        /// <summary>
        /// Builds a status report and either holds it, merges it into the held one as a repeat, or
        /// completes a pair and puts the pair on mbrStatusReportQueue.
        /// </summary>
        public static void QueueStatusReport(TsPlatform.PlatformDateTime Timestamp, string GpsStatus, string Latitude, string Longitude, string Direction, string Speed, TsTimeManagement.enmTachoStates TachoState, string DistanceToday, string QualityToday, string DistanceLeg, string QualityLeg)
        {
            // With outgoing data disabled, the report is discarded rather than held.
            if (!OutgoingDataEnabled())
            {
                return;
            }

            TsStruct.UserStatusReportStruct TempReport = new TsStruct.UserStatusReportStruct
            {
                fldTachoState = TachoState,
                fldReportTimestamp = Timestamp,
                fldDirection = Direction,
                fldGpsStatus = GpsStatus,
                fldLatitude = Latitude,
                fldLongitude = Longitude,
                fldSpeed = Speed,
                DistanceToday = DistanceToday,
                DistanceQualityToday = QualityToday,
                DistanceLeg = DistanceLeg,
                DistanceQualityLeg = QualityLeg
            };

            // Only a receiving GPS status changes the position state. FixTachoState sees the
            // previous reported position and the new one and may change the tacho state by ref, so
            // it must run before the stored position is overwritten.
            if (GpsStatus.StartsWith("KGpsStateReceiving"))
            {
                FixTachoState(ReportedLatitude, ReportedLongitude, TempReport.fldLatitude, TempReport.fldLongitude, ref TempReport.fldTachoState);

                // Coordinates arrive as integer millionths of a degree, so "51500000" is stored as
                // 51.5.
                ReportedLatitude = double.Parse(Latitude, System.Globalization.CultureInfo.InvariantCulture) / 1000000;
                ReportedLongitude = double.Parse(Longitude, System.Globalization.CultureInfo.InvariantCulture) / 1000000;
            }

            // Counts leg report files still waiting in the queue folder, that is, leg reports
            // queued but not yet delivered.
            int Leg2InProgress = 0;

            if (mbrOutgoingLegReportDirectory.Exists())
            {
                Leg2InProgress = mbrOutgoingLegReportDirectory.GetFiles().Length;
            }

            TempReport.fldLegInProgress1 = mbrLeg1InProgress;
            TempReport.fldEstimatedLegInProgress = TsJobData.GetEstimatedLegInProgress();
            TempReport.fldLegInProgress2 = Leg2InProgress;

            // With no held report, this one becomes report 1 of a new pair with count 1, and the
            // PIN and job filter of the moment are stored with it. Nothing is queued yet.
            if (!Report1Loaded)
            {
                CurrentStatusReportPair = new StatusReportPair();
                CurrentStatusReportPair.mbrStatusReport1 = TempReport;

                Report1Loaded = true;
                CurrentStatusReportPair.mbrStatusReport1Count = 1;
                CurrentStatusReportPair.pin = TsPersistentSettings.PinLoginValue.Value;
                CurrentStatusReportPair.jobNumber = TsPersistentSettings.JobNumberFilter.Value;
                return;
            }

            //Check to see if this is a duplicate of Report1. If it is, increment Report1's count and exit
            if (new TsPlatform.PlatformGps().CurrentGpsOption() == "NO GPS" || TempReport.fldTachoState.Value != TsTimeManagement.enmTachoStates.Driving)
            {
                // A report is folded into report 1 only when GPS is off or the vehicle is not
                // driving, the tacho state and leg match, and the repeat count is under its limit.
                // When logged off the limit is 15, so the 16th matching report completes the pair.
                if (TempReport.fldTachoState.Value == CurrentStatusReportPair.mbrStatusReport1.fldTachoState.Value)
                {
                    if (TempReport.fldLegInProgress1 == CurrentStatusReportPair.mbrStatusReport1.fldLegInProgress1)
                    {
                        if ((TsLogonFlag.LoggedOn == true && CurrentStatusReportPair.mbrStatusReport1Count < StationaryPosInterval / PosHistorySaveInterval)
                          || (TsLogonFlag.LoggedOn != true && CurrentStatusReportPair.mbrStatusReport1Count < 15))
                        {
                            // Until one pair has been queued, a matching report still completes
                            // the pair instead of being counted.
                            if (mbrHasSentAtLeast1StatusReport)
                            {
                                CurrentStatusReportPair.mbrStatusReport1Count++;
                                return;
                            }
                        }
                    }
                }
            }

            //Add this status report to a queue of status reports to be sent at a later time. 
            CurrentStatusReportPair.mbrStatusReport2 = TempReport;
            // The queued pair is the same object as CurrentStatusReportPair. Setting Report1Loaded
            // to false makes the next call build a new pair, so the queued one is not changed
            // afterwards.
            mbrStatusReportQueue.Enqueue(CurrentStatusReportPair);

            Report1Loaded = false;
            mbrHasSentAtLeast1StatusReport = true;
        }

        /// <summary>
        /// Writes one leg report file and starts a delivery attempt at once instead of waiting for
        /// the timer.
        /// </summary>
        public static void QueueLegReport(int LegKey, string DatabaseKey, TsStruct.LegReportStruct Struct, string consolidatedLegs, bool postScans = false)
        {
            if (!OutgoingDataEnabled())
            {
                return;
            }

            //Write the file
            string PackageToSend = "";
            // Items are written by position and ProcessOutgoingLegReportQueue reads them back by
            // position, so the order here and there must match.
            CtmFmt.WriteItem(ref PackageToSend, DatabaseKey);										// item 0
            CtmFmt.WriteItem(ref PackageToSend, Convert.ToString(mbrUserID));				// item 1
            CtmFmt.WriteItem(ref PackageToSend, Convert.ToString(LegKey));					// item 2
            CtmFmt.WriteItem(ref PackageToSend, Struct.fldStartOnSiteTimestamp.TicksAsString());					// item 3
            CtmFmt.WriteItem(ref PackageToSend, Struct.fldStartCompleteTimestamp.TicksAsString());					// item 4
            CtmFmt.WriteItem(ref PackageToSend, Struct.fldFinishOnSiteTimestamp.TicksAsString());					// item 5
            CtmFmt.WriteItem(ref PackageToSend, Struct.fldFinishCompleteTimestamp.TicksAsString());					// item 6
            CtmFmt.WriteItem(ref PackageToSend, Struct.fldPocString);														// item 7
            CtmFmt.WriteItem(ref PackageToSend, Struct.fldPodString);														// item 8
            CtmFmt.WriteItem(ref PackageToSend, Struct.fldContainerNumber);											// item 9
            CtmFmt.WriteItem(ref PackageToSend, Struct.fldSealNumber);													// item 10
            CtmFmt.WriteItem(ref PackageToSend, Struct.fldCab);																// item 11
            CtmFmt.WriteItem(ref PackageToSend, Struct.fldTrailer);															// item 12
            CtmFmt.WriteItem(ref PackageToSend, Struct.fldPocStatus);														// item 13
            CtmFmt.WriteItem(ref PackageToSend, Struct.fldPodStatus);														// item 14
            CtmFmt.WriteItem(ref PackageToSend, Struct.fldPhotos);															// item 15
            CtmFmt.WriteItem(ref PackageToSend, Convert.ToString(Struct.fldAccepted));			// item 16
            // The distance items come from the persisted leg settings at the time of queuing, not
            // from Struct.
            CtmFmt.WriteItem(ref PackageToSend, TsPersistentSettings.DistanceTravelledThisLeg.Value); // item 17
            CtmFmt.WriteItem(ref PackageToSend, TsPersistentSettings.DistanceQualityThisLeg.Value);   // item 18
            CtmFmt.WriteItem(ref PackageToSend, Struct.customerEmail);											// item 19
            CtmFmt.WriteItem(ref PackageToSend, Struct.startBarcodes, Struct.finishBarcodes);																// items 20-21

            CtmFmt.WriteItem(ref PackageToSend, TsPersistentSettings.PinLoginValue.Value);								// item 22

            // Adds the device's position at the time of queuing, as integer coordinates.
            TsPlatform.PlatformGps LocalGps = TsPlatform.PlatformGps.Instance;
            int LocalLatitude = LocalGps.CurrentLatitudeInt();
            int LocalLongitude = LocalGps.CurrentLongitudeInt();
            CtmFmt.WriteItem(ref PackageToSend, LocalLatitude, LocalLongitude);						// items 23-24
            CtmFmt.WriteItem(ref PackageToSend, Struct.postSignatureFeedback);										// item 25
            CtmFmt.WriteItem(ref PackageToSend, postScans);																// item 26
            CtmFmt.WriteItem(ref PackageToSend, consolidatedLegs);														// item 27
            CtmFmt.WriteItem(ref PackageToSend, Struct.server);
            //Ensure the directory exists and create the file

            mbrOutgoingLegReportDirectory.CreateIfNotExists();

            // Until this file is delivered and deleted, it is also counted in QueueStatusReport's
            // Leg2InProgress.
            TsPlatform.PlatformFile OutFile =
                new TsPlatform.PlatformFile($"{mbrOutgoingLegReportDirectory.Directory()}/{System.DateTime.Now.Ticks}.txt", false)
                .CreateTextFileAndOpenForWrite();
            OutFile.WriteLine(PackageToSend).Close();

            // A new thread starts delivery at once. If a delivery run is already in progress, the
            // interlock in AttemptDeliverMessages makes this call return without doing anything.
            System.Threading.Thread SendThread = new System.Threading.Thread(() =>
            {
                AttemptDeliverMessages();
            });
            SendThread.Start();
        }

        /// <summary>
        /// Queues a warning listing unfinished legs. No delivery is started here, so it waits for
        /// the timer.
        /// </summary>
        public static void QueueLogoffWarning(string DatabaseKey, int userID, int[] uncompletedLegs)
        {
            if (!OutgoingDataEnabled())
            {
                return;
            }

            // The leg keys are joined with "|": {12, 15} becomes "12|15".
            string PackageToSend = CtmFmt.WriteItem(
                    DatabaseKey,                  // item 0
                    Convert.ToString(userID),          // item 1
                    string.Join<int>("|", uncompletedLegs) // item 2
                    );

            mbrLogoffWarningsDirectory.CreateIfNotExists();

            TsPlatform.PlatformFile OutFile = new TsPlatform.PlatformFile($"{mbrLogoffWarningsDirectory.Directory()}/{System.DateTime.Now.Ticks}.txt", false).CreateTextFileAndOpenForWrite();
            OutFile.WriteLine(PackageToSend).Close();
        }

        public static void QueueLateAdvice(string DatabaseKey, int LegKey, int EtaHour, int EtaMinute, string Reason1, string Reason2, string Reason3, string LegStartFinish, string marriedServer)
        {
            if (!OutgoingDataEnabled())
            {
                return;
            }

            // The user key is item 7 here, after the three reasons; the reader expects this order.
            string PackageToSend = CtmFmt.WriteItem(DatabaseKey,
                                             Convert.ToString(LegKey),
                                             Convert.ToString(EtaHour),
                                             Convert.ToString(EtaMinute),
                                             Reason1,
                                             Reason2,
                                             Reason3,
                                             UserKey(),
                                             LegStartFinish,
                                             marriedServer
            );

            // Creates the folder on first use; each advice goes in its own tick-named file.
            mbrOutgoingLateAdviceDirectory.CreateIfNotExists();

            TsPlatform.PlatformFile OutFile = new TsPlatform.PlatformFile($"{mbrOutgoingLateAdviceDirectory.Directory()}/{System.DateTime.Now.Ticks}.txt", false).CreateTextFileAndOpenForWrite();
            OutFile.WriteLine(PackageToSend).Close();
        }

        public static void QueueDelayAdvice(string DatabaseKey, int LegKey, int EtdHour, int EtdMinute, string Reason1, string Reason2, string DelayRename, string marriageServer)
        {
            if (!OutgoingDataEnabled())
            {
                return;
            }

            // Same layout as the late advice but with two reasons, so the user key is item 6.
            string PackageToSend = CtmFmt.WriteItem(DatabaseKey,
                                             Convert.ToString(LegKey),
                                             Convert.ToString(EtdHour),
                                             Convert.ToString(EtdMinute),
                                             Reason1,
                                             Reason2,
                                             UserKey(),
                                             DelayRename,
                                             marriageServer
            );

            mbrOutgoingDelayAdviceDirectory.CreateIfNotExists();

            TsPlatform.PlatformFile OutFile = new TsPlatform.PlatformFile($"{mbrOutgoingDelayAdviceDirectory.Directory()}/{System.DateTime.Now.Ticks}.txt", false).CreateTextFileAndOpenForWrite();
            OutFile.WriteLine(PackageToSend).Close();
        }

        public static void QueueOutgoingMessage(string theEmailAddress, string theMessageText)
        {
            if (!OutgoingDataEnabled())
            {
                return;
            }

            // Stores the sender's user ID, upper-cased database key and full name with the address
            // and text.
            string PackageToSend = CtmFmt.WriteItem(theEmailAddress,
                                      theMessageText,
                                      mbrUserID,
                                      DatabaseKey(),
                                      TsPersistentSettings.LogonFullName.Value);

            mbrOutgoingMessageDirectory.CreateIfNotExists();

            TsPlatform.PlatformFile OutFile = new TsPlatform.PlatformFile($"{mbrOutgoingMessageDirectory.Directory()}/{System.DateTime.Now.Ticks}.txt", false).CreateTextFileAndOpenForWrite();
            OutFile.WriteLine(PackageToSend).Close();
        }

        public static void QueueMessageReadReceipt(string theEmailAddress, string theMessageText, TsPlatform.PlatformDateTime DateTimeStamp, string theMessageId)
        {
            if (!OutgoingDataEnabled())
            {
                return;
            }

            // The read receipt carries the message's timestamp as ticks and its ID so the receipt
            // can be matched to the message.
            string PackageToSend = CtmFmt.WriteItem(theEmailAddress,                               // item 0
                                      theMessageText,                                      // item 1
                                      DateTimeStamp.TicksAsString(),  // item 2
                                      TsPersistentSettings.LogonFullName,                    // item 3
                                      theMessageId);                                     // item 4

            mbrOutgoingMessageReadReceiptDirectory.CreateIfNotExists();

            TsPlatform.PlatformFile OutFile = new TsPlatform.PlatformFile($"{mbrOutgoingMessageReadReceiptDirectory.Directory()}/{System.DateTime.Now.Ticks}.txt", false).CreateTextFileAndOpenForWrite();
            OutFile.WriteLine(PackageToSend).Close();
        }

        #region Queue requests

        /// <summary>
        /// Writes the user key, leg and new sequence number as three items, then starts a delivery
        /// attempt at once.
        /// </summary>
        public static void QueueAdjustSequenceNumber(int legId, int sequenceNumber)
        {
            if (!OutgoingDataEnabled())
            {
                return;
            }

            String PackageToSend = "";
            CtmFmt.WriteItem(ref PackageToSend, UserKey(), legId, sequenceNumber);

            mbrAdjustSequenceNumberDirectory.CreateIfNotExists();

            TsPlatform.PlatformFile OutFile = new TsPlatform.PlatformFile($"{mbrAdjustSequenceNumberDirectory.Directory()}/{System.DateTime.Now.Ticks}.txt", false).CreateTextFileAndOpenForWrite();
            OutFile.WriteLine(PackageToSend).Close();

            // Same immediate-delivery pattern as QueueLegReport, and also guarded by the
            // interlock.
            System.Threading.Thread SendThread = new System.Threading.Thread(AttemptDeliverMessages);
            SendThread.Start();
        }

        #endregion

        #region Request failures

        /// <summary>
        /// Turns the stored failed translations into one request file each.
        /// </summary>
        public static void QueueFailedTranslations()
        {
            if (!OutgoingDataEnabled())
            {
                return;
            }

            // The folder is created even when there are no records to write.
            mbrFailedTranslationsDirectory.CreateIfNotExists();

            //read data from the store and build a request package
            string[] failedTranslations = TsPersistentSettings.FailedTranslations.Value.Split(new[] { "|NL|" }, StringSplitOptions.RemoveEmptyEntries);

            // File names are 0.txt, 1.txt and so on, counting from 0 on every call. The counter
            // only advances for records that are written.
            int fileNameSuffix = 0;
            foreach (var translation in failedTranslations)
            {
                string PackageToSend = "";
                string[] pieces = translation.Split(new[] { "|" }, StringSplitOptions.None);
                // A record is used only when it splits into exactly four pieces on "|"; any other
                // record is skipped without a file. "a|b|c|d" gives value a, default b, language
                // from c and result d.
                if (pieces.Count() == 4)
                {
                    string value = pieces[0];
                    string defaultValue = pieces[1];
                    string requestedLanguage = TsLanguages.getTranslationLanguage(pieces[2]);
                    string result = pieces[3];

                    CtmFmt.WriteItem(ref PackageToSend, new[] { value, defaultValue, requestedLanguage, result });
                    TsPlatform.PlatformFile OutFile = new TsPlatform.PlatformFile($"{mbrFailedTranslationsDirectory.Directory()}/{fileNameSuffix++}.txt", false).CreateTextFileAndOpenForWrite();
                    OutFile.WriteLine(PackageToSend).Close();
                }
            }
        }

        #endregion

        #region Post automated reports

        /// <summary>
        /// Called from the timer path. It decides whether the current GPS reading is worth passing
        /// to QueueStatusReport.
        /// </summary>
        private static void QueueGpsStatusReport()
        {
            if (!OutgoingDataEnabled())
            {
                return;
            }

            //Queue a status report
            TsPlatform.PlatformDateTime DateTimeNow = TsPlatform.PlatformDateTime.Now();
            // Set on every path below before it is read.
            bool OkToAppendReport;

            TsPlatform.PlatformGps LocalGps = TsPlatform.PlatformGps.Instance;
            StatusReport TempStatus = new StatusReport();
            TempStatus.Status = LocalGps.CurrentStatus();
            TempStatus.Longitude = LocalGps.CurrentLongitudeInt();
            TempStatus.Latitude = LocalGps.CurrentLatitudeInt();
            TempStatus.Direction = LocalGps.CurrentDirection();
            TempStatus.Speed = LocalGps.CurrentSpeed();

            if (mbrLastStatusReport == null)
            {
                // always send the first report
                OkToAppendReport = true;
            }
            else
            {
                // Positions are stored as millionths of a degree, so they are divided back to
                // degrees; the distance is in kilometres.
                double distance = TsTimeManagement.getDistanceFromLatLonInKm(mbrLastStatusReport.Latitude / 1000000.0, mbrLastStatusReport.Longitude / 1000000.0, TempStatus.Latitude / 1000000.0, TempStatus.Longitude / 1000000.0);
                // Ten miles is 16.0934 km. With tracking on, a jump at least that far is dropped,
                // but only twice in a row: on the third such reading the counter is 2, so the
                // reading falls through to the time test and the counter resets.
                if (TrackingModuleEnabled() && distance >= 10 /* miles */ * 1.60934 /* km */ && mbrRejectedStatusReportCount < 2)
                {
                    // when driving, reject large jumps in position as bad data
                    mbrRejectedStatusReportCount++;
                    OkToAppendReport = false;
                }
                else
                {
                    // A report is due when the clock has gone back by more than one second since
                    // the last one, or when the gap reaches PosHistorySaveInterval seconds with
                    // tracking on, or 10 minutes with tracking off.
                    double minutesBetweenStatusReports = DateTimeNow.Subtract(mbrLastStatusReportStamp).TotalMinutes();
                    double secondsBetweenStatusReports = DateTimeNow.Subtract(mbrLastStatusReportStamp).TotalSeconds();

                    // it's been more than 10 minutes since last status report was queued, send it again
                    // or if tracking is enabled, it's been more than X seconds since last status report
                    // or 2 bad status reports in a row
                    if (secondsBetweenStatusReports < -1 || (TrackingModuleEnabled() && secondsBetweenStatusReports >= TsCommunications.PosHistorySaveInterval) || (!TrackingModuleEnabled() && minutesBetweenStatusReports >= 10))
                    {
                        OkToAppendReport = true;
                    }
                    else
                    {
                        OkToAppendReport = false;
                    }

                    // Any reading that was not dropped as a jump resets the run of dropped jumps,
                    // whether or not it is sent.
                    mbrRejectedStatusReportCount = 0;
                }
            }

            if (OkToAppendReport)
            {
                // The integer coordinates are passed as strings, and QueueStatusReport divides
                // them by 1,000,000 again. The distance settings are scaled by formatDistanceData.
                QueueStatusReport(DateTimeNow, TempStatus.Status, TsPlatform.PlatformString.Convert(TempStatus.Latitude), TsPlatform.PlatformString.Convert(TempStatus.Longitude), TsPlatform.PlatformString.Convert(TempStatus.Direction), TsPlatform.PlatformString.Convert(TempStatus.Speed), TsTimeManagement.CurrentTachoMode(),
                                  formatDistanceData(TsPersistentSettings.DistanceTravelledToday), formatDistanceData(TsPersistentSettings.DistanceQualityToday), formatDistanceData(TsPersistentSettings.DistanceTravelledThisLeg), formatDistanceData(TsPersistentSettings.DistanceQualityThisLeg));

                // Updated only when a report is sent, so later distance and time checks measure
                // from the last accepted reading, not from a dropped jump.
                mbrLastStatusReport = TempStatus;
                mbrLastStatusReportStamp = DateTimeNow;
            }
        }

        /// <summary>
        /// Scales a stored distance by 10 and drops the fraction, so "12.37" gives 123. Any
        /// exception from the conversion returns "-1".
        /// </summary>
        public static string formatDistanceData(TsPlatform.TsPersistentSetting persistentSetting)
        {
            try
            {
                return TsUtils.toString(Math.Floor(TsUtils.toDouble(persistentSetting.Value) * 10));
            }
            catch { }

            return "-1";
        }

        #endregion

        #endregion

        #region Timer tick event - upload any queued requests

        /// <summary>
        /// TimerEnabled makes registration happen once. The tick handler is attached to the
        /// privileged background sixty-second timer.
        /// </summary>
        private static void StartTimer()
        {
            if (!TimerEnabled)
            {
                TsPlatform.TsSystemTimers.PrivilegedBackgroundTimer.SixtySecondTick.AddEventHandler(new TimerTick(), mbrCommunicationPlatform);
                TimerEnabled = true;
            }
        }

        #endregion

        #region Communications functions

        /// <summary>
        /// Transmit the queued internal requests to the server via web service requests. Called on timer tick event
        /// </summary>
        public static void AttemptDeliverMessages()
        {
            // Takes a snapshot of the counter so the start and finish log lines of one run can be
            // matched.
            int debugVal = debugCounter++;
            // CompareExchange sets the interlock to 1 only if it was 0. A second caller, whether
            // the timer or a send thread, returns at once while a run is in progress.
            if (System.Threading.Interlocked.CompareExchange(ref TsInProgressInterlock.InternalValue, 1, 0) == 0)
            {
                try
                {
                    if (TsDebugSettings.DebugEnabled(TsDebugSettings.DebugModule.FileUpload))
                    {

                        TsLogger.LogGeneralLog($"Start processing queues - DebugCounter = {debugCounter} | debugVal = {debugVal}");
                    }

                    // Queues are drained in this order. Images and vehicle checks come before leg
                    // reports, because the leg report step waits while either folder still holds
                    // pending files.
                    ProcessFailedTranslationsQueue();

                    ProcessUserMessages();
                    ProcessOutgoingImagesQueue();
                    ProcessOutgoingFileQueue();

                    ProcessDefectReportQueue();
                    ProcessVehicleOkReportQueue();
                    ProcessCheckReportQueue();
                    ProcessOutgoingLegReportQueue();
                    ProcessPostScansQueue();

                    ProcessLogonReportQueue();
                    ProcessLogoffReportQueue();
                    ProcessStatusReportQueue();
                    ProcessLateAdviceQueue();
                    ProcessDelayAdviceQueue();
                    ProcessHolidayRequestQueue();
                    ProcessOutgoingMessageQueue();
                    ProcessMessageReadReceiptQueue();
                    ProcessNACReportQueue();

                    ProcessClaimFormQueue();

                    ProcessDiagnosticEmails();

                    ProcessLogoffWarningQueue();
                    ProcessAdjustSequenceNumberQueue();
                }
                catch (Exception ex)
                {
                    // Queueing the diagnostic can fail too; that failure is only logged, so the
                    // interlock below is still released.
                    try
                    {
                        QueueDiagnosticEmail(new TsPlatform.PlatformException(ex, "Exception caught in outer AttemptDeliverMessages catch"));
                    }
                    catch (Exception ex2)
                    {
                        TsLogger.LogGeneralLog($"Exception queueing diagnostic email in outer AttemptDeliverMessages catch: {ex2.Message}");
                    }
                }
                catch
                {

                }

                if (TsDebugSettings.DebugEnabled(TsDebugSettings.DebugModule.FileUpload))
                {
                    TsLogger.LogGeneralLog($"Finish processing queues - DebugCounter = {debugCounter} | debugVal = {debugVal}");
                }

                // Runs after the catches, so the interlock is freed even when a queue step throws
                // and the next tick can try again.
                TsInProgressInterlock.Reset();
            }
        }

        /// <summary>
        /// Reads each queued leg report file, rebuilds its fields and sends them with
        /// PxUpdateLegReport.
        /// </summary>
        private static void ProcessOutgoingLegReportQueue()
        {
            try
            {
                // Skips the whole queue while the vehicle checks or images folder still has
                // pending .jpg, .txt or .png files, so those reach the server first.
                if (mbrOutgoingLegReportDirectory.Exists() && orderDependencyCheck(mbrOutgoingVehicleChecksDirectory) && orderDependencyCheck(mbrOutgoingImageDirectory))
                {
                    // Files are handled one by one in the order GetFiles returns them.
                    string[] LegReportFiles = mbrOutgoingLegReportDirectory.GetFiles();
                    foreach (string LegReportFilename in LegReportFiles)
                    {
                        //Read the data from store and build a request package
                        TsStruct.LegReport thisPackage = new TsStruct.LegReport();
                        string PackageToSend = null;
                        TsPlatform.PlatformFile InFile = new TsPlatform.PlatformFile(LegReportFilename, false);
                        InFile.OpenTextFileForRead();
                        PackageToSend = InFile.TextFileContents();
                        InFile.Close();
                        // Defaults used when a file ends before the optional trailing items.
                        string postMessageMorning = "0";
                        string postMessageMidday = "0";
                        bool postMessageLoggedOn = false;
                        string postRemainingWork = "";

                        // An empty or whitespace-only file is not sent but is still deleted below.
                        if (!string.IsNullOrWhiteSpace(PackageToSend))
                        {
                            try
                            {
                                // GetItem takes each item off the front of PackageToSend through
                                // ref, so the reads must follow the write order in QueueLegReport.
                                thisPackage.DatabaseKey = TsResponseFormat.GetItem(ref PackageToSend);
                                thisPackage.UserID = Convert.ToInt32(TsResponseFormat.GetItem(ref PackageToSend));
                                thisPackage.LegKey = Convert.ToInt32(TsResponseFormat.GetItem(ref PackageToSend));
                                thisPackage.LegReportStr = new TsStruct.LegReportStruct();
                                thisPackage.LegReportStr.fldStartOnSiteTimestamp = new TsPlatform.PlatformDateTime(long.Parse(TsResponseFormat.GetItem(ref PackageToSend)));
                                thisPackage.LegReportStr.fldStartCompleteTimestamp = new TsPlatform.PlatformDateTime(long.Parse(TsResponseFormat.GetItem(ref PackageToSend)));
                                thisPackage.LegReportStr.fldFinishOnSiteTimestamp = new TsPlatform.PlatformDateTime(long.Parse(TsResponseFormat.GetItem(ref PackageToSend)));
                                thisPackage.LegReportStr.fldFinishCompleteTimestamp = new TsPlatform.PlatformDateTime(long.Parse(TsResponseFormat.GetItem(ref PackageToSend)));
                                thisPackage.LegReportStr.fldPocString = TsResponseFormat.GetItem(ref PackageToSend);
                                thisPackage.LegReportStr.fldPodString = TsResponseFormat.GetItem(ref PackageToSend);
                                thisPackage.LegReportStr.fldContainerNumber = TsResponseFormat.GetItem(ref PackageToSend);
                                thisPackage.LegReportStr.fldSealNumber = TsResponseFormat.GetItem(ref PackageToSend);
                                thisPackage.LegReportStr.fldCab = TsResponseFormat.GetItem(ref PackageToSend);
                                thisPackage.LegReportStr.fldTrailer = TsResponseFormat.GetItem(ref PackageToSend);
                                thisPackage.LegReportStr.fldPocStatus = TsResponseFormat.GetItem(ref PackageToSend);
                                thisPackage.LegReportStr.fldPodStatus = TsResponseFormat.GetItem(ref PackageToSend);
                                thisPackage.LegReportStr.fldPhotos = TsResponseFormat.GetItem(ref PackageToSend);
                                thisPackage.LegReportStr.fldAccepted = Convert.ToBoolean(TsResponseFormat.GetItem(ref PackageToSend));
                                // The items from 17 on are read with defaults, so a shorter
                                // package still parses and the missing fields take the given
                                // values.
                                thisPackage.DistanceTracking = TsResponseFormat.GetItemOrDefault(ref PackageToSend, "0");
                                thisPackage.DistanceQuality = TsResponseFormat.GetItemOrDefault(ref PackageToSend, "0");

                                thisPackage.LegReportStr.customerEmail = TsResponseFormat.GetItemOrDefault(ref PackageToSend, null);
                                thisPackage.LegReportStr.startBarcodes = TsResponseFormat.GetItemOrDefault(ref PackageToSend, null);
                                thisPackage.LegReportStr.finishBarcodes = TsResponseFormat.GetItemOrDefault(ref PackageToSend, null);

                                thisPackage.LegReportStr.pin = TsResponseFormat.GetItemOrDefault(ref PackageToSend, null);

                                // By position these are items 23 and 24, which QueueLegReport
                                // writes as the latitude and longitude.
                                postMessageMorning = TsResponseFormat.GetItemOrDefault(ref PackageToSend, "0");
                                postMessageMidday = TsResponseFormat.GetItemOrDefault(ref PackageToSend, "0");
                                thisPackage.LegReportStr.postSignatureFeedback = TsResponseFormat.GetItemOrDefault(ref PackageToSend, null);
                                // By position this is item 26, written from QueueLegReport's
                                // postScans flag. Items 27 and 28, the consolidated legs and
                                // server, follow.
                                postMessageLoggedOn = Convert.ToBoolean(TsResponseFormat.GetItemOrDefault(ref PackageToSend, "false"));
                                postRemainingWork = TsResponseFormat.GetItemOrDefault(ref PackageToSend, "");
                                thisPackage.Server = TsResponseFormat.GetItemOrDefault(ref PackageToSend, "");
                            }
                            catch (Exception ex)
                            {
                                // A file that fails to parse is reported, deleted and skipped, so
                                // it cannot block the queue on later runs.
                                QueueDiagnosticEmail(new TsPlatform.PlatformException(ex, "ProcessOutgoingLegReportQueue failed to extract leg data from file: " + LegReportFilename + ". Assuming it is corrupt and deleting"));
                                InFile.Delete();
                                continue;
                            }

                            // The first argument is the in-memory database key; the key read from
                            // the file is passed separately near the end.
                            PxUpdateLegReport(mbrDatabaseKey,
                                              thisPackage.LegKey,
                                              thisPackage.LegReportStr.fldStartOnSiteTimestamp,
                                              thisPackage.LegReportStr.fldStartCompleteTimestamp,
                                              thisPackage.LegReportStr.fldFinishOnSiteTimestamp,
                                              thisPackage.LegReportStr.fldFinishCompleteTimestamp,
                                              thisPackage.LegReportStr.fldPocString,
                                              thisPackage.LegReportStr.fldPodString,
                                              thisPackage.LegReportStr.fldSealNumber,
                                              thisPackage.LegReportStr.fldContainerNumber,
                                              thisPackage.LegReportStr.fldCab,
                                              thisPackage.LegReportStr.fldTrailer,
                                              thisPackage.LegReportStr.fldPocStatus,
                                              thisPackage.LegReportStr.fldPodStatus,
                                              thisPackage.LegReportStr.fldAccepted,
                                              thisPackage.UserID,
                                              thisPackage.LegReportStr.fldPhotos,
                                              thisPackage.DistanceTracking,
                                              thisPackage.DistanceQuality,
                                              thisPackage.LegReportStr.customerEmail,
                                              thisPackage.LegReportStr.startBarcodes,
                                              thisPackage.LegReportStr.finishBarcodes,
                                              thisPackage.LegReportStr.pin,
                                              postMessageMorning,
                                              postMessageMidday,
                                              thisPackage.LegReportStr.postSignatureFeedback,
                                              postRemainingWork,
                                              thisPackage.DatabaseKey,
                                              thisPackage.Server,
                                              postMessageLoggedOn);

                        }

                        // Deleted once PxUpdateLegReport returns. If it throws, the outer catch
                        // ends the loop and this file and the rest stay queued for the next run.
                        InFile.Delete();
                    }
                }
            }
            catch (Exception ex)
            {
                // Any other failure stops this queue for this run and is sent as a diagnostic.
                QueueDiagnosticEmail(ex, "");
            }
        }

        /// <summary>
        /// Returns true when nothing in the folder should hold up leg reports: the folder is
        /// missing or empty, or it holds no .jpg, .txt or .png file. A folder holding only a .tmp
        /// file gives true; one .txt file gives false.
        /// </summary>
        private static bool orderDependencyCheck(TsPlatform.PlatformDirectory directory)
        {
            if (!directory.Exists() || directory.GetFiles().Length == 0)
            {
                return true;
            }

            if (directory.GetFilesWithExtension("*.jpg").Length == 0 &&
                directory.GetFilesWithExtension("*.txt").Length == 0 &&
                directory.GetFilesWithExtension("*.png").Length == 0
            )
            {
                return true;
            }

            return false;
        }
        #endregion
    }
}
