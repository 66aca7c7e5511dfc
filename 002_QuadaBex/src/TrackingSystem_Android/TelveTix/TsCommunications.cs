/*
 * Sends queued outgoing work to the server. Most methods check one outgoing directory, read each
 * text file, take its fields one at a time with TsResponseFormat in the order they were written,
 * make a server request and then delete the file. Most of them wrap this in a try block whose
 * catch queues a diagnostic email, so an exception ends that queue's pass and leaves the unsent
 * file on disk for a later call. Order between queues is kept by orderDependencyCheck gates and by
 * comparing logon and logoff file times, and two shared counters let the server postpone logon and
 * logoff sends. Status reports come from an in-memory queue instead, and QuarantineFile moves a
 * failing file aside.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using System.Threading;
using System.Linq;

using TsPlatform;
using static TelveTix.TsStruct;

namespace TelveTix
{
	public static partial class TsCommunications
	{
		#region Methods

		#region Outgoing Queue Processing

		/// <summary>
		/// Compresses and uploads each image in the post-scan directory, then registers it with
		/// PxSubmitPostScan. The file is deleted only when that call returns true, so an
		/// unconfirmed scan is uploaded again on a later pass. Nothing is attempted while
		/// CanSendLargeFiles() returns false.
		/// </summary>
		private static void ProcessPostScansQueue()
		{
			try
			{
				if(CanSendLargeFiles() && mbrOutgoingPostScanDirectory.Exists())
				{
					foreach(string outgoingFileName in mbrOutgoingPostScanDirectory.GetFiles())
					{
						PlatformFile outgoingFile = new PlatformFile(outgoingFileName);
						// transactionID is passed by ref to UploadFile, and the value it leaves
						// there is what PxSubmitPostScan receives for this file.
						int transactionID = 0;
						string destinationFolder = "scans/";
						int maxImageDimensions = 0;

						if(DocumentScanningEnabled())
						{
							// The first colon-separated field of ScanParameters() is the size
							// limit; for example "1600:..." gives 1600. int.Parse throws on a
							// non-numeric field, which ends the whole pass through the outer
							// catch.
							maxImageDimensions = int.Parse(ScanParameters().Split(':')[0]);
						}
						else
						{
							maxImageDimensions = 1200;
						}

						bool compressImageFailed = false;
						// A limit of zero or below skips compression, so compressImageFailed stays
						// false and the file is uploaded unchanged.
						if(maxImageDimensions > 0)
						{
							PlatformImageUtils.CompressImage(outgoingFile, maxImageDimensions, maxImageDimensions, 
								ref compressImageFailed, 90);
						}

						// A file that cannot be compressed is moved to the quarantine folder
						// instead of being retried on every pass; continue goes on to the next
						// file.
						if(compressImageFailed)
						{
							QuarantineFile(outgoingFile, String.Format("Exception in ProcessPostScansQueue(), image file failed to compress: Filepath = {0}",
								outgoingFile.GetFullPathName()));
							continue;
						}

						if(TsDebugSettings.DebugEnabled(TsDebugSettings.DebugModule.FileUpload))
						{
							TsLogger.LogGeneralLog("Calling UploadFile() from ProcessPostScansQueue()");
						}
						// Scans go to the Signatures/scans/ path under Url() on the configured
						// Server, under the file's own name.
						mbrCommunicationPlatform.UploadFile(TsPersistentSettings.Server.Value, Url() + "/Signatures/" + destinationFolder,
							outgoingFile.GetFileName(), outgoingFile.GetFullPathName(), ref transactionID, false);

						if(PxSubmitPostScan(outgoingFile.GetFileName(), transactionID))
						{
							outgoingFile.Delete();
						}
					}
				}
			}
			catch(Exception ex)
			{
				QueueDiagnosticEmail(ex);
			}
		}

		/// <summary>
		/// Sends the first pending logon report, at most one per call, unless a server delay is
		/// still counting down or the first logoff file must go first.
		/// </summary>
		private static void ProcessLogonReportQueue()
		{
			try
			{
				// mbrLogonReportDelayCount is set to 2 when the server answers with a delay, so
				// the next two calls only count down (2 to 1, then 1 to 0) and the third call
				// sends again.
				if(mbrLogonReportDelayCount > 0)
				{
					mbrLogonReportDelayCount--;
					return;
				}

				if(mbrOutgoingLogonReportDirectory.Exists())
				{
					string[] logonFiles = mbrOutgoingLogonReportDirectory.GetFiles();
					// logoffFiles stays null when the logoff directory is missing, which skips the
					// ordering check below.
					string[] logoffFiles = (mbrOutgoingLogoffReportDirectory.Exists() ? mbrOutgoingLogoffReportDirectory.GetFiles() : null);
					if(logonFiles.Length != 0)
					{
						PlatformFile logonFile = new PlatformFile(logonFiles[0]);

						if(logoffFiles != null && logoffFiles.Length != 0)
						{
							PlatformFile logoffFile = new PlatformFile(logoffFiles[0]);
							// If this logon file was modified after the first logoff file, the
							// logoff file is the older one and is left to go first.
							// ProcessLogoffReportQueue makes the mirror check, so whichever of the
							// pair is earlier is sent first.
							if(logonFile.GetLastModifiedTime().CompareDate(logoffFile.GetLastModifiedTime()) > 0)
							{
								return;
							}
						}

						LogonReport logon = new LogonReport();
						string logonString = logonFile.OpenTextFileForRead().TextFileContents();
						// The file is closed before parsing so it can be deleted later in this
						// call.
						logonFile.Close();

						// A blank file is deleted without contacting the server.
						if(string.IsNullOrWhiteSpace(logonString))
						{
							logonFile.Delete();
							return;
						}

						bool success = false;

						// Fields are taken in the order the file was written: each GetItem call
						// consumes the next item of logonString, so adding or moving a field here
						// breaks files already on disk. The first item is parsed as a long for the
						// timestamp.
						logon.LogonTimestamp = new PlatformDateTime(long.Parse(TsResponseFormat.GetItem(ref logonString)));
						logon.LogonOdometer = Convert.ToInt32(TsResponseFormat.GetItem(ref logonString));
						logon.VersionString = TsResponseFormat.GetItem(ref logonString);
						logon.Cab = TsResponseFormat.GetItem(ref logonString);
						logon.Trailer = TsResponseFormat.GetItem(ref logonString);
						logon.Signature = TsResponseFormat.GetItem(ref logonString);
						logon.Summary = TsResponseFormat.GetItem(ref logonString);
						logon.Results = TsResponseFormat.GetItem(ref logonString);
						logon.Roadworthy = Convert.ToBoolean(TsResponseFormat.GetItem(ref logonString));
						logon.Categories = TsResponseFormat.GetItem(ref logonString);
						logon.DefectTimestamps = TsResponseFormat.GetItem(ref logonString);
						logon.UserID = Convert.ToInt32(TsResponseFormat.GetItem(ref logonString));
                        // The trailing fields are read with defaults, so files written without
                        // them still parse. A missing read time becomes the user ID, a dash and
                        // the current tick count, for example user 42 gives "42-" followed by the
                        // ticks.
                        string barcode = TsResponseFormat.GetItemOrDefault(ref logonString, "");
						string barcodeReadTime = TsResponseFormat.GetItemOrDefault(ref logonString, logon.UserID + "-" + DateTime.Now.Ticks);
						string barcodeTimezoneOffset = TsResponseFormat.GetItemOrDefault(ref logonString, "-1");
                        // A missing database key falls back to mbrDatabaseKey and a missing action
                        // type to an empty string.
                        string databaseKey = TsResponseFormat.GetItemOrDefault(ref logonString, mbrDatabaseKey);
						string actionType = TsResponseFormat.GetItemOrDefault(ref logonString, String.Empty);

						TsLogger.LogGeneralLog("Sending logon report for " + logonFile.GetLastModifiedTime().ToShortDateString() + " " +
							logonFile.GetLastModifiedTime().ToShortTimeString());

						try
						{
							string response = PxLogonReport(databaseKey, logon.UserID, logon.LogonTimestamp, logon.LogonOdometer, logon.VersionString,
								logon.Cab, logon.Trailer, logon.Signature, logon.Summary, logon.Results, logon.Roadworthy, logon.Categories,
								logon.DefectTimestamps, barcode, barcodeReadTime, barcodeTimezoneOffset, actionType);

							// On a delay answer the file is kept, success is never set, and the
							// counter makes the next two calls return early.
							if(responseIsDelay(response))
							{
								TsLogger.LogGeneralLog("Logon report delay flag received");
								mbrLogonReportDelayCount = 2;
								return;
							}
							// This check runs before success is set, so if it throws, the catch
							// below handles it and the file is kept.
							GeneralSuccessIdentifierCheck(response, "PxLogonReport");
							TsLogger.LogGeneralLog("Logon report sent");
							success = true;							
						}
						catch(Exception ex)
						{
							success = false;
							// This one server error is handled here: it is logged and reported,
							// CtrCachedLogonAndGet.txt is removed if present, and success stays
							// false so the logon file is kept for a later call.
							if(ex.Message.IndexOf("No data exists for the row/column.") != -1)
							{
								TsLogger.LogGeneralLog("Longon report with id: " + logon.UserID + " failed. Exception: " + ex.Message);
								QueueDiagnosticEmail(new PlatformException(new Exception("Logon failed. 'No data exists for the row/column.'. Report user id: " + logon.UserID + ".")));
								new PlatformFile("CtrCachedLogonAndGet.txt").DeleteIfExists();
							}
							else
							{
								// Any other error goes to the outer catch, which reports it; the
								// logon file is kept as well.
								throw;
							}
						}

						if(success)
						{
							logonFile.Delete();
						}
					}
				}
			}
			catch(Exception ex)
			{
				QueueDiagnosticEmail(ex);
			}
		}

		/// <summary>
		/// Sends the first pending logoff report, at most one per call, after any server delay has
		/// counted down, the vehicle checks gate passes and no earlier logon file is waiting.
		/// </summary>
		private static void ProcessLogoffReportQueue()
		{
			try
			{
				// Works like the logon counter: a delay answer sets it to 2, and the two calls
				// after that only decrement it.
				if(mbrLogoffDelayCounter > 0)
				{
					mbrLogoffDelayCounter--;
					return;
				}

				// Logoff reports are held back until orderDependencyCheck passes for the vehicle
				// checks directory.
				if(mbrOutgoingLogoffReportDirectory.Exists() && orderDependencyCheck(mbrOutgoingVehicleChecksDirectory))
				{
					int logonCount = 0;
					string[] logoffFiles = null;
					string[] logonFiles = null;

					if(mbrOutgoingLogonReportDirectory.Exists())
					{
						logonFiles = mbrOutgoingLogonReportDirectory.GetFiles();
						// The number of logon files pending now is sent with the report as
						// LogonCount.
						logonCount = logonFiles.Length;
					}

					logoffFiles = mbrOutgoingLogoffReportDirectory.GetFiles();

					if(logoffFiles.Length != 0)
					{
						PlatformFile logoffFile = new PlatformFile(logoffFiles[0]);
						if(logonFiles != null && logonFiles.Length != 0)
						{
							PlatformFile logonFile = new PlatformFile(logonFiles[0]);
							// Mirror of the logon check: a logoff file modified after the first
							// logon file waits until that logon report has gone.
							if(logoffFile.GetLastModifiedTime().CompareDate(logonFile.GetLastModifiedTime()) > 0)
							{
								return;
							}
						}

						// The text is trimmed before the "HTTP" prefix test, so leading whitespace
						// doesn't hide a stored URL.
						string logoffString = logoffFile.OpenTextFileForRead().TextFileContents().Trim();
						logoffFile.Close();

						if(!string.IsNullOrWhiteSpace(logoffString))
						{
							string url;
							string response = "";

							// A file whose text starts with "http" in any letter case already
							// holds a complete request URL and is sent as it stands.
							if(logoffString.ToUpper().StartsWith("HTTP"))
							{
								url = logoffString.Trim();
							}
							else
							{
								// Otherwise the file holds fields: database key, user ID, then
								// each value in the order of the anonymous object below. Only
								// Signal, Count1 and Count2 may be absent, with defaults "NO
								// SIGNAL", "0" and "0".
								var databaseKey = TsResponseFormat.GetItem(ref logoffString);
								var userID = Convert.ToInt32(TsResponseFormat.GetItem(ref logoffString));

								url = TsQuery.GenerateUrl("LogoffReport", TsQuery.enmCoreModule.TimesheetsAndChecks, databaseKey, userID, new
								{
									Timestamp = new PlatformDateTime(long.Parse(TsResponseFormat.GetItem(ref logoffString))),
									Value1 = Convert.ToInt32(TsResponseFormat.GetItem(ref logoffString)),
									Value2 = Convert.ToInt32(TsResponseFormat.GetItem(ref logoffString)),
									Span1 = new PlatformTimeSpan(long.Parse(TsResponseFormat.GetItem(ref logoffString))),
									Span2 = new PlatformTimeSpan(long.Parse(TsResponseFormat.GetItem(ref logoffString))),
									Span3 = new PlatformTimeSpan(long.Parse(TsResponseFormat.GetItem(ref logoffString))),
									Span4 = new PlatformTimeSpan(long.Parse(TsResponseFormat.GetItem(ref logoffString))),
									Span5 = new PlatformTimeSpan(long.Parse(TsResponseFormat.GetItem(ref logoffString))),
									Span6 = new PlatformTimeSpan(long.Parse(TsResponseFormat.GetItem(ref logoffString))),
									Text1 = TsResponseFormat.GetItem(ref logoffString),
									Text2 = TsResponseFormat.GetItem(ref logoffString),
									Text3 = TsResponseFormat.GetItem(ref logoffString),
									Text4 = TsResponseFormat.GetItem(ref logoffString),
									Text5 = TsResponseFormat.GetItem(ref logoffString),
									Text6 = TsResponseFormat.GetItem(ref logoffString),
									Flag = Convert.ToBoolean(TsResponseFormat.GetItem(ref logoffString)),
									Text7 = TsResponseFormat.GetItem(ref logoffString),
									Text8 = TsResponseFormat.GetItem(ref logoffString),
									Text9 = TsResponseFormat.GetItem(ref logoffString),
									Text10 = TsResponseFormat.GetItem(ref logoffString),
									Text11 = TsResponseFormat.GetItem(ref logoffString),
									Text12 = TsResponseFormat.GetItem(ref logoffString),
									Text13 = TsResponseFormat.GetItem(ref logoffString),
									Text14 = TsResponseFormat.GetItem(ref logoffString),
									Text15 = TsResponseFormat.GetItem(ref logoffString),
									Text16 = TsResponseFormat.GetItem(ref logoffString),
									LogonCount = logonCount,
									Signal = TsResponseFormat.GetItemOrDefault(ref logoffString, "NO SIGNAL"),
									Count1 = TsResponseFormat.GetItemOrDefault(ref logoffString, "0"), // commands count for 3.8 backwards compat.
                                    Count2 = TsResponseFormat.GetItemOrDefault(ref logoffString, "0")  // commands count for 3.8 backwards compat.
                                    }, 2); // for DKVersion 2 
							}
							TsLogger.LogGeneralLog("Sending logoff report for " + logoffFile.GetLastModifiedTime().ToShortDateString() + " " +
								logoffFile.GetLastModifiedTime().ToShortTimeString());

							try
							{
								// SendHttpRequest fills response through the ref argument.
								SendHttpRequest(url, ref response, false);
							}
							catch(Exception)
							{
								// If sending fails and the URL contains the configured Server or
								// NPServer name, compared without regard to case, the error is
								// rethrown and the file is kept for retry. A URL naming any other
								// host is deleted and reported instead.
								if(url.ToUpper().Contains(TsPersistentSettings.Server.Value.ToUpper()) ||
									url.ToUpper().Contains(TsPersistentSettings.NPServer.Value.ToUpper()))
								{
									throw;
								}

								logoffFile.Delete();
								QueueDiagnosticEmail(new Exception("Deleted Logoff report request to: " + url));
								return;
							}

							// A delay answer returns before the delete below, so the file is sent
							// again once the counter reaches zero.
							if(responseIsDelay(response))
							{
								TsLogger.LogGeneralLog("Logoff delay flag received");
								mbrLogoffDelayCounter = 2;
								return;
							}

							GeneralSuccessIdentifierCheck(response, "AttemptDeliverMessages - LogoffReport");							
							TsLogger.LogGeneralLog("Logoff report sent");
						}

						// Also reached for a blank file, so empty files are cleared without
						// contacting the server.
						logoffFile.Delete();
					}
				}
			}
			catch(Exception ex)
			{
				QueueDiagnosticEmail(ex);
			}
		}

		/// <summary>
		/// The whole text of each file is passed to SendHttpRequest as the request. The file is
		/// deleted after the success check, so if the request or the check throws, the pass stops
		/// and this file and any later ones stay queued.
		/// </summary>
		private static void ProcessDefectReportQueue()
		{
			try
			{
				if(mbrOutgoingDefectReportDirectory.Exists())
				{
					string[] files = mbrOutgoingDefectReportDirectory.GetFiles();
					foreach(string fileName in files)
					{
						PlatformFile file = new PlatformFile(fileName).OpenTextFileForRead();
						string defectString = file.TextFileContents();
						file.Close();
						if(!string.IsNullOrWhiteSpace(defectString))
						{
							string response = SendHttpRequest(defectString, false);
							GeneralSuccessIdentifierCheck(response, "ProcessDefectReportQueue");
						}

						file.Delete();
					}
				}
			}
			catch(Exception ex)
			{
				QueueDiagnosticEmail(ex);
			}
		}

		/// <summary>
		/// Same flow as the defect queue: each file's text is sent as the request and the file is
		/// deleted after the success check.
		/// </summary>
		private static void ProcessVehicleOkReportQueue()
		{
			try
			{
				if(mbrOutgoingVehicleOkReportDirectory.Exists())
				{
					string[] files = mbrOutgoingVehicleOkReportDirectory.GetFiles();
					foreach(string fileName in files)
					{
						var file = new PlatformFile(fileName);
						file.OpenTextFileForRead();
						string okString = file.TextFileContents();
						file.Close();
						if(!string.IsNullOrWhiteSpace(okString))
						{
							string response = SendHttpRequest(okString, false);
							GeneralSuccessIdentifierCheck(response, "ProcessVehicleOkReportQueue");
						}

						file.Delete();
					}
				}
			}
			catch(Exception ex)
			{
				QueueDiagnosticEmail(ex);
			}
		}

		/// <summary>
		/// Sends every pending vehicle check report, one request per file.
		/// </summary>
		private static void ProcessCheckReportQueue()
		{
			try
			{
				// Checks are held back until orderDependencyCheck passes for both the image and
				// the defect report directories.
				if(mbrOutgoingVehicleChecksDirectory.Exists() &&
					orderDependencyCheck(mbrOutgoingImageDirectory) &&
					orderDependencyCheck(mbrOutgoingDefectReportDirectory))
				{
					string[] checkFiles = mbrOutgoingVehicleChecksDirectory.GetFiles();
					foreach(string fileName in checkFiles)
					{
						CheckReport check = new CheckReport();

						PlatformFile checkFile = new PlatformFile(fileName).OpenTextFileForRead();
						string reportString = checkFile.TextFileContents();
						checkFile.Close();

						if(!string.IsNullOrWhiteSpace(reportString))
						{
							// The user ID is the first field of a check file; the database key is
							// not stored in it.
							int userID = Convert.ToInt32(TsResponseFormat.GetItem(ref reportString));
							check.Cab = TsResponseFormat.GetItem(ref reportString);
							check.Trailer = TsResponseFormat.GetItem(ref reportString);
							check.Signature = TsResponseFormat.GetItem(ref reportString);
							check.Summary = TsResponseFormat.GetItem(ref reportString);
							check.Results = TsResponseFormat.GetItem(ref reportString);
							check.DefectTimestamps = TsResponseFormat.GetItem(ref reportString);
							check.Roadworthy = Convert.ToBoolean(TsResponseFormat.GetItem(ref reportString));
							check.Categories = TsResponseFormat.GetItem(ref reportString);
							check.LegID = Convert.ToInt32(TsResponseFormat.GetItem(ref reportString));
							// Each backslash in the action text becomes an asterisk before
							// sending, so "a\b" is sent as "a*b".
							check.Action = TsResponseFormat.GetItem(ref reportString).Replace("\\", "*");
							check.Odometer = Convert.ToInt32(TsResponseFormat.GetItem(ref reportString));
							// A missing barcode defaults to the user ID, a dash and the current
							// tick count; a missing timezone offset to an empty string.
							string barcode = TsResponseFormat.GetItemOrDefault(ref reportString, userID + "-" + DateTime.Now.Ticks);
							string barcodeTimezoneOffset = TsResponseFormat.GetItemOrDefault(ref reportString, "");


							TsLogger.LogGeneralLog("Sending Vehicle Check report for " + checkFile.GetLastModifiedTime().ToShortDateString() + " " +
							checkFile.GetLastModifiedTime().ToShortTimeString());

							// The current mbrDatabaseKey is used, whatever session wrote the file.
							PxReportVehicleCheck(mbrDatabaseKey, userID, check.Cab, check.Trailer, check.Signature, check.Summary, check.Results, check.Roadworthy,
								check.Categories, check.DefectTimestamps, check.LegID, check.Action, check.Odometer, barcode, barcodeTimezoneOffset);

							TsLogger.LogGeneralLog("Vehicle Check report sent");
						}

						// Deleted after a send that returns and also when blank; if
						// PxReportVehicleCheck throws, the file stays for the next pass.
						checkFile.Delete();
					}
				}
			}
			catch(Exception ex)
			{
				QueueDiagnosticEmail(ex);
			}
		}

		/// <summary>
		/// Sends queued status reports in order while no logon report is waiting, adding data usage
		/// figures at most every 15 minutes and syncing the clock at most hourly.
		/// </summary>
		private static void ProcessStatusReportQueue()
		{
			try
			{
				int logonFileCount = 0;
				if(mbrOutgoingLogonReportDirectory.Exists())
				{
					logonFileCount = mbrOutgoingLogonReportDirectory.GetFiles().Length;
				}

				// logonFileCount is read once before the loop, so a logon file that appears while
				// the loop runs doesn't stop it.
				while(mbrStatusReportQueue.size() > 0 &&
                    logonFileCount == 0) // We don't want to send status reports if theres a logon report in there (People logging off/onto trucks with no users logged in quickly)
				{

                    bool sendDataUsageStats = false;
					long mobileBytesIn = 0;
					long mobileBytesOut = 0;

					bool cktmLockdownHomeScreenDetected = TsPlatform.PlatformDeviceDetails.LockdownIsInstalled() && TsPlatform.PlatformDeviceDetails.LockdownIsHomeScreen();

					try
					{
						// Usage figures go out only when StatsLogger.AppCount() is above zero and
						// at least 15 minutes have passed since the last send; with the last send
						// at 10:00, a report at 10:14 carries zeros and one at 10:15 carries
						// figures.
						if(StatsLogger.AppCount() > 0 && PlatformDateTime.Now().Subtract(mbrDataUsageSentTimestamp).TotalMinutes() >= 15)
						{
							// Waits in one-second steps for StatsLogger to finish logging, with no
							// upper bound on the wait.
							while(StatsLogger.LoggingInProgress())
							{
								Thread.Sleep(1000);
							}
							StatsLogger.MobileUsageToday(ref mobileBytesIn, ref mobileBytesOut);
							sendDataUsageStats = true;
						}
					}
					catch(Exception statsExceptionUpdateStatusReport)
					{
						// A stats error is only logged; the status report still goes out with both
						// byte counts at zero.
						TsLogger.LogGeneralLog("Stats logger error in update status report: " + statsExceptionUpdateStatusReport.Message + " Trace: " + statsExceptionUpdateStatusReport.StackTrace);
					}

					// The pair is peeked and removed only after PxUpdateStatusReport returns, so
					// if sending throws it stays at the head of the queue for the next pass.
					StatusReportPair statusReport = (StatusReportPair)mbrStatusReportQueue.Peek();
					PxUpdateStatusReport(mbrDatabaseKey, mbrUserID, statusReport.mbrStatusReport1, statusReport.mbrStatusReport1Count,
						statusReport.mbrStatusReport2, mobileBytesIn, mobileBytesOut, cktmLockdownHomeScreenDetected,
						PlatformDeviceDetails.GetIMSI(), PlatformDeviceDetails.GetIMEI(),
						statusReport.jobNumber, statusReport.pin);

					mbrStatusReportQueue.Dequeue();

					if(sendDataUsageStats)
					{
						// The 15-minute window restarts only after the figures were actually sent.
						mbrDataUsageSentTimestamp = PlatformDateTime.Now();
					}

					// Runs when no sync has succeeded yet or the last one is more than 60 minutes
					// old; the time is recorded only when SycnLocalTimeWithServer returns true, so
					// a failed sync is tried again after the next report.
					if(mbrLastSuccessfulTimeSync == null || PlatformDateTime.Now().Subtract(mbrLastSuccessfulTimeSync).TotalMinutes() > 60)
					{
						if(SycnLocalTimeWithServer(2))
						{
							mbrLastSuccessfulTimeSync = PlatformDateTime.Now();
						}
					}
				}

				// Set whenever the pass ends without an exception, including when the queue was
				// empty or a logon file stopped the loop.
				LastSuccessfulSendTime = PlatformDateTime.Now();
			}
			catch(Exception ex)
			{
				QueueDiagnosticEmail(ex);
			}
		}

		/// <summary>
		/// Sends every pending late advice through PxSendLateAdvice, one per file.
		/// </summary>
		private static void ProcessLateAdviceQueue()
		{
			try
			{
				if(mbrOutgoingLateAdviceDirectory.Exists())
				{
					string[] lateAdviceFiles = mbrOutgoingLateAdviceDirectory.GetFiles();

					LateAdvice lateAdvice = null;
					string lateAdviceString = null;

					foreach(string fileName in lateAdviceFiles)
					{
						lateAdvice = new LateAdvice();

						PlatformFile lateAdviceFile = new PlatformFile(fileName);
						lateAdviceFile.OpenTextFileForRead();
						lateAdviceString = lateAdviceFile.TextFileContents();
						lateAdviceFile.Close();

						if(!string.IsNullOrWhiteSpace(lateAdviceString))
						{
							// The database key, leg key, ETA hour and minute and three reason
							// fields are required, in this order; Convert.ToInt32 throws on a
							// non-numeric value, which stops the pass and keeps the file.
							lateAdvice.DatabaseKey = TsResponseFormat.GetItem(ref lateAdviceString);
							lateAdvice.LegKey = Convert.ToInt32(TsResponseFormat.GetItem(ref lateAdviceString));
							lateAdvice.EtaHour = Convert.ToInt32(TsResponseFormat.GetItem(ref lateAdviceString));
							lateAdvice.EtaMinute = Convert.ToInt32(TsResponseFormat.GetItem(ref lateAdviceString));
							lateAdvice.Reason1 = TsResponseFormat.GetItem(ref lateAdviceString);
							lateAdvice.Reason2 = TsResponseFormat.GetItem(ref lateAdviceString);
							lateAdvice.Reason3 = TsResponseFormat.GetItem(ref lateAdviceString);
							// The user key defaults to the current UserKey() before being
							// converted; LegStartFinish and Server default to empty strings.
							lateAdvice.Userkey = Convert.ToInt32(TsResponseFormat.GetItemOrDefault(ref lateAdviceString, UserKey().ToString()));
							lateAdvice.LegStartFinish = TsResponseFormat.GetItemOrDefault(ref lateAdviceString, "");
							lateAdvice.Server = TsResponseFormat.GetItemOrDefault(ref lateAdviceString, "");
							PxSendLateAdvice(lateAdvice);
						}

						// Deleted after PxSendLateAdvice returns or when the file is blank.
						lateAdviceFile.Delete();
					}
				}
			}
			catch(Exception ex)
			{
				QueueDiagnosticEmail(ex);
			}
		}

		/// <summary>
		/// Sends every pending delay advice through PxSendDelayAdvice, one per file.
		/// </summary>
		private static void ProcessDelayAdviceQueue()
		{
			try
			{
				if(mbrOutgoingDelayAdviceDirectory.Exists())
				{
					string[] delayAdviceFiles = mbrOutgoingDelayAdviceDirectory.GetFiles();

					DelayAdvice delayAdvice = null;
					string delayAdviceString = null;

					foreach(string fileName in delayAdviceFiles)
					{
						delayAdvice = new DelayAdvice();

						PlatformFile delayAdviceFile = new PlatformFile(fileName);
						delayAdviceFile.OpenTextFileForRead();
						delayAdviceString = delayAdviceFile.TextFileContents();
						delayAdviceFile.Close();
                        if(!string.IsNullOrEmpty(delayAdviceString.Trim()))
                        {

                            delayAdvice.DatabaseKey = TsResponseFormat.GetItem(ref delayAdviceString);
                            delayAdvice.LegKey = Convert.ToInt32(TsResponseFormat.GetItem(ref delayAdviceString));
                            delayAdvice.EtdHour = Convert.ToInt32(TsResponseFormat.GetItem(ref delayAdviceString));
                            delayAdvice.EtdMinute = Convert.ToInt32(TsResponseFormat.GetItem(ref delayAdviceString));
                            delayAdvice.Reason1 = TsResponseFormat.GetItem(ref delayAdviceString);
                            delayAdvice.Reason2 = TsResponseFormat.GetItem(ref delayAdviceString);
                            // Unlike late advice, the user key and new name are required here;
                            // only Server may be absent.
                            delayAdvice.UserKey = Convert.ToInt32(TsResponseFormat.GetItem(ref delayAdviceString));
                            delayAdvice.DelayNewName = TsResponseFormat.GetItem(ref delayAdviceString);
                            delayAdvice.Server = TsResponseFormat.GetItemOrDefault(ref delayAdviceString, "");
                            PxSendDelayAdvice(delayAdvice);
                        }

                        // Deleted after PxSendDelayAdvice returns or when the text is blank after
                        // trimming.
                        delayAdviceFile.Delete();
					}
				}
			}
			catch(Exception ex)
			{
				QueueDiagnosticEmail(ex);
			}
		}

		/// <summary>
		/// Sends every pending holiday request through SendHolidayInterfaceReq.
		/// </summary>
		private static void ProcessHolidayRequestQueue()
		{
			// The directory check sits outside the try block, so an exception from Exists() is not
			// caught in this method.
			if(!mbrOutgoingHolidayRequestDirectory.Exists())
			{
				return;
			}

			try
			{
				string[] holidayRequestFiles = mbrOutgoingHolidayRequestDirectory.GetFiles();

				HolidayInterfaceReq holidayReq = null;
				string holidayReqString = null;

				foreach(string fileName in holidayRequestFiles)
				{
					PlatformFile holidayReqFile = new PlatformFile(fileName);
					holidayReqFile.OpenTextFileForRead();
					holidayReqString = holidayReqFile.TextFileContents();
					holidayReqFile.Close();

					if(!string.IsNullOrWhiteSpace(holidayReqString))
					{
						holidayReq = new HolidayInterfaceReq();
						holidayReq.HolidayReqType = TsResponseFormat.GetItem(ref holidayReqString);
						// The second field is read as a 64-bit integer and passed to
						// PlatformDateTime.
						holidayReq.HolidayReqDate = new PlatformDateTime(Convert.ToInt64(TsResponseFormat.GetItem(ref holidayReqString)));
						holidayReq.HolidayReqReason = TsResponseFormat.GetItem(ref holidayReqString);
						holidayReq.HolidayReqUserID = Convert.ToInt32(TsResponseFormat.GetItem(ref holidayReqString));
						String result = "";
						// The result filled through ref is not examined, so the file is deleted
						// once the call returns whatever the server answered.
						SendHolidayInterfaceReq(holidayReq.HolidayReqType, holidayReq.HolidayReqDate, holidayReq.HolidayReqReason, holidayReq.HolidayReqUserID, ref result);
					}

					holidayReqFile.Delete();
				}
			}
			catch(Exception ex)
			{
				QueueDiagnosticEmail(ex);
			}
		}

		/// <summary>
		/// Sends every pending user message through PxSendOutgoingMessage, one per file.
		/// </summary>
		private static void ProcessOutgoingMessageQueue()
		{
			try
			{
				if(mbrOutgoingMessageDirectory.Exists())
				{
					string[] messageFiles = mbrOutgoingMessageDirectory.GetFiles();

					OutgoingMessage outgoingMessage = null;
					PlatformFile messageFile = null;
					string messageString = null;

					foreach(string fileName in messageFiles)
					{
						outgoingMessage = new OutgoingMessage();

						messageFile = new PlatformFile(fileName);
						messageFile.OpenTextFileForRead();
						messageString = messageFile.TextFileContents();
						messageFile.Close();

						if(!string.IsNullOrWhiteSpace(messageString))
						{
							// The address and message text are required; the remaining fields are
							// read inside their own try block.
							outgoingMessage.EmailAddress = TsResponseFormat.GetItem(ref messageString);
							outgoingMessage.MessageText = TsResponseFormat.GetItem(ref messageString);

							try
							{
								// A failure on any of these three reads switches all three to the
								// current session's values, even those already read from the file.
								outgoingMessage.UserId = TsResponseFormat.GetItem(ref messageString);
								outgoingMessage.DatabaseKey = TsResponseFormat.GetItem(ref messageString);
								outgoingMessage.LogonFullName = TsResponseFormat.GetItem(ref messageString);
							}
							catch
							{
								// if older format, use the current user id, database key and logon name
								outgoingMessage.UserId = mbrUserID.ToString();
								outgoingMessage.DatabaseKey = DatabaseKey();
								outgoingMessage.LogonFullName = TsPersistentSettings.LogonFullName.Value;
							}

							PxSendOutgoingMessage(outgoingMessage);
						}

						messageFile.Delete();
					}
				}
			}
			catch(Exception ex)
			{
				QueueDiagnosticEmail(ex);
			}
		}

		/// <summary>
		/// Sends each pending logoff warning to the CtmSendLogoffWarning.aspx page.
		/// </summary>
		private static void ProcessLogoffWarningQueue()
		{
			try
			{
				if(mbrLogoffWarningsDirectory.Exists())
				{
					string[] files = mbrLogoffWarningsDirectory.GetFiles();
					foreach(string fileName in files)
					{
						PlatformFile warningFile = new PlatformFile(fileName);
						warningFile.OpenTextFileForRead();
						string warningResult = warningFile.TextFileContents();
						warningFile.Close();
						if(warningResult.Trim() != "")
						{
							// Three fields in order: database key, user key and uncompleted legs,
							// each kept as text.
							String databaseKey = TsResponseFormat.GetItem(ref warningResult);
							String userKey = TsResponseFormat.GetItem(ref warningResult);
							String uncompleteLegs = TsResponseFormat.GetItem(ref warningResult);

							// The three values are appended as query parameters to mbrUrl exactly
							// as read from the file.
							String response = SendHttpRequest(mbrUrl + "/CtmSendLogoffWarning.aspx?DatabaseKey=" + databaseKey +
								"&UserKey=" + userKey +
								"&UncompleteLegs=" + uncompleteLegs, false);

							GeneralSuccessIdentifierCheck(response, "ProcessLogoffWarningQueue");							
						}
						warningFile.Delete();
					}
				}
			}
			catch(Exception ex)
			{
				// Unlike the other queues, the error is wrapped in a PlatformException before
				// being queued.
				QueueDiagnosticEmail(new PlatformException(ex));
			}
		}

		/// <summary>
		/// Sends every pending read receipt through PxSendMessageReadReceipt, one per file.
		/// </summary>
		private static void ProcessMessageReadReceiptQueue()
		{
			try
			{
				if(mbrOutgoingMessageReadReceiptDirectory.Exists())
				{
					string[] messageFiles = mbrOutgoingMessageReadReceiptDirectory.GetFiles();

					OutgoingMessageReadReceipt messageReadReceipt = null;
					PlatformFile messageFile = null;
					string messageString = null;

					foreach(string fileName in messageFiles)
					{
						messageReadReceipt = new OutgoingMessageReadReceipt();

						messageFile = new PlatformFile(fileName);
						messageFile.OpenTextFileForRead();
						messageString = messageFile.TextFileContents();
						messageFile.Close();

						if(!string.IsNullOrWhiteSpace(messageString))
						{
							messageReadReceipt.EmailAddress = TsResponseFormat.GetItem(ref messageString);
							messageReadReceipt.MessageText = TsResponseFormat.GetItem(ref messageString);
							// The third field is read as a 64-bit integer and passed to
							// PlatformDateTime.
							messageReadReceipt.DateTimeStamp = new PlatformDateTime(Convert.ToInt64(TsResponseFormat.GetItem(ref messageString)));

							try
							{
								// The logon name is optional and falls back to the stored
								// LogonFullName setting.
								messageReadReceipt.LogonFullName = TsResponseFormat.GetItem(ref messageString);
							}
							catch
							{
								messageReadReceipt.LogonFullName = TsPersistentSettings.LogonFullName.Value;
							}

							// A missing message ID is sent as "-1".
							messageReadReceipt.MessageID = TsResponseFormat.GetItemOrDefault(ref messageString, "-1");

							PxSendMessageReadReceipt(messageReadReceipt.EmailAddress, messageReadReceipt.MessageText,
								messageReadReceipt.DateTimeStamp, messageReadReceipt.LogonFullName, messageReadReceipt.MessageID);
						}

						messageFile.Delete();
					}
				}
			}
			catch(Exception ex)
			{
				QueueDiagnosticEmail(ex);
			}
		}

		/// <summary>
		/// Sends every pending sequence number change through PxSendAdjustSequenceNumber, one per
		/// file.
		/// </summary>
		private static void ProcessAdjustSequenceNumberQueue()
		{
			try
			{
				if(mbrAdjustSequenceNumberDirectory.Exists())
				{
					string[] sequenceFiles = mbrAdjustSequenceNumberDirectory.GetFiles();

					AdjustSequenceNumber adjustSequenceNumber = null;
					string sequenceString = null;

					foreach(string fileName in sequenceFiles)
					{
						adjustSequenceNumber = new AdjustSequenceNumber();

						PlatformFile sequenceFile = new PlatformFile(fileName);
						sequenceFile.OpenTextFileForRead();
						sequenceString = sequenceFile.TextFileContents();
						sequenceFile.Close();

						if(!string.IsNullOrWhiteSpace(sequenceString))
						{
							// All three fields are passed on as text, with no number conversion
							// here.
							adjustSequenceNumber.UserID = TsResponseFormat.GetItem(ref sequenceString);
							adjustSequenceNumber.LegID = TsResponseFormat.GetItem(ref sequenceString);
							adjustSequenceNumber.SequenceNumber = TsResponseFormat.GetItem(ref sequenceString);
							PxSendAdjustSequenceNumber(adjustSequenceNumber);
						}

						sequenceFile.Delete();
					}
				}
			}
			catch(Exception ex)
			{
				QueueDiagnosticEmail(ex);
			}
		}

		/// <summary>
		/// Runs only when processMessages is set and the TrackingAndMessaging module uses the new
		/// platform; it sends mbrTextMessageReceived and hands the answer to TsMessaging.
		/// </summary>
		private static void ProcessUserMessages()
		{
			if(TsCommunications.processMessages && TsQuery.shouldUseNewPlatform(TsQuery.enmCoreModule.TrackingAndMessaging))
			{
				var res = SendHttpRequest(TsQuery.GenerateUrl("ProcessUserMessages", TsQuery.enmCoreModule.TrackingAndMessaging, DatabaseKey(), UserKey(),
					new { Message = mbrTextMessageReceived }), false);
				// mbrTextMessageReceived is passed by ref, so HandleResponseMessage may replace it
				// before HandleMessage sees it.
				TsMessaging.HandleResponseMessage(res, ref mbrTextMessageReceived);
				TsMessaging.HandleMessage(mbrTextMessageReceived, true);
				// Cleared only after both handlers return; with no try block here, an exception
				// leaves the flag set and reaches the caller.
				TsCommunications.processMessages = false;
			}
		}

		/// <summary>
		/// Reports each phrase recorded as failing translation, one request per file, through the
		/// old platform.
		/// </summary>
		private static void ProcessFailedTranslationsQueue()
		{
			try
			{
				if(mbrFailedTranslationsDirectory.Exists())
				{
					string[] translationFiles = mbrFailedTranslationsDirectory.GetFiles();

					FailedTranslationReport failedTranslation = null;
					string failedTranslationString = null;

					foreach(string fileName in translationFiles)
					{
						failedTranslation = new FailedTranslationReport();

						PlatformFile failedTranslationsFile = new PlatformFile(fileName);

						failedTranslationsFile.OpenTextFileForRead();
						failedTranslationString = failedTranslationsFile.TextFileContents();
						failedTranslationsFile.Close();
						
						// Every field has a default, so there is no blank check: an empty file is
						// still sent with DatabaseKey(), user "0" and an empty language and
						// phrase.
						failedTranslation.DatabaseKey = TsResponseFormat.GetItemOrDefault(ref failedTranslationString, DatabaseKey());
						failedTranslation.UserID = TsResponseFormat.GetItemOrDefault(ref failedTranslationString, "0");
						failedTranslation.Language = TsResponseFormat.GetItemOrDefault(ref failedTranslationString, "");
						failedTranslation.Phrase = TsResponseFormat.GetItemOrDefault(ref failedTranslationString, "");

                        // ForceOldPlatform is passed as the module, and the app's current version
                        // is added to the request.
                        string response = SendHttpRequest(TsQuery.GenerateUrl("FailedTranslation", TsQuery.enmCoreModule.ForceOldPlatform, failedTranslation.DatabaseKey, failedTranslation.UserID,
                            new { Language = failedTranslation.Language, Phrase = failedTranslation.Phrase, Version = PlatformApplication.CurrentVersion }), false);
                        GeneralSuccessIdentifierCheck(response, "ProcessFailedTranslationsQueue");

						failedTranslationsFile.Delete();
					}
				}
			}
			catch(Exception ex)
			{
				QueueDiagnosticEmail(ex);
			}
		}

		/// <summary>
		/// Sends every pending NAC report through ReportCannotCompleteJob once the image queue gate
		/// passes.
		/// </summary>
		private static void ProcessNACReportQueue()
		{
			try
			{
				// NAC reports are held back until orderDependencyCheck passes for the image
				// directory.
				if(mbrOutgoingNACReportDirectory.Exists() && orderDependencyCheck(mbrOutgoingImageDirectory))
				{
					string[] nacFiles = mbrOutgoingNACReportDirectory.GetFiles();

					NACReport nacReport = null;
					PlatformFile nacFile = null;
					string nacString = null;

					foreach(string fileName in nacFiles)
					{
						nacReport = new NACReport();

						nacFile = new PlatformFile(fileName);
						nacFile.OpenTextFileForRead();
						nacString = nacFile.TextFileContents();
						nacFile.Close();

						// A blank file is deleted and the loop moves on without a request.
						if(string.IsNullOrWhiteSpace(nacString))
						{
							nacFile.Delete();
							continue;
						}

						// Nine fields are read in order, all kept as text; a missing one makes
						// GetItem fail and ends the pass with the file kept.
						nacReport.DatabaseKey = TsResponseFormat.GetItem(ref nacString);
						nacReport.UserID = TsResponseFormat.GetItem(ref nacString);
						nacReport.Reason = TsResponseFormat.GetItem(ref nacString);
						nacReport.Notes = TsResponseFormat.GetItem(ref nacString);
						nacReport.LegID = TsResponseFormat.GetItem(ref nacString);
						nacReport.TimeOnSite = TsResponseFormat.GetItem(ref nacString);
						nacReport.callNumbers = TsResponseFormat.GetItem(ref nacString);
						nacReport.callDurations = TsResponseFormat.GetItem(ref nacString);
						nacReport.callTimes = TsResponseFormat.GetItem(ref nacString);

						// The file is deleted only when ReportCannotCompleteJob returns true;
						// otherwise it stays for the next pass and the loop goes on to the next
						// file.
						if(ReportCannotCompleteJob(nacReport))
						{
							nacFile.Delete();
						}
					}
				}
			}
			catch(Exception ex)
			{
				QueueDiagnosticEmail(ex);
			}
		}

		/// <summary>
		/// This function should be called instead of deleting an outgoing file when a request to the server fails. The file is
		/// moved to the quarantine folder so that it is not lost silently.
		/// </summary>
		/// <param name="file"></param>
		/// <param name="logMessage"></param>
		/// <param name="reportError"></param>
		public static void QuarantineFile(PlatformFile file, string logMessage = "", bool reportError = true)
		{
			// The quarantine folder is created if it does not yet exist.
			PlatformDirectory quarantineDirectory = new PlatformDirectory(QuarantineFolder, TsDirectory.DirectoryFlag.CREATE_IF_NOT_EXISTS);
			PlatformFile movedFile = new PlatformFile(quarantineDirectory.Directory() + "/" + file.GetFileName());
			// A quarantined file of the same name is removed first so the move can't collide; the
			// newest copy replaces it.
			if(movedFile.Exists())
			{
				movedFile.Delete();
			}
			file.Move(movedFile.GetFullPathName());

			// For example, "a.jpg" quarantined with the message "x" gives "Outgoing file
			// quarantined. Filename a.jpg. Quarantine Reason: 'x.'"
			string notificationText = "Outgoing file quarantined. Filename " + file.GetFileName();

			if(!string.IsNullOrWhiteSpace(logMessage))
			{
				notificationText += ". Quarantine Reason: '" + logMessage + ".'";
			}

			TsLogger.LogGeneralLog(notificationText);

			// With reportError false the event is only logged and no diagnostic email is queued.
			if(reportError)
			{
				QueueDiagnosticEmail(new PlatformException(new Exception(notificationText)));
			}
		}

		#endregion

		#endregion
	}
}
