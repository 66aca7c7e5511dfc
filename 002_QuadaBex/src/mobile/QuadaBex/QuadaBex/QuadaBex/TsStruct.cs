/*
 * Declares the plain data shapes used across the app: logon and check reports, leg records and leg
 * progress reports, late and delay advices, holiday requests, messages and read receipts, sequence
 * changes, NAC, failed-translation and accident reports, a user status snapshot, and the
 * CheckTypes enum. Every field is public and writable. Apart from LegStruct's completion test and
 * the two ToString dumps, the types hold no logic and check no ranges, formats or nulls.
 * PlatformDateTime is a reference type, as the null-conditional call in LegStruct.ToString shows,
 * so any timestamp field left unset is null.
 */
using TsPlatform;
using static TelveTix.TsTimeManagement;
namespace TelveTix
{
    /// <summary>
    /// The class TsStruct contains type declarations for 'Structs' and 'Enums' used
    /// throughout the middleware.
    /// </summary>
    public static class TsStruct
    {
        /// <summary>
        /// Structure LogonReport holds the data used when logging a user onto the server.
        /// </summary>
        public class LogonReport
        {
            // Timestamp for the logon
            public PlatformDateTime LogonTimestamp;
            /// <summary>
            /// Odometer reading as a whole number; nothing here checks that it is non-negative or
            /// that it rises between logons.
            /// </summary>
            public int LogonOdometer;
            /// <summary>
            /// The version_string holds the current installed TS version. This allows the TS Server
            /// to determine if the user is running the latest version.
            /// </summary>
            public string VersionString;
            /// <summary>
            /// Cab and trailer are free-text identifiers. The same pair appears as Cab and Trailer
            /// on CheckReport and as fldCab and fldTrailer on both leg classes.
            /// </summary>
            public string Cab;
            public string Trailer;
            public string Summary;
            public string Signature;
            public string Results; // is a string of 1's and 0's denoting passes and failure
            /// <summary>
            /// One string rather than a list, so any per-defect times have to be packed into it and
            /// split out again by whoever reads it.
            /// </summary>
            public string DefectTimestamps;
            /// <summary>
            /// A separate flag that is not derived from Results here, so the two agree only if the
            /// caller sets them consistently.
            /// </summary>
            public bool Roadworthy;
            public string Categories;
            /// <summary>
            /// The user id is an int here, and also on LegReport, LateAdvice, DelayAdvice and
            /// HolidayInterfaceReq. NACReport, OutgoingMessage, AdjustSequenceNumber,
            /// FailedTranslationReport and AccidentClaimForm hold it as a string.
            /// </summary>
            public int UserID;
        }

        /// <summary>
        /// POD/POC reporting
        /// </summary>
        public class LegReportStruct
        {
            /// <summary>
            /// ID and LegGUID are two separate int keys, and nothing in this class links one to the
            /// other.
            /// </summary>
            public int ID;
            /// <summary>
            /// The four actual timestamps have the same names as LegStruct's fields. Each one is a
            /// reference and stays null until it is assigned.
            /// </summary>
            public PlatformDateTime fldStartOnSiteTimestamp; //POI / POD
            public PlatformDateTime fldStartCompleteTimestamp; //POC / POD
            public PlatformDateTime fldFinishOnSiteTimestamp; //POI / POD
            public PlatformDateTime fldFinishCompleteTimestamp; //POC /POD
            public string fldContainerNumber;
            public string fldSealNumber;
            public string fldPodString;   /* added for plain text Proof of Delivery records */
            public string fldPocString;   /* added for plain text Proof of Collection records */
            public int LegGUID;
            /// <summary>
            /// The actual finish coordinates are strings, like LegStruct's planned coordinates, so
            /// any numeric parsing is left to whoever reads them.
            /// </summary>
            public string fldActualFosLat;
            public string fldActualFosLon;
            public string fldCab;
            public string fldTrailer;
            /// <summary>
            /// None of this class's strings has an initializer, so an unset status or proof string
            /// here is null. In LegStruct the same fields start as "".
            /// </summary>
            public string fldPocStatus;
            public string fldPodStatus;
            public bool fldAccepted;
            /// <summary>
            /// A System.DateTime value rather than a PlatformDateTime, so it cannot be null and
            /// defaults to DateTime.MinValue.
            /// </summary>
            public System.DateTime fldETA;
            public string fldLateReason;
            public bool fldPreExec;
            public string fldPhotos;
            public string customerEmail;
            /// <summary>
            /// startBarcodes, finishBarcodes and postSignatureFeedback match LegStruct fields of
            /// the same names.
            /// </summary>
            public string startBarcodes;
            public string finishBarcodes;
            public string pin;
            public string postSignatureFeedback;
            /// <summary>
            /// Spelled lower-case here, while LegStruct, LegReport and the two advice classes use
            /// Server.
            /// </summary>
            public string server;
        }

