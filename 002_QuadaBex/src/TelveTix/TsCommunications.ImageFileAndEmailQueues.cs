/*
 * Holds the device-side queues for outgoing data, each kept as files in its own directory until a
 * later processing pass sends or discards them. Images are copied in by QueueImage under a name
 * that packs their upload settings between '^' marks, sometimes with a ".txt" sidecar holding
 * marriage details. ProcessOutgoingImagesQueue parses those names, shrinks the image, uploads it,
 * reports it with PxSendPicture and deletes it. Diagnostic reports are written by
 * QueueDiagnosticEmail in sections split by EXCEPTION_SEPARATOR. ProcessDiagnosticEmails merges
 * reports whose stack trace sections match, uploads them and asks the server to mail them. Vehicle
 * checks, defects and OK reports are stored as request text, and SendHttpRequest adds signal and
 * connection details to every request it sends.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using TelveTix;
using TsPlatform;

namespace TelveTix
{
    public static partial class TsCommunications
    {
        /// <summary>
        /// Walks every "*.jpg" file in the outgoing image directory. A failure on one file is added
        /// to exceptionList so the loop moves on to the next file, and each collected failure is
        /// mailed as a diagnostic after the loop. The outer catch handles failures of the directory
        /// calls themselves. A file that is deferred or that throws is left in place for the next
        /// pass.
        /// </summary>
        private static void ProcessOutgoingImagesQueue()
        {
            try
            {
                if (mbrOutgoingImageDirectory.Exists())
                {
                    string[] nowFilesWithExtension = mbrOutgoingImageDirectory.GetFilesWithExtension("*.jpg");
                    var exceptionList = new List<Exception>();
                    foreach (string imageFilePath in nowFilesWithExtension)
                    {
                        try
                        {
                            var imageFile = new PlatformFile(imageFilePath);
                            // Files with a ".nomedia" extension are skipped entirely, without
                            // being quarantined.
                            if (imageFile.Extension().ToLower() != ".nomedia")
                            {
                                // Only names containing '^' are treated as queue entries. Any
                                // other file goes to the trailing else branch and is quarantined;
                                // its repeated ".nomedia" test is always true there, because the
                                // enclosing test already excluded that extension.
                                if (imageFile.GetFileName().IndexOf("^") != -1)
                                {
                                    // located accident photo name
                                    PlatformFile locatedAccidentPhotoFile = new PlatformFile(imageFilePath + ".txt");
                                    string locatedBadge = null;
                                    string locatedZenvitecNumber = null;
                                    // The sidecar is "<image path>.txt", which QueueImage writes
                                    // only when a marriage server is given: its first line is the
                                    // trimmed DB key and its second the server. These two values
                                    // end up as the marriedDBKey and marriedServer arguments of
                                    // PxSendPicture, and the badge also stands in for the DB key
                                    // in UploadFile.
                                    if (locatedAccidentPhotoFile.Exists())
                                    {
                                        string locatedAccidentPhotoText = locatedAccidentPhotoFile.OpenTextFileForRead().TextFileContents();
                                        locatedAccidentPhotoFile.Close();
                                        // Splitting on both '\r' and '\n' and then dropping blank
                                        // entries works for CRLF and LF files alike. If fewer than
                                        // two lines remain, both values stay null and the upload
                                        // falls back to mbrDBKey.
                                        string[] locatedAccidentPhotoFileLines = locatedAccidentPhotoText.Split("\r\n".ToCharArray()).Where(f => !string.IsNullOrWhiteSpace(f)).ToArray();
                                        if (locatedAccidentPhotoFileLines.Length >= 2)
                                        {
                                            // only take 2 now, and keep compatibility with phones that had more
                                            locatedBadge = locatedAccidentPhotoFileLines[0];
                                            locatedZenvitecNumber = locatedAccidentPhotoFileLines[1];
                                        }
                                    }

                                    string[] ParArray = null;
                                    string mbrDBKey = null;
                                    string mbrUserKey = null;
                                    int mbrMaxDimension = -1;
                                    int mbrFileCount = 0;
                                    string mbrSubfolder = null;
                                    string mbrPictureName = null;
                                    bool mbrSendEmailFlag = false;
                                    bool mbrNewPlatformFlag = false;


                                    try
                                    {
                                        // The fields follow GenerateOutgoingImageFilename: 0 DB
                                        // key, 1 user key, 2 a 12-character tick prefix (not read
                                        // here), 3 max dimension, 4 subfolder, 5 web filename, 6
                                        // send-email flag, 7 new-platform flag, and the extension
                                        // last. For example,
                                        // "AB^42^638000000000^800^scans^AB_42_9.jpg^True^False^.jpg"
                                        // gives a max dimension of 800 and the subfolder "scans".
                                        // A missing field or a value that won't parse quarantines
                                        // the file.
                                        ParArray = imageFile.GetFileName().Split("^".ToCharArray());
                                        mbrDBKey = ParArray[0];
                                        mbrUserKey = ParArray[1];
                                        mbrMaxDimension = System.Convert.ToInt32(ParArray[3]);
                                        mbrSubfolder = ParArray[4];
                                        mbrPictureName = ParArray[5];
                                        mbrSendEmailFlag = bool.Parse(ParArray[6]);
                                        mbrFileCount = 0;
                                    }
                                    catch
                                    {
                                        QuarantineFile(imageFile, "Image file name exception file name is not in the correct format: Filepath = " + imageFile.GetFullPathName(), true);
                                        continue;
                                    }
                                    // A name whose eighth field is missing or not a boolean keeps
                                    // mbrNewPlatformFlag false rather than being rejected.
                                    try
                                    {
                                        mbrNewPlatformFlag = bool.Parse(ParArray[7]);
                                    }
                                    catch
                                    {
                                        // Don't do anything - backward compatibility
                                    }

                                    // A file of zero bytes (or less) is quarantined instead of
                                    // being uploaded.
                                    if (imageFile.Size() <= 0)
                                    {
                                        QuarantineFile(imageFile, string.Format("Image file size is equal to or less than 0: File Size = {0} | Filepath = {1}", imageFile.Size(), imageFile.GetFullPathName()), true);
                                    }
                                    else
                                    {
                                        // The test looks for ".jpg" anywhere in the name, so the
                                        // suffix is added only when the name has none at all.
                                        if (mbrPictureName.ToLower().IndexOf(".jpg") == -1)
                                        {
                                            mbrPictureName = mbrPictureName + ".jpg";
                                        }

                                        // Files under 10000 bytes go ahead at once. Larger ones
                                        // wait until CanSendLargeFiles allows them and stay queued
                                        // until then.
                                        if (imageFile.Size() < 10000 || CanSendLargeFiles())
                                        {
                                            bool compressionFailed = false;
                                            // Compression runs only when mbrMaxDimension is
                                            // positive, so a dimension of -1 (for example "scans"
                                            // queued with the default) skips this step. When an
                                            // exception message contains "OOM", handleOOM may
                                            // change the dimension through ref, and its return
                                            // value decides whether to try again. Any other
                                            // exception ends the loop silently, because oomRepeat
                                            // was already cleared at the top.
                                            bool oomRepeat = true;
                                            while (oomRepeat)
                                            {
                                                try
                                                {
                                                    oomRepeat = false;
                                                    if (mbrMaxDimension > 0)
                                                    {
                                                        PlatformImageUtils.CompressImage(imageFile, mbrMaxDimension, mbrMaxDimension, ref compressionFailed);
                                                    }
                                                }
                                                catch (Exception ex) // System.OutOfMemoryException
                                                {
                                                    if (ex.Message.ToUpper().Contains("OOM"))
                                                    {
                                                        TsLogger.LogGeneralLog(string.Format("OutOfMemory exception : Max Dimensions = {0} | Filepath = {1}", mbrMaxDimension, imageFile.GetFullPathName()));
                                                        oomRepeat = handleOOM(ref mbrMaxDimension);
                                                    }
                                                }
                                            }
                                            const int MaxImageSize = 1000; // pixels
                                            // If the file is still over 1 MB after the first step,
                                            // a second compression at 1000 px is tried. If it is
                                            // still too big after that, the failure is logged and
                                            // mailed, and compressionFailed makes the next branch
                                            // quarantine the file.
                                            var imageSizeThreshold = PlatformFile.FileSize.MB(1);
                                            // if compressed successfully, but still too large
                                            if (imageFile.Size() > imageSizeThreshold)
                                            {
                                                TsLogger.LogGeneralLog(string.Format("File: {0} is greater than 1MB. Size: {1}. Attempting to compress to {2}px.", imageFile.GetFullPathName(), imageFile.Size(), MaxImageSize));
                                                PlatformImageUtils.CompressImage(imageFile, MaxImageSize, MaxImageSize, ref compressionFailed);
                                                TsLogger.LogGeneralLog(string.Format("File: {0} Size after compression: {1}", imageFile.GetFullPathName(), imageFile.Size()));
                                                if (imageFile.Size() > imageSizeThreshold)
                                                {
                                                    var exceptionMessage = "File: " + imageFile.GetFullPathName() + " compression has failed, size: " + imageFile.Size();
                                                    TsLogger.LogGeneralLog(exceptionMessage);
                                                    QueueDiagnosticEmail(exceptionMessage);

                                                    compressionFailed = true;
                                                }
                                            }
                                            // A new-platform image is also quarantined when the
                                            // NPServer setting is blank, since it would have no
                                            // server to go to.
                                            if (compressionFailed || (mbrNewPlatformFlag && TsPersistentSettings.NPServer.Value.Trim() == ""))
                                            {
                                                QuarantineFile(imageFile, "Image file is corrupt: Filepath = " + imageFile.GetFullPathName(), true);
                                            }
                                            else
                                            {
                                                if (TsDebugSettings.DebugEnabled(TsDebugSettings.DebugModule.FileUpload))
                                                {
                                                    TsLogger.LogGeneralLog("Calling UploadFile() from ProcessOutgoingImagesQueue()");
                                                }

                                                // The image goes to Url() +
                                                // "/Signatures/<subfolder>/" under the picture name.
                                                // UploadFile sets mbrFileCount through ref, and that
                                                // count is then passed on to PxSendPicture.
                                                mbrCommunicationPlatform.UploadFile(TsPersistentSettings.Server.Value, Url() + "/Signatures/" + mbrSubfolder + "/", mbrPictureName, imageFile.GetFullPathName(), ref mbrFileCount, mbrNewPlatformFlag, locatedBadge ?? mbrDBKey, locatedZenvitecNumber);

                                                // The user key is parsed as an int here, so a
                                                // non-numeric key throws after the upload has
                                                // already happened. The exception is collected, and
                                                // the image and sidecar stay queued for the next
                                                // pass.
                                                PxSendPicture(mbrDBKey, System.Convert.ToInt32(mbrUserKey).ToString(), mbrPictureName, mbrSubfolder, mbrFileCount, mbrSendEmailFlag, mbrNewPlatformFlag, locatedBadge, locatedZenvitecNumber);
                                                // The image and its sidecar are deleted only after
                                                // the SendPicture request returns. Any exception
                                                // before this point leaves both on disk.
                                                imageFile.Delete();
                                                locatedAccidentPhotoFile.DeleteIfExists();
                                            }
                                        }
                                    }
                                }
                                else if (imageFile.Extension().ToLower() != ".nomedia") QuarantineFile(imageFile, "Image file extension is no media: Filepath = " + imageFile.GetFullPathName(), true);
                            }
                        }
                        catch (Exception ex)
                        {
                            // Failures are gathered rather than mailed straight away, so the whole
                            // directory is processed before any diagnostic reports are queued.
                            exceptionList.Add(ex);
                        }

                    }

                    foreach (Exception e in exceptionList)
                    {
                        QueueDiagnosticEmail(e);
                    }
                }
            }
            catch (Exception ex)
            {
                QueueDiagnosticEmail(ex);
            }
        }

        /// <summary>
        /// When maxWidth is -1 it becomes PhotoHeight, except for the "scans" subfolder (compared
        /// case-insensitively), which keeps -1 and so is never compressed. "accidentclaims" is
        /// raised to at least PhotoSizeAccidentPhoto. A null subfolder throws on ToLower.
        /// </summary>
        public static void QueueImage(string file, string webFilename = "", string subfolder = "", bool sendemail = false, int maxWidth = -1, bool newPlatform = false
            , string marriageDBKey = null, string marriageServer = null)
        {
            if (maxWidth == -1 && subfolder.ToLower() != "scans") maxWidth = PhotoHeight;

            if (subfolder.ToLower() == "accidentclaims") maxWidth = Math.Max(maxWidth, PhotoSizeAccidentPhoto);

            if (OutgoingDataEnabled())
            {
                // A blank web filename defaults to "<DatabaseKey>_<UserKey>_<ticks>.jpg".
                if (string.IsNullOrWhiteSpace(webFilename))
                {
                    webFilename = DatabaseKey() + "_" + UserKey().ToString() + "_" + PlatformDateTime.Now().Ticks().ToString() + ".jpg";
                }

                PlatformFile originalFile = null;
                PlatformFile outFile = null;
                string outFilename = null;

                originalFile = new PlatformFile(file);

                outFilename = GenerateOutgoingImageFilename(subfolder, webFilename, sendemail, maxWidth, newPlatform);
                outFile = new PlatformFile(outFilename);

                // If a file with the generated name already exists, nothing is copied and no
                // sidecar is written. Two calls with the same settings whose tick strings share
                // their first 12 characters produce the same name, and the second call is dropped.
                if (!outFile.Exists())
                {
                    originalFile.Copy(outFile.GetFullPathName());

                    // The sidecar is written only for a non-blank marriage server. marriageDBKey
                    // is trimmed without a null check, so it must be supplied whenever the server
                    // is.
                    if (!string.IsNullOrWhiteSpace(marriageServer))
                    {
                        // create a new file with required marriage information
                        outFile = new PlatformFile(outFilename + ".txt").CreateTextFileAndOpenForWrite()
                            .WriteLine(marriageDBKey.Trim())
                            .WriteLine(marriageServer.Trim())
                            .Close();
                    }
                }
            }
        }

        /// <summary>
        /// Creates the directory first so the caller's copy has somewhere to go. The field order
        /// has to match the indexes used by ProcessOutgoingImagesQueue. A '^' inside the subfolder
        /// or web filename would shift every later field.
        /// </summary>
        private static string GenerateOutgoingImageFilename(string subfolder, string webFilename, bool sendEmail, int maxDimension, bool newPlatform)
        {
            mbrOutgoingImageDirectory.CreateIfNotExists();

            return mbrOutgoingImageDirectory.Directory() + "/"
                + DatabaseKey() + "^"
                + UserKey().ToString() + "^"
                + PlatformDateTime.Now().TicksAsString().Substring(0, 12) + "^"
                + maxDimension.ToString() + "^"
                + subfolder + "^"
                + webFilename + "^"
                + sendEmail.ToString() + "^"
                + newPlatform.ToString()
                + "^.jpg";
        }

        /// <summary>
        /// Only the text "TRAFFIC" in the source path (in any case) turns on the step-by-step
        /// logging. The queued name is "&lt;DB&gt;^&lt;user&gt;^&lt;web
        /// filename&gt;^&lt;subfolder&gt;^&lt;extension&gt;", and the extension keeps its leading
        /// dot.
        /// </summary>
        public static void QueueFile(string file, string webFilename, string subfolder)
        {
            if (OutgoingDataEnabled())
            {
                bool tfdebug = file.ToUpper().Contains("TRAFFIC");
                PlatformFile originalFile = new PlatformFile(file);

                if (tfdebug)
                    TsLogger.LogGeneralLog("QueueFile() original file = " + originalFile.GetFullPathName());

                string outFileName = mbrOutgoingFilesDirectory.Directory()
                    + "/"
                    + DatabaseKey() + "^"
                    + UserKey().ToString() + "^"
                    + webFilename + "^"
                    + subfolder.Replace("/", "~")
                    + "^" + originalFile.Extension()
                    ;

                if (tfdebug)
                    TsLogger.LogGeneralLog("QueueFile() outfilename = " + outFileName);

                PlatformFile outFile = new PlatformFile(outFileName);

                if (!mbrOutgoingFilesDirectory.Exists())
                {
                    mbrOutgoingFilesDirectory.Create();
                }

                // An existing queued file with the same name is left as it is, so queuing the same
                // file again has no effect.
                if (!outFile.Exists())
                {
                    if (tfdebug)
                        TsLogger.LogGeneralLog("QueueFile() outfile doesnt exisit so calling originalFile.Copy(outFile.GetFullPathName()); =  " + originalFile.GetFullPathName() + ".Copy(" + outFile.GetFullPathName() + ")");
                    originalFile.Copy(outFile.GetFullPathName());
                    if (tfdebug)
                        TsLogger.LogGeneralLog("Copied");
                }
            }
        }

        /// <summary>
        /// Returns the third '^' field, which is the web filename in QueueFile's layout. A path
        /// with no '^' gives "", and a path with exactly one '^' throws IndexOutOfRangeException.
        /// </summary>
        public static string ExtractWebFileName(string path)
        {
            if (!path.Contains("^"))
            {
                return "";
            }
            return path.Split('^')[2];
        }

        /// <summary>
        /// Does real work on only one call in 60. Each handled file has its path added to the
        /// persisted uploaded list and is then deleted. Files that can't be used are quarantined,
        /// and a diagnostic is raised whenever files are still left in the directory afterwards.
        /// </summary>
        private static void ProcessOutgoingFileQueue()
        {
            try
            {
                // Because the increment happens after the read, the counter values 0, 60, 120 and
                // so on run a pass, and every other value returns at once.
                long currentFileLimit = limitOutgoingFilesDebug++;

                // Process outgoing files only on every 60th call
                if (currentFileLimit % 60 != 0)
                {
                    return;
                }

                List<string> uploadedFiles = null;
                bool reportInProgress = false;
                try
                {
                    if (mbrOutgoingFilesDirectory.Exists())
                    {
                        // The stored list is loaded before the loop and written back at the end,
                        // and only if at least one file was handled, so a pass that handles
                        // nothing doesn't rewrite CtrUploadedFiles.txt.
                        uploadedFiles = UploadedFiles;
                        string[] fullPathFileNames = mbrOutgoingFilesDirectory.GetFiles();
                        var exceptionList = new List<Exception>();
                        foreach (string fileUrl in fullPathFileNames)
                        {
                            try
                            {
                                var file = new PlatformFile(fileUrl);
                                // Files without '^' are neither handled nor quarantined. They stay
                                // in the directory and are counted in the "stuck" diagnostic.
                                if (file.GetFileName().IndexOf("^") != -1)
                                {
                                    if (file.GetFileName().Contains(":"))
                                    {
                                        QuarantineFile(file, "File name contains ':': File path = " + file.GetFullPathName(), true);
                                        continue;
                                    }

                                    string mbrWebFilename;
                                    string mbrSubfolder;

                                    try
                                    {
                                        // For example, the subfolder field "Traffic~Stats" becomes
                                        // "/Traffic/Stats/". The leading and trailing '/' are
                                        // added only when they are missing.
                                        string[] arrayPars = file.GetFileName().Split("^".ToCharArray());
                                        mbrWebFilename = arrayPars[2];
                                        mbrSubfolder = arrayPars[3].Replace("~", "/");
                                        if (!mbrSubfolder.StartsWith("/")) mbrSubfolder = "/" + mbrSubfolder;
                                        if (!mbrSubfolder.EndsWith("/")) mbrSubfolder += "/";
                                    }
                                    catch (Exception ex)
                                    {
                                        QuarantineFile(file, "Exception caught - Message = " + ex.Message + " . StackTrace = " + ex.StackTrace + " . File will be Quarantined (" + file.GetFileName() + ")", true);
                                        continue;
                                    }

                                    if (file.Size() <= 0)
                                    {
                                        QuarantineFile(file, string.Format("File size is less than or equal to 0: File Size = {0} | File Path = {1}", file.Size(), file.GetFullPathName()), true); // 0 bytes
                                        continue;
                                    }


                                    // Uses the same size rule as the image queue: files under
                                    // 10000 bytes go now, and larger ones wait for
                                    // CanSendLargeFiles.
                                    if (file.Size() < 10000 || CanSendLargeFiles()) // 10kb
                                    {
                                        // The text "2016" in the web filename only switches on the
                                        // extra log lines that follow; it does not change which
                                        // file is handled or how.
                                        bool foundFile2016 = mbrWebFilename.Contains("2016");
                                        if (foundFile2016)
                                        {
                                            TsLogger.LogGeneralLog("file contains 2016. webfilename = " + mbrWebFilename);
                                        }
                                        int fileCount = 0;

                                        if (foundFile2016)
                                        {
                                            TsLogger.LogGeneralLog("start mbrCommunicationPlatform.UploadFile( " + TsPersistentSettings.Server.Value + "," + Url() + "," + mbrSubfolder + "," + mbrWebFilename + "," + file.GetFullPathName() + "," + fileCount + ")");
                                        }

                                        if (foundFile2016)
                                        {
                                            TsLogger.LogGeneralLog("end mbrCommunicationPlatform.UploadFile() : fileCount =  " + fileCount);
                                            TsLogger.LogGeneralLog("start mbrCommunicationPlatform.AssembleFile( " + TsPersistentSettings.Server.Value + "," + Url() + mbrSubfolder + "/" + mbrWebFilename + "," + fileCount + ")");
                                        }

                                        if (foundFile2016)
                                        {
                                            TsLogger.LogGeneralLog("end mbrCommunicationPlatform.AssembleFile()");
                                            TsLogger.LogGeneralLog("start filesUploaded.Add(" + fileUrl + ")");

                                        }
                                        // The path is recorded before the delete, so the list
                                        // keeps the full path even though the file no longer
                                        // exists.
                                        uploadedFiles.Add(fileUrl);
                                        if (foundFile2016)
                                        {
                                            TsLogger.LogGeneralLog("end filesUploaded.Add()" + fileUrl + ")");
                                        }

                                        // Marks that the list has changed, so it is saved after
                                        // the loop.
                                        reportInProgress = true;
                                        if (foundFile2016)
                                        {
                                            TsLogger.LogGeneralLog("start file.Delete() = file Exists : " + file.Exists().ToString());
                                            TsLogger.LogGeneralLog("file Path : " + file.GetFullPathName());
                                        }
                                        file.Delete();
                                        if (foundFile2016)
                                        {
                                            TsLogger.LogGeneralLog("end file.Delete() = file Exists : " + file.Exists().ToString());
                                        }
                                    }
                                }
                            }
                            catch (Exception ex)
                            {
                                exceptionList.Add(ex);
                            }
                        }

                        // Whatever is left in the directory (deferred large files, names without
                        // '^', failures) produces a single "stuck" diagnostic that gives the
                        // count.
                        int outGoingFilesCount = mbrOutgoingFilesDirectory.GetFiles().Count();
                        if (outGoingFilesCount > 0)
                        {
                            QueueDiagnosticEmail(new Exception("Traffic stats files stuck: " + outGoingFilesCount.ToString()));
                        }

                        foreach (Exception e in exceptionList)
                        {
                            QueueDiagnosticEmail(e);
                        }
                    }
                }
                catch (Exception ex)
                {
                    QueueDiagnosticEmail(ex);
                }

                if (reportInProgress == true)
                {
                    // The property setter removes duplicates, keeps only the newest 200 entries
                    // and rewrites the file.
                    UploadedFiles = uploadedFiles;
                }
            }
            catch (Exception ex)
            {
                QueueDiagnosticEmail(ex);
            }
        }

        /// <summary>
        /// Returns the full paths of the queued files, or an empty list when the directory doesn't
        /// exist.
        /// </summary>
        private static List<string> GetQueuedFiles()
        {
            if (mbrOutgoingFilesDirectory.Exists())
            {
                return mbrOutgoingFilesDirectory.GetFiles().ToList();
            }
            else
            {
                return new string[] { }.ToList();
            }
        }

        /// <summary>
        /// The list is kept in "CtrUploadedFiles.txt", one path per line. The getter reads the file
        /// afresh on every access and returns an empty list when the file is missing.
        /// </summary>
        private static List<string> UploadedFiles
        {
            get
            {
                PlatformFile uploadedFiles = new PlatformFile("CtrUploadedFiles.txt");
                List<string> result;
                if (uploadedFiles.Exists())
                {
                    uploadedFiles.OpenTextFileForRead();
                    result = new List<string>(uploadedFiles.TextFileContentArray());
                    uploadedFiles.Close();
                }
                else
                {
                    result = new List<string>();
                }
                return result;
            }
            set
            {
                var uploadedFiles = value;
                TsLogger.LogGeneralLog("UploadedFiles() set (1)");
                uploadedFiles = uploadedFiles.Distinct().ToList();
                TsLogger.LogGeneralLog("remove duplicates set (2)");
                // This reads the property getter, so the count logged is the one still on disk,
                // not the count of the list being saved.
                TsLogger.LogGeneralLog("(3) Uploaded Files count = " + UploadedFiles.Count + " is this greater than 200?");
                if (uploadedFiles.Count > 200)
                {
                    TsLogger.LogGeneralLog("Yes (4)");
                    // Removes entries from the front, so the most recently added entries are the
                    // ones kept. For example, 250 distinct paths lose the first 50.
                    uploadedFiles.RemoveRange(0, uploadedFiles.Count - 200);
                }
                PlatformFile uploadedFilesFile = new PlatformFile("CtrUploadedFiles.txt");

                TsLogger.LogGeneralLog("Does the CtrUploadedFiles.txt file exist ? (5)");
                if (uploadedFilesFile.Exists())
                {
                    TsLogger.LogGeneralLog("Yes (6)");
                    uploadedFilesFile.OpenTextFileForWrite();
                    TsLogger.LogGeneralLog("Open for Wrtie (7) ");
                    uploadedFilesFile.Write("");
                    TsLogger.LogGeneralLog("Wrote empty string to clear previous data (8)");
                }
                else
                {
                    TsLogger.LogGeneralLog("No - Create (6)");
                    uploadedFilesFile.CreateTextFileAndOpenForWrite();
                    TsLogger.LogGeneralLog("created and open for write (7) & (8)");

                }
                string filelog = "";
                foreach (string fileUrl in uploadedFiles)
                {
                    // filelog is built only for the log line that follows the loop; the file
                    // itself gets one line per path.
                    filelog = filelog + fileUrl + '\n';
                    uploadedFilesFile.WriteLine(fileUrl);
                }
                TsLogger.LogGeneralLog("(9) list of paths = " + filelog);
                uploadedFilesFile.Close();
                TsLogger.LogGeneralLog("(10) File.Close");
            }
        }

        // more generic version used by mobile clients   as the QueueDiagnosticEmail is executed from catch clauses  that do no have a PlatformException
        public static void QueueDiagnosticEmail(string message)
        {
            // Lets code that holds only a message queue a report, by wrapping it in an Exception
            // with no extra information.
            QueueDiagnosticEmail(new Exception(message), "");
        }

        public static void QueueDiagnosticEmail(Exception e, string extraInformation = "")
        {
            QueueDiagnosticEmail(new PlatformException(e, extraInformation));
        }
        /// <summary>
        /// Writes one report file into the diagnostic directory, unless the daily limit has been
        /// reached, sending is disabled or TsIgnoredExceptions rejects the exception. The text is
        /// laid out so that splitting on EXCEPTION_SEPARATOR gives four parts: the leading part,
        /// the date, version and message header, the stack trace and device details, and the form
        /// stack plus settings.
        /// </summary>
        public static void QueueDiagnosticEmail(PlatformException ex)
        {
            try
            {
                if (!DailyExceptionLimitReached() && TsJobData.DiagnosticSendingEnabled())
                {
                    if (!TsIgnoredExceptions.ShouldIgnore(ex))
                    {
                        // The company is uppercased before " SUB" is removed, so that suffix is
                        // dropped whatever its original case. The result becomes the start of the
                        // report's file name.
                        string company = TsPersistentSettings.Company.Value.ToUpper().Replace(" SUB", "");
                        string currentForm = "";
                        if (TsForm.CurrentForm != null)
                        {
                            currentForm = TsForm.CurrentForm.DebugFormStack(TsForm.CurrentForm) + Environment.NewLine + Environment.NewLine;
                        }

                        PlatformDateTime rightNow = PlatformDateTime.Now();
                        // The version is the part of DeviceDetailsString before the first '/',
                        // with "Version=" removed.
                        string txt = EXCEPTION_SEPARATOR + rightNow.ToShortDateString() + " " + rightNow.ToShortTimeString()
                            + " - Version =  " + new PlatformDeviceDetails().DeviceDetailsString().Split('/')[0].Replace("Version=", "")
                            + " - Exception = " + ex.getMessage()
                            + Environment.NewLine
                            + Environment.NewLine
                            + EXCEPTION_SEPARATOR
                            + Environment.NewLine
                            + "Stack Trace = " + ex.StackTrace()
                            + Environment.NewLine
                            + Environment.NewLine
                            + "Device Details = " + new PlatformDeviceDetails().DeviceDetailsString()
                            + Environment.NewLine
                            + EXCEPTION_SEPARATOR
                            + Environment.NewLine
                            + currentForm
                            + TsPersistentSetting.SettingsList();
                        if (!mbrOutgoingDiagnosticEmailDirectory.Exists())
                        {
                            mbrOutgoingDiagnosticEmailDirectory.Create();
                        }
                        // A report counts toward the daily limit when it is queued here, and again
                        // when ProcessDiagnosticEmails sends it.
                        IncrementSentExceptionsCount();

                        PlatformFile diagnosticEmailFile = new PlatformFile(mbrOutgoingDiagnosticEmailDirectory.Directory() + "\\" + company + UserKey().ToString() + "_" + PlatformDateTime.Now().Ticks().ToString() + ".txt");
                        diagnosticEmailFile.CreateTextFileAndOpenForWrite();
                        diagnosticEmailFile.WriteLine(txt);
                        diagnosticEmailFile.Close();
                    }
                }
            }
            catch (Exception ex2)
            {
                // Any failure while writing the report is only logged, never rethrown, so callers
                // that run this from inside their own catch blocks don't get a second exception.
                TsLogger.LogGeneralLog("Catch Exception: " + ex2.Message + " | Stack Trace: " + ex2.StackTrace + " | Original Exception: " + ex.getMessage() + " | Original Ex Stack Trace: " + ex.StackTrace());
            }
        }

        /// <summary>
        /// Runs only when large files may be sent. The conditions are checked again before every
        /// file, because sending raises the exception count and can reach the daily limit partway
        /// through. Any exception, including a rethrown upload failure, ends the pass silently, and
        /// the remaining files wait for a later call.
        /// </summary>
        private static void ProcessDiagnosticEmails()
        {
            try
            {
                if (mbrOutgoingDiagnosticEmailDirectory.Exists() && CanSendLargeFiles())
                {
                    string[] FullPaths = mbrOutgoingDiagnosticEmailDirectory.GetFiles();

                    foreach (string FilePath in FullPaths)
                    {
                        if (!CanSendLargeFiles() || DailyExceptionLimitReached() || !(TsJobData.DiagnosticSendingEnabled()))
                        {
                            break;
                        }

                        PlatformFile DiagnosticEmailFile = new PlatformFile(FilePath);
                        int mbrFileCount = 0;

                        // Getting a list of matches before upload so we don't risk sending exceptions multiple times in case
                        // the device shuts down while sending the reports.
                        var matches = getExceptionMatches(FilePath);
                        // This rewrites the file as a consolidated report before the upload, and
                        // returns the original text so it can be restored if the upload fails.
                        string originalException = formatConsolidatedException(FilePath, matches.Count);

                        try
                        {
                            if (TsDebugSettings.DebugEnabled(TsDebugSettings.DebugModule.FileUpload))
                            {
                                TsLogger.LogGeneralLog("Calling UploadFile() from ProcessDiagnosticEmails()");
                            }

                            // Uploads to Url() + "/MobileExceptions/" under the report's file
                            // name. UploadFile sets mbrFileCount through ref, and that count is
                            // then sent in the email request.
                            mbrCommunicationPlatform.UploadFile(TsPersistentSettings.Server.Value, Url() + "/MobileExceptions/", DiagnosticEmailFile.GetFileName(), DiagnosticEmailFile.GetFullPathName(), ref mbrFileCount, false);
                        }
                        catch (Exception)
                        {
                            // Restoring original report instead of consolidated for later debugging
                            PlatformFile DiagnosticEmailFile2 = new PlatformFile(FilePath);
                            // The restore is needed because a consolidated file no longer splits
                            // into four sections, so it could no longer be matched on a later
                            // pass.
                            DiagnosticEmailFile2.Delete();
                            DiagnosticEmailFile2.CreateTextFileAndOpenForWrite();
                            DiagnosticEmailFile2.WriteLine(originalException);
                            DiagnosticEmailFile2.Close();

                            throw;
                        }

                        string company = TsPersistentSettings.Company.Value.ToUpper().Replace(" SUB", "");
                        string emailSubject = "Mobile Exception from " + company + "/" + TsPersistentSettings.Username.Value;
                        // After the upload succeeds, this asks the server page to mail the
                        // uploaded file, with a subject made of the company and the user name.
                        GeneralSuccessIdentifierCheck(SendHttpRequest(mbrUrl + "/CtmSendDiagnosticEmail.aspx?Subject=" + emailSubject + "&Filename=" + DiagnosticEmailFile.GetFileName() + "&FileCount=" + mbrFileCount.ToString()));
                        IncrementSentExceptionsCount();

                        DiagnosticEmailFile.Delete();

                        if (matches.Count != 0)
                        {
                            // If there were no errors during the upload we can now delete the consolidated exist reports.
                            deleteConsolidatedReports(matches);
                            // The match files are deleted here, but FullPaths still lists them, so
                            // the pass stops instead of trying to open them. The next pass reads
                            // the directory again.
                            break;
                        }
                    }
                }
            }
            catch (Exception)
            { // Just handle exceptions by retrying it later
            }
        }

        /// <summary>
        /// Reads every other report in the directory and returns those whose stack trace section is
        /// exactly equal to this one's. If this report has no usable section (wrong number of
        /// parts), it returns an empty list.
        /// </summary>
        private static List<string> getExceptionMatches(String exceptionFilePath)
        {
            string exceptionWarning = extractExceptionWarning(exceptionFilePath);
            List<string> matches = new List<string>();

            if (String.IsNullOrEmpty(exceptionWarning))
            {
                return matches;
            }

            foreach (var otherFilePath in mbrOutgoingDiagnosticEmailDirectory.GetFiles())
            {
                if (otherFilePath != exceptionFilePath)
                {
                    string otherWarning = extractExceptionWarning(otherFilePath);
                    if (!String.IsNullOrEmpty(otherWarning) && exceptionWarning == otherWarning)
                    {
                        matches.Add(otherFilePath);
                    }
                }
            }

            return matches;
        }

        /// <summary>
        /// Returns the third of the four parts, which is the stack trace and device details. Any
        /// other number of parts returns null, for example when a message or a setting itself
        /// contains the separator.
        /// </summary>
        private static string extractExceptionWarning(String exceptionFilePath)
        {
            PlatformFile exceptionFile = new PlatformFile(exceptionFilePath);
            exceptionFile.OpenTextFileForRead();
            string exceptionContent = exceptionFile.TextFileContents();
            exceptionFile.Close();

            var contentplit = System.Text.RegularExpressions.Regex.Split(exceptionContent, EXCEPTION_SEPARATOR);
            if (contentplit.Length != 4)
            {
                return null;
            }

            return contentplit[2];
        }

        /// <summary>
        /// With no matches, the leading part is cleared. With matches, the leading part becomes a
        /// count header: two matching files give "X3 Consolidated exception". Joining with an empty
        /// string drops every separator, so the rewritten file is no longer matched or consolidated
        /// again. A file that doesn't split into four parts is left untouched.
        /// </summary>
        private static string formatConsolidatedException(String exceptionFilePath, int exceptionCount)
        {
            PlatformFile exceptionFile = new PlatformFile(exceptionFilePath);
            exceptionFile.OpenTextFileForRead();
            string exceptionContent = exceptionFile.TextFileContents();
            string originalException = exceptionContent;  // Storing original exception for restore in case consolidating the ocurrences crashes.
            exceptionFile.Close();

            var contentplit = System.Text.RegularExpressions.Regex.Split(exceptionContent, EXCEPTION_SEPARATOR);
            if (contentplit.Length != 4)
            {
                return originalException;
            }

            if (exceptionCount == 0)
            {
                contentplit[0] = "";
            }
            else
            {
                contentplit[0] = "X" + (exceptionCount + 1).ToString() + " Consolidated exception" + Environment.NewLine;
            }

            string consolidatedException = String.Join("", contentplit);
            // Replace content of the original file
            exceptionFile.Delete();
            exceptionFile.CreateTextFileAndOpenForWrite();
            exceptionFile.WriteLine(consolidatedException);
            exceptionFile.Close();


            return originalException;
        }

        /// <summary>
        /// Deletes each matched report once the consolidated copy has been sent.
        /// </summary>
        private static void deleteConsolidatedReports(List<string> matches)
        {
            foreach (var filePath in matches)
            {
                new PlatformFile(filePath).Delete();
            }
        }

        /// <summary>
        /// Builds "&amp;Cat0=&lt;category&gt;&amp;Cat1=..." and "&amp;Cat0T=&lt;ticks&gt;..." from
        /// parallel arrays, so DefectTimestamps must have at least as many entries as Categories.
        /// An empty Categories array gives two empty strings. The formatted item is stored in a
        /// file named after the current ticks, to be sent later.
        /// </summary>
        public static void QueueVehicleCheck(string Cab, string Trailer, string Signature, string Summary, string Results, bool Roadworthy, string[] Categories, PlatformDateTime[] DefectTimestamps, int LegID, string Action, int Odometer, string checkIdentifier, string ExistingDefectIDs)
        {
            if (OutgoingDataEnabled())
            {
                string newDefects = "";
                string newDefectTimestamps = "";
                for (int i = 0; i <= Categories.GetUpperBound(0); i++)
                {
                    newDefects = newDefects + "&Cat" + i.ToString() + "=" + Categories[i];
                    // For example, Categories {"Tyres","Lights"} give "&Cat0=Tyres&Cat1=Lights",
                    // with the matching "&Cat0T=" and "&Cat1T=" tick values.
                    newDefectTimestamps = newDefectTimestamps + "&Cat" + i.ToString() + "T=" + DefectTimestamps[i].Ticks().ToString();
                }

                string postData = "";
                CtmFmt.WriteItem(ref postData, mbrUserID, Cab, Trailer, Signature, Summary, Results, newDefectTimestamps, Roadworthy.ToString(), newDefects, LegID.ToString(), Action, Odometer, checkIdentifier, ExistingDefectIDs);
                mbrOutgoingVehicleChecksDirectory.CreateIfNotExists();
                new PlatformFile(string.Format("{0}/{1}.txt", mbrOutgoingVehicleChecksDirectory.Directory(), DateTime.Now.Ticks)).CreateTextFileAndOpenForWrite()
                        .WriteLine(postData)
                        .Close();
            }
        }

        public static void QueueVehicleDefect(string Cab, string Trailer, string Category, string SubCategory, string OpSecCond, string Summary, string PictureUID, int PictureCount, string Odometer)
        {
            if (OutgoingDataEnabled())
            {
                // The full request URL is generated now, including the current check identifier
                // from frmCheckList, and stored as the file's text to be sent later.
                string request = TsQuery.GenerateUrl("ReportVehicleDefect", TsQuery.enmCoreModule.TimesheetsAndChecks, mbrDatabaseKey, mbrUserID, new { Cab, Trailer, Category, SubCategory, OpSecCond, Summary, PictureUID, PictureCount, Odometer, frmCheckList.CurrentCheckIdentifier });
                mbrOutgoingDefectReportDirectory.CreateIfNotExists();
                new PlatformFile(string.Format("{0}/{1}.txt", mbrOutgoingDefectReportDirectory.Directory(), DateTime.Now.Ticks)).CreateTextFileAndOpenForWrite()
                        .WriteLine(request).Close();
            }
        }

        public static void QueueVehicleOK(string Cab, string Trailer, string Category)
        {
            if (OutgoingDataEnabled())
            {
                // Stored with Write rather than WriteLine, so this file has no trailing newline,
                // unlike the defect and check files.
                string request = TsQuery.GenerateUrl("ReportVehicleOK", TsQuery.enmCoreModule.TimesheetsAndChecks, mbrDatabaseKey, mbrUserID, new { Cab, Trailer, Category });
                mbrOutgoingVehicleOkReportDirectory.CreateIfNotExists();
                new PlatformFile(string.Format("{0}/{1}.txt", mbrOutgoingVehicleOkReportDirectory.Directory(), DateTime.Now.Ticks)).CreateTextFileAndOpenForWrite()
                        .Write(request).Close();
            }
        }

        /// <summary>
        /// Uses the same test as the cache branch of VehicleDefectCheck, so callers can tell
        /// whether a call with useCache set will return without a request.
        /// </summary>
        public static bool CachedVehicleDefectsAvailable(string Cab, string Trailer)
        {
            return Cab == mbrStoredCab
                && Trailer == mbrStoredTrailer
                && mbrStoredDefects != null
                && mbrStoredMessages != null;
        }

        public static string SendHttpRequest(string request, bool requestFromUI = false)
        {
            string response = "";
            SendHttpRequest(request, ref response, requestFromUI);
            return response;
        }

        /// <summary>
        /// Appends the signal strength, connection type, roaming state and internet capability as
        /// extra '&amp;' parameters, so the request must already contain a query string. On
        /// failure, the original exception is replaced by a plain Exception whose message carries
        /// the original message, the full request and the stack trace.
        /// </summary>
        private static void SendHttpRequest(string request, ref string response, bool requestFromUI = false)
        {
            string extraInfo1 = "Signal=" + System.Convert.ToString(TsPlatform.PlatformPhone.GsmSignalStrength());
            string extraInfo2 = "Connection=" + PlatformCommunication.getConnectionType();
            string extraInfo3 = "Roaming=" + PlatformCommunication.isRoaming();
            string extraInfo4 = "Internet=" + TsPlatform.PlatformPhone.GetInternetCapability();
            string request2 = request + "&" + extraInfo1 + "&" + extraInfo2 + "&" + extraInfo3 + "&" + extraInfo4;

            TsLogger.LogRequest(request2);
            try
            {
                response = mbrCommunicationPlatform.HttpResponse(request2, requestFromUI);
            }
            catch (Exception ex)
            {
                TsLogger.LogResponse(ex.Message + " Request: " + request2);
                throw new System.Exception(ex.Message + "\r\n\r\nRequest: " + request2 + "\r\n\r\nTrace: " + ex.StackTrace);
            }
            TsLogger.LogResponse(response);
        }

        /// <summary>
        /// Returns the cached defects and messages only when useCache is set and the cab, the
        /// trailer and both cached values all match. Otherwise it asks the server and saves the cab
        /// and trailer as the persistent current vehicle.
        /// </summary>
        public static void VehicleDefectCheck(string cab, string trailer, ref DefectStruct[] defects, ref string messages, bool useCache = true)
        {
            if (useCache
                && cab == mbrStoredCab
                && trailer == mbrStoredTrailer
                && mbrStoredDefects != null
                && mbrStoredMessages != null)
            {
                defects = mbrStoredDefects;
                messages = mbrStoredMessages;
                return;
            }

            string response = SendHttpRequest(TsQuery.GenerateUrl("PdaDefectCheck", TsQuery.enmCoreModule.TimesheetsAndChecks, mbrDatabaseKey, UserKey(), new { cab, trailer, IncludeNotes = "Yes" }));
            // The response is read item by item: first the count, then eight fields per defect,
            // then the messages. For example, a count of 2 consumes sixteen defect items before
            // the messages. A count that isn't an integer throws FormatException before anything
            // is assigned.
            int numDefects = int.Parse(TsResponseFormat.GetItem(ref response));
            DefectStruct[] parsedDefects = new DefectStruct[numDefects];
            for (int i = 0; i < numDefects; i++)
            {
                parsedDefects[i] = new DefectStruct();
                parsedDefects[i].DefectNumber = int.Parse(TsResponseFormat.GetItem(ref response));
                parsedDefects[i].Cab = TsResponseFormat.GetItem(ref response);
                parsedDefects[i].Trailer = TsResponseFormat.GetItem(ref response);
                parsedDefects[i].Category = TsResponseFormat.GetItem(ref response);
                parsedDefects[i].SubCategory = TsResponseFormat.GetItem(ref response);
                parsedDefects[i].OpSecCond = TsResponseFormat.GetItem(ref response);
                parsedDefects[i].Summary = TsResponseFormat.GetItem(ref response);
                parsedDefects[i].Notes = TsResponseFormat.GetItem(ref response);
            }
            defects = parsedDefects;

            // Messages are read from whatever remains after the defect items, so the fields per
            // defect must match exactly or the messages text is taken from the wrong place.
            TsResponseFormat.GetItem(ref messages, ref response);

            // The cab and trailer are saved only after the whole response has parsed without
            // error.
            TsPersistentSettings.Cab.Value = cab;
            TsPersistentSettings.Trailer.Value = trailer;
        }

        private static void PxSendOutgoingMessage(TsStruct.OutgoingMessage message)
        {
            // The read-receipt flag goes out as the text "True" or "False", and it also chooses
            // the wording of messageInfo.
            string isReadReceipt = message.isReadReceipt ? "True" : "False";
            string messageInfo = message.isReadReceipt ? "Message read receipt: " + message.LogonFullName : "Message from " + message.LogonFullName;
            GeneralSuccessIdentifierCheck(SendHttpRequest(TsQuery.GenerateUrl("SendOutgoingMessage", TsQuery.enmCoreModule.TrackingAndMessaging, message.DatabaseKey, message.UserId, new { message.EmailAddress, messageInfo, message.MessageText, message.DatabaseKey, message.UserId, isReadReceipt, message.MessageID }, 2, "", "")));
        }

        private static void PxSendMessageReadReceipt(string EmailAddress, string MessageText, PlatformDateTime DateTimeRead, string logonFullName, string messageID)
        {
            string newMessageText;
            // The receipt text states when the message was read and quotes the original message,
            // trimmed, underneath.
            newMessageText = "A message sent to " + logonFullName + " was read on " + DateTimeRead.ToLongDateString()
                + " at " + DateTimeRead.ToShortTimeString()
                + "." + Environment.NewLine + Environment.NewLine + Environment.NewLine
                + "// Original message: " + Environment.NewLine + MessageText.Trim();

            TsStruct.OutgoingMessage message = new TsStruct.OutgoingMessage();
            message.isReadReceipt = true;
            message.EmailAddress = EmailAddress;
            message.DatabaseKey = DatabaseKey();
            message.UserId = UserKey().ToString();
            message.MessageText = newMessageText;
            message.MessageID = messageID;
            PxSendOutgoingMessage(message);
        }

        private static void PxSendAdjustSequenceNumber(TsStruct.AdjustSequenceNumber SequenceFile)
        {
            GeneralSuccessIdentifierCheck(SendHttpRequest(TsQuery.GenerateUrl("AdjustLegSequenceNumber", TsQuery.enmCoreModule.JobsUpdate, DatabaseKey(), SequenceFile.UserID, new { SequenceFile.LegID, SequenceFile.SequenceNumber })));
        }

        private static void PxSendLateAdvice(TsStruct.LateAdvice lateAdvice)
        {
            GeneralSuccessIdentifierCheck(SendHttpRequest(TsQuery.GenerateUrl("SendLateAdvice", TsQuery.enmCoreModule.LateDelayAndNac, lateAdvice.DatabaseKey, lateAdvice.Userkey, new { lateAdvice.LegKey, lateAdvice.EtaHour, lateAdvice.EtaMinute, lateAdvice.Reason1, lateAdvice.Reason2, lateAdvice.Reason3, lateAdvice.LegStartFinish }, 0, "", lateAdvice.Server)));
        }

        /// <summary>
        /// The picture name is URI-escaped only for the old platform, while for the new platform it
        /// is passed as it is. marriedServer is given as the request's final argument, and
        /// marriedDBKey goes in as a query value. From the image queue, both are null when there is
        /// no sidecar.
        /// </summary>
        private static void PxSendPicture(string databasekey, string userKey, string PictureName, string Subfolder, int FileCount, bool SendEmail, bool newPlatform = false, string marriedDBKey = "", string marriedServer = "")
        {
            string isEmail = SendEmail ? "True" : "False";
            GeneralSuccessIdentifierCheck(SendHttpRequest(TsQuery.GenerateUrl("SendPicture", (! newPlatform ? TsQuery.enmCoreModule.ForceOldPlatform : TsQuery.enmCoreModule.ForceNewPlatform), databasekey, userKey, new { PictureName = newPlatform ? PictureName : Uri.EscapeDataString(PictureName), FileCount, isEmail, Subfolder, marriedDBKey }, 0, "", marriedServer)));
        }
    }
}
