/*
 * Holds the server-communication and settings part of a static partial class. Request methods
 * build a URL with TsQuery.GenerateUrl, send it with SendHttpRequest and read replies item by item
 * with TsResponseFormat.GetItem, which consumes the response string passed by ref. Requests that
 * can wait, such as holiday requests, are written as files into outgoing directories, and
 * OutgoingDataQueueCount counts those files. Most getters only return static mbr fields held
 * elsewhere in the class, while the branding, photo-size and exception-limit members read
 * TsPersistentSettings directly. The server time from GetAssignedLegs or SycnLocalTimeWithServer
 * sets TsObject.LastClickTime and resyncs PlatformDateTime.
 */
using System;
using System.Linq;
using System.Threading;
using System.Globalization;
using Plugin.CurrentActivity;

namespace TelveTix
{
	public static partial class TsCommunications
	{

		#region Data Comms
		
		/// <summary>
		/// The reply is read in a fixed order: the leg count, then that many legs, then the server
		/// time. Each read removes its item from the shared response string, so reordering these
		/// calls would misparse every later field.
		/// </summary>
		public static TsStruct.LegStruct[] GetAssignedLegs()
		{
			string url = TsQuery.GenerateUrl("GetAssignedLegs", TsQuery.enmCoreModule.JobsRefresh, mbrDatabaseKey,
						   mbrUserID, new { IncludeLatestDynamicLegFlag = true, TsPersistentSettings.PinLoginValue }, 4, "", "");

			string response = TsCommunications.SendHttpRequest(url, true);

			// int.Parse throws if the first item is not a number, so a malformed reply reaches the
			// caller as an exception rather than as an empty array.
			int legCount = int.Parse(TsResponseFormat.GetItem(ref response));
			bool ResultIncludesLatestDynamicLegFlag = true;
			// The flag is passed by ref and loadJobData may change it, but its value is not read
			// again after this call.
			TsStruct.LegStruct[] Legs = TsJobData.loadJobData(ref response, legCount, ref ResultIncludesLatestDynamicLegFlag, true);
			long lastClickTime = long.Parse(TsResponseFormat.GetItem(ref response));
			TsObject.LastClickTime = new TsPlatform.PlatformDateTime(lastClickTime);
			// The same server tick value sets the stored last click time and resyncs the platform
			// clock, so both agree after a refresh.
			TsPlatform.PlatformDateTime.SyncWithServer(lastClickTime);
			return Legs;
		}


		/// <summary>
		/// The loop condition increments i before the body runs, so the body runs with i = 1 to 5.
		/// Each failure sleeps 100 ms, and the fifth failure rethrows. For example, four failures
		/// and then a success cost about 400 ms of sleeping and raise nothing.
		/// </summary>
		private static void setUserIDWithReTry(string userID)
		{
			for (int i = 0; i++ < 5;)
			{
				try
				{
					TsPersistentSettings.UserID.Value = userID;
					break;
				}
				catch (Exception)
				{
					if (i == 5)
						throw;
					Thread.Sleep(100);
				}

			}
		}

		/// <summary>
		/// Returns true on the first attempt whose request and parsing both succeed. Every failure,
		/// including the last one, sleeps 2000 ms, so the default two attempts can take about 4 s
		/// before returning false. A MaxAttempts of zero or less skips the loop and returns false
		/// at once.
		/// </summary>
		public static bool SycnLocalTimeWithServer(int MaxAttempts = 2)
		{
			for (int i = 0; i++ < MaxAttempts;)
			{
				try
				{
					// The Dummy parameter carries the current tick count, which makes each request
					// URL different from the one before.
					string URL = string.Format("{0}/CtmCurrentDateTime.aspx?DatabaseKey={1}&Dummy={2}",
										mbrUrl,
										DatabaseKey(),
										TsPlatform.PlatformDateTime.Now().Ticks());
					string response = TsCommunications.SendHttpRequest(URL, false);
					string LastClickTime = TsResponseFormat.GetItem(ref response);

					// A reply that cannot be parsed throws here or on the next line, so it lands
					// in the catch and counts as a failed attempt.
					TsObject.LastClickTime = new TsPlatform.PlatformDateTime(LastClickTime);
					TsPlatform.PlatformDateTime.SyncWithServer(long.Parse(LastClickTime));
					return true;
				}
				catch
				{
					TsPlatform.PlatformThread.Sleep(2000);
				}
			}
			return false;
		}
		

		/// <summary>
		/// Does nothing while outgoing data is disabled. Otherwise it writes the request type, date
		/// ticks, reason and user ID as one formatted line into a file named after the current tick
		/// count, where the outgoing queue picks it up.
		/// </summary>
		public static void QueueHolidayInterfaceReq(TsCommunications.enmHolidayReqTypes RequestType, TsPlatform.PlatformDateTime HolDate, string reason, int HolUserID)
		{
			if (!TsCommunications.OutgoingDataEnabled())
				return;
			string dataString = CtmFmt.WriteItem(RequestType.ToString(),
									 System.Convert.ToString(HolDate.Ticks()),
									 reason,
									 System.Convert.ToString(HolUserID));
			mbrOutgoingHolidayRequestDirectory.CreateIfNotExists();
			new TsPlatform.PlatformFile(string.Format("{0}/{1}.txt", mbrOutgoingHolidayRequestDirectory.Directory(), System.DateTime.Now.Ticks),
					false)
				.CreateTextFileAndOpenForWrite()
				.WriteLine(dataString)
				.Close();
		}

		/// <summary>
		/// Unlike the queued form, this sends at once and sends the date as a long date string
		/// instead of ticks. The server's reply is written back through responseText.
		/// </summary>
		public static void SendHolidayInterfaceReq(string requestType, TsPlatform.PlatformDateTime holDate, string reqReason, int holUserID, ref string responseText)
		{
			string url = TsQuery.GenerateUrl("HolidayInterfaceReq", TsQuery.enmCoreModule.Holiday, mbrDatabaseKey,
						   holUserID, new { requestType, holDate = holDate.ToLongDateString(), reqReason }, 0, "", "");
			TsCommunications.SendHttpRequest(url, ref responseText, false);
		}