        /// <summary>
        /// Holds one leg's planned start and finish details, container data, actual timestamps,
        /// proof and signatory text, barcodes and ordering. hasBeenCompleted and ToString are its
        /// only logic.
        /// </summary>
        public class LegStruct
        {
            public string fldDatabaseKey; /* added for loggin multiple webhosts */
            public string Server;  /* stored database actual server name */

            public int ID;
            public string fldJobNumber;
            public string fldLegLetter;
            /// <summary>
            /// An int key held as a plain number, with no link to any user object in this class.
            /// </summary>
            public int frkUser;
            /// <summary>
            /// Each planned date has a separate AM/PM string, and nothing here checks that string
            /// against the hour inside the timestamp.
            /// </summary>
            public PlatformDateTime fldStartDate; //TIMESTAMP
            public PlatformDateTime fldFinishDate; //TIMESTAMP
            public string fldStartAmPm;
            public string fldFinishAmPm;
            public PlatformDateTime fldStartOnSitePlanTime; //TIMESTAMP
            public PlatformDateTime fldStartCompletePlanTime; //TIMESTAMP
            public string fldStartName;
            public string fldStartShortName;
            public string fldStartStreet;
            public string fldStartCity;
            public string fldStartPostcode;
            /// <summary>
            /// Planned coordinates are kept as strings, and nothing checks that they parse as
            /// numbers.
            /// </summary>
            public string fldStartLat;
            public string fldStartLon;
            public string fldStartAction;
            public string fldStartReference;
            public string fldStartContactName;
            public string fldStartContactTel;
            public PlatformDateTime fldFinishOnSitePlanTime; //TIMESTAMP
            public PlatformDateTime fldFinishCompletePlanTime; //TIMESTAMP
            public string fldFinishName;
            public string fldFinishShortName;
            public string fldFinishStreet;
            public string fldFinishCity;
            public string fldFinishPostcode;
            public string fldFinishLat;
            public string fldFinishLon;
            public string fldFinishAction;
            public string fldFinishReference;
            public string fldFinishContactName;
            public string fldFinishContactTel;
            public string fldContainerNumber;
            public string fldContainerType;
            public string fldContainerState;
            /// <summary>
            /// The only timestamp that ToString reads through ?., so a null creation time prints as
            /// empty text.
            /// </summary>
            public PlatformDateTime fldCreationTimestamp; //TIMESTAMP
            public PlatformDateTime fldStartOnSiteTimestamp; //POI / POD
            public PlatformDateTime fldStartCompleteTimestamp; //POC / POD
            public PlatformDateTime fldFinishOnSiteTimestamp; //POI / POD
            /// <summary>
            /// This timestamp alone decides hasBeenCompleted.
            /// </summary>
            public PlatformDateTime fldFinishCompleteTimestamp; //POC /POD
            public string fldStartNotes;
            public string fldFinishNotes;
            public string fldLegNotes;
            public string fldPodString = "";   /* added for plain text Proof of Delivery records */
            public string fldPocString = "";   /* added for plain text Proof of Collection records */
            public string fldSealNumber = "";   /* added for plain text Proof of Collection records */
            public string fldShippingNotes;
            /// <summary>
            /// Note the lower-case f in fldShowfinishInInvoice. Code that matches fields by name
            /// must use it exactly as written.
            /// </summary>
            public bool fldShowStartInInvoice;
            public bool fldShowfinishInInvoice;
            public int LegGUID;
            public string fldVesselVoyage;
            public string fldPortOfDestination;
            /// <summary>
            /// A string, not a PlatformDateTime, so no date handling applies to it.
            /// </summary>
            public string fldVesselClosingTime;
            public string fldCab;
            public string fldTrailer;
            public string fldPocStatus = "";   /* added for plain text Proof of Collection records */
            public string fldPodStatus = "";   /* added for plain text Proof of Delivery records */
            public bool fldAccepted;
            public int frkSubContact;
            /// <summary>
            /// fldSubInvoice and fldSubCost are strings, so the cost is not numeric in this class.
            /// </summary>
            public string fldSubInvoice;
            public string fldSubCost;
            public string PocSignatory = "";   /* added for plain text Proof of Collection records */
            public string PodSignatory = "";   /* added for plain text Proof of Delivery records */
            public string fldPhotos;
            public bool hasNAC;
            /// <summary>
            /// An empty-string initializer, like the other fields given = "", means a freshly
            /// created LegStruct holds "" here rather than null.
            /// </summary>
            public string startBarcodes = "";
            public string finishBarcodes = "";
            public string postSignatureFeedback = "";
            /// <summary>
            /// ToString prints this field under the label customIcon.
            /// </summary>
            public string customJobIcon = "";
            /// <summary>
            /// An int that defaults to 0; AdjustSequenceNumber carries the same value as a string.
            /// </summary>
            public int fldSequenceNumber;
            public string fldStartLocNotes = "";
            public string fldFinishLocNotes = "";
            public bool PreJobChecksCompleted;

