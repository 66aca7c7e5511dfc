using TsPlatform;

namespace TelveTix
{
    /// <summary>
    /// Process-wide static settings. Each keeps its initial value until assigned; every flag starts
    /// false except IsBatteryOptimised, which starts true.
    /// </summary>
    public static class TsStateSettings
    {
        /// <summary>
        /// Parameters used for the Scanner tunning values.
        /// They can be changed by the dev support to escalate scanner issues.
        /// Pattern: Float distance(100)~Int Area(25)~White whiteness(95)
        /// </summary>
        public static string NewScannerParams { get; set; } = "";

        /// <summary>
        /// set via appcentre, this determines wether the vehicle checks are done at logon
        /// </summary>
        public static bool SkipLogonVehicleChecks { get; set; } = false;

        /// <summary>
        /// If true, hides the odomoter value on the screen
        /// </summary>
        public static bool HideOdometer { get; set; } = false;

        /// <summary>
        /// If the value isn't empty, show new text in on site
        /// </summary>
        public static string DelayAdviceRenamed { get; set; } = "";

        /// <summary>
        /// If true, reverts to old pin logon screen instead of new number pad (with reason)
        /// </summary>
        public static bool OldPinLogon { get; set; } = false;

        /// <summary>
        /// If defined, then only these transportJobFolder integer values will be shown to the user
        /// </summary>
        public static string CustomJobIcons { get; set; } = "";

        /// <summary>
        /// Sets text for GDPR when it is required on webserver
        /// </summary>
        public static string GdprMessage { get; set; } = "";

        /// <summary>
        /// If true, removes the waiting for all jobs checks from the app
        /// </summary>
        public static bool OneJobAtATime { get; set; } = false;

        /// <summary>
        /// If true, require skipping defect photos on fail
        /// </summary>
        public static bool DefectPhotoRequired { get; set; } = false;

        /// <summary>
        /// If not zero, overrides mobile onsite warning distance in the Syrivo APP - values in Meters
        /// </summary>
        public static double OnsiteWarningMaxDistance { get; set; } = 0;

        /// <summary>
        /// Toggles whether on or off adjusment of sequence numbers redisplays the order of them
        /// </summary>
        public static bool AdjustSequenceNumberEnabled { get; set; } = false;

        /// <summary>
        /// Normal system check to say whether we want to report a fail, or new system check to say we want to report a fail, etc.
        /// </summary>
        public static TsTranslation.enumReportFailedTranslation ReportFailedTranslation { get; set; } = TsTranslation.enumReportFailedTranslation.NoReport;

        /// <summary>
        /// Distance which a user must be back at his last known planned timing POD before he is allowed to see the POD
        /// Requires systemDetermineOnSiteArrivals in the websetup table in Syrivo server to be set
        /// </summary>
        public static double MobileGeofenceDistance { get; set; } = 0;

        /// <summary>
        /// Overrides custom menu, IE per account with TelveTix
        /// </summary>
        public static string[] CustomMainMenu { get; set; } = { "Jobs", "Contacts", "Messages", "Logoff" };

        /// <summary>
        /// Disables "Load Edit" on job screen
        /// </summary>
        public static bool DisableLoadEdit { get; set; } = false;

        /// <summary>
        /// Force every vehicle to be nil defect
        /// </summary>
        public static bool UseNilDefects { get; set; } = false;

        /// <summary>
        /// Required regulations
        /// </summary>
        public static string[] RequiredRegulationChecks { get; set; } = { "" };

        /// <summary>
        /// Completes check after accident on full screen
        /// </summary>
        public static bool CompleteCheckAfterAccident { get; set; } = false;

        /// <summary>
        /// Show Planned Appointment times @TelveTix.frmPodSummaryPanel
        /// </summary>
        public static bool AlwaysShowPlannedAppointmentTimes { get; set; } = false;

        /// <summary>
        /// Lockdown, temporarily remove it to carry security checks
        /// </summary>
        public static bool TemporarilyUnlockLockdown { get; set; } = false;

        /// <summary>
        /// Flag to turn off Battery Optimsation check
        /// </summary>
        public static bool IsBatteryOptimised { get; set; } = true;

        /// <summary>
        /// Flag to use the STS check
        /// </summary>
        public static bool UseStsCheckDownload { get; set; } = false;
    }
}
