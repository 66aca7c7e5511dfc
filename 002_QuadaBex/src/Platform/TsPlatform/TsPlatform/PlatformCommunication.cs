/*
 * Moves files and text between the device and remote servers over HTTP, and reports network state,
 * device language and bundled translations. Downloads stream the response body in 32 KB reads to a
 * local file, report percentage progress and stop when a caller-owned cancel flag turns true; the
 * general download writes to a temporary file and swaps it into place at the end. Uploads split a
 * local file into 32 KB parts, each posted as a Base64 SOAP call through CtmUploadService, whose
 * UrlOldPlatform must be set before an old-platform call. A static list shared by all instances
 * remembers which parts were sent, so a repeated upload skips them until the whole file finishes.
 */
using Android.App;
using Android.Content;
using Android.Net;
using Android.OS;
using Android.Runtime;
using Android.Views;
using Android.Widget;
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Net;
using Plugin.Battery.Abstractions;
using Plugin.Battery;
using Android.Telephony;
using com.QuadaBex;

namespace TsPlatform
{
	public class PlatformCommunication
	{
		/// <summary>
		/// Size in bytes of each upload part and of each download read pass.
		/// </summary>
		const int mbrUploadChunkSize = 32768;
		/// <summary>
		/// Upload request timeout in milliseconds, applied to the service before each part is sent.
		/// </summary>
		const int mbrUploadServiceTimeout = 200000;

		public enum ConnectionType { None, Wifi, MobileData, Other }

		/// <summary>
		/// One upload service per instance; UploadFile resets its old-platform URL on every call
		/// and its timeout on every attempt.
		/// </summary>
		CtmUploadService uploadService = new CtmUploadService();

		/// <summary>
		/// Classifies only the currently active network; no active network maps to None, and any
		/// type besides Wifi and Mobile maps to Other.
		/// </summary>
		public static ConnectionType getConnectionType()
		{
			//According to instructions here: https://developer.android.com/training/monitoring-device-state/connectivity-monitoring.html
			ConnectivityManager cm = (ConnectivityManager)Application.Context.GetSystemService(Context.ConnectivityService);
			NetworkInfo activeNetwork = cm.ActiveNetworkInfo;
			if (activeNetwork == null) return ConnectionType.None;
			else if (activeNetwork.Type == ConnectivityType.Wifi) return ConnectionType.Wifi;
			else if (activeNetwork.Type == ConnectivityType.Mobile) return ConnectionType.MobileData;
			else return ConnectionType.Other;
		}

		public static bool isRoaming()
		{
			TelephonyManager telephonyManager = (TelephonyManager)Application.Context.GetSystemService(Context.TelephonyService);
			return telephonyManager.IsNetworkRoaming;
		}