            /// <summary>
            /// Completed means the finish-complete timestamp has a year after 2008.
            /// </summary>
            public bool hasBeenCompleted
            {
                get
                {
                    // A finish-complete year of 2009 or later returns true. A year of 2008 or any
                    // earlier year returns false.
                    return fldFinishCompleteTimestamp.Year() > 2008;
                }
            }
            /// <summary>
            /// Builds a multi-line dump with one tab-indented "name : value" line per field,
            /// between a header and a footer that both repeat the leg ID and job number. The text
            /// starts with a newline and ends without one.
            /// </summary>
            public override string ToString()
            {
                var returnString = new System.Text.StringBuilder();

                // The leading \n puts the header on a line of its own when the dump is appended
                // after other text.
                returnString.Append(string.Format("\n-- Leg ID : {0} ----- Job Number : {1} ----\n", ID, fldJobNumber));
                // Concatenation treats null as empty, so a null field and a field set to "" print
                // the same in this dump.
                returnString.Append("\tfldDatabaseKey : " + fldDatabaseKey + "\n");
                returnString.Append("\tID : " + ID.ToString() + "\n");
                returnString.Append("\tfldJobNumber :" + fldJobNumber + "\n");
                returnString.Append("\tfldLegLetter : " + fldLegLetter + "\n");
                returnString.Append("\tfrkUser : " + frkUser.ToString() + "\n");
                // Dates print through ToLongDateString, so they take that method's long form
                // rather than a raw value.
                returnString.Append("\tfldStartDate : " + fldStartDate.ToLongDateString() + "\n");
                returnString.Append("\tfldFinishDate : " + fldFinishDate.ToLongDateString() + "\n");
                returnString.Append("\tfldStartAmPm : " + fldStartAmPm + "\n");
                returnString.Append("\tfldFinishAmPm : " + fldFinishAmPm + "\n");
                returnString.Append("\tfldStartOnSitePlanTime : " + fldStartOnSitePlanTime.ToLongDateString() + "\n");
                returnString.Append("\tfldStartCompletePlanTime : " + fldStartCompletePlanTime.ToLongDateString() + "\n");
                returnString.Append("\tfldStartName : " + fldStartName + "\n");
                returnString.Append("\tfldStartShortName : " + fldStartShortName + "\n");
                returnString.Append("\tfldStartStreet : " + fldStartStreet + "\n");
                returnString.Append("\tfldStartCity : " + fldStartCity + "\n");
                returnString.Append("\tfldStartPostcode : " + fldStartPostcode + "\n");
                returnString.Append("\tfldStartLat : " + fldStartLat + "\n");
                returnString.Append("\tfldStartLon : " + fldStartLon + "\n");
                returnString.Append("\tfldStartAction : " + fldStartAction + "\n");
                returnString.Append("\tfldStartReference : " + fldStartReference + "\n");
                returnString.Append("\tfldStartContactName : " + fldStartContactName + "\n");
                returnString.Append("\tfldStartContactTel : " + fldStartContactTel + "\n");
                returnString.Append("\tfldFinishOnSitePlanTime : " + fldFinishOnSitePlanTime.ToLongDateString() + "\n");
                returnString.Append("\tfldFinishCompletePlanTime : " + fldFinishCompletePlanTime.ToLongDateString() + "\n");
                returnString.Append("\tfldFinishName : " + fldFinishName + "\n");
                returnString.Append("\tfldFinishShortName : " + fldFinishShortName + "\n");
                returnString.Append("\tfldFinishStreet : " + fldFinishStreet + "\n");
                returnString.Append("\tfldFinishCity : " + fldFinishCity + "\n");
                returnString.Append("\tfldFinishPostcode : " + fldFinishPostcode + "\n");
                returnString.Append("\tfldFinishLat : " + fldFinishLat + "\n");
                returnString.Append("\tfldFinishLon : " + fldFinishLon + "\n");
                returnString.Append("\tfldFinishAction : " + fldFinishAction + "\n");
                returnString.Append("\tfldFinishReference: " + fldFinishReference + "\n");
                returnString.Append("\tfldFinishContactName : " + fldFinishContactName + "\n");
                returnString.Append("\tfldFinishContactTel : " + fldFinishContactTel + "\n");
                returnString.Append("\tfldContainerNumber : " + fldContainerNumber + "\n");
                returnString.Append("\tfldContainerType : " + fldContainerType + "\n");
                returnString.Append("\tfldContainerState : " + fldContainerState + "\n");
                // With ?., a null creation timestamp produces a null string, which the
                // concatenation turns into empty text. The other timestamps are called without ?.,
                // so a null in any of them depends on how ToLongDateString handles it.
                returnString.Append("\tfldCreationTimestamp : " + fldCreationTimestamp?.ToLongDateString() + "\n");
                returnString.Append("\tfldStartOnSiteTimestamp : " + fldStartOnSiteTimestamp.ToLongDateString() + "\n"); //POI / POD
                returnString.Append("\tfldStartCompleteTimestamp : " + fldStartCompleteTimestamp.ToLongDateString() + "\n"); //POC / POD
                returnString.Append("\tfldFinishOnSiteTimestamp : " + fldFinishOnSiteTimestamp.ToLongDateString() + "\n"); //POI / POD
                returnString.Append("\tfldFinishCompleteTimestamp : " + fldFinishCompleteTimestamp.ToLongDateString() + "\n"); //POC /POD
                returnString.Append("\tfldStartNotes : " + fldStartNotes + "\n");
                returnString.Append("\tfldFinishNotes : " + fldFinishNotes + "\n");
                returnString.Append("\tfldLegNotes : " + fldLegNotes + "\n");
                returnString.Append("\tfldPodString : " + fldPodString + "\n");   /* added for plain text Proof of Delivery records */
                returnString.Append("\tfldPocString : " + fldPocString + "\n");   /* added for plain text Proof of Collection records */
                returnString.Append("\tfldSealNumber : " + fldSealNumber + "\n");   /* added for plain text Proof of Collection records */
                returnString.Append("\tfldShippingNotes : " + fldShippingNotes + "\n");
                // Booleans print as True or False through bool.ToString.
                returnString.Append("\tfldShowStartInInvoice : " + fldShowStartInInvoice.ToString() + "\n");
                returnString.Append("\tfldShowfinishInInvoice : " + fldShowfinishInInvoice.ToString() + "\n");
                returnString.Append("\tLegGUID : " + LegGUID.ToString() + "\n");
                returnString.Append("\tfldVesselVoyage : " + fldVesselVoyage + "\n");
                returnString.Append("\tfldPortOfDestination : " + fldPortOfDestination + "\n");
                returnString.Append("\tfldVesselClosingTime : " + fldVesselClosingTime + "\n");
                returnString.Append("\tfldCab : " + fldCab + "\n");
                returnString.Append("\tfldTrailer : " + fldTrailer + "\n");
                returnString.Append("\tfldPocStatus : " + fldPocStatus + "\n");   /* added for plain text Proof of Collection records */
                returnString.Append("\tfldPodStatus : " + fldPodStatus + "\n");   /* added for plain text Proof of Delivery records */
                returnString.Append("\tfldAccepted : " + fldAccepted.ToString() + "\n");
                returnString.Append("\tfrkSubContact : " + frkSubContact.ToString() + "\n");
                returnString.Append("\tfldSubInvoice : " + fldSubInvoice + "\n");
                returnString.Append("\tfldSubCost : " + fldSubCost + "\n");
                returnString.Append("\tPocSignatory : " + PocSignatory + "\n");   /* added for plain text Proof of Collection records */
                returnString.Append("\tPodSignatory : " + PodSignatory + "\n");   /* added for plain text Proof of Delivery records */
                returnString.Append("\tfldPhotos : " + fldPhotos + "\n");
                returnString.Append("\thasNAC : " + hasNAC.ToString() + "\n");
                returnString.Append("\tstartBarcodes : " + startBarcodes + "\n");
                returnString.Append("\tfinishBarcodes : " + finishBarcodes + "\n");
                returnString.Append("\tpostSignatureFeedback : " + postSignatureFeedback + "\n");
                returnString.Append("\tcustomIcon : " + customJobIcon + "\n");
                returnString.Append("\tfldSequenceNumber : " + fldSequenceNumber.ToString() + "\n");
                returnString.Append("\tfldStartLocNotes : " + fldStartLocNotes + "\n");
                returnString.Append("\tfldFinishLocNotes : " + fldFinishLocNotes + "\n");
                returnString.Append("\tPreJobChecksCompleted : " + PreJobChecksCompleted.ToString() + "\n");
                // Unlike every line above, the footer has no trailing newline.
                returnString.Append(string.Format("-- END -- Leg ID : {0} ----- Job Number : {1} ----", ID, fldJobNumber));

                return returnString.ToString();
            }
        }

