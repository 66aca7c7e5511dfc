/*
 * Keeps the driver's job legs in a static array filled at logon by TsCommunications.LogonAndGet or
 * by loadJobData and Update, together with the feature flags and option strings that arrive in the
 * same response. Callers never hold a leg directly: GetJobStructure builds a JobDataStructure for
 * the start or finish end of one leg, and AddToList can merge several of these into one button
 * whose LegIndexes lists positions in mbrLegs separated by '|'. The Record methods write the
 * driver's actions back into every listed leg, and most of them queue leg reports through
 * SendLegReport. The list builders walk the legs in array order, filter them by day and by whether
 * earlier stops are done, and feed a TsButtonList, a distance-sorted list or a geofence warning
 * list. Because LegIndexes holds positions, a structure built before Update or
 * AdjustLegsBySequenceNumbers replaces or reorders mbrLegs refers to whichever legs now sit at
 * those positions.
 */
using System;
using System.Text;
using System.Text.RegularExpressions;
using System.IO;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using TsPlatform;
using System.Timers;

namespace TelveTix
{
  public static class TsJobData
  {
    /// <summary>
    /// One stop as the driver sees it: either the start or the finish end of one leg, or several
    /// such ends that AddToList merged. It is a class, so the Record methods, which take it by ref,
    /// change the caller's object, and a button tag that holds the same object sees those changes.
    /// </summary>
    public class JobDataStructure
    {
      /// <summary>
      /// Decimal positions in mbrLegs separated by '|'. GetJobStructure writes a single index such
      /// as "3", and AddToList appends to it, giving values such as "3|4". Every Record method
      /// splits on '|' and touches each listed leg.
      /// </summary>
      public string LegIndexes;
      public enmStartFinish LegStartFinish;
      public string theName;
      public string Address;
      public string Postcode;
      public string Instructions;
      public string Action;
      public string Reference;
      public string Notes;
      public string Latitude;
      public string Longitude;
      public PlatformDateTime AppointmentDateTime;
      public PlatformDateTime AppointmentFinishDateTime;
      public bool Doable;
      public bool CurrentlyOnSite;
      public bool HasBeenDone;
      public PlatformDateTime ArrivalTimestamp;
      public PlatformDateTime DepartureTimestamp;
      public string SignatureString;
      public string ContainerNumber;
      public string LoadDetails;
      public string SealNumber;
      /// <summary>
      /// Filled by GetPodPocOptions from the segments of the POC or POD text. It stays null on a
      /// fresh structure when that text has no options, because GetPodPocOptions then leaves the
      /// array untouched.
      /// </summary>
      public string[] StatusOptions;
      public string SmallPrint;
      public string DatabaseKey;
      public string Server;
      /// <summary>
      /// The leg's server ID (LegStruct.ID), not its position in mbrLegs. It goes into scan file
      /// names and is returned by GetEstimatedLegInProgress.
      /// </summary>
      public int LegKey;
      public string Status;
      public bool LateSent;
      public bool DelaySent;
      public string ShippingDetails;
      public string JobNumber;
      public bool Accepted;
      public string SignatoryName;
      public string WarningPhone;
      public bool ContainerHaulage;
      public string Photos;
      public bool HasNAC;
      public string CustomerEmail;
      public string TrailerNumber;
      public string Barcodes;
      public string PostSignatureFeedback;
      public bool isExport;
      public string customJobIcon;
      public int SequenceNumber;
      public bool PreJobsCheckCompleted;
      /// <summary>
      /// Counter appended to new-platform scan file names. RecordScannedDocuments increments it
      /// once per queued file, so two scans taken in the same tick still get different names.
      /// </summary>
      public int scanNumber;
      public bool attemptedCallToSiteContact;
      public PlatformArrayList<string> callsMadeTime = new PlatformArrayList<string>();
      public PlatformArrayList<string> callsMadeDuration = new PlatformArrayList<string>();
      public PlatformArrayList<string> callsMadeTo = new PlatformArrayList<string>();
    }

    public enum enmLogonAndGetModes { Resuming, NotResuming }
    /// <summary>
    /// Selects which group of leg fields a structure reads and writes: StartOfLeg uses the
    /// fldStart* and POC fields, and FinishOfLeg uses the fldFinish* and POD fields.
    /// </summary>
    public enum enmStartFinish { StartOfLeg, FinishOfLeg }

    /// <summary>
    /// The job legs currently held. The field starts null and is replaced wholesale by LogonAndGet,
    /// Update and AdjustLegsBySequenceNumbers. ClearJobData sets an empty array rather than null,
    /// so loops bounded by GetUpperBound(0), which is -1 on an empty array, run zero times.
    /// </summary>
    private static TsStruct.LegStruct[] mbrLegs;
    /// <summary>
    /// Raw POC text from the server. Text before the first ":S:" is shown as small print, and each
    /// ":S:...:F:" segment is one status option. An asterisk anywhere in this text or in mbrPodText
    /// makes GetJobStructure mark every stop name with '*'.
    /// </summary>
    private static string mbrPocText;
    private static string mbrPodText;
    /// <summary>
    /// '/'-separated list returned split by LateReason1Options; the same format holds for
    /// mbrLateReason2 and mbrDelayOptions.
    /// </summary>
    private static string mbrLateReason1;
    private static string mbrLateReason2;
    /// <summary>
    /// Text that, when it appears anywhere in a stop's Action (case-insensitive), makes mustGetPOD
    /// demand proof of delivery.
    /// </summary>
    private static string mbrSignatureCheckTrigger;
    private static string mbrExpenses1Type;
    private static string mbrExpenses2Type;
    private static string mbrExpenses3Type;
    private static string mbrDelayOptions;
    private static Boolean mbrTachoAndWorkingTimeEnabled;
    private static Boolean mbrTrafficPlanningEnabled;
    private static Boolean mbrDefectsAndMaintenanceEnabled;
    private static Boolean mbrGpsModuleEnabled;
    private static Boolean mbrTrackingModuleEnabled;
    private static Boolean mbrLoggedOffTrackingEnabled;
    /// <summary>
    /// Starts true; only EnableDiagnosticSending and DisableDiagnosticSending change it.
    /// </summary>
    private static Boolean mbrSendDiagnosticEmail = true;
    private static Boolean mbrDoubleSignatureEnabled;
    /// <summary>
    /// 0 hides the ticket button, any other value shows it, and 2 limits it to deliveries, as read
    /// by ShowTicketButton and ShowTicketButton_OnDeliveriesOnly.
    /// </summary>
    private static int mbrShowTicketButtonFlag;
    /// <summary>
    /// Set through the logon call and read by GetJobButtonList to hold back a new collection while
    /// the previous delivery is still outstanding.
    /// </summary>
    private static Boolean mbrAllJobsAreCollectAndDeliver;
    /// <summary>
    /// Stops whose geofence state needs a warning. GetJobsListForWarning replaces the list on each
    /// run, and the accessors at the end of the class read it.
    /// </summary>
    static List<JobDataStructure> mbrJobsWarningList = new List<JobDataStructure>();

	// TsJobData.mbrErrorTypes - the array containing the error types the user can select.
	private static string[] mbrErrorTypes;
	/// <summary>
	/// Like mbrErrorTypes, this is only read and written through its getter and setter.
	/// </summary>
	private static string[] mbrErrorUrgencies;

    // TsJobData.JobDataReceived - Returns: a boolean indicating if job data has ever been received.
    public static Boolean JobDataReceived()
    {
      // True once at least one leg is held. After ClearJobData the empty array gives a length of
      // 0, so the result is false.
      return mbrLegs.GetLength(0) > 0;
    } // JobDataReceived

    // TsJobData.LogonAndGet - Mode = one of two state settings; Server = server to login to; Company = company to login to; Username = username to login with; Password = password to login with; LogonSuccessful = outcome of the login - true/false; LogonErrorMessage = if unsuccessful, what the problem was; RequireChecks = whether or not to require check
    // Note: sends the settings of the device to TsCommunications.LogonAndGet, which fills in the job data and the settings from the server response.
    public static void LogonAndGet(enmLogonAndGetModes Mode, string Server, string Company, string Username, string Password, ref Boolean Success,
      ref string LogonErrorMessage, ref Boolean RequireChecks, ref string NewCabFile, ref string RedirectServer, ref Boolean DualLogonEnabled, Boolean HelperMode,
      ref Boolean TimeModuleEnabled, ref Boolean IsCachedData, ref string NewLockdownAPK, ref string pin, ref Gdpr gdpr)
    {
      // Server clock parts filled by the logon call. They later set the device clock and the
      // platform's server-synced time.
      int SourceDay = 0, SourceMonth = 0, SourceYear = 0, SourceHour = 0, SourceMinute = 0;
      string LogonFullName = "";
      int LegsArraySize = 0;
      // if they managed to change it to CALL it from the company list then this will convert it back for them
      if (TsPersistentSettings.Company.Value == "WELTAVIO")
      {
        // Rewrites the persisted company setting itself. The TsCommunications.Initialise call
        // below still receives the Company argument exactly as it was passed in.
        TsPersistentSettings.Company.Value = "MISAVIK";
      }
      // Points TsCommunications at the given company and server before the logon request below is
      // sent.
      TsCommunications.Initialise(Company, Server);

      string currVersion = TsPlatform.PlatformApplication.CurrentVersion;
      Boolean ArrivalsBroadcastModeEnabled = false;

      // This single call fills mbrLegs and most of the member settings by ref. The enum mode is
      // passed as a boolean that is true when resuming.
      TsCommunications.LogonAndGet(currVersion, Username, Password, ref LegsArraySize, ref LogonFullName, ref Success, ref mbrLegs,
        ref mbrPocText, ref mbrPodText, ref ArrivalsBroadcastModeEnabled, ref SourceYear, ref SourceMonth, ref SourceDay, ref SourceHour, ref SourceMinute,
        ref mbrLateReason1, ref mbrLateReason2, ref mbrExpenses1Type, ref mbrExpenses2Type, ref mbrExpenses3Type, ref LogonErrorMessage, Mode == enmLogonAndGetModes.Resuming,
        ref mbrSignatureCheckTrigger, ref mbrDelayOptions, ref NewCabFile, ref mbrTachoAndWorkingTimeEnabled,
        ref mbrTrafficPlanningEnabled, ref mbrDefectsAndMaintenanceEnabled, ref mbrGpsModuleEnabled, ref mbrTrackingModuleEnabled, ref DualLogonEnabled, HelperMode, ref mbrDoubleSignatureEnabled,
        ref mbrShowTicketButtonFlag, ref mbrAllJobsAreCollectAndDeliver, ref IsCachedData, ref NewLockdownAPK, ref pin, ref gdpr);

        // A NewCabFile value that does not end in ".cab" is treated as a server to switch to: it
        // moves to RedirectServer, TsCommunications is re-initialised against it, and NewCabFile
        // is cleared. A value such as "x.CAB" stays in NewCabFile, because the comparison is made
        // in lower case.
        if (!string.IsNullOrEmpty(NewCabFile) && !NewCabFile.ToLower().EndsWith(".cab"))
        {
            RedirectServer = NewCabFile;
            TsCommunications.Initialise(Company, RedirectServer);
            NewCabFile = "";
        }

      if (Success)
      {
        // The device clock, LastClickTime and PlatformDateTime's server sync are set only for the
        // main driver on a live response. Helper logons and responses served from cache leave the
        // clock alone.
        if (!HelperMode && IsCachedData == false)
        {
          TsTimeManagement.SetDeviceTime(SourceYear, SourceMonth, SourceDay, SourceHour, SourceMinute);
          {
            // Seconds and milliseconds are taken as zero, because the server sends the time only
            // to the minute.
            var withBlock = new PlatformDateTime(SourceYear, SourceMonth, SourceDay, SourceHour, SourceMinute, 0, 0);
            TsObject.LastClickTime = new PlatformDateTime(withBlock.Ticks());
            PlatformDateTime.SyncWithServer(withBlock.Ticks());
          }
        }

        // Credentials are stored only on a fresh logon, and resuming keeps what was already
        // stored. A helper's name and password go to their own settings, so they do not overwrite
        // the main driver's.
        if (Mode == enmLogonAndGetModes.NotResuming)
        {
          if (!HelperMode)
          {
                // When isDLSVehicle() is true the stored full name is left as it was, while the
                // password is still saved.
                if (!TsCommunications.isDLSVehicle())
                {
                    TsPersistentSettings.LogonFullName.Value = LogonFullName;
                }
                TsPersistentSettings.LogonPassword.Value = Password;
          }
          else
          {
            TsPersistentSettings.LogonHelperFullName.Value = LogonFullName;
            TsPersistentSettings.LogonHelperPassword.Value = Password;
          }
        }
        // RequireChecks is written only on success, so a failed logon leaves the caller's value
        // unchanged. TimeModuleEnabled below is set on every outcome, from whatever the logon call
        // left in the member field.
        RequireChecks = mbrDefectsAndMaintenanceEnabled;
      }
      TimeModuleEnabled = mbrTachoAndWorkingTimeEnabled;
    } // LogonAndGet

    // TsJobData.Update - UpData = given a new array of data for the jobs.
    public static void Update(TsStruct.LegStruct[] Legs)
    {
      // The old array is kept so that RetainDoneJobs and RetainJobPhotos can copy local progress
      // into the new legs, matched by job number and leg letter. Both then work on mbrLegs by ref
      // after the swap.
      TsStruct.LegStruct[] OldLegStructArray = mbrLegs;

      mbrLegs = Legs;

      RetainDoneJobs(OldLegStructArray, ref mbrLegs);
      RetainJobPhotos(OldLegStructArray, ref mbrLegs);
    } // Update

    // TsJobData.ClearJobData - a helper function used when the user logs off.
    public static void ClearJobData()
    {
      // An empty array rather than null, so that JobDataReceived returns false and the loops over
      // mbrLegs do nothing.
      mbrLegs = new TsStruct.LegStruct[0];
    } // ClearJobData

    // TsJobData.TachoAndWorkingTimeEnabled - returns: whether or not tacho and working time is enabled.
    public static Boolean TachoAndWorkingTimeEnabled()
    {
      return mbrTachoAndWorkingTimeEnabled;
    } // TachoAndWorkingTimeEnabled

    // TsJobData.TrafficPlanningEnabled - returns: whether or not traffic planning is enabled.
    public static bool TrafficPlanningEnabled()
    {
      return mbrTrafficPlanningEnabled;
    } // TrafficPlanningEnabled

    // TsJobData.DefectsAndMaintenanceEnabled - returns: whether or not defects and maintenance are enabled.
    public static Boolean DefectsAndMaintenanceEnabled()
    {
      return mbrDefectsAndMaintenanceEnabled;
    } // DefectsAndMaintenanceEnabled

    // TsJobData.GpsModuleEnabled - returns: whether or not the GPS module is enabled.
    public static Boolean GpsModuleEnabled()
    {
      return mbrGpsModuleEnabled;
    } // GpsModuleEnabled

    // TsJobData.TrackingModuleEnabled - returns: whether or not tracking is enabled.
    public static Boolean TrackingModuleEnabled()
    {
      return mbrTrackingModuleEnabled;
    } // TrackingModuleEnabled

    // TsJobData.TimeOnSite - JobData = an array containing all jobs.
    public static PlatformTimeSpan TimeOnSite(TsJobData.JobDataStructure JobData)
    {
      // Time elapsed since ArrivalTimestamp. The span is meaningful only once RecordOnSite, or the
      // leg data from the server, has set that timestamp.
      return PlatformDateTime.Now().Subtract(JobData.ArrivalTimestamp);
    } // TimeOnSite

    /// <summary>
    /// Cached result of the last CurrentlyOnSite call. IsOnSite, IsDriverOnSiteAndStationary and
    /// GetJobsListForWarning read this cache without recomputing it, so its value is as current as
    /// the last call to CurrentlyOnSite.
    /// </summary>
    private static bool mbrIsOnSite;
    // TsJobData.CurrentlyOnSite - returns: a boolean that determines whether or not the user is on site when needed.
    public static Boolean CurrentlyOnSite()
    {
      if (mbrLegs == null) { return false; }

      // Scans both ends of every leg and stops at the first end that is on site and whose Action
      // does not start with "No Action". The result is stored in mbrIsOnSite as well as returned.
      for (int LegIndex = 0; LegIndex <= mbrLegs.GetUpperBound(0); LegIndex++)
      {
        TsJobData.JobDataStructure StartStruct = GetJobStructure(LegIndex, TsJobData.enmStartFinish.StartOfLeg);
        TsJobData.JobDataStructure FinishStruct = GetJobStructure(LegIndex, TsJobData.enmStartFinish.FinishOfLeg);

        if ((StartStruct.CurrentlyOnSite && !StartStruct.Action.StartsWith("No Action"))
           || (FinishStruct.CurrentlyOnSite && !FinishStruct.Action.StartsWith("No Action")))
           return mbrIsOnSite = true;
      }

      return mbrIsOnSite = false;
    } // CurrentlyOnSite