		/// <summary>
		/// Uploads at most one signature, then sends the leg report and throws unless the reply
		/// contains the success identifier. POD is chosen when finish-complete is later than
		/// finish-on-site. POC is chosen when start-complete is later than start-on-site and
		/// finish-on-site is earlier than start-complete. For example, with start on-site 10, start
		/// complete 20, finish on-site 0 and finish complete 0, the POC is sent. When neither case
		/// holds, no file is uploaded, the signature fields go out empty and ImageCount stays 0.
		/// </summary>
		static void PxUpdateLegReport(string DatabaseKey,
									  int LegKey,
									  TsPlatform.PlatformDateTime StartOnSiteTimestamp,
									  TsPlatform.PlatformDateTime StartCompleteTimestamp,
									  TsPlatform.PlatformDateTime FinishOnSiteTimestamp,
									  TsPlatform.PlatformDateTime FinishCompleteTimestamp,
									  string PocString,
									  string PodString,
									  string SealNumber,
									  string ContainerNumber,
									  string Cab,
									  string Trailer,
									  string PocStatus,
									  string PodStatus,
									  bool AcceptedFlag,
									  int UserKey,
									  string Photos,
									  string DistanceTravelled,
									  string DistanceQuality,
									  string customerEmail,
									  string startBarcodes,
									  string finishBarcodes,
									  string pin,
									  string lat,
									  string lon,
									  string postSignatureFeedback,
									  string consolidatedLegs,
									  string marriedDBKey,
									  string marriedServer,
									  bool postScan = false)
		{
			string SignatureString = "";
			string SignatureField = "";
			int ImageCount = 0;
			string SignatureSubmitStatus = "";
			string PostScanFolder = "";
			// The tick count in this string goes both into the uploaded signature file name and
			// into the report URL.
			string AndroidPlatform = string.Format("{0}", DateTime.Now.Ticks);

			if (FinishCompleteTimestamp.Ticks() > FinishOnSiteTimestamp.Ticks())
			{
				SignatureString = PodString;
				SignatureField = "fldPodString";
				SignatureSubmitStatus = PodStatus;
			}
			else if ((StartCompleteTimestamp.Ticks() > StartOnSiteTimestamp.Ticks()) && (FinishOnSiteTimestamp.Ticks() < StartCompleteTimestamp.Ticks()))
			{
				SignatureString = PocString;
				SignatureField = "fldPocString";
				SignatureSubmitStatus = PocStatus;
			}


			if (!String.IsNullOrEmpty(SignatureField))
			{
				// The signature text is written to a tick-named temporary file in the
				// SignatureTemp directory, because UploadFile takes a file path rather than the
				// text.
				TsPlatform.PlatformFile TempSignatureFile = new TsPlatform.PlatformFile(new TsPlatform.PlatformDirectory("SignatureTemp").CreateIfNotExists().Directory() + TsPlatform.PlatformDateTime.Now().TicksAsString() + ".txt").CreateTextFileAndOpenForWrite().WriteLine(SignatureString).Close();
				try
				{
					bool UseNewPlatform = TsQuery.shouldUseNewPlatform(TsQuery.enmCoreModule.JobsUpdate);
					if (TsDebugSettings.DebugEnabled(TsDebugSettings.DebugModule.FileUpload))
						TsLogger.LogGeneralLog("Calling UploadFile() from PxUpdateLegReport()");
					if (UseNewPlatform)
					{
						// The new-platform file name prefers marriedDBKey over DatabaseKey and
						// adds the leg key, the field name, the postScan flag and the tick string,
						// so repeated uploads for one leg get different names. The old-platform
						// name only concatenates key, leg and field: for example, key "K" with leg
						// 12 gives "K12fldPodString.sig".
						mbrCommunicationPlatform.UploadFile(TsPersistentSettings.Server.Value, mbrUrl + "/Signatures/PODS/",
										string.Format("{0}_{1}_{2}_{3}_{4}.sig", marriedDBKey ?? DatabaseKey, LegKey, SignatureField, postScan, AndroidPlatform),
									TempSignatureFile.GetFullPathName(),
									ref ImageCount,
									UseNewPlatform,
									marriedDBKey,
									marriedServer
									);
					}
					else
						mbrCommunicationPlatform.UploadFile(TsPersistentSettings.Server.Value, mbrUrl + "/Signatures/",
											  DatabaseKey + LegKey + SignatureField + ".sig",
											  TempSignatureFile.GetFullPathName(),
											  ref ImageCount,
											  TsQuery.shouldUseNewPlatform(TsQuery.enmCoreModule.JobsUpdate), null, null);

				}
				catch (Exception)
				{
					// The temporary file is removed before rethrowing, so a failed upload leaves
					// no file behind and the report URL is never sent.
					TempSignatureFile.Delete();
					throw;
				}
				TempSignatureFile.Delete();
			}
			// PostScanFolder is always empty here. The last argument routes the request to
			// marriedServer.
			string url = TsQuery.GenerateUrl("UpdateLegReport", TsQuery.enmCoreModule.JobsUpdate, DatabaseKey,
						   UserKey, new { LegKey, StartOnSiteTimestamp, StartCompleteTimestamp,
						   FinishOnSiteTimestamp, FinishCompleteTimestamp,
						   SignatureField, ImageCount, SealNumber, ContainerNumber, Cab, Trailer,
						   SignatureSubmitStatus, AcceptedFlag, PostScanFolder, Photos,
						   DistanceTravelled, DistanceQuality, customerEmail,
						   startBarcodes, finishBarcodes, lat, lon, postSignatureFeedback,
						   pin, postScan, AndroidPlatform, consolidatedLegs, marriedDBKey }, 3, "", marriedServer);


			// Pipe characters in the reply are replaced with dashes before it is checked and
			// possibly placed in an exception message.
			string UpdateLegReportResult = TsCommunications.SendHttpRequest(url, false).Replace("|", "-");

			GeneralSuccessIdentifierCheck(UpdateLegReportResult, "PxUpdateLegReport");

		}


