using System;
using System.IO;
using System.IO.Compression;
using System.Text;
using com.QuadaBex.Activities;
using Java.Util;
using TelveTix;
using TsPlatform;
using Android.Util;
using Android.OS;
using Android.App;
using System.Linq;
using Java.Nio;
using com.QuadaBex;

namespace TsPlatform
{
	public class PlatformFile
	{
		private System.IO.StreamWriter mbrStreamWriter;
		private System.IO.StreamReader mbrStreamReader;
		private System.IO.FileStream mbrFileStream;

		private String mbrFileName;
		private String mbrFullFileName;
		private String mbrAndroidDirectoryName;

        public class FileSize
        {
            public static long KB(int n) { return (long)(n * 1024); }
            public static long MB(int n) { return KB(n) * 1024; }
            public static long GB(int n) { return MB(n) * 1024; }
        }

        public PlatformFile(String FullPath, bool useOldStorage = false)
		{
			initialise(FullPath, useOldStorage);
		}

		private void initialise(String FullPath, bool useOldStorage= false)
		{
            // Replace windows slashes with android slashes
            String applicationFolder = "";
            String baseFolder = "";
            if (useOldStorage || Android.App.Application.Context.PackageName == "com.NorreLio")
            {
                applicationFolder = System.Environment.SpecialFolder.MyDocuments.ToString();
                baseFolder = Android.OS.Environment.ExternalStorageDirectory?.ToString() + "/" + "Zenvitec";
            }
            else
            {
                applicationFolder = System.Environment.SpecialFolder.MyDocuments.ToString();
                baseFolder = Android.App.Application.Context.FilesDir.AbsolutePath + "/" + "Zenvitec";
            }
            FullPath = FullPath.Replace("\\", "/");

            // convert file strings to Android format
            FullPath = FullPath.Replace("/Storage Card", baseFolder);
            FullPath = FullPath.Replace("/Program Files/QuadaBexTs", baseFolder);
            FullPath = FullPath.Replace("/Program Files/QuadaBexTS", baseFolder);
            FullPath = FullPath.Replace("Zenvitec Logs", "Logs");
            FullPath = FullPath.Replace("My Documents/Zenvitec Pictures", "Pictures");

            // if full path of this file is not recognisable file path remove / from start 
            // and append it to the android base directory
            if (!FullPath.Contains(baseFolder) && !FullPath.Contains(baseFolder.Replace("/Zenvitec", "")) && !FullPath.StartsWith(applicationFolder))
            {
                if (FullPath.StartsWith("/"))
                    FullPath = baseFolder + "/" + FullPath.TrimStart('/');
                else if (FullPath.IndexOf("/") == -1 && FullPath != "")
                    FullPath = baseFolder + "/" + FullPath.TrimStart('/');
            }

            if (FullPath == baseFolder || FullPath == baseFolder + "/" || FullPath == "")
            {
                mbrAndroidDirectoryName = "";
                mbrFileName = "";
                mbrFullFileName = "";
            }
            else
            {
                Java.IO.File f = new Java.IO.File(FullPath);
                mbrAndroidDirectoryName = f.ParentFile.AbsolutePath.ToString();
                mbrFileName = f.Name;
                mbrFullFileName = FullPath;

                f = null;
            }
		}

		public bool Exists()
		{
			return System.IO.File.Exists(mbrFullFileName);
		}

		public String Extension()
		{
			return Path.GetExtension(mbrFullFileName);
		}

        public void Rename(String newFilePath)
        {
            Move(newFilePath);
        }

        public void Move(String Dest)
        {
            if (Exists())
            {
                String SourceFileName = mbrFullFileName.Replace("\\", "/").Replace("//","/");
                String DestinationFileName = Dest.Replace("\\", "/").Replace("//","/");
                System.IO.File.Move(SourceFileName, DestinationFileName);
                mbrFullFileName = DestinationFileName;
            }
        }

        public static void Move(String Source, String Destination)
        {
            PlatformFile f = new PlatformFile(Destination);
            System.IO.File.Move(Source, f.mbrFullFileName);
        }

        public void Copy(String NewFile)
        {
            PlatformFile f = new PlatformFile(NewFile);
            System.IO.File.Copy(mbrFullFileName, f.mbrFullFileName);
        }
		public void MoveToZenvitecFolder()
		{
		}

		public void Delete()
		{
			if (Exists())
			{
				System.IO.File.Delete(mbrFullFileName);
			}
		}

		public PlatformFile DeleteIfExists()
		{
			if (Exists())
			{
				Delete();
			}
			return this;
		}

