/*
 * Keeps a downloaded list of exception message fragments and uses it to decide whether an
 * exception should be ignored. Update compares a stored marker with the server's marker and
 * fetches the list again when they differ, and ShouldIgnore loads the list into a static array and
 * matches messages by case-insensitive substring.
 */
using System;

using TsPlatform;

namespace TelveTix
{
	public class TsIgnoredExceptions
	{
		static string[] mbrIgnoredExceptions;

		public void Update()
		{
			string localMD5 = "";
			string ignoredExceptionsMD5 = "";

			PlatformFile localFile = new PlatformFile(@"\Storage Card\CtrIgnoredExcepVer.txt");
            if (localFile.Exists())
            {
                localFile.OpenTextFileForRead();
                localMD5 = localFile.TextFileContents();
                localFile.Close();
            }

            // Legacy mode picks the non-TLS scheme; both choices use the same path.
            string url = TsCommunications.IsLegacyMode() ? "http://download.example/MobileIgnoredExceptions/" : "https://download.example/MobileIgnoredExceptions/";
			ignoredExceptionsMD5 = new PlatformCommunication().ReadTextFileFromServer(url + "LastModified.txt");

            // An empty server marker leaves the local list and marker untouched.
            if (localMD5.Trim() != ignoredExceptionsMD5.Trim() && !String.IsNullOrEmpty(ignoredExceptionsMD5))
            {
                //File is not the same or doesn't exist so get it and delete the old MD5
                PlatformFile ignoredExceptionsFile = new PlatformFile(TsPersistentSettings.IgnoredExceptions.OptionsFileName());
                if (ignoredExceptionsFile.Exists())
                {
                    ignoredExceptionsFile.Delete();
                }

                PlatformCommunication comm = new PlatformCommunication();
				comm.GetFileFromServer(url + "Exceptions.txt", ignoredExceptionsFile.GetFullPathName()); 

                // The new marker is stored after the download, so the next Update compares against
                // it.
                localFile.Delete();
                localFile.CreateTextFileAndOpenForWrite();
                localFile.WriteLine(ignoredExceptionsMD5);
                localFile.Close();
            }
        }

		/// <summary>
		/// Reads the file again while the array is null or has fewer than two lines, and ignores
		/// every exception when there is no file. Matching is by substring, so the line 'timeout'
		/// matches 'Socket Timeout occurred'.
		/// </summary>
		public static bool ShouldIgnore(PlatformException theException)
		{
			if (mbrIgnoredExceptions == null || mbrIgnoredExceptions.Length < 2)
			{
				PlatformFile readFile = new PlatformFile(TsPersistentSettings.IgnoredExceptions.OptionsFileName());
				if (readFile.Exists())
				{
					readFile.OpenTextFileForRead();
					mbrIgnoredExceptions = readFile.TextFileContentArray();
					readFile.Close();
				}
				else
				{
					return true;
				}
			}

			foreach(string s in mbrIgnoredExceptions)
			{
				if (!String.IsNullOrEmpty(s.Trim()))
				{
					if (theException.getMessage().ToLower().Trim().IndexOf(s.ToLower().Trim()) != -1) return true; //Note the possible optimisation here that an ignored exception does not contain args so you could check that first
				}
			}

			return false;
		}
    }
}