		/// <summary>
		/// Two status reports are sent in one request, with their fields suffixed 1 and 2. The text
		/// message flag sent is the value from before this reply is handled.
		/// </summary>
		static void PxUpdateStatusReport(string DatabaseKey,
										 int UserKey,
										 TsStruct.UserStatusReportStruct StatusReport1,
										 int statusreport1Count,
										 TsStruct.UserStatusReportStruct StatusReport2,
										 long totalDataUsed,
										 long zenvitecDataUsage,
										 bool DeviceLocked,
										 string IMSI,
										 string IMEI,
										 string jobNumber, string pin)
		{
			// Each GPS status string is split on '&'. The first part is the status, and the second
			// part, with "Diag=" removed, is the diagnostic. For example, "OK&Diag=5" gives status
			// "OK" and diagnostic "5". The diagnostic is only read when the status part is longer
			// than one character.
			string GPRSStatus1 = "", GPRSDiag1 = "", GPRSStatus2 = "", GPRSDiag2 = "";
			// If a status string is null or has no '&' part, the exception is swallowed, and any
			// fields not yet assigned stay empty. The report is still sent.
			try
			{


				string[] PUSplit = StatusReport1.fldGpsStatus.Split('&');
				string[] SUSplit = StatusReport2.fldGpsStatus.Split('&');
				GPRSStatus1 = PUSplit[0];
				GPRSStatus2 = SUSplit[0];
				if (GPRSStatus1.Length > 1) GPRSDiag1 = PUSplit[1].Replace("Diag=", "");
				if (GPRSStatus2.Length > 1) GPRSDiag2 = SUSplit[1].Replace("Diag=", "");
			}
			catch { }




			string url = TsQuery.GenerateUrl("UpdateStatusReport", TsQuery.enmCoreModule.TrackingAndMessaging, DatabaseKey,
						   UserKey, new { Timestamp1 = StatusReport1.fldReportTimestamp.Ticks(),
						   LegInProgress1_1 = StatusReport1.fldLegInProgress1,
						   EstimatedLegInProgress1 = StatusReport1.fldEstimatedLegInProgress,
						   LegInProgress2_1 = StatusReport1.fldLegInProgress2, TachoState1 = StatusReport1.fldTachoState.Value,
						   GPRSStatus1, GPRSDiag1,
						   Latitude1 = StatusReport1.fldLatitude, Longitude1 = StatusReport1.fldLongitude, Accuracy1 = StatusReport1.fldAccuracy,
						   SatelliteStatus1 = StatusReport1.fldSatelliteStatus, Direction1 = StatusReport1.fldDirection,
						   Speed1 = StatusReport1.fldSpeed, Timestamp2 = StatusReport2.fldReportTimestamp.Ticks(),
						   LegInProgress1_2 = StatusReport2.fldLegInProgress1,
						   EstimatedLegInProgress2 = StatusReport2.fldEstimatedLegInProgress,
						   LegInProgress2_2 = StatusReport2.fldLegInProgress2, TachoState2 = StatusReport2.fldTachoState.Value,
						   GPRSStatus2, GPRSDiag2,
						   Latitude2 = StatusReport2.fldLatitude, Longitude2 = StatusReport2.fldLongitude, Direction2 = StatusReport2.fldDirection,
						   Speed2 = StatusReport2.fldSpeed, TextMessageReceived = mbrTextMessageReceived,
						   statusreport1Count, totalDataUsed, zenvitecDataUsage, DeviceLocked = DeviceLocked.ToString(),
						   IMSI, IMEI,
						   // include distances
						   DistanceToday1 = StatusReport1.DistanceToday, DistanceQualityToday1 = StatusReport1.DistanceQualityToday, DistanceLeg1 = StatusReport1.DistanceLeg, DistanceQualityLeg1 = StatusReport1.DistanceQualityLeg,
						   DistanceToday2 = StatusReport2.DistanceToday, DistanceQualityToday2 = StatusReport2.DistanceQualityToday, DistanceLeg2 = StatusReport2.DistanceLeg, DistanceQualityLeg2 = StatusReport2.DistanceQualityLeg,GMTOffset = TsUtils.toString(GMTOffset)
						   , TsPlatform.PlatformPowerStatus.ChargePercentage
						   , pin, jobNumber
						   , LocationPermission = new TsPlatform.PlatformPermissions().hasPermission(Plugin.Permissions.Abstractions.Permission.Location)
						   , LocationSettingsStatus = TsPlatform.PlatformGps.getLocationSettingsStatus().ToString()
						   , GpsStatus = TsPlatform.PlatformGps.getGpsStatus().ToString()
						   , NetworkStatus = TsPlatform.PlatformGps.getNetworkStatus().ToString()
						   , PowerSavingMode = TsPlatform.PlatformPowerStatus.GetPowerSavingMode().ToString()
                            , VehicleEmpty = TsPersistentSettings.VehicleEmpty.Value }, 2, "", "");

			string UpdateStatusReportResult = TsCommunications.SendHttpRequest(url, false);
			// The reply may carry a message. HandleResponseMessage updates mbrTextMessageReceived
			// by ref before HandleMessage acts on the updated value.
			TsMessaging.HandleResponseMessage(UpdateStatusReportResult, ref mbrTextMessageReceived);
			TsMessaging.HandleMessage(mbrTextMessageReceived, true);
		}
		#endregion Data Comms

		

		public static bool NoDataSentForSomeTime()
		{
			// True once more than 45 minutes have passed since LastSuccessfulSendTime.
			return TsPlatform.PlatformDateTime.Now().Subtract(LastSuccessfulSendTime).TotalMinutes() > 45;
		}