        /// <summary>
        /// Wraps a LegReportStruct with the database key, user id, leg key and server that go with
        /// it, plus two distance strings.
        /// </summary>
        public class LegReport
        {
            public string DatabaseKey;  /* added for db failover */
            public int UserID;
            public int LegKey;
            public LegReportStruct LegReportStr;
            public string DistanceTracking;
            public string DistanceQuality;
            public string Server;
        }

        /// <summary>
        /// Carries the same check fields as LogonReport (cab, trailer, signature, summary, results,
        /// defect timestamps, roadworthiness and categories), tied to a leg ID and an action, with
        /// its own odometer.
        /// </summary>
        public class CheckReport
        {
            public string Cab;
            public string Trailer;
            public string Signature;
            public string Summary;
            public string Results;
            public string DefectTimestamps;
            public bool Roadworthy;
            public string Categories;
            public int LegID;
            /// <summary>
            /// A free-text string. The CheckTypes enum below lists kinds of check, but this field
            /// does not use it.
            /// </summary>
            public string Action;
            public int Odometer;
        }

        /// <summary>
        /// A late notice for one leg: the new ETA as separate hour and minute ints, up to three
        /// reason strings, and the LegStartFinish string.
        /// </summary>
        public class LateAdvice
        {
            public string DatabaseKey;
            public int LegKey;
            /// <summary>
            /// Nothing limits EtaHour to 0–23 or EtaMinute to 0–59. For an ETA of 14:05, a caller
            /// sets EtaHour to 14 and EtaMinute to 5.
            /// </summary>
            public int EtaHour;
            public int EtaMinute;
            public string Reason1;
            public string Reason2;
            public string Reason3;
            public string LegStartFinish;
            /// <summary>
            /// Spelled Userkey with a lower-case k, while DelayAdvice uses UserKey.
            /// </summary>
            public int Userkey;
            public string Server;
        }

