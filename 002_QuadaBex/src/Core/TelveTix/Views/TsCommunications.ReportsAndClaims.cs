/*
 * Sends driver reports to the server, some at once over HTTP and some as text records written into
 * outgoing folders for later delivery. Logon and vehicle-check reports first put the signature in
 * a temporary file, upload it through mbrCommunicationPlatform and delete the file. They then
 * include the upload status and file name in the report URL built by TsQuery.GenerateUrl. Logoff,
 * NAC and accident claim reports are serialised with CtmFmt into one tick-named file each;
 * ProcessClaimFormQueue reads claim files back with TsResponseFormat in the same field order,
 * sends each through SendAccidentClaim and deletes the file only on success. The methods share
 * session state held in mbrUrl, mbrUserID, mbrHelperUserID, mbrDualLogonEnabled and the outgoing
 * directories.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using TsPlatform;

namespace TelveTix
{
    public static partial class TsCommunications
    {
        /// <summary>
        /// Returns true only when the whole response equals SUCCESS=TRUE exactly, letter case
        /// included; any other text, even one that starts with that value, gives false.
        /// </summary>
        private static bool PxSubmitPostScan(string ScanFilename, int FileCount)
        {
            return SendHttpRequest(mbrUrl + "/CtmSubmitPostScan.aspx?" +
                "Company=" + DatabaseKey() +
                "&ScanFilename=" + UserKey() +
                "&FileCount=" + FileCount, false) == "SUCCESS=TRUE";
        }

        /// <summary>
        /// Sends the delay advice straight away rather than queueing it. It uses the database key,
        /// user key and server carried inside the advice itself instead of the session's values,
        /// and passes the response to GeneralSuccessIdentifierCheck tagged with this method's name.
        /// </summary>
        private static void PxSendDelayAdvice(TsStruct.DelayAdvice delayAdvice)
        {
            GeneralSuccessIdentifierCheck(SendHttpRequest(
                 TsQuery.GenerateUrl("SendDelayAdvice", TsQuery.enmCoreModule.LateDelayAndNac,
                 delayAdvice.DatabaseKey,
                 delayAdvice.UserKey,
                 new
                 {
                     delayAdvice.LegKey,
                     delayAdvice.EtdHour,
                     delayAdvice.EtdMinute,
                     delayAdvice.Reason1,
                     delayAdvice.Reason2,
                     delayAdvice.DelayNewName
                 },
                 0, "",  delayAdvice.Server)
                , false), "PxSendDelayAdvice", true);
        }

        /// <summary>
        /// Uploads the driver's signature, then sends the logon report and returns the raw server
        /// response for the caller to interpret. The upload has to come first because its outcome,
        /// written into SignatureApiStatus through the ref argument, and the uploaded file name are
        /// both fields of the report.
        /// </summary>
        private static string PxLogonReport(string databaseKey, int userKey,
            PlatformDateTime LogonTimestamp, int LogonOdometer, string VersionString, string Cab,
            string Trailer, string Signature, string Summary, string Results, bool Roadworthy,
            string Categories, string DefectTimestamps, string PIN, string checkIdentifier, string gdprTimestamp, string ExistingDefectIDs)
        {
            PlatformFile SignatureFile;
            // The signature text is written to a temporary file in SignatureTemp, named from the
            // current tick count, because UploadFile is given a path on disk rather than the
            // string itself.
            SignatureFile = new PlatformFile(new PlatformDirectory("SignatureTemp", TsDirectory.DirectoryFlag.NONE, false).CreateIfNotExists().Directory() + PlatformDateTime.Now().TicksAsString() + ".txt", false);
            SignatureFile.CreateTextFileAndOpenForWrite().WriteLine(Signature).Close();

            int SignatureApiStatus;
            // Stays 0 unless UploadFile sets it; whatever value it ends with is sent to the server
            // as SignatureApiStatus.
            SignatureApiStatus = 0;

            if (TsDebugSettings.DebugEnabled(TsDebugSettings.DebugModule.FileUpload))
            {
                TsLogger.LogGeneralLog("Calling UploadFile() from PxLogonReport()");
            }

            // When the new platform handles timesheets and checks, the signature goes into a
            // VehicleChecks/ subfolder and its name combines the database key, check identifier
            // and tick count, so each upload gets its own name. Otherwise the name depends only on
            // the database key and user, so every upload for that user reuses it.
            bool shouldUploadToTomcat = TsQuery.shouldUseNewPlatform(TsQuery.enmCoreModule.TimesheetsAndChecks);
            string CheckLocationInTomcat = shouldUploadToTomcat ? "VehicleChecks/" : "";
            string fileNameForUploading = shouldUploadToTomcat ? databaseKey + checkIdentifier + "_" + DateTime.Now.Ticks + ".sig" : databaseKey + userKey + "vc.sig";

            mbrCommunicationPlatform.UploadFile(TsPersistentSettings.Server.Value, mbrUrl + "/Signatures/" +CheckLocationInTomcat, fileNameForUploading, SignatureFile.GetFullPathName(), ref SignatureApiStatus,shouldUploadToTomcat, databaseKey);

            // The temporary file is deleted once UploadFile returns, whatever status it reported.
            SignatureFile.Delete();

            new PlatformFirebase().CheckDeviceToken();

            int LogoffReportCount = 0;
            // LogoffReportCount tells the server how many logoff reports are still waiting in the
            // outgoing folder on the device; it stays 0 when that folder does not exist.
            if (mbrOutgoingLogoffReportDirectory.Exists())
            {
                LogoffReportCount = mbrOutgoingLogoffReportDirectory.GetFiles().Length;
            }

            // Categories and DefectTimestamps are joined end to end and passed apart from the
            // named fields. The SignatureFileName field has any occurrence of the literal text
            // TsPlatform.TsPersistentSetting removed before it is sent.
            var url = TsQuery.GenerateUrl("LogonReport", TsQuery.enmCoreModule.TimesheetsAndChecks,
                databaseKey,
                userKey,
                new
                {
                    LogonTimestamp,
                    LogonOdometer,
                    VersionString,
                    Cab,
                    Trailer,
                    SignatureApiStatus,
                    Summary,
                    Results,
                    Roadworthy,
                    LogonFuelGauge = TsPersistentSettings.LogonFuelGauge.Value,
                    LogoffReportCount,
                    PIN,
                    checkIdentifier,
                    SignatureFileName = (CheckLocationInTomcat + fileNameForUploading).Replace("TsPlatform.TsPersistentSetting",""),
                    gdprTimestamp,
                    DeviceToken = TsPersistentSettings.DeviceToken.Value,
                    ExistingDefectIDs
                },
                2, Categories + DefectTimestamps, "");

            // With dual logon on, and only when the user logging on is the helper, the main user's
            // ID from mbrUserID is appended as HelperFor. Nothing is added for the main user or
            // when dual logon is off.
            if (mbrDualLogonEnabled)
            {
                if (mbrHelperUserID == userKey)
                {
                    url += "&HelperFor=" + mbrUserID;
                }
            }
            return SendHttpRequest(url, false);
        }


        /// <summary>
        /// Serialises the logoff figures into one record and writes it as a file in the outgoing
        /// logoff folder for later sending, then marks the device as logged off. With dual logon
        /// enabled the loop runs a second time and writes the same figures for the helper.
        /// </summary>
        public static void QueueLogoffReport(PlatformDateTime LogoffTimestamp, PlatformTimeSpan TotalNormalTime,
            PlatformTimeSpan TotalOverTime, PlatformTimeSpan TotalDrivingTime, PlatformTimeSpan TotalRestTime, 
            PlatformTimeSpan TotalOtherTime, PlatformTimeSpan TotalPoaTime, int LogoffOdometer, int LogonOdometer,
            string PumpFuel, string BulkFuel, string OtherFuel, string PumpOdo, string BulkOdo, string OtherOdo, 
            bool NightOut, string TextMessage, string Expenses1, string Expenses2, string Expenses3,
            string LogOffType = "", string ExpensesReceiptPhotoList = "")
        {
            // The bound of 2 allows at most one extra pass, for the helper; without dual logon the
            // first pass ends at the break below.
            for (int i = 1; i <= 2; i++)
            {
                // When outgoing data is disabled nothing is written, but the logged-on and
                // status-report flags after the loop are still reset.
                if (!OutgoingDataEnabled())
                {
                    break;
                }

                PlatformGps instance = PlatformGps.Instance;
                string logoffReportData = "";
                // The sequence of WriteItem calls defines the field order of the record. The
                // database key and user ID come from session fields, not parameters, which is what
                // lets the second pass write the helper's ID.
                CtmFmt.WriteItem(ref logoffReportData, mbrDatabaseKey);
                CtmFmt.WriteItem(ref logoffReportData, mbrUserID);
                CtmFmt.WriteItem(ref logoffReportData, LogoffTimestamp);
                CtmFmt.WriteItem(ref logoffReportData, LogoffOdometer);
                CtmFmt.WriteItem(ref logoffReportData, LogonOdometer);
                CtmFmt.WriteItem(ref logoffReportData, TotalNormalTime);
                CtmFmt.WriteItem(ref logoffReportData, TotalOverTime);
                CtmFmt.WriteItem(ref logoffReportData, TotalDrivingTime);
                CtmFmt.WriteItem(ref logoffReportData, TotalRestTime);
                CtmFmt.WriteItem(ref logoffReportData, TotalOtherTime);
                CtmFmt.WriteItem(ref logoffReportData, TotalPoaTime);
                CtmFmt.WriteItem(ref logoffReportData, PumpFuel);
                CtmFmt.WriteItem(ref logoffReportData, BulkFuel);
                CtmFmt.WriteItem(ref logoffReportData, OtherFuel);
                CtmFmt.WriteItem(ref logoffReportData, PumpOdo);
                CtmFmt.WriteItem(ref logoffReportData, BulkOdo);
                CtmFmt.WriteItem(ref logoffReportData, OtherOdo);
                CtmFmt.WriteItem(ref logoffReportData, NightOut);
                CtmFmt.WriteItem(ref logoffReportData, TextMessage);
                CtmFmt.WriteItem(ref logoffReportData, Expenses1);
                CtmFmt.WriteItem(ref logoffReportData, Expenses2);
                CtmFmt.WriteItem(ref logoffReportData, Expenses3);
                CtmFmt.WriteItem(ref logoffReportData, TsPersistentSettings.LogoffFuelGauge.Value);
                CtmFmt.WriteItem(ref logoffReportData, TsPersistentSettings.DistanceTravelledToday.Value);
                CtmFmt.WriteItem(ref logoffReportData, TsPersistentSettings.DistanceQualityToday.Value);
                CtmFmt.WriteItem(ref logoffReportData, LogOffType);
                CtmFmt.WriteItem(ref logoffReportData, ExpensesReceiptPhotoList);
                CtmFmt.WriteItem(ref logoffReportData, TsPersistentSettings.LogonFuelGauge.Value);
                // GPS status and position are read when each record is built, so the helper's
                // record is built from readings taken after the one-second pause.
                CtmFmt.WriteItem(ref logoffReportData, instance.CurrentStatus());
                CtmFmt.WriteItem(ref logoffReportData, instance.CurrentLatitude());
                CtmFmt.WriteItem(ref logoffReportData, instance.CurrentLongitude());
                // The distance leg is reset on each pass, after that pass's GPS values have been
                // captured into the record.
                PlatformGps.resetDistanceDataLeg();
                mbrOutgoingLogoffReportDirectory.CreateIfNotExists();

                // Each report goes into its own file, named by the current tick count.
                PlatformFile outgoingFile = new PlatformFile(string.Format("{0}/{1}.txt",
                    mbrOutgoingLogoffReportDirectory.Directory(),
                    DateTime.Now.Ticks),
                    false);
                outgoingFile.CreateTextFileAndOpenForWrite().WriteLine(logoffReportData).Close();
                // Without dual logon only the main user's record is written.
                if (!mbrDualLogonEnabled)
                {
                    break;
                }
                // Switching mbrUserID makes the next pass write the helper's ID, and mbrUserID
                // still holds the helper's ID after the method returns. The one-second pause makes
                // the second file's tick-based name later than the first.
                mbrUserID = mbrHelperUserID;
                PlatformThread.Sleep(1000);
            }
            // Runs whether or not any record was written.
            TsLogonFlag.LoggedOn = false;
            mbrHasSentAtLeast1StatusReport = false;

            return;
        }

        // Uploads the check signature and sends the vehicle check report to the server.
        private static void PxReportVehicleCheck(string databaseKey, int userKey, string Cab, string Trailer, string Signature, string Summary, string Results, bool Roadworthy, string Categories, string DefectTimestamps, int LegID, string Action, int Odometer, string checkIdentifier, string ExistingDefectIDs)
        {
            //Create file to upload
            PlatformFile SignatureFile;
            // As in PxLogonReport, the signature goes into a tick-named temporary file because the
            // upload works from a file path.
            SignatureFile = new PlatformFile(new PlatformDirectory("SignatureTemp", TsDirectory.DirectoryFlag.NONE, false).CreateIfNotExists().Directory() + PlatformDateTime.Now().TicksAsString() + ".txt", false);
            SignatureFile.CreateTextFileAndOpenForWrite().WriteLine(Signature).Close();

            int SignatureApiStatus;
            SignatureApiStatus = 0;


            if (TsDebugSettings.DebugEnabled(TsDebugSettings.DebugModule.FileUpload))
            {
                TsLogger.LogGeneralLog("Calling UploadFile() from PxReportVehicleCheck()");
            }

            // The new-platform path is taken for a check with no leg (LegID zero or less) when the
            // new platform handles timesheets and checks, or for any check when it handles job
            // updates. For example, with only the checks module on the new platform, LegID 0 takes
            // the new path but LegID 15 does not.
            bool isInspectionCheckAndNoLegId = LegID <= 0 && TsQuery.shouldUseNewPlatform(TsQuery.enmCoreModule.TimesheetsAndChecks);
            bool tomcatCheck = isInspectionCheckAndNoLegId || TsQuery.shouldUseNewPlatform(TsQuery.enmCoreModule.JobsUpdate);
            string tomcatPath = tomcatCheck ? "VehicleChecks/" : "";
            //must be different in Tomcat as Core thinks that a filename starting with a databasekey (async check name) is a logon check.
            string fileNameForUploading = tomcatCheck ? databaseKey + checkIdentifier + "_" + DateTime.Now.Ticks + ".sig" : databaseKey + userKey + "vc.sig";

            mbrCommunicationPlatform.UploadFile(TsPersistentSettings.Server.Value, mbrUrl + "/Signatures/" + tomcatPath, fileNameForUploading, SignatureFile.GetFullPathName(), ref SignatureApiStatus, tomcatCheck, databaseKey);
            // Deleted once UploadFile returns; the status it set is still sent in the report
            // below.
            SignatureFile.Delete();

      
            // The same tomcatCheck decision picks the module, ForceNewPlatform for the new path
            // and JobsUpdate otherwise, so the module choice follows the upload folder choice. The
            // response goes to GeneralSuccessIdentifierCheck tagged with this method's name.
            GeneralSuccessIdentifierCheck(SendHttpRequest(TsQuery.GenerateUrl("ReportVehicleCheck", (tomcatCheck ? TsQuery.enmCoreModule.ForceNewPlatform : TsQuery.enmCoreModule.JobsUpdate),
                databaseKey, userKey,
                new
                {
                    Cab,
                    Trailer,
                    SignatureApiStatus,
                    Summary,
                    Results,
                    Roadworthy,
                    LegID,
                    Action,
                    Odometer,
                    SignatureFileName = tomcatPath + fileNameForUploading,
                    checkIdentifier,
                    ExistingDefectIDs
                },
                2, Categories + DefectTimestamps, "")
                , false), "PxReportVehicleCheck", true);
        }


        // Attempts to connect to the server to determine if a new app version part is available.
        // Return false if not, and true if so, with the path (address of the OTA file) in NewVersionPath.
        public static bool IsNewVersionAvailable(string DatabaseKey, string CurrentVersion, ref string NewVersionPath)
        {
            // Any exception, from the request or from parsing, ends in false.
            try
            {
                // Message to send
                string Request = mbrUrl + "/CtmGetMobileVersion.aspx?" +
                    "Databasekey=" + DatabaseKey +
                    "&CurrentVersion=" + CurrentVersion;

                string Response = SendHttpRequest(Request, false);
                // The success identifier is matched at the start of the response with case
                // ignored; any other response returns false without touching NewVersionPath.
                if (Response.ToLower().StartsWith(TsCommunications.GENERAL_SUCCESS_IDENTIFIER.ToLower()))
                {
                    // Only reports an update when the offered version is greater than the current one.
                    try
                    {
                        string VersionPath = Response.Replace(TsCommunications.GENERAL_SUCCESS_IDENTIFIER, "");
                        // NewVersionPath is set as soon as the response succeeds, so it holds the
                        // offered path even when the method then returns false.
                        NewVersionPath = VersionPath;

                        // The offered version is the second-to-last path segment: for a path
                        // ending in /4.26/app.apk it is 4.26. A path with no slash gives index -1,
                        // which throws, is caught and gives false.
                        string[] VersionPathSplit = VersionPath.Split('/');
                        
                        // Both versions must parse, since versionIgnoreChars returns -1 on
                        // failure. For example, offered 4.26 against current 4.25A compares 4.26
                        // with 4.25 and returns true, while equal versions return false.
                        if (versionIgnoreChars(VersionPathSplit[VersionPathSplit.Length - 2]) > versionIgnoreChars(CurrentVersion) && versionIgnoreChars(VersionPathSplit[VersionPathSplit.Length-2]) != -1 && versionIgnoreChars(CurrentVersion) != -1)
                        {
                            return true;
                        }
                    }
                    catch
                    {
                      
                    }
                }                
            }
            catch
            {
                // Swallow the exception
            }
            return false;
        }

        // Prompt either from the main menu or the logon screen.
        public static bool updateDefectsAndVehicle(string DatabaseKey, string Cab)
        {
            string Response = "";

            // This default request goes to CtmGetDefectsFolder on mbrUrl; the block below replaces
            // it entirely when the STS download is enabled.
            string Request = mbrUrl + "/CtmGetDefectsFolder.aspx?" +
                                "Databasekey=" + DatabaseKey +
                                "&Cab=" + Cab +
                                "&uk=" + UserKey();


            if (TsStateSettings.UseStsCheckDownload)
            {
                // A non-blank DebugServer is used exactly as stored, with no slash added, while
                // NPServer gets a slash appended. This route also sends the current app version.
                string devUrl = string.IsNullOrWhiteSpace(TsPersistentSettings.DebugServer.Value) ? TsPersistentSettings.NPServer.Value + "/" : TsPersistentSettings.DebugServer.Value;
                Request = $"{devUrl}StsGetDefectsFolder.aspx?DK={DatabaseKey}&UK={UserKey()}&Cab={Cab}&V={TsPlatform.PlatformApplication.CurrentVersion}";
            }

            try
            {
                // This can take a while with lots of defects categories.
                SendHttpRequest(Request, ref Response, false);
            }
            catch
            {
                // A failed request returns false and leaves the stored vehicle type and defect
                // categories unchanged.
                return false;
            }

            if (Response.ToLower().StartsWith(TsCommunications.GENERAL_SUCCESS_IDENTIFIER.ToLower()))
            {
                try
                {
                    // What remains must be the vehicle type, a comma, then the defect folder text;
                    // for example Van,rest gives vehicle type Van and folder text rest. With no
                    // comma, IndexOf returns -1, Substring throws and the method returns false.
                    Response = Response.Replace(TsCommunications.GENERAL_SUCCESS_IDENTIFIER, "");

                    string vehicleType = Response.Substring(0, Response.IndexOf(","));
                    string defectsFolders = Response.Substring(Response.IndexOf(",") + 1);

                    // The vehicle type is saved before the categories are updated, so if
                    // checkAndUpdate throws, the new type is kept even though the method returns
                    // false.
                    TsPersistentSettings.VehicleType.Value = vehicleType;
                    TsDefectCategories.checkAndUpdate(defectsFolders);

                    return true;
                }
                catch
                {
                    return false;
                }
            }

            return false;
        }

        //Create NAC report and queue it for sending to the server
        public static void QueueNACReport(string DatabaseKey, string UserID, string Reason, string Notes, string LegID, string timeOnSite, string callNumbers, string callTimes, string callDurations)
        {
            // When outgoing data is disabled the report is dropped without being written.
            if (!OutgoingDataEnabled())
            {
                return;
            }
            
            //Combine data
            string nacReportData = CtmFmt.WriteItem(new object[] {
                DatabaseKey,
                UserID,
                Reason,
                Notes,
                LegID,
                timeOnSite,
                callNumbers,
                callDurations,
                callTimes
            });

            // Create outgoing NAC report directory if it doesn't exist.
            mbrOutgoingNACReportDirectory.CreateIfNotExists();

            // Write NAC report file.
            PlatformFile outgoingFile = new PlatformFile(string.Format("{0}/{1}.txt",
                mbrOutgoingNACReportDirectory.Directory(),
                System.DateTime.Now.Ticks),
                false);
            // One report per tick-named file. The record stores callDurations before callTimes,
            // the reverse of the parameter order, so both writer and reader must keep that order.
            outgoingFile.CreateTextFileAndOpenForWrite().WriteLine(nacReportData).Close();
        }

        // Adds a accident claim request to the outgoing accident claim folder to 
        // be picked up by the communications thread.
        public static void QueueClaimForm(TsStruct.AccidentClaimForm claimForm)
        {
            // When outgoing data is disabled the claim is dropped without being written.
            if (!OutgoingDataEnabled())
            {
                return;
            }

            string claimReportData = "";
            // Items are written in the exact order ProcessClaimFormQueue reads them back. The key
            // comes from DatabaseKey() and the user ID from mbrUserID, not from the form.
            CtmFmt.WriteItem(ref claimReportData, DatabaseKey());
            CtmFmt.WriteItem(ref claimReportData, mbrUserID.ToString());
            CtmFmt.WriteItem(ref claimReportData, claimForm.AccidentDate);
            CtmFmt.WriteItem(ref claimReportData, claimForm.AccidentTime);
            CtmFmt.WriteItem(ref claimReportData, claimForm.Registration);
            CtmFmt.WriteItem(ref claimReportData, claimForm.Trailer);
            CtmFmt.WriteItem(ref claimReportData, claimForm.Location);
            CtmFmt.WriteItem(ref claimReportData, claimForm.Lighting);
            CtmFmt.WriteItem(ref claimReportData, claimForm.Atmospherics);
            CtmFmt.WriteItem(ref claimReportData, claimForm.RoadConditions);
            CtmFmt.WriteItem(ref claimReportData, claimForm.EstimatedSpeed);
            CtmFmt.WriteItem(ref claimReportData, claimForm.Responsible);
            CtmFmt.WriteItem(ref claimReportData, claimForm.AccidentDescription);
            CtmFmt.WriteItem(ref claimReportData, claimForm.PhotoUID);
            // PhotoUID and PhotoCount are read back into PictureUID and PictureCount; the count is
            // stored as text.
            CtmFmt.WriteItem(ref claimReportData, claimForm.PhotoCount.ToString());
            CtmFmt.WriteItem(ref claimReportData, claimForm.TPName);
            CtmFmt.WriteItem(ref claimReportData, claimForm.TPAddress);
            CtmFmt.WriteItem(ref claimReportData, claimForm.TPTelephone);
            CtmFmt.WriteItem(ref claimReportData, claimForm.TPVehicleMake);
            CtmFmt.WriteItem(ref claimReportData, claimForm.TPVehicleModel);
            CtmFmt.WriteItem(ref claimReportData, claimForm.TPVehicleRegistration);
            CtmFmt.WriteItem(ref claimReportData, claimForm.TPDamageLocations);
            CtmFmt.WriteItem(ref claimReportData, claimForm.TPDamageTypes);
            CtmFmt.WriteItem(ref claimReportData, claimForm.TPNumberOfOccupants);
            CtmFmt.WriteItem(ref claimReportData, claimForm.OwnDamage);
            CtmFmt.WriteItem(ref claimReportData, claimForm.TPNameOfOccupants);
            CtmFmt.WriteItem(ref claimReportData, claimForm.TPInsurer);
            CtmFmt.WriteItem(ref claimReportData, claimForm.TPPolicyNumber);
            CtmFmt.WriteItem(ref claimReportData, claimForm.WitnessName);
            CtmFmt.WriteItem(ref claimReportData, claimForm.WitnessAddress);
            CtmFmt.WriteItem(ref claimReportData, claimForm.WitnessTelephone);
            CtmFmt.WriteItem(ref claimReportData, claimForm.ClaimType);
            CtmFmt.WriteItem(ref claimReportData, claimForm.TraficConditions);
            CtmFmt.WriteItem(ref claimReportData, claimForm.PolicePresent);
            CtmFmt.WriteItem(ref claimReportData, claimForm.PoliceDetails);
            CtmFmt.WriteItem(ref claimReportData, claimForm.Depot);
            // The items from here on are read back with GetItemOrDefault, so a file that holds
            // only the earlier items still loads.
            CtmFmt.WriteItem(ref claimReportData, claimForm.AccidentCheckIdentifier);
            CtmFmt.WriteItem(ref claimReportData, claimForm.VehicleCheckIdentifier);
            CtmFmt.WriteItem(ref claimReportData, claimForm.OwnInjuries);
            CtmFmt.WriteItem(ref claimReportData, claimForm.LicenseNumber);
            CtmFmt.WriteItem(ref claimReportData, claimForm.VehicleClass);
            CtmFmt.WriteItem(ref claimReportData, claimForm.TPInjuries);
            CtmFmt.WriteItem(ref claimReportData, claimForm.DriverEnteredName);
            CtmFmt.WriteItem(ref claimReportData, claimForm.DriverDateOfBirth);

            // Create outgoing accident claim directory if it doesn't exist.
            mbrOutgoingAccidentClaimDirectory.CreateIfNotExists();

            // Write accident claim file.
            PlatformFile outgoingFile = new PlatformFile(string.Format("{0}/{1}.txt",
                mbrOutgoingAccidentClaimDirectory.Directory(),
                System.DateTime.Now.Ticks),
                false);
            // Each claim is one tick-named file and stays in the folder until
            // ProcessClaimFormQueue sends it successfully.
            outgoingFile.CreateTextFileAndOpenForWrite().WriteLine(claimReportData).Close();

        }

        /// <summary>
        /// Replays queued claim files. Each file is read, parsed back into a form in write order,
        /// sent, and deleted only when the server reports success, so a failed send is retried the
        /// next time this runs.
        /// </summary>
        private static void ProcessClaimFormQueue()
        {
            try
            {
                // Handle complete reports.
                if (mbrOutgoingAccidentClaimDirectory.Exists())
                {
                    TsStruct.AccidentClaimForm claim = null;
                    PlatformFile reportFile;
                    string reportData;
                    foreach (string f in mbrOutgoingAccidentClaimDirectory.GetFiles())
                    {
                        // A new form is built for every file, so no value carries over from one
                        // claim to the next.
                        claim = new TsStruct.AccidentClaimForm();
                        reportFile = new PlatformFile(f, false);
                        reportFile.OpenTextFileForRead();
                        reportData = reportFile.TextFileContents();
                        reportFile.Close();

                        // Each GetItem call takes one item off the front of reportData through the
                        // ref argument, so these calls must stay in the order QueueClaimForm wrote
                        // them.
                        claim.DatabaseKey = TsResponseFormat.GetItem(ref reportData);
                        claim.UserID = TsResponseFormat.GetItem(ref reportData);
                        claim.AccidentDate = TsResponseFormat.GetItem(ref reportData);
                        claim.AccidentTime = TsResponseFormat.GetItem(ref reportData);
                        claim.Registration = TsResponseFormat.GetItem(ref reportData);
                        claim.Trailer = TsResponseFormat.GetItem(ref reportData);
                        claim.Location = TsResponseFormat.GetItem(ref reportData);
                        claim.Lighting = TsResponseFormat.GetItem(ref reportData);
                        claim.Atmospherics = TsResponseFormat.GetItem(ref reportData);
                        claim.RoadConditions = TsResponseFormat.GetItem(ref reportData);
                        claim.EstimatedSpeed = TsResponseFormat.GetItem(ref reportData);
                        claim.Responsible = TsResponseFormat.GetItem(ref reportData);
                        claim.AccidentDescription = TsResponseFormat.GetItem(ref reportData);
                        claim.PictureUID = TsResponseFormat.GetItem(ref reportData);
                        claim.PictureCount = TsResponseFormat.GetItem(ref reportData);
                        claim.TPName = TsResponseFormat.GetItem(ref reportData);
                        claim.TPAddress = TsResponseFormat.GetItem(ref reportData);
                        claim.TPTelephone = TsResponseFormat.GetItem(ref reportData);
                        claim.TPVehicleMake = TsResponseFormat.GetItem(ref reportData);
                        claim.TPVehicleModel = TsResponseFormat.GetItem(ref reportData);
                        claim.TPVehicleRegistration = TsResponseFormat.GetItem(ref reportData);
                        claim.TPDamageLocations = TsResponseFormat.GetItem(ref reportData);
                        claim.TPDamageTypes = TsResponseFormat.GetItem(ref reportData);
                        claim.TPNumberOfOccupants = TsResponseFormat.GetItem(ref reportData);
                        // If reading any of these later items throws, the exception is swallowed
                        // and the claim is still sent with the fields read so far; the trailing
                        // items fall back to an empty string.
                        try
                        {
                            claim.OwnDamage = TsResponseFormat.GetItem(ref reportData);
                            claim.TPNameOfOccupants = TsResponseFormat.GetItem(ref reportData);
                            claim.TPInsurer = TsResponseFormat.GetItem(ref reportData);
                            claim.TPPolicyNumber = TsResponseFormat.GetItem(ref reportData);
                            claim.WitnessName = TsResponseFormat.GetItem(ref reportData);
                            claim.WitnessAddress = TsResponseFormat.GetItem(ref reportData);
                            claim.WitnessTelephone = TsResponseFormat.GetItem(ref reportData);
                            claim.ClaimType = TsResponseFormat.GetItem(ref reportData);
                            claim.TraficConditions = TsResponseFormat.GetItem(ref reportData);
                            claim.PolicePresent = TsResponseFormat.GetItem(ref reportData);
                            claim.PoliceDetails = TsResponseFormat.GetItem(ref reportData);
                            claim.Depot = TsResponseFormat.GetItem(ref reportData);
                            claim.AccidentCheckIdentifier = TsResponseFormat.GetItemOrDefault(ref reportData,"");
                            claim.VehicleCheckIdentifier = TsResponseFormat.GetItemOrDefault(ref reportData, "");
                            claim.OwnInjuries = TsResponseFormat.GetItemOrDefault(ref reportData, "");
                            claim.LicenseNumber = TsResponseFormat.GetItemOrDefault(ref reportData, "");
                            claim.VehicleClass = TsResponseFormat.GetItemOrDefault(ref reportData, "");
                            claim.TPInjuries = TsResponseFormat.GetItemOrDefault(ref reportData, "");
                            claim.DriverEnteredName = TsResponseFormat.GetItemOrDefault(ref reportData, "");
                            claim.DriverDateOfBirth = TsResponseFormat.GetItemOrDefault(ref reportData, "");
                        }
                        catch
                        {

                        }

                        // A claim the server rejects keeps its file and is tried again on a later
                        // run.
                        if (SendAccidentClaim(claim))
                        {
                            reportFile.Delete();
                        }
                    }
                }
            }
            catch (System.Exception ex)
            {
                // Any other exception, whether from reading a file or sending, ends this pass and
                // is reported by diagnostic email; the remaining files wait for the next run.
                QueueDiagnosticEmail(ex, "");
            }
        }
        /// <summary>
        /// Converts the stored date and time strings to tick counts and submits the claim in one
        /// request. It returns true only when the response starts with the success identifier, case
        /// ignored.
        /// </summary>
        private static bool SendAccidentClaim(TsStruct.AccidentClaimForm claim)
        {
            // Convert the accident date and time to ASP date format
            string[] dateComponents = claim.AccidentDate.Split('/');
            // Dates are split as day/month/year, so the third part is the year, and times as
            // hour:minute; for example 14:30 gives hour 14 and minute 30.
            string[] timeComponents = claim.AccidentTime.Split(':');

            PlatformDateTime accidentDateTime;

            // Falls back to the current time when the stored date or time cannot be parsed
            try
            {
                accidentDateTime = new PlatformDateTime(Convert.ToInt32(dateComponents[2].Trim()), Convert.ToInt32(dateComponents[1].Trim()), Convert.ToInt32(dateComponents[0].Trim()), Convert.ToInt32(timeComponents[0].Trim()), Convert.ToInt32(timeComponents[1].Trim()), 0, 0);
            }
            catch
            {
                // A bad date or time, or too few parts, makes the accident time the current time
                // truncated to the minute, rather than failing the claim.
                accidentDateTime = new PlatformDateTime(System.DateTime.Now.Year, System.DateTime.Now.Month, System.DateTime.Now.Day, System.DateTime.Now.Hour, System.DateTime.Now.Minute, 0, 0);
            }

            // Split driver DOB if there is one
            string strDriverDOB = null;
            // The date of birth is used only when it contains a slash and does not contain the
            // text Enter; otherwise strDriverDOB stays null.
            if (claim.DriverDateOfBirth.Contains("Enter") == false && claim.DriverDateOfBirth.Contains("/") == true)
            {
                string[] dOBComponents = claim.DriverDateOfBirth.Split('/');
                PlatformDateTime driverDOB;

                // Falls back to a date 18 years ago when the stored date cannot be parsed
                try
                {
                    driverDOB = new PlatformDateTime(Convert.ToInt32(dOBComponents[2].Trim()), Convert.ToInt32(dOBComponents[1].Trim()), Convert.ToInt32(dOBComponents[0].Trim()), 0, 0,0,0);
                }
                catch
                {
                    // An unparsable date of birth becomes today's day and month eighteen years
                    // back, at midnight.
                    driverDOB = new PlatformDateTime(System.DateTime.Now.AddYears(-18).Year, System.DateTime.Now.Month, System.DateTime.Now.Day, 0, 0, 0, 0);
                }
                
                // The date of birth is sent as a tick-count string.
                strDriverDOB = Convert.ToString(driverDOB.Ticks());
            }
            
            string Request = TsQuery.GenerateUrl("SubmitAccidentClaim", TsQuery.enmCoreModule.AccidentClaim,
                claim.DatabaseKey,
                claim.UserID,
                new
                {
                    claim.Location,
                    AccidentTimestamp = Convert.ToString(accidentDateTime.Ticks()),
                    claim.RoadConditions,
                    claim.Lighting,
                    claim.Atmospherics,
                    claim.EstimatedSpeed,
                    claim.Responsible,
                    claim.AccidentDescription,
                    claim.Registration,
                    claim.Trailer,
                    claim.PictureUID,
                    claim.PictureCount,
                    claim.TPName,
                    claim.TPAddress,
                    claim.TPTelephone,
                    claim.TPVehicleMake,
                    claim.TPVehicleModel,
                    claim.TPVehicleRegistration,
                    claim.TPDamageLocations,
                    claim.TPDamageTypes,
                    claim.TPNumberOfOccupants,
                    claim.OwnDamage,
                    claim.ClaimType,
                    claim.TraficConditions,
                    claim.PolicePresent,
                    claim.PoliceDetails,
                    claim.Depot,
                    claim.TPNameOfOccupants,
                    claim.TPInsurer,
                    claim.TPPolicyNumber,
                    claim.WitnessName,
                    claim.WitnessAddress,
                    claim.WitnessTelephone,
                    claim.AccidentCheckIdentifier,
                    claim.VehicleCheckIdentifier,
                    claim.OwnInjuries,
                    claim.LicenseNumber,
                    claim.VehicleClass,
                    claim.TPInjuries,
                    claim.DriverEnteredName,
                    strDriverDOB
                },
                0, "", "");

            // Exceptions from SendHttpRequest are not caught here; when called from
            // ProcessClaimFormQueue they reach its handler.
            string Response = SendHttpRequest(Request, false);
            return Response.ToLower().StartsWith(TsCommunications.GENERAL_SUCCESS_IDENTIFIER.ToLower());
            
        }

        /// <summary>
        /// Sends a NAC report immediately and returns whether the server accepted it.
        /// </summary>
        private static bool ReportCannotCompleteJob(TsStruct.NACReport report)
        {
            if (!OutgoingDataEnabled())
            {
                // With outgoing data disabled it returns true, the same as a successful send.
                return true;
            }

            string Response = "";

                // Create message to send.
                string Request = TsQuery.GenerateUrl("ReportNoAccess", TsQuery.enmCoreModule.LateDelayAndNac,
                    report.DatabaseKey,
                    report.UserID,
                    new
                    {
                        report.LegID,
                        report.Reason,
                        report.Notes,
                        report.TimeOnSite,
                        report.callNumbers,
                        report.callDurations,
                        report.callTimes
                    },
                    0, "", "");

                try
                {
                    // This overload fills Response through the ref argument; an exception gives
                    // false.
                    SendHttpRequest(Request, ref Response, false);
                }
                catch
                {
                    return false;
                }


            // Success means the response starts with the success identifier, case ignored.
            return Response.ToLower().StartsWith(TsCommunications.GENERAL_SUCCESS_IDENTIFIER.ToLower());
        }

        /// <summary>
        /// Turns comma-separated key~value pairs into a dictionary: a~1,b~2 gives a mapped to 1 and
        /// b mapped to 2. Entries without a tilde are skipped, text after a second tilde is
        /// dropped, an empty string gives an empty map, and a repeated key makes Add throw.
        /// </summary>
        public static Dictionary<string, string> defectsFoldersStringToMap(string folderString)
        {
            Dictionary<string, string> stringMap = new Dictionary<string, string>();

            string[] folders = folderString.Split(',');
            foreach(string fold in folders)
            {
                string[] keyAndVal = fold.Split('~');
                if (keyAndVal.Length >= 2)
                {
                    stringMap.Add(keyAndVal[0], keyAndVal[1]);
                }
            }

            return stringMap;
        }

        /// <summary>
        /// Parses a version number for update comparison, ignoring a trailing "A".
        /// </summary>
        /// <param name="version"></param>
        /// <returns>The parsed version, or -1 if it cannot be parsed.</returns>
        static double versionIgnoreChars(string version)
        {
            try
            {
                // A single trailing A is removed before parsing, so 4.25A and 4.25 both give 4.25;
                // an empty string makes Substring throw and the result is -1.
                if(version.Substring(version.Length - 1) == "A")
                {
                    // The invariant culture makes the dot the decimal separator whatever the
                    // device locale.
                    return Double.Parse(version.Substring(0, version.Length - 1), System.Globalization.CultureInfo.InvariantCulture);
                }
                return Double.Parse(version, System.Globalization.CultureInfo.InvariantCulture);
            }
            catch
            {
               
            }
            return -1;
        }
    }
}