		/// <summary>
		/// Uses a flat approximation: the latitude difference and the longitude difference, scaled
		/// by the cosine of the first point's latitude, are combined by Pythagoras and multiplied
		/// by 6076 × 60. For example, a latitude change of 0.001 degrees with the same longitude
		/// gives 0.001 × 364560 = 364.56.
		/// </summary>
		static double Distance(double XLat, double XLon, double YLat, double YLon)
		{

			double cosXLon = Math.Cos((XLat * Math.PI) / 180.0);

			double Dist;

			Dist = Math.Pow(XLat - YLat, 2);
			Dist += Math.Pow((XLon - YLon) * cosXLon, 2);
			Dist = Math.Sqrt(Dist) * 6076 * 60;

			return Dist;

		}

		/// <summary>
		/// The new coordinates arrive as strings holding millionths of a degree and are divided
		/// down to degrees: "51500000" becomes 51.5. The old coordinates must already be in
		/// degrees. Text that is not numeric makes double.Parse throw to the caller.
		/// </summary>
		static void FixTachoState(double OldLatitude, double OldLongitude, string NewLatitude, string NewLongitude, ref TsTimeManagement.enmTachoStates TachoState)
		{
			// a movement during a rest state equals a drive state
			double newLat = (double.Parse(NewLatitude, CultureInfo.InvariantCulture)) / 1000_000;
			double newLon = (double.Parse(NewLongitude, CultureInfo.InvariantCulture)) / 1000_000;

			double dist = Distance(OldLatitude, OldLongitude, newLat, newLon);
			// A state value of 2 becomes 1 only when the distance is over 250. The 0.001-degree
			// move above (364.56) qualifies.
			if (dist > 250 && TachoState.Value == 2)
			{
				TachoState = new TsTimeManagement.enmTachoStates(1);
			}

		}

		/// <summary>
		/// Sets the current active users ID, call this if the user ID has changed 
		/// </summary>
		public static void SetUserID(int ID)
		{
			// Only changes the in-memory ID used to build requests. Unlike setUserIDWithReTry, it
			// does not write TsPersistentSettings.UserID.
			mbrUserID = ID;
		}


		#region request response handlers
		public static string[] GetUnlockedApps()
		{
			// Returns the field's own array, so a caller that changes an element changes the
			// stored list too.
			return mbrUnlockedApps;
		}

		public static bool FuelGaugeEnabled()
		{
			return mbrFuelGaugeEnabled;
		}

		public static bool IsPrivilegedUser()
		{
			return mbrIsPrivilegedUser;
		}

		public static bool ForceCorrectOdometerEntry()
		{
			return mbrForceCorrectOdoEntry;
		}

		public static bool PromptForTrailer()
		{
			return mbrPromptForTrailer;
		}

		public static bool PromptForRegistration()
		{
			return mbrPromptForRegistration;
		}

		public static bool LogonToAccessContactsEnabled()
		{
			return mbrLogonToAccessContacts;
		}

		public static bool OneCollectionAtATime()
		{
			return mbrOneCollectionAtATime;
		}

		public static string VehicleType()
		{
			return mbrVehicleType;
		}


		/// <summary>
		/// Queues a logoff report for the current session, deletes the session file, marks the user
		/// logged off and updates the tracking timestamps. It can also soft reset the device and
		/// close open screens. Any exception is swallowed, so the method returns true even if some
		/// steps did not run.
		/// </summary>
		public static bool PerformAutoLogoff(bool softreset, bool isFromDriverAlert = false)
		{
			TsPlatform.PlatformTimeSpan elapsedTime = TsPlatform.PlatformDateTime.Now().Subtract(new TsPlatform.PlatformDateTime(TsPersistentSettings.LogonTimestamp.Value));
			int OdoReading = 0;
			// If the stored logon odometer cannot be parsed, OdoReading stays 0. The same value is
			// sent as both the corrected mileage and the reading.
			int.TryParse(TsPersistentSettings.LogonOdometer.Value, out OdoReading);
			int CorrectMileage = OdoReading;
			bool AutoLogoffFlag = false;






			try
			{

				// The five zero time spans fill the report's duration arguments, so only the time
				// elapsed since logon is reported.
				QueueLogoffReport(TsPlatform.PlatformDateTime.Now(),
								  elapsedTime,
								  new TsPlatform.PlatformTimeSpan(0),
								  new TsPlatform.PlatformTimeSpan(0),
								  new TsPlatform.PlatformTimeSpan(0),
								  new TsPlatform.PlatformTimeSpan(0),
								  new TsPlatform.PlatformTimeSpan(0),
								  CorrectMileage,
								  OdoReading,
								  TsPersistentSettings.PumpFuel.Value,
								  TsPersistentSettings.BulkFuel.Value,
								  TsPersistentSettings.OtherFuel.Value,
								  TsPersistentSettings.PumpOdo.Value,
								  TsPersistentSettings.BulkOdo.Value,
								  TsPersistentSettings.OtherOdo.Value,
								  AutoLogoffFlag, "", "", "", "",
								  "AutoLogoff", "");

				TsLogger.LogGeneralLog("Auto logoff hour is set to " + mbrAutoLogoffHour);

				TsLogger.LogGeneralLog("Deleting session file");
				TsPlatform.PlatformFile SessionFile = new TsPlatform.PlatformFile("CtrTsSession.txt");
				// Auto logon and the stored PIN are cleared only when the session file existed.
				// Without the file, those settings are left as they were.
				if (SessionFile.Exists())
				{
					SessionFile.Delete();
					TsPersistentSettings.AutoLogon.Value = "No";
					TsPersistentSettings.PinLoginValue.Value = "";

				}
				if (!SessionFile.Exists())
					TsLogger.LogGeneralLog("Session file deleted");
				else
					TsLogger.LogGeneralLog("Failed to delete session file");
				TsLogonFlag.LoggedOn = false;
				TsLogger.LogGeneralLog("Auto logoff performed");
				TsLogger.CommitLogs();

				// The stored continuous-tracking logon timestamp and the minimum duration are
				// reset only once the minimum tracking duration is reached. The logoff time is
				// stored either way.
				if (TsContinuousTracking.UpdateMinimumTrackingDurationReached())
				{
					TsContinuousTracking.DeleteContinuousTrackingLogonTimestamp();
					TsContinuousTracking.ResetMinimumTrackingDuration();
				}
				TsContinuousTracking.StoreLogoffTimestamp(DateTime.Now);

				if (softreset)
				{
					new TsPlatform.PlatformPowerStatus().SoftReset();
				}

				if (isFromDriverAlert)
				{
					// close all screens during autologoff, at this point user will either be in job list, stats tab, contacts tab or slert tab

					for (int irptr=0; irptr<20; irptr++)
					{
						if (TsForm.CurrentForm is frmMainMenu ||
							TsForm.CurrentForm is frmTop)
						{
							break;
						}

						// The type is matched by its full name. A selection form gets dialog
						// result 5 before closing.
						if (TsForm.CurrentForm.GetType().FullName == "TelveTix.TsSelectionForm")
						{
							TsForm.CurrentForm.SetDialogResult(5);
						}

						TsForm.CurrentForm.Close();
					}

					if(TsDebugSettings.DebugEnabled(TsDebugSettings.DebugModule.AutoLogoff))
                    {
						TsLogger.LogGeneralLog("AutoLogoff Debug : Current Form = " + TsForm.CurrentForm?.ToString());
                    }


					// If the main menu is left on top, it is closed quietly and the top-level form
					// is shown instead.
					if (TsForm.CurrentForm is frmMainMenu)
					{
						TsForm.CurrentForm.CloseQuietly();
						TsForm.TopLevelForm.Show();
					}

				}
			}
			catch
			{

			}

			return true;
		}

