using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Text;
using Android.Content;
using Android.OS;
using Android.Preferences;

namespace NorreLio
{
    /// <summary>
    /// Settings live either in text files under the app's files directory or in the default shared
    /// preferences. Files are read again on every access, with no caching.
    /// </summary>
    public class LockdownSettings
    {
        /// <summary>
        /// The database key is the second line of the logon file. It is empty when the file has
        /// fewer than two lines.
        /// </summary>
        public static string Databasekey {
            get {
                List<string> logonlines = LockdownSettings.ReadTextFileToList(mCtrLogonFile);
                if (logonlines.Count >= 2) {
                    return logonlines[1];
                }
                return "";
            }
            // Other lines of the logon file are kept. With two or more lines the second is
            // replaced, with one line it is appended, and with none a three-line file is written:
            // an empty first line, the key, then the server host.
            set {
                List<string> logonlines = LockdownSettings.ReadTextFileToList(mCtrLogonFile);
                if (logonlines.Count >= 2)
                {
                    logonlines[1] = value;
                }
                else if (logonlines.Count == 1)
                {
                    logonlines.Add(value);
                }
                else {
                    logonlines.Add("");
                    logonlines.Add(value);
                    logonlines.Add("www1.zenvitec.example");
                }
                LockdownSettings.WriteToTextFile(logonlines, mCtrLogonFile);
            }
        }

        public static string CompanyLogo_ServerURL
        {
            get { return Prefs.GetString(mCompanyLogo_ServerURL_PrefKey, ""); }
            set { Editor.PutString(mCompanyLogo_ServerURL_PrefKey, value).Commit(); }
        }

        public static string CompanyLogo_LocalPath
        {
            // The path depends on the database key, so changing the key changes the path. For
            // example, key "K1" gives "<files dir>/NorreLio/K1.png".
            get { return String.Format("{0}/NorreLio/{1}.png", ExternalStorage, Databasekey); }
        }

        public static List<String> UnauthorisedProcesses
        {
            get
            {
                return ReadTextFileToList(mUnauthorisedProcessesFile);
            }
            set
            {
                WriteToTextFile(value, mUnauthorisedProcessesFile);
            }
        }

        /// <summary>
        /// Stored as a tick count in text. A missing or empty file reads as DateTime.MinValue, and
        /// non-numeric text makes long.Parse throw.
        /// </summary>
        public static DateTime UnauthorisedProcessesVersion
        {
            get
            {
                var text = ReadTextFile(mUnauthorisedProcessesVersionFile);
                if (!string.IsNullOrEmpty(text))
                {
                    return new DateTime(long.Parse(text));
                }
                else
                {
                    return DateTime.MinValue;
                }

            }
            set
            {
                WriteToTextFile(value.Ticks.ToString(), mUnauthorisedProcessesVersionFile);
            }
        }

        /// <summary>
        /// Each line is one App. An empty or missing file yields a single entry with an empty name
        /// and package "com.QuadaBex", so the list is never empty. Each read returns new objects,
        /// and edits persist only through the setter.
        /// </summary>
        public static List<App> Apps
        {
            get
            {
                List<String> StrAppsList = ReadTextFileToList(mAppsFile);
                List<App> AppsList = new List<App>();
                foreach (string StrApp in StrAppsList)
                {
                    AppsList.Add(new App(StrApp));
                }
                if (AppsList.Count < 1)
                {
                    AppsList.Add(new App("~com.QuadaBex~"));
                }
                return AppsList;
            }
            set
            {
                List<String> appslist = new List<string>();
                foreach (App app in value)
                {
                    appslist.Add(app.ToString());
                }

                WriteToTextFile(appslist, mAppsFile);
            }
        }

        public static DateTime Apps_Version
        {
            get
            {
                var text = ReadTextFile(mApps_VersionFile);
                if (!string.IsNullOrEmpty(text))
                {
                    return new DateTime(long.Parse(text));
                }
                else
                {
                    return DateTime.MinValue;
                }

            }
            set
            {
                WriteToTextFile(value.Ticks.ToString(), mApps_VersionFile);
            }
        }

        public static string ZenvitecAPK_LocalPath
        {
            get
            {
                return mZenvitecAPK_LocalPath;
            }
        }

        public static string ZenvitecAPK_ServerURL
        {
            get { return Prefs.GetString(mZenvitecAPK_ServerURL, ""); }
            set { Editor.PutString(mZenvitecAPK_ServerURL, value).Commit(); }
        }