    // TsJobData.RecordOnSite - takes a theJobStruct.
    // Note: A vital method of TsJobData called on by the onSite panel of TsForm, which occurs upon the user choosing "on site' in the onSite TsForm.
    public static void RecordOnSite(ref TsJobData.JobDataStructure theJobStruct)
    {
      theJobStruct.CurrentlyOnSite = true;
      // Arrival is stamped with the current time on the structure first and is then copied into
      // each listed leg below.
      theJobStruct.ArrivalTimestamp = PlatformDateTime.Now();

      // An arrival whose hour and minute are both zero is moved forward one minute, so 00:00:30
      // becomes 00:01:30. A recorded arrival therefore never carries a 00:00 time of day.
      if (theJobStruct.ArrivalTimestamp.Hour() == 0 && theJobStruct.ArrivalTimestamp.Minute() == 0) { theJobStruct.ArrivalTimestamp = theJobStruct.ArrivalTimestamp.AddSeconds(60); }

      string[] sIndexes = theJobStruct.LegIndexes.Split('|');
      for (int i = 0; i <= (sIndexes.Length - 1); i++)
      {
        int index = PlatformString.ConvertToInt(sIndexes[i]);
        // The trailer number is stored on every listed leg together with the arrival, so the leg
        // reports sent below carry it.
        mbrLegs[index].fldTrailer = theJobStruct.TrailerNumber;
        if (theJobStruct.LegStartFinish == enmStartFinish.StartOfLeg)
        {
          mbrLegs[index].fldStartOnSiteTimestamp = theJobStruct.ArrivalTimestamp;
        }
        else if (theJobStruct.LegStartFinish == enmStartFinish.FinishOfLeg)
        {
          mbrLegs[index].fldFinishOnSiteTimestamp = theJobStruct.ArrivalTimestamp;
          // When a finish is recorded and the next leg's start is the same stop by AreTheSame
          // (same job, name, coordinates, action and date), that start is marked on site too. The
          // recursion can carry this along a run of legs: for example, leg 2's finish marks leg
          // 3's start.
          if (mbrLegs.GetUpperBound(0) > index)
          {
            TsJobData.JobDataStructure NextStruct = GetJobStructure((index + 1), TsJobData.enmStartFinish.StartOfLeg);
            if (AreTheSame(theJobStruct, NextStruct))
              RecordOnSite(ref NextStruct);
          }
        }
        SendLegReport(theJobStruct);
      }
    } // RecordOnSite
	
	/// <summary>
	/// Maps each listed leg's job number to a quantity parsed from fldContainerState by
	/// getQuantity. Legs that share a job number write to the same key, so the last of them wins.
	/// </summary>
	public static System.Collections.Generic.Dictionary<string, int> getJobsAndQuantities(TsJobData.JobDataStructure theJobStruct)
    {
      System.Collections.Generic.Dictionary<string, int> jobsAndQuantities = new System.Collections.Generic.Dictionary<string, int>();
      string[] sIndexes = theJobStruct.LegIndexes.Split('|');
      for (int i = 0; i <= (sIndexes.Length - 1); i++)
      {
        int index = PlatformString.ConvertToInt(sIndexes[i]);
        jobsAndQuantities[mbrLegs[index].fldJobNumber] = getQuantity(mbrLegs[index].fldContainerState);
      }


      return jobsAndQuantities;
    }

    /// <summary>
    /// Maps each listed leg's job number to the barcodes already scanned at this end of the leg.
    /// When legs share a job number, the last leg's barcodes are kept.
    /// </summary>
    public static System.Collections.Generic.Dictionary<string,string> getJobsAndBarcodes(TsJobData.JobDataStructure theJobStruct)
    {
      System.Collections.Generic.Dictionary<string, string> jobsAndBarcodes = new System.Collections.Generic.Dictionary<string, string>();
      string[] sIndexes = theJobStruct.LegIndexes.Split('|');
      for (int i = 0; i <= (sIndexes.Length - 1); i++)
      {
        int index = PlatformString.ConvertToInt(sIndexes[i]);

        if (theJobStruct.LegStartFinish == enmStartFinish.StartOfLeg)
        {
          jobsAndBarcodes[mbrLegs[index].fldJobNumber] = mbrLegs[index].startBarcodes;
        }
        else if (theJobStruct.LegStartFinish == enmStartFinish.FinishOfLeg)
        {
          jobsAndBarcodes[mbrLegs[index].fldJobNumber] = mbrLegs[index].finishBarcodes;
        }
      }
      return jobsAndBarcodes;
    }

    /// <summary>
    /// True as soon as any listed leg's notes for this end contain "B:[" in any letter case.
    /// Indexes beyond the end of mbrLegs are skipped rather than read.
    /// </summary>
    public static bool hasCompanySuppliedBarcodes(TsJobData.JobDataStructure theJobStruct)
    {
      string[] jobs = theJobStruct.LegIndexes.Split('|');
      for (int i = 0; i <= (jobs.Length - 1); i++)
      {
            int index = PlatformString.ConvertToInt(jobs[i]);

            if (index > mbrLegs.Length - 1) { continue; }

        if (theJobStruct.LegStartFinish == enmStartFinish.StartOfLeg)
        {
                if (mbrLegs[index].fldStartNotes.ToUpper().Contains("B:["))
                {
                  return true;
                }
        }
        else if (theJobStruct.LegStartFinish == enmStartFinish.FinishOfLeg)
        {
                if (mbrLegs[index].fldFinishNotes.ToUpper().Contains("B:["))
                {
                  return true;
                }
        }

      }

      return false;
    }

    /// <summary>
    /// Maps job numbers to the barcode text that extractBarcodesFromString finds in each leg's
    /// start or finish notes. Legs whose notes yield nothing are left out of the map.
    /// </summary>
    public static System.Collections.Generic.Dictionary<string, string> getJobsAndCompanySuppliedBarcodes(TsJobData.JobDataStructure theJobStruct)
    {
      System.Collections.Generic.Dictionary<string, string> jobsAndBarcodes = new System.Collections.Generic.Dictionary<string, string>();
      string[] jobs = theJobStruct.LegIndexes.Split('|');
      for (int i = 0; i <= (jobs.Length - 1); i++)
      {
        int index = PlatformString.ConvertToInt(jobs[i]);

        string bar = "";
        bar = extractBarcodesFromString(theJobStruct.LegStartFinish == enmStartFinish.StartOfLeg ? mbrLegs[index].fldStartNotes : mbrLegs[index].fldFinishNotes);

        if (!string.IsNullOrWhiteSpace(bar))
        {
          jobsAndBarcodes[mbrLegs[index].fldJobNumber] = bar;
        }
      }
      return jobsAndBarcodes;
    }

    /// <summary>
    /// The expected count per job is the number of comma-separated items inside the notes'
    /// "B:[...]" block. For "B:[A1,A2,A3]" the count is 3, and notes without a block give "", which
    /// splits into one item and so gives 1.
    /// </summary>
    public static System.Collections.Generic.Dictionary<string, int> getCompanySuppliedJobsAndQuantities(TsJobData.JobDataStructure theJobStruct)
    {
      System.Collections.Generic.Dictionary<string, int> jobsAndQuantities = new System.Collections.Generic.Dictionary<string, int>();
      string[] jobs = theJobStruct.LegIndexes.Split('|');
      for (int i = 0; i <= (jobs.Length - 1); i++)
      {
        int index = PlatformString.ConvertToInt(jobs[i]);
        if (theJobStruct.LegStartFinish == enmStartFinish.StartOfLeg)
        {
          jobsAndQuantities[mbrLegs[index].fldJobNumber] = getCompanySuppliedQuantity(extractBarcodesFromString(mbrLegs[index].fldStartNotes));
        }
        else if (theJobStruct.LegStartFinish == enmStartFinish.FinishOfLeg)
        {
          jobsAndQuantities[mbrLegs[index].fldJobNumber] = getCompanySuppliedQuantity(extractBarcodesFromString(mbrLegs[index].fldFinishNotes));
        }
      }

      return jobsAndQuantities;
    }

    public static int getCompanySuppliedQuantity(string toExtractFrom)
    {
      try
      {
        // A null input throws on Split and falls through to return 0.
        return toExtractFrom.Split(',').Length;
      }
      catch { }
      return 0;
    }

    /// <summary>
    /// Returns the upper-cased text between the first "B:[" and the last ']' of the string. For
    /// "see b:[ab1,ab2] here" the result is "AB1,AB2"; blank input, or input lacking either marker,
    /// gives "".
    /// </summary>
    public static string extractBarcodesFromString(string str)
    {
      string retStr = "";

      if (string.IsNullOrWhiteSpace(str)) { return retStr; }

      string strCpy = str.ToUpper();
      int sIdx = strCpy.IndexOf("B:[");
      int eIdx = strCpy.LastIndexOf(']');
      int len = strCpy.Length;

      if (sIdx != -1 && eIdx != -1)
      {
        retStr = strCpy.Substring(sIdx + 3, eIdx - (sIdx + 3));
      }

      return retStr;
    }

    public static void LogSignatures(string signatoryName, string signatoryString, TsJobData.JobDataStructure jobStruct)
    {
        // Nothing is logged unless both a signatory name and a signature string are present.
        // Otherwise one log entry is written per listed leg, carrying that leg's job number.
        if (string.IsNullOrEmpty(signatoryName) || string.IsNullOrEmpty(signatoryString)) { return; }

        string[] jobs = jobStruct.LegIndexes.Split('|');
      for (int i = 0; i <= (jobs.Length - 1); i++)
      {
        int index = Convert.ToInt32(jobs[i]);

        TsLogger.LogSignature(Convert.ToString(index), jobStruct.LegStartFinish, signatoryName, signatoryString, mbrLegs[index].fldJobNumber);
      }
    }

    // TsJobData.RecordSignature - theJobStruct = jobdata structure being worked with; sendToServerNow = whether to send a leg report straight away.
    // Note: this is a vital method in the TsJobData process which handles the signatures for jobs, and stores them by creating a fldPocString or fldPodString string variable which it then stores within the TsStruct Legstructure.
    public static void RecordSignature(ref TsJobData.JobDataStructure theJobStruct, bool sendToServerNow = false)
    {
      // Copies the signatory name and signature string into the POC fields for a start or the POD
      // fields for a finish, on every listed leg. A leg report is sent only when sendToServerNow
      // is set, and that same flag is passed on as SendLegReport's postScans argument.
      string[] sIndexes = theJobStruct.LegIndexes.Split('|');
      for (int i = 0; i <= (sIndexes.Length - 1); i++)
      {
        int index = PlatformString.ConvertToInt(sIndexes[i]);
        if (theJobStruct.LegStartFinish == enmStartFinish.StartOfLeg)
        {
          mbrLegs[index].PocSignatory = theJobStruct.SignatoryName;
          mbrLegs[index].fldPocString = theJobStruct.SignatureString;
        }
        else if (theJobStruct.LegStartFinish == enmStartFinish.FinishOfLeg)
        {
          mbrLegs[index].PodSignatory = theJobStruct.SignatoryName;
          mbrLegs[index].fldPodString = theJobStruct.SignatureString;
        }
        if (sendToServerNow)
        {
          SendLegReport(theJobStruct, sendToServerNow);
        }
      }
    } // RecordSignature

    /// <summary>
    /// Each listed leg takes the barcode string whose key equals its job number. Legs without a
    /// matching key keep their current barcodes.
    /// </summary>
    public static void RecordBarcodes(ref TsJobData.JobDataStructure thejobstruct, System.Collections.Generic.Dictionary<string,string> jobBarcodes)
    {
      string[] sIndexes = thejobstruct.LegIndexes.Split('|');
      for (int i = 0; i <= (sIndexes.Length - 1); i++)
      {
        int index = PlatformString.ConvertToInt(sIndexes[i]);
        foreach (string key in jobBarcodes.Keys)
        {
          if (mbrLegs[index].fldJobNumber == key)
          {
            if (thejobstruct.LegStartFinish == enmStartFinish.StartOfLeg)
            {
              mbrLegs[index].startBarcodes = jobBarcodes[key];
            }
            else if (thejobstruct.LegStartFinish == enmStartFinish.FinishOfLeg)
            {
              mbrLegs[index].finishBarcodes = jobBarcodes[key];
            }
          }
        }

      }
    }

    // TsJobData.RecordContainer - the structure containing the information of the jobs being recorded.
    // Note: This method directly stores the container number back into the data which is later sent to the server, and requires the jobstructure and a string containing the information to be stored. 
    public static void RecordContainerNumber(ref TsJobData.JobDataStructure thejobstruct)
    {
      string[] sIndexes = thejobstruct.LegIndexes.Split('|');
      for (int i = 0; i <= (sIndexes.Length - 1); i++)
      {
        int index = PlatformString.ConvertToInt(sIndexes[i]);
        // The container number is written only when the stop covers exactly one leg. A merged stop
        // spans legs that each keep their own container number. The leg report is still sent in
        // both cases.
        if ((sIndexes.GetLength(0) == 1))
        {
          mbrLegs[index].fldContainerNumber = thejobstruct.ContainerNumber;
        }
      }
      SendLegReport(thejobstruct);
    } // RecordContainerNumber

    // TsJobData.RecordSealNumber - the structure containing the information of the jobs being recorded.
    // Note: This method directly stores the seal number back into the data which is later sent to the server, and requires the jobstructure and a string containing the information to be stored. 
    public static void RecordSealNumber(ref TsJobData.JobDataStructure thejobstruct)
    {
      string[] sIndexes = thejobstruct.LegIndexes.Split('|');
      for (int i = 0; i <= (sIndexes.Length - 1); i++)
      {
        int index = PlatformString.ConvertToInt(sIndexes[i]);
        // Unlike the container number, the seal number is written to every listed leg, even for a
        // merged stop.
        mbrLegs[index].fldSealNumber = thejobstruct.SealNumber;
      }
      SendLegReport(thejobstruct);
    } // RecordSealNumber

    // TsJobData.RecordFeedback - stores the post signature feedback against each leg of the job.
    public static void RecordFeedback(ref TsJobData.JobDataStructure thejobstruct)
    {
      string[] sIndexes = thejobstruct.LegIndexes.Split('|');
      for (int i = 0; i <= (sIndexes.Length - 1); i++)
      {
        int index = PlatformString.ConvertToInt(sIndexes[i]);
        // The feedback is stored on each listed leg only; no leg report is sent here, so it
        // travels with the next report.
        mbrLegs[index].postSignatureFeedback = thejobstruct.PostSignatureFeedback;
      }
    } // RecordFeedback

    // TsJobData.RecordStatus - thejobstruct = job data structure; handleConsilidatedErrors = split a multi leg status into one status per leg; sendStatus = send a leg report afterwards.
    // Note: RecordStatus stores the status against each leg of the job and can send it on as a leg report.
    public static void RecordStatus(ref TsJobData.JobDataStructure thejobstruct, bool handleConsilidatedErrors = false, bool sendStatus = false)
    {
      string[] sIndexes = thejobstruct.LegIndexes.Split('|');
      string[] statuses = null; // this is how we are splitting our multileg status messages.
      // Per-leg statuses are built only when requested and a status exists; otherwise every listed
      // leg receives the whole Status string.
      if (handleConsilidatedErrors && !string.IsNullOrEmpty(thejobstruct.Status)) // check this first and make the array if there is any error here.
      {
        statuses = statusStringToMultiLeg(thejobstruct);
      }
      else { statuses = null; }
      // statuses[i] is matched to legs by position in LegIndexes. For example, with LegIndexes
      // "4|5", leg 4 gets statuses[0] and leg 5 gets statuses[1].
      for (int i = 0; i <= (sIndexes.Length - 1); i++)
      {
        int index = PlatformString.ConvertToInt(sIndexes[i]);
        if (thejobstruct.LegStartFinish == enmStartFinish.StartOfLeg)
        {
          if (statuses == null || (statuses.Length == 1)) // no per leg statuses so use the whole status. Happens when theres just one leg.
          {
            mbrLegs[index].fldPocStatus = thejobstruct.Status;
          }
          else
          {
            mbrLegs[index].fldPocStatus = statuses[i];
          }
        }
        else if (thejobstruct.LegStartFinish == enmStartFinish.FinishOfLeg)
        {
          if (statuses == null || (statuses.Length == 1)) // no per leg statuses so use the whole status. Happens if theres only 1 leg
          {
            mbrLegs[index].fldPodStatus = thejobstruct.Status;
          }
          else
          {
            mbrLegs[index].fldPodStatus = statuses[i];
          }
        }
      }
      // When sendStatus is set, the report is queued with postScans false.
      if (sendStatus)
      {
        SendLegReport(thejobstruct, false);
      }
    }

