/*
 * Logs a user on by sending one request to the server and reading the reply into the caller's ref
 * parameters, the static mbr fields of TsCommunications, persistent settings, TsStateSettings and
 * marker files on the device. The query is built once from the arguments and stored settings, then
 * sent in a retry loop that TsConnectionManagement.HandleCommunicationException controls. When
 * that loop gives up, a saved copy of the last successful reply may be used instead, if
 * credentials, database key and app version still match. The reply is read one item at a time with
 * TsResponseFormat calls, each of which takes the next item off the front of responsetext, so the
 * reading order must match the order the server writes in. A redirect reply makes the method call
 * itself against the new server, and a parse failure is rethrown with the request and reply
 * attached.
 */
using TsPlatform;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;

namespace TelveTix
{
    public static partial class TsCommunications
    {
        /// <summary>
        /// Nearly every output is a ref parameter, so any output this call does not reach keeps the
        /// value the caller passed in. The early returns (no usable cache, helper mode, redirect)
        /// therefore leave many of these untouched.
        /// </summary>
        public static void LogonAndGet(
                string CurrentVersion,
                string Username,
                string Password,
                ref int UserKey,
                ref string Name,
                ref Boolean Success,
                ref TsStruct.LegStruct[] Legs,
                ref String PocText,
                ref String PodText,
                ref bool ShowPreview,
                ref int theYear,
                ref int theMonth,
                ref int theDay,
                ref int theHour,
                ref int theMinute,
                ref string LateReason1,
                ref string LateReason2,
                ref string Expenses1,
                ref string Expenses2,
                ref string Expenses3,
                ref string LogonErrorMessage,
                Boolean Resuming,
                ref string SignatureCheckTrigger,
                ref string DelayOptions,
                ref string NewCabFile,
                ref Boolean TimeModuleEnabled,
                ref Boolean TrafficModuleEnabled,
                ref Boolean MaintenanceModuleEnabled,
                ref Boolean GpsModuleEnabled,
                ref Boolean TrackingModuleEnabled,
                ref Boolean DualLogonMode,
                Boolean HelperMode,
                ref Boolean DoubleSignatureEnabled,
                ref int ShowTickButtonFlag,
                ref bool allJobsAreCollectAndDeliver,
                ref bool IsCachedData,
                ref String NewLockdownAPK,
                ref String pin,
                ref Gdpr gdpr)
        {
            // Both values are trimmed before they are sent or compared, so stray spaces cannot
            // break the cache match below or the " SUB" suffix tests further down.
            TsPersistentSettings.Company.Value = TsPersistentSettings.Company.Value.Trim();
            TsPersistentSettings.Username.Value = Username = Username.Trim();
            // The "L" suffix is added to the local lockdown version before sending. The server's
            // lockdown version, read near the end, has its 'l' characters blanked before it is
            // compared as a number.
            String lockdownVersion = new PlatformDeviceLockdown().CurrentLockdownVersion() + "L";

            // These stored values are copied into fields here, and the fields are what go into the
            // d and e query values.
            TsCommunications.mbrStoredCab = TsPersistentSettings.Cab.Value;
            TsCommunications.mbrStoredTrailer = TsPersistentSettings.Trailer.Value;


            // Sent as q. It is -1 when no Gdpr object is given, 0 when this username has never
            // accepted, and otherwise the tick count of the last acceptance.
            long gdprAcceptanceTimestamp = -1;

            if (gdpr != null)
            {
                if (gdpr.userHasPreviouslyAccepted(Username))
                {
                    gdprAcceptanceTimestamp = gdpr.lastTimestamp(Username).Ticks;
                }
                else
                {
                    gdprAcceptanceTimestamp = 0;
                }
            }

            #region generate url
            // All values ride on the single-letter fields of this anonymous object. f and g are
            // always true, and l carries "Yes" or "No" depending on Resuming.
            String url = TsQuery.GenerateUrl(
                "LogonAndGet"
                , TsQuery.enmCoreModule.TimesheetsAndChecks
                , DatabaseKey(), -1
                , new
                {
                    a = CurrentVersion
                    ,
                    b = Username
                    ,
                    c = Password
                    ,
                    d = mbrStoredCab
                    ,
                    e = mbrStoredTrailer
                    ,
                    f = true
                    ,
                    g = true
                    ,
                    h = TsUtils.toString(GMTOffset)
                    ,
                    i = TsPersistentSettings.Language.Value
                    ,
                    j = TsPlatform.PlatformDeviceDetails.ABIString
                    ,
                    k = pin
                    ,
                    l = Resuming ? "Yes" : "No"
                    ,
                    m = PlatformApplication.PackageName
                    ,
                    n = lockdownVersion                    
                    ,
                    o = new PlatformDeviceDetails().DeviceDetailsString() 
                    ,
                    p = TsPersistentSettings.CustomJobIconLastModified.Value
                    ,
                    q = gdprAcceptanceTimestamp
                });
            #endregion

            // Stays empty unless a live reply arrives. The cache file is written only when it is
            // non-empty, so a logon served from the cache never rewrites the cache.
            String responsetext = "";
            String cachedResponseText = "";

            // Holds the last successful live reply, prefixed by the credentials, database key and
            // app version it belongs to.
            PlatformFile cachedLogonFile = new PlatformFile("CtrCachedLogonAndGet.txt", false);

            // Retry state. HandleCommunicationException updates the attempt count and the continue
            // flag through its ref parameters.
            int sendLogonAttempts = 0;
            bool tryAgainToSendLogon = true;
            // Both flags are reset on every call, so a value left over from an earlier logon
            // cannot leak into this one.
            mbrCachedLogonFlag = false;
            mbrHasRefreshedJobs = false;

            // The loop ends after a successful send, or when the exception handler clears
            // tryAgainToSendLogon.
            while (tryAgainToSendLogon)
            {
                try
                {
                    TsCommunications.SendHttpRequest(url, ref responsetext, true);
                    // The cache line is the four fields and then the reply, all joined by colons.
                    // For example, user "amy", password "pw", key "K1" and version "3.2" give
                    // "amy:pw:K1:3.2:" followed by the reply.
                    cachedResponseText = Username + ":" + Password + ":" + DatabaseKey() + ":"
                        + PlatformApplication.CurrentVersion
                        + ":" + responsetext;
                    IsCachedData = false;
                    tryAgainToSendLogon = false;
                }
                catch (Exception e)
                {
                    String m = "";

                    // The handler supplies the message in m and decides whether another attempt
                    // follows. Only when it gives up does the cache fallback below run.
                    TsConnectionManagement.HandleCommunicationException(new PlatformException(e, ""), ref m, ref tryAgainToSendLogon, ref sendLogonAttempts);
                    if (!tryAgainToSendLogon)
                    {
                        // The communication error is kept as the output message even when cached
                        // data is then used.
                        LogonErrorMessage = m;
                        #region operate from cache
                        if (cachedLogonFile.Exists())
                        {
                            // Stays 0 if the stored logon timestamp cannot be read, so a bad
                            // timestamp counts as within the 15-hour limit.
                            Double hoursSinceLogon = 0;

                            try
                            {
                                hoursSinceLogon = TsPlatform.PlatformDateTime.Now()
                                    .Subtract(new PlatformDateTime(TsPersistentSettings.LogonTimestamp.Value)).TotalHours();
                            }
                            catch { }

                            // A resume more than 15 hours after the last logon is refused. The
                            // session file is deleted and responsetext is replaced by a fixed
                            // reply whose third item reads False. Parsing then takes the failure
                            // branch and reads the last item into LogonErrorMessage.
                            if (Resuming && hoursSinceLogon > 15)
                            {
                                new PlatformFile("CtrTsSession.txt", false).DeleteIfExists();
                                responsetext
                                    = ".|S.9.|F."
                                    + ".|S.Test.|F."
                                    + ".|S.False.|F."
                                    + ".|S.Dummy.|F."
                                    + ".|S.Dummy.|F."
                                    + ".|S.Zenvitec could not resume your session - you have remained logged on for too long. You should log on and log off from Zenvitec each day.|F.";
                                TsLogger.LogGeneralLog("Cached resume failed - you have remained logged on for too long");
                            }
                            else
                            {
                                // Resuming within 15 hours, or any fresh logon, tries the cache
                                // file.
                                cachedLogonFile.OpenTextFileForRead();

                                string file = cachedLogonFile.TextFileContents();
                                // Only the first four colon-separated fields are taken from this
                                // split. The reply itself may contain colons, so it is recovered
                                // by length below instead.
                                string[] items = file.Split(":".ToCharArray());

                                string cachedLogonName = items[0];
                                string cachedLogonPassword = items[1];
                                string cachedLogonDatabaseKey = items[2];
                                string cachedLogonAppVersion = items[3];

                                cachedLogonFile.Close();

                                // The cache is used only for a non-pin logon whose username,
                                // password, database key and app version all equal the cached
                                // ones. Any mismatch returns with just LogonErrorMessage set.
                                if (String.IsNullOrWhiteSpace(pin)
                                    && Username == cachedLogonName && Password == cachedLogonPassword
                                    && cachedLogonDatabaseKey == DatabaseKey()
                                    && PlatformApplication.CurrentVersion == cachedLogonAppVersion)
                                {
                                    // The 4 counts the four colons. For "amy:pw:K1:3.2:reply", 3 +
                                    // 2 + 2 + 3 + 4 = 14, so the substring from index 14 is
                                    // "reply".
                                    int cachedItemsLength = cachedLogonName.Length + cachedLogonPassword.Length + cachedLogonDatabaseKey.Length + 4 + cachedLogonAppVersion.Length;
                                    file = file.Substring(cachedItemsLength, file.Length - cachedItemsLength);

                                    // IsCachedData later makes Legs an empty array and NewCabFile
                                    // blank. If parsing throws, it also causes the cache file to
                                    // be deleted.
                                    IsCachedData = true;
                                    responsetext = file;
                                    mbrCachedLogonFlag = true;
                                    TsLogger.LogGeneralLog("Logged on with cached data: " + cachedLogonName + " - " + cachedLogonDatabaseKey);
                                }
                                else
                                {
                                    // No matching cache: return with Success as the caller passed
                                    // it and LogonErrorMessage holding the communication error.
                                    return;
                                }
                            }
                        }
                        else
                        {
                            // No cache file exists, so there is nothing to fall back on; the
                            // outputs are left as described above.
                            return;
                        }
                        #endregion
                    }
                    else if (sendLogonAttempts < 4)
                    {
                        new PlatformToast().showToastMessageShort(String.Format("Attempt {0}/3 trying to logon and get user details.", sendLogonAttempts));
                    }
                }
            }

            // Captured before parsing consumes responsetext, so the exception thrown at the end
            // can show the full request and reply.
            String parseText = "Request = " + url + " \n\nResponse = " + responsetext;

            try
            {
                #region parse result

                // Each GetItem call removes one item from the front of responsetext. The first
                // three items are the user id, display name and success flag.
                String useridstring = TsResponseFormat.GetItem(ref responsetext);
                String name = TsResponseFormat.GetItem(ref responsetext);
                String success = TsResponseFormat.GetItem(ref responsetext);

                // A redirect success item carries the new server and a feature string separated by
                // '!'. For example, "REDIRECT-TO-ST-SERVER:host!feat" sets server "host" and
                // features "feat". The method then calls itself with the same arguments, so a
                // fresh URL and request go to the new server, and the outer call returns as soon
                // as the inner one finishes.
                if (success.StartsWith("REDIRECT-TO-ST-SERVER:"))
                {
                    String[] items = success.Substring("REDIRECT-TO-ST-SERVER:".Length).Split('!');
                    TsCommunications.setNewPlatformServer(items[0]);
                    TsPersistentSettings.NewPlatformFeatureString.Value = items[1];
                    success = name = useridstring = "";
                    TsCommunications.LogonAndGet(
                        CurrentVersion,
                        Username,
                        Password,
                        ref UserKey,
                        ref Name,
                        ref Success,
                        ref Legs,
                        ref PocText,
                        ref PodText,
                        ref ShowPreview,
                        ref theYear,
                        ref theMonth,
                        ref theDay,
                        ref theHour,
                        ref theMinute,
                        ref LateReason1,
                        ref LateReason2,
                        ref Expenses1,
                        ref Expenses2,
                        ref Expenses3,
                        ref LogonErrorMessage,
                        Resuming,
                        ref SignatureCheckTrigger,
                        ref DelayOptions,
                        ref NewCabFile,
                        ref TimeModuleEnabled,
                        ref TrafficModuleEnabled,
                        ref MaintenanceModuleEnabled,
                        ref GpsModuleEnabled,
                        ref TrackingModuleEnabled,
                        ref DualLogonMode,
                        HelperMode,
                        ref DoubleSignatureEnabled,
                        ref ShowTickButtonFlag,
                        ref allJobsAreCollectAndDeliver,
                        ref IsCachedData, ref NewLockdownAPK, ref pin, ref gdpr); return;
                }
                else if (success == "True")
                {
                    // On success, the next two items are a server to switch to and the feature
                    // string, whether or not a redirect happened.
                    setNewPlatformServer(TsResponseFormat.GetItem(ref responsetext));
                    TsPersistentSettings.NewPlatformFeatureString.Value = TsResponseFormat.GetItem(ref responsetext);
                }

                bool autoLogon = false;

                // A successful pin logon has three extra items: username, password and job number
                // filter. They are stored along with the pin, and the first open leg is marked in
                // progress further down.
                if (success == "True" && !String.IsNullOrWhiteSpace(pin))
                {
                    TsPersistentSettings.Username.Value = TsResponseFormat.GetItem(ref responsetext);
                    TsPersistentSettings.LogonPassword.Value = TsResponseFormat.GetItem(ref responsetext);
                    TsPersistentSettings.JobNumberFilter.Value = TsResponseFormat.GetItem(ref responsetext);
                    TsPersistentSettings.PinLoginValue.Value = pin;
                    autoLogon = true;
                }


                // POC and POD text are read for both success and failure replies, before the
                // success check.
                PocText = TsResponseFormat.GetItem(ref responsetext);
                // The signature trigger is taken only when the POD item splits into exactly three
                // parts. For example, "Sign/Trig/x" gives PodText "Sign" and trigger "Trig", while
                // "Sign/Trig" leaves the trigger as passed in.
                string[] podFeatures = TsResponseFormat.GetItem(ref responsetext).Split('/');
                PodText = podFeatures[0];
                if (podFeatures.GetUpperBound(0) == 2) { SignatureCheckTrigger = podFeatures[1]; }

                // Parsed even for a failed logon. A non-numeric id throws into the catch at the
                // end.
                UserKey = Int32.Parse(useridstring.ToString());
                Name = name;

                if (success == "True")
                {
                    Success = true;

                    // The reply is cached only after a fresh, live, successful logon. Resumes and
                    // cache-served logons leave the file as it is.
                    if (!Resuming && !String.IsNullOrEmpty(cachedResponseText.Trim()))
                    {
                        cachedLogonFile.DeleteIfExists().CreateTextFileAndOpenForWrite().WriteLine(cachedResponseText).Close();
                    }
                    // In helper mode only the helper id is recorded, and the method returns before
                    // legs and settings are read.
                    if (!HelperMode)
                    {
                        mbrUserID = UserKey;
                        setUserIDWithReTry(PlatformString.Convert(UserKey));
                    }
                    else
                    {
                        mbrHelperUserID = UserKey;
                        return;
                    }
                    // The leg count tells loadJobData how many leg records to consume from
                    // responsetext. allJobsAreCollectAndDeliver starts true and is passed to the
                    // loader by ref.
                    Int32 numberOfLegs = Int32.Parse(TsResponseFormat.GetItem(ref responsetext));

                    allJobsAreCollectAndDeliver = true;
                    var Result = TsJobData.loadJobData(ref responsetext, numberOfLegs, ref allJobsAreCollectAndDeliver, false);
                    // Cached legs are still parsed so that responsetext moves past them, but the
                    // caller receives an empty array.
                    Legs = !IsCachedData ? Result : new TsStruct.LegStruct[0];

                    // For a pin logon, only the first leg not yet completed is marked in progress;
                    // if all are completed, none is.
                    if (autoLogon)
                    {
                        foreach (TsStruct.LegStruct leg in Legs)
                        {
                            if (!leg.hasBeenCompleted)
                            {
                                SetLegInProgress(leg.ID);
                                break;
                            }
                        }
                    }

                    Int32 gpsModuleEnabled = 0;
                    // A non-zero value enables GPS. The same value also sets the tracking flags
                    // further down.
                    gpsModuleEnabled = Int32.Parse(TsResponseFormat.GetItem(ref responsetext));
                    mbrGpsModuleEnabled = gpsModuleEnabled != 0;
                    GpsModuleEnabled = mbrGpsModuleEnabled;
                    // On Android, the presence of this marker file mirrors the GPS setting: it is
                    // created when GPS is enabled and deleted when it is not.
                    PlatformFile gpsFile = new PlatformFile("\\Storage Card\\CtrGPSModule.txt", false);
                    if (PlatformDeviceDetails.DeviceIsAndroid())
                    {
                        if (GpsModuleEnabled && !gpsFile.Exists())
                            gpsFile.CreateTextFileAndOpenForWrite().Close();
                        else if (!GpsModuleEnabled && gpsFile.Exists())
                            gpsFile.Delete();
                    }

                    string noOverNightStay = "";
                    TsResponseFormat.GetItem(ref noOverNightStay, ref responsetext);
                    // Only "1" turns the night-out check off.
                    DontCheckNightOut = noOverNightStay == "1";
                    TsResponseFormat.GetItem(ref Expenses1, ref responsetext);
                    TsResponseFormat.GetItem(ref Expenses2, ref responsetext);
                    TsResponseFormat.GetItem(ref Expenses3, ref responsetext);
                    // These five items must be integers, or parsing throws into the catch at the
                    // end.
                    theYear = Int32.Parse(TsResponseFormat.GetItem(ref responsetext));
                    theMonth = Int32.Parse(TsResponseFormat.GetItem(ref responsetext));
                    theDay = Int32.Parse(TsResponseFormat.GetItem(ref responsetext));
                    theHour = Int32.Parse(TsResponseFormat.GetItem(ref responsetext));
                    theMinute = Int32.Parse(TsResponseFormat.GetItem(ref responsetext));
                    TsResponseFormat.GetItem(ref LateReason1, ref responsetext);
                    TsResponseFormat.GetItem(ref LateReason2, ref responsetext);
                    TsResponseFormat.GetItem(ref DelayOptions, ref responsetext);
                    TsResponseFormat.GetItem(ref NewCabFile, ref responsetext);
                    // Cached data never asks for a new cab file.
                    if (IsCachedData) NewCabFile = "";

                    Int32 timeModuleEnabled = 0;
                    Int32 trafficModuleEnabled = 0;
                    String maintenanceModuleEnabled = null;

                    timeModuleEnabled = Int32.Parse(TsResponseFormat.GetItem(ref responsetext));
                    trafficModuleEnabled = Int32.Parse(TsResponseFormat.GetItem(ref responsetext));
                    maintenanceModuleEnabled = TsResponseFormat.GetItem(ref responsetext);

                    // A company name ending in " SUB" turns the time module off whatever the
                    // server says. For example, "North Sub" upper-cases to "NORTH SUB" and
                    // matches.
                    TimeModuleEnabled = !TsPersistentSettings.Company.Value.ToUpper().EndsWith(" SUB")
                                               && timeModuleEnabled != 0;
                    TrafficModuleEnabled = trafficModuleEnabled != 0;
                    // Any value other than "0", including an empty item, enables maintenance. The
                    // raw text is also stored as a persistent setting.
                    MaintenanceModuleEnabled = maintenanceModuleEnabled != "0";
                    mbrMaintenanceModuleEnabled = MaintenanceModuleEnabled;
                    TsPersistentSettings.MaintenanceModule.Value = maintenanceModuleEnabled;

                    // The defects block is read only when more than five characters remain.
                    // Otherwise it is skipped and mbrStoredDefects and mbrStoredMessages keep
                    // their previous values.
                    if (responsetext.Length > 5)
                    {
                        int defects = 0;
                        defects = int.Parse(TsResponseFormat.GetItem(ref responsetext));

                        // Each defect takes eight items, in the order read below. A count of 0
                        // stores an empty array.
                        DefectStruct[] defectsdata = new DefectStruct[defects];
                        for (int i = 0; i < defects; i++)
                        {
                            defectsdata[i] = new DefectStruct();
                            defectsdata[i].DefectNumber = int.Parse(TsResponseFormat.GetItem(ref responsetext));
                            defectsdata[i].Cab = TsResponseFormat.GetItem(ref responsetext);
                            defectsdata[i].Trailer = TsResponseFormat.GetItem(ref responsetext);
                            defectsdata[i].Category = TsResponseFormat.GetItem(ref responsetext);
                            defectsdata[i].SubCategory = TsResponseFormat.GetItem(ref responsetext);
                            defectsdata[i].OpSecCond = TsResponseFormat.GetItem(ref responsetext);
                            defectsdata[i].Summary = TsResponseFormat.GetItem(ref responsetext);
                            defectsdata[i].Notes = TsResponseFormat.GetItem(ref responsetext);
                        }

                        mbrStoredDefects = defectsdata;
                        // The messages item sits inside the defects block, so it is read only when
                        // that block is present.
                        TsResponseFormat.GetItem(ref mbrStoredMessages, ref responsetext);
                    }

                    // "1", after trimming, enables logged-off tracking; any other value disables
                    // it.
                    if (TsResponseFormat.GetItem(ref responsetext).Trim() == "1")
                    {
                        TsJobData.EnableLoggedOffTracking();
                    }
                    else
                    {
                        TsJobData.DisableLoggedOffTracking();
                    }

                    String jobErrorTypes = TsResponseFormat.GetItem(ref responsetext);
                    String jobErrorUrgency = TsResponseFormat.GetItem(ref responsetext);

                    // Blank values become null, so the setters below receive null rather than an
                    // array holding one empty string.
                    if (String.IsNullOrWhiteSpace(jobErrorTypes)) { jobErrorTypes = null; }
                    if (String.IsNullOrWhiteSpace(jobErrorUrgency)) { jobErrorUrgency = null; }


                    TsJobData.setErrorTypes(jobErrorTypes?.Split('/'));
                    TsJobData.setErrorUrgencies(jobErrorUrgency?.Split('/'));

                    // A comma-separated list of registrations is merged into the user's options
                    // file. Entries already in the file, compared case-insensitively, are skipped,
                    // and any file error is ignored so the logon goes on.
                    String suggestedRegistrations = TsResponseFormat.GetItem(ref responsetext);
                    if (!String.IsNullOrWhiteSpace(suggestedRegistrations))
                    {
                        try
                        {
                            string[] items = suggestedRegistrations.Split(',');

                            var scanParamsFile = new PlatformFile(TsPersistentSettings.Username.OptionsFileName(), false);
                            var existingRegistrations = new string[0];
                            if (scanParamsFile.Exists())
                            {
                                existingRegistrations = scanParamsFile.OpenTextFileForRead().TextFileContentArray();
                                scanParamsFile.Close();
                            }

                            // The file is appended to if it exists and created otherwise, so
                            // existing lines are kept.
                            if (scanParamsFile.Exists())
                                scanParamsFile.OpenTextFileForAppend();
                            else
                                scanParamsFile.CreateTextFileAndOpenForWrite();

                            foreach (String item in items)
                            {
                                var itemExists = false;
                                foreach (string reg in existingRegistrations)
                                {
                                    if (reg.ToLower() == item.ToLower())
                                    {
                                        itemExists = true;
                                        break;
                                    }
                                }

                                if (!itemExists)
                                    scanParamsFile.WriteLine(item);
                            }
                            scanParamsFile.Close();
                        }
                        catch { }
                    }

                    // Dual logon and double signature are each on only for "1".
                    mbrDualLogonEnabled = TsResponseFormat.GetItem(ref responsetext) == "1";
                    DoubleSignatureEnabled = TsResponseFormat.GetItem(ref responsetext) == "1";

                    String unlockedApps = TsResponseFormat.GetItem(ref responsetext);

                    // A blank list leaves mbrUnlockedApps as it was, and that value is still
                    // passed to SetUnlockedApps. A non-blank pipe-separated list replaces it and,
                    // on Android, deletes the unlocked-processes file.
                    if (!string.IsNullOrEmpty(unlockedApps.Trim()))
                    {
                        mbrUnlockedApps = unlockedApps.Split('|');

                        if (PlatformDeviceDetails.DeviceIsAndroid())
                        {
                            new PlatformFile("\\Storage Card\\Lockdown\\CtrUnlockedProcesses.txt", false).DeleteIfExists();                            
                        }
                    }
                    new PlatformDeviceLockdown().SetUnlockedApps(mbrUnlockedApps);
                    

                    String showTickButtonFlag = TsResponseFormat.GetItem(ref responsetext);
                    // Only "1" and "2" are kept; any other value gives 0.
                    if (showTickButtonFlag == "1") ShowTickButtonFlag = 1;
                    else if (showTickButtonFlag == "2") ShowTickButtonFlag = 2;
                    else ShowTickButtonFlag = 0;

                    // "1" locks contacts; anything else unlocks them.
                    if (TsResponseFormat.GetItem(ref responsetext) == "1") { TsContacts.LockContacts(); } else { TsContacts.UnlockContacts(); }
                    mbrFuelGaugeEnabled = TsResponseFormat.GetItem(ref responsetext) == "1";

                    PlatformFile privilegedUserFile = new PlatformFile("\\Storage Card\\Lockdown\\CtrPrivilegedUser.txt", false);

                    // The server flag can be overridden below: a " SUB" company is always
                    // privileged. On Android, a marker file mirrors the result.
                    mbrIsPrivilegedUser = TsResponseFormat.GetItem(ref responsetext) == "1";

                    if (TsPersistentSettings.Company.Value.Trim().ToUpper().EndsWith(" SUB"))
                    {
                        mbrIsPrivilegedUser = true;
                    }

                    if (PlatformDeviceDetails.DeviceIsAndroid())
                    {
                        if (mbrIsPrivilegedUser && !privilegedUserFile.Exists())
                            privilegedUserFile.CreateTextFileAndOpenForWrite().Close();
                        else if (!mbrIsPrivilegedUser && privilegedUserFile.Exists())
                            privilegedUserFile.Delete();
                    }

                    // The two prompt flags are inverted: "1" turns the prompt off, and any other
                    // value leaves it on.
                    mbrForceCorrectOdoEntry = TsResponseFormat.GetItem(ref responsetext) == "1";
                    mbrPromptForTrailer = TsResponseFormat.GetItem(ref responsetext) != "1";
                    mbrPromptForRegistration = TsResponseFormat.GetItem(ref responsetext) != "1";
                    mbrLogonToAccessContacts = TsResponseFormat.GetItem(ref responsetext) == "1";
                    String autoLogoffHour = TsResponseFormat.GetItem(ref responsetext);
                    // A blank hour gives 0. A non-numeric value throws into the catch at the end.
                    mbrAutoLogoffHour = string.IsNullOrWhiteSpace(autoLogoffHour) ? 0 : int.Parse(autoLogoffHour);

                    #region PHOTOPOD
                    // The override and the three camera values are all read before the file
                    // decision, so their order in the reply is fixed.
                    String photoPodOverride = TsResponseFormat.GetItem(ref responsetext);
                    TsPersistentSettings.PhotoPodCamQuality.Value = TsResponseFormat.GetItem(ref responsetext);
                    TsPersistentSettings.PhotoPodCamWidth.Value = TsResponseFormat.GetItem(ref responsetext);
                    TsPersistentSettings.PhotoPodCamHeight.Value = TsResponseFormat.GetItem(ref responsetext);

                    PlatformFile photoPodFile = new PlatformFile("\\Storage Card\\TsPhotoPod.txt", false);
                    // The photo pod marker file exists only while the override is "1".
                    if (photoPodOverride == "1")
                    {   // enable photopod for everyone   
                        if (!photoPodFile.Exists())
                            photoPodFile.CreateTextFileAndOpenForWrite().Close();
                    }
                    else
                    {   // disable photopod for everyone
                        photoPodFile.DeleteIfExists();
                    }
                    #endregion

                    // Stored as "Yes" or "No".
                    TsPersistentSettings.SimpleLogon.Value = TsResponseFormat.GetItem(ref responsetext) == "1" ? "Yes" : "No";
                    mbrOneCollectionAtATime = TsResponseFormat.GetItem(ref responsetext) == "1";
                    mbrDisclaimer = TsResponseFormat.GetItem(ref responsetext);
                    // Inverted: "1" turns off the voice check. On Android, an exclusion file is
                    // created or deleted to match.
                    mbrCheckForVoices = TsResponseFormat.GetItem(ref responsetext) != "1";

                    if (PlatformDeviceDetails.DeviceIsAndroid())
                    {
                        var CheckForVoicesExclusionFile = new PlatformFile("CtrDontCheckForVoices.txt", false);
                        if (mbrCheckForVoices && CheckForVoicesExclusionFile.Exists()) CheckForVoicesExclusionFile.Delete();
                        else if (!mbrCheckForVoices && !CheckForVoicesExclusionFile.Exists()) CheckForVoicesExclusionFile.CreateTextFileAndOpenForWrite().Close();
                    }

                    TsResponseFormat.GetItem(ref mbrScanParameters, ref responsetext);
                    mbrHideTachoButton = TsResponseFormat.GetItem(ref responsetext) == "1";

                    // The expected form is "message/no-response", for example "Confirm?/Stay"
                    // gives "Confirm?" and "Stay". A blank value, or one with no '/', clears both.
                    String logoffCheckStrings = TsResponseFormat.GetItem(ref responsetext);
                    if (string.IsNullOrWhiteSpace(logoffCheckStrings) || !(logoffCheckStrings.Contains('/')))
                    {
                        mbrLogoffCheckMessage = "";
                        mbrLogoffCheckNoResponse = "";
                    }
                    else
                    {
                        mbrLogoffCheckMessage = logoffCheckStrings.Split('/')[0];
                        mbrLogoffCheckNoResponse = logoffCheckStrings.Split('/')[1];
                    }
                    try
                    {
                        // The limit falls back to 30 when the item is blank, zero or not a number.
                        String dailyExceptionLimit = TsResponseFormat.GetItem(ref responsetext);
                        if (string.IsNullOrEmpty(dailyExceptionLimit.Trim()))
                            mbrDailyExceptionLimit = 30;
                        else
                        {
                            mbrDailyExceptionLimit = Convert.ToInt32(dailyExceptionLimit);
                            if (mbrDailyExceptionLimit == 0) { mbrDailyExceptionLimit = 30; }
                        }
                    }
                    catch { mbrDailyExceptionLimit = 30; }
                    try
                    {
                        // A failure here is ignored, and parsing goes on with the next item.
                        TsPersistentSettings.VehicleType.Value = mbrVehicleType = TsResponseFormat.GetItem(ref responsetext);
                    }
                    catch { }
                    // Kept for the defect category check below.
                    String defectCheckVersionDetails = TsResponseFormat.GetItem(ref responsetext);
                    mbrNumericTicketEntry = TsResponseFormat.GetItem(ref responsetext) == "1";
                    // This test is case-sensitive "true", unlike the fuel card test below. Showing
                    // the fuel card entry always hides bulk and other fuel.
                    mbrHideBulkAndOtherFuel = TsResponseFormat.GetItem(ref responsetext) == "true";

                    mbrShowFuelCardEntry = TsResponseFormat.GetItem(ref responsetext).ToLower() == "true";
                    if (mbrShowFuelCardEntry)
                        mbrHideBulkAndOtherFuel = true;

                    // An empty item clears the options. Otherwise the first '/'-separated part is
                    // the button header and the following parts are copied into the options array
                    // from index 0. For example, "Hdr/A/B" gives header "Hdr" and options
                    // beginning "A", "B".
                    String options = TsResponseFormat.GetItem(ref responsetext);
                    if (String.IsNullOrEmpty(options))
                    {
                        mbrNightOutMessageOptions = null;
                    }
                    else
                    {
                        String[] nightOutMessageItems = options.Split('/');
                        mbrNightOutButtonHeader = nightOutMessageItems[0];
                        mbrNightOutMessageOptions = new String[nightOutMessageItems.Length];
                        Array.Copy(nightOutMessageItems, 1, mbrNightOutMessageOptions, 0, nightOutMessageItems.Length - 1);
                    }
                    mbrShowAccidentClaimForm = TsResponseFormat.GetItem(ref responsetext).ToLower() == "true";
                    mbrTrailerLegend = TsResponseFormat.GetItem(ref responsetext);

                    // The trailer setting is rebuilt only after mbrTrailerLegend has been read, so
                    // that TrailerLegend() can use the new legend.
                    TsPersistentSettings.Trailer = new TsPersistentSetting(TrailerLegend(), "CtrCabTrailer.txt"
                        , "CtrTrailers.txt", null, 1, true, TsPersistentSetting.enmKeyBoardOption.AlphaNumeric, "");

                    mbrMandatoryFuelEntry = TsResponseFormat.GetItem(ref responsetext).ToLower() == "true";
                    mbrMandatoryExpensesEntry = TsResponseFormat.GetItem(ref responsetext).ToLower() == "true";
                    String fuelNames = TsResponseFormat.GetItem(ref responsetext);
                    // Fuel names are applied only when the item contains '/'. The three odometer
                    // names use the first word of each FuelName value, so "Diesel Pump" would give
                    // "Diesel Odometer".
                    if (fuelNames.IndexOf("/") != -1)
                    {
                        mbrFuelNames = fuelNames.Split('/');
                        TsPersistentSettings.PumpFuel.SetName(FuelName(1));
                        TsPersistentSettings.BulkFuel.SetName(FuelName(2));
                        TsPersistentSettings.OtherFuel.SetName(FuelName(3));
                        TsPersistentSettings.PumpOdo.SetName(FuelName(1).Split(' ')[0] + " Odometer");
                        TsPersistentSettings.BulkOdo.SetName(FuelName(2).Split(' ')[0] + " Odometer");
                        TsPersistentSettings.OtherOdo.SetName(FuelName(3).Split(' ')[0] + " Odometer");
                    }

                    // Cleared on every successful logon.
                    TsPersistentSettings.ContactsSubFolder.Value = "";

                    TsResponseFormat.GetItem(ref mbrPostJobCompletionChecksTitle, ref responsetext);
                    TsResponseFormat.GetItem(ref mbrPostJobCompletionSignatoryTitle, ref responsetext);

                    mbrAndroidSpecificChecks = TsResponseFormat.GetItem(ref responsetext).ToLower() == "true";

                    // This is read with GetBoolean, while most flags in this method compare text
                    // against "1" or "true".
                    TelveTix.TsStateSettings.UseStsCheckDownload = TsResponseFormat.GetBoolean(ref responsetext);

                    // update defect checks, if necessary
                    #region update
                    try
                    {
                        // Defect categories are checked only after a live logon. If the check
                        // throws, the stored type and version are cleared and the categories are
                        // reset to empty.
                        if (!CachedLogonFlag())
                            TsDefectCategories.checkAndUpdate(defectCheckVersionDetails);
                    }
                    catch
                    {
                        TsPersistentSettings.DefectCheckType.Value = "";
                        TsPersistentSettings.DefectCheckTypeVersion.Value = "";
                        TsDefectCategories.Initialize("");
                    }
                    #endregion

                    // Parsed only to consume the item; a non-numeric value throws. The tracking
                    // flags follow the GPS value read earlier.
                    Int32.Parse(TsResponseFormat.GetItem(ref responsetext));
                    mbrTrackingModuleEnabled = gpsModuleEnabled != 0;
                    TrackingModuleEnabled = mbrTrackingModuleEnabled;

                    String monthlyDataAllowance = TsResponseFormat.GetItem(ref responsetext);
                    String dataAllowanceStartDay = TsResponseFormat.GetItem(ref responsetext);

                    // A blank allowance is stored as "0" and a blank start day as "1".
                    TsPersistentSettings.MonthlyDataAllowance.Value = !string.IsNullOrWhiteSpace(monthlyDataAllowance) ? monthlyDataAllowance : "0";
                    TsPersistentSettings.DataAllowanceStartDay.Value = !string.IsNullOrWhiteSpace(dataAllowanceStartDay) ? dataAllowanceStartDay : "1";
                    TsResponseFormat.GetItem(ref mbrDefaultNACContact, ref responsetext);
                    mbrNACContactMandatory = TsResponseFormat.GetItem(ref responsetext) == "1";
                    String distanceTrackingSetting = TsResponseFormat.GetItem(ref responsetext);
                    try
                    {
                        // A value that is not a number gives 0.
                        mbrDistanceTrackingSetting = Convert.ToInt32(distanceTrackingSetting);
                    }
                    catch
                    {
                        mbrDistanceTrackingSetting = 0;
                    }
                    // Today's distance data is kept when resuming and reset on a fresh logon.
                    if (!Resuming)
                    {
                        TsPlatform.PlatformGps.resetDistanceDataToday();
                    }
                    mbrDistanceTrackingLogging = TsResponseFormat.GetItem(ref responsetext) == "1";
                    // The same value goes into both the persistent last-folder setting and
                    // DriverFolder.
                    TsPersistentSettings.LastDriverFolder.Value
                        = DriverFolder = TsResponseFormat.GetItem(ref responsetext);

                    #region EquipmentChecks
                    String equipmentChecksString = "";
                    TsResponseFormat.GetItem(ref equipmentChecksString, ref responsetext);
                    // A missing or non-numeric value gives 0.
                    try { mbrEnableEquipmentChecks = Convert.ToInt32(equipmentChecksString); } catch { mbrEnableEquipmentChecks = 0; }
                    #endregion
                    mbrHidePODButton = TsResponseFormat.GetItem(ref responsetext) == "1";
                    mbrHideStatusButton = TsResponseFormat.GetItem(ref responsetext) == "1";

                    InsuranceDetails = TsResponseFormat.GetItem(ref responsetext).Trim();
                    AskForEmailAtSignature = TsResponseFormat.GetItem(ref responsetext) == "1";
                    mbrPreciseFuelEntryEnabled = TsResponseFormat.GetItem(ref responsetext) == "1";

                    String etaButtonTriggers = TsResponseFormat.GetItem(ref responsetext);
                    // An empty item gives an empty list, so callers never receive null.
                    ETAButtonTriggers = !string.IsNullOrEmpty(etaButtonTriggers) ? etaButtonTriggers.Split('/').ToList<string>() : new List<string>();

                    QuickOnSitePhotos = TsResponseFormat.GetItem(ref responsetext) == "1";
                    HideSealNumberEntry = TsResponseFormat.GetItem(ref responsetext) == "1";
                    ShowTrailEntryWhileOnSite = TsResponseFormat.GetInt(ref responsetext);
                    RedJobButtonTrigger = TsResponseFormat.GetItem(ref responsetext);
                    // The lockdown version, file and size are three consecutive items, read before
                    // the checks below.
                    string serverLockdownVersion = TsResponseFormat.GetItem(ref responsetext);
                    string lockdownFile = TsResponseFormat.GetItem(ref responsetext);
                    string lockdownFileSize = TsResponseFormat.GetItem(ref responsetext);

                    int lockdownFileSizeI = 0;
                    try
                    {
                        // An update is offered only on Android with the lockdown app as home
                        // screen, and only when both version and file are non-blank. The installed
                        // major.minor is compared with the server version. For example, installed
                        // "2.5.1" gives 2.5 and server "2.6L" gives 2.6, so NewLockdownAPK becomes
                        // "file~1234".
                        lockdownFileSizeI = Convert.ToInt32(lockdownFileSize);
                        if (serverLockdownVersion.Trim() != "" && lockdownFile.Trim() != "" && TsPlatform.PlatformDeviceDetails.DeviceIsAndroid() && NorreLio.LockEnforcer.LockdownIsHomeScreen())
                        {
                            TsPlatform.PlatformApplication.GetApplicationVersion("com.NorreLio");
                            string[] clientLockdownVersionParts = TsPlatform.PlatformApplication.GetApplicationVersion("com.NorreLio").Split('.');
                            double clientLockdownVersion = TelveTix.TsUtils.toDouble(clientLockdownVersionParts.Length > 1 ? clientLockdownVersionParts[0] + "." + clientLockdownVersionParts[1] : clientLockdownVersionParts[0]);
                            double serverLockdownVersionToD = TelveTix.TsUtils.toDouble(serverLockdownVersion.ToLower().Replace('l', ' '));
                            if (serverLockdownVersionToD > clientLockdownVersion)
                            {
                                NewLockdownAPK = lockdownFile + "~" + lockdownFileSizeI;
                            }
                        }
                    }
                    catch (Exception e)
                    {
                        // Any error here, including a size that is not a number, is only reported
                        // by diagnostic email, and parsing goes on.
                        QueueDiagnosticEmail(new PlatformException(e, "Error updating Lockdown"));
                    }
                    RequireOnSitePhotoTrigger = TsResponseFormat.GetItem(ref responsetext).Trim().ToLower();
                    // Both intervals must be integers, or parsing throws into the catch at the
                    // end.
                    PosHistorySaveInterval = Convert.ToInt32(TsResponseFormat.GetItem(ref responsetext).Trim());
                    StationaryPosInterval = Convert.ToInt32(TsResponseFormat.GetItem(ref responsetext).Trim());
                    SendLogoffWarnings = TsResponseFormat.GetItem(ref responsetext).Trim() == "1";
                    EnablePaymentScreen = TsResponseFormat.GetItem(ref responsetext).Trim() == "1";
                    EmailForPhotoSend = TsResponseFormat.GetItem(ref responsetext).Trim();
                    TsStateSettings.NewScannerParams = TsResponseFormat.GetItem(ref responsetext).Trim();

                    // title bar graphics
                    TsPersistentSettings.AppName.Value = TsResponseFormat.GetItem(ref responsetext).Trim();
                    TsPersistentSettings.Logo.Value = TsResponseFormat.GetItem(ref responsetext).Trim();
                    TsPersistentSettings.BackgroundColor.Value = TsResponseFormat.GetItem(ref responsetext).Trim();
                    TsPersistentSettings.SplashScreenBarColor.Value = TsResponseFormat.GetItem(ref responsetext).Trim();
                    // Any positive integer enables scan ticket entry; a non-numeric item throws.
                    ScanTicketEntryEnabled = Convert.ToInt32(TsResponseFormat.GetItem(ref responsetext).Trim()) > 0;
                    // Reset on every successful logon.
                    mbrHasSentAtLeast1StatusReport = false;

                    string debugSettings = TsResponseFormat.GetItem(ref responsetext).Trim();
                    // Commas are stored as pipes, so "a,b" is saved as "a|b".
                    debugSettings = debugSettings.Replace(",", "|");
                    TsPersistentSettings.DebugSettings.Value = debugSettings;

                    TsContinuousTracking.StoreMinimumTrackingDuration(TsResponseFormat.GetItem(ref responsetext).Trim());

                    TsPersistentSettings.PostSignatureFeedbackQandA.Value = TsResponseFormat.GetItem(ref responsetext).Trim();
                    TelveTix.TsStateSettings.SkipLogonVehicleChecks = TsResponseFormat.GetItem(ref responsetext).Trim() == "1";
                    TelveTix.TsStateSettings.HideOdometer = TsResponseFormat.GetItem(ref responsetext).Trim() == "1";
                    TelveTix.TsStateSettings.DelayAdviceRenamed = TsResponseFormat.GetItem(ref responsetext).Trim();
                    TelveTix.TsStateSettings.OldPinLogon = TsResponseFormat.GetItem(ref responsetext).Trim() == "1";

                    // Saved as CustomJobIconLastModified only after a background icon download
                    // succeeds, so a failed download sends the old value as p at the next logon.
                    string customIconLastModified = TsResponseFormat.GetItem(ref responsetext).Trim();
                    TelveTix.TsStateSettings.CustomJobIcons = TsResponseFormat.GetItem(ref responsetext).Trim();
                    TelveTix.TsStateSettings.GdprMessage = TsResponseFormat.GetItem(ref responsetext).Trim();
                    TelveTix.TsStateSettings.OneJobAtATime = TsResponseFormat.GetItem(ref responsetext).Trim() == "1";
                    TelveTix.TsStateSettings.DefectPhotoRequired = TsResponseFormat.GetItem(ref responsetext).Trim() == "1";

                    double onsiteWarningMaxDistance = 0;
                    // TryParse leaves 0 when the item is missing or not a number.
                    double.TryParse(TsResponseFormat.GetItemOrDefault(ref responsetext, "0").Trim(), out onsiteWarningMaxDistance);
                    TsStateSettings.OnsiteWarningMaxDistance = onsiteWarningMaxDistance;

                    TsStateSettings.AdjustSequenceNumberEnabled = TsResponseFormat.GetBoolean(ref responsetext);
                    // The integer item is cast straight to the enum without a range check.
                    TsStateSettings.ReportFailedTranslation = (TsTranslation.enumReportFailedTranslation)TsResponseFormat.GetInt(ref responsetext);

                    double mobileGeofenceDistance = 0;
                    double.TryParse(TsResponseFormat.GetItemOrDefault(ref responsetext, "0").Trim(), out mobileGeofenceDistance);
                    TsStateSettings.MobileGeofenceDistance = mobileGeofenceDistance;

                    // Split on commas; an empty item gives an array of one empty string.
                    TsStateSettings.CustomMainMenu = TsResponseFormat.GetItem(ref responsetext).Split(",");
                    TsStateSettings.DisableLoadEdit = TsResponseFormat.GetBoolean(ref responsetext);

                    TsStateSettings.UseNilDefects = TsResponseFormat.GetBoolean(ref responsetext);

                    string requiredRegulationChecks = TsResponseFormat.GetItemOrDefault(ref responsetext, "");
                    // A blank value is stored as an array of one empty string rather than as an
                    // empty array.
                    TsStateSettings.RequiredRegulationChecks = string.IsNullOrWhiteSpace(requiredRegulationChecks)
                        ? new string[] { "" } : requiredRegulationChecks.Split(",");

                    TsStateSettings.CompleteCheckAfterAccident = TsResponseFormat.GetBoolean(ref responsetext);
                    TsStateSettings.AlwaysShowPlannedAppointmentTimes = TsResponseFormat.GetBoolean(ref responsetext);

                    string driverDepotList = TsResponseFormat.GetItemOrDefault(ref responsetext, "");
                    // The depot list is overwritten only when the server sends a non-blank value.
                    if (!string.IsNullOrWhiteSpace(driverDepotList))
                        TsPersistentSettings.DriverDepotList.Value = driverDepotList;

                    TsPersistentSettings.AccidentRequiredPhotosString.Value = TsResponseFormat.GetItemOrDefault(ref responsetext, "");

                    // Stored as the text "true" or "false".
                    var enableWeekendHolidayRequests = TsResponseFormat.GetBoolean(ref responsetext) ? "true" : "false";
                    TsPersistentSettings.EnableWeekendHolidayRequests.Value = enableWeekendHolidayRequests;

                    var enableManualBarcodeEntry = TsResponseFormat.GetBoolean(ref responsetext) ? "true" : "false";
                    TsPersistentSettings.EnableManualBarcodeEntry.Value = enableManualBarcodeEntry;

                    TsPersistentSettings.ApproachingSmsMessage.Value = TsResponseFormat.GetItemOrDefault(ref responsetext, "");

                    if (!string.IsNullOrWhiteSpace(TsStateSettings.CustomJobIcons))
                    {
                        // The icon download runs on its own thread, so this method returns without
                        // waiting for it.
                        new System.Threading.Thread(() =>
                        {
                            if (DownloadCustomIcons(TsStateSettings.CustomJobIcons))
                                TsPersistentSettings.CustomJobIconLastModified.Value = customIconLastModified;
                        }).Start();
                    }
                    if (TsDebugSettings.DebugEnabled(TsDebugSettings.DebugModule.JobsRefresh))
                    {
                        // When debug logging is on, the parsed legs are logged on a separate
                        // thread. This uses Result, so cached logons log the parsed legs even
                        // though Legs is empty.
                        new System.Threading.Thread(() => { LogLegResults(Result); }).Start();
                    }
                }
                else
                {
                    // A failed logon has the error message as its next item.
                    Success = false;
                    TsResponseFormat.GetItem(ref LogonErrorMessage, ref responsetext);
                    TsLogger.LogGeneralLog($"Logon Success = {Success} | Logon Error Message = {(LogonErrorMessage)} | My Response Text = {responsetext}");

                    try
                    {
                        // Only when the server's exact message for a missing username arrives is a
                        // leftover session file reported and deleted.
                        if (LogonErrorMessage == "Zenvitec cannot log you on - no username was supplied")
                        {
                            PlatformFile sessionFile = new PlatformFile("CtrTsSession.txt", false);
                            if (sessionFile.Exists())
                            {
                                QueueDiagnosticEmail(new PlatformException(new Exception("TsCommunications.LogonAndGet: Session file exists but no username supplied."), ""));
                                sessionFile.Delete();
                            }
                        }
                        // Every failed logon clears auto logon, the pin and the leg in progress.
                        // Errors here are emailed rather than thrown.
                        TsPersistentSettings.AutoLogon.Value = "No";
                        TsPersistentSettings.PinLoginValue.Value = "";
                        SetLegInProgress(0);
                    }
                    catch (Exception e1)
                    {
                        QueueDiagnosticEmail(new PlatformException(e1, "error deleting CtrTsSession after failed logon"));
                    }
                }

                #endregion
            }
            catch (Exception ee)
            {
                // If cached text fails to parse, the cache file is deleted so that the next
                // offline logon cannot load it again. The leg in progress is reset, and the error
                // is rethrown with its message, stack trace and the request and reply text.
                if (IsCachedData) cachedLogonFile.Delete();
                SetLegInProgress(0);
                throw new Exception(ee.Message + "\n" + ee.StackTrace + "\n\n" + parseText);
            };
        }        
    }
}