        /// <summary>
        /// A delay notice for one leg: the new ETD as hour and minute ints, two reason strings and
        /// a DelayNewName string.
        /// </summary>
        public class DelayAdvice
        {
            public string DatabaseKey;
            public int LegKey;
            /// <summary>
            /// Nothing limits these values either. An ETD of 09:30 is stored as 9 and 30.
            /// </summary>
            public int EtdHour;
            public int EtdMinute;
            public string Reason1;
            public string Reason2;
            public int UserKey;
            public string DelayNewName;
            public string Server;
        }

        /// <summary>
        /// The request type and period are free strings, and nothing checks them against the values
        /// the field docs list.
        /// </summary>
        public class HolidayInterfaceReq
        {
            /// <summary>
            /// Can be Holiday, HBreak or Sick
            /// </summary>
            public string HolidayReqType;
            /// <summary>
            /// An int, unlike the string user ids on the message and report classes.
            /// </summary>
            public int HolidayReqUserID;
            /// <summary>
            /// Start date of holiday, or break date
            /// </summary>
            public PlatformDateTime HolidayReqDate;
            /// <summary>
            /// Used to specify the Holiday period, can be AM or PM or NULL 
            /// </summary>
            public string HolidayReqReason;
        }

        /// <summary>
        /// Every field is a string apart from the isReadReceipt flag, including the user id and the
        /// message id.
        /// </summary>
        public class OutgoingMessage
        {
            public string EmailAddress;
            public string MessageText;
            public string UserId;
            public string DatabaseKey;
            public string LogonFullName;
            public bool isReadReceipt;

