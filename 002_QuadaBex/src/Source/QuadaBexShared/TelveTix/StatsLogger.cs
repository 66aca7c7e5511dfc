using System;
using System.Collections.Generic;
using System.Linq;
using TsPlatform;
using static TsPlatform.PlatformDirectory;
using static TsPlatform.PlatformFile;

namespace TelveTix
{
    //------------------------------------------------------------------------------

    //Static class to log traffic stats per network interface and application

    //------------------------------------------------------------------------------

    public class StatsLogger
    {
        //*** Attributes ***

        //Capture status
        private static bool mbrCaptureInProgress = false;
        /// <summary>
        /// Threads coordinate through this flag and mbrCaptureInProgress, both plain bools polled
        /// with Sleep. Only the network change thread sets this one; OnActiveNetworkChanged blocks
        /// its caller while it is true.
        /// </summary>
        public static bool mbrNetworkChangeInProgress = false;
        //Location of log files
        private static PlatformDirectory mLogDirectory;

        //Log file in use
        private static PlatformFile mCurrentLogFile;

        //Captured app info
        private static List<AppInfo> mApps = new List<AppInfo>();

        //Mobile network interface
        private static NetworkInterface mMobileInterface = new NetworkInterface();

        //WiFi network interface
        private static NetworkInterface mWifiInterface = new NetworkInterface();

        //*** METHODS ***

        //Public ---
        
        //Initialises static class
        public static void Initialise(string masterLogsDirectory)
        {
            //Log
            Log("Initialising", false);

            //Set stats log directory
            mLogDirectory = new PlatformDirectory(masterLogsDirectory + "/Traffic Stats");

            //Log
            Log("Initialisation complete", false);
        }

        //Starts a capture
        public static void Start()
        {
            //Log
            Log("Starting", false);

            //Create capture thread
            new System.Threading.Thread(new System.Threading.ThreadStart(() =>
            {
                //Wrap the thread
                try
                {
                    //Clean up old log directories
                    CleanUp();

                    //Resotore current usage
                    RestoreUsage();

                    //First capture
                    Capture();
                }
                catch (Exception ex)
                {
                    //Log
                    Log(ex.Message + " " + ex.StackTrace, false);
                }
            })).Start();

            //Capture every minute
            TsSystemTimers.BackgroundTimer.SixtySecondTick.AddEventHandler(new CaptureTick(), null);

            //Follow changes of the active network
            PlatformNetworkStatus.ACTIVE_NETWORK_CHANGED += OnActiveNetworkChanged;

            //Log
            Log("Started", false);
        }

        //Returns a boolean representing whether a given log is valid or not
        public static bool IsValidLog(PlatformFile file)
        {
            //Open the file
            file.OpenTextFileForRead();

            //Read the file contents
            var contents = file.TextFileContents().Trim();

            //Split into lines
            var lines = contents.Split('\n');

            //Close the file
            file.Close();

            //Return true if the log has data, at least two lines and a first line without ':'
            return contents != "" && lines.Length >= 2 && !lines[0].Contains(":");
        }

        //Resotres usage of today's log file
        public static void RestoreUsage()
        {
            //Find log file for the current day
            mCurrentLogFile = TsLogger.GetTodaysLogFile(mLogDirectory);

            //If log file exists
            if (mCurrentLogFile.Exists())
            {
                //Log
                Log("Restoring usage", false);

                //Load usage from it
                LoadUsageFromFile(mCurrentLogFile.GetFullPathName(), ref mApps, ref mMobileInterface, ref mWifiInterface);
            }
        }

        //Waits for a capture to be in progress and then sumbits usage to the log
        public static void Commit()
        {
            //Log
            Log("Committing", false);

            //If in progress
            if (mbrCaptureInProgress)
            {
                //Log
                Log("Capture in progress- waiting", false);

                //While capture is in progress
                while (mbrCaptureInProgress)
                {
                    //Wait 1 second
                    System.Threading.Thread.Sleep(1000);
                }
            }

            //Log
            Log("Commit complete", false);
        }

        //Total mobile usage
        public static void MobileUsageToday(ref long totalUsage, ref long zenvitecUsage)
        {
            //Create empty network interfaces
            NetworkInterface mobileInterface = new NetworkInterface(), wifiInterface = new NetworkInterface();

            //Create empty apps
            List<AppInfo> apps = new List<AppInfo>();

            //Load from the file
            LoadUsageFromFile(mCurrentLogFile.GetFullPathName(), ref apps, ref mobileInterface, ref wifiInterface);

            //Usage from today
            totalUsage = mobileInterface.TotalUsage;

            //Zenvitec usage today
            zenvitecUsage = apps.Where(a => a.Name.ToLower().Contains("zenvitec")).ToList().Sum(a2 => a2.TotalMobileUsage);
        }

