/*
 * Buffers diagnostic text for many categories in in-memory queues, and on a sixty-second
 * background tick writes each queue into a dated text file in that category's folder under the
 * storage card logs folder. Callers only enqueue, through the Log methods, which prefix each entry
 * with a tick timestamp. The tick, CommitLogs and LogException turn those stamps into times and
 * append the lines to the file. Container numbers, seal numbers and signatures are also kept in
 * sorted lists keyed by job, leg and start/finish; Initialise reloads these from recent log files
 * so the Get lookups still work after a restart. The same tick prunes old files and folders, and
 * the static mbrTickInProgress flag keeps ticks from overlapping.
 */
using System;
using System.Collections.Generic;

using TsPlatform;

namespace TelveTix
{
	public static class TsLogger
	{
		/// <summary>
		/// Set for the whole of a tick body. A tick that fires while it is set does nothing, and
		/// CommitLogs waits until it clears.
		/// </summary>
		static bool mbrTickInProgress = false;

		// Log file max size
		static int mbrFileSizeLimit = 512 * 1024;// Bytes;

		// Log file max files per directory
		static int mbrMaxFilesInDirectory = 35;

		// Log directories
		static string mbrLogsFolder = "\\Storage Card\\Zenvitec Logs\\";
		
		/// <summary>
		/// Each category pairs a directory with a queue. The Log methods fill the queue, and
		/// ProcessQueue on the tick drains it into that directory's file for the date of the
		/// entries.
		/// </summary>
		static PlatformDirectory mbrRequestLogDirectory = new PlatformDirectory(mbrLogsFolder  + "HTTP Requests");
		static PlatformQueue mbrRequestLogQueue	= new PlatformQueue();

		static PlatformDirectory mbrResponseLogDirectory = new PlatformDirectory(mbrLogsFolder  + "HTTP Responses");
		static PlatformQueue mbrResponseLogQueue	= new PlatformQueue();

		static PlatformDirectory mbrFormNavigationLogDirectory = new PlatformDirectory(mbrLogsFolder  + "Form Navigation");
		static PlatformQueue mbrFormNavigationLogQueue	= new PlatformQueue();

		static PlatformDirectory mbrFormNavigationSimplifiedLogDirectory = new PlatformDirectory(mbrLogsFolder  + "Form Navigation Simplified");
		static PlatformQueue mbrFormNavigationSimplifiedLogQueue	= new PlatformQueue();

		static PlatformDirectory mbrButtonPressLogDirectory = new PlatformDirectory(mbrLogsFolder  + "Button Presses");
		static PlatformQueue 	 mbrButtonPressLogQueue = new PlatformQueue();

		static PlatformDirectory mbrContainerNumberLogDirectory = new PlatformDirectory(mbrLogsFolder + "Container Numbers");
		static PlatformQueue 	 mbrContainerNumberLogQueue = new PlatformQueue();
		/// <summary>
		/// Maps "JobNumber-LegID-StartFinish" to the last container number logged for that leg. It
		/// is filled by LogContainerNumber, and at start-up from the two newest log files.
		/// </summary>
		static PlatformSortedList mbrContainerNumbers = new PlatformSortedList();

		static PlatformDirectory mbrSealNumberLogDirectory = new PlatformDirectory(mbrLogsFolder + "Seal Numbers");
		static PlatformQueue 	 mbrSealNumberLogQueue = new PlatformQueue();
		static PlatformSortedList mbrSealNumbers = new PlatformSortedList();

		public static readonly PlatformDirectory SignatureLogDirectory = new PlatformDirectory(mbrLogsFolder + "Signatures");
		static PlatformQueue 	 mbrSignatureLogQueue = new PlatformQueue("signature");
		/// <summary>
		/// Each value is "SignatoryName/SignatureString", which GetSignature splits back into its
		/// two parts.
		/// </summary>
		static PlatformSortedList mbrSignatures = new PlatformSortedList();

		static PlatformDirectory mbrJobPhotoLogDirectory = new PlatformDirectory(mbrLogsFolder + "JobPhotos");
		static PlatformQueue 	 mbrJobPhotoLogQueue = new PlatformQueue();

		static PlatformDirectory mbrGeneralLoggingLogDirectory = new PlatformDirectory(mbrLogsFolder + "General");
		static PlatformQueue 	 mbrGeneralLoggingLogQueue = new PlatformQueue();

		/// <summary>
		/// This directory and the GPS, DateTime and native activity directories have no queue here;
		/// the tick fills them from queues handed back by the platform classes.
		/// </summary>
		static PlatformDirectory mbrDataConnectionStatusLogDirectory = new PlatformDirectory(mbrLogsFolder + "Data Connection Status");