            public string MessageID;
        }

        /// <summary>
        /// Shares EmailAddress, MessageText, LogonFullName and MessageID with OutgoingMessage. It
        /// adds a timestamp and has no user id, database key or read-receipt flag.
        /// </summary>
        public class OutgoingMessageReadReceipt
        {
            public string EmailAddress;
            public string MessageText;
            public PlatformDateTime DateTimeStamp;
            public string LogonFullName;
            public string MessageID;
        }

        /// <summary>
        /// All three values are strings, while LegStruct holds the leg id and sequence number as
        /// ints, so moving a value between the two needs ToString or parsing.
        /// </summary>
        public class AdjustSequenceNumber
        {
            public string UserID;
            public string LegID;
            public string SequenceNumber;
        }

        /// <summary>
        /// Every field is a string, including the user and leg ids and the time on site, so no
        /// field here is parsed or checked.
        /// </summary>
        public class NACReport
        {
            public string DatabaseKey; /* added for db failover */
            public string UserID;
            public string Reason;
            public string Notes;
            public string LegID;
            public string TimeOnSite;

            /// <summary>
            /// A comma seperated list of notification numbers - should be prefixed with 'Call_Record_'
            /// </summary>
            public string callNumbers;

            /// <summary>
            /// A comma seperated list of times that the notification calls were made. It's up to the TS server to parse these into DateTimes.
            /// </summary>
            public string callTimes;

            /// <summary>
            /// A comma seperated list of durations that notification was displayed for in seconds - one for each call/call type/call recipient pair in the callNumbers list
            /// </summary>
            public string callDurations;
        }