        //Returns usage by apps during a period represented by a start and end date
        public static void UsageForDate(PlatformDateTime startDate, PlatformDateTime endDate, ref List<AppInfo> apps, ref NetworkInterface mobileInterface, ref NetworkInterface wifiInterface)
        {
            //While in progress
            while (mbrCaptureInProgress)
            {
                //Wait
                System.Threading.Thread.Sleep(2000);
            }
            
            //If the stats directory exists
            if (mLogDirectory.Exists())
            {
                //If an end date is not provided
                if (endDate == null)
                {
                    //End on the start date, so only that day's log counts
                    endDate = startDate;
                }

                //Load apps
                LoadUsageFromFile(mLogDirectory.GetFilesWithExtension("*.txt"), startDate, endDate, ref apps, ref mobileInterface, ref wifiInterface);
            }
        }

        //Returns log file for a particular date
        public static PlatformFile LogFileForDate(PlatformDateTime date)
        {
            //Null file reference
            PlatformFile file = null;

            //If the stats directory exists
            if (mLogDirectory.Exists())
            {
                //For each log file
                foreach (var filePath in mLogDirectory.GetFilesWithExtension("*.txt"))
                {
                    //Create format
                    var log = new PlatformFile(filePath);

                    //Split into date values
                    var yearMonthDate = log.GetFilenameWithoutExtension().Split(".".ToCharArray());

                    //Create particular date
                    var logDate = new PlatformDateTime(int.Parse(yearMonthDate[0]), int.Parse(yearMonthDate[1]), int.Parse(yearMonthDate[2]));

                    //If this is the right date
                    if (date.Date().Ticks() == logDate.Date().Ticks())
                    {
                        //Store the file
                        file = log;

                        //Exit the loop
                        break;
                    }
                }
            }

            //Return file
            return file;
        }

        //Returns current log file
        public static PlatformFile CurrentLogFile()
        {
            //Return
            return mCurrentLogFile;
        }

        //Returns all log files
        public static string[] Logs()
        {
            //Return
            return new string[0];
        }

        //Returns IMSI from given file
        public static string ReadIMSI(PlatformFile file)
        {
            //Open file
            file.OpenTextFileForRead();

            //Read item
            var lines = file.TextFileContentArray();

            //Close file
            file.Close();

            //Return IMSI
            return lines[0].Split('|')[0];
        }

        //Returns IMEI from given file
        public static string ReadIMEI(PlatformFile file)
        {
            //Open file
            file.OpenTextFileForRead();

            //Read item
            var lines = file.TextFileContentArray();

            //Close file
            file.Close();

            //Return IMEI
            return lines[0].Split('|')[1];
        }

        //Returns database key from file
        public static string ReadDatabasekey(PlatformFile file)
        {
            //Open file
            file.OpenTextFileForRead();

            //Read item
            var lines = file.TextFileContentArray();

            //Close file
            file.Close();

            //Return database key
            return lines[0].Split('|')[4];
        }

        //Returns whetherRx and Tx are being logged
        public static bool LoggingInProgress()
        {
            //Return
            return mbrCaptureInProgress;
        }

        //Returns the number of applications currently captured
        public static int AppCount()
        {
            //Return
            return mApps.Count;
        }

        //Private ---

        //Handles a change of the active network
        private static void OnActiveNetworkChanged(TsPlatform.PlatformNetworkStatus.enmConnection activeConnection)
        {
            //Log
            Log("Active network changed : " + activeConnection.ToString(), false);

            //If a network change is already in progress
            if (mbrNetworkChangeInProgress)
            {
                //Log
                Log("Network change already in progress- waiting", false);

                //While the network change is in progress
                while (mbrNetworkChangeInProgress)
                {
                    //Wait
                    System.Threading.Thread.Sleep(2000);
                }
            }

            //Create network change thread
            new System.Threading.Thread(new System.Threading.ThreadStart(() =>
            {
                //A network change has started
                mbrNetworkChangeInProgress = true;

                // The network change thread keeps mbrNetworkChangeInProgress set until any running
                // capture has finished.
                try
                {
                    //If a capture is in progress
                    if (mbrCaptureInProgress)
                    {
                        //Log
                        Log("Capture in progress- waiting", false);

                        //While capture is in progress
                        while (mbrCaptureInProgress)
                        {
                            //Wait
                            System.Threading.Thread.Sleep(2000);
                        }
                    }
                }
                catch (Exception ex)
                {
                    //Log
                    Log(ex.Message + Environment.NewLine + ex.StackTrace, false);
                }

                //The network change has finished
                mbrNetworkChangeInProgress = false;
            })).Start();
        }