		public static string Disclaimer()
		{
			return mbrDisclaimer;
		}

		/// <summary>
		/// Returns false unless the lockdown app is the home screen. On Android, the stored setting
		/// applies only below SDK version 14; other devices return the setting directly.
		/// </summary>
		public static bool CheckForVoice()
		{
			if (!TsPlatform.PlatformDeviceDetails.LockdownIsHomeScreen())
			{
				return false;
			}

			if (TsPlatform.PlatformDeviceDetails.DeviceIsAndroid())
			{
				return TsPlatform.PlatformDeviceDetails.getSDKVersion() < 14 ? mbrCheckForVoices : false;
			}
			else
			{
				return mbrCheckForVoices;
			}

		}

		/// <summary>
		/// A job that lists Scan among its POD methods enables scanning on its own. Otherwise
		/// scanning is enabled only when the scan parameters are not blank.
		/// </summary>
		public static bool DocumentScanningEnabled(TsPlatform.PlatformArrayList<frmOnSite.enmPODMethod> JobSpecificPODTypes = null)
		{
			if (JobSpecificPODTypes != null)
			{
				foreach (frmOnSite.enmPODMethod eSup in JobSpecificPODTypes)
				{
					if (eSup == frmOnSite.enmPODMethod.Scan)
					{
						return true;
					}
				}
			}
			return !string.IsNullOrWhiteSpace(mbrScanParameters);
		}

		public static string ScanParameters()
		{
			return mbrScanParameters;
		}

		public static bool HideTachoButton()
		{
			return mbrHideTachoButton;
		}

		public static bool GPSModuleEnabled()
		{
			return mbrGpsModuleEnabled;
		}

		public static bool TrackingModuleEnabled()
		{
			return mbrTrackingModuleEnabled;
		}

		public static bool MaintenanceModuleEnabled()
		{
			return mbrMaintenanceModuleEnabled;
		}




		public static bool LogoffCheckEnabled()
		{
			return !string.IsNullOrEmpty(mbrLogoffCheckMessage);
		}

		public static string GetLogoffCheckMessage()
		{

			return mbrLogoffCheckMessage;
		}

		public static string GetLogoffCheckNoResponse()
		{

			return mbrLogoffCheckNoResponse;
		}

		public static int dailyExceptionLimit()
		{
			return mbrDailyExceptionLimit;
		}

		private static bool DailyExceptionLimitReached()
		{
			// A limit above 100 is replaced by 30.
			int DailyExceptionLimit = mbrDailyExceptionLimit > 100 ? 30 : mbrDailyExceptionLimit;
			// The persisted log holds '~'-separated tick values, oldest first, because
			// IncrementSentExceptionsCount appends to the end.
			string[] LogEntries = TsPersistentSettings.DailyExceptionLimitLog.Value.Split('~');

			// Splitting an empty log yields one empty entry, which is treated as no entries.
			if (string.IsNullOrWhiteSpace(LogEntries[0]))
				LogEntries = new string[0];


			if (LogEntries.Length > 0)
			{
				TsPlatform.PlatformDateTime EntryTimeStamp = new TsPlatform.PlatformDateTime(long.Parse(LogEntries[0]));
				// The whole log is cleared once its oldest entry is 24 hours old, so counting
				// starts again from zero. This is a fixed window that starts at the first entry,
				// not a rolling one.
				if (TsPlatform.PlatformDateTime.Now().Subtract(EntryTimeStamp).TotalHours() >= 24)
				{
					TsPersistentSettings.DailyExceptionLimitLog.Value = "";
					return false;
				}
			}
			// For example, with a limit of 3 and three entries all inside the window, the limit
			// counts as reached.
			return (LogEntries.Length >= DailyExceptionLimit);
		}