		public String GetDirectoryName()
		{
			return Path.GetDirectoryName(mbrFullFileName);
		}

		// Get the name of the file including the path
		public String GetFullPathName()
		{
			return mbrFullFileName;
		}

		// Just the file name excluding the path
		public String GetFileName()
		{
			return Path.GetFileName(mbrFullFileName);
		}
		// Just the file name excluding the path and the extension
		public String GetFilenameWithoutExtension()
		{
			// Get just the file name from the filepath
			String file;
			file = Path.GetFileName(mbrFullFileName);

			// The file extension is the final area after the last .
			// Just supply the filename without the extension

			int pos;
			pos = file.LastIndexOf(".");
			if (pos < 0)
				return file;

			return file.Substring(0, pos);
		}

		public void CreateEmptyFileAndOpenForWrite()
		{
			mbrFileStream = System.IO.File.Create(mbrFullFileName);
		}

		public PlatformFile CreateTextFileAndOpenForWrite()
		{
			// if directory doesn't exist make it
			string directoryName = Path.GetDirectoryName(mbrFullFileName);
			if (!Directory.Exists(directoryName))
				Directory.CreateDirectory(directoryName);

			mbrStreamWriter = System.IO.File.CreateText(mbrFullFileName);

			return this;
		}

		public void OpenTextFileForAppend()
		{
			mbrStreamWriter = System.IO.File.AppendText(mbrFullFileName);
		}

		public PlatformFile OpenTextFileForRead()
		{
			mbrStreamReader = System.IO.File.OpenText(mbrFullFileName);

			return this;
		}

		public PlatformFile OpenTextFileForWrite()
		{
			mbrStreamWriter = new StreamWriter(mbrFullFileName);

			return this;
		}

        public PlatformFile Write(String Text)
        {
            mbrStreamWriter.Write(Text);
            return this;
        }

        public PlatformFile WriteLine(String Text)
		{
			mbrStreamWriter.WriteLine(Text);

            return this;
		}

		public void PrependTextToFile(String text)
		{
			OpenTextFileForRead();
			String[] contents = TextFileContentArray();
			Close();

			Delete();
			CreateTextFileAndOpenForWrite();
			WriteLine(text);
            foreach(String s in contents)
                WriteLine(s);			
            Close();
		}

		public String TextFileContents()
		{
			return mbrStreamReader.ReadToEnd();
		}

		public String[] TextFileContentArray()
		{
			String fileRead = "";
			String line = mbrStreamReader.ReadLine();
			bool First = true;
			while (line != null)
			{
				if (First == true)
				{
					fileRead = line;
					First = false;
				}
				else
				{
					fileRead = fileRead + "," + line;
				}
				line = mbrStreamReader.ReadLine();
			}

			return fileRead.Split(',');
		}

		public PlatformDateTime GetLastModifiedTime()
		{
			DateTime lastModTime;

			lastModTime = System.IO.File.GetLastWriteTime(mbrFullFileName);

			return new PlatformDateTime(lastModTime.Year,
				lastModTime.Month,
				lastModTime.Day,
				lastModTime.Hour,
				lastModTime.Minute,
				lastModTime.Second,
				lastModTime.Millisecond);
		}

		public int Size()
		{
			System.IO.FileInfo fi = new System.IO.FileInfo(mbrFullFileName);

			return Convert.ToInt32(fi.Length);
		}

		public void AppendBytesToFile(Byte[] Content)
		{
            mbrFileStream.Write(Content, 0, Content.Length);
        }

		public Byte[] GetBytes()
		{
			System.IO.FileStream fs = new FileStream(mbrFullFileName, FileMode.Open, FileAccess.Read);
			System.IO.BinaryReader br = new BinaryReader(fs);

			byte[] bytes = new byte[br.BaseStream.Length];

			fs.Read(bytes, 0, bytes.Length);
			fs.Close();

			return bytes;
		}

		public PlatformFile Close()
		{
			if (mbrStreamReader != null)
			{
				mbrStreamReader.Close();
				mbrStreamReader.Dispose();
				mbrStreamReader = null;
			}

			if (mbrStreamWriter != null)
			{
				mbrStreamWriter.Flush();
				mbrStreamWriter.Close();
				mbrStreamWriter.Dispose();
				mbrStreamWriter = null;
			}

            if(mbrFileStream != null)
            {
                mbrFileStream.Close();
                mbrFileStream.Dispose();
                mbrFileStream = null;
            }

            return this;
		}

		public Java.IO.File AndroidFile()
		{
			return new Java.IO.File(mbrAndroidDirectoryName, mbrFileName);
		}

