/*
 * Clears out left-over device files and hides app media folders from the Android gallery in one
 * maintenance pass. PerformMaintenance runs five private steps in a fixed order inside a single
 * try. An exception that escapes any step stops the steps after it and is sent as a queued
 * diagnostic email instead of reaching the caller. The signature, exception and lockdown steps
 * catch failures per file and move on, while the picture step has no catch of its own.
 */
using System;
using System.IO;
using System.Linq;
using TsPlatform;

namespace TelveTix
{
    public static class TsStorageMaintenance
    {
        /// <summary>
        /// How many of the newest .jpg pictures DeleteOldPictures leaves behind; every older
        /// picture beyond this count is deleted.
        /// </summary>
        private const int PICTURES_TO_KEEP_COUNT = 25;

        public static void PerformMaintenance()
        {
            try
            {
                DeleteOldPictures();

                DeleteLeftOverSignatureFiles();

                DeleteLeftOverExceptionFiles();

                DeleteUnneededLockdownFiles();

                HideZenvitecMediaFiles();

            }
            catch (Exception e)
            {
                // Wrapping the exception with an empty message and queuing it keeps a maintenance
                // failure away from the caller; the skipped steps are not retried.
                PlatformException newException = new PlatformException(e, "");
                TsCommunications.QueueDiagnosticEmail(newException);
            }
        }

        private static void DeleteOldPictures()
        {
            PlatformDirectory theDirectory = new PlatformDirectory(@"\My Documents\Zenvitec Pictures", TsDirectory.DirectoryFlag.NONE, false);

            if (!theDirectory.Exists())
            {
                return;
            }

            // Sorted oldest first by last-modified ticks, so the files at the front of the list
            // are the ones removed.
            var pictureFiles = theDirectory.GetFilesWithExtension("*.jpg")
                .Select(fName => { return new PlatformFile(fName, false); })
                .OrderBy(file => { return file.GetLastModifiedTime().Ticks(); }).ToList();

            // Example: 30 pictures gives 5, so the five oldest are deleted and the loop returns on
            // the sixth. With 25 or fewer pictures the count is zero or negative and nothing is
            // deleted.
            int picturesToDelete = pictureFiles.Count - PICTURES_TO_KEEP_COUNT;

            foreach (PlatformFile file in pictureFiles)
            {
                if (picturesToDelete-- <= 0)
                {
                    return;
                }

                file.Delete();
            }
        }

        private static void DeleteLeftOverSignatureFiles()
        {
            PlatformDirectory signatureTempDirectory = new PlatformDirectory(@"\SignatureTemp\", TsDirectory.DirectoryFlag.NONE, false);

            if (signatureTempDirectory.Exists())
            {
                foreach (string fileName in signatureTempDirectory.GetFiles())
                {
                    try
                    {
                        PlatformFile file = new PlatformFile(fileName, false);
                            // The name is split on every '.', and only the first two parts are
                            // checked. "123456789012345678.txt" (18 digits) is deleted, while
                            // "a.b.txt" is kept because its second part is "b". A name with no dot
                            // fails on the index and is skipped by the catch.
                            string[] filenameComponents = file.GetFileName().Split(".".ToCharArray());

                        string onlyTheFilename = filenameComponents[0];
                        string fileExtension = filenameComponents[1];

                        if (fileExtension == "txt" && PlatformString.IsNumeric(onlyTheFilename) && onlyTheFilename.Length == 18)
                        {
                            file.Delete();
                        }
                    }
                    catch (Exception)
                    {
                        //skip file
                    }
                }
            }
        }

        private static void DeleteLeftOverExceptionFiles()
        {
            PlatformDirectory temporaryDirectory = new PlatformDirectory(@"\Temp", TsDirectory.DirectoryFlag.NONE, false);

            if (temporaryDirectory.Exists())
            {
                foreach (string fileName in temporaryDirectory.GetFiles())
                {
                    try
                    {
                        PlatformFile file = new PlatformFile(fileName, false);
                        string completeFileName = file.GetFileName();

                        // StartsWith is case-sensitive here, so only names beginning with
                        // "Exception" exactly as written are removed.
                        if (completeFileName.StartsWith("Exception"))
                        {
                            file.Delete();
                        }
                    }
                    catch (Exception)
                    {
                        //skip file
                    }
                }
            }
        }

        private static void DeleteUnneededLockdownFiles()
        {
            PlatformArrayList<string> fileList = new PlatformArrayList<string>();
            fileList.Add(@"\Storage Card\Lockdown\CtrAuthorisedProcesses.txt");
            fileList.Add(@"\Storage Card\Lockdown\CtrAuthorisedProcessesVer.txt");

            // Each path has its own try, so a missing or locked first file does not stop the
            // second one from being deleted.
            foreach (var fileString in fileList)
            {
                try
                {
                    PlatformFile file = new PlatformFile(fileString, false);
                    file.Delete();
                }
                catch (Exception)
                {
                    //ignore, file is not deletable or not present
                }
            }
        } 

        private static void HideZenvitecMediaFiles()
        {
			try
			{
				if (PlatformDeviceDetails.DeviceIsAndroid())
				{
					var foldersToHideMedia = new string[]
					{
						frmOnSite.ScannedDocumentsPath,
						@"\My Documents\Zenvitec Pictures",
						@"\My Documents\Zenvitec Pictures\Outgoing",
						@"\My Documents\Quarantine",
						@"\Temp"
					};

					PlatformFile newNoMediaFile = null;

					foreach (var folderLocation in foldersToHideMedia)
					{
						PlatformDirectory folderToHideMedia = new PlatformDirectory(folderLocation, TsDirectory.DirectoryFlag.NONE, false);
						newNoMediaFile = new PlatformFile(folderToHideMedia.Directory() + @"\.nomedia", false);
						// A marker is created only in folders that exist and lack one, so repeated
						// runs add nothing. On other platforms the whole method does nothing. An
						// exception stops the remaining folders and is reported in the same way as
						// the main pass.
						if (folderToHideMedia.Exists() && !newNoMediaFile.Exists())
						{
							newNoMediaFile.CreateEmptyFileAndOpenForWrite();
							newNoMediaFile.Close();
						}
					}
				}
			}
			catch(Exception e)
			{
				PlatformException newException = new PlatformException(e, "");
                TsCommunications.QueueDiagnosticEmail(newException);
            }
		}
    }
}
