/*
 * Maps a logical folder path to a real folder under the app's private files directory and wraps
 * common directory operations on it. The constructor either uses the given path as is
 * (internalPath) or picks a subfolder: a fixed name when a keyword matches, or else the path's
 * segments after its root. The folder sits under a "Zenvitec" folder unless the subfolder is
 * "svox". The constructor then stores the absolute path with a trailing slash, which every other
 * method hands to System.IO.Directory. It also creates or deletes the folder, depending on
 * actionFlag.
 */
using System;
using System.Collections.Generic;
using System.IO;
using Android.Widget;
using Android.Content;
using Android.OS;
using Android.Runtime;
using Android.Views;
using TelveTix;

namespace TsPlatform
{
    public class PlatformDirectory
    {
        /// <summary>
        /// Relative folder below the application directory, or empty when the directory itself is
        /// meant.
        /// </summary>
        private string SubFolder;
        private Java.IO.File theAndroidDirectory;
        /// <summary>
        /// Always ends in "/", so FullName can strip it back off.
        /// </summary>
        private string mbrDirectory;             // The IO directory
        private string mbrDirectoryName;

        public PlatformDirectory(String Directory, TsDirectory.DirectoryFlag actionFlag = TsDirectory.DirectoryFlag.NONE, bool internalPath = false)
        {
            SubFolder = "";
            if (!internalPath)
            {
                // Keyword checks run in order and a later match overwrites an earlier one, so
                // "Pictures/New Messages" ends up as "New Messages".
                if (Directory.ToLower().Contains("pictures"))
                {
                    SubFolder = "Pictures";
                }
                // A path that contains "pictures" and ends with "outgoing" maps to "Outgoing
                // Pictures".
                if (Directory.ToLower().EndsWith("outgoing"))
                {
                    SubFolder = "Outgoing Pictures";
                }
                if (Directory.ToLower().Contains("old messages"))
                {
                    SubFolder = "Old Messages";
                }
                if (Directory.ToLower().Contains("new messages"))
                {
                    SubFolder = "New Messages";
                }
                // The match is case-sensitive, unlike the keyword checks above.
                if (Directory.Contains("Zenvitec Logs"))
                {
                    Directory = Directory.Replace("Zenvitec Logs", "Logs");
                }

                // Only reached when no keyword matched; the path's first segment is dropped as its
                // root.
                if (SubFolder.Equals("") && !Directory.Equals(""))
                {
                    string[] Dir = Directory.Replace("\\", "/").Split('/');
                    // "/Storage Card/Logs" splits into ["", "Storage Card", "Logs"], starts at 2
                    // and gives "Logs"; "Storage Card/Logs" starts at 1 and gives "Logs"; a single
                    // segment such as "Logs" is kept whole.
                    int DirIndex = 1;
                    if (Dir.Length == 1)
                        DirIndex = 0;
                    else if (Dir[0].Trim().Equals(""))
                        DirIndex = 2;
                    for (int i = DirIndex; i < Dir.Length; i++)
                    {
                        if (!SubFolder.Equals(""))
                            SubFolder += "/";
                        SubFolder += Dir[i];
                    }
                }
            }

            string directory = GetApplicationDirectory();
            // With internalPath this value is computed but not used.
            if (!SubFolder.ToLower().Equals("svox"))
                directory += "/Zenvitec";  // Personal application files

            if (internalPath)
            {
                theAndroidDirectory = new Java.IO.File(Directory);
            }
            else if (SubFolder != "")
            {
                theAndroidDirectory = new Java.IO.File(directory, SubFolder);
            }
            else
            {
                theAndroidDirectory = new Java.IO.File(directory);
            }
            mbrDirectory = theAndroidDirectory.AbsolutePath + "/";
            // Must follow the line above, because FullName reads mbrDirectory;
            // "…/files/Zenvitec/Logs/" gives FullName "…/files/Zenvitec/Logs" and Name "Logs".
            mbrDirectoryName = FullName.Substring(FullName.LastIndexOf('/') + 1);

            // Any other flag leaves the folder as it is.
            if (actionFlag == TsDirectory.DirectoryFlag.NONE)
            {
                if (!Exists())
                    Create();
            }

            if (actionFlag == TsDirectory.DirectoryFlag.DELETE_IF_EXISTS)
            {
                if (Exists())
                    DeleteNonEmptyDir();
            }
        }