		/// <summary>
		/// Downloads into the app's private files directory under the last '/' segment of DestPath,
		/// not at DestPath itself; DestPath only supplies the folder to create and an existing file
		/// to delete first. The file is opened Private from SDK 24 upward and WorldReadable below
		/// it.
		/// </summary>
		public static void GetApkFromServer(string RequestText, string DestPath, PlatformDelegate downloadProgressUpdater, ref bool cancelDownload)
		{
			// Appending the current tick count makes every request URL distinct.
			RequestText = RequestText + "?Dummy=" + PlatformDateTime.Now().Ticks().ToString();

			HttpWebResponse objResponse = (HttpWebResponse)((HttpWebRequest)WebRequest.Create(RequestText)).GetResponse();
			BinaryReader objMyBinaryReader = new BinaryReader(objResponse.GetResponseStream());

			string sFolderName = new PlatformFile(DestPath, false).GetDirectoryName();
			if (!Directory.Exists(sFolderName)) Directory.CreateDirectory(sFolderName);

			//if Destpath file exists, delete it
			PlatformFile ApkPath = new PlatformFile(DestPath, false);
			if (ApkPath.Exists())
				ApkPath.Delete();

			string[] spl = DestPath.Split('/');
			string FileName3 = spl[spl.Length - 1];

			string TempAppName = (Application.Context.FilesDir).ToString() + "/" + FileName3;

			Stream FileStream;

			if (PlatformDeviceDetails.getSDKVersion() >= 24)
			{
				FileStream = Application.Context.OpenFileOutput(FileName3, FileCreationMode.Private);
			}
			else
			{
				FileStream = Application.Context.OpenFileOutput(FileName3, FileCreationMode.WorldReadable);
			}
			BinaryWriter objMyBinaryWriter = new BinaryWriter(FileStream);

			// ContentLength is -1 when the server sends no length; the loop then reads full chunks
			// until the body ends instead of counting down.
			double FileLengthD = System.Convert.ToInt32(objResponse.ContentLength);
			double DownLoaded = 0;
			int syncBytes = mbrUploadChunkSize;
			bool firstPass = true;
			// The loop runs until the file reaches the known length, the body ends when the length
			// is unknown, or the caller's ref cancel flag turns true, which is checked after each
			// chunk is written.
			do
			{
				// Progress is measured from the temporary file's length on disk, taken as 0 on the
				// first pass.
				long DownloadedLocalLength = firstPass ? 0 : new FileInfo(TempAppName).Length;
				DownLoaded = System.Convert.ToInt32(FileLengthD - DownloadedLocalLength);
				// With a known length the read shrinks to what remains. Example: a 70000-byte body
				// reads 32768, 32768, then 4464 bytes.
				if (FileLengthD >= 0 && DownLoaded < syncBytes) syncBytes = (int)DownLoaded;
				byte[] myDataBuffer = new byte[syncBytes + 1];
				myDataBuffer = objMyBinaryReader.ReadBytes((int)syncBytes);
				// An empty read means the body ended: normal when the length is unknown, an
				// EndOfStreamException when a known length is still short.
				if (myDataBuffer.Length == 0)
				{
					if (FileLengthD < 0) break;
					objMyBinaryWriter.Close();
					objResponse.Close();
					throw new EndOfStreamException("Connection closed before the full content was received.");
				}

				objMyBinaryWriter.Write(myDataBuffer);



				double DownloadedNow = System.Convert.ToDouble(DownloadedLocalLength + myDataBuffer.Length);
				// Progress is a whole-number percentage: 32768 of 65536 bytes reports 50. Nothing
				// is reported when the length is unknown.
				if (downloadProgressUpdater != null && FileLengthD > 0) downloadProgressUpdater.invoke(Convert.ToInt32(DownloadedNow / FileLengthD * 100));
				firstPass = false;
			}
			while ((FileLengthD < 0 || new FileInfo(TempAppName).Length < FileLengthD) && !cancelDownload);
			objMyBinaryWriter.Close();
			FileStream.Close();
			objResponse.Close();
			objMyBinaryWriter = null;
			FileStream = null;
			objResponse = null;
		}

		PlatformHttpClient client = new PlatformHttpClient();

		public string HttpResponse(string RequestText, bool requestFromUI = false)
		{
			// Blocks the calling thread by reading Result on the shared client's request.
			return client.GetResponse(RequestText).Result;
		}