		static PlatformDirectory mbrGPSStatusLogDirectory = new PlatformDirectory(mbrLogsFolder + "GPS");

		static PlatformDirectory mbrDateTimeLogDirectory = new PlatformDirectory(mbrLogsFolder + "DateTime");

		readonly static PlatformDirectory mbrAppStateDirectory = new PlatformDirectory(mbrLogsFolder + "App State");
		static PlatformQueue 	 mbrAppStateQueue = new PlatformQueue();

		readonly static PlatformDirectory mbrExceptionDirectory = new PlatformDirectory(mbrLogsFolder + "Exceptions");
		static PlatformQueue 	 mbrExceptionQueue = new PlatformQueue();

		readonly static PlatformDirectory mbrDistanceTrackingDirectory = new PlatformDirectory(mbrLogsFolder + "Distance Tracking");
		static PlatformQueue 	 mbrDistanceTrackingQueue = new PlatformQueue();

		static PlatformDirectory mbrNativeActivityChangeLogDirectory = new PlatformDirectory(mbrLogsFolder + "Native activity changes");

		/// <summary>
		/// Traffic Stats and Debug Scans are only pruned by this class, never written to.
		/// </summary>
		static PlatformDirectory mbrTrafficStatsLogs = new PlatformDirectory(mbrLogsFolder + "Traffic Stats");
		
		static PlatformDirectory mbrDebugScansLogs = new PlatformDirectory(mbrLogsFolder + "Debug Scans");

		static PlatformDirectory mbrPostJobCheckSignaturesDirectory = new PlatformDirectory(mbrLogsFolder + "PostJobCheck Signatures");
		static PlatformQueue mbrPostJobCheckSignaturesQueue = new PlatformQueue();

        /// <summary>
        /// Lies outside the logs folder; this class only hands out its path, through
        /// GetLogSubDirectory.
        /// </summary>
        static PlatformDirectory mbrOutgoingFbLogsDirectory = new PlatformDirectory("\\MyDocuments\\FB Log Requests", TsDirectory.DirectoryFlag.CREATE_IF_NOT_EXISTS);