        //Captures usage on the active network
        private static void Capture()
        {
            //A capture is in progress
            mbrCaptureInProgress = true;

            // The catch swallows every failure, so mbrCaptureInProgress is always cleared
            // afterwards and waiters in Commit and UsageForDate cannot hang on a failed capture.
            try
            {
                //If the day has changed since the current log file was set
                var todaysLogFile = TsLogger.GetTodaysLogFile(mLogDirectory);
                // A null current file means RestoreUsage has not run yet, so no day change is
                // detected on that pass.
                if (mCurrentLogFile != null && todaysLogFile.GetFullPathName() != mCurrentLogFile.GetFullPathName())
                {
                    //Start the new day's log with empty totals, keeping the interface start values
                    mCurrentLogFile = todaysLogFile;
                    // App totals start empty for the new day, so yesterday's figures are not
                    // carried into today's file.
                    mApps = new List<AppInfo>();
                    // The last counter readings are kept as start values, so the next delta
                    // continues from them instead of being dropped as a new baseline.
                    mMobileInterface = new NetworkInterface { StartRx = mMobileInterface.StartRx, StartTx = mMobileInterface.StartTx };
                    mWifiInterface = new NetworkInterface { StartRx = mWifiInterface.StartRx, StartTx = mWifiInterface.StartTx };
                    // If today's file already exists, its saved totals are loaded on top of the
                    // emptied state.
                    if (mCurrentLogFile.Exists()) LoadUsageFromFile(mCurrentLogFile.GetFullPathName(), ref mApps, ref mMobileInterface, ref mWifiInterface);
                }

                //Submit the traffic stats
                SubmitUsage(PlatformNetworkStatus.GetAppTrafficStats(), PlatformNetworkStatus.GetActiveNetwork() == PlatformNetworkStatus.enmConnection.Mobile);
            }
            catch (Exception ex)
            {
                //Log
                Log(ex.Message + " " + ex.StackTrace, false);
            }

            //The capture has finished
            mbrCaptureInProgress = false;
        }

        /// <summary>
        /// Runs a capture on every sixty-second background tick registered in Start.
        /// </summary>
        private class CaptureTick : TsEvent.EventHandler
        {
            public override void EventFired()
            {
                Capture();
            }
        }

        //Sumbit app usage to the log
        private static void SubmitUsage(List<string> stats, bool isMobile)
        {
            //Counter
            int i = 0;

            //For each line in the contents
            foreach (var stat in stats)
            {
                //Increment i
                i++;

                //Depending on i's value
                //First -> Mobile
                if (i == 1 & isMobile)
                {
                    //Split values
                    var values = stat.Split(':');

                    //Process values
                    Int64 rx = Int64.Parse(values[0]);
                    // The first stats line is the mobile counters as "rx:tx". It is only used when
                    // the active network is mobile.
                    Int64 tx = Int64.Parse(values[1]);

                    //Submit to mobile network interface
                    mMobileInterface.SubmitUsage(rx, tx);
                }
                //Second -> Wifi
                else if (i == 2 && !isMobile)
                {
                    //Split values
                    var values = stat.Split(':');

                    //Process values
                    Int64 rx = Int64.Parse(values[0]);
                    // The second line is the WiFi counters as "rx:tx". Only the line for the
                    // active network is submitted, so the idle interface keeps its old start
                    // values.
                    Int64 tx = Int64.Parse(values[1]);

                    //Submit to WiFi network interface
                    mWifiInterface.SubmitUsage(rx, tx);
                }
                //Every other value -> App usage
                else if (i > 2)
                {
                    //Split values
                    var theData = stat.Split(':');

                    //Process values
                    Int32 pid = Int32.Parse(theData[0]);
                    // App lines are "pid:name:rx:tx", and the name may itself contain ':'. For
                    // example, "123:a:b:500:600" gives pid 123, name "a:b", rx 500 and tx 600.
                    String name = String.Join(":", theData, 1, theData.Length - 3);
                    Int64 rx = Int64.Parse(theData[theData.Length - 2]);
                    Int64 tx = Int64.Parse(theData[theData.Length - 1]);

                    //Store app info
                    //Find an app info with the same name in apps
                    AppInfo newInfo = mApps.SingleOrDefault(o => o.Name == name);

                    //If app info exists
                    if (newInfo != null)
                    {
                        // Apps are keyed by name, so the pid stored is the one seen first.
                        // SingleOrDefault throws if two entries share a name; the load path merges
                        // duplicates to keep names unique.
                        newInfo.SubmitUsage(rx, tx, isMobile);
                    }
                    //If app info doesn't exist
                    else
                    {
                        //Create an app info instance
                        newInfo = new AppInfo(name, pid);

                        //Submit rx and tx
                        newInfo.SubmitUsage(rx, tx, isMobile);

                        //Add an app info to the apps list
                        mApps.Add(newInfo);
                    }
                }
            }
            
            //Save data
            SaveUsage();
        }