    // TsJobData.recordScannedDocuments - moves the scanned documents into the signatures folder and queues them for sending.
    public static void RecordScannedDocuments(String[] scannedDocuments, TsJobData.JobDataStructure jobStruct, TsForm jobListForm, Boolean postScan = false)
    {
      // Chooses between the two file-naming schemes below; the same flag is passed to QueueImage.
      Boolean usingNewPlatform = TsQuery.shouldUseNewPlatform(TsQuery.enmCoreModule.JobsUpdate);

      string RefString = jobStruct.Reference;
      // The reference always gains a leading '-', so "R1" becomes "-R1". After the character
      // filter this '-' stays as the separator in old-platform and local file names.
      if (!RefString.StartsWith("-"))
      {
        RefString = "-" + RefString;
      }

      int ScanQuality;
      // The quality value passed to QueueImage is -1 on Android and iPhone. Otherwise it is the
      // first ':'-separated field of ScanParameters when document scanning is enabled, so
      // "1200:..." gives 1200, and 2000 in all other cases.
      if (TsPlatform.PlatformDeviceDetails.DeviceIsAndroid() || TsPlatform.PlatformDeviceDetails.DeviceIsIPhone())
      {
        ScanQuality = -1;
      }
      else if (TsCommunications.DocumentScanningEnabled())
      {
        ScanQuality = int.Parse(TsCommunications.ScanParameters().Split(':')[0]);
      }
      else
      {
        ScanQuality = 2000;
      }

      // Scans are moved into this signatures folder, which is created first if it is missing.
      PlatformDirectory SigDir = new PlatformDirectory("\\Storage Card\\Zenvitec Logs\\Signatures", TsDirectory.DirectoryFlag.NONE, false);
      if (!SigDir.Exists()) { SigDir.Create(); }

      PlatformFile SigPath = null;
      string NewFileName = null;
      string NewSigPath = null;

      // As we now overwrite all the scans when we are re-scanning, we have to rebuild the list
      // of scans anyway and must remove all old entries.
      if (postScan)
      {
        // The string is rebuilt below from this call's files only, each added with a '~' prefix.
        jobStruct.SignatureString = "";
      }

      // Removes ; \ / : * ? " < > | & and ' from the reference before it is used in file names.
      Regex rgx = new Regex("[;\\\\/:*?\"<>|&']");
      for (int i = 0; i < scannedDocuments.Length; i++)
      {
        SigPath = new PlatformFile(scannedDocuments[i], false);

        // Empty files are quarantined and skipped, and ".nomedia" marker files are skipped. In
        // both cases the loop index i still advances, so later files keep their original positions
        // in their names.
        if (SigPath.Size() == 0)
        {
          TsCommunications.QuarantineFile(SigPath, "Scan files size is less than or equal to 0. Scan quarantined from TsJobData.RecordScannedDocuments()", true);
          continue;
        }

        if (SigPath.Extension().ToLower() == ".nomedia") { continue; }

        /*
         * Format for sending to the server:
         * @"{0}-{1}-{2}-{3}-{4}-{5}{6}"
         */
        if (usingNewPlatform)
        {
          // The new-platform name has the form Scan-KEY-LegKey-StartOfLeg-ticks-n.ext, for example
          // "Scan-AB12-42-FinishOfLeg-<ticks>-0.jpg", where n is scanNumber.
          NewFileName = (string.Format(@"{0}-{1}-{2}-{3}-{4}-{5}{6}", TsImage.enmImageType.Scan.ToString(), jobStruct.DatabaseKey.ToUpper(), jobStruct.LegKey.ToString(), jobStruct.LegStartFinish.ToString(), DateTime.Now.Ticks, jobStruct.scanNumber, SigPath.Extension()));
          jobStruct.scanNumber += 1;
        }
        else
        {
          // The old-platform name is the upper-cased database key, the leg key, the cleaned
          // reference, "_" and the file's position. Key "ab12", leg 42, reference "R1" and
          // position 0 give "AB1242-R1_0.jpg".
          NewFileName = jobStruct.DatabaseKey.ToUpper() + jobStruct.LegKey.ToString() + rgx.Replace(RefString, string.Empty) + "_" + i.ToString() + SigPath.Extension();
        }

        // The local copy is renamed with a "yyyy.MM.dd.HH.mm.ss " timestamp, then the cleaned
        // reference, " - " and the position. The path queued below is read from SigPath after this
        // move.
        NewSigPath = SigDir.Directory() + PlatformDateTime.Now().FormatToString("yyyy.MM.dd.HH.mm.ss ") + rgx.Replace(RefString, string.Empty) + " - " + i.ToString() + SigPath.Extension();
        SigPath.Move(NewSigPath);

        // With scanner version 2 on a camera that reports OpenCV support, the server-side name
        // gets ".N.jpg" instead of ".jpg". Only the queued name changes, not the local file.
        if (TsPlatform.PlatformApplication.ScannerVersionToUse == 2 && TsPlatform.PlatformCamera.supportsOpenCV)
          NewFileName = NewFileName.Replace(".jpg", ".N.jpg");

        if (string.IsNullOrWhiteSpace(jobStruct.DatabaseKey)) { TsCommunications.DatabaseKey(); }else {var jobDb = jobStruct.DatabaseKey; }
        // Each file is queued to the "Scans" destination with the stop's own database key and
        // server, so a stop from another server is uploaded against it.
        TsCommunications.QueueImage(SigPath.GetFullPathName(), NewFileName, "Scans", false, ScanQuality, usingNewPlatform, jobStruct.DatabaseKey, jobStruct.Server);


            // Builds a '~'-separated list of the server-side names, for example "~A.jpg~B.jpg".
            // RecordSignature then stores it as the POC or POD string.
            jobStruct.SignatureString += "~" + NewFileName;
      }
            // Copies the name list onto every listed leg. A leg report is sent now only in
            // postScan mode.
            RecordSignature(ref jobStruct, postScan);

            // Outside postScan mode the job list form is refreshed with the updated structure
            // through its iJobList interface instead.
            if (!postScan)
            {
                (jobListForm as iJobList).Update(jobStruct);
            }
        
        
    } //recordScannedDocuments

    /// <summary>
    /// Splits a ';'-separated error status into one entry per line of LoadDetails. With Status
    /// "Error:C2,1,Damaged,High" and LoadDetails "C1|C2", the leg name after ':' is "C2", which
    /// matches the second line, so the result is ["", "Error:C2,1,Damaged,High", ""].
    /// </summary>
    private static string[] statusStringToMultiLeg(TsJobData.JobDataStructure jobStruct)
    {
        string[] statuses = jobStruct.Status.Split(';');
        string[] legs = jobStruct.LoadDetails.Split('|');
        // The array has one slot more than there are LoadDetails lines, and slots that no error
        // reaches end up as "".
        string[] ret = new string[legs.Length + 1];
        foreach (string stat in statuses)
        {
            string[] errorparts = stat.Split(',');
            // Each entry needs at least three comma-separated parts. The first shorter entry stops
            // the processing of all entries after it.
            if (errorparts.Length < 3) { break; } // Can't have a proper error here
            string errorName = errorparts[0];
            string reason = "";
            for (int i = 2; i <= errorparts.Length - 2; i++)
            {
                reason += errorparts[i];
            }
            // idx ends at the first LoadDetails line that matches the error's leg name, or at
            // legs.Length when none matches; the check below then turns that into 0.
            int idx = 0;
            foreach (string leg in legs)
            {
                string cleanLeg = leg;
                if (leg.IndexOf('-') != -1)
                {
                    cleanLeg = leg.Split('-')[0].Trim();
                }
                // When the error's leg name contains '-', the part after the '-' is compared with
                // the whole trimmed line. Otherwise the whole name is compared with the line's
                // text before its first '-'.
                if (errorName.Split(':')[1].IndexOf("-") != -1)
                {
                    if (errorName.Split(':')[1].Split('-')[1].Trim() == leg.Trim())
                    { break; }
                }
                else
                {
                    if (errorName.Split(':')[1].Trim() == cleanLeg.Trim())
                    { break; }
                }
                idx++;
            }
            // An error that matches no line is placed in slot 0.
            if (idx >= legs.Length) { idx = 0; }
            // For one company setting, the first field is rewritten to "Error: " followed by the
            // error's leg name up to its first '-'.
            if(TsPersistentSettings.Company.Value.ToUpper().IndexOf("MILEBEX") != -1)
            {
                errorparts[0] = "Error: " + errorName.Split(':')[1].Split('-')[0];
            }
            // A later error for the same leg replaces an earlier one in its slot.
            ret[idx] = string.Join(",", errorparts);
        }

        // Make sure our array is contiguous so it doesn't break any program flow
        int tick = 0;
        foreach(string leg in ret)
        {
            if(string.IsNullOrEmpty(leg))
            {
                ret[tick] = "";
            }
            tick++;
        }
        return ret;

    }

    /// <summary>
    /// Appends one error to a status held as four '@'-separated fields: error, quantity, reason and
    /// urgency. Each field grows with '/' through joinErrorParts. From "" with
    /// ("E1","2","R1","High"), the working string "@@@@" becomes "E1@2@R1@High@"; adding
    /// ("E2","1","R2","Low") then gives "E1/E2@2/1@R1/R2@High/Low@".
    /// </summary>
    private static void addToStatusString(ref string statusString, string newError, string newQuantitie, string newReason, string newUrgency)
    {
        if(string.IsNullOrEmpty(statusString) || string.IsNullOrEmpty(statusString))
        {
            statusString = "@@@@";
        }
        // The "@@@@" seed guarantees at least four fields, so the indexes 0 to 3 below always
        // exist.
        string[] splits = statusString.Split('@');
            string currentError = splits[0];
            string currentQuant = splits[1];
            string currentReason = splits[2];
            string currentUrgency = splits[3];
            splits[0] = joinErrorParts(currentError, newError);
        splits[1] = joinErrorParts(currentQuant, newQuantitie);
        splits[2] = joinErrorParts(currentReason, newReason);
        splits[3] = joinErrorParts(currentUrgency, newUrgency);
        statusString = string.Join("@", splits);
    }

    /// <summary>
    /// An empty current value takes the new value as it is. Otherwise the two are joined with '/',
    /// so "A" and "B" give "A/B".
    /// </summary>
    private static string joinErrorParts(string currentVal, string newVal)
    {
        if (string.IsNullOrEmpty(currentVal)) { return newVal; }

        return currentVal + "/" + newVal;
    }



    // TsJobData.RecordNAC - theJobStruct = the job data structure to work with.
    // Note: This directly alters the booleans of the relevant job to be no access.
    public static void RecordNAC(ref TsJobData.JobDataStructure theJobStruct)
    {
      // Marks every listed leg and the structure as no-access. ButtonColor then shows the stop
      // grey; no leg report is sent from here.
      string[] sIndexes = theJobStruct.LegIndexes.Split('|');
      for (int i = 0; i <= (sIndexes.Length - 1); i++)
      {
        int index = PlatformString.ConvertToInt(sIndexes[i]);
        mbrLegs[index].hasNAC = true;
      }
      theJobStruct.HasNAC = true;
    } // RecordNAC

    // TsJobData.RecordSequenceNumber - theJobStruct = job data structure.
    public static List<TsStruct.LegStruct> RecordSequenceNumber(ref TsJobData.JobDataStructure theJobStruct, int oldSequence)
    {
            // The structure must already hold the new sequence number, while oldSequence carries
            // the previous one. The legs in between shift by one so that the numbers stay
            // contiguous.
            string currentContainerNumber = theJobStruct.ContainerNumber;
            int sequenceChange = theJobStruct.SequenceNumber;
            List<TsStruct.LegStruct> containers = new List<TsStruct.LegStruct>();
            // Renumbering stays within legs sharing this container number when that number occurs
            // more than once, or when any container number repeats across the legs. Otherwise all
            // legs are renumbered.
            if (mbrLegs.Where(x => x.fldContainerNumber.Equals(currentContainerNumber)).Count() > 1 ||
                mbrLegs.Select(l => l.fldContainerNumber).Distinct().Count() < mbrLegs.Length) {
                containers = mbrLegs.Where(x => x.fldContainerNumber.Equals(currentContainerNumber)).ToList();
            } else {
                containers = mbrLegs.ToList();
            }
            bool increaseSequenceNumber = true;
            // Moving earlier increments every leg numbered from the new position to the old one,
            // and moving later decrements every leg numbered from the old position to the new one.
            // Example with legs 1 to 5, moving 4 to 2: legs 2, 3 and 4 become 3, 4 and 5, and the
            // moved leg is then set back to 2, giving 1 to 5 again.
            if (oldSequence > sequenceChange) {
                containers = containers.Where(x => x.fldSequenceNumber >= sequenceChange && x.fldSequenceNumber <= oldSequence).ToList();
            } else {
                containers = containers.Where(x => x.fldSequenceNumber <= sequenceChange && x.fldSequenceNumber >= oldSequence).ToList();
                increaseSequenceNumber = false;
            }
            foreach (var con in containers) {
                if (increaseSequenceNumber) {
                    // Matching is by leg ID. LegStruct is a reference type here (GetLegStruct can
                    // return null for it), so the shift updates the legs held in mbrLegs.
                    mbrLegs.FirstOrDefault(leg => leg.ID == con.ID).fldSequenceNumber += 1;
                } else {
                    mbrLegs.FirstOrDefault(leg => leg.ID == con.ID).fldSequenceNumber -= 1;
                }
            }
      // The moved leg falls inside the shifted range, so it is shifted as well and then
      // overwritten here with its new number.
      string[] sIndexes = theJobStruct.LegIndexes.Split('|');
      for (int i = 0; i <= (sIndexes.Length - 1); i++)
      {
        int index = PlatformString.ConvertToInt(sIndexes[i]);
        mbrLegs[index].fldSequenceNumber = theJobStruct.SequenceNumber;
      }

            // Returns the shifted legs, including the moved one, with their updated sequence
            // numbers, so the caller can act on every leg that changed.
            return containers;
    }  // RecordSequenceNumber

    // TsJobData.RecordTrailer - theJobStruct = job data structure.
    public static void RecordTrailer(ref TsJobData.JobDataStructure theJobStruct)
    {
      string[] sIndexes = theJobStruct.LegIndexes.Split('|');
      for (int i = 0; i <= (sIndexes.Length - 1); i++)
      {
        int index = PlatformString.ConvertToInt(sIndexes[i]);
        // The trailer is stored on each listed leg only; it reaches the server with the next leg
        // report.
        mbrLegs[index].fldTrailer = theJobStruct.TrailerNumber;
      }
    } //recordTrailer

    // TsJobData.RecordComplete - theJobStruct = a job data structure.
    public static void RecordComplete(ref TsJobData.JobDataStructure theJobStruct)
    {
      // The stop is marked done and the departure time is stamped. GetJobStructure later reads the
      // stop as done from the leg's complete timestamp.
      theJobStruct.HasBeenDone = true;
      theJobStruct.DepartureTimestamp = PlatformDateTime.Now();
      // A departure whose hour and minute are both zero is moved forward two minutes, so 00:00:10
      // becomes 00:02:10.
      if (theJobStruct.DepartureTimestamp.Hour() == 0 && theJobStruct.DepartureTimestamp.Minute() == 0)
      {
        theJobStruct.DepartureTimestamp = theJobStruct.DepartureTimestamp.AddSeconds(120);
      }

      // Status is normalised to "" so that the Split and ToLower calls below can run.
      if (theJobStruct.Status == null) { theJobStruct.Status = ""; }

      string[] sIndexes = theJobStruct.LegIndexes.Split('|');
      // Here per-leg statuses are '|'-separated, unlike the ';'-separated errors handled in
      // RecordStatus. theStatusIndex advances in step with the leg loop.
      string[] statuses = theJobStruct.Status.Split('|');
      int theStatusIndex = 0;

      for (int i = 0; i <= (sIndexes.Length - 1); i++)
      {
        bool recordedStatus = false;
        int index = PlatformString.ConvertToInt(sIndexes[i]);
        // Container, seal and photos are copied only when the stop covers a single leg. Trailer
        // and timestamps go to every listed leg.
        if ((sIndexes.GetLength(0) == 1))
        {
          mbrLegs[index].fldContainerNumber = theJobStruct.ContainerNumber;
          mbrLegs[index].fldSealNumber = theJobStruct.SealNumber;
          mbrLegs[index].fldPhotos = theJobStruct.Photos;
        }
        mbrLegs[index].fldTrailer = theJobStruct.TrailerNumber;
        if (theJobStruct.LegStartFinish == enmStartFinish.StartOfLeg)
        {
          mbrLegs[index].fldStartCompleteTimestamp = theJobStruct.DepartureTimestamp;
          mbrLegs[index].fldPocString = theJobStruct.SignatureString;
          // A status containing "error:" in any letter case is not written here. The leg keeps
          // whatever status RecordStatus stored for it.
          if (theJobStruct.Status.ToLower().IndexOf("error:") == -1)
          {
            // One listed leg, or a status without '|', gives the whole string to each leg.
            // Otherwise "OK|Short" over two legs gives "OK" to the first and "Short" to the
            // second.
            if (((sIndexes.GetLength(0) == 1) || (statuses.Length <= 1)))
            {
              mbrLegs[index].fldPocStatus = theJobStruct.Status;
            }
            else
            {
              mbrLegs[index].fldPocStatus = statuses[theStatusIndex];
            }
          }

                    // When the leg has no finish step, completing the start also completes the
                    // finish through a recursive call. That call sends its own report, and on the
                    // new platform this start's report is queued first and not sent again below.
                    if (mbrLegs[index].fldFinishAction == "No Action") {
                        if (TsQuery.shouldUseNewPlatform(TsQuery.enmCoreModule.JobsUpdate)) {
                            SendLegReport(theJobStruct);
                            recordedStatus = true;
                        }
                        TsJobData.JobDataStructure finishStruct = GetJobStructure(index, TsJobData.enmStartFinish.FinishOfLeg);
                        if (sIndexes.GetLength(0) == 1) {
                            finishStruct.ContainerNumber = theJobStruct.ContainerNumber;
                            finishStruct.SealNumber = theJobStruct.SealNumber;
                        }
                        RecordComplete(ref finishStruct);
                    }

        }
        else if (theJobStruct.LegStartFinish == enmStartFinish.FinishOfLeg)
        {
          // The finish branch mirrors the start branch with the POD fields, and it falls back to
          // the whole status when the per-leg entry is missing or one character or shorter.
          mbrLegs[index].fldFinishCompleteTimestamp = theJobStruct.DepartureTimestamp;
          mbrLegs[index].fldPodString = theJobStruct.SignatureString;
          if (theJobStruct.Status.ToLower().IndexOf("error:") == -1)
          {
            if (((sIndexes.GetLength(0) == 1) || (statuses.Length <= theStatusIndex) || (statuses[theStatusIndex].Length <= 1)))
            {
              mbrLegs[index].fldPodStatus = theJobStruct.Status;
            }
            else
            {
              mbrLegs[index].fldPodStatus = statuses[theStatusIndex];
            }
          }
          // As in RecordOnSite, a next leg whose start is the same stop is completed too. It
          // inherits container, seal, status and signature, and the chain continues through
          // further matching legs.
          if (mbrLegs.GetUpperBound(0) > index)
          {
            TsJobData.JobDataStructure NextStruct = GetJobStructure((index + 1), TsJobData.enmStartFinish.StartOfLeg);
            if (AreTheSame(theJobStruct, NextStruct))
            {
              NextStruct.ContainerNumber = theJobStruct.ContainerNumber;
              NextStruct.SealNumber = theJobStruct.SealNumber;
              NextStruct.Status = theJobStruct.Status;
              NextStruct.SignatureString = theJobStruct.SignatureString;

              RecordComplete(ref NextStruct);
            }
          }
        }

        // One report is queued per listed leg unless the no-finish path above already queued it.
        if (!recordedStatus)
        {
          SendLegReport(theJobStruct);
        }
        theStatusIndex++;
      }
    } // RecordComplete