		/// <summary>
		/// Initialise registers this on the shared sixty-second timer, and CommitLogs also runs it
		/// directly on its own thread.
		/// </summary>
		private class TimerTick : TsEvent.EventHandler
		{
			public override void EventFired()
			{
				// Guards against re-entry: a tick that arrives while the previous one is still
				// running is skipped, not queued.
				if (!mbrTickInProgress)
				{
					mbrTickInProgress = true;
					WriteToConsole("Timer tick started");
					try
					{
						// The timestamp is null on the first tick, so pruning runs once at start
						// and after that at most every five hours.
						if (mbrLastStorageCleanUp == null || TsPlatform.PlatformDateTime.Now().Subtract(mbrLastStorageCleanUp).TotalHours() >= 5)
						{
							PerformStorageCleanup(mbrRequestLogDirectory);
							PerformStorageCleanup(mbrResponseLogDirectory);
							PerformStorageCleanup(mbrFormNavigationLogDirectory);
							PerformStorageCleanup(mbrFormNavigationSimplifiedLogDirectory);
							PerformStorageCleanup(mbrButtonPressLogDirectory);
							PerformStorageCleanup(mbrContainerNumberLogDirectory);
							PerformStorageCleanup(mbrSealNumberLogDirectory);
							PerformStorageCleanup(SignatureLogDirectory);
							PerformStorageCleanup(mbrGeneralLoggingLogDirectory);
							PerformStorageCleanup(mbrDataConnectionStatusLogDirectory);
							PerformStorageCleanup(mbrJobPhotoLogDirectory);
							PerformStorageCleanup(mbrGPSStatusLogDirectory);
							PerformStorageCleanup(mbrDateTimeLogDirectory);
							PerformStorageCleanup(mbrAppStateDirectory);
							PerformStorageCleanup(mbrExceptionDirectory);
							PerformStorageCleanup(mbrNativeActivityChangeLogDirectory);
							PerformStorageCleanup(mbrDistanceTrackingDirectory);
							PerformStorageCleanup(mbrPostJobCheckSignaturesDirectory);
							CleanDirectoryOfDirectories(mbrDebugScansLogs);
							// A Traffic Stats folder more than ten files over the limit (more than
							// 45 files) is deleted whole; otherwise it gets the usual one-file
							// prune. Any failure here is swallowed so the rest of the tick goes
							// on.
							try { if (mbrTrafficStatsLogs.Exists() && mbrTrafficStatsLogs.CountFiles() > mbrMaxFilesInDirectory + 10) mbrTrafficStatsLogs.DeleteNonEmptyDir(); else PerformStorageCleanup(mbrTrafficStatsLogs); }
							catch { }
							mbrLastStorageCleanUp = PlatformDateTime.Now();
						}

						// The .gz sweep runs on the first tick and after that at most once every
						// 24 hours.
						if (mbrLastZippedFileCleanUp == null || TsPlatform.PlatformDateTime.Now().Subtract(mbrLastZippedFileCleanUp).TotalHours() >= 24)
						{
							PerformZippedFileCleanup();
							mbrLastZippedFileCleanUp = PlatformDateTime.Now();
						}

						ProcessQueue(mbrRequestLogQueue, mbrRequestLogDirectory, true);
						ProcessQueue(mbrResponseLogQueue, mbrResponseLogDirectory, true);
						ProcessQueue(mbrFormNavigationLogQueue, mbrFormNavigationLogDirectory, true);
						ProcessQueue(mbrContainerNumberLogQueue, mbrContainerNumberLogDirectory, true);
						ProcessQueue(mbrSealNumberLogQueue, mbrSealNumberLogDirectory, true);
						ProcessQueue(mbrSignatureLogQueue, SignatureLogDirectory, true);
						ProcessQueue(mbrFormNavigationSimplifiedLogQueue, mbrFormNavigationSimplifiedLogDirectory, true);
						ProcessQueue(mbrButtonPressLogQueue, mbrButtonPressLogDirectory, true);
						ProcessQueue(mbrGeneralLoggingLogQueue, mbrGeneralLoggingLogDirectory, true);
						ProcessQueue(mbrJobPhotoLogQueue, mbrJobPhotoLogDirectory, true);
						ProcessQueue(mbrAppStateQueue, mbrAppStateDirectory, true);
						ProcessQueue(mbrExceptionQueue, mbrExceptionDirectory, true);
						// Distance tracking is the only queue written without the time prefix.
						ProcessQueue(mbrDistanceTrackingQueue, mbrDistanceTrackingDirectory, false);
						ProcessQueue(mbrPostJobCheckSignaturesQueue, mbrPostJobCheckSignaturesDirectory, true);

						PlatformQueue DataConnectionStatusLog = null;
						// Each platform class hands back its pending log through the ref argument;
						// null means there is nothing to write.
						PlatformNetworkStatus.GetDataConnectionStatusLog(ref DataConnectionStatusLog);
						if (DataConnectionStatusLog != null) ProcessQueue(DataConnectionStatusLog, mbrDataConnectionStatusLogDirectory, true);

						PlatformQueue GPSStatusLog = null;
						PlatformGps.GetGPSStatusLog(ref GPSStatusLog);
						if (GPSStatusLog != null) ProcessQueue(GPSStatusLog, mbrGPSStatusLogDirectory, true);

						PlatformQueue DateTimeLog = null;
						PlatformDateTime.GetDateTimeLog(ref DateTimeLog);
						if (DateTimeLog != null) ProcessQueue(DateTimeLog, mbrDateTimeLogDirectory, true);

						PlatformQueue ActivityChangeLog = null;
						PlatformApplication.GetActivityChangeLog(ref ActivityChangeLog);
						if (ActivityChangeLog != null) ProcessQueue(ActivityChangeLog, mbrNativeActivityChangeLogDirectory, true);
					}
					catch (Exception ex)
                    {
                        // Any exception from the tick body is sent as a diagnostic email, so the
                        // flag below is still cleared and later ticks keep running.
                        TsCommunications.QueueDiagnosticEmail(new PlatformException(ex, ""));
                    }
					WriteToConsole("Timer tick ended");
					mbrTickInProgress = false;
				}
			}

		}
		

		/// <summary>
		/// Call once at start. It reloads the three lookup lists from disk, then registers the tick
		/// on the shared sixty-second background timer.
		/// </summary>
		public static void Initialise()
		{
			WriteToConsole("Initialising");
			LoadContainerNumbers();
			LoadSealNumbers();
			LoadSignatures();
			TsSystemTimers.BackgroundTimer.SixtySecondTick.AddEventHandler(new TimerTick(), null);
			WriteToConsole("Initialisation complete");
		}

