/*
 * Chooses the single warning shown in the top-of-screen warnings area by checking conditions in a
 * fixed priority order. GetWarning writes its result into the shared static fields WarningText,
 * WarningIcon and SnoozeMinutes and returns at the first condition that matches, so an earlier
 * check hides every later one. When nothing matches it clears the text and icon but leaves
 * SnoozeMinutes as it was. The geofence branch also keeps one system notification alive across
 * calls in a private static field.
 */
using System;
using TsPlatform;

namespace TelveTix
{
    /// <summary>
    /// Use to get system warning messages to display in the warnings area at the top
    /// of the screen
    /// </summary>
    public static class TsSystemWarning
	{
		#region Public Members

        //Var to store the warning text as a String
        public static string WarningText;

        //Var to store the warning icon TsDrawingEnums.enmSymbol
        public static TsDrawingEnums.enmSymbol WarningIcon;

        //Var to store the warning snooze Minutes Integer
        public static int SnoozeMinutes;

        /// <summary>
        /// GetWarning places these texts in WarningText. The GPS texts differ per platform because
        /// each points at that platform's own settings path.
        /// </summary>
        public const string LOCKED_REQUIRED_ALERT = "Please install and activate lockdown";
        public const string GPS_NOT_ACTIVE_ALERT_IPHONE = "Please enable Location Services for Zenvitec via Settings > Privacy > Location Services";
        public const string GPS_NOT_ACTIVE_ALERT_WINPHONE = "Please enable Location Services for Zenvitec via Settings > Location > Location Services";
        public const string GPS_NOT_ACTIVE_ALERT_ANDROID = "Zenvitec needs GPS to be enabled. Please press Settings then enable Location and ensuring Mode is either 'GPS Only' or 'High Accuracy'";
        public const string GPS_NO_DATA_RECEIVED = "No GPS data is being received";
        public const string UPDATE_AVAILABLE_ALERT_IPHONE = "A new version of Zenvitec is avaliable. Press OK to update via App Store.";
        public const string UPDATE_AVAILABLE_ALERT_WINPHONE = "A new version of Zenvitec is avaliable. Press OK to update via Store.";

		//Added to assist with Messaging alert
		public const string NEW_MESSAGES_ALERT = "You have new messages";
		public const string NEW_VOICEMAIL_ALERT = "You have a new voicemail";
		public const string NEW_MISSEDCALL_ALERT = "You have a new missed call";
		#endregion

        static TsSystemWarning() { }