        //Submits final usage and resets per-application usage data
        private static void FinaliseAppUsage(List<string> stats)
        {
            //Create a dummy connection
            var connection = TsPlatform.PlatformNetworkStatus.enmConnection.None;

            //Counter
            int i = 0;

            //For each line in the contents
            foreach (var stat in stats)
            {
                //Increment i
                i++;

                //Ignore system usage values
                if (i != 1 && i != 2)
                {
                    //First 2 values are the same for mobile and wifi- they are the interface receive and transmit
                    if (i > 2)
                    {
                        //Split values
                        var theData = stat.Split(':');

                        //Process values
                        String name = theData[1];
                        // Here an app line is read as exactly four fields: pid, name, rx and tx.
                        Int64 rx = Int64.Parse(theData[2]);
                        Int64 tx = Int64.Parse(theData[3]);

                        //Find an app info with the same name in apps
                        AppInfo newInfo = mApps.SingleOrDefault(o => o.Name == name);

                        //If app info exists
                        if (newInfo != null)
                        {
                            //Submit usage
                            newInfo.SubmitUsage(rx, tx, newInfo.LastSubmitIsMobile());

                            //Reset the usage collection instance
                            newInfo.Reset();

                            //Check for hit connection
                            if (newInfo.LastSubmitIsMobile())
                            {
                                // The connection comes from the last matching app line in the
                                // list, so later lines override earlier ones.
                                connection = TsPlatform.PlatformNetworkStatus.enmConnection.Mobile;
                            }
                            else if (!newInfo.LastSubmitIsMobile())
                            {
                                // A connection is only set after a matching third or later line,
                                // so stats[1] exists whenever WiFi is chosen below.
                                connection = TsPlatform.PlatformNetworkStatus.enmConnection.WiFi;
                            }
                        }
                    }
                }
            }

            //If there was at least one per-application usage
            if (stats.Count > 0)
            {
                //Submit system usage to the relevant network interface
                //If a connection was detected
                if (connection == TsPlatform.PlatformNetworkStatus.enmConnection.Mobile)
                {
                    //Split values
                    var values = stats[0].Split(':');

                    //Submit to mobile network interface
                    mMobileInterface.SubmitUsage(Int64.Parse(values[0]), Int64.Parse(values[1]));

                    //Set the start values to -1 to denote a pause in log submission
                    mMobileInterface.ResetStartRxAndStartTx();
                }
                else if (connection == TsPlatform.PlatformNetworkStatus.enmConnection.WiFi)
                {
                    //Split values
                    var values = stats[1].Split(':');

                    //Submit to wifi network interface
                    mWifiInterface.SubmitUsage(Int64.Parse(values[0]), Int64.Parse(values[1]));

                    //Set the start values to -1 to denote a pause in log submission
                    mWifiInterface.ResetStartRxAndStartTx();
                }
            }
            
            //Save data
            SaveUsage();
        }

        //Saves usage to current log file
        private static void SaveUsage()
        {
            //If there is data to save
            if (mApps.Count > 0)
            {
                //Write usage for today to the file
                WriteUsageToFile(mCurrentLogFile, mApps, mMobileInterface, mWifiInterface);
            }
        }