        public static string Background_ColorHEX
        {
            get { return Prefs.GetString(mBackgroundColour_PrefKey, DefaultBackgroundColor); }
            set { Editor.PutString(mBackgroundColour_PrefKey, value).Commit(); }
        }

        /// <summary>
        /// The scheme follows legacy mode: http in legacy mode, https otherwise.
        /// </summary>
        public static string Server { get { return $"{(TelveTix.TsCommunications.IsLegacyMode() ? "http" : "https")}://www1.zenvitec.example"; } }
        public static string DownloadServer { get { return $"{(TelveTix.TsCommunications.IsLegacyMode() ? "http" : "https")}://download.zenvitec.example"; } }
        /// <summary>
        /// This flag is the existence of a marker file, and its content is ignored. True creates an
        /// empty file and false deletes it.
        /// </summary>
        public static bool UpdateModeEnabled
        {
            get
            {
                return (File.Exists(mUpdateModeFile));
            }
            set
            {
                if (value)
                {
                    if (!File.Exists(mUpdateModeFile)) {
                        File.CreateText(mUpdateModeFile);
                    }
                }
                else if (File.Exists(mUpdateModeFile))
                {
                    File.Delete(mUpdateModeFile);
                }
            }
        }
        public static bool PrivilegedUser
        {
            get
            {
                return (File.Exists(mPrivilegedUserFile));
            }
            set
            {
                if (value)
                {
                    if (!File.Exists(mPrivilegedUserFile))
                    {
                        File.CreateText(mPrivilegedUserFile);
                    }
                }
                else if (File.Exists(mPrivilegedUserFile))
                {
                    File.Delete(mPrivilegedUserFile);
                }
            }
        }
        public static bool SuperUser
        {
            get
            {
                return (File.Exists(mSuperUserFile));
            }
            set
            {
                if (value)
                {
                    if (!File.Exists(mSuperUserFile))
                    {
                        File.CreateText(mSuperUserFile);
                    }
                }
                else if (File.Exists(mSuperUserFile))
                {
                    File.Delete(mSuperUserFile);
                }
            }
        }
        /// <summary>
        /// Unlike the other flag setters, this one swallows IO errors.
        /// </summary>
        public static bool UserHasLoggedOnBefore
        {
            get
            {
                return File.Exists(mFirstLogonFile);
            }
            set
            {
                try
                {
                    if (value && !File.Exists(mFirstLogonFile))
                    {
                        File.CreateText(mFirstLogonFile);
                    }
                    else if (!value && File.Exists(mFirstLogonFile))
                    {
                        File.Delete(mFirstLogonFile);
                    }
                }
                catch { }
            }
        }
        /// <summary>
        /// With no file, the result is the tick count of this time yesterday taken as a span. That
        /// is roughly two thousand years, not zero.
        /// </summary>
        public static TimeSpan UnlockDuration
        {
            get
            {
                var unlockduration = ReadTextFile(mUnlockDurationFile);
                if (String.IsNullOrEmpty(unlockduration))
                {
                    var date = DateTime.Now;
                    date = date.AddDays(-1);
                    return new TimeSpan(date.Ticks);
                }
                else {
                    return new TimeSpan(long.Parse(unlockduration));
                }
            }
            set
            {
                WriteToTextFile(value.Ticks.ToString(), mUnlockDurationFile);
            }
        }

        public static DateTime CheckinTimestamp
        {
            // A missing key reads as DateTime.MinValue.
            get { return new DateTime(Prefs.GetLong(mCheckinTimestamp_PrefKey, DateTime.MinValue.Ticks)); }
            set { Editor.PutLong(mCheckinTimestamp_PrefKey, value.Ticks).Commit(); }
        }

        /// <summary>
        /// Fetched on every call. Editor starts a new edit each time, so every setter commits on
        /// its own.
        /// </summary>
        private static ISharedPreferences Prefs
        {
            get { return PreferenceManager.GetDefaultSharedPreferences(Android.App.Application.Context); }
        }

        private static ISharedPreferencesEditor Editor
        {
            get { return Prefs.Edit(); }
        }

        /// <summary>
        /// A missing file gives an empty list, never null.
        /// </summary>
        private static List<string> ReadTextFileToList(string file)
        {
            var lines = new List<string>();
            if (File.Exists(file))
            {
                using (var f = new StreamReader(file))
                {
                    string line;
                    while ((line = f.ReadLine()) != null)
                    {
                        lines.Add(line);
                    }
                }
            }
            return lines;
        }

        private static string ReadTextFile(string file)
        {
            var text = "";
            if (File.Exists(file))
            {
                using (var f = new StreamReader(file))
                {
                    text = f.ReadToEnd();
                }
            }
            return text;
        }

