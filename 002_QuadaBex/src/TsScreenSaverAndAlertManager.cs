/*
 * Runs a check on the privileged form timer's OneSecondTick, registered by Initialise, that shows
 * system warnings as alert dialogs, starts the screen saver after idle time and queues
 * rate-limited diagnostic reports and settings fixes. A text-keyed map of show times applies the
 * snooze period, and at most one alert form is open at a time through the shared mbrAlertForm.
 * Alerts close by polling, on the tick thread or a background thread, or by the user, and both
 * paths reset shared state through mbrAlertForm_Closed.
 */
namespace TelveTix
{
	using System;
	using System.Threading;
	using TsPlatform;
	using static TelveTix.TsDrawingEnums;
	
	public static class TsScreenSaverAndAlertManager
	{
		private static frmAlert mbrAlertForm = null;
		
		class mbrTimer_Tick : TsPlatform.TsEvent.EventHandler
		{
			public override void EventFired()
			{
				// Guards against overlapping ticks: while a tick is still running, for example
				// blocked in one of the polling loops below, later ticks return at once.
				if (!mbrTickInProgress)
				{
					mbrTickInProgress = true;
					
					PlatformDeviceLockdown oPlatformDeviceLockdown = new PlatformDeviceLockdown();
					string foregroundProcess = oPlatformDeviceLockdown.ActiveApplication();
					
					string WarningText = "";
					enmSymbol WarningIcon = enmSymbol.None;
					int snoozeMinutes = 0;
					
					TsSystemWarning.GetWarning();
					WarningText = TsSystemWarning.WarningText;
					WarningIcon = TsSystemWarning.WarningIcon;
					snoozeMinutes = TsSystemWarning.SnoozeMinutes;
					
			        if (!String.IsNullOrEmpty(WarningText)) 
					{
						//only show alert if it is either a new alert (not been shown before)
						//or the snooze time has passed since the alert was last shown
						bool showAlert = false;
						// Snooze check, e.g. with 10 snooze minutes an alert last shown 12 minutes
						// ago is removed from the map and shown again, while one shown 7 minutes
						// ago is skipped.
						if (mbrLastAlertShownTimestamps.ContainsKey(WarningText))
						{
							PlatformDateTime lastAlertShownTime = (PlatformDateTime)mbrLastAlertShownTimestamps[WarningText];
							if (PlatformDateTime.Now().Subtract(lastAlertShownTime).TotalMinutes() >= snoozeMinutes)
							{
								showAlert = true;
								mbrLastAlertShownTimestamps.Remove(WarningText);
							}
						}
						else
						{
							showAlert = true;
						}
						
						// Shows at once when the foreground application name does not end in the
						// checked suffix; otherwise waits until more than 10 seconds have passed
						// since the last click.
						if (PlatformDateTime.Now().Subtract(TsObject.LastClickTime).TotalSeconds() > 10
							|| !(foregroundProcess.EndsWith("Zenvitec")))
						{
							if (showAlert
								&& TsForm.CurrentForm != null
								&& !(TsForm.CurrentForm is frmSignature)
								&& !(TsForm.CurrentForm is frmSignatureLandscape))
							{
								
								// The show time is recorded before checking for an open alert, so
								// a warning held back because another alert is open still starts
								// its snooze period.
								mbrLastAlertShownTimestamps.Add(WarningText, PlatformDateTime.Now());
								
								if (mbrAlertForm == null) {
									mbrAlertIsShowing = true;
									
									// This branch and the next block the tick thread, polling
									// every 5 seconds until the condition is met, then close the
									// alert themselves; no Closed handler is attached.
									if (WarningText.IndexOf("activate lockdown") != -1) {
										mbrAlertForm = new frmAlert(TsForm.CurrentForm, WarningText, WarningIcon, false);
										
										CheckIfLoading(WarningText);
										mbrAlertForm.Show();
										
										while (!PlatformDeviceDetails.LockdownIsInstalled() || !PlatformDeviceDetails.LockdownIsHomeScreen()) {
											PlatformThread.Sleep(5000);
										}
										
										closeAlertForm();
									} else if (WarningText == "Please enable Location Services for Zenvitec via Settings > Privacy > Location Services" ||
										WarningText == "Zenvitec needs GPS to be enabled. Please press Settings then enable Location and ensuring Mode is either 'GPS Only' or 'High Accuracy'") {
										mbrAlertForm = new frmAlert(TsForm.CurrentForm, WarningText, WarningIcon, false);
										
										CheckIfLoading(WarningText);
										mbrAlertForm.Show();
										
										// On a device that is neither iPhone nor Android the loop
										// ends at once.
										while ((PlatformDeviceDetails.DeviceIsIPhone() && !(PlatformGps.Instance.DataIsBeingReceived())) || 
											(PlatformDeviceDetails.DeviceIsAndroid() && !PlatformSetupChecks.isGPSEnabled())) {
											PlatformThread.Sleep(5000);
										}
										
										closeAlertForm();
									} else if (TsJobData.NumJobsInWarningList() > 0 && TsJobData.IsDriverOnSiteAndStationary()) {
										mbrAlertForm = new frmAlert(TsForm.CurrentForm, WarningText, WarningIcon);
										mbrAlertForm.Closed.AddEventHandler(new mbrAlertForm_Closed(), null);
										
										CheckIfLoading(WarningText);
										mbrAlertForm.Show();
										
										// Checks once a minute while the alert is showing, closing
										// it when the driver is off site and stationary under 5
										// minutes, or on site, stationary over 5 minutes and
										// within distance of on-site jobs.
										new Thread(() => {
											while (mbrAlertIsShowing) {
												if ((!TsJobData.IsOnSite() && PlatformGps.Instance.getDriverStationaryMinutes() < 5) ||
									                   	(TsJobData.IsOnSite() && PlatformGps.Instance.getDriverStationaryMinutes() > 5 && TsJobData.DriverWithinDistanceOfOnSiteJobs()))
												{
													closeAlertForm();
													return;
												}
												
												Thread.Sleep(60 * 1000); //sleep for a minute so dont constantly check status
											}
										}).Start();
									}  else {
										mbrAlertForm = new frmAlert(TsForm.CurrentForm, WarningText, WarningIcon);
										mbrAlertForm.Closed.AddEventHandler(new mbrAlertForm_Closed(), null);
										
										CheckIfLoading(WarningText);
										mbrAlertForm.Show();
										
										// Polls every 500 ms for the two warnings that can clear
										// themselves; any other warning ends the thread at once
										// and stays until the user closes it.
										new Thread(() => {
											while (mbrAlertIsShowing) {
												if (WarningText == "No GPS data is being received") {
									               	if (PlatformGps.Instance.DataIsBeingReceived()) {
										                closeAlertForm();
									               		return;
									               	}
												} else if (WarningText.StartsWith("Network problem. Offline for ")) {
													if (TsCommunications.DataIsFlowing()) {
										                closeAlertForm();
									               		return;
									               	}
												} else {
													break;
												}
										       	
										       	System.Threading.Thread.Sleep(500);
											}
										}).Start();
									}
								}
							}
						}
					}
					
					// Maps the timeout setting to seconds: "After 60 Seconds" gives 60, "After 5
					// Minutes" gives 300 and anything else 0, which disables the screen saver;
					// with 300 it starts once more than 300 seconds pass without a click.
					int screenSaverSeconds = TsPersistentSettings.ScreensaverTimeout.Value == "After 60 Seconds" ? 60 : TsPersistentSettings.ScreensaverTimeout.Value == "After 5 Minutes" ? 300 : 0;
					if (screenSaverSeconds > 0 && mbrAlertForm == null && TsForm.CurrentForm != null && !(TsForm.CurrentForm is frmScreenSaver)
						&& PlatformDateTime.Now().Subtract(TsObject.LastClickTime).TotalSeconds() > screenSaverSeconds) {
						new frmScreenSaver(TsForm.CurrentForm).Show();
					}
					
					try {
						PlatformFile oPlatformFile = new PlatformFile("\\Storage Card\\Lockdown\\CtrPrivilegedUser.txt", false);
						// Each report stamp is updated only when a report is queued, so a
						// condition is reported at most every 30 minutes, on the first tick it
						// holds.
						if (!oPlatformFile.Exists() || PlatformDeviceDetails.LockdownIsInstalled()) {
							bool reportIfConfigured = mbrWifiHotspotUsage_ReportStamp == null || PlatformDateTime.Now().Subtract(mbrWifiHotspotUsage_ReportStamp).TotalMinutes() >= 30;
							if (reportIfConfigured) {
					           	if (PlatformNetworkStatus.WifiHotspotEnabled()) {
					           		TsCommunications.QueueDiagnosticEmail(new PlatformException(new Exception("Wifi hotspot is on."), ""));
					           		
					           		mbrWifiHotspotUsage_ReportStamp = PlatformDateTime.Now();
					           	}
				           	}
				        }
						
						if (!oPlatformFile.Exists()) {
							bool reportIfConfigured = mbrLockdownDefaultCleared_ReportStamp == null || PlatformDateTime.Now().Subtract(mbrLockdownDefaultCleared_ReportStamp).TotalMinutes() >= 30;
							if (reportIfConfigured) {
					           	if (PlatformDeviceDetails.LockdownIsInstalled() && !PlatformDeviceDetails.LockdownIsHomeScreen()) {
					           		TsCommunications.QueueDiagnosticEmail(new PlatformException(new Exception("Lockdown is installed but has not been set as the default home screen"), ""));
					           		
					           		mbrLockdownDefaultCleared_ReportStamp = PlatformDateTime.Now();
					           	}
				           	}
				        }
		           	} catch (Exception exc) {
		           		// Errors are reported only when they carry a non-blank message, and any
		           		// failure while reporting is swallowed so the tick can finish.
		           		try {
			           		PlatformException plEx = new PlatformException(exc, "");
				            if (plEx.getMessage() != null && !String.IsNullOrEmpty(plEx.getMessage().Trim())) {
				            	TsCommunications.QueueDiagnosticEmail(plEx);
				            }
		           		} catch {
		           		}
		           	}
		           	
		           	try {
		           		if (TsLogonFlag.LoggedOn) {
		           			bool reportIfConfigured = mbrSetttingsCheck_ReportStamp == null || PlatformDateTime.Now().Subtract(mbrSetttingsCheck_ReportStamp).TotalMinutes() >= 15;
							if (reportIfConfigured) {
								// This stamp is set before the checks, so they run at most every
								// 15 minutes whatever they find.
								mbrSetttingsCheck_ReportStamp = PlatformDateTime.Now();
								
					           	if (!PlatformSetupChecks.isGPSEnabled()) {
					           		TsLogger.LogGeneralLog("GPS is disabled");
					           	}
					           	
					           	if (PlatformSetupChecks.isFlightModeEnabled()) {
					           		TsLogger.LogGeneralLog("Flight mode is enabled");
					           		PlatformSetupChecks.AttemptFlightModeFix();
					           	}
					           	
					           	if (PlatformCommunication.getConnectionType() != PlatformCommunication.ConnectionType.Wifi &&
					           	    !PlatformCommunication.isRoaming() && 
					           	    !PlatformSetupChecks.isPacketDataEnabled()) {
					           		TsLogger.LogGeneralLog("Packet data is disabled");
					           		PlatformSetupChecks.AttemptPacketDataFix();
					           	}
				           	}
		           		}
		           	} catch {}
		           	
		           	mbrTickInProgress = false;
		        }
			}
			