    // TsJobData.RecordAccepted - theJobStruct = a job data structure.
    public static void RecordAccepted(ref TsJobData.JobDataStructure theJobStruct)
    {
      // Each listed leg is marked accepted and a report is queued. ButtonColor then shows the stop
      // amber until it is on site or done.
      string[] sIndexes = theJobStruct.LegIndexes.Split('|');
      for (int i = 0; i <= (sIndexes.Length - 1); i++)
      {
        int index = PlatformString.ConvertToInt(sIndexes[i]);
        mbrLegs[index].fldAccepted = true;
        SendLegReport(theJobStruct);
      }
    } // RecordAccepted

    // TsJobData.IsAccepted - thejobStruct = a job data structure.
    public static Boolean IsAccepted(TsJobData.JobDataStructure jobStruct)
    {
      // Counts accepted legs and returns true only when every listed leg is accepted.
      Boolean theReturn = false;
      int accepted = 0;
      string[] sIndexes = jobStruct.LegIndexes.Split('|');
      for (int i = 0; i <= (sIndexes.Length - 1); i++)
      {
        int index = PlatformString.ConvertToInt(sIndexes[i]);
        if (mbrLegs[index].fldAccepted)
        {
          accepted++;
        }
      }
      if (accepted >= sIndexes.Length) { theReturn = true; }
      return theReturn;
    } // isAccepted

    /// <summary>
    /// Photos go to every listed leg, then one report is queued after the loop.
    /// </summary>
    public static void RecordPhotos(ref TsJobData.JobDataStructure thejobstruct)
    {
        string[] sIndexes = thejobstruct.LegIndexes.Split('|');
        for (int i = 0; i <= (sIndexes.Length - 1); i++)
        {
            int index = PlatformString.ConvertToInt(sIndexes[i]);
            mbrLegs[index].fldPhotos = thejobstruct.Photos;
        }
        SendLegReport(thejobstruct);
    }

    /// <summary>
    /// Sets the flag on the structure and on every listed leg without sending a report. loadJobData
    /// later keeps the flag through a refresh by looking up the previous leg's value.
    /// </summary>
    public static void RecordPreJobsCheckComplete(ref TsJobData.JobDataStructure jobStruct)
    {
      jobStruct.PreJobsCheckCompleted = true;

      string[] sIndexes = jobStruct.LegIndexes.Split('|');
      for (int i = 0; i <= (sIndexes.Length - 1); i++)
      {
        int index = PlatformString.ConvertToInt(sIndexes[i]);
        mbrLegs[index].PreJobChecksCompleted = true;
      }
    } //RecordPreJobsCheckComplete

    // TsJobData.GetJobButtonList - ButtonList = the TsButtonList object containing the list of buttons of jobs.
    // Note: The primary function, GetJobButtonList handles the job data, structure it, create job buttons and give them the appropriate treatment. After processing the file them into
    // job buttons, it calls the TsButtonList.Add function to add the buttons to the list.
    public static void GetJobButtonList(ref TsButtonList ButtonList, PlatformDateTime FilterDay)
    {
      // Passes a null date array, so AddDate returns at once and no dates are collected.
      PlatformDateTime[] JobDates = null;
      GetJobButtonList(ref ButtonList, FilterDay, ref JobDates);
    } // GetJobButtonList

    // TsJobData.GetJobButtonList - ButtonList = the TsButtonList object containing the list of buttons of jobs; FilterDay = the day to be run through the list; JobDates = the dates of the jobs added to the list.
    // Note: This overloaded version of the earlier function performs the exact same task, but also collects the job dates.
    public static void GetJobButtonList(ref TsButtonList ButtonList, PlatformDateTime FilterDay, ref PlatformDateTime[] JobDates)
    {
      // Walks the legs in order and adds at most a start and a finish button per leg.
      // CollectionsList remembers jobs whose collection is still outstanding, so their deliveries
      // are shown as not doable.
      PlatformSortedList CollectionsList = new PlatformSortedList();
      TsJobData.JobDataStructure PreviousFinishStruct = new TsJobData.JobDataStructure();
      String JobNumber = TsPersistentSettings.JobNumberFilter.Value;
      Boolean OneJobAtATimeFlag = false;

      // Any reordering happens before structures are built, so the LegIndexes written below match
      // the array as it now stands.
      AdjustLegsBySequenceNumbers();

      for (int LegIndex = 0; LegIndex <= mbrLegs.GetUpperBound(0); LegIndex++)
      {
        TsJobData.JobDataStructure StartStruct = GetJobStructure(LegIndex, TsJobData.enmStartFinish.StartOfLeg);
        TsJobData.JobDataStructure FinishStruct = GetJobStructure(LegIndex, TsJobData.enmStartFinish.FinishOfLeg);

        // Store Collections
        if (stopStartStructureCheck1(ref StartStruct, ref FilterDay, ref CollectionsList, LegIndex))
        {
          // A collection due on FilterDay and not yet done is recorded under its job number.
          // Because this happens before the finish check of the same leg, that leg's delivery is
          // not doable until the collection is done.
          CollectionsList.Add(mbrLegs[LegIndex].fldJobNumber, null);
        }

        // Handle Deliveries, StartStruct code 2
        if (stopStartStructureCheck2(ref StartStruct, ref PreviousFinishStruct, ref FilterDay))
        {
          // A stop is shown when no job-number filter is set, when a PIN login is active, or when
          // the stop belongs to the filtered job.
          if ((JobNumber == "") || TsPersistentSettings.PinLoginValue.Value != "" || JobNumber == StartStruct.JobNumber)
          {
            AddToList(StartStruct, ButtonList);
            AddDate(StartStruct.AppointmentDateTime.Date(), ref JobDates);
            // In one-job-at-a-time mode, the first stop added that is not yet done ends the walk
            // after the current leg.
            if (TsStateSettings.OneJobAtATime && !StartStruct.HasBeenDone) { OneJobAtATimeFlag = true; }
          }
        }

        // Handle Collections
        if (stopFinishStructureCheck(ref StartStruct, ref FinishStruct, ref CollectionsList, ref FilterDay, LegIndex))
        {
          if ((JobNumber == "") || TsPersistentSettings.PinLoginValue.Value != "" || JobNumber == StartStruct.JobNumber)
          {
            AddToList(FinishStruct, ButtonList);
            AddDate(FinishStruct.AppointmentDateTime.Date(), ref JobDates);
            if (TsStateSettings.OneJobAtATime && !FinishStruct.HasBeenDone) { OneJobAtATimeFlag = true; }
          }
        }

        // Don't let driver go to next job until they've been to the next location
                if (TsCommunications.OneCollectionAtATime() && mbrAllJobsAreCollectAndDeliver && StartStruct.Doable && !string.IsNullOrEmpty(PreviousFinishStruct.Action))
        {
                    if (PreviousFinishStruct.HasBeenDone == false && PlatformDateTime.Now().Subtract(PreviousFinishStruct.AppointmentDateTime.Date()).TotalDays() < 1)
          {
            StartStruct.Doable = false;
          }
        }

        // Kept so that stopStartStructureCheck2 can skip the next start when it is the same stop
        // as this finish, which RecordOnSite and RecordComplete handle together.
        PreviousFinishStruct = FinishStruct;

        if (TsStateSettings.OneJobAtATime && OneJobAtATimeFlag) { break; }
      }
    } // GetJobButtonList

    // TsJobData.GetJobsByDistance - CurrentLatitude = latitude of the driver memeber; CurrentLongitude = longitude of the driver memeber; ButtonList = the button list of jobs
    // Note: GetJobsByDistance orders the jobs by the distance from the user's current location using x and y vectors.
    public static void GetJobsByDistance(Double CurrentLatitude, Double CurrentLongitude, ref TsButtonList ButtonList)
    {
      // Lists today's doable stops that are not on site and have known coordinates, ordered by
      // distance from the given position. The filtering matches GetJobButtonList, apart from the
      // job-number filter and one-job mode.
      PlatformSortedList CollectionsList = new PlatformSortedList();
      PlatformSortedList SortedStructList = new PlatformSortedList();
      PlatformDateTime FilterDay = PlatformDateTime.Now().Date();
      TsJobData.JobDataStructure PreviousFinishStruct = new TsJobData.JobDataStructure();

      for (int LegIndex = 0; LegIndex <= mbrLegs.GetUpperBound(0); LegIndex++)
      {
        TsJobData.JobDataStructure StartStruct = GetJobStructure(LegIndex, TsJobData.enmStartFinish.StartOfLeg);
        TsJobData.JobDataStructure FinishStruct = GetJobStructure(LegIndex, TsJobData.enmStartFinish.FinishOfLeg);

        // Store Collections
        if (stopStartStructureCheck1(ref StartStruct, ref FilterDay, ref CollectionsList, LegIndex))
        {
          CollectionsList.Add(mbrLegs[LegIndex].fldJobNumber, null);
        }

        // Handle Deliveries
        if (stopStartStructureCheck2(ref StartStruct, ref PreviousFinishStruct, ref FilterDay)
             && StartStruct.Doable && !StartStruct.CurrentlyOnSite && StartStruct.Latitude != "NK" && StartStruct.Longitude != "NK")
        {
          // Coordinates are parsed with the invariant culture, and "NK" marks unknown coordinates,
          // which are excluded above.
          SortedStructList.Add(Convert.ToString(DistanceKey(CurrentLatitude, CurrentLongitude, double.Parse(StartStruct.Latitude, System.Globalization.CultureInfo.InvariantCulture), double.Parse(StartStruct.Longitude, System.Globalization.CultureInfo.InvariantCulture), LegIndex)), StartStruct);
        }

        // Handle Collections
        if (stopFinishStructureCheck(ref StartStruct, ref FinishStruct, ref CollectionsList, ref FilterDay, LegIndex)
             && FinishStruct.Doable && !FinishStruct.CurrentlyOnSite && FinishStruct.Latitude != "NK" && FinishStruct.Longitude != "NK")
        {
          SortedStructList.Add(Convert.ToString(DistanceKey(CurrentLatitude, CurrentLongitude, double.Parse(FinishStruct.Latitude, System.Globalization.CultureInfo.InvariantCulture), double.Parse(FinishStruct.Longitude, System.Globalization.CultureInfo.InvariantCulture), LegIndex)), FinishStruct);
        }

        PreviousFinishStruct = FinishStruct;
      }

      // PlatformSortedList enumerates in key order, and each key starts with the distance, so the
      // nearest stops are added first.
      foreach (TsPlatform.DictionaryEntry kvp in SortedStructList)
        AddToList((JobDataStructure)kvp.Value, ButtonList);

    } // GetJobsByDistance

    /// <summary>
    /// Rebuilds mbrJobsWarningList from today's undone stops. While mbrIsOnSite is set, the stop
    /// marked on site is listed when the driver is outside its geofence. Otherwise a stop is listed
    /// when the driver is inside its geofence. The walk relies on mbrIsOnSite, so CurrentlyOnSite
    /// must have run first for it to be current.
    /// </summary>
    public static void GetJobsListForWarning(Double currentLat, Double currentLon)
    {
      PlatformSortedList CollectionsList = new PlatformSortedList();
      TsJobData.JobDataStructure PreviousFinishStruct = new TsJobData.JobDataStructure();
      PlatformDateTime FilterDay = PlatformDateTime.Now().Date();
      string lastJobNumber = "";

      AdjustLegsBySequenceNumbers();
      mbrJobsWarningList = new List<JobDataStructure>();

      // A leg is skipped only when its job number equals the last one recorded and that job is
      // already in the list, because the legs of a multi-leg job repeat the job number.
      for (int LegIndex = 0; LegIndex <= mbrLegs.GetUpperBound(0); LegIndex++)
      {
        // This is needed to filter out duplicates as multi leg jobs repeat the same job number on one screen
        if (!mbrLegs[LegIndex].fldJobNumber.Equals(lastJobNumber) || !mbrJobsWarningList.Any(s => s.JobNumber.Equals(mbrLegs[LegIndex].fldJobNumber)))
        {
          TsJobData.JobDataStructure StartStruct = GetJobStructure(LegIndex, TsJobData.enmStartFinish.StartOfLeg);
          TsJobData.JobDataStructure FinishStruct = GetJobStructure(LegIndex, TsJobData.enmStartFinish.FinishOfLeg);

          // Store Collections
          if (stopStartStructureCheck1(ref StartStruct, ref FilterDay, ref CollectionsList, LegIndex))
          {
            CollectionsList.Add(mbrLegs[LegIndex].fldJobNumber, null);
          }

          // Handle Deliveries
          if (stopStartStructureCheck2(ref StartStruct, ref PreviousFinishStruct, ref FilterDay) && !StartStruct.HasBeenDone)
          {
            if (mbrIsOnSite && StartStruct.CurrentlyOnSite)
            {
              if (!DriverWithinDistanceOfJob(currentLat, currentLon, StartStruct))
              {
                mbrJobsWarningList.Add(StartStruct);
              }
            }
            else
            {
              // The job number is recorded whether or not the stop is added, while the
              // previous-finish reference moves on only when a stop is added or, in the final
              // branch, when neither check matched.
              lastJobNumber = StartStruct.JobNumber;

              if (DriverWithinDistanceOfJob(currentLat, currentLon, StartStruct))
              {
                mbrJobsWarningList.Add(StartStruct);
                PreviousFinishStruct = FinishStruct;
              }
            }
          }
          // Handle Collections
          else if (stopFinishStructureCheck(ref StartStruct, ref FinishStruct, ref CollectionsList, ref FilterDay, LegIndex) && !FinishStruct.HasBeenDone)
          {
            if (mbrIsOnSite && FinishStruct.CurrentlyOnSite)
            {
              if (!DriverWithinDistanceOfJob(currentLat, currentLon, FinishStruct))
              {
                mbrJobsWarningList.Add(FinishStruct);
              }
            }
            else
            {
              lastJobNumber = FinishStruct.JobNumber;

              if (DriverWithinDistanceOfJob(currentLat, currentLon, FinishStruct))
              {
                mbrJobsWarningList.Add(FinishStruct);
                PreviousFinishStruct = FinishStruct;
              }
            }
          }
          else
          {
            PreviousFinishStruct = FinishStruct;
          }
        }
      } // End of For Loop
    }

    /// <summary>
    /// Returns the server leg ID of the first stop due today that is not done, walking in the same
    /// order and with the same checks as the button list. It returns 0 when there are no legs or
    /// every such stop is done.
    /// </summary>
    public static int GetEstimatedLegInProgress()
    {
      PlatformSortedList CollectionsList = new PlatformSortedList();
      TsJobData.JobDataStructure PreviousFinishStruct = new TsJobData.JobDataStructure();
      PlatformDateTime FilterDay = PlatformDateTime.Now().Date();
      AdjustLegsBySequenceNumbers();

      if (mbrLegs != null)
      {
        for (int LegIndex = 0; LegIndex <= mbrLegs.GetUpperBound(0); LegIndex++)
        {
          TsJobData.JobDataStructure StartStruct = GetJobStructure(LegIndex, TsJobData.enmStartFinish.StartOfLeg);
          TsJobData.JobDataStructure FinishStruct = GetJobStructure(LegIndex, TsJobData.enmStartFinish.FinishOfLeg);

          // Store Collections
          if (stopStartStructureCheck1(ref StartStruct, ref FilterDay, ref CollectionsList, LegIndex))
          {
            CollectionsList.Add(mbrLegs[LegIndex].fldJobNumber, null);
          }

          // Handle Deliveries
          if (stopStartStructureCheck2(ref StartStruct, ref PreviousFinishStruct, ref FilterDay) && !StartStruct.HasBeenDone)
          {
            return StartStruct.LegKey;
          }

          // Handle Collections
          else if (stopFinishStructureCheck(ref StartStruct, ref FinishStruct, ref CollectionsList, ref FilterDay, LegIndex) && !FinishStruct.HasBeenDone)
          {
            return FinishStruct.LegKey;
          }
          PreviousFinishStruct = FinishStruct;
        } // End of For Loop
      }

      return 0;
    }

    // TsJobData.AddJobListToButtonList = ButtonList = the button list of jobs
    // Note: Appends the warning job list to the button list
    public static void AddJobListToButtonList(ref TsButtonList ButtonList)
    {
      // Adds the stops collected by the last GetJobsListForWarning run as buttons, merging them
      // where AddToList finds a match.
      foreach (JobDataStructure theStruct in mbrJobsWarningList)
        AddToList(theStruct, ButtonList);
    } // AddJobListToButtonList

    // TsJobData.AdjustLegsBySequenceNumbers
    // Note: when enabled, orders the legs by container number and then by sequence number
    private static void AdjustLegsBySequenceNumbers()
    {
      // Sorts by container number, then by sequence number. OrderBy keeps the earlier order for
      // equal keys, so containers B1, A2, A1 become A1, A2, B1.
      if (TsStateSettings.AdjustSequenceNumberEnabled && mbrLegs != null)
        mbrLegs = new List<TsStruct.LegStruct>(mbrLegs).OrderBy(l => l.fldContainerNumber).ThenBy(y => y.fldSequenceNumber).ToArray();
    } // AdjustLegsBySequenceNumbers