		/// <summary>
		/// Sends FileToUpload as numbered parts named WebFolderName + WebFileName + 1, 2, ... and
		/// sets FileCount to the number of parts. Example: a 70000-byte file goes as parts of
		/// 32768, 32768 and 4464 bytes with FileCount 3; an empty file sends nothing and sets 0.
		/// Any failure is rethrown wrapped in a new Exception carrying the message, parameters and
		/// stack trace.
		/// </summary>
		public void UploadFile(string server, string WebFolderName, string WebFileName, string FileToUpload, ref int FileCount, bool newPlatform, string databaseKey = null, string marriageServer = null)
		{
			//if a new platform send the databaase key as well
			if (newPlatform && databaseKey == null)
			{
				// A missing key only queues a diagnostic email; the upload still goes ahead.
				TelveTix.TsCommunications.QueueDiagnosticEmail(string.Format("DatabaseKey is null in UploadFile. {0}, ${1}, {2}, {3}", server, WebFolderName, FileToUpload, FileCount));
			}

			FileStream fileStream = null;
			BinaryReader binaryReader = null;
			try
			{
				bool debug = TelveTix.TsDebugSettings.DebugEnabled(TelveTix.TsDebugSettings.DebugModule.FileUpload);
				TelveTix.TsLogger.LogRequest(string.Format("server = {0} , WebFolderName = {1} , WebFileName = {2} , FileToUpload = {3} , FileCount = {4}", server, WebFolderName, WebFileName, FileToUpload, FileCount));
				// The setter turns the bare server host into the full old-platform service URL.
				uploadService.UrlOldPlatform = server;
				if (debug)
				{
					TelveTix.TsLogger.LogGeneralLog("(1) UploadFile - PlatformComunication. SERVER = " + server);
					TelveTix.TsLogger.LogGeneralLog("(2) Filestream(" + FileToUpload + ",FileMode.Open)");
				}
				fileStream = new FileStream(FileToUpload, FileMode.Open, FileAccess.Read, System.IO.FileShare.ReadWrite); //resolves an issue when one would trying to delete the API6 package after processing.
				if (debug)
				{
					TelveTix.TsLogger.LogGeneralLog("(3) Past Filestream(" + FileToUpload + ",FileMode.Open");
					TelveTix.TsLogger.LogGeneralLog("(4) binaryReader(fileStream)");
				}
				binaryReader = new BinaryReader(fileStream);
				if (debug)
				{
					TelveTix.TsLogger.LogGeneralLog("(5) Past binaryReader(fileStream)");
					TelveTix.TsLogger.LogGeneralLog("(6) inData = " + mbrUploadChunkSize.ToString());
				}
				byte[] inData = new byte[mbrUploadChunkSize];
				int BytesRead = 0;
				int FileIndex = 0;
				if (debug)
				{
					TelveTix.TsLogger.LogGeneralLog("(7) binaryReader.Read()");
				}
				//inData.Length = ReadBytes to read.
				BytesRead = binaryReader.Read(inData, 0, inData.Length);
				if (debug)
				{
					TelveTix.TsLogger.LogGeneralLog("(8) END binaryReader.Read()");
				}
				while (BytesRead > 0)
				{
					if (debug)
					{
						TelveTix.TsLogger.LogGeneralLog("(9) In BytesRead>0");
					}
					//This will only be true on the final file chunk to upload. This allows us to copy it into a smaller byte array so as to not upload redundant space.
					if (BytesRead < mbrUploadChunkSize)
					{
						if (debug)
						{
							TelveTix.TsLogger.LogGeneralLog("array resize");
						}
						// Shrinking the buffer to the bytes read keeps the last part from carrying
						// leftover bytes from the previous chunk.
						Array.Resize(ref inData, BytesRead);
						if (debug)
						{
							TelveTix.TsLogger.LogGeneralLog("array resized");
						}
					}

					//Now we have to call the upload service and actually send the data.
					FileIndex++;

					//We attempt to upload the data twice unless we get a success on the first try.
					bool success = false;
					// Each part gets at most two attempts 100 ms apart; the second failure closes
					// the streams and rethrows to the outer catch.
					int retries = 0;
					while (!success)
					{
						try
						{
							if (debug)
							{
								TelveTix.TsLogger.LogGeneralLog("while success is false");
							}
							string file = WebFolderName + WebFileName + FileIndex;
							if (debug)
							{
								TelveTix.TsLogger.LogGeneralLog("file = " + file);
							}
							// Parts still recorded in the static list from an earlier unfinished
							// call are skipped, so a repeat upload resends only what is missing.
							if (mbrFilesUploaded.Contains(file)) break;
							if (debug)
							{
								TelveTix.TsLogger.LogGeneralLog("UploadService timout = " + mbrUploadServiceTimeout.ToString());
							}
							uploadService.Timeout = mbrUploadServiceTimeout;
							if (debug)
							{
								TelveTix.TsLogger.LogGeneralLog("UploadService.UploadFile(inData," + file + ")");
							}
							uploadService.UploadFile(inData, file, newPlatform, databaseKey, marriageServer);
							if (debug)
							{
								TelveTix.TsLogger.LogGeneralLog("Sucess = true");
							}
							success = true;
							if (debug)
							{
								TelveTix.TsLogger.LogGeneralLog("mbrFilesUploaded.Add(" + file + ")");
							}
							// Recorded only after the service call returns without throwing.
							mbrFilesUploaded.Add(file);
							if (debug)
							{
								TelveTix.TsLogger.LogGeneralLog("file added");
							}
						}
						catch (Exception ex)
						{
							if (debug)
							{
								TelveTix.TsLogger.LogGeneralLog("exception : " + ex);
							}
							TelveTix.TsLogger.LogGeneralLog("Exception in UploadFile() : " + ex);
							if (++retries >= 2)
							{
								DisposeStream(fileStream, binaryReader);
								throw;
							}
							System.Threading.Thread.Sleep(100);
						}
					}

					//If it fails after the second time the exception has already been logged. At this point we just throw back our custom exception below.

					if (debug)
					{
						TelveTix.TsLogger.LogGeneralLog("Bytes Read");
					}
					//inData.Length = ReadBytes to read.
					BytesRead = binaryReader.Read(inData, 0, inData.Length);
					if (debug)
					{
						TelveTix.TsLogger.LogGeneralLog("End Bytes Read");
					}
				}
				if (debug)
				{
					TelveTix.TsLogger.LogGeneralLog("FileCount = " + FileIndex.ToString());
				}
				// FileCount is set only on full success; on failure the caller's value stays as
				// passed.
				FileCount = FileIndex;
				if (debug)
				{
					TelveTix.TsLogger.LogGeneralLog("DisposeStream");
				}
				DisposeStream(fileStream, binaryReader);
				if (debug)
				{
					TelveTix.TsLogger.LogGeneralLog("end DisposeStream");
				}
				// Removes every recorded part whose name contains WebFileName, from any folder, so
				// a later upload of the same name starts again from part 1; the copy is needed
				// because a list cannot change while being enumerated.
				var tempFilesUploaded = mbrFilesUploaded.ToList(); //before you do any updation, always create a new List instance
				foreach (var file in mbrFilesUploaded)
				{
					if (file.Contains(WebFileName))
					{
						if (debug)
						{
							TelveTix.TsLogger.LogGeneralLog("tempFilesUploaded.Remove(" + file + ")");
						}
						tempFilesUploaded.Remove(file);
						if (debug)
						{
							TelveTix.TsLogger.LogGeneralLog("end tempFilesUploaded.Remove()");
						}
					}
				}
				mbrFilesUploaded = tempFilesUploaded;
			}
			catch (Exception ex)
			{
				// Closing again after the retry path already did is harmless, because
				// DisposeStream ignores errors.
				DisposeStream(fileStream, binaryReader);
				TelveTix.TsLogger.LogGeneralLog("Exception in Upload File - PlatformCommunication = " + ex);
				throw new Exception(string.Format("UploadFile Failed. " +
					                    "Exception " +
					                    "Message = {0}. " +
					                    "Debug info " +
					                    "method Params: " +
					                    "Server = {1}, " +
					                    "WebFolderName = {2}, " +
					                    "WebFileName = {3}, " +
					                    "FileToUpload = {4}, " +
					                    "FileCount = {5}, " +
					                    "newPlatform = {6}, " +
					                    "Stack Trace = {7}", ex.Message, server, WebFolderName, WebFileName, FileToUpload, FileCount, newPlatform, ex.StackTrace));
			}
		}