		private static void LoadContainerNumbers()
		{
			string[] Files = null;
			if (mbrContainerNumberLogDirectory.Exists()) Files = mbrContainerNumberLogDirectory.GetFiles();
			else return;
			// The files are named yyyy.MM.dd.txt, so an ordinal sort of the paths puts them in
			// date order, and the loop reads the two newest, older first. Math.Max keeps the start
			// index at zero when there are fewer than two files, and a missing directory leaves
			// the list empty.
			Array.Sort(Files, StringComparer.Ordinal);

			for (int f = Math.Max(0, Files.Length - 2); f < Files.Length; f++)
			{
				PlatformFile temp = new PlatformFile(Files[f]);

				string[] fileLines = null;
				temp.OpenTextFileForRead();
				fileLines = temp.TextFileContentArray();
				temp.Close();

				foreach (string line in fileLines)
				{
					// Lines written by ProcessQueue look like "time - LegID / StartFinish /
					// ContainerNumber / JobNumber". Lines that do not split into exactly four
					// parts are skipped.
					string[] lineParts = line.Split('/');
					if (lineParts.Length == 4)
					{
						// Splitting the first part on '-' drops the time prefix and leaves the leg
						// ID.
						string LegNum = lineParts[0].Split('-')[1].Trim();
						string SelfStartFinish = lineParts[1].Trim();
						string ContainerNumber = lineParts[2].Trim();
						string JobNumber = lineParts[3].Trim();
						// This key has the same layout LogContainerNumber builds, so a reloaded
						// entry is found by GetContainerNumber.
						string key = JobNumber + "-" + LegNum + "-" + SelfStartFinish;
						if (mbrContainerNumbers.ContainsKey(key))
						{
							mbrContainerNumbers.Remove(key);
						}
						mbrContainerNumbers.Add(key, ContainerNumber);
					}
				}

				// This code loads logs from today and the day before. It loads yesterday first so that if it ever saw an identical LegID for both days, today's entry would overwrite yesterday's (because we remove and then add if an entry already exists).
				if (f == Files.Length - 1) break;
			}
		}

		/// <summary>
		/// Does the same as LoadContainerNumbers, for the seal number directory and list.
		/// </summary>
		private static void LoadSealNumbers()
		{
			string[] Files = null;
			if (mbrSealNumberLogDirectory.Exists()) Files = mbrSealNumberLogDirectory.GetFiles();
			else return;
			Array.Sort(Files, StringComparer.Ordinal);

			for (int f = Math.Max(0, Files.Length - 2); f < Files.Length; f++)
			{
				PlatformFile temp = new PlatformFile(Files[f]);

				string[] fileLines = null;
				temp.OpenTextFileForRead();
				fileLines = temp.TextFileContentArray();
				temp.Close();

				foreach (string line in fileLines)
				{
					string[] lineParts = line.Split('/');
					if (lineParts.Length == 4)
					{
						string LegNum = lineParts[0].Split('-')[1].Trim();
						string SelfStartFinish = lineParts[1].Trim();
						string SealNumber = lineParts[2].Trim();
						string JobNumber = lineParts[3].Trim();
						string key = JobNumber + "-" + LegNum + "-" + SelfStartFinish;
						if (mbrSealNumbers.ContainsKey(key))
						{
							mbrSealNumbers.Remove(key);
						}
						mbrSealNumbers.Add(key, SealNumber);
					}
				}

				// This code loads logs from today and the day before. It loads yesterday first so that if it ever saw an identical LegID for both days, today's entry would overwrite yesterday's (because we remove and then add if an entry already exists).
				if (f == Files.Length - 1) break;

			}
		}

		private static void LoadSignatures()
		{
			// Only loads the last 4 (max) signature log files
			PlatformSortedList orderedFileList = new PlatformSortedList();
			if (!SignatureLogDirectory.Exists()) return;

			foreach (string fileName in SignatureLogDirectory.GetFiles())
			{
				orderedFileList.Add(fileName, fileName);
			}

			int counter = 0;
			foreach (DictionaryEntry de in orderedFileList)
			{
				counter++;
				// Each file is added keyed by its path, and only entries whose position in the
				// list's order is above Count - 4 are read. For example, with 6 files, counters 3
				// to 6 are read.
				if (counter > (orderedFileList.Count() - 4))
				{

					PlatformFile temp = new PlatformFile(de.Key);

					string[] fileLines = null;
					// Only .txt files are parsed. A signature line must split into exactly five
					// '/'-separated parts, so a line whose name or signature contains '/' is
					// skipped.
					if (temp.GetFileName().ToLower().EndsWith(".txt"))
					{
						temp.OpenTextFileForRead();
						fileLines = temp.TextFileContentArray();
						temp.Close();

						foreach (string line in fileLines)
						{
							string[] lineParts = line.Split('/');
							if (lineParts.Length == 5)
							{
								string LegNum = lineParts[0].Split('-')[1].Trim();
								string SelfStartFinish = lineParts[1].Trim();
								string SignatoryName = lineParts[2].Trim();
								string SignatureString = lineParts[3].Trim();
								string JobNumber = lineParts[4].Trim();
								string key = JobNumber + "-" + LegNum + "-" + SelfStartFinish;
								if (mbrSignatures.ContainsKey(key))
								{
									mbrSignatures.Remove(key);
								}
								mbrSignatures.Add(key, SignatoryName + "/" + SignatureString);
							}
						}
					}
				}
			}
		}