    // TsJobData.stopStartStructureCheck1 - Helper functions to reduce main function size
    private static bool stopStartStructureCheck1(ref JobDataStructure currentStartStruct, ref PlatformDateTime filterDay, ref PlatformSortedList outstandingCollections, int legIndex)
    {
      // True for an undone collection on the filter day whose job is not yet in the outstanding
      // list. The check on the list keeps a job from being added twice.
      return currentStartStruct.Action.StartsWith("Collect") &&
                   JobIsForToday(currentStartStruct, filterDay) &&
                   !currentStartStruct.HasBeenDone &&
                   !outstandingCollections.ContainsKey(mbrLegs[legIndex].fldJobNumber);
    } // stopStartStructureCheck1

    // TsJobData.stopStartStructureCheck2
    private static bool stopStartStructureCheck2(ref JobDataStructure currentStartStruct, ref JobDataStructure previousFinishStruct, ref PlatformDateTime filterDay)
    {
            // A start is shown unless it is the same stop as the previous leg's finish, it falls
            // on another day, or it starts with "No Action". As a side effect, Doable is set to
            // whether the start is still undone.
            if (!AreTheSame(currentStartStruct, previousFinishStruct) && JobIsForToday(currentStartStruct, filterDay) && !currentStartStruct.Action.StartsWith("No Action"))
            {
                currentStartStruct.Doable = !currentStartStruct.HasBeenDone;
                return true;
            }
            return false;
    } // stopStartStructureCheck2

    // TsJobData.stopFinishStructureCheck
    private static bool stopFinishStructureCheck(ref JobDataStructure currentStartStruct, ref JobDataStructure currentFinishStruct, ref PlatformSortedList outstandingCollections, ref PlatformDateTime filterDay, int legIndex)
    {
            // The finish is shown on the start's day unless its action starts with "No Action". It
            // is doable once the start is done, or when the start is "No Action", and while no
            // collection for the job is outstanding.
            if (JobIsForToday(currentStartStruct, filterDay) && !currentFinishStruct.Action.StartsWith("No Action"))
            {
                currentFinishStruct.Doable = (currentStartStruct.HasBeenDone || currentStartStruct.Action.StartsWith("No Action")) && !outstandingCollections.ContainsKey(mbrLegs[legIndex].fldJobNumber);
        return true;
      }
      return false;
    } // stopFinishStructureCheck

        // TsJobData.requireAllPodTypes - jobData = the job data
        public static Boolean requireAllPodTypes(JobDataStructure jobData)
        {
            // ":a" anywhere in the lower-cased action, as in "Deliver P:SD:A", demands every
            // listed POD type.
            return jobData.Action.ToLower().Contains(":a") ? true : false;
        }

        // TsJobData.allBarcodesComplete - jobStruct = the job data structure to work with.
        public static Boolean allBarcodesComplete(JobDataStructure jobStruct)
        {
            return scannedAllCodes(jobStruct);
        }

        //TsJobData.createBarcodeList - barcodeString = a list of barcodes
        // Note: used in TsForm to pass a barcode.
        public static List<string> createBarcodeList(String barcodeString)
        {
            // Splits on ';' and drops the last segment, expecting a trailing ';'. "A;B;" gives [A,
            // B], "A;B" gives [A], and text without ';' gives an empty list.
            List<String> barcodes = new List<String>();
            if (!string.IsNullOrWhiteSpace(barcodeString) && barcodeString.Contains(";"))
            {
                string[] btmp = barcodeString.Split(';');
                for (int j = 0; j < (btmp.Length - 1); j++)
                {
                    barcodes.Add(btmp[j]);
                }
            }
            return barcodes;
        } // createBarcodeList

        // TsJobData.scannedAllCodes - jobStruct = the job data structure to work with.
        // Note: scannedAllCodes counts the total amount of barcodes and compares them to the necessary total amount, to see if they are all scanned. Primarily used for indication of barcode completion.
        public static bool scannedAllCodes(JobDataStructure jobStruct)
        {
            // If there are company supplied barcodes, these must be scanned. Otherwise pass false.
            if (hasCompanySuppliedBarcodes(jobStruct)) { return false; }

            // Both maps come from the same listed legs, so they share keys. A job whose barcodes
            // are still null yields an empty list.
            System.Collections.Generic.Dictionary<string, int> jobsAndQuantities = getJobsAndQuantities(jobStruct);
            System.Collections.Generic.Dictionary<string, string> jobsAndBarcodes = getJobsAndBarcodes(jobStruct);
        // Only barcodes containing '/' count as scanned. A quantity of 3 is met by "X/1;X/2;X/3;"
        // but not by "X/1;X/2;".
        foreach (string key in jobsAndQuantities.Keys)
            {
                List<string> barcodes = createBarcodeList(jobsAndBarcodes[key]);
                int numOfBarcodes = 0;
                foreach (string bar in barcodes)
                {
                    if(bar.Contains("/"))
                    {
                        numOfBarcodes++;
                    }
                }
                if (numOfBarcodes < jobsAndQuantities[key])
                {
                    return false;
                }
            }
            return true;
        } // scannedAllCodes

        // TsJobData.getQuantity - jobStruct = the job structure
        // Note: used for determining the amount of barcode scans that might have been needed for a job.
        private static int getQuantity(JobDataStructure jobStruct)
        {
            // Reads the quantity from Instructions, which GetJobStructure builds as "Action Type
            // State".
            return getQuantity(jobStruct.Instructions);
        }

        // TsJobData.getQuantity - toExtractFrom = the string to extract a quantity from the information.
        // Note: used for determining the amount of barcode scans that might have been needed for a job.
        private static int getQuantity(string toExtractFrom)
      {
      try
      {
        // Takes the first space-separated word after "Qty". "Qty 5 pallets" splits into "" and " 5
        // pallets", whose second word is "5", giving 5. A missing "Qty" or a non-numeric word
        // lands in the catch and gives 1.
        return Convert.ToInt32(Regex.Split(toExtractFrom, "Qty")[1].Split(' ')[1]);
      }
      catch { }
      return 1;
    }

    // TsJobData.mustGetPOD - JobData = a jobdata structure; PODTypes = the POD types, PlatformArrayList<frmOnSite.enmPODMethod>; ResponseMessage = the response from the server; bool = returned status.
    public static Boolean mustGetPOD(JobDataStructure JobData, PlatformArrayList<frmOnSite.enmPODMethod> PODTypes, ref string responseMessage)
    {
        // Returns true when proof of delivery is still missing, with the reason in
        // responseMessage, and false when the stop may be completed.
        bool PODcamScanner;
        if (TsCommunications.DocumentScanningEnabled(PODTypes) == false)
        {
            PODcamScanner = TsPlatform.PlatformApplication.CamScannerInstalled();
        }
        else
        {
            PODcamScanner = true;
        }

      // Proof is needed when the action contains the server's signature trigger, ":r", or ":a".
      Boolean actionStatusMatch = JobData.Action.ToLower().Contains(mbrSignatureCheckTrigger.ToLower()) || JobData.Action.ToLower().Contains(":r") || requireAllPodTypes(JobData);
      Boolean reqPodTypes = requireAllPodTypes(JobData);
      string[] scans = new string[0];

      // Scans already taken are the .jpg files in the scanned-documents folder, created if needed,
      // when document scanning is on. Otherwise they are the PDFs listed by
      // PlatformDirectory.GetCamScannerPDFs when that app is installed.
      if (TsCommunications.DocumentScanningEnabled(PODTypes))
      {
        scans = new PlatformDirectory(frmOnSite.ScannedDocumentsPath, TsDirectory.DirectoryFlag.NONE, false)
                .CreateIfNotExists()
                .GetFilesWithExtension("*.jpg");
      }
      else if (TsPlatform.PlatformApplication.CamScannerInstalled())
      {
        scans = PlatformDirectory.GetCamScannerPDFs();
      }

      // In all-types mode each required type is checked in turn: labels, signature, then scans.
      // The first missing type decides the message, and a signature counts once the string holds
      // at least 5 characters.
      if (reqPodTypes)
      {
        if (PODTypes.contains(frmOnSite.enmPODMethod.Labels) && !allBarcodesComplete(JobData))
        {
          responseMessage = "You must scan all labels before completing this job";
          return true;
        }
        if (PODTypes.contains(frmOnSite.enmPODMethod.Sign) && (JobData.SignatureString.Length < 5))
        {
          responseMessage = "You must get a customer signature and scan documents before completing this job";
          return true;
        }
        if (PODTypes.contains(frmOnSite.enmPODMethod.Scan))
        {
          if (scans == null || scans.Length < 1)
          {
            responseMessage = "You must scan documents before completing this job";
            return true;
          }
        }

        return false;
      }
      // Actions that carry none of the triggers never need a POD.
      if (!actionStatusMatch)
      {
        return false;
      }
      // Any one kind of proof is enough here: a signature, a scan, completed labels when labels
      // are allowed, or photos when photos are allowed.
      if
      (
        (JobData.SignatureString.Length >= 5)
        || (scans != null && scans.Length >= 1)
        || ((PODTypes.contains(frmOnSite.enmPODMethod.Labels) && allBarcodesComplete(JobData))
        || hasPhotoPOD(JobData, PODTypes))
      )
      {
        return false;
      }

      responseMessage = "You must record a POD before completing this job";
      // When the POD codes are SP, PS or SDP, the message offers a photo as an alternative.
      if (PhotoOrSignaturePOD(JobData))
      {
        responseMessage = "You must take a Photo or record a POD before completing a Job";
      }

      return true;
    }

    // TsJobData.NextLeg - returns the ID of the first leg not yet completed, or 0.
    public static int NextLeg()
    {
      // Returns the ID of the first leg in array order whose hasBeenCompleted is false, or 0 when
      // every leg is completed or there are none.
      int returnID = 0;
      foreach (TsStruct.LegStruct aLeg in mbrLegs)
      {
        if (!aLeg.hasBeenCompleted)
        {
          returnID = aLeg.ID;
          return returnID;
        }
      }
      return returnID;
    }

    // TsJobData.GetExpensesTypes - Expenses1Type, Expenses2Type, Expenses3Type = strings containing the expenses options.
    public static void GetExpensesTypes(ref string Expenses1Type, ref string Expenses2Type, ref string Expenses3Type)
    {
      Expenses1Type = mbrExpenses1Type;
      Expenses2Type = mbrExpenses2Type;
      Expenses3Type = mbrExpenses3Type;
    } // GetExpensesTypes

    // TsJobData.LateReason1Options - no inputs; return = string[]
    public static string[] LateReason1Options()
    {
      // Splits the server's '/'-separated list, so "Traffic/Breakdown" gives two options.
      return mbrLateReason1.Split('/');
    }

    // TsJobData.LateReason2Options - no inputs; return = string[]
    public static string[] LateReason2Options()
    {
      return mbrLateReason2.Split('/');
    }

    // TsJobData.DelayOptions - no inputs; return = string[]
    public static string[] DelayOptions()
    {
      return mbrDelayOptions.Split('/');
    }

    // TsJobData.TimeOptions - TimeType = the time to be indicated; return = string[]
    public static string[] TimeOptions(string TimeType)
    {
      // Builds one entry per quarter hour, 24 times 4 giving 96. Index Hours times 4 plus Minutes
      // holds the label, so Hours 9 and Minutes 2 give index 38 with TimeType followed by "
      // 09:30".
      string[] Result = new string[96];

      for (int Hours = 0; Hours <= 23; Hours++)
      {
        for (int Minutes = 0; Minutes <= 3; Minutes++)
        {
          int NextMinute;

          NextMinute = (Minutes * 15);

          Result[(Hours * 4) + Minutes] = TimeType + " " + PlatformString.Format(Hours, "00") + ":" + PlatformString.Format(NextMinute, "00");

        }
      }

      return Result;
    } // TimeOptions

    // TsJobData.addressStripContactDetails - jobStruct = a TsJobData jobdata structure.
    // Note: Function that removes everything after the postcode from the address field.
    private static string addressStripContactDetails(JobDataStructure jobStruct)
    {
        // Cuts the address after the last occurrence of its postcode. "Depot, 1 Road, Town, X1 2YZ
        // tel 123" with postcode "X1 2YZ" becomes "Depot, 1 Road, Town, X1 2YZ". Without a
        // postcode, or when the postcode is not found, the address is returned as it is.
        if (String.IsNullOrEmpty(jobStruct.Postcode)) { return jobStruct.Address; }
        int postCodeIndex = jobStruct.Address.LastIndexOf(jobStruct.Postcode);
      if (postCodeIndex == -1) { return jobStruct.Address; }
      return jobStruct.Address.Substring(0, postCodeIndex + jobStruct.Postcode.Length);
    }

    // TsJobData.AddToList - theStructure = a TsJobData structure; theButtonList = a TsButtonList.
    // Note: AddToList Adds job data elements to the list of TsJobData job button for display.
    private static void AddToList(TsJobData.JobDataStructure theStructure, TsButtonList theButtonList)
    {
        // Merges the stop into an existing button when both have the same ordinal reference (such
        // as "2nd"), or the same address up to the postcode, the same appointment time and the
        // same action ignoring "p:" codes, provided the new address has no '*'. The '*' that
        // GetJobStructure adds to wait and swap stops keeps them on their own buttons.
        for (int i = 0; i <= theButtonList.ButtonCount() - 1; i++)
        {
            TsJobData.JobDataStructure theTag = theButtonList.ButtonTag(i) as TsJobData.JobDataStructure;

            if ((theTag.Reference == theStructure.Reference && Is1st2nd(theTag.Reference)) ||
                (addressStripContactDetails(theTag) == addressStripContactDetails(theStructure)
                 && theTag.AppointmentDateTime.Ticks() == theStructure.AppointmentDateTime.Ticks()
                 && RemovePColonFromString(theTag.Action) == RemovePColonFromString(theStructure.Action)
                 && theStructure.Address.IndexOf("*") == -1))
            {
                // On the first merge only, the existing tag's reference and load details are
                // converted to the multi-leg form, so that '|' later separates legs alone.
                if (theTag.LegIndexes.IndexOf("|") == -1)
                {
                    if (string.IsNullOrEmpty(theTag.Reference.Trim()))
                    {
                        theTag.Reference = theTag.ContainerNumber;
                    }
                    // A '|' inside a reference becomes ':' so it cannot be mistaken for a leg
                    // separator.
                    theTag.Reference = theTag.Reference.Replace("|", ":");

                    if (!string.IsNullOrEmpty(theTag.LoadDetails.Trim()))
                    {
                        // Load details take one '|'-separated line per leg in the form
                        // "CONTAINER~details", with '~' in the details replaced by a space and '|'
                        // by '~'.
                        theTag.LoadDetails = theTag.ContainerNumber + "~" + theTag.LoadDetails.Replace("~", " ").Replace("|", "~");
                    }
                    else
                    {
                        theTag.LoadDetails = theTag.ContainerNumber;
                    }
                }

                if (string.IsNullOrEmpty(theStructure.Reference.Trim()))
                {
                    theStructure.Reference = theStructure.ContainerNumber;
                }
                // Example: tag "2" with reference "R1", container "C1" and details "10 pallets",
                // merged with "5", "R2", "C2" and no details, gives LegIndexes "2|5", Reference
                // "R1|R2" and LoadDetails "C1~10 pallets|C2".
                theTag.LegIndexes = theTag.LegIndexes + "|" + theStructure.LegIndexes;
                theTag.Reference = theTag.Reference + "|" + theStructure.Reference.Replace("|", ":");

                if (!string.IsNullOrEmpty(theStructure.LoadDetails.Trim()))
                {
                    theTag.LoadDetails = theTag.LoadDetails + "|" + theStructure.ContainerNumber.Replace("|", ":") + "~" + theStructure.LoadDetails.Replace("~", " ").Replace("|", "~");
                }
                else
                {
                    theTag.LoadDetails = theTag.LoadDetails + "|" + theStructure.ContainerNumber.Replace("|", ":");
                }

                // A merged button shows its action in place of the single-leg instructions, since
                // those no longer describe all its legs.
                theTag.Instructions = theTag.Action;
                theButtonList.set_ButtonTag(i, theTag);
                return;
            }
        }

        // The label is the short stop name when the stop-name preference contains "Short", and the
        // full address otherwise. The '*' marker is removed from the label only.
        string buttonAddress = null;

        // Checks if the Short name toggle preference has been selected, just give us that name.
        if (TsPersistentSettings.ToggleStopNames.Value.Contains("Short"))
        {
            buttonAddress = theStructure.theName;
        }
        else
        {
            buttonAddress = theStructure.Address;
        }

        theButtonList.Add(buttonAddress.Replace("*", ""), theStructure, ButtonColor(theStructure), JobIcon(theStructure), false);

    } // addToList

    /// <summary>
    /// True only when the reference is exactly an ordinal from "1st" to "30th", compared
    /// case-sensitively. "2nd" and "23rd" match, while "2ND" and "31st" do not.
    /// </summary>
    private static Boolean Is1st2nd(String theRef)
    {
      for (int i = 1; i <= 30; i++)
      {
        string suffix = null;
        int num = i;
        if ((num == 1 || num == 21) | (num == 31))
        {
          suffix = i.ToString() + "st";
        }
        else if ((num == 2 || num == 22))
        {
          suffix = i.ToString() + "nd";
        }
        else if ((num == 3 || num == 23))
        {
          suffix = i.ToString() + "rd";
        }
        else
        {
          suffix = i.ToString() + "th";
        }

        if (theRef == suffix) { return true; }
      }

      return false;
    }

    // TsJobData.DistanceKey - builds a sortable key from the distance to the job and the leg index