		/// <summary>
		/// Closes both readers and swallows any error, including the NullReferenceException raised
		/// when the file never opened.
		/// </summary>
		void DisposeStream(FileStream fs, BinaryReader br)
		{
			try
			{
				fs.Close();
				br.Close();
			}
			catch { } // Already Dispode
		}


		/// <summary>
		/// Turns an HTTP error response into an Exception carrying the request path and query plus
		/// the error body. The exception thrown in the inner try is caught by the bare catch at
		/// once, so it only leaves the body in WebResponse. Without a body the original
		/// WebException is rethrown.
		/// </summary>
		private HttpWebResponse ResilientWebResponse(HttpWebRequest myRequest)
		{
			SetRequestParams(myRequest);
			string WebResponse = "";
			try
			{
				return (HttpWebResponse)myRequest.GetResponse();
			}

			catch (WebException ex)
			{

				if (ex.Response != null)
				{
					try
					{
						StreamReader streamReader = new StreamReader(ex.Response.GetResponseStream());
						WebResponse = streamReader.ReadToEnd();
						streamReader.Close();
						throw new Exception(WebResponse);
					}
					catch
					{
						//Already Throw an exception
					}
					ex.Response.Close();
				}

				if (!String.IsNullOrEmpty(WebResponse))
				{
					throw new Exception(myRequest.RequestUri.PathAndQuery + System.Environment.NewLine + WebResponse);
				}
				throw ex;
			}

		}