		// 2016-01-25 FB 2228 Android Multi Drop Questions - Returns the entire string that was logged for this leg if it was found in the in-memory container numbers list. The caller is responsible for parsing the string
		public static string GetContainerNumber(string LegID, TsJobData.enmStartFinish LegStartFinish, string JobNumber)
		{
			// Builds the same key LogContainerNumber uses. It returns the stored container number,
			// or null when none was logged or reloaded for that job, leg and start/finish.
			string LegIDBoth = JobNumber + "-" + LegID + "-" + LegStartFinish.ToString();

			if (mbrContainerNumbers.ContainsKey(LegIDBoth))
			{
				return Convert.ToString(mbrContainerNumbers[LegIDBoth]);
			}
			return null;
		}

		// 2016-01-25 FB 2228 Android Multi Drop Questions - Returns the entire string that was logged for this leg if it was found in the in-memory seal numbers list. The caller is responsible for parsing the string
		public static string GetSealNumber(string LegID, TsJobData.enmStartFinish LegStartFinish, string JobNumber)
		{
			// Same lookup as GetContainerNumber, against the seal number list.
			string LegIDBoth = JobNumber + "-" + LegID + "-" + LegStartFinish.ToString();

			if (mbrSealNumbers.ContainsKey(LegIDBoth))
			{
				return Convert.ToString(mbrSealNumbers[LegIDBoth]);
			}
			return null;
		}

		public static void GetSignature(ref string SignatoryName, ref string Signature, string LegID, TsJobData.enmStartFinish LegStartFinish, string JobNumber)
		{
			// Both outputs stay null unless an entry exists and its value splits on '/' into
			// exactly two parts, so a name or signature containing '/' gives nulls.
			SignatoryName = null;
			Signature = null;

			string LegIDBoth = JobNumber + "-" + LegID + "-" + LegStartFinish.ToString();

			if (mbrSignatures.ContainsKey(LegIDBoth))
			{
				string[] combinedVal = Convert.ToString(mbrSignatures[LegIDBoth]).Split('/');
				if (combinedVal.Length == 2)
				{
					SignatoryName = combinedVal[0];
					Signature = combinedVal[1];
				}
			}
		}

		private static void AddToQueue(PlatformQueue targetQueue, string data)
		{
			try
			{
				// Null, empty or whitespace-only data is dropped.
				if (!string.IsNullOrWhiteSpace(data))
				{
					// The tick count and a single space are put in front of the data; ProcessQueue
					// finds the stamp by looking for the first space.
					targetQueue.Enqueue(PlatformDateTime.Now().TicksAsString() + " " + data);
				}
			}
			catch (Exception ex)
			{
				// Only this message triggers a retry: one attempt from a new thread after 100 ms,
				// with a fresh timestamp, so the caller is not blocked. A second failure, or any
				// other exception, is only reported by diagnostic email.
				if (ex.Message.Contains("Destination array was not long enough."))
				{
					// In the case of this exception, retry the enqueue on another thread after 0.1s
					new System.Threading.Thread(() =>
					{
						try
						{
							System.Threading.Thread.Sleep(100);
							targetQueue.Enqueue(PlatformDateTime.Now().TicksAsString() + " " + data);
						}
						catch (Exception subEx)
						{
							TsCommunications.QueueDiagnosticEmail(subEx, "Error in TsLogger.AddToQueue()");
						}
					}).Start();
				}
				else
				{
					TsCommunications.QueueDiagnosticEmail(ex, "Error in TsLogger.AddToQueue()");
				}
			}
		}

		public static void LogRequest(string Request)
		{
			AddToQueue(mbrRequestLogQueue, Request);
		}

		public static void LogResponse(string Response)
		{
			AddToQueue(mbrResponseLogQueue, Response);
		}

		public static void LogFormNavigation(TsForm form)
		{
			AddToQueue(mbrFormNavigationLogQueue, form.DescriptiveFormData());
		}

		public static void LogFormOpened(TsForm form)
		{
			AddToQueue(mbrFormNavigationSimplifiedLogQueue, "Open: " + form.Name);
		}

		public static void LogFormClosed(TsForm form)
		{
			AddToQueue(mbrFormNavigationSimplifiedLogQueue, "Close: " + form.Name);
		}

        public static void LogFormHidden(TsForm form)
        {
            AddToQueue(mbrFormNavigationSimplifiedLogQueue, "Hide: " + form.Name);
        }

		public static void LogButtonPress(TsButton button)
		{
			AddToQueue(mbrButtonPressLogQueue, button.getLegend(false));
		}

		public static void LogAppStateChange(string appState)
		{
			AddToQueue(mbrAppStateQueue, appState);
		}