        /// <summary>
        /// Every field is a string, including ReportTime, so the time format is whatever the
        /// producer writes.
        /// </summary>
        public class FailedTranslationReport
        {
            public string DatabaseKey;
            public string UserID;
            public string Language;
            public string Phrase;
            public string SoftwareVersion;
            public string ReportTime;
        }

        /// <summary>
        /// A flat accident claim record: time and place, conditions, own vehicle and driver, third
        /// party, witness, photo references, and the identifiers of linked accident and vehicle
        /// checks. Every field apart from PhotoCount is a string, so values such as EstimatedSpeed
        /// and PictureCount are never checked as numbers.
        /// </summary>
        public class AccidentClaimForm
        {
            public string DatabaseKey;

            public string UserID;

            /// <summary>
            /// Time and date are held as two separate strings rather than one timestamp.
            /// </summary>
            public string AccidentTime;
            public string AccidentDate;
            public string Registration; // This is called 'fldCab' in the 'fldAccidentfiles'
            public string Trailer;
            public string Location;
            public string Lighting;
            public string Atmospherics;
            public string RoadConditions;
            public string EstimatedSpeed;
            public string Responsible;
            public string AccidentDescription;
            /// <summary>
            /// PictureUID with PictureCount and PhotoUID with PhotoCount are two separate pairs,
            /// and ToString prints both.
            /// </summary>
            public string PictureUID;
            public string PictureCount;
            public string OwnDamage;
            public string ClaimType;
            public string TraficConditions;
            public string PolicePresent;
            public string PoliceDetails;

            public string OwnInjuries; // This is called 'fldInjuries' in the 'fldAccidentfiles'
            public string VehicleClass; // This is called 'fldStatus' in the 'fldAccidentfiles'
            public string DriverEnteredName;
            public string DriverDateOfBirth;
            public string Depot; // This is called 'fldBranch' in the 'fldAccidentfiles'
            public string LicenseNumber;

            // TP = Third Party 
            public string TPName;
            public string TPAddress;
            public string TPTelephone;
            public string TPVehicleMake;
            public string TPVehicleModel;
            public string TPVehicleRegistration;
            public string TPNumberOfOccupants;
            public string TPDamageLocations;
            public string TPDamageTypes;
            public string TPNameOfOccupants;
            public string TPInsurer;
            public string TPPolicyNumber;

            public string TPInjuries;

            /// <summary>
            /// Holds one witness only: a name, a telephone number and an address.
            /// </summary>
            public string WitnessName;
            public string WitnessTelephone;
            public string WitnessAddress;

            public int PhotoCount;
            public string PhotoUID;

            public string AccidentCheckIdentifier;
            public string VehicleCheckIdentifier;