    private static object DistanceKey(Double CurrentLatitude, Double CurrentLongitude, Double JobLatitude, Double JobLongitude, int LegIndex)
    {
      // Differences in degrees times 60 give minutes of arc, about nautical miles. Longitude is
      // scaled by the cosine of the current latitude, because meridians converge.
      double LatitudeDistance = CurrentLatitude - JobLatitude;
      double LongitudeDistance = Convert.ToDouble(CurrentLongitude - JobLongitude);

      double x = LatitudeDistance * 60;
      double y = LongitudeDistance * 60 * Math.Cos(CurrentLatitude * Math.PI / 180);

      // The distance is rounded to a whole number, formatted "0000.000", and followed by the leg
      // index as "00", so equal distances still give distinct keys. A distance of 12.6 at leg 7
      // gives "0013.00007".
      return (PlatformString.Format(Convert.ToInt32(Math.Sqrt((Math.Pow(x, 2)) + (Math.Pow(y, 2)))), "0000.000") + PlatformString.Format(LegIndex, "00"));
    }

    // TsJobData.AddDate - JobDate = the date of the job; DateList = list of dates.
    private static void AddDate(PlatformDateTime JobDate, ref PlatformDateTime[] DateList)
    {
      // A null list means the caller does not collect dates. Otherwise the array grows by one for
      // each date not already present, as compared by IsTheSameAs.
      if (DateList == null)
        return;

      Boolean Found = false;

      foreach (PlatformDateTime Date in DateList)
      {
        if (JobDate.IsTheSameAs(Date, false)) { Found = true; }
      }

      if (!Found)
      {
        PlatformDateTime[] NewDateList = new PlatformDateTime[DateList.GetUpperBound(0) + 2];
        for (int Index = 0; Index <= DateList.GetUpperBound(0); Index++)
        {
          NewDateList[Index] = DateList[Index];
        }
        NewDateList[NewDateList.GetUpperBound(0)] = JobDate;
        DateList = NewDateList;
      }
    } // AddDate

    // TsJobData.JobIsForToday - theJob = a job data structure; FilterDate = the day to compare against, or null for any day.
    private static Boolean JobIsForToday(TsJobData.JobDataStructure theJob, PlatformDateTime FilterDate)
    {
      // A null filter accepts every day. Otherwise the appointment's date must equal the filter in
      // ticks, so the filter must be a bare date such as PlatformDateTime.Now().Date().
      if (FilterDate == null) { return true; }
      return theJob.AppointmentDateTime.Date().Ticks() == FilterDate.Ticks();
    }

    // TsJobData.RetainDoneJobs - OldLegStructArray = the original LegStructArray; LegStructArray = LegStructArray

    private static void RetainDoneJobs(TsStruct.LegStruct[] OldLegStructArray, ref TsStruct.LegStruct[] LegStructArray)
    {
      // For every new leg that matches an old one by job number and leg letter, the old timestamps
      // are carried over up to the furthest step reached within the last 10 days. A completed leg
      // copies all four, a finish on site copies three, and so on.
      for (int NewIndex = 0; NewIndex <= LegStructArray.GetUpperBound(0); NewIndex++)
      {
        foreach (TsStruct.LegStruct OldLeg in OldLegStructArray)
        {
          if ((LegStructArray[NewIndex].fldJobNumber == OldLeg.fldJobNumber) && (LegStructArray[NewIndex].fldLegLetter == OldLeg.fldLegLetter))
          {
            if (LegCompleted(OldLeg))
            {
              LegStructArray[NewIndex].fldFinishCompleteTimestamp = OldLeg.fldFinishCompleteTimestamp;
              LegStructArray[NewIndex].fldFinishOnSiteTimestamp = OldLeg.fldFinishOnSiteTimestamp;
              LegStructArray[NewIndex].fldStartCompleteTimestamp = OldLeg.fldStartCompleteTimestamp;
              LegStructArray[NewIndex].fldStartOnSiteTimestamp = OldLeg.fldStartOnSiteTimestamp;
            }
            else if (LegFinishOnSite(OldLeg))
            {
              LegStructArray[NewIndex].fldFinishOnSiteTimestamp = OldLeg.fldFinishOnSiteTimestamp;
              LegStructArray[NewIndex].fldStartCompleteTimestamp = OldLeg.fldStartCompleteTimestamp;
              LegStructArray[NewIndex].fldStartOnSiteTimestamp = OldLeg.fldStartOnSiteTimestamp;
            }
            else if (LegStartComplete(OldLeg))
            {
              LegStructArray[NewIndex].fldStartCompleteTimestamp = OldLeg.fldStartCompleteTimestamp;
              LegStructArray[NewIndex].fldStartOnSiteTimestamp = OldLeg.fldStartOnSiteTimestamp;
            }
            else if (LegStartOnSite(OldLeg))
            {
              LegStructArray[NewIndex].fldStartOnSiteTimestamp = OldLeg.fldStartOnSiteTimestamp;
            }

            // A container or seal number that is null or shorter than 3 characters in the new data
            // is replaced by the old leg's value.
            if (LegStructArray[NewIndex].fldContainerNumber == null || LegStructArray[NewIndex].fldContainerNumber.Length < 3)
            {
              LegStructArray[NewIndex].fldContainerNumber = OldLeg.fldContainerNumber;
            }

            if (LegStructArray[NewIndex].fldSealNumber == null || LegStructArray[NewIndex].fldSealNumber.Length < 3)
            {
              LegStructArray[NewIndex].fldSealNumber = OldLeg.fldSealNumber;
            }
                     }
        }
      }
    }

    // TsJobData.RetainJobPhotos

    private static void RetainJobPhotos(TsStruct.LegStruct[] OldLegStructArray, ref TsStruct.LegStruct[] LegStructArray)
    {
        // A new leg whose photos field is empty keeps the matching old leg's photos.
        for (int newIndex = 0; newIndex <= LegStructArray.GetUpperBound(0); newIndex++)
        {
            foreach (TsStruct.LegStruct oldLeg in OldLegStructArray)
            {
                if ((LegStructArray[newIndex].fldJobNumber == oldLeg.fldJobNumber) && (LegStructArray[newIndex].fldLegLetter == oldLeg.fldLegLetter))
                {
                    if ((LegStructArray[newIndex].fldPhotos == null) || string.IsNullOrWhiteSpace(LegStructArray[newIndex].fldPhotos.Trim()))
                    {
                        if (!string.IsNullOrWhiteSpace(oldLeg.fldPhotos))
                        {
                            LegStructArray[newIndex].fldPhotos = oldLeg.fldPhotos;
                        }
                    }
                }
            }
        }
    }

    // TsJobData.JobIsIcon - JobData = a job structure.
    private static TsDrawingEnums.enmSymbol JobIcon(TsJobData.JobDataStructure JobData)
    {
        // An available custom icon wins. Otherwise the tests run in order: a collect word gives
        // Collect before any deliver test, so "Collect and deliver" shows Collect. The leading
        // space in " load" keeps "Unload" from matching it.
        if (!string.IsNullOrEmpty(JobData.customJobIcon) && TsDrawingEnums.customIconAvailable(JobData.customJobIcon))
        {
            return TsDrawingEnums.enmSymbol.CustomJobIcon;
        }

      if ((JobData.Action.ToLower().IndexOf("collect") != -1) | (JobData.Action.ToLower().IndexOf(" load") != -1) | (JobData.Action.ToLower().IndexOf("lift on") != -1))
      {
        return TsDrawingEnums.enmSymbol.Collect;    //if Action should be Collect presuming that the driver is "collecting" their job from the selected location then the symbol changes to Collect
      }
      if (JobData.Action.ToLower().IndexOf("swap") != -1)
      {
        return TsDrawingEnums.enmSymbol.Deliver;
      }
      if ((JobData.Action.ToLower().IndexOf("deliver") != -1) | (JobData.Action.ToLower().IndexOf(" unload") != -1) | (JobData.Action.ToLower().IndexOf("lift off") != -1))
      {
        return TsDrawingEnums.enmSymbol.Deliver;    //if Action should be Deliver presuming that the driver is "delivering" their job from the selected location then the symbol changes to Deliver
      }
      return TsDrawingEnums.enmSymbol.None;

    }  //JobIcon

    // TsJobData.SendLegReport - theJobStruct = job data structure; postScans = optional parameter, default value false

    private static void SendLegReport(TsJobData.JobDataStructure theJobStruct, Boolean postScans = false)
    {
      // Every report carries the IDs of all legs in the stop as "12|13", followed by one report
      // per listed leg with that leg's own fields.
      string[] sIndexes = theJobStruct.LegIndexes.Split('|');
      string legKeys = "";

      foreach (string sIndex in sIndexes)
      {
        int index = PlatformString.ConvertToInt(sIndex);

        legKeys += string.Format("{0}|", mbrLegs[index].ID);
      }
      legKeys = legKeys.TrimEnd('|');

            for (int i = 0; i <= (sIndexes.Length - 1); i++) {
                int index = PlatformString.ConvertToInt(sIndexes[i]);

                TsStruct.LegReportStruct legReport = new TsStruct.LegReportStruct();
                legReport.fldStartOnSiteTimestamp = mbrLegs[index].fldStartOnSiteTimestamp;
                legReport.fldStartCompleteTimestamp = mbrLegs[index].fldStartCompleteTimestamp;
                legReport.fldFinishOnSiteTimestamp = mbrLegs[index].fldFinishOnSiteTimestamp;
                legReport.fldFinishCompleteTimestamp = mbrLegs[index].fldFinishCompleteTimestamp;
                legReport.fldPocStatus = mbrLegs[index].fldPocStatus;
                legReport.fldPodStatus = mbrLegs[index].fldPodStatus;
                legReport.fldContainerNumber = mbrLegs[index].fldContainerNumber;
                legReport.fldSealNumber = mbrLegs[index].fldSealNumber;
                legReport.fldPocString = mbrLegs[index].fldPocString;
                legReport.fldPodString = mbrLegs[index].fldPodString;
                // The cab comes from the persisted setting at the time of sending, not from the
                // leg itself.
                legReport.fldCab = TsPersistentSettings.Cab.Value;
                legReport.fldTrailer = mbrLegs[index].fldTrailer;
                legReport.fldAccepted = mbrLegs[index].fldAccepted;
                legReport.fldPhotos = mbrLegs[index].fldPhotos;
                legReport.customerEmail = theJobStruct.CustomerEmail;
                legReport.startBarcodes = mbrLegs[index].startBarcodes;
                legReport.finishBarcodes = mbrLegs[index].finishBarcodes;
                legReport.postSignatureFeedback = mbrLegs[index].postSignatureFeedback;
                legReport.server = mbrLegs[index].Server;

                // Each report is queued against the leg's own database key, together with the
                // shared list of leg keys.
                TsCommunications.QueueLegReport(mbrLegs[index].ID, mbrLegs[index].fldDatabaseKey, legReport, legKeys, postScans);

            }
        } // SendLegReport

        // TsJobData.GetJobStructure - LegIndex = the index of the leg to get the job structure of; StartFinish = the leg part to get the job structure; TsJob...JobStructure = the leg struct.
        // Note: Helper function in retrieving the job strucutre information.
        private static JobDataStructure GetJobStructure(int LegIndex, enmStartFinish StartFinish)
        {
            // LegStruct is a reference type, so theLegStruct is the element in mbrLegs itself. The
            // '*' added to stop names and the swapover rename below persist in the held legs, and
            // the EndsWith checks keep repeated calls from adding a second '*'.
            TsStruct.LegStruct theLegStruct = mbrLegs[LegIndex];
            JobDataStructure theJobStructure = new JobDataStructure();

            //Condition to iterate through the actions list. If one of the actions is swapover then the location must have an asterisk after it to differentiate from another job stop
            string actionName = (theLegStruct.fldStartAction + theLegStruct.fldFinishAction).ToLower();
            // Any "wait" or "swap" in either action, or a '*' in the POC or POD text, marks both
            // stop names with '*' so that AddToList does not merge them.
            if (actionName.IndexOf("wait") != -1 || actionName.IndexOf("swap") != -1 || mbrPocText.IndexOf("*") != -1 || mbrPodText.IndexOf("*") != -1)
            {
                if (!theLegStruct.fldStartName.EndsWith("*")) { theLegStruct.fldStartName = theLegStruct.fldStartName + "*"; }
                if (!theLegStruct.fldFinishName.EndsWith("*")) { theLegStruct.fldFinishName = theLegStruct.fldFinishName + "*"; }
            }

            theJobStructure.ContainerNumber = theLegStruct.fldContainerNumber;
            // LoadDetails comes from the finish notes at either end of the leg, and
            // statusStringToMultiLeg later splits it by '|'.
            theJobStructure.LoadDetails = theLegStruct.fldFinishNotes;
            theJobStructure.SealNumber = theLegStruct.fldSealNumber;
            theJobStructure.DatabaseKey = theLegStruct.fldDatabaseKey;
            theJobStructure.Server = theLegStruct.Server;
            theJobStructure.LegKey = theLegStruct.ID;
                 theJobStructure.ShippingDetails = theLegStruct.fldVesselVoyage;
            theJobStructure.JobNumber = theLegStruct.fldJobNumber;
            theJobStructure.Accepted = theLegStruct.fldAccepted;
            theJobStructure.Photos = theLegStruct.fldPhotos;
            theJobStructure.TrailerNumber = theLegStruct.fldTrailer;

            // Shipping details append " Closing " and the closing time when one is present.
            if (!string.IsNullOrEmpty(theLegStruct.fldVesselClosingTime))
            {
                theJobStructure.ShippingDetails += " Closing " + theLegStruct.fldVesselClosingTime;
            }

            if (StartFinish == enmStartFinish.StartOfLeg)
            {
                // Swapover is an anomaly so set to Collect so logic works fine
                if (theLegStruct.fldStartAction.ToLower() == "swapover")
                {
                    // "swapover" is rewritten to "Collect" at the start, and to "Deliver" at the
                    // finish below, in the held leg itself.
                    theLegStruct.fldStartAction = "Collect";
                }

                theJobStructure.theName = theLegStruct.fldStartShortName;
                theJobStructure.Address = theLegStruct.fldStartName.Trim() + ", " + theLegStruct.fldStartStreet.Trim() + ", " + theLegStruct.fldStartCity.Trim() + ", " + theLegStruct.fldStartPostcode;
                // Only the first two space-separated parts of the postcode are kept, by
                // ExtractPostCode.
                theJobStructure.Postcode = ExtractPostCode(theLegStruct.fldStartPostcode).ToString();
                theJobStructure.Instructions = theLegStruct.fldStartAction.Trim() + " " + theLegStruct.fldContainerType.Trim() + " " + theLegStruct.fldContainerState;
                theJobStructure.Notes = theLegStruct.fldLegNotes.Trim();
                if (!string.IsNullOrWhiteSpace(theLegStruct.fldStartLocNotes))
                {
                    theJobStructure.Notes += " - " + theLegStruct.fldStartLocNotes;
                }
                theJobStructure.Reference = theLegStruct.fldStartReference;
                theJobStructure.Latitude = theLegStruct.fldStartLat;
                theJobStructure.Longitude = theLegStruct.fldStartLon;
                // The appointment is the date part of the leg date plus the time of day of the
                // planned time.
                theJobStructure.AppointmentDateTime = (theLegStruct.fldStartDate.Date()).Add(new PlatformTimeSpan(theLegStruct.fldStartOnSitePlanTime.TimeOfDay().Ticks()));
                theJobStructure.AppointmentFinishDateTime = (theLegStruct.fldFinishDate.Date()).Add(new PlatformTimeSpan(theLegStruct.fldStartCompletePlanTime.TimeOfDay().Ticks()));
                theJobStructure.Action = theLegStruct.fldStartAction;
                // A timestamp whose year is above 2002 counts as set. The stop is on site only
                // when arrival is set and completion is not.
                theJobStructure.HasBeenDone = theLegStruct.fldStartCompleteTimestamp.Year() > 2002;
                theJobStructure.CurrentlyOnSite = theLegStruct.fldStartOnSiteTimestamp.Year() > 2002 && !theJobStructure.HasBeenDone;
                theJobStructure.ArrivalTimestamp = theLegStruct.fldStartOnSiteTimestamp;
                theJobStructure.DepartureTimestamp = theLegStruct.fldStartCompleteTimestamp;
                theJobStructure.LegStartFinish = enmStartFinish.StartOfLeg;
                theJobStructure.LegIndexes = PlatformString.Convert(LegIndex);
                // Status options and small print come from the POC text at the start, and from the
                // POD text at the finish.
                GetPodPocOptions(mbrPocText, ref theJobStructure.StatusOptions);
                GetPodPocText(mbrPocText, ref theJobStructure.SmallPrint);
                theJobStructure.SignatoryName = theLegStruct.PocSignatory;
                theJobStructure.SignatureString = theLegStruct.fldPocString;
                theJobStructure.Status = theLegStruct.fldPocStatus;
                theJobStructure.Barcodes = theLegStruct.startBarcodes;
                theJobStructure.WarningPhone = theLegStruct.fldStartContactTel;
            }
            else if (StartFinish == enmStartFinish.FinishOfLeg)
            {
                if (theLegStruct.fldFinishAction.ToLower() == "swapover")
                {
                    theLegStruct.fldFinishAction = "Deliver";
                }

                theJobStructure.theName = theLegStruct.fldFinishShortName;
                theJobStructure.Address = theLegStruct.fldFinishName.Trim() + ", " + theLegStruct.fldFinishStreet.Trim() + ", " + theLegStruct.fldFinishCity.Trim() + ", " + theLegStruct.fldFinishPostcode;
                theJobStructure.Postcode = ExtractPostCode(theLegStruct.fldFinishPostcode).ToString();
                theJobStructure.Instructions = theLegStruct.fldFinishAction.Trim() + " " + theLegStruct.fldContainerType.Trim() + " " + theLegStruct.fldContainerState;
                theJobStructure.Notes = theLegStruct.fldLegNotes;
                if (!string.IsNullOrWhiteSpace(theLegStruct.fldFinishLocNotes))
                {
                    theJobStructure.Notes += " - " + theLegStruct.fldFinishLocNotes;
                }
                theJobStructure.Reference = theLegStruct.fldFinishReference;
                theJobStructure.Latitude = theLegStruct.fldFinishLat;
                theJobStructure.Longitude = theLegStruct.fldFinishLon;
                theJobStructure.AppointmentDateTime = (theLegStruct.fldFinishDate.Date()).Add(new PlatformTimeSpan(theLegStruct.fldFinishOnSitePlanTime.TimeOfDay().Ticks()));
                theJobStructure.AppointmentFinishDateTime = (theLegStruct.fldFinishDate.Date()).Add(new PlatformTimeSpan(theLegStruct.fldFinishCompletePlanTime.TimeOfDay().Ticks()));
                theJobStructure.Action = theLegStruct.fldFinishAction;
                theJobStructure.HasBeenDone = theLegStruct.fldFinishCompleteTimestamp.Year() > 2002;
                theJobStructure.CurrentlyOnSite = theLegStruct.fldFinishOnSiteTimestamp.Year() > 2002 && !theJobStructure.HasBeenDone;
                theJobStructure.ArrivalTimestamp = theLegStruct.fldFinishOnSiteTimestamp;
                theJobStructure.DepartureTimestamp = theLegStruct.fldFinishCompleteTimestamp;
                theJobStructure.LegStartFinish = enmStartFinish.FinishOfLeg;
                theJobStructure.LegIndexes = PlatformString.Convert(LegIndex);
                GetPodPocOptions(mbrPodText, ref theJobStructure.StatusOptions);
                GetPodPocText(mbrPodText, ref theJobStructure.SmallPrint);
                theJobStructure.SignatoryName = theLegStruct.PodSignatory;
                theJobStructure.SignatureString = theLegStruct.fldPodString;
                theJobStructure.Status = theLegStruct.fldPodStatus;
                theJobStructure.Barcodes = theLegStruct.finishBarcodes;
                theJobStructure.WarningPhone = theLegStruct.fldFinishContactTel;
            }
            // When the end has no contact telephone, the start notes are used instead.
            if(string.IsNullOrWhiteSpace(theJobStructure.WarningPhone))
            {
                theJobStructure.WarningPhone = theLegStruct.fldStartNotes;
            }

            // Export is decided by the leg's finish action, whichever end is being built.
            if (theLegStruct.fldFinishAction.ToUpper().Contains("WAIT AND LOAD"))
                theJobStructure.isExport = true;

            theJobStructure.HasNAC = theLegStruct.hasNAC;
            theJobStructure.TrailerNumber = theLegStruct.fldTrailer;
            // Container haulage is true when either action contains "wait", or when the company
            // setting matches one of a fixed set of values.
            theJobStructure.ContainerHaulage =
              (theLegStruct.fldStartAction.ToLower().Contains("wait")
              || theLegStruct.fldFinishAction.ToLower().Contains("wait")
              || TsPersistentSettings.Company.Value.ToLower().Contains("jaltedor")
              || TsPersistentSettings.Company.Value.ToLower() == "zenvinor"
              || TsPersistentSettings.Company.Value.ToLower() == "ellatra"
              || TsPersistentSettings.Company.Value.ToLower() == "jalnezo");

            theJobStructure.customJobIcon = theLegStruct.customJobIcon;
            theJobStructure.SequenceNumber = theLegStruct.fldSequenceNumber;
            theJobStructure.PreJobsCheckCompleted = theLegStruct.PreJobChecksCompleted;

            return theJobStructure;
        } // GetJobStructure