        public void Create()
        {
            // Java's Mkdir creates only the last folder level and reports failure through a return
            // value that is ignored here, so the parent folders must already exist.
            theAndroidDirectory.Mkdir();
        }

        public string Directory()
        {
            return mbrDirectory;
        }

        public PlatformDirectory CreateIfNotExists()
        {
            if (!Exists())
                Create();
            return this;
        }

        public static string GetApplicationDirectory()
        {
            return Android.App.Application.Context.FilesDir.AbsolutePath;
        }

        public static string[] GetCamScannerPDFs()
        {
            string[] results = null;
            return results;
        }

        public static void DeleteCamScannerPDFs()
        {
        }

        public List<PlatformDirectory> GetPlatformSubDirectories()
        {
            List<PlatformDirectory> results = new List<PlatformDirectory>();
            foreach (string d in this.GetDirectories())
            {
                // Turns ".../files/Zenvitec/Logs/Sub" into "//Logs/Sub", which the constructor
                // splits into ["", "", "Logs", "Sub"] and resolves back to the subfolder
                // "Logs/Sub".
                string test = d.Replace(GetApplicationDirectory() + "/Zenvitec/", "//");
                // With NONE this construction creates the folder if it is missing.
                PlatformDirectory newDir = new PlatformDirectory(test, TsDirectory.DirectoryFlag.NONE, false);
                // A folder whose name matches a keyword maps elsewhere and may fail this check;
                // such folders are reported instead of returned.
                if (newDir.Exists())
                    results.Add(newDir);
                else
                    TsCommunications.QueueDiagnosticEmail("Failed to find physical folder: " + test + " | fullPath : " + newDir.FullName);
            }
            return results;
        }

        public string[] GetFiles()
        {
            return System.IO.Directory.GetFiles(mbrDirectory);
        }

        public string[] GetDirectories()
        {
            return System.IO.Directory.GetDirectories(mbrDirectory);
        }

        public string Name
        {
            get { return mbrDirectoryName; }
        }

        public string FullName
        {
            get
            {
                if (PlatformDeviceDetails.DeviceIsIPhone())
                {
                    // mbrDirectory already ends in "/", so this yields the same form as the other
                    // branch.
                    string directoryWithEndingSlash = (mbrDirectory + "/").Replace("//", "/");
                    return System.IO.Path.GetDirectoryName(directoryWithEndingSlash);
                }
                else
                {
                    return System.IO.Path.GetDirectoryName(mbrDirectory);
                }
            }
        }

        public void Delete()
        {
            // Non-recursive: System.IO throws if the folder still holds entries.
            if (Exists())
                System.IO.Directory.Delete(mbrDirectory);
        }

        public int CountDirectories()
        {
            return System.IO.Directory.GetDirectories(mbrDirectory).Length;
        }

        public int CountFiles()
        {
            return this.GetFiles().Length;
        }

        public void DeleteNonEmptyDir()
        {
            if (Exists())
                System.IO.Directory.Delete(mbrDirectory, true);
        }

        public bool Exists()
        {
            return System.IO.Directory.Exists(mbrDirectory);
        }

        public string[] GetFilesWithExtension(string SearchPattern)
        {
            return System.IO.Directory.GetFiles(mbrDirectory, SearchPattern);
        }

        /// <summary>
        /// Failures are logged and reported, and signalled by returning false instead of throwing.
        /// </summary>
        public bool MoveTo(string destination)
        {
            try
            {
                System.IO.Directory.Move(mbrDirectory, destination);
            }
            catch (Exception exception)
            {
                TsCommunications.QueueDiagnosticEmail("Exception in Directory.MoveTo(" + destination + "). Exception = " + exception.Message + ".\n StackTrace : " + exception.StackTrace);
                TsLogger.LogGeneralLog("Exception in PlatformDirectory.MoveTo() : Dir moving " + mbrDirectory + " | Destination " + destination + "\nException : " + exception.Message + "\n Stacktrace : " + exception.StackTrace);
                return false;
            }
            return true;
        }
    }
}
