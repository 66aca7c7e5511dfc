/*
 * Launches CoPilot and, after NavigateTo, shows a countdown toast every second with the
 * destination postcode until 90 seconds have passed. The timer, toast and activity are static and
 * shared. Each constructor stops the previous timer and replaces it, so only the newest instance's
 * Timer_Tick fires. SetActivity must be called before the first tick, because the tick posts
 * through that activity.
 */
using System;
using Android.Content;
using Android.Widget;
using TsPlatform;
using System.Timers;
using Android.Runtime;

namespace TsPlatform
{
/// <summary>
/// Summary description for PlatformCopilotInterface.
/// </summary>
public class PlatformCopilotInterface
{
    static Android.App.Activity mbrActivity;
    static Android.Widget.Toast mbrToast;
    static System.Timers.Timer mbrTimer;
    /// <summary>
    /// Per instance, set by NavigateTo; Timer_Tick measures elapsed time from it.
    /// </summary>
    DateTime mbrTimerStartTime;
    string mbrDestinationPostcode;

    public PlatformCopilotInterface()
    {
        if(PlatformCopilotInterface.mbrTimer != null)
        {
            PlatformCopilotInterface.mbrTimer.Stop();	
        }
        PlatformCopilotInterface.mbrTimer = new System.Timers.Timer();
        PlatformCopilotInterface.mbrTimer.Interval = 1000;
        PlatformCopilotInterface.mbrTimer.Elapsed += new ElapsedEventHandler(this.Timer_Tick);
    }

    static public void SetActivity(Android.App.Activity activity)
    {
        PlatformCopilotInterface.mbrActivity = activity;
    }

    public bool NavigationAvailable()
    {
        return PlatformApplication.CoPilotInstalled();
    }

    public void NavigateTo(string Name, string Postcode, double Latitude, double Longitude)
    {
        PlatformApplication.LaunchCoPilot();
        // Stored upper-case for display in the toast; a null postcode throws here, after CoPilot
        // has already been launched.
        mbrDestinationPostcode = Postcode.ToUpper();
        mbrTimerStartTime = DateTime.Now;
        PlatformCopilotInterface.mbrTimer.Start();
    }

    /// <summary>
    /// With IncludeDelay, pauses the three TsSystemTimers with the values shown before CoPilot
    /// starts.
    /// </summary>
    public void StartCoPilot(bool IncludeDelay)
    {
        if(IncludeDelay)
        {
            TsSystemTimers.FormTimer.Pause(999999);
            TsSystemTimers.BackgroundTimer.Pause(999999);
            TsSystemTimers.PrivilegedBackgroundTimer.Pause(30);
        }
        
        PlatformApplication.LaunchCoPilot();
    }

    public bool CoPilotRunning()
    {
        return false;
    }

    /// <summary>
    /// System.Timers raises this on a pool thread, so the UI work is posted to mbrActivity. Elapsed
    /// time is truncated: at 35.7 s it gives 35, so 55 is shown. Once the count reaches 0 or below,
    /// the timer is disabled on the UI thread.
    /// </summary>
    private void Timer_Tick(System.Object sender, ElapsedEventArgs e)
    {
        int cpTripTime = 90;
        int SecondsElapsed = (int) DateTime.Now.Subtract(mbrTimerStartTime).TotalSeconds;
        int secondsRemaining = cpTripTime - SecondsElapsed;

        mbrActivity.RunOnUiThread(() =>
            {
                if(secondsRemaining > 0)
                {
                    if(mbrToast == null)
                    {
                        // Created once from mbrActivity; later ticks only replace its text.
                        mbrToast = Toast.MakeText(mbrActivity, "", ToastLength.Short);
                        mbrToast.SetGravity(Android.Views.GravityFlags.CenterVertical, 100, 0);
                    }
                    mbrToast.SetText(mbrDestinationPostcode + " (" + secondsRemaining.ToString() + ")");
                    mbrToast.Show();
                }
                else
                {
                    mbrTimer.Enabled = false;
                }
            });
    }

}
}