		public static void LogDistanceTracking(string distanceString)
		{
			// Entries are dropped unless distance-tracking logging is switched on at the time of
			// the call.
			if (TsCommunications.DistanceTrackingLoggingEnabled())
			{
				AddToQueue(mbrDistanceTrackingQueue, distanceString);
			}
		}

		public static void LogContainerNumber(string LegID, TsJobData.enmStartFinish LegStartFinish, string ContainerNumber, string JobNumber)
		{
			// The in-memory list is updated at once, so GetContainerNumber sees the value before
			// the tick writes it to disk. A later call for the same key replaces the earlier
			// value.
			string fullKey = JobNumber + "-" + LegID + "-" + LegStartFinish.ToString();
			if (mbrContainerNumbers.ContainsKey(fullKey))
			{
				mbrContainerNumbers.Remove(fullKey);
			}
			mbrContainerNumbers.Add(fullKey, ContainerNumber);

			// This ' / ' layout is what LoadContainerNumbers parses back at start-up.
			AddToQueue(mbrContainerNumberLogQueue, LegID + " / " + LegStartFinish.ToString() + " / " + ContainerNumber + " / " + JobNumber);
		}

		public static void LogSealNumber(string LegID, TsJobData.enmStartFinish LegStartFinish, string SealNumber, string JobNumber)
		{
			// Same update-then-queue steps as LogContainerNumber, for seal numbers.
			string fullKey = JobNumber + "-" + LegID + "-" + LegStartFinish.ToString();
			if (mbrSealNumbers.ContainsKey(fullKey))
			{
				mbrSealNumbers.Remove(fullKey);
			}
			mbrSealNumbers.Add(fullKey, SealNumber);

			AddToQueue(mbrSealNumberLogQueue, LegID + " / " + LegStartFinish.ToString() + " / " + SealNumber + " / " + JobNumber);
		}

		public static void LogPostJobCheckSignature(int legID, string signatureString)
		{
			AddToQueue(mbrPostJobCheckSignaturesQueue, $"LegID = {legID} : {signatureString}");
		}

		public static void LogSignature(string LegID, TsJobData.enmStartFinish LegStartFinish, string SignatoryName, string SignatureString, string JobNumber)
		{
			// The in-memory value joins the name and signature with '/', while the queued line has
			// the five ' / ' fields that LoadSignatures expects.
			string fullKey = JobNumber + "-" + LegID + "-" + LegStartFinish.ToString();
			if (mbrSignatures.ContainsKey(fullKey))
			{
				mbrSignatures.Remove(fullKey);
			}
			mbrSignatures.Add(fullKey, SignatoryName + "/" + SignatureString);

			AddToQueue(mbrSignatureLogQueue, LegID + " / " + LegStartFinish.ToString() + " / " + SignatoryName + " / " + SignatureString + " / " + JobNumber);
		}

		public static void LogGeneralLog(string log)
		{
			AddToQueue(mbrGeneralLoggingLogQueue, log);
		}

		public static void LogException(PlatformException ex)
		{
			AddToQueue(mbrExceptionQueue, ex.StackTrace() + " Message: " + ex.getMessage());
			// Exceptions are written to disk at once instead of waiting for the next tick.
			ProcessQueue(mbrExceptionQueue, mbrExceptionDirectory);
		}

		public static void CommitLogs()
		{
			// Writes all logs now, on the caller's thread: it waits in 100 ms steps while a tick
			// is running, then runs a full tick body. That body also prunes if pruning is due.
			while (mbrTickInProgress)
			{
				PlatformThread.Sleep(100);// Wait for the current timer tick to finish if it is mid-way through when this function is called by another thread (as the timer tick is the only thing that will empty these queues so they will grow forever)
			}
			new TimerTick().EventFired();
		}

		/// <summary>
		/// Drains the queue front to back. Each "ticks data" entry becomes "time:ss - data", and
		/// the entries are joined with newlines into one write. The file is chosen by logDate, the
		/// date of the last entry that parsed, so all entries drained together go into that one
		/// day's file.
		/// </summary>
		private static void ProcessQueue(PlatformQueue Queue, PlatformDirectory LogDirectory, bool logTime = true)
		{
			string newLog = "";
			PlatformDateTime logDate = null;

			while (Queue.size() > 0)
			{
				string thisLog = Convert.ToString(Queue.Peek());
				try
				{
					// The stamp ends at the first space. An entry whose stamp cannot be parsed is
					// not written; it is reported through the general log instead and is still
					// dequeued below.
					logDate = new PlatformDateTime(thisLog.Substring(0, thisLog.IndexOf(" ")));
					thisLog = PlatformString.Replace(thisLog, logDate.TicksAsString(), logDate.ToShortTimeString() + ":" + PlatformString.Format(logDate.Second(), "00") + " - ");
					// Without the time, everything before the first '-' is cut, so the line starts
					// at that dash: "10:15:30 - data" becomes "- data".
					if (!logTime){
						string[] thisLogSplitCompareToDatetime = thisLog.Split('-');
						if (thisLogSplitCompareToDatetime.Length >= 2){
							thisLog = thisLog.Substring(thisLogSplitCompareToDatetime[0].Length);
						}
					}

					newLog += thisLog + Environment.NewLine;
				}
				catch
				{
					LogGeneralLog("Failed to log to " + LogDirectory.Directory() + " : " + thisLog);
				}

				// The entry is dequeued only after the peek and handling step, whether it parsed
				// or not, so every entry leaves the queue exactly once.
				Queue.Dequeue();
			}

			// Nothing is written when no entry parsed, so logDate is never used while still null.
			if (!String.IsNullOrEmpty(newLog))
			{
				WriteToLog(LogDirectory, logDate, newLog.Trim());
			}
		}