		private void SetRequestParams(HttpWebRequest myrequest)
		{
			// An empty proxy makes the request connect directly, ignoring any system proxy.
			myrequest.Proxy = GlobalProxySelection.GetEmptyWebProxy();
		}

		/// <summary>
		/// Downloads with no progress callback and a local cancel flag that stays false.
		/// </summary>
		public void GetFileFromServer(String RequestText, String DestPath)
		{
			bool doNothing = false;
			GetFileFromServer(RequestText, DestPath, null, ref doNothing);
		}

		/// <summary>
		/// Static, so part names recorded by one instance are seen by every instance.
		/// </summary>
		static List<String> mbrFilesUploaded = new List<string>();
		/// <summary>
		/// Downloads to DestPath-N.tmp beside the destination, then deletes DestPath and moves the
		/// temp file there; on cancel the temp file is deleted and DestPath is left as it was.
		/// Errors are rethrown after a diagnostic email is queued, except for 404 responses on
		/// Customisation.txt or LastModified.txt requests.
		/// </summary>
		public static void GetFileFromServer(String RequestText, String DestPath, PlatformDelegate downloadProgressUpdater, ref bool cancelDownload)
		{
			RequestText = RequestText + "?Dummy=" + PlatformDateTime.Now().Ticks().ToString();
			try
			{
				//THIS CONTENT MUST BE SYNCRONIZED WITH THE HTTPCLIENT
				string DestPathTemp = string.Format("{0}-{1}.tmp", DestPath, mbrUploadCount++);
				HttpWebResponse objResponse = (HttpWebResponse)((HttpWebRequest)WebRequest.Create(RequestText)).GetResponse();
				BinaryReader objMyBinaryReader = new BinaryReader(objResponse.GetResponseStream());

				string sFolderName = new PlatformFile(DestPath, false).GetDirectoryName();
				if (!Directory.Exists(sFolderName)) Directory.CreateDirectory(sFolderName);

				//Download to a temporory file and then replace the intended destination file when download is complete
				PlatformFile pfTemp = new PlatformFile(DestPathTemp, false);
				pfTemp.DeleteIfExists();

				FileStream objMyFileStream = new FileStream(pfTemp.GetFullPathName(), FileMode.CreateNew);
				BinaryWriter objMyBinaryWriter = new BinaryWriter(objMyFileStream);
				double file_length = System.Convert.ToInt32(objResponse.ContentLength);
				double DownLoaded = 0;
				int syncBytes = mbrUploadChunkSize;
				// Same chunking as GetApkFromServer, but measured from the temp FileStream's own
				// Length rather than the file on disk.
				while ((file_length < 0 || objMyFileStream.Length < file_length) && !cancelDownload)
				{
					DownLoaded = System.Convert.ToInt32(file_length - objMyFileStream.Length);
					if (file_length >= 0 && DownLoaded < syncBytes) syncBytes = (int)DownLoaded;
					byte[] myDataBuffer = new byte[syncBytes + 1];

					myDataBuffer = objMyBinaryReader.ReadBytes((int)syncBytes);
					if (myDataBuffer.Length == 0)
					{
						if (file_length < 0) break;
						objMyBinaryWriter.Close();
						objResponse.Close();
						throw new EndOfStreamException("Connection closed before the full content was received.");
					}

					objMyBinaryWriter.Write(myDataBuffer);

					double theDownloaded = System.Convert.ToDouble(objMyBinaryWriter.BaseStream.Length);
					if (downloadProgressUpdater != null && file_length > 0) downloadProgressUpdater.invoke(Convert.ToInt32(theDownloaded / file_length * 100));
				}
				objMyBinaryWriter.Close();
				objMyFileStream.Close();
				objResponse.Close();
				objMyBinaryWriter = null;
				objMyFileStream = null;
				objResponse = null;

				if (cancelDownload)
					pfTemp.DeleteIfExists();
				else
				{
					var finalPath = new PlatformFile(DestPath, false).DeleteIfExists();
					if (pfTemp.Exists())
						pfTemp.Move(finalPath.GetFullPathName());
				}
			}
			catch (Exception ex)
			{
				bool debug = true;
				// The 404 check reads the exception message text, and RequestText here already
				// carries the appended Dummy query.
				if (ex.Message.Contains("404"))
				{
					if (RequestText.Contains("Customisation.txt") || RequestText.Contains("MobileLanguages/LastModified.txt") || RequestText.Contains("LastModified.txt"))
					{
						debug = false;
					}
				}

				if (debug)
				{
					TelveTix.TsCommunications.QueueDiagnosticEmail(ex.Message + "\n\nRequest : " + RequestText + "\nDestination Path : " + DestPath + "\nStacktrace : " + ex.StackTrace);
				}

				throw;
			}
		}