            /// <summary>
            /// Prints one "name : value" line per field. OwnInjuries, VehicleClass,
            /// DriverEnteredName, DriverDateOfBirth, LicenseNumber and TPInjuries are not included,
            /// so they never appear in this output, and null fields print as empty text.
            /// </summary>
            public override string ToString()
            {
                var returnString = new System.Text.StringBuilder();

                returnString.Append("DatabaseKey : " + DatabaseKey + "\n");

                returnString.Append("UserID : " + UserID + "\n");

                returnString.Append("AccidentTime : " + AccidentTime + "\n");
                returnString.Append("AccidentDate : " + AccidentDate + "\n");
                returnString.Append("Registration : " + Registration + "\n");
                returnString.Append("Trailer : " + Trailer + "\n");
                returnString.Append("Location : " + Location + "\n");
                returnString.Append("Lighting : " + Lighting + "\n");
                returnString.Append("Atmospherics : " + Atmospherics + "\n");
                returnString.Append("RoadConditions : " + RoadConditions + "\n");
                returnString.Append("EstimatedSpeed : " + EstimatedSpeed + "\n");
                // Responsible is printed under the label Responsable.
                returnString.Append("Responsable : " + Responsible + "\n");
                returnString.Append("AccidentDescription : " + AccidentDescription + "\n");
                returnString.Append("PictureUID : " + PictureUID + "\n");
                returnString.Append("PictureCount : " + PictureCount + "\n");
                returnString.Append("OwnDamage : " + OwnDamage + "\n");
                returnString.Append("ClaimType : " + ClaimType + "\n");
                returnString.Append("TraficConditions : " + TraficConditions + "\n");
                returnString.Append("PolicePresent : " + PolicePresent + "\n");
                returnString.Append("PoliceDetails : " + PoliceDetails + "\n");

                returnString.Append("Depot : " + Depot + "\n");

                returnString.Append("TPName : " + TPName + "\n");
                returnString.Append("TPAddress : " + TPAddress + "\n");
                returnString.Append("TPTelephone : " + TPTelephone + "\n");
                returnString.Append("TPVehicleMake : " + TPVehicleMake + "\n");
                returnString.Append("TPVehicleModel : " + TPVehicleModel + "\n");
                returnString.Append("TPVehicleRegistration : " + TPVehicleRegistration + "\n");
                returnString.Append("TPNumberOfOccupants : " + TPNumberOfOccupants + "\n");
                returnString.Append("TPDamageLocations : " + TPDamageLocations + "\n");
                returnString.Append("TPDamageTypes : " + TPDamageTypes + "\n");
                returnString.Append("TPNameOfOccupants : " + TPNameOfOccupants + "\n");
                returnString.Append("TPInsurer : " + TPInsurer + "\n");
                returnString.Append("TPPolicyNumber : " + TPPolicyNumber + "\n");

                returnString.Append("WitnessName : " + WitnessName + "\n");
                returnString.Append("WitnessTelephone : " + WitnessTelephone + "\n");
                returnString.Append("WitnessAddress : " + WitnessAddress + "\n");

                // PhotoCount is the only int in the output, formatted through string.Format. A
                // value of 3 prints as "PhotoCount : 3".
                returnString.Append(string.Format("PhotoCount : {0}\n", PhotoCount));
                returnString.Append("PhotoUID : " + PhotoUID + "\n");

                returnString.Append("AccidentCheckIdentifier: " + AccidentCheckIdentifier + "\n");
                returnString.Append("VehicleCheckIdentifier: " + VehicleCheckIdentifier + "\n");

                return returnString.ToString();
            }
        }

        /// <summary>
        /// A struct, unlike the classes above, so assigning it or passing it copies every field,
        /// and changing a copy leaves the original as it was. Its PlatformDateTime fields are
        /// references, so copies share the same timestamp objects.
        /// </summary>
        public struct UserStatusReportStruct
        {
            public PlatformDateTime fldReportTimestamp;
            public PlatformDateTime fldReceivedTimestamp;
            /// <summary>
            /// These ints default to 0 in a new or default struct.
            /// </summary>
            public int fldLegInProgress1;
            public int fldEstimatedLegInProgress;
            public int fldLegInProgress2;
            /// <summary>
            /// Defaults to the enum's zero value when the struct is not fully set.
            /// </summary>
            public enmTachoStates fldTachoState;
            public string fldGpsStatus;
            /// <summary>
            /// Position, heading and speed are strings, while fldAccuracy alone is a double.
            /// </summary>
            public string fldLatitude;
            public string fldLongitude;
            public string fldDirection;
            public string fldSpeed;
            public string fldCab;
            public string fldTrailer;
            public double fldAccuracy;
            public string fldSatelliteStatus;

            /// <summary>
            /// The distance figures are strings, like LegReport's DistanceTracking and
            /// DistanceQuality.
            /// </summary>
            public string DistanceToday;
            public string DistanceLeg;
            public string DistanceQualityToday;
            public string DistanceQualityLeg;
        }
    }

    /// <summary>
    /// Declared directly in the namespace, outside TsStruct. With no explicit values the members
    /// number 0 to 6 in declaration order (Logon is 0, Accident is 6), so inserting or reordering
    /// members changes the number that any stored or sent value maps to.
    /// </summary>
    public enum CheckTypes
    {
        Logon,
        Logoff,
        Equipment,
        PreJob,
        JobCompletion,
        Regulation,
        Accident
    }
}
