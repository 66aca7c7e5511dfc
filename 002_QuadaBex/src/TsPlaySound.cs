/*
 * Plays alert and click sounds through one shared PlatformSound; an alert must pass tacho-mode,
 * logon and lockdown gates before any sound plays.
 */
using System;
using TsPlatform;
using static TelveTix.TsDrawingEnums;


namespace TelveTix
{
	public static class TsPlaySound
	{
	    private static PlatformSound mbrPlatformSound = new PlatformSound();
	     public static void PlayAlert()
	     {
	         TsSystemWarning.GetWarning();
	         string warning_message = TsSystemWarning.WarningText;

            PlatformGps gps1 = PlatformGps.Instance;
            // An out-of-range tacho mode silences the alert unless the GPS reports movement or the
            // current warning is exactly the charger prompt.
            if (TsTimeManagement.CurrentTachoMode().Value != CTsTimeManagement.ETachoMode.mode_out_of_range ||
	             (TsTimeManagement.CurrentTachoMode().Value == CTsTimeManagement.ETachoMode.mode_out_of_range &&
	              gps1.MovementDetected()) ||
	             (TsTimeManagement.CurrentTachoMode().Value == CTsTimeManagement.ETachoMode.mode_out_of_range &&
	              warning_message == "Please connect charger now"))
	        {
				if (TsLogonFlag.LoggedOn || (!TsLogonFlag.LoggedOn && !TsJobData.LoggedOffTrackingEnabled()))
				{
					// Sound is suppressed only when lockdown is the home screen and the PlayAlerts
					// setting contains "disable" in any letter case.
					if (!PlatformDeviceDetails.LockdownIsHomeScreen() ||
						TsPersistentSettings.PlayAlerts.Value.ToLower().IndexOf("disable") == -1)
					{
							mbrPlatformSound.PlayAlert();
					}
				}
	        }
		}
		
		public static void PlayClick()
        {
            mbrPlatformSound.PlayClick();
        }

        /// <summary>
        /// Exact, case-sensitive match on the sound setting.
        /// </summary>
        public static bool clicksEnabled()
        {
            return TsPersistentSettings.SoundSetting.Value == "Enable Clicks";
        }
	}
}
