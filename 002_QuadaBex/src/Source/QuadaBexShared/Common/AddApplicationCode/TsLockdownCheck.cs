using TsPlatform;
using System.Threading;

namespace TelveTix
{
    /// <summary>
    /// Checks four-digit unlock codes built from the day of month and the hour, and lifts the
    /// device lockdown when one matches.
    /// </summary>
    public class TsLockdownCheck
    {
        /// <summary>
        /// Checks the unlock code entered is valid and removes the lockdown if so
        /// </summary>
        /// <param name="UnlockCode">The code to check</param>
        public static bool checkAndUnlock(string UnlockCode, bool HideSettings = false, TsForm returnOnSuccess = null)
        {
            
            PlatformDateTime unlockTime = null;
            PlatformDateTime deviceTime = PlatformDeviceTime.getDate();

            // Use current day/hour +-1 to determine the expected unlock code
            // There is a bug in the .NET CF method new System.globalization.HebrewCalendar.GetDayOfMonth(DateTime time)
            // where hebrew days greater than 33 are returned as negative. Below we add + 13 days & + 13 hours to ensure
            // that the day never returns as negative.
            unlockTime = PlatformDateTime.Now().AddDays(13).AddHours(13);
            // The device clock gets the same 13-day, 13-hour shift as the application clock.
            // Expected codes always come from the shifted day and hour, not from the raw clock.
            deviceTime = deviceTime.AddDays(13).AddHours(13);
            

            
            // Six candidates are accepted: the previous, current and next hour, each for the
            // application clock and then for the device clock. Neighbouring hours keep the same
            // day value, and the first match wins.
            if (CheckUnlockCode(UnlockCode, unlockTime.Day(), unlockTime.Hour())          // Current day/hour
                 || CheckUnlockCode(UnlockCode, unlockTime.Day(), unlockTime.Hour() - 1)  // Previous hour
                 || CheckUnlockCode(UnlockCode, unlockTime.Day(), unlockTime.Hour() + 1)  // Next hour
                 || (deviceTime!=null&&(CheckUnlockCode(UnlockCode, deviceTime.Day(), deviceTime.Hour())          // Current day/hour
                 || CheckUnlockCode(UnlockCode, deviceTime.Day(), deviceTime.Hour() - 1)  // Previous hour
                 || CheckUnlockCode(UnlockCode, deviceTime.Day(), deviceTime.Hour() + 1)))) // Next hour
			{

                PlatformDeviceLockdown dl = new PlatformDeviceLockdown();
                // Remove the lockdown (Give extended 60 minutes to ensure the customer can enter right stuff)
                PlatformTimeSpan reday = new PlatformTimeSpan(0, 60, 0);
                if (returnOnSuccess != null)
                {
                    // When a form to return to is given, it is shown before the lockdown is
                    // removed, with a 250 ms pause between the two.
                    returnOnSuccess.Show(false);
                    Thread.Sleep(250);
                    }

                    dl.RemoveLockdown(reday,HideSettings);

                    //pass in optiona parameter to point to the parent form, the lockdown code will return the main form using this form reference
                    return true;
                }
			// No candidate matched, so the lockdown stays in place.
			return false;
        }

        /// <summary>
		/// Checks the on screen unlock code is correct
		/// </summary>
		private static bool CheckUnlockCode(string UnlockCode, int DayOfMonth, int SelectedHour)
		{
            // Both values are zero-padded to two digits, e.g. hour 14 and day 5 give "14" and
            // "05".
            char[] hourValArray = PlatformString.Format(SelectedHour, "00").ToCharArray();
            char[] dayValArray = PlatformString.Format(DayOfMonth, "00").ToCharArray();

			char[] charArray = new char[4];

            // The code is hour units, day units, day tens, hour tens. For hour 14 on day 5 this
            // gives "4501".
            charArray[0] = hourValArray[1];
            charArray[1] = dayValArray[1];
            charArray[2] = dayValArray[0];
            charArray[3] = hourValArray[0]; 			

			string unlockCode = PlatformString.ConvertChar(charArray[0]) +
                                           PlatformString.ConvertChar(charArray[1]) +
                                           PlatformString.ConvertChar(charArray[2]) +
                                           PlatformString.ConvertChar(charArray[3]);

            // Plain string equality, so the entry must match exactly, with no surrounding spaces.
            return UnlockCode == unlockCode;
        }

        /// <summary>
        /// Returns a message for the lockdown explaining what an unlock code is and how to get one
        /// </summary>
        public static string GetUnlockMessage()
        {
            return "Unlock Code 2";
        }

    }
}