		/// <summary>
		/// Starts the log with a single tick value when it is blank; otherwise it appends "~" and
		/// the current ticks, keeping the oldest entry first.
		/// </summary>
		private static void IncrementSentExceptionsCount()
		{
			string DailyExceptionLimitLog = TsPersistentSettings.DailyExceptionLimitLog.Value;
			if (string.IsNullOrWhiteSpace(DailyExceptionLimitLog))
				DailyExceptionLimitLog = TsPlatform.PlatformDateTime.Now().TicksAsString();
			else
				DailyExceptionLimitLog += "~" + TsPlatform.PlatformDateTime.Now().Ticks().ToString();

			TsPersistentSettings.DailyExceptionLimitLog.Value = DailyExceptionLimitLog;
		}

		public static bool NumericTicketEntry()
		{
			return mbrNumericTicketEntry;
		}

		public static bool HideBulkAndOtherFuel()
		{
			return mbrHideBulkAndOtherFuel;
		}

		public static bool ShowFuelCardEntry()
		{
			return mbrShowFuelCardEntry;
		}



		public static string[] NightOutMessageOptions()
		{
			return mbrNightOutMessageOptions;
		}

		public static string NightOutButtonHeader()
		{
			return mbrNightOutButtonHeader;
		}
		public static bool ShowAccidentClaimForm()
		{
			return mbrShowAccidentClaimForm;
		}

		public static string TrailerLegend()
		{
			// Falls back to "Trailer" when no legend is set.
			return (string.IsNullOrEmpty(mbrTrailerLegend) ? "Trailer" : mbrTrailerLegend);
		}

		public static bool ExpensesEntryIsMandatory()
		{
			return mbrMandatoryExpensesEntry;
		}

		public static bool FuelEntryIsMandatory()
		{
			return mbrMandatoryFuelEntry;
		}
		public static string FuelName(int index)
		{
			// The index is 1-based, so 1 returns the first name, and 0 or a value past the end
			// throws.
			return mbrFuelNames[index - 1];
		}
		public static string DefaultNACContact()
		{
			return mbrDefaultNACContact;
		}


		public static bool isInJobPreviewMode()
		{
			// This value is one of those OutgoingDataEnabled rejects, so preview mode never sends
			// outgoing data.
			return TsPersistentSettings.LogonOdometer.Value == "25";
		}

		public static bool OutgoingDataEnabled()
		{
			// Outgoing data is blocked when either the logon odometer or the ghost mode setting
			// holds one of two specific literal values.
			bool enabled = TsPersistentSettings.LogonOdometer.Value != "23" && TsPersistentSettings.LogonOdometer.Value != "25"
						 && TsPersistentSettings.GhostMode.Value != "23" && TsPersistentSettings.GhostMode.Value != "25";
			return enabled;
		}

		public static bool DistanceTrackingEnabled()
		{
			return mbrDistanceTrackingSetting > 0;
		}

		public static bool DistanceTrackingLoggingEnabled()
		{
			return mbrDistanceTrackingLogging;
		}
		public static int GPSInterval()
		{

			// The setting is in seconds and the result in milliseconds: 30 gives 30000. A setting
			// of zero or less gives 10000.
			return mbrDistanceTrackingSetting > 0 ? mbrDistanceTrackingSetting * 1000 : 10000;

		}

		public static int ShowGPSAlertAfter
		{
			get
			{
				// Integer arithmetic: intervals up to 25 s give 5. A 30 s interval gives 5 + 90/50
				// = 6, and a 50 s interval gives 5 + 150/50 = 8.
				int GPSIntervalInSeconds = GPSInterval() / 1000;

				//for some reason, the location can take *much* longer to update if the distance tracking interval is over 25 seconds
				//this was noticed on the 220GTi
				if (GPSIntervalInSeconds > 25)
					return 5 + ((GPSIntervalInSeconds * 3) / 50);
				else
					return 5;
			}
		}

		public static bool NACContactisMandatory()
		{
			return mbrNACContactMandatory;
		}
		public static string PostJobCompletionChecksTitle()
		{
			return mbrPostJobCompletionChecksTitle;
		}
		public static string PostJobCompletionSignatoryTitle()
		{
			return mbrPostJobCompletionSignatoryTitle;
		}

		public static bool CachedLogonFlag()
		{
			return mbrCachedLogonFlag;
		}

		public static bool HasRefreshedJobs()
		{
			return mbrHasRefreshedJobs;
		}

		public static void FlagJobsRefreshed()
		{
			mbrHasRefreshedJobs = true;
		}

		public static bool EquipmentChecksEnabled()
		{
			return mbrEnableEquipmentChecks > 0;
		}

		public static bool AndroidSpecificChecksEnabled()
		{
			return mbrAndroidSpecificChecks && TsPlatform.PlatformDeviceDetails.DeviceIsAndroid();
		}

		public static bool HidePODButton()
		{
			return mbrHidePODButton;
		}

		public static bool HideStatusButton()
		{
			return mbrHideStatusButton;
		}


		public static string POALegend()
		{

			// A null DriverFolder counts as empty, and the match on "personal" ignores case.
			return (DriverFolder??"").ToLower().Contains("personal") ? "Personal" : "POA";

		}

		public static bool isDLSVehicle()
		{
			// Requires an exact database key and a last driver folder that starts, ignoring case,
			// with a set prefix followed by a space.
			return DatabaseKey() == "DFDSLOG" && TsPersistentSettings.LastDriverFolder.Value.ToUpper().StartsWith("DLS ");
		}


		public static string DriverFolder { get; private set; }

		public static bool CanSendLargeFiles()
		{
			return true;
		}

		public static bool isUsingVehicleBasedResourceAssignment()
		{
			// A null logon name means vehicle-based assignment is not in use.
			if (TsPersistentSettings.LogonFullName.Value == null) return false;
			string personalVehicleID = TsPersistentSettings.LogonFullName.Value.ToLower();
			// The sample string's length sets the limit at 15 characters. A lower-cased name of 15
			// characters or fewer that ends in " driver" matches; a longer one does not.
			int minLength = "RV52 FEH driver".Length;
			return personalVehicleID.EndsWith(" driver") && personalVehicleID.Length <= minLength;
		}