        //Gets usage between a start date and end date
        private static void LoadUsageFromFile(string[] logs, PlatformDateTime startDate, PlatformDateTime endDate, ref List<AppInfo> apps, ref NetworkInterface mobileInterface, ref NetworkInterface wifiInterface)
        {
            //Stores usage for interfaces
            Int64 mobileRx = 0, mobileTx = 0, wifiRx = 0, wifiTx = 0;

            //For each log file
            foreach (var logfile in logs)
            {
                //Open the logfile
                PlatformFile log = new PlatformFile(logfile);

                //Split into date values
                var yearMonthDate = log.GetFilenameWithoutExtension().Split(".".ToCharArray());

                //Create particular date
                var logDate = new PlatformDateTime(Int32.Parse(yearMonthDate[0]), Int32.Parse(yearMonthDate[1]), Int32.Parse(yearMonthDate[2]));

                //Check if the file is in the correct date range
                if (PlatformDateTime.InRange(logDate, startDate, endDate, true))
                {
                    //Stores ID info
                    var imsi = ""; var imei = ""; var version = ""; var databasekey = "";

                    //Whether or not device is locked
                    var deviceLocked = false;

                    //Create dummy interfaces
                    NetworkInterface mobile = new NetworkInterface(), wifi = new NetworkInterface();                    

                    //Load usage from file
                    LoadUsageFromFile(logfile, ref imsi, ref imei, ref deviceLocked, ref version, ref databasekey, ref apps, ref mobile, ref wifi);

                    //Sumbit usage
                    //Rx
                    mobileRx += mobile.BytesReceived;
                    // Interface totals are summed over every file in the range, while app entries
                    // accumulate in the caller's list and are merged by name.
                    mobileTx += mobile.BytesTransmitted;
                    wifiRx += wifi.BytesReceived;
                    wifiTx += wifi.BytesTransmitted;
                }
            }

            //Store network interfaces
            mobileInterface = new NetworkInterface(mobileRx, mobileTx);
            // The two-value constructor leaves the start values at -1, so these results carry
            // totals only.
            wifiInterface = new NetworkInterface(wifiRx, wifiTx);
        }

        //Loads from file
        private static void LoadUsageFromFile(string filepath, ref List<AppInfo> apps, ref NetworkInterface mobileInterface, ref NetworkInterface wifiInterface)
        {
            //Create extra references
            string imsi = "", imei = "", version = "", databasekey = "";
            // The ID fields are read but discarded by this overload.
            bool deviceLocked = false;

            //Load usage from file
            LoadUsageFromFile(filepath, ref imsi, ref imei, ref deviceLocked, ref version, ref databasekey, ref apps, ref mobileInterface, ref wifiInterface);
        }
        
        //Overload that returns extra IDs
        private static void LoadUsageFromFile(string filepath, ref string IMSI, ref string IMEI, ref bool deviceLocked, ref string version, ref string databsekey, ref List<AppInfo> apps, ref NetworkInterface mobileInterface, ref NetworkInterface wifiInterface)
        {
            //The contents
            string[] contents = null;

            //Read contents
            PlatformFile file = new PlatformFile(filepath);

            //Open file
            file.OpenTextFileForRead();

            //Read item
            contents = file.TextFileContentArray();

            //Close file
            file.Close();

            //Counter
            int i = 0;

            //For each line in the contents
            foreach (var line in contents)
            {
                //Increment i
                i = i + 1;

                //Depending on i's value
                //First -> ID data
                if (i == 1)
                {
                    //Split values
                    var values = line.Split('|');

                    //Store values
                    IMSI = values[0];
                    // First line layout: IMSI|IMEI|lockdown flag|version|database key, as written
                    // by WriteUsageToFile.
                    IMEI = values[1];
                    // Boolean.Parse accepts "True" or "False", the form bool.ToString() writes;
                    // anything else throws.
                    deviceLocked = Boolean.Parse(values[2]);
                    version = values[3];
                    databsekey = values[4];
                }
                //Second -> Interface usage
                else if (i == 2)
                {
                    //Split values
                    var values = line.Split('|');

                    //Create network interfaces
                    mobileInterface = new NetworkInterface(values[0]);
                    // Second line: mobile then WiFi, each "totalRx:totalTx:startRx:startTx",
                    // separated by '|'.
                    wifiInterface = new NetworkInterface(values[1]);
                }
                //Every other value -> App usage
                else
                {
                    //Create an app info
                    var app = new AppInfo(line);

                    //Check whether an app with the same name is already present
                    var existing = apps.SingleOrDefault(o => o.Name == app.Name);

                    //If existing is not found
                    if (existing == null)
                    {
                        //Add to apps
                        apps.Add(app);
                    }
                    //If the exising app is found, add the usage values to the existing one and remove the duplicate
                    else
                    {
                        //Create an updated app
                        var updatedApp = new AppInfo(app.Name, app.ProcessId, app.MobileBytesReceived + existing.MobileBytesReceived, app.MobileBytesTransmitted + existing.MobileBytesTransmitted, app.WiFiBytesReceived + existing.WiFiBytesReceived, app.WiFiBytesTransmitted + existing.WiFiBytesTransmitted);

                        //Remove the exising app info
                        apps.Remove(existing);

                        //Add the updated app info back in
                        apps.Add(updatedApp);
                    }
                }
            }
        }