        public static void GetWarning()
        {
            PlatformFile getCtrTsSession = new PlatformFile("CtrTsSession.txt", false);
            // Being logged in is judged by whether the session file exists. When the file exists
            // but TsLogonFlag.LoggedOn is false, every warning is suppressed and the area is
            // cleared.
            bool bLoggedIn = getCtrTsSession.Exists();

            if (bLoggedIn && !TsLogonFlag.LoggedOn)
            {
                WarningText = "";
                WarningIcon = TsDrawingEnums.enmSymbol.None;
                return;
            }

            PlatformPowerStatus thePowerStatus = new PlatformPowerStatus();

            string lockdownNameAndroid = "com.NorreLio";

            PlatformFile getCtrFirstLogon = new PlatformFile("CtrFirstLogon.txt", false);

            // The lockdown check applies only after a first logon, when the lockdown app is
            // installed but is not the home screen; it does not depend on bLoggedIn.
            if (getCtrFirstLogon.Exists() && !(PlatformDeviceDetails.LockdownIsHomeScreen()) && PlatformApplication.ApplicationIsInstalled(lockdownNameAndroid))
            {
                PlatformFile CtrSuperUser = new PlatformFile("/Lockdown/CtrSuperUser.txt", false);

                bool CtrSuperUserExists = CtrSuperUser.Exists();

                // The version is parsed with the invariant culture, so "1.8" reads as 1.8 whatever
                // the device locale.
                double lockdownVersionNumber = double.Parse(PlatformApplication.GetApplicationVersion(lockdownNameAndroid), System.Globalization.CultureInfo.InvariantCulture);

                // Warns for version 1.8 or above when the super-user file is missing, or for 1.6
                // or below when the user is not privileged. A version between them, such as 1.7,
                // never warns here.
                if (((lockdownVersionNumber >= 1.8 && CtrSuperUserExists == false) || (lockdownVersionNumber <= 1.6 && TsCommunications.IsPrivilegedUser() == false)))
                {
                    WarningText = LOCKED_REQUIRED_ALERT;
                    WarningIcon = TsDrawingEnums.enmSymbol.None;
                    SnoozeMinutes = 1;
                    return;
                }
            }

            // On iPhone and Windows Phone the GPS warning depends on GPS data arriving, while the
            // Android branch below checks whether GPS is switched on. Both branches require the
            // tracking module.
            if (!PlatformDeviceDetails.DeviceIsAndroid() & bLoggedIn)
            {
                if ((GpsDataNotBeingReceived() || !PlatformGps.Instance.DataIsBeingReceived()) && TsCommunications.TrackingModuleEnabled())
                {
                    if (PlatformDeviceDetails.DeviceIsIPhone())
                    {
                        WarningText = GPS_NOT_ACTIVE_ALERT_IPHONE;
                    }
                   
					//If Device is WindowsPhone
					else if (PlatformDeviceDetails.DeviceIsWindowsPhone())
                    {
                        WarningText = GPS_NOT_ACTIVE_ALERT_WINPHONE;
                    }

                    WarningIcon = TsDrawingEnums.enmSymbol.None;
                    SnoozeMinutes = 1;
                    return;
                }
            }

            // The single & between two bool operands is a plain logical and. The condition reads
            // as: Android, lockdown not the home screen, logged in, tracking enabled and GPS
            // disabled.
            if (PlatformDeviceDetails.DeviceIsAndroid() && !PlatformDeviceDetails.LockdownIsHomeScreen() & bLoggedIn && TsCommunications.TrackingModuleEnabled() && !PlatformSetupChecks.isGPSEnabled())
            {
                WarningText = GPS_NOT_ACTIVE_ALERT_ANDROID;
                WarningIcon = TsDrawingEnums.enmSymbol.None;
                SnoozeMinutes = 1;
                return;
            }

            //Pick up if tablet power status is low, and Zenvitec is logged on...
            if (bLoggedIn && thePowerStatus.LowPowerWarning())
            {
                WarningText = "Please connect charger now";
                WarningIcon = TsDrawingEnums.enmSymbol.BatteryCharging;
                SnoozeMinutes = 15;
                return;
            }

            //network warning when offline for less than 300 hours and driver is logged on
            if (bLoggedIn && !TsCommunications.DataIsFlowing() && TsCommunications.OutgoingDataEnabled() && PlatformDateTime.Now().Subtract(TsCommunications.GetLastSuccessfulSendTime()).TotalHours() < 300)
            {
                // Offline time is measured from the last successful send, and only outages under
                // 300 hours reach this point.
                double hours = PlatformDateTime.Now().Subtract(TsCommunications.GetLastSuccessfulSendTime()).TotalHours();
                double mins = PlatformDateTime.Now().Subtract(TsCommunications.GetLastSuccessfulSendTime()).TotalMinutes();

                WarningText = "Network problem. Offline for ";
                // The whole-hour text is the part of TsUtils.toString before the first '.'. With a
                // '.' decimal string, 1.5 hours shows "1 hour" and 3.2 shows "3 hours", while 0.4
                // hours falls through to minutes and shows "24 minutes".
                if (TsUtils.toString(hours).Split('.')[0] == "1")
                {
                    WarningText = WarningText + "1 hour";
                }
                else if (hours > 1)
                {
                    WarningText = WarningText + TsUtils.toString(hours).Split('.')[0] + " hours";
                }
                else
                {
                    WarningText = WarningText + TsUtils.toString(mins).Split('.')[0] + " minutes";
                }
                WarningIcon = TsDrawingEnums.enmSymbol.Refresh;
                SnoozeMinutes = 30;
                return;
            }

            // Messages, voicemails and missed calls are checked in that order, and none of these
            // checks needs a logged-in session.
            if (TsMessaging.NewMessages())
            {
                WarningText = NEW_MESSAGES_ALERT;
                WarningIcon = TsDrawingEnums.enmSymbol.PhoneEnvelope;
                SnoozeMinutes = 30;
                return;
            }

            if (TsMessaging.Voicemails())
            {
                WarningText = NEW_VOICEMAIL_ALERT;
                WarningIcon = TsDrawingEnums.enmSymbol.Voicemail;
                SnoozeMinutes = 30;
                return;
            }

            if (TsMessaging.MissedCalls())
            {
                WarningText = NEW_MISSEDCALL_ALERT;
                WarningIcon = TsDrawingEnums.enmSymbol.Dialnumber;
                SnoozeMinutes = 30;
                return;
            }

            // The overdue check must come before the 15-minute check, which would otherwise also
            // match a zero or negative remaining time. Both are skipped while resting, when tacho
            // is disabled, or when its button is hidden.
            if (TsTimeManagement.DrivingTimeRemaining().TotalMinutes() <= 0 && TsTimeManagement.CurrentTachoMode().Value != TsTimeManagement.enmTachoStates.Rest && TsJobData.TachoAndWorkingTimeEnabled() && !TsCommunications.HideTachoButton())
            {
                WarningText = "Overdue to take a rest";
                WarningIcon = TsDrawingEnums.enmSymbol.Bed;
                SnoozeMinutes = 5;
                return;
            }

            if (TsTimeManagement.DrivingTimeRemaining().TotalMinutes() <= 15 && TsTimeManagement.CurrentTachoMode().Value != TsTimeManagement.enmTachoStates.Rest && TsJobData.TachoAndWorkingTimeEnabled() && !TsCommunications.HideTachoButton())
            {
                // Convert.ToInt32 rounds to the nearest whole minute, with halves going to the
                // even number; for example, 7.6 remaining minutes shows 8.
                WarningText = "Rest required in " + Convert.ToInt32(TsTimeManagement.DrivingTimeRemaining().TotalMinutes()) + " minutes";
                WarningIcon = TsDrawingEnums.enmSymbol.Bed;
                SnoozeMinutes = 5;
                return;
            }

            // This check only applies in Rest mode, which both driving-time checks above exclude,
            // so they can never hide it.
            if (TsTimeManagement.CurrentTachoMode().Value == TsTimeManagement.enmTachoStates.Rest && TsTimeManagement.hasMovedDuringRest())
            {
                WarningText = "The vehicle is moving during a rest";
                WarningIcon = TsDrawingEnums.enmSymbol.Bed;
                SnoozeMinutes = 5;
                return;
            }

            if (TsJobData.NumJobsInWarningList() > 0 && TsJobData.IsDriverOnSiteAndStationary())
            {
                string alertType = "";

                // On site, the warning list is read as jobs being left; otherwise it is read as
                // jobs being approached. The first job's name appears only when the list holds
                // exactly one job.
                if (TsJobData.IsOnSite())
                {
                    if (TsJobData.NumJobsInWarningList() == 1)
                    {
                        WarningText = "You have left " + TsJobData.GetFirstJobInWarningList().theName + " please complete the job";
                    }
                    else
                    {
                        WarningText = "You are now leaving multiple jobs please complete the jobs you are leaving from";
                    }

                    alertType = "Leaving Job(s)";
                }
                else
                {
                    if (TsJobData.NumJobsInWarningList() == 1)
                    {
                        WarningText = "You are now approaching " + TsJobData.GetFirstJobInWarningList().theName;
                    }
                    else
                    {
                        WarningText = "You are now approaching multiple jobs";
                    }
                }

                // Only the leaving branch sets alertType, so an empty value here means the
                // approaching case.
                if (String.IsNullOrWhiteSpace(alertType))
                {
                    alertType = "Approaching Job(s)";
                }

                // Notification errors are swallowed so that the warning icon and snooze below are
                // still set.
                try
                {
                    //only the non-Lockdown platform will receive Geofence alerts
                    if (!(PlatformDeviceDetails.LockdownIsHomeScreen()) || !(PlatformDeviceDetails.DeviceIsAndroid()))
                    {
                        //can't use TsUtils.CurrentForm as we're trying to create a circular reference
                        if (TsForm.CurrentForm is frmAlert)
                        {
                            // The static field stops a second notification from being posted while
                            // frmAlert stays the current form. The badge count follows it: 1 while
                            // the notification is shown and 0 once it is cancelled.
                            if (mbrGeofenceAlertNotification == null)
                            {
                                mbrGeofenceAlertNotification = new PlatformNotification("Geofence_Alert", alertType, alertType);
                                PlatformNotification.setAppBadgeNotificationCount(1);
                            }
                        }
                        else
                        {
                            // Moving to any form other than frmAlert cancels the posted
                            // notification and clears the field, so a later visit can post a new
                            // one.
                            if (mbrGeofenceAlertNotification != null)
                            {
                                mbrGeofenceAlertNotification.cancel();
                                mbrGeofenceAlertNotification = null;
                                PlatformNotification.setAppBadgeNotificationCount(0);
                            }
                        }
                    }
                }
                catch (Exception)
                {
                    //ignore
                }

                // The icon follows alertType: "Leaving Job(s)" gives Addjob and "Approaching
                // Job(s)" gives Minusjob.
                WarningIcon = (alertType.StartsWith("Leaving") ? TsDrawingEnums.enmSymbol.Addjob : TsDrawingEnums.enmSymbol.Minusjob);
                SnoozeMinutes = 30;
                return;
            }

            WarningText = "";
            WarningIcon = TsDrawingEnums.enmSymbol.None;
        }

        #region Private Members
        /// <summary>
        /// Holds the geofence notification between GetWarning calls; null means none is currently
        /// posted.
        /// </summary>
        private static PlatformNotification mbrGeofenceAlertNotification;

        /// <summary>
        /// True only when the session file exists and the GPS is not delivering data, so a device
        /// without a session never reports missing GPS data.
        /// </summary>
        public static bool GpsDataNotBeingReceived()
        {
            PlatformFile getCtrTsSession = new PlatformFile("CtrTsSession.txt", false);

            return getCtrTsSession.Exists() && !PlatformGps.Instance.DataIsBeingReceived();
        }
        #endregion
    }
}
