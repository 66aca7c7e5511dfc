/*
 * Decides whether a minimum continuous-tracking duration, in hours, has passed since a stored
 * logon time, and caches the answer for later reads. The duration, logon time and logoff time live
 * in persistent settings. Logoff and logon presence is also checked through the files
 * CtrLogoffTimestamp.txt and CtrContinuousTrackingLogonTimestamp.txt.
 * UpdateMinimumTrackingDurationReached must run for MinimumTrackingDurationReached to give a
 * current value, because the latter only reads the cached flag.
 */
using System;
using TsPlatform;

namespace TelveTix
{
    public static class TsContinuousTracking
    {
        /// <summary>
        /// Cached result of the last UpdateMinimumTrackingDurationReached call; false until that
        /// method first runs.
        /// </summary>
        private static bool mbrMinimumTrackingDurationReached;

        public static bool UpdateMinimumTrackingDurationReached()
        {
            // Update mbrMinimumTrackingDurationReached - True if Min Duration has been met | False if not.

            var trackingDuration = TsPersistentSettings.MinimumTrackingDuration.IntValue;

            // A duration of 0 or less, or disabled outgoing data, skips the check and falls
            // through to report the duration as reached.
            if (trackingDuration > 0 && TsCommunications.OutgoingDataEnabled()) // there is a minimum duration 
            {
                // With no usable logon timestamp there is nothing to measure from, so the duration
                // counts as reached.
                if (!ContinuousTrackingLogonTimestampExists())
                {
                    mbrMinimumTrackingDurationReached = true;
                    return true;
                }

                // The value is written by StoreContinuousTrackingLogonTimestamp with
                // DateTime.ToString, so writing and parsing both use the current culture's format.
                DateTime logonTimestamp = DateTime.Parse(TsPersistentSettings.ContinuousTrackingLogonTimestamp.Value);
                DateTime now = DateTime.Now;

                // Example: logon at 08:00 with a duration of 4 gives a 12:00 deadline. At 11:59
                // the difference is positive and the result is false; at exactly 12:00 it is zero
                // and the result is true.
                if (logonTimestamp.AddHours(trackingDuration).Ticks - now.Ticks > 0) // now is before the logon timestamp + duration
                {
                    if (TsDebugSettings.DebugEnabled(TsDebugSettings.DebugModule.ContinuousTracking))
                    {
                        TsLogger.LogGeneralLog("Continuous Tracking - Minimum Tracking Duration NOT Reached - Minimum Tracking Duration = " +
                                               trackingDuration + " | Logon Timestamp = " + logonTimestamp);
                    }

                    mbrMinimumTrackingDurationReached = false;
                    return false;
                }
            }

            if (TsDebugSettings.DebugEnabled(TsDebugSettings.DebugModule.ContinuousTracking))
            {
                TsLogger.LogGeneralLog("Continuous Tracking - Minimum Tracking Duration Reached = " + trackingDuration);
            }

            mbrMinimumTrackingDurationReached = true;
            return true;

        }

        /// <summary>
        /// Returns the cached flag without re-evaluating the time.
        /// </summary>
        public static bool MinimumTrackingDurationReached()
        {
            return mbrMinimumTrackingDurationReached;
        }

        public static bool StoreMinimumTrackingDuration(string value)
        {
            if (TsDebugSettings.DebugEnabled(TsDebugSettings.DebugModule.ContinuousTracking))
            {
                TsLogger.LogGeneralLog("Continuous Tracking - Storing Minimum Tracking Duration value = " + value);
            }

            // Stores the string as given, without checking that it is a number.
            TsPersistentSettings.MinimumTrackingDuration.Value = value;

            return true;
        }

        public static bool StoreContinuousTrackingLogonTimestamp(DateTime dateTime)
        {
            if (TsDebugSettings.DebugEnabled(TsDebugSettings.DebugModule.ContinuousTracking))
            {
                TsLogger.LogGeneralLog("Continuous Tracking - Storing a Continuous Tracking Logon Timestamp = " + dateTime);
            }

            // Stored with DateTime.ToString so UpdateMinimumTrackingDurationReached can read it
            // back with DateTime.Parse.
            TsPersistentSettings.ContinuousTrackingLogonTimestamp.Value = dateTime.ToString();

            return true;
        } 

        public static bool StoreLogoffTimestamp(DateTime dateTime)
        {
            if (TsDebugSettings.DebugEnabled(TsDebugSettings.DebugModule.ContinuousTracking))
            {
                TsLogger.LogGeneralLog("Continuous Tracking - Storing a Logoff Timestamp = " + dateTime);
            }

            TsPersistentSettings.LogoffTimestamp.Value = dateTime.ToString();

            return true;
        }