			/// <summary>
			/// Fires the Closed handler directly after closing, so mbrAlertForm and
			/// mbrAlertIsShowing are reset even in branches that attach no handler.
			/// </summary>
			private void closeAlertForm() 
			{
				mbrAlertForm.Close();
				new mbrAlertForm_Closed().EventFired();
			}
			
			/// <summary>
			/// Waits up to 20 times 100 ms while another form is loading. Because i is
			/// post-incremented it reaches 21 only when a form is still loading after the twentieth
			/// sleep, which triggers the diagnostic; with no form loading, i stays 0.
			/// </summary>
			private void CheckIfLoading(string warningText)
			{
				int i = 0;
				while (TsForm.IsLoading && i++ < 20)
				{
					//if another form is trying to bridge messages wait a little while
					Thread.Sleep(100);
				}
				
				if (i > 20)
				{
					TsCommunications.QueueDiagnosticEmail(String.Format("TsScreenSaverAndAlertManager waited for 2 seconds for another form to bridge Current Form: {0} ", TsForm.CurrentForm) + 
					                                      "| Warning Message: " + warningText);
				}
			}
		}
		
		/// <summary>
		/// Clearing mbrAlertIsShowing stops the background polling threads, and clearing
		/// mbrAlertForm lets the next tick open another alert.
		/// </summary>
		private class mbrAlertForm_Closed : TsPlatform.TsEvent.EventHandler
		{
			public override void EventFired()
			{
				mbrAlertIsShowing = false;
				mbrAlertForm = null;
			}
		}
	    /// <summary>
	    /// Maps warning text to the time it was last shown, driving the snooze check.
	    /// </summary>
	    private static PlatformSortedList mbrLastAlertShownTimestamps = new PlatformSortedList();
	    private static PlatformDateTime mbrWifiHotspotUsage_ReportStamp = null;
	    private static PlatformDateTime mbrLockdownDefaultCleared_ReportStamp = null;
	    private static PlatformDateTime mbrSetttingsCheck_ReportStamp = null;

		private static bool mbrAlertIsShowing = false;
		
		private static bool mbrTickInProgress = false;
		
		public static void Initialise()
		{
			TsSystemTimers.PrivilegedFormTimer.OneSecondTick.AddEventHandler(new mbrTimer_Tick(), null);
		}
		
		public static bool AlertShown(string alert)
		{
			return mbrLastAlertShownTimestamps.ContainsKey(alert);
		}
		
		/// <summary>
		/// Removing the entry makes the alert eligible on the next tick without waiting for its
		/// snooze.
		/// </summary>
		public static void RemoveAlert(string alert)
		{
			mbrLastAlertShownTimestamps.Remove(alert);
		}
	}
}
