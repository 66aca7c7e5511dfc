using System;
using Android.App;
using Android.Content;

namespace TsPlatform
{
    public class PlatformDeviceTime
    {
        /* Only a system app may set the clock (SET_TIME); otherwise the clock stays as it is */
        public void SetTime(int Year, int Month, int Day, int Hour, int Minute)
        {
            try
            {
                AlarmManager alarmManager = (AlarmManager)Application.Context.GetSystemService(Context.AlarmService);
                alarmManager.SetTime(new DateTimeOffset(new DateTime(Year, Month, Day, Hour, Minute, 0, DateTimeKind.Local)).ToUnixTimeMilliseconds());
            }
            catch (Exception ex)
            {
                TelveTix.TsLogger.LogGeneralLog("PlatformDeviceTime: cannot set the device time: " + ex.Message);
            }
        }

        /* The device's own clock, unlike PlatformDateTime.Now() which follows the server */
        public static PlatformDateTime getDate()
        {
            return new PlatformDateTime(DateTime.Now.Ticks);
        }
    }
}