		/// <summary>
		/// Downloads theFile to a tick-named file under \Temp, reads it as text and deletes it; any
		/// failure returns an empty string.
		/// </summary>
		public string ReadTextFileFromServer(String theFile)
		{
			new PlatformDirectory("\\Temp", TelveTix.TsDirectory.DirectoryFlag.NONE, false).CreateIfNotExists();
			PlatformFile pfTemp = new PlatformFile(string.Format(@"\Temp\{0}.txt", DateTime.Now.Ticks), false);
			string retVal = "";
			try
			{
				GetFileFromServer(theFile, pfTemp.GetFullPathName());
				pfTemp.OpenTextFileForRead();
				retVal = pfTemp.TextFileContents();
				pfTemp.Close();
				pfTemp.Delete();
			}
			catch { };                              //already reported

			return retVal;
		}

		/// <summary>
		/// Shared by all downloads to number their temp files.
		/// </summary>
		static int mbrUploadCount = 0;
	}

	public class PlatformTranslation
	{
		/// <summary>
		/// Raw resource holding the bundled default translations, read as one array entry per line.
		/// </summary>
		static int mbrTanslationsTSF = Resource.Raw.translation;

		public static String[] getDefaultTranslations()
		{
			StreamReader sr = new StreamReader(Android.App.Application.Context.Resources.OpenRawResource(mbrTanslationsTSF));
			List<String> returnValue = new List<String>();
			string line;
			while ((line = sr.ReadLine()) != null)
			{
				returnValue.Add(line);
			}
			return returnValue.ToArray();
		}

		public static string getDeviceLanguageCode()
		{
			return System.Threading.Thread.CurrentThread.CurrentCulture.TwoLetterISOLanguageName;
		}

		public static string getDeviceLanguageName()
		{
			// Takes the first word of the culture's native name in lower case, e.g. "English
			// (United Kingdom)" gives "english".
			return System.Threading.Thread.CurrentThread.CurrentCulture.NativeName.Split(' ')[0].ToLower();
		}
	}

	/// <summary>
	/// Posts SOAP requests to upload-service endpoints: the old-platform URL set through
	/// UrlOldPlatform, or the new-platform URL taken from settings or from a given marriage server.
	/// </summary>
	public class CtmUploadService
	{
		private string mbrOldPlatformUrl;
		private int mbrTimeout = 200000;

		public CtmUploadService()
		{
		}

		public string UrlOldPlatform
		{
			get { return mbrOldPlatformUrl; }
			set { mbrOldPlatformUrl = (TelveTix.TsCommunications.IsLegacyMode() ? "http" : "https") + "://" + value + "/CtmUploadServiceV2.asmx"; }
		}

		public string UrlNewPlatform
		{
			get { return string.Format("{0}/StsUploadService.asmx", TelveTix.TsPersistentSettings.NPServer.Value); }
		}

		public int Timeout
		{
			get { return mbrTimeout; }
			set { mbrTimeout = value; }
		}