		public static bool isSubContractor
		{
			get
			{
				// Trailing spaces are trimmed and case is ignored, so "Acme sub " matches.
				return TsPersistentSettings.Company.Value.Trim().ToUpper().EndsWith(" SUB");
			}
		}

		#endregion

		private static bool GeneralSuccessIdentifierCheck(string response, string method = "", bool throwException = true)
		{
			// Only checks that the identifier appears somewhere in the reply. With throwException
			// false, a missing identifier returns false instead of throwing an exception that
			// includes the method name and the reply.
			if (!response.Trim().Contains(GENERAL_SUCCESS_IDENTIFIER))
			{
				if (!throwException)
					return false;
				else
					throw new Exception(method + " error. Success identifier not found in message: " + response);
			}
			return true;
		}


		public static int OutgoingDataQueueCount()
		{

			// Adds up the files waiting in every outgoing directory, counting only .jpg files in
			// the image directory, plus the in-memory status report queue.
			return
			TsDirectory.getFileCount(mbrOutgoingImageDirectory, "*.jpg") +
			TsDirectory.getFileCount(mbrOutgoingLegReportDirectory) +
			TsDirectory.getFileCount(mbrOutgoingLogonReportDirectory) +
			TsDirectory.getFileCount(mbrOutgoingLogoffReportDirectory) +
			TsDirectory.getFileCount(mbrOutgoingDefectReportDirectory) +
			TsDirectory.getFileCount(mbrOutgoingVehicleOkReportDirectory) +
			TsDirectory.getFileCount(mbrOutgoingVehicleChecksDirectory) +
			TsDirectory.getFileCount(mbrOutgoingLateAdviceDirectory) +
			TsDirectory.getFileCount(mbrOutgoingDelayAdviceDirectory) +
			TsDirectory.getFileCount(mbrOutgoingHolidayRequestDirectory) +
			TsDirectory.getFileCount(mbrOutgoingMessageDirectory) +
			TsDirectory.getFileCount(mbrOutgoingMessageReadReceiptDirectory) +
			TsDirectory.getFileCount(mbrOutgoingNACReportDirectory) +
			TsDirectory.getFileCount(mbrOutgoingAccidentClaimDirectory) +
			TsDirectory.getFileCount(mbrOutgoingFilesDirectory) +
			TsDirectory.getFileCount(mbrOutgoingPostScanDirectory) +
			mbrStatusReportQueue.size() +
            TsDirectory.getFileCount(mbrAdjustSequenceNumberDirectory) +
			TsDirectory.getFileCount(mbrFailedTranslationsDirectory);
		}

		/// <summary>
		/// Calculates the difference between the local time and UTC as a double. France will be 1, India 5.5.
		/// </summary>
		public static double GMTOffset
		{
			// If the offset cannot be read, a diagnostic email is queued and 0 is returned, so
			// callers always get a number.
			get
			{
				try
				{
					TimeSpan offset = TimeZoneInfo.Local.GetUtcOffset(DateTime.Now);
					return offset.TotalHours;
				}
				catch (Exception ex)
				{
					QueueDiagnosticEmail(new TsPlatform.PlatformException(ex, "GTMOffset calculation failuer"));
					return 0.0;
				}
			}
		}

		public static bool PreciseFuelEntryEnabled()
		{
			return mbrPreciseFuelEntryEnabled;
		}

		/// <summary>
		/// Checks for the specific delay identifier
		/// </summary>
		public static bool responseIsDelay(string response)
		{
			// Unlike the success check, the trimmed reply must equal the delay identifier exactly.
			return (response.Trim() == GENERAL_DELAY_IDENTIFIER);
		}

		static string urlEncode(string str)
		{
			// Encodes only '#' and '&', for example "a#b&c" becomes "a%23b%26c". Other reserved
			// characters pass through unchanged.
			return str.Replace("#", "%23").Replace("&", "%26");

		}
		public static bool ScanTicketEntryEnabled { get; private set; }



		/// <summary>
		/// Sets the server address to be used for new platform requests
		/// </summary>
		/// <param name="serverAddress">
		/// enter the server address excluding the handlers.ashx section
		/// </param>
		static void setNewPlatformServer(string serverAddress)
		{
			// Stores the address persistently, and other code reads it back from
			// TsPersistentSettings.NPServer.
			TsPersistentSettings.NPServer.Value = serverAddress;
		}

		public static int PhotoHeight
		{
			get
			{
				try
				{
					// A stored height of 300 or less, or one that cannot be read, falls back to
					// the default.
					int height = TsPersistentSettings.PhotoPodCamHeight.IntValue;
					if (height > 300)
					{
						return height;
					}
				}
				catch { }

				return DEFAULT_IMAGE_HEIGHT;
			}
		}

		public static int PhotoWidth
		{
			get
			{
				try
				{
					// Same rule as PhotoHeight: widths above 300 are used, anything else gives the
					// default.
					int width = TsPersistentSettings.PhotoPodCamWidth.IntValue;
					if (width > 300)
					{
						return width;
					}
				}
				catch { }

				return DEFAULT_IMAGE_WIDTH;
			}
		}


		public static int PhotoSizeAccidentPhoto
		{
			get
			{
				return DEFAULT_ACCIDENT_IMAGE_SIZE;
			}
		}

		public static string AppName
		{
			get
			{
				string name = TsPersistentSettings.AppName.Value;
				// A blank stored name falls back to the platform application name.
				return (string.IsNullOrWhiteSpace(name) ? TsPlatform.PlatformApplication.AppName : name);
			}
		}
		public static string Logo
		{
			get
			{
				string logo = TsPersistentSettings.Logo.Value;
				// With no stored logo, the package name with dots replaced by underscores is used:
				// "com.x.y" gives "logo_com_x_y.png".
				return "logo_" + (string.IsNullOrWhiteSpace(logo) ? TsPlatform.PlatformApplication.PackageName.Replace('.', '_') : TsPersistentSettings.Logo.Value) + ".png";
			}
		}