    // TsJobData.AreTheSame - EndStruct = a job data structure; StartStruct = a job data structure.
    private static Boolean AreTheSame(JobDataStructure EndStruct, JobDataStructure StartStruct)
    {
      // A fresh structure has a null name, so the empty starting value of PreviousFinishStruct
      // never matches the first leg.
      if (StartStruct.theName == null) { return false; }

      // Two ends are the same stop when they share job, name, coordinates, action ignoring "p:"
      // codes and appointment date, and the first end is neither a swapover nor "No Action".
      return ((EndStruct.JobNumber == StartStruct.JobNumber)
              && (EndStruct.theName == StartStruct.theName)
              && (EndStruct.Latitude == StartStruct.Latitude)
              && (EndStruct.Longitude == StartStruct.Longitude)
              && (RemovePColonFromString(EndStruct.Action) == RemovePColonFromString(StartStruct.Action))
              && (EndStruct.Action.ToLower().IndexOf("swapover") == -1)
              && (EndStruct.Action.ToLower().IndexOf("no action") == -1)
              && (EndStruct.AppointmentDateTime.Date().IsTheSameAs(StartStruct.AppointmentDateTime.Date(), false)));
    } // AreTheSame

    // JobDataStructure.JobIsForToday - JobStruct = a job data structure.
    private static Boolean JobIsForToday(JobDataStructure JobStruct)
    {
      // True when the appointment time of day is 00:00, or when the appointment date minus the
      // current instant is exactly zero hours.
      return (JobStruct.AppointmentDateTime.TimeOfDay().TotalMinutes() == 0)
              || (JobStruct.AppointmentDateTime.Date().Subtract(PlatformDateTime.Now()).TotalHours() == 0);
    } // JobIsForTody

    // TsJobData.ButtonColor - JobStruct = a job data structure.
    public static TsDrawingEnums.enmButtonColor ButtonColor(JobDataStructure JobStruct)
    {
      // Precedence: grey for done or no-access, green for on site, red when the action contains
      // the server's non-empty trigger, amber for accepted, blue otherwise.
      if (JobStruct.HasBeenDone || JobStruct.HasNAC)
      {
        return TsDrawingEnums.enmButtonColor.Gray;
      }
      else if (JobStruct.CurrentlyOnSite)
      {
        return TsDrawingEnums.enmButtonColor.Green;
      }
            else if (TsCommunications.RedJobButtonTrigger != "" && JobStruct.Action.Contains(TsCommunications.RedJobButtonTrigger))
            {
                return TsDrawingEnums.enmButtonColor.Red;
            }
            else if (JobStruct.Accepted)
      {
        return TsDrawingEnums.enmButtonColor.Amber;
      }

      return TsDrawingEnums.enmButtonColor.Blue;
    } // ButtonColor

    // TsJobData.ExtractPostCode - returns the first two parts of the postcode string
    private static object ExtractPostCode(string str)
    {
      // Returns the first two space-separated parts of the trimmed text. "X1 2YZ extra" gives "X1
      // 2YZ", while a single part such as "X12YZ" gives "".
      string extracted = "";
      string[] parts = str.Trim().Split(' ');

      if (parts.Length > 1)
      {
        extracted = string.Format("{0} {1}", parts[0], parts[1]);
      }

      return extracted;
    } // ExtractPostCode

    // TsJobData.GetPodPocOptions - Str = a the full string containing the response; Options = Options from the string[]; no return.
    // Note: Helper function in processing the server response for Pod/Poc buttons. Used for determining the size of the status options array. Iterates through a given string.
    private static void GetPodPocOptions(string Str, ref string[] Options)
    {
      // Str is passed by ref to HasPodPocOptions, and the parsing below runs on Str as that call
      // leaves it. At most 21 options are read, and the result is copied into an array of the
      // exact count.
      if (TsResponseFormat.HasPodPocOptions(ref Str))
      {
        string[] ReturnValue = new string[21];

        int No = 0;
        string ResponseRHS = Str;

        // Parsing stops when 4 or fewer characters remain. Each step leaves the tail of the
        // closing ":F:" behind, so the last leftover "F:" ends the loop.
        while (ResponseRHS.Length > 4)
        {
          string Item = ReturnValue[No];
          GetPodPocOption(ref Item, ref ResponseRHS);
          ReturnValue[No] = Item;
          No = No + 1;
        }

        string[] AString = new string[No];
        for (int Index = 0; Index < No; Index++)
        {
          AString[Index] = ReturnValue[Index];
        }

        Options = AString;
      }
    } // GetPodPocOptions

    // TsJobData.GetPodPocOption - takes the next option between the :S: and :F: markers and moves past it.
    // Note: Helper function for GetPodPocOptions
    private static void GetPodPocOption(ref string Str, ref string ResponseRHS)
    {
      int Length = (ResponseRHS == null) ? 0 : ResponseRHS.Length;

      int PosBegin = 0;
      int PosEnd = 0;

      // Example with ":S:Good:F::S:Bad:F:": the first call returns "Good" and leaves
      // "F::S:Bad:F:", the second returns "Bad" and leaves "F:", which ends the loop in
      // GetPodPocOptions.
      PosBegin = ResponseRHS.IndexOf(":S:") + 4;
      PosEnd = ResponseRHS.IndexOf(":F:");

      Str = ResponseRHS.Substring(PosBegin - 1, PosEnd - PosBegin + 1);

      ResponseRHS = ResponseRHS.Substring(PosEnd + 2 - 1, Length - PosEnd - 1);
    } // GetPodPocOption

    // TsJobData.GetPodPocText - PodPocRawString = the raw POD/POC string; Result = the text before the options.
    // Note: This is where PODPOC text is retrieved.
    private static void GetPodPocText(string PodPocRawString, ref string Result)
    {
      // The small print is the text before the first ":S:", or the whole text when there are no
      // options.
      if (PodPocRawString.IndexOf(":S:") == -1)
      {
        Result = PodPocRawString;
        return;
      }

      int Pos = PodPocRawString.IndexOf(":S:");
      Result = PodPocRawString.Substring(0, Pos);
    } // GetPodPocText

        // These checks compare against the time 10 days ago
        private static bool LegStartOnSite(TsStruct.LegStruct Struct)
        {
            // These four checks ask whether a step happened within the last 10 days, so
            // RetainDoneJobs carries over only recent progress.
            return ((Struct.fldStartOnSiteTimestamp.Ticks() > (PlatformDateTime.Now().Subtract(new TsPlatform.PlatformTimeSpan(10, 0, 0, 0)).Ticks())));
        } // LegStartOnSite

    private static bool LegStartComplete(TsStruct.LegStruct Struct) {
            return ((Struct.fldStartCompleteTimestamp.Ticks() > (PlatformDateTime.Now().Subtract(new TsPlatform.PlatformTimeSpan(10, 0, 0, 0)).Ticks())));
    } // LegStartComplete

    private static bool LegFinishOnSite(TsStruct.LegStruct Struct) {
            return ((Struct.fldFinishOnSiteTimestamp.Ticks() > (PlatformDateTime.Now().Subtract(new TsPlatform.PlatformTimeSpan(10, 0, 0, 0)).Ticks())));
    } // LegFinishOnSite

    private static bool LegCompleted(TsStruct.LegStruct Struct) {
            return ((Struct.fldFinishCompleteTimestamp.Ticks() > (PlatformDateTime.Now().Subtract(new TsPlatform.PlatformTimeSpan(10, 0, 0, 0)).Ticks())));
    } // LegCompleted

    // TsJobData.LoggedOffTrackingEnabled - no inputs; returns mbrLoggedOffTrackingEnabled
    public static Boolean LoggedOffTrackingEnabled()
    {
      return mbrLoggedOffTrackingEnabled;
    } // LoggedOffTrackingEnabled

    // TsJobData.EnableLoggedOffTracking - no inputs; no returns; Globaly enables logged off tracking.
    public static void EnableLoggedOffTracking()
    {
      mbrLoggedOffTrackingEnabled = true;
    } // EnableLoggedOffTracking

    // TsJobData.DisableLoggedOffTracking - no inputs; no returns; Globaly disables logged off tracking.
    public static void DisableLoggedOffTracking()
    {
      mbrLoggedOffTrackingEnabled = false;
    } // DisableLoggedOffTracking

    // Getter for the global mbrError variable that gathers all the potential Error types.
        public static string[] getErrorTypes()
        {
            return mbrErrorTypes;
        }

    // Getter for global mbrErrorUrgencies variable that gathers all the potential urgancies.
    public static string[] getErrorUrgencies()
        {
            return mbrErrorUrgencies;
        }

    public static void setErrorTypes(string[] value)
        {
            mbrErrorTypes = value;
        }

    public static void setErrorUrgencies(string[] value)
        {
            mbrErrorUrgencies = value;
        }


    public static void EnableDiagnosticSending() {
      mbrSendDiagnosticEmail = true;
    }

    public static void DisableDiagnosticSending() {
      mbrSendDiagnosticEmail = false;
    }

    public static Boolean DiagnosticSendingEnabled() {
      return mbrSendDiagnosticEmail;
    }

    public static Boolean DoubleSignatureEnabled()
    {
      return mbrDoubleSignatureEnabled;
    }

    /// <summary>
    /// Any non-zero flag shows the button, and only the value 2 limits it to deliveries.
    /// </summary>
    public static Boolean ShowTicketButton() { return mbrShowTicketButtonFlag != 0; }
    public static Boolean ShowTicketButton_OnDeliveriesOnly() { return mbrShowTicketButtonFlag == 2; }
    /// <summary>
    /// Drops every space-separated word that starts with "p:" in any letter case, so "Deliver P:SD"
    /// becomes "Deliver". Other words, including empty ones from repeated spaces, are kept.
    /// </summary>
    public static string RemovePColonFromString(string str)
    {
      string[] split = str.Split(' ');
      string newstr = "";
      foreach (string s in split)
      {
        if (!s.ToLower().StartsWith("p:"))
        {
          newstr += s + " ";
        }
      }

      return newstr.Trim();
    }

        public static bool PhotoOrSignaturePOD(JobDataStructure jobData)
        {
            // PODcodes returns everything from "P:" to the end of the upper-cased action. "Deliver
            // P:SP" gives "P:SP" and true, while "Deliver P:SP X" gives "P:SP X" and false.
            string podType = PODcodes(jobData);
            if (podType.ToUpper() == "P:SP" || podType.ToUpper() == "P:PS" || podType.ToUpper() == "P:SDP")
            {
                return true;
            }
            return false;
        }

        public static bool hasPhotoPOD(JobDataStructure JobData, PlatformArrayList<frmOnSite.enmPODMethod> PODTypes)
        {
            // True only when photos are an allowed POD type and the stop already has photos.
            bool has1 = false, has2 = false, hasPOD = false;
            if (PODTypes.contains(frmOnSite.enmPODMethod.Photo)) { has1 = true; }

            if (!string.IsNullOrEmpty(JobData.Photos)) { has2 = true; }

            if (has1 && has2) { hasPOD = true; }

            return hasPOD;
        }

        public static string PODcodes(JobDataStructure jobData)
        {
            string codes = "";
            string action = jobData.Action.ToUpper();
            if (action.Contains("P:"))
            {
                int idx = action.IndexOf("P:");
                codes = action.Substring(idx);
            }
            return codes;
        }



