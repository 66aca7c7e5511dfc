/*
 * Keeps the logged-on state as the presence of a small file, so the state survives an app restart;
 * each change is also written to the general log.
 */
using TsPlatform;

namespace TelveTix
{
    public static class TsLogonFlag
    {
        // Logon Flag File. (A file that exists while the user is logged on)

        static PlatformFile LogonFlagFile = new PlatformFile("CtrLogonFlag.txt");

        public static bool LoggedOn
        {
            get
            {
                return LogonFlagFile.Exists();
            }
            set
            {
                // Setting true creates the file with one line, and setting false deletes it.
                if (value)
                {
                    LogonFlagFile.CreateTextFileAndOpenForWrite();
                    LogonFlagFile.WriteLine("Logged On");
                    LogonFlagFile.Close();
                    TsLogger.LogGeneralLog("TsLogonFlag = True");
                }
                else
                {
                    LogonFlagFile.Delete();
                    TsLogger.LogGeneralLog("TsLogonFlag = False");
                }
            }
        }
    }
}