        //Saves usage to a given file
        private static void WriteUsageToFile(PlatformFile logfile, List<AppInfo> apps, NetworkInterface mobileInterface, NetworkInterface wifiInterface)
        {
            //Get resulting IMSI from API and database
            string resultingIMSI = PlatformDeviceDetails.GetIMSI();

            //If IMSI is empty
            if (string.IsNullOrEmpty(resultingIMSI))
            {
                //If the log file exists, check the file and read the IMSI
                if (logfile.Exists())
                {
                    // IMSI fallback order: device API first, then the existing file's first line,
                    // then an empty field.
                    resultingIMSI = ReadIMSI(logfile);
                }

                //If it's still empty, set it to empty text
                if (string.IsNullOrEmpty(resultingIMSI))
                {
                    // Null becomes "", so the ID line keeps its five '|'-separated fields.
                    resultingIMSI = "";
                }
            }

            //Get resulting IMEI from API and database
            string resultingIMEI = PlatformDeviceDetails.GetIMEI();

            //If IMEI is empty
            if (string.IsNullOrEmpty(resultingIMEI))
            {
                //If the log file exists, check the file and read the IMEI
                if (logfile.Exists())
                {
                    // Same fallback as the IMSI, reading field 1 of the existing first line.
                    resultingIMEI = ReadIMEI(logfile);
                }

                //If it's still empty, set it to empty text
                if (string.IsNullOrEmpty(resultingIMEI))
                {
                    resultingIMEI = "";
                }
            }

            //Get database key
            string databasekey = TsCommunications.DatabaseKey();

            //If there was an issue getting the database key
            if (String.IsNullOrEmpty(databasekey))
            {
                //Check whether the log file has been created today
                if (logfile.Exists())
                {
                    //Use which was saved today rather than not submitting it
                    databasekey = ReadDatabasekey(logfile);
                }

                //If it's still empty, set it to empty text
                if (string.IsNullOrEmpty(databasekey))
                {
                    // Same fallback for the database key, read from field 4.
                    databasekey = "";
                }
            }

            //Output string
            string str = "";

            //Submit IDs to the log

            //Combine values for submission
            str += resultingIMSI + "|" + resultingIMEI + "|" + PlatformDeviceDetails.LockdownIsHomeScreen().ToString() + "|" + PlatformApplication.CurrentVersion + "|" + databasekey + Environment.NewLine;

            //Submit interface data to the log
            str += mobileInterface.ToString() + "|" + wifiInterface.ToString() + Environment.NewLine;

            //Add each item in apps
            foreach (var app in apps)
            {
                //Add value
                str += app.ToString() + Environment.NewLine;
            }

            //Write the file   
            //If file already exists, write to it
            if (logfile.Exists())
            {
                //Open log file for writing
                logfile.OpenTextFileForWrite();
            }
            //If file doesn't exist, create it
            else
            {
                //Create the directory to store it if it does not already exist
                PlatformDirectory pd = new PlatformDirectory(logfile.GetDirectoryName());

                // The directory may have been deleted by CleanUp, so it is recreated before the
                // first write.
                if (!pd.Exists())
                {
                    //Create stats log directory
                    pd.Create();
                }

                //Open the file for write
                logfile.CreateTextFileAndOpenForWrite();
            }

            //Write value to the log file, trimming the trailing new line characters
            logfile.Write(str.TrimEnd(Environment.NewLine.ToCharArray()));

            //Close logfile
            logfile.Close();
        }

        //Clean up old logs
        private static void CleanUp()
        {
            //Check for stats logs directory
            if (mLogDirectory.Exists())
            {
                //Get all files in the stats directory
                string[] logs = mLogDirectory.GetFiles();

                //Check it contains files
                if (logs.Count() > 0)
                {
                    //Check the most recent log is the correct format
                    if (!IsValidLog(new PlatformFile(logs[0])))
                    {
                        //Delete the directory
                        mLogDirectory.DeleteNonEmptyDir();

                        // After the directory is deleted, storage cleanup is skipped; the next
                        // save recreates the directory.
                        return;
                    }

                    //Perform storage cleanup
                    TsLogger.PerformStorageCleanup(mLogDirectory);
                }
            }
        }