		/// <summary>
		/// Appends the text to LogDirectory/yyyy.MM.dd.txt for LogDate, creating the directory or
		/// the file when missing.
		/// </summary>
		private static void WriteToLog(PlatformDirectory LogDirectory, PlatformDateTime LogDate, string NewLog)
		{
			string logFileName = LogDate.Year().ToString() + "." + PlatformString.Format(LogDate.Month(), "00") + "." + PlatformString.Format(LogDate.Day(), "00") + ".txt";
			PlatformFile existingLogFile = new PlatformFile(LogDirectory.Directory() + "/" + logFileName);

			if (!LogDirectory.Exists()) LogDirectory.Create();

			if (existingLogFile.Exists())
			{
				existingLogFile.OpenTextFileForAppend();
			}
			else
			{
				existingLogFile.CreateTextFileAndOpenForWrite();
			}

			existingLogFile.WriteLine(NewLog);

			existingLogFile.Close();

			// Past 512 KB (distance tracking excepted), the file is rewritten with its first
			// quarter cut. For 1001 characters, firstIndexToKeep is 250 and the kept length is
			// 750, so characters 250 to 999 remain.
			if ((existingLogFile.Size() > mbrFileSizeLimit) && (LogDirectory.Directory() != mbrDistanceTrackingDirectory.Directory()))
			{
				existingLogFile.OpenTextFileForRead();
				NewLog = existingLogFile.TextFileContents();
				existingLogFile.Close();
				existingLogFile.Delete();

				int firstIndexToKeep = Convert.ToInt32(0.25 * (NewLog.Length - 1));
				int lastIndexToKeep = NewLog.Length - 1 - firstIndexToKeep;
				NewLog = NewLog.Substring(firstIndexToKeep, lastIndexToKeep);

				existingLogFile.CreateTextFileAndOpenForWrite();
				existingLogFile.WriteLine(NewLog);
				existingLogFile.Close();
			}
		}

		/// <summary>
		/// Null until the first prune, which makes the first tick prune.
		/// </summary>
		static TsPlatform.PlatformDateTime mbrLastStorageCleanUp = null;
		/// <summary>
		/// Acts only when the directory holds more than 35 files (5 for distance tracking). Files
		/// whose name, without its extension and dots, is not numeric are deleted, and .nomedia
		/// files are kept. Then the single numeric file that comes first in the sorted list is
		/// deleted, so each call removes at most one dated file: 37 dated files leave 36.
		/// </summary>
		public static void PerformStorageCleanup(PlatformDirectory theDirectory)
		{
			if (theDirectory.Exists())
			{
				string[] fileList = theDirectory.GetFiles();

				int fileCount = fileList.Length;
				int maxFileCount = mbrMaxFilesInDirectory;
				if (theDirectory.Directory() == mbrDistanceTrackingDirectory.Directory()) maxFileCount = 5;

				if (fileCount > maxFileCount)
				{
					PlatformSortedList OrderedFileList = new PlatformSortedList();

					foreach (string str in fileList)
					{
						PlatformFile file = new PlatformFile(str);

						if (file.Extension().ToLower() != ".nomedia")
						{
							if (SimulateIsNumeric.IsNumeric(file.GetFileName().Replace(file.Extension(), "").Replace(".", "")))
							{
								OrderedFileList.Add(file.GetFileName(), file.GetFullPathName());
							}
							else
							{
								file.Delete();
							}
						}
					}

					foreach (DictionaryEntry de in OrderedFileList)
					{
						PlatformFile file = new PlatformFile(Convert.ToString(de.Value));
						file.Delete();
						break;
					}
				}
			}
		}