        public static bool IsLoggedOff()
        {
            // Logged-off state is judged by whether this file exists, not by the LogoffTimestamp
            // setting.
            PlatformFile logoffTimestamp = new PlatformFile("CtrLogoffTimestamp.txt", false);
            if (logoffTimestamp.Exists())
            {
               return true;
            }
            return false;
        }

        public static bool DeleteContinuousTrackingLogonTimestamp()
        {
            if (TsDebugSettings.DebugEnabled(TsDebugSettings.DebugModule.ContinuousTracking))
            {
                TsLogger.LogGeneralLog("Continuous Tracking - Deleting Continuous Tracking Logon Timestamp");
            }

            PlatformFile file = new PlatformFile("CtrContinuousTrackingLogonTimestamp.txt", false);
            // Deletes the file only; the ContinuousTrackingLogonTimestamp setting is left
            // unchanged here.
            file.Delete();

            return true;
        }

        public static bool DeleteLogoffTimestamp()
        {
            try
            {
                PlatformFile logoffTimestamp = new PlatformFile("CtrLogoffTimestamp.txt", false);
                // A missing file counts as success, so true is returned whether or not anything
                // was deleted; false means an exception was caught.
                if (logoffTimestamp.Exists())
                {
                    if (TsDebugSettings.DebugEnabled(TsDebugSettings.DebugModule.ContinuousTracking))
                    {
                        TsLogger.LogGeneralLog("Continuous Tracking - Deleting Logoff Timestamp");
                    }
                    logoffTimestamp.Delete();
                    return true;
                }
            }
            catch (Exception e)
            {
                TsLogger.LogGeneralLog("Exception in TsContinuousTracking.DeleteLogoffTimestamp(). Exception = " + e);

                return false;
            }

            return true;
        }

        public static void ResetMinimumTrackingDuration()
        {
            if (TsDebugSettings.DebugEnabled(TsDebugSettings.DebugModule.ContinuousTracking))
            {
                TsLogger.LogGeneralLog("Continuous Tracking - Reset minimum Tracking Duration to 0" );
            }

            // Setting 0 makes the next UpdateMinimumTrackingDurationReached report the duration as
            // reached. The cached flag is not changed until that call.
            TsPersistentSettings.MinimumTrackingDuration.Value = "0";
        }

        public static bool ContinuousTrackingLogonTimestampExists()
        {
            PlatformFile file = new PlatformFile("CtrContinuousTrackingLogonTimestamp.txt", false);
            // A timestamp counts as present only when the file exists and the setting value is
            // non-blank and not "0".
            if (!file.Exists())
            {
                if (TsDebugSettings.DebugEnabled(TsDebugSettings.DebugModule.ContinuousTracking))
                {
                    TsLogger.LogGeneralLog("Continuous Tracking - ContinuousTrackingLogonTimestampExists() = False | File does not exist");
                }
                
                return false;    
            }


            if (string.IsNullOrWhiteSpace(TsPersistentSettings.ContinuousTrackingLogonTimestamp.Value) 
                || TsPersistentSettings.ContinuousTrackingLogonTimestamp.Value == "0")
            {
                if (TsDebugSettings.DebugEnabled(TsDebugSettings.DebugModule.ContinuousTracking))
                {
                    TsLogger.LogGeneralLog("Continuous Tracking - ContinuousTrackingLogonTimestampExists() = False | File exists but is = " + TsPersistentSettings.ContinuousTrackingLogonTimestamp.Value);
                }

                return false;                
            }
            
            if (TsDebugSettings.DebugEnabled(TsDebugSettings.DebugModule.ContinuousTracking))
            {
                TsLogger.LogGeneralLog("Continuous Tracking - ContinuousTrackingLogonTimestampExists() = True" );
            }


            return true;
        }

        /// <summary>
        /// Reads the setting fresh on each call, unlike MinimumTrackingDurationReached, which
        /// returns the cached flag.
        /// </summary>
        public  static int MinimumTrackingDuration()
        {
            var value = TsPersistentSettings.MinimumTrackingDuration.IntValue;

            if (TsDebugSettings.DebugEnabled(TsDebugSettings.DebugModule.ContinuousTracking))
            {
                TsLogger.LogGeneralLog("Continuous Tracking - Return MinimumTrackingDuration = " + value);
            }

            return value;
        }

        /// <summary>
        /// Unlike StoreMinimumTrackingDuration, this takes an int, so the stored text is always a
        /// whole number of hours.
        /// </summary>
        public static bool SetMinimumTrackingDuration(int hours)
        {
            TsPersistentSettings.MinimumTrackingDuration.Value = hours.ToString();

            if (TsDebugSettings.DebugEnabled(TsDebugSettings.DebugModule.ContinuousTracking))
            {
                TsLogger.LogGeneralLog("Continuous Tracking - Set Minimum Tracking Duration to " + hours);
            }

            return true;
        }
    }
}