		/// <summary>
		/// The chunk is sent Base64-encoded and grows by a third: a 32768-byte part becomes 43692
		/// characters. DatabaseKey is added only for the new platform.
		/// </summary>
		public void UploadFile(byte[] file, string destination, bool newPlatform, string databasekey, string marriageServer)
		{
			var parameters = new List<Param>();
			parameters.Add(new Param("f", Convert.ToBase64String(file)));
			parameters.Add(new Param("FilePath", CorrectFilePathFormat(destination)));
			if (newPlatform)
				parameters.Add(new Param("DatabaseKey", databasekey));

			InvokeMethod("UploadFile", parameters, newPlatform, marriageServer);
		}

		/// <summary>
		/// Always targets the old platform, so UrlOldPlatform must be set first; marriageServer has
		/// no effect on that path.
		/// </summary>
		public void AssembleFile(string filePrefix, int fileCount, string marriageServer)
		{
			var parameters = new List<Param>();
			parameters.Add(new Param("FilePrefix", CorrectFilePathFormat(filePrefix)));
			parameters.Add(new Param("FileCount", fileCount.ToString()));
			InvokeMethod("AssembleFile", parameters, false, marriageServer);
		}

		/// <summary>
		/// Builds the SOAP 1.1 envelope by hand, wraps each parameter value in CDATA so it is not
		/// XML-escaped, posts it synchronously, and treats the call as failed unless the reply body
		/// contains SUCCESS=TRUE followed by a backslash.
		/// </summary>
		private void InvokeMethod(string methodName, List<Param> parameters, bool newPlatform, string marriageServer)
		{
			string MethodBase = "http://tempuri.org/" + (newPlatform ? "ZenvitecST/StsUploadService" : "ZenvitecMessenger/CtmUploadServiceV2");

			//create the xml to be posted
			var xml = new System.Text.StringBuilder();
			xml.Append("<soap:Envelope xmlns:xsi=\"http://www.w3.org/2001/XMLSchema-instance\" xmlns:xsd=\"http://www.w3.org/2001/XMLSchema\" xmlns:soap=\"http://schemas.xmlsoap.org/soap/envelope/\">");
			xml.Append("<soap:Body>");
			xml.Append("<" + methodName + " xmlns=\"" + MethodBase + "\">");
			foreach (var par in parameters)
			{
				xml.Append("<" + par.Name + ">");
				xml.Append("<![CDATA[" + par.Value + "]]>");
				xml.Append("</" + par.Name + ">");
			}
			xml.Append("</" + methodName + ">");
			xml.Append("</soap:Body>");
			xml.Append("</soap:Envelope>");

			//create the url and header to send the post to
			var url = (marriageServer ?? "").Trim() != "" ? marriageServer.TrimEnd('/') + "/StsUploadService.asmx" : UrlNewPlatform;
			var req = (HttpWebRequest)System.Net.WebRequest.Create(newPlatform ? url : mbrOldPlatformUrl);
			req.Headers.Set("SOAPAction", MethodBase + "/" + methodName);
			req.ContentType = "text/xml; charset=utf-8";
			req.Method = "POST";
			req.Timeout = mbrTimeout;
			using (System.IO.Stream stm = req.GetRequestStream())
			using (System.IO.StreamWriter stmw = new System.IO.StreamWriter(stm)) { stmw.Write(xml); }

			//get the response
			var wresp = req.GetResponse();
			string xmlResult;
			using (wresp)
			using (System.IO.StreamReader myOutput = new System.IO.StreamReader(wresp.GetResponseStream())) { xmlResult = myOutput.ReadToEnd(); }

			//parse the contents
			var success = xmlResult.Contains("SUCCESS=TRUE\\");
			if (!success) throw new Exception(methodName + " failed. Success identifier not found in response.");
		}

		private string CorrectFilePathFormat(string path)
		{
			return path.Replace("http://", "c:\\inetpub\\").Replace("https://", "c:\\inetpub\\").Replace("/", "\\");
		}

		private class Param
		{
			public string Name;
			public string Value;
			public Param(string name, string value) { Name = name; Value = value; }
		}
	}
}