        //Logs a string
        private static void Log(string str, bool consoleOnly = false)
        {
            // With consoleOnly set the message skips the general log.
            if (consoleOnly)
            {
                //Write it
                WriteToConsole(str);
            }
            else
            {
                //Log to general log
                TsLogger.LogGeneralLog(str);

                //Also write to console
                WriteToConsole(str);
            }
        }

        //Logs to console
        private static void WriteToConsole(string str)
        {
            Console.WriteLine("Zenvitec: StatsLogger: " + str);
        }
    }

    /// <summary>
    /// Holds cumulative byte totals for one interface plus the last raw counter readings. A start
    /// value of -1 means no reading has been taken yet.
    /// </summary>
    public class NetworkInterface
    {
        //Holds interface information

        //*** Attributes ***

        //Rx and Tx bytes
        private Int64 mTotalRx = 0, mTotalTx = 0;

        //Start Rx and Tx bytes
        private Int64 mStartRx = -1, mStartTx = -1;

        //*** METHODS ***

        //Public --

        //Constructors
        public NetworkInterface()
        {
            //Leave blank for a log interface
        }

        /// <summary>
        /// Only the totals are set; the start values stay -1, so the next submit just takes a
        /// baseline.
        /// </summary>
        public NetworkInterface(Int64 receivedBytes, Int64 transmittedBytes)
        {
            //Store values
            mTotalRx = receivedBytes;
            mTotalTx = transmittedBytes;
        }

        /// <summary>
        /// Parses the ToString layout "totalRx:totalTx:startRx:startTx". It needs all four fields,
        /// or it throws.
        /// </summary>
        public NetworkInterface(string str)
        {
            //Split values
            var values = str.Split(':');

            //Store values
            mTotalRx = Int64.Parse(values[0]);
            mTotalTx = Int64.Parse(values[1]);
            mStartRx = Int64.Parse(values[2]);
            mStartTx = Int64.Parse(values[3]);
        }

        //Returns bytes received
        public Int64 BytesReceived
        {
            get
            {
                return mTotalRx;
            }
        }

        //Returns bytes transmitted
        public Int64 BytesTransmitted
        {
            get
            {
                return mTotalTx;
            }
        }

        //Returns total usage
        public Int64 TotalUsage
        {
            get
            {
                //Return
                return (mTotalRx + mTotalTx);
            }
        }

        //Get and set starting rx
        public Int64 StartRx
        {
            get
            {
                return mStartRx;
            }
            set
            {
                mStartRx = value;
            }
        }

        //Get and set starting tx
        public Int64 StartTx
        {
            get
            {
                return mStartTx;
            }
            set
            {
                mStartTx = value;
            }
        }

        //Returns bytes recieved to string
        public string BytesReceivedToString()
        {
            return RoundObjectSize(mTotalRx.ToString());
        }

        //Returns bytes transmitted to string
        public string BytesTransmittedToString()
        {
            return RoundObjectSize(BytesTransmitted.ToString());
        }

        //Returns total usage to string
        public string TotalUsageToString()
        {
            return RoundObjectSize(TotalUsage.ToString());
        }

        //Returns usage based on given rx and tx
        public void SubmitUsage(Int64 rx, Int64 tx)
        {
            //If rx and tx have rolled over
            if (rx < mStartRx || tx < mStartTx || mStartRx == -1)
            {
                //Reset start values
                mStartRx = rx;
                // A first reading, or a counter lower than the stored one (for example after a
                // reset), only sets a new baseline. A start of 1500 followed by a reading of 200
                // adds nothing and stores 200.
                mStartTx = tx;
            }
            //If rolled over not detected, add to total
            else
            {
                //Add difference between start and current values to the total
                mTotalRx += (rx - mStartRx);
                // A start of 1000 followed by a reading of 1500 adds 500 to the total and stores
                // 1500 as the new start.
                mTotalTx += (tx - mStartTx);

                //Set the start values to the new values
                mStartRx = rx;
                mStartTx = tx;
            }
        }

        //Resets the start values
        public void ResetStartRxAndStartTx()
        {
            //Reset start values so a new check that's lower than these values records rx and tx accurately
            mStartRx = -1;
            // Totals are kept, so the next reading is taken as a fresh baseline without losing
            // usage.
            mStartTx = -1;
        }

        //Resets
        public void Reset()
        {
            //Reset total rx and tx and start rx and tx
            mTotalRx = 0;
            mTotalTx = 0;
            mStartRx = -1;
            mStartTx = -1;
        }