		public static void commitStorage()
		{
		}

        static void DirectoryMove(string sourceDirName, string destDirName, bool copySubDirs)
        {
            // Get the subdirectories for the specified directory.
            DirectoryInfo dir = new DirectoryInfo(sourceDirName);

            if (!dir.Exists)
            {
                Console.WriteLine("Source directory does not exist or could not be found: "
                    + sourceDirName);
                return;
            }

            DirectoryInfo[] dirs = dir.GetDirectories();
            // If the destination directory doesn't exist, create it.
            if (!Directory.Exists(destDirName))
            {
                Directory.CreateDirectory(destDirName);
            }

            // Get the files in the directory and copy them to the new location.
            FileInfo[] files = dir.GetFiles();
            foreach (FileInfo file in files)
            {
                // don't add apk files
                if (file.FullName.Contains(".apk"))
                    continue;

                string temppath = Path.Combine(destDirName, file.Name);
                try
                {
                    // if text file, use different kind of writer as used when created (ANSI)
                    // this fixes issue where file content in this format throws errors
                    if (temppath.ToLower().Contains(".txt"))
                    {
                        // Read from source
                        string fileContents = System.IO.File.ReadAllText(file.FullName);

                        // Write into new file
                        System.IO.File.WriteAllText(temppath, fileContents);
                    }
                    else
                    {
                        // Read from source
                        byte[] fileContents = System.IO.File.ReadAllBytes(file.FullName);

                        // Write into new file
                        System.IO.File.WriteAllBytes(temppath, fileContents);
                    }
                }
                catch (Exception e)
                {
                    Console.WriteLine(e.Message);
                    Console.WriteLine("File ( " + temppath + " ) already existed so was not overwriten");
                    // wont write if filename already exist
                }
            }

            // If copying subdirectories, copy them and their contents to new location.
            if (copySubDirs)
            {
                foreach (DirectoryInfo subdir in dirs)
                {
                    string temppath = Path.Combine(destDirName, subdir.Name);
                    DirectoryMove(subdir.FullName, temppath, copySubDirs);
                }
            }
        }

        // Will check if the storage card folder contents have been moved to the internal zenvitec folder
        // and will move them if not
        public void MoveFilesFromExternalToInternalStorage()
        {
            // define the two zenvitec folders
            String externalZenvitecFolder = Android.OS.Environment.ExternalStorageDirectory + "/" + "Zenvitec";
            String internalZenvitecFolder = Android.App.Application.Context.FilesDir.AbsolutePath + "/" + "Zenvitec";
            // check for any subfolder named "Moved"
            // this folder functions as a placeholder that contents have been moved to the internal folder
            String movedFlagFolder = Path.Combine(internalZenvitecFolder, "Moved");
            // if the flag folder does not exist
            if (!Directory.Exists(movedFlagFolder))
            {
                DirectoryMove(externalZenvitecFolder, internalZenvitecFolder, true);
                // create the folder to signify the contents have been moved
                Directory.CreateDirectory(movedFlagFolder);
                // write the move date and time to text file
                string currentDateTime = DateTime.Now.ToString(@"dd\/MM\/yyyy h\:mm tt");
                System.IO.File.WriteAllText(
                    Path.Combine(movedFlagFolder, "Move_Date_and_Time.txt"), currentDateTime);
            }
        }

        public bool hasMoved()
        {
            // check the external folder doesnt exist OR
            // check if the file system has already been moved
            return (
                    Directory.Exists(
                        Path.Combine(Android.App.Application.Context.FilesDir.AbsolutePath + "/" + "Zenvitec", "Moved"))
                    ||
                    !Directory.Exists(
                        Android.OS.Environment.ExternalStorageDirectory + "/" + "Zenvitec")
                    );
        }

        // pull files off the platform, assuming devices old storage directory is RemovableSDCard/Zenvitec
        // and new storage directory is the application's internal files directory
        public static bool pushFiles()
        {
            bool result;
            String sourceDirectory = Android.OS.Environment.ExternalStorageDirectory + "/" + "Zenvitec";
            String destinationDirectory = Android.App.Application.Context.FilesDir.AbsolutePath + "/"
                + "Zenvitec";

            try
            {
                DirectoryMove(sourceDirectory, destinationDirectory, true);
                result = true;
            }
            catch (System.Exception)
            {
                result = false;
                throw;
            }

            return result;
        }