		public static TsPlatform.PlatformColor BackgroundColor
		{
			get
			{
				try
				{
					// The setting is expected as "R-G-B", for example "10-20-30". A missing or
					// non-numeric part, or a null setting, gives black.
					string[] rgb = TsPersistentSettings.BackgroundColor.Value.Split('-');
					return new TsPlatform.PlatformColor(Convert.ToInt32(rgb[0]), Convert.ToInt32(rgb[1]), Convert.ToInt32(rgb[2]));
				}
				catch (Exception)
				{
					return new TsPlatform.PlatformColor( 0, 0, 0);
				}
			}
		}

		public static TsPlatform.PlatformColor BarColor
		{
			get
			{
				try
				{
					string[] rgb = TsPersistentSettings.SplashScreenBarColor.Value.Split('-');
					return new TsPlatform.PlatformColor(Convert.ToInt32(rgb[0]), Convert.ToInt32(rgb[1]), Convert.ToInt32(rgb[2]));
				}
				catch (Exception)
				{
					// If the stored bar colour cannot be parsed, the fallback is black when the
					// package name contains a set marker and white otherwise.
					bool packageIsBRARADEX = TsPlatform.PlatformApplication.PackageName.ToUpper().Contains("BRARADEX");
					return (packageIsBRARADEX ? new TsPlatform.PlatformColor(0, 0, 0) : new TsPlatform.PlatformColor(255, 255, 255));
				}
			}
		}



		public static void LogLegResults(TsStruct.LegStruct[] Legs)
		{
			try
			{
				// The file name records whether the leg refresh used the new platform (NP) or the
				// old one (OP), followed by a timestamp to the second.
				string platformUsed = TsQuery.shouldUseNewPlatform(TsQuery.enmCoreModule.JobsRefresh) ? "NP" : "OP";
				TsPlatform.PlatformFile LogFileLegs = new TsPlatform.PlatformFile("\\Logs\\Leg Data\\" + platformUsed + "_" + TsPlatform.PlatformDateTime.Now().FormatToString("yyyy_MM_dd_HH-mm-ss") + ".txt");
				LogFileLegs.CreateTextFileAndOpenForWrite();
				foreach (TsStruct.LegStruct x in Legs)
				{
					LogFileLegs.Write(x.ToString());
				}
				LogFileLegs.WriteLine("\nTotal Legs : " + Legs.Length);
				LogFileLegs.Close();
			}
			catch (Exception ex)
			{
				TsLogger.LogGeneralLog("Something went wrong in TsCommunications.logLegResults(). Exception Message : " + ex.Message + " \n Trace : " + ex.StackTrace + " \n Full Exception : " + ex.ToString());
				TsLogger.LogException(new TsPlatform.PlatformException(ex, "Something went wrong in TsCommunications.logLegResults(). Reported in General Log."));
			}
		}

		/// <summary>
		/// Downloads a comma-separated list of icons from the new-platform server into a cleared
		/// IconsTemp directory, then replaces the Icons directory with it. Returns false for empty
		/// input, a failed move or any exception. Returns true otherwise, even when nothing was
		/// downloaded.
		/// </summary>
		private static bool DownloadCustomIcons(string customIcons)
		{
			try
			{
				if (string.IsNullOrEmpty(customIcons))
				{
					return false;
				}

				string DownloadPath = "";
				string ToSavePath = "";
				string fileExtension = "";
				string[] Icons = new string[0];
				TsPlatform.PlatformCommunication CommObj = new TsPlatform.PlatformCommunication();
				TsLogger.LogGeneralLog("Attempting to download Custom Icons");
				Icons = customIcons.Split(',');
				TsLogger.LogGeneralLog($"Icons count : {Icons.Count()}");
				string NPServerAddr = TsPersistentSettings.NPServer.Value;

				TsPlatform.PlatformDirectory ProperIconPath = new TsPlatform.PlatformDirectory("Icons");
				TsPlatform.PlatformDirectory IconPath = new TsPlatform.PlatformDirectory("IconsTemp");

				if (IconPath.Exists())
				{
					IconPath.DeleteNonEmptyDir();
				}
				IconPath.CreateIfNotExists();

				foreach (string Icon in Icons)
				{
					// The local file name is the text after the first '-' with ".hd" removed:
					// "12-truck.hd.png" becomes "truck.png". Names without '-' keep the whole
					// entry.
					if (Icon.IndexOf('-') != -1)
						fileExtension = Icon.Substring(Icon.IndexOf('-') + 1);
					else
						fileExtension = Icon;

					fileExtension = fileExtension.Replace(".hd", "");

					DownloadPath = NPServerAddr + "/Icons/" + Icon;
					ToSavePath = IconPath.FullName + "/" + fileExtension;
					TsLogger.LogGeneralLog("Starting download of : " + DownloadPath);
					CommObj.GetFileFromServer(DownloadPath, ToSavePath);
					TsLogger.LogGeneralLog("Download complete saved in : " + ToSavePath);
				}

				// The existing icons are replaced only when at least one file arrived, so a
				// download that yields nothing leaves them in place.
				if (IconPath.CountFiles() >= 1)
				{
					if (ProperIconPath.Exists())
					{
						ProperIconPath.DeleteNonEmptyDir();
					}
					if (IconPath.MoveTo(ProperIconPath.FullName))
					{
						IconPath.DeleteNonEmptyDir();
					}
					else
					{
						return false;
					}
				}
			}
			catch (Exception ex)
			{
				TsLogger.LogException(new TsPlatform.PlatformException(ex, "Download Custom Icons Exception : " + ex));
				TsLogger.LogGeneralLog("Error Downloading Custom Icons Exception : " + ex);
				return false;
			}
			return true;
		}
		
	}
}