        //Returns string
        public override string ToString()
        {
            // This layout must stay in step with the string constructor, which parses it back.
            return (mTotalRx.ToString() + ":" + mTotalTx.ToString() + ":" + mStartRx.ToString() + ":" + mStartTx.ToString());
        }

        //Static function to reduce bytes down to KB, MB, GB, etc.
        public static String RoundObjectSize(String ObjectSize)
        {
            int objSize1KB = 1;
            int objSize1MB = 1024;
            int objSize1GB = 1048576;
            int objSize1TB = 1073741824;
            long objSize1PB = 1099511627776;
            long objSize1EB = 1125899906842624;

            // The input must parse as Int64. Negative values and values at or above objSize1EB
            // fall through every branch and are returned unchanged.
            if (Convert.ToInt64(ObjectSize) >= 0 && Convert.ToInt64(ObjectSize) <= objSize1MB - 1)
            { //Bytes if bytes size > 0 
                if (Convert.ToDouble(checkIfValueIsDecimal(Convert.ToString(Convert.ToDecimal(ObjectSize) / objSize1KB))) >= 1000)
                {//KB
                    ObjectSize = "1 KB";
                }
                else
                {
                    // For example, 500 gives "500 Bytes".
                    ObjectSize = Convert.ToString(Convert.ToInt32(ObjectSize) / 1.0) + " Bytes";
                }
            }
            else if (Convert.ToInt64(ObjectSize) >= objSize1MB && Convert.ToInt64(ObjectSize) <= objSize1GB - 1)
            { //KB if KB size < 1000
                // Quotients of 1000 or more are shown as the next unit. For example, 1,048,000 /
                // 1024 = 1023.44, which gives "1 MB".
                if (Convert.ToDouble(checkIfValueIsDecimal(Convert.ToString(Convert.ToDecimal(ObjectSize) / objSize1MB))) >= 1000)
                { //MB
                    ObjectSize = "1 MB";
                }
                else
                {
                    // For example, 2048 / 1024 = 2, which gives "2.00 KB".
                    ObjectSize = checkIfValueIsDecimal(Convert.ToString(Convert.ToDecimal(ObjectSize) / objSize1MB)) + " KB";
                }

            }
            else if (Convert.ToInt64(ObjectSize) >= objSize1GB && Convert.ToInt64(ObjectSize) <= objSize1TB - 1)
            { //MB if MB size < 1000
                if (Convert.ToDouble(checkIfValueIsDecimal(Convert.ToString(Convert.ToDecimal(ObjectSize) / objSize1GB))) >= 1000)
                { //GB
                    ObjectSize = "1 GB";
                }
                else
                {
                    ObjectSize = checkIfValueIsDecimal(Convert.ToString(Convert.ToDecimal(ObjectSize) / objSize1GB)) + " MB";
                }
            }
            else if (Convert.ToInt64(ObjectSize) >= objSize1TB && Convert.ToInt64(ObjectSize) <= objSize1PB - 1)
            {
                //GB if GB size < 1000
                if (Convert.ToDouble(checkIfValueIsDecimal(Convert.ToString(Convert.ToDecimal(ObjectSize) / objSize1TB))) >= 1000)
                {
                    //TB
                    ObjectSize = "1 TB";
                }
                else
                {
                    ObjectSize = checkIfValueIsDecimal(Convert.ToString(Convert.ToDecimal(ObjectSize) / objSize1TB)) + " GB";
                }
            }
            else if (Convert.ToInt64(ObjectSize) >= objSize1PB && Convert.ToInt64(ObjectSize) <= objSize1EB - 1)
            {
                //TB if TB size < 1000
                if (Convert.ToDouble(checkIfValueIsDecimal(Convert.ToString(Convert.ToDecimal(ObjectSize) / objSize1PB))) >= 1000)
                {
                    //PB
                    ObjectSize = "1 PB";
                }
                else
                {
                    ObjectSize = checkIfValueIsDecimal(Convert.ToString(Convert.ToDecimal(ObjectSize) / objSize1PB)) + " TB";
                }
            }
            return ObjectSize;
        }

        //Static function to check for decimal value
        private static String checkIfValueIsDecimal(String value)
        {
            String newVal = null;
            // A comma in the value means at most two decimals with no trailing zeros. Otherwise
            // exactly two decimals are shown.
            if (value.IndexOf(",") != -1)
            {
                newVal = Convert.ToDouble(value).ToString("###.##");
            }
            else
            {
                // A leading # drops a zero integer part, so 0.5 becomes ".50".
                newVal = Convert.ToDouble(value).ToString("###.00");
            }
            return newVal;
        }
    }
}