        public static void CompressStringToFile(string fileName, string value)
        {
            // Get the temporary file path
            string tempPath = global::System.IO.Path.GetTempFileName();
            // Write to the file
            global::System.IO.File.WriteAllText(tempPath, value);
            // create write buffer
            byte[] b;
            // read temp file
            using (var f = new FileStream(tempPath, FileMode.Open))
            {
                b = new byte[f.Length];
                f.Read(b, 0, (int)f.Length);
            }
            // write to compressed archive file
            using (FileStream archiveFile = new FileStream(fileName, FileMode.Create))
            {
                using (var compressionStream = new GZipStream(archiveFile, CompressionMode.Compress))
                {
                    compressionStream.Write(b, 0, b.Length);
                }
            }
        }

        private static void Decompress(string zippedFile, string outputFileName)
        {
            Stream outStream = System.IO.File.Create(outputFileName);
            Stream zipStream = null;

            using (FileStream zippedStream = System.IO.File.OpenRead(zippedFile))
            {
                zipStream = zippedStream;
                using (outStream)
                {
                    using (var stream = new GZipStream(zipStream, CompressionMode.Decompress))
                    {
                        Pump(stream, outStream);
                    }
                }
            }

            outStream.Dispose();
            zipStream.Dispose();
        }

        private static void Pump(Stream input, Stream output)

        {
            byte[] bytes = new byte[4096];
            int n;
            while ((n = input.Read(bytes, 0, bytes.Length)) != 0)
                output.Write(bytes, 0, n);
        }

        // in order to get around diagnostic email size restrictions.
        // we can just make a file with the filestructure in it.
        public static bool takeFileSystemSnapshot()
        {
            bool result;

            try
            {
                PlatformFile snapItHere = new PlatformFile("\\Storage Card\\Logs\\Diagnostics\\fileSystemSnap.txt");

                // create the path for the snapshot file to be created in incase it is gone missing off the platfrom.
                PlatformDirectory outPutDirectory = new PlatformDirectory("\\Storage Card\\Logs\\Diagnostics\\", TsDirectory.DirectoryFlag.NONE, false);

                PlatformDirectory startDir = new PlatformDirectory("/", TsDirectory.DirectoryFlag.NONE, false);

                if (!startDir.Exists())
                    Console.WriteLine("Internal Dir does not exist or could not be found: " + startDir.FullName);

                // make stringbuilder to hold filestructure
                StringBuilder str = new StringBuilder();
                str.Append("INTERNAL STORAGE " + DateTime.Now.ToString() + "\n");
                str.Append("Top Level Path (" + startDir.FullName + ")" + "\n");

                // recursion time
                listFolderAndFiles(startDir, str, 0);

                // remove existing file
                snapItHere.DeleteIfExists();

                // create the files
                snapItHere.CreateTextFileAndOpenForWrite();

                snapItHere.Write(str.ToString());

                snapItHere.Close();

                result = true;
            }
            catch (System.Exception)
            {
                result = false;
                throw;
            }

            return result;
        }

        // called in takeFileSystemSnapshot does the recursino that writes the filestructure to a file
        public static bool listFolderAndFiles(PlatformDirectory dir, StringBuilder fileSystemTree, int levels=0)
        {
            try
            {
                if (!dir.Exists())
                {
                    // bail out as passed path isnt legit
                    fileSystemTree.Append("Source directory does not exist or could not be found:" + dir.FullName);
                    return false;
                }

                // indent sub folders & files
                for (int i = 0; i < levels; i++)
                    fileSystemTree.Append("\t");

                // make it clear from the path whats in internal storage and external
                fileSystemTree.Append(dir.Name + " (" + dir.FullName.Substring(dir.FullName.IndexOf("/Zenvitec")) + ")" + "\n");

                // Get the subdirectories for the specified directory.
                string[] dirs = dir.GetDirectories();
                foreach (string file in dir.GetFiles())
                {
                    // indent sub files by one mroe 
                    for (int i = 0; i < levels; i++)
                        fileSystemTree.Append("\t");

                    // remove path
                    fileSystemTree.Append("\t" + (file.Substring(file.LastIndexOf('/') + 1)) + " " + "\n");
                }

                // references a folder within a folder to create the illusion of directory
                levels++;
                foreach (string subdir in dirs)
                {
                    listFolderAndFiles(
                        new PlatformDirectory(subdir, TsDirectory.DirectoryFlag.NONE, true), 
                        fileSystemTree, 
                        levels
                    );
                }
            }
            catch (System.Exception)
            {
                return false;
            }

            return true;
        }

        public static long GetFileSize(string filename)
        {
            FileInfo fi = new FileInfo(filename);
            return fi.Length;
        }


    } // end class PlatformFile
} // end namespace