		/// <summary>
		/// Keeps at most five subfolders. When there are more, folders with non-numeric names are
		/// deleted outright. Numeric ones are then deleted in the sorted list's order, rechecking
		/// the live count before each, until five or fewer remain. Errors go to the general log.
		/// </summary>
		private static void CleanDirectoryOfDirectories(PlatformDirectory theDirectory)
		{
			try
			{
				if (theDirectory.Exists())
				{
					string[] directoryList = theDirectory.GetDirectories();

					int dirCount = directoryList.Length;
					int maxDirectories = 5;

					if (dirCount > maxDirectories)
					{
						PlatformSortedList OrderedDirectoryList = new PlatformSortedList();

						foreach (string str in directoryList)
						{
							PlatformDirectory directory = new PlatformDirectory(str, TsDirectory.DirectoryFlag.NONE, true);

							if (SimulateIsNumeric.IsNumeric(directory.Name))
							{
								OrderedDirectoryList.Add(directory.Name, directory.FullName);
							}
							else
							{
								directory.DeleteNonEmptyDir();
							}
						}

						foreach (DictionaryEntry de in OrderedDirectoryList)
						{
							if (theDirectory.GetDirectories().Length <= maxDirectories) break;

							PlatformDirectory directory = new PlatformDirectory(Convert.ToString(de.Value), TsDirectory.DirectoryFlag.NONE, true);
							directory.DeleteNonEmptyDir();
						}
					}
				}
			}
			catch (Exception e)
			{
                LogGeneralLog($"Exception thrown when calling CleanDirectoryOfDirectories(Param = {theDirectory.FullName}) Exception = {e}");
			}
		}

        /// <summary>
        /// Deletes all .gz files in the storage
        /// </summary>
        private static void PerformZippedFileCleanup()
        {
            try
            {
                // PlatformDirectory resolves these two relative names. Every .gz file found in
                // each existing one is deleted, and any failure stops the sweep and is sent as a
                // diagnostic email.
                string[] directories = new string[] { "",
                                                      "Logs" };

                foreach (string directory in directories)
                {
                    TsPlatform.PlatformDirectory storageDirectory = new TsPlatform.PlatformDirectory(directory, TsDirectory.DirectoryFlag.NONE, false);
                    if (storageDirectory.Exists())
                    {
                        string[] zippedFiles = storageDirectory.GetFilesWithExtension("*.gz");
                        foreach (string gzFile in zippedFiles)
                        {
                            TsPlatform.PlatformFile gzDataFile = new PlatformFile(gzFile, false);
                            gzDataFile.Delete();
                        }
                    }
                }
            }
            catch (Exception exception)
            {
                TsCommunications.QueueDiagnosticEmail(new PlatformException(exception, ""));
            }
        }

        // Get access to the log file
        public static PlatformFile GetTodaysLogFile(PlatformDirectory logfileDirectory)
        {
            // Builds the same yyyy.MM.dd.txt name WriteToLog uses, but appends it directly to
            // Directory() with no '/' in between.
            PlatformDateTime today = null;
            today = PlatformDateTime.Now();

            return new PlatformFile(logfileDirectory.Directory() + Convert.ToString(today.Year()) + "." + PlatformString.Format(today.Month(), "00") + "." + PlatformString.Format(today.Day(), "00") + ".txt");
        }

		private static void WriteToConsole(string str)
		{
			System.Console.WriteLine("Zenvitec: TsLogger: " + str);
		}

		/// <summary>
		/// Matches the name case-insensitively against nine fixed keys; any other name returns an
		/// empty string.
		/// </summary>
		public static string GetLogSubDirectory(string directoryName)
		{
			string logDirectory = "";
			switch (directoryName.ToUpper())
			{

				case "BUTTON PRESS":
					logDirectory = mbrButtonPressLogDirectory.Directory();
					break;
				case "FORM NAV":
					logDirectory = mbrFormNavigationLogDirectory.Directory();
					break;
				case "FORM NAV SIMPLIFIED":
					logDirectory = mbrFormNavigationSimplifiedLogDirectory.Directory();
					break;
				case "GENERAL":
					logDirectory = mbrGeneralLoggingLogDirectory.Directory();
					break;
				case "EXCEPTION":
					logDirectory = mbrExceptionDirectory.Directory();
					break;
				case "REQUESTS":
					logDirectory = mbrRequestLogDirectory.Directory();
					break;
				case "RESPONSES":
					logDirectory = mbrResponseLogDirectory.Directory();
					break;
				case "GPS":
					logDirectory = mbrGPSStatusLogDirectory.Directory();
					break;
				case "FB":
					logDirectory = mbrOutgoingFbLogsDirectory.Directory();
					break;
				default:
					break;
			}
			return logDirectory;
		}




		/// <summary>
		/// Null until the first .gz sweep, so the first tick runs it.
		/// </summary>
		static TsPlatform.PlatformDateTime mbrLastZippedFileCleanUp = null;
	}
}