        private static void WriteToTextFile(List<string> lines, string file)
        {
            // Lines are joined with the platform newline and no trailing newline, so reading back
            // with ReadLine returns the same lines unless a value holds a newline. An empty list
            // writes an empty file, which reads back as zero lines.
            WriteToTextFile(string.Join(System.Environment.NewLine, lines), file);
        }

        /// <summary>
        /// Creates the parent directory and the file if needed. The StreamWriter then replaces the
        /// whole content.
        /// </summary>
        private static void WriteToTextFile(string str, string file)
        {
            if (!File.Exists(file))
            {
                var directory = Path.GetDirectoryName(file);
                if (!Directory.Exists(directory))
                {
                    Directory.CreateDirectory(directory);
                }
                File.Create(file).Dispose();
            }

            using (var f = new StreamWriter(file))
            {
                var directory = Path.GetDirectoryName(file);
                if (!Directory.Exists(directory))
                {
                    Directory.CreateDirectory(directory);
                }
                f.Write(str);
            }

        }

        /// <summary>
        /// This is the app's internal files directory.
        /// </summary>
        private static string ExternalStorage
        {
            get { return Android.App.Application.Context.FilesDir.AbsolutePath; }
        }

        /// <summary>
        /// These paths are built once when the class is first used, so the application context must
        /// exist by then.
        /// </summary>
        private static readonly string mCtrLogonFile = $"{ExternalStorage}/Zenvitec/CtrLogon.txt";

        private static readonly string mUnauthorisedProcessesFile = $"{ExternalStorage}/Zenvitec/LDV2/CtrUP.txt";
        private static readonly string mUnauthorisedProcessesVersionFile = $"{ExternalStorage}/Zenvitec/LDV2/CtrUPVersion.txt";

        private static readonly string mAppsFile = $"{ExternalStorage}/Zenvitec/LockdownApps.txt";
        private static readonly string mApps_VersionFile = $"{ExternalStorage}/Zenvitec/LockdownAppsVersion.txt";

        private static readonly string mZenvitecAPK_LocalPath = $"{ExternalStorage}/Zenvitec/ZenvitecUpdate/Update.apk";
        private static readonly string mUpdateModeFile = $"{ExternalStorage}/Zenvitec/LDV2/CtrUpdateMode.txt";
        private static readonly string mUnlockDurationFile = $"{ExternalStorage}/Zenvitec/Lockdown/CtrUnlockDuration.txt";
        private static readonly string mPrivilegedUserFile = $"{ExternalStorage}/Zenvitec/Lockdown/CtrPrivilegedUser.txt";
        private static readonly string mSuperUserFile = $"{ExternalStorage}/Zenvitec/Lockdown/CtrSuperUser.txt";
        private static readonly string mFirstLogonFile = $"{ExternalStorage}/Zenvitec/CtrFirstLogon.txt";
        private static readonly string mStoragePermissionMobileFile = $"{ExternalStorage}/Zenvitec" + "/Lockdown/CtrStoragePermissionMobile.txt";

        private static readonly String mZenvitecAPK_ServerURL = "zenvitecAPK";
        public const String DefaultBackgroundColor = "#000000";
        private static readonly String mBackgroundColour_PrefKey = "background_colour";
        private static readonly String mCompanyLogo_ServerURL_PrefKey = "companylogo_server";
        private static readonly String mCheckinTimestamp_PrefKey = "checkin_timestamp";

    }

    public class App: Java.Lang.Object
    {
        public string Name {get;set;}

        public string Package {get;set;}

        public string LocalIconPath { get; set; }

        public string RemoteIconPath { get; private set; }

        public App(string appdata)
        {
            var appsplit = appdata.Split('~');
            Name = appsplit[0];
            Package = appsplit[1];
            RemoteIconPath = appsplit[2];
            if (!string.IsNullOrEmpty(RemoteIconPath) && !RemoteIconPath.ToLower().StartsWith("http://"))
            {
                RemoteIconPath = $"http://{RemoteIconPath}";
            }
            if (appsplit.Length >= 4)
            {
                LocalIconPath = appsplit[3];
            }
        }

        /// <summary>
        /// Writes all four fields, so parsing the output gives back the same values because the
        /// prefixed remote path is not prefixed again. A null local path is written as empty.
        /// </summary>
        public override string ToString()
        {
            return $"{Name}~{Package}~{RemoteIconPath}~{LocalIconPath}";
        }
    }
}