        /*
         * This method takes a blob of text and creates all the job data out of it.
		 */
        public static TsStruct.LegStruct[] loadJobData(ref string responseText, int numberOfJobs, ref bool allJobsAreCollectDeliver, bool isRefresh = false)
        {
            // Reads each leg's fields from the response in a fixed order that must match the
            // server's. New-platform responses leave out the contact names, the creation timestamp
            // and the GUID, and add an icon, location notes and the pre-job flag.
            // allJobsAreCollectDeliver is only ever cleared here, so the caller sets it to true
            // beforehand.
            TsStruct.LegStruct[] LegStructArray = new TsStruct.LegStruct[numberOfJobs];

            for (int Leg = 0; Leg < numberOfJobs; Leg++)
            {

                LegStructArray[Leg] = new TsStruct.LegStruct();
                LegStructArray[Leg].fldDatabaseKey = TsResponseFormat.GetItem(ref responseText);
                LegStructArray[Leg].Server = TsResponseFormat.GetItem(ref responseText);
                LegStructArray[Leg].ID = int.Parse(TsResponseFormat.GetItem(ref responseText));
                LegStructArray[Leg].fldJobNumber = TsResponseFormat.GetItem(ref responseText);
                LegStructArray[Leg].fldLegLetter = TsResponseFormat.GetItem(ref responseText);
                LegStructArray[Leg].frkUser = int.Parse(TsResponseFormat.GetItem(ref responseText));
                LegStructArray[Leg].fldSequenceNumber =
                  int.Parse(TsResponseFormat.GetItem(ref responseText));

                // Looks up the leg with the same ID in the array still held, which is the previous
                // data, so the pre-job checks flag survives a refresh.
                TsStruct.LegStruct prevLeg = GetLegStruct(LegStructArray[Leg].ID);

                LegStructArray[Leg].fldStartDate = TsResponseFormat.GetTimestamp(ref responseText);
                LegStructArray[Leg].fldFinishDate = TsResponseFormat.GetTimestamp(ref responseText);
                LegStructArray[Leg].fldStartOnSitePlanTime = TsResponseFormat.GetTimestamp(ref responseText);
                LegStructArray[Leg].fldStartCompletePlanTime = TsResponseFormat.GetTimestamp(ref responseText);
                LegStructArray[Leg].fldStartName = TsResponseFormat.GetItem(ref responseText);
                LegStructArray[Leg].fldStartShortName = TsResponseFormat.GetItem(ref responseText);
                LegStructArray[Leg].fldStartStreet = TsResponseFormat.GetItem(ref responseText);
                LegStructArray[Leg].fldStartCity = TsResponseFormat.GetItem(ref responseText);
                LegStructArray[Leg].fldStartPostcode = TsResponseFormat.GetItem(ref responseText);
                LegStructArray[Leg].fldStartLat = TsResponseFormat.GetItem(ref responseText);
                LegStructArray[Leg].fldStartLon = TsResponseFormat.GetItem(ref responseText);
                LegStructArray[Leg].fldStartAction = TsResponseFormat.GetItem(ref responseText);
                if (!TsQuery.shouldUseNewPlatform(TsQuery.enmCoreModule.JobsRefresh))
                {
                    LegStructArray[Leg].fldStartContactName = TsResponseFormat.GetItem(ref responseText);
                }
                LegStructArray[Leg].fldStartContactTel = TsResponseFormat.GetItem(ref responseText);
                LegStructArray[Leg].fldFinishOnSitePlanTime = TsResponseFormat.GetTimestamp(ref responseText);
                LegStructArray[Leg].fldFinishCompletePlanTime = TsResponseFormat.GetTimestamp(ref responseText);
                LegStructArray[Leg].fldFinishName = TsResponseFormat.GetItem(ref responseText);
                LegStructArray[Leg].fldFinishShortName = TsResponseFormat.GetItem(ref responseText);
                LegStructArray[Leg].fldFinishStreet = TsResponseFormat.GetItem(ref responseText);
                LegStructArray[Leg].fldFinishCity = TsResponseFormat.GetItem(ref responseText);
                LegStructArray[Leg].fldFinishPostcode = TsResponseFormat.GetItem(ref responseText);
                LegStructArray[Leg].fldFinishLat = TsResponseFormat.GetItem(ref responseText);
                LegStructArray[Leg].fldFinishLon = TsResponseFormat.GetItem(ref responseText);
                LegStructArray[Leg].fldFinishAction = TsResponseFormat.GetItem(ref responseText);
                if (!TsQuery.shouldUseNewPlatform(TsQuery.enmCoreModule.JobsRefresh))
                {
                    LegStructArray[Leg].fldFinishContactName = TsResponseFormat.GetItem(ref responseText);
                }
                LegStructArray[Leg].fldFinishContactTel = TsResponseFormat.GetItem(ref responseText);
                LegStructArray[Leg].fldContainerNumber = TsResponseFormat.GetItem(ref responseText);
                LegStructArray[Leg].fldContainerType = TsResponseFormat.GetItem(ref responseText);
                LegStructArray[Leg].fldContainerState = TsResponseFormat.GetItem(ref responseText);
                if (!TsQuery.shouldUseNewPlatform(TsQuery.enmCoreModule.JobsRefresh))
                {
                    LegStructArray[Leg].fldCreationTimestamp = TsResponseFormat.GetTimestamp(ref responseText);
                }
                LegStructArray[Leg].fldStartOnSiteTimestamp = TsResponseFormat.GetTimestamp(ref responseText);
                LegStructArray[Leg].fldStartCompleteTimestamp = TsResponseFormat.GetTimestamp(ref responseText);
                LegStructArray[Leg].fldFinishOnSiteTimestamp = TsResponseFormat.GetTimestamp(ref responseText);
                LegStructArray[Leg].fldFinishCompleteTimestamp = TsResponseFormat.GetTimestamp(ref responseText);
                LegStructArray[Leg].fldStartNotes = TsResponseFormat.GetItem(ref responseText);
                LegStructArray[Leg].fldFinishNotes = TsResponseFormat.GetItem(ref responseText);
                LegStructArray[Leg].fldLegNotes = TsResponseFormat.GetItem(ref responseText);
                LegStructArray[Leg].fldStartReference = TsResponseFormat.GetItem(ref responseText);
                LegStructArray[Leg].fldFinishReference = TsResponseFormat.GetItem(ref responseText);
                if (!TsQuery.shouldUseNewPlatform(TsQuery.enmCoreModule.JobsRefresh))
                {
                    LegStructArray[Leg].LegGUID = int.Parse(TsResponseFormat.GetItem(ref responseText));
                }
                LegStructArray[Leg].fldVesselVoyage = TsResponseFormat.GetItem(ref responseText);
                LegStructArray[Leg].fldVesselClosingTime = TsResponseFormat.GetItem(ref responseText);
                LegStructArray[Leg].fldPortOfDestination = TsResponseFormat.GetItem(ref responseText);
                // Outside a refresh a second container number follows and overwrites the one read
                // earlier, and the seal number is read with it.
                if (!isRefresh)
                {
                    LegStructArray[Leg].fldContainerNumber = TsResponseFormat.GetItem(ref responseText);
                    LegStructArray[Leg].fldSealNumber = TsResponseFormat.GetItem(ref responseText);
                }
                LegStructArray[Leg].fldAccepted = TsResponseFormat.GetBoolean(ref responseText);
                // The leg is no-access when this item starts with "NAC".
                LegStructArray[Leg].hasNAC = TsResponseFormat.GetItem(ref responseText).StartsWith("NAC");
                if (TsQuery.shouldUseNewPlatform(TsQuery.enmCoreModule.JobsRefresh))
                {
                    LegStructArray[Leg].customJobIcon = TsResponseFormat.GetItem(ref responseText);
                    LegStructArray[Leg].fldStartLocNotes = TsResponseFormat.GetItemOrDefault(ref responseText, "");
                    LegStructArray[Leg].fldFinishLocNotes = TsResponseFormat.GetItemOrDefault(ref responseText, "");
                    // The flag is set when the server says so, or when the previous copy of the
                    // leg had it (&& binds tighter than ||).
                    LegStructArray[Leg].PreJobChecksCompleted = (TsResponseFormat.GetBoolean(ref responseText) || prevLeg != null && prevLeg.PreJobChecksCompleted);
                }

                // Any leg not combining a collect start with a deliver finish clears the
                // collect-and-deliver flag.
                if (!(LegStructArray[Leg].fldStartAction.ToLower().Contains("collect") && LegStructArray[Leg].fldFinishAction.ToLower().Contains("deliver")))
                {
                    allJobsAreCollectDeliver = false;
                }

                // Progress held in an unsent outgoing leg report replaces the server's values, so
                // local actions survive a reload.
                UpdateLegWithCachedData(ref LegStructArray, Leg);

            }

            return LegStructArray;
        }

        public static void UpdateLegWithCachedData(ref TsStruct.LegStruct[] legStruct, int index)
        {
            var legReport = GetMostRecentLegReport(legStruct[index].fldDatabaseKey, legStruct[index].ID);
            if (legReport != null)
            {
                legStruct[index].fldStartOnSiteTimestamp = legReport.LegReportStr.fldStartOnSiteTimestamp;
                legStruct[index].fldStartCompleteTimestamp = legReport.LegReportStr.fldStartCompleteTimestamp;
                legStruct[index].fldFinishOnSiteTimestamp = legReport.LegReportStr.fldFinishOnSiteTimestamp;
                legStruct[index].fldFinishCompleteTimestamp = legReport.LegReportStr.fldFinishCompleteTimestamp;
                legStruct[index].fldPocString = legReport.LegReportStr.fldPocString;
                legStruct[index].fldPodString = legReport.LegReportStr.fldPodString;
                legStruct[index].fldContainerNumber = legReport.LegReportStr.fldContainerNumber;
                legStruct[index].fldSealNumber = legReport.LegReportStr.fldSealNumber;
                legStruct[index].fldCab = legReport.LegReportStr.fldCab;
                legStruct[index].fldTrailer = legReport.LegReportStr.fldTrailer;
                legStruct[index].fldPocStatus = legReport.LegReportStr.fldPocStatus;
                legStruct[index].fldPodStatus = legReport.LegReportStr.fldPodStatus;
                legStruct[index].fldPhotos = legReport.LegReportStr.fldPhotos;
                legStruct[index].fldAccepted = legReport.LegReportStr.fldAccepted;
            }
        }

        private static TsStruct.LegReport GetMostRecentLegReport(String databaseKey, int legKey)
        {
            TsStruct.LegReport legReport = null;

            // Parses every file in the outgoing leg-report folder. The last file, in GetFiles
            // order, whose database key (case-insensitive) and leg key both match is returned.
            if (TsCommunications.mbrOutgoingLegReportDirectory.Exists())
            {
                PlatformFile LegReportPath;
                string LegReportText;
                string[] LegReportPaths = TsCommunications.mbrOutgoingLegReportDirectory.GetFiles();

                foreach (string path in LegReportPaths)
                {
                    try
                    {
                        TsStruct.LegReport legReportFromFile = new TsStruct.LegReport();
                        LegReportText = null;

                        LegReportPath = new PlatformFile(path, false);
                        LegReportPath.OpenTextFileForRead();
                        LegReportText = LegReportPath.TextFileContents();
                        LegReportPath.Close();

                        if (!string.IsNullOrWhiteSpace(LegReportText))
                        {
                            legReportFromFile.DatabaseKey = TsResponseFormat.GetItem(ref LegReportText);
                            legReportFromFile.UserID = Convert.ToInt32(TsResponseFormat.GetItem(ref LegReportText));
                            legReportFromFile.LegKey = Convert.ToInt32(TsResponseFormat.GetItem(ref LegReportText));
                            legReportFromFile.LegReportStr = new TsStruct.LegReportStruct();
                            legReportFromFile.LegReportStr.fldStartOnSiteTimestamp = new PlatformDateTime(Int64.Parse(TsResponseFormat.GetItem(ref LegReportText)));
                            legReportFromFile.LegReportStr.fldStartCompleteTimestamp = new PlatformDateTime(Int64.Parse(TsResponseFormat.GetItem(ref LegReportText)));
                            legReportFromFile.LegReportStr.fldFinishOnSiteTimestamp = new PlatformDateTime(Int64.Parse(TsResponseFormat.GetItem(ref LegReportText)));
                            legReportFromFile.LegReportStr.fldFinishCompleteTimestamp = new PlatformDateTime(Int64.Parse(TsResponseFormat.GetItem(ref LegReportText)));
                            legReportFromFile.LegReportStr.fldPocString = TsResponseFormat.GetItem(ref LegReportText);
                            legReportFromFile.LegReportStr.fldPodString = TsResponseFormat.GetItem(ref LegReportText);
                            legReportFromFile.LegReportStr.fldContainerNumber = TsResponseFormat.GetItem(ref LegReportText);
                            legReportFromFile.LegReportStr.fldSealNumber = TsResponseFormat.GetItem(ref LegReportText);
                            legReportFromFile.LegReportStr.fldCab = TsResponseFormat.GetItem(ref LegReportText);
                            legReportFromFile.LegReportStr.fldTrailer = TsResponseFormat.GetItem(ref LegReportText);
                            legReportFromFile.LegReportStr.fldPocStatus = TsResponseFormat.GetItem(ref LegReportText);
                            legReportFromFile.LegReportStr.fldPodStatus = TsResponseFormat.GetItem(ref LegReportText);
                            legReportFromFile.LegReportStr.fldPhotos = TsResponseFormat.GetItem(ref LegReportText);
                            legReportFromFile.LegReportStr.fldAccepted = Convert.ToBoolean(TsResponseFormat.GetItem(ref LegReportText));
                            // Distance fields that cannot be read become "0" and are reported by
                            // diagnostic email, while missing email and barcode fields are
                            // ignored.
                            try
                            {
                                legReportFromFile.DistanceTracking = TsResponseFormat.GetItem(ref LegReportText);
                                legReportFromFile.DistanceQuality = TsResponseFormat.GetItem(ref LegReportText);
                            }
                            catch (Exception ex)
                            {
                                legReportFromFile.DistanceTracking = "0";
                                legReportFromFile.DistanceQuality = "0";
                                TsCommunications.QueueDiagnosticEmail(new TsPlatform.PlatformException(ex, ""));
                            }
                            try
                            {
                                legReportFromFile.LegReportStr.customerEmail = TsResponseFormat.GetItem(ref LegReportText);
                                legReportFromFile.LegReportStr.startBarcodes = TsResponseFormat.GetItem(ref LegReportText);
                                legReportFromFile.LegReportStr.finishBarcodes = TsResponseFormat.GetItem(ref LegReportText);
                            }
                            catch { }

                            if (legReportFromFile.DatabaseKey.ToLower() == databaseKey.ToLower() && legReportFromFile.LegKey == legKey)
                            {
                                legReport = legReportFromFile;
                            }
                        }
                    }
                    catch (Exception ex)
                    {
                        TsCommunications.QueueDiagnosticEmail(new TsPlatform.PlatformException(ex, ""));
                    }
                }
            }
            return legReport;
        }

        private static TsStruct.LegStruct GetLegStruct(int legID)
        {
            // A linear search by leg ID over the current array, returning null when the array is
            // null or holds no such leg.
            if (mbrLegs != null)
            {
                foreach (var leg in mbrLegs)
                {
                    if (leg.ID == legID)
                    {
                        return leg;
                    }
                }
            }
            return null;
        }


        // TsJobData.requiresPOD - jobStruct = the job structure.
        // Note: helper function in determining if a POD is required for a given job.
        public static bool requiresPOD(TsJobData.JobDataStructure jobStruct)
        {
            TsPlatform.PlatformArrayList<frmOnSite.enmPODMethod> PODTypes = new TsPlatform.PlatformArrayList<frmOnSite.enmPODMethod>();
            // POD types come from the letters after the first ':' of the lower-cased action: s
            // sign, l labels, d scan, p photo. "Deliver P:SD" gives "sd", that is sign and scan.
            // Other letters are ignored.
            if (jobStruct.Action.ToLower().IndexOf("p:") != -1)
            {
                foreach (char PODChar in jobStruct.Action.ToLower().Split(':')[1].ToString().ToCharArray())
                {
                    if (PODChar == 's')
                        PODTypes.Add(frmOnSite.enmPODMethod.Sign);
                    else if (PODChar == 'l')
                        PODTypes.Add(frmOnSite.enmPODMethod.Labels);
                    else if (PODChar == 'd')
                        PODTypes.Add(frmOnSite.enmPODMethod.Scan);
                    else if (PODChar == 'p')
                        PODTypes.Add(frmOnSite.enmPODMethod.Photo);
                }
            }
            else if (TsCommunications.DocumentScanningEnabled(PODTypes) || TsPlatform.PlatformApplication.CamScannerInstalled())
            {
                // Without POD codes, scanning is used when document scanning or the scanner app is
                // available, and a signature is used otherwise, unless the POD button is hidden.
                PODTypes.Add(frmOnSite.enmPODMethod.Scan);
            }
            else if(!TsCommunications.HidePODButton())
            {
                PODTypes.Add(frmOnSite.enmPODMethod.Sign);
            }

            // Add Barcode scanning if the company delivery notes need completing, ie. b:[..] in notes tab
            if (hasCompanySuppliedBarcodes(jobStruct) && !PODTypes.contains(frmOnSite.enmPODMethod.Labels))
            {
                // Notes carrying a "B:[" block always add label scanning.
                PODTypes.Add(frmOnSite.enmPODMethod.Labels);
            }

            string dummyStr = "";
            // A hidden POD button means no POD is ever required; otherwise mustGetPOD decides and
            // its message is discarded.
            return ((!TsCommunications.HidePODButton()))
                    ? mustGetPOD(jobStruct, PODTypes, ref dummyStr)
                    : false;
        } // requiresPOD

        public static bool isContainerHaulage(TsJobData.JobDataStructure jobStruct)
        {
            return jobStruct.ContainerHaulage;
        }

        public static bool IsContainerHaulage(TsJobData.JobDataStructure jobStruct)
        {
            return jobStruct.ContainerHaulage;
        }
        public static int NumJobsInWarningList()
        {
            return mbrJobsWarningList.Count;
        }

        public static JobDataStructure GetFirstJobInWarningList()
        {
            // Indexing an empty List throws, so callers check NumJobsInWarningList first.
            return mbrJobsWarningList[0];
        }

        public static bool IsOnSite()
        {
            return mbrIsOnSite;
        }

        public static bool IsDriverOnSiteAndStationary()
        {
            // True when the driver is off site and has been stationary for more than 5 minutes, or
            // on site and stationary for under 1 minute. It uses the cached mbrIsOnSite.
            return (!IsOnSite() && PlatformGps.Instance.getDriverStationaryMinutes() > 5) ||
                (IsOnSite() && PlatformGps.Instance.getDriverStationaryMinutes() < 1);
        }

        private static bool DriverWithinDistanceOfJob(double driverLat, double driverLon, JobDataStructure jobDataStuct)
        {

            // geofence distance in kilometres
            double warningDst = TsStateSettings.MobileGeofenceDistance;

            // Blank or "nk" coordinates count as outside the geofence.
            if (string.IsNullOrWhiteSpace(jobDataStuct.Latitude) ||
                string.IsNullOrWhiteSpace(jobDataStuct.Longitude) ||
                jobDataStuct.Latitude.ToLower().Equals("nk") ||
                jobDataStuct.Longitude.ToLower().Equals("nk"))
            {
                return false;
            }
            else
            {
                // Distance is in kilometres, matching the geofence setting, and the test is
                // strictly less than.
                Double calDst = TsPlatform.GeoCodeCalc.CalcDistance(driverLat, driverLon,
                        TsUtils.toDouble(jobDataStuct.Latitude), TsUtils.toDouble(jobDataStuct.Longitude), TsPlatform.GeoCodeCalcMeasurement.Kilometers);

                return (calDst < warningDst);
            }
        }

        public static bool DriverWithinDistanceOfOnSiteJobs()
        {
            PlatformGps gps = PlatformGps.Instance;
            foreach (JobDataStructure job in mbrJobsWarningList)
            {
                // The GPS position is read on each pass, and the result is true as soon as any job
                // in the warning list is within its geofence.
                if (DriverWithinDistanceOfJob(TsUtils.toDouble(gps.CurrentLatitude()), TsUtils.toDouble(gps.CurrentLongitude()), job))
                {
                    return true;
                }
            }
            return false;
        }
    } // TS_Job_Data_Class
}
