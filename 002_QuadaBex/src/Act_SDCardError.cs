/*
 * Error screen shown while external storage is not mounted. On start it stops the app's background
 * service and polls the storage state on a Java timer, first after 100 ms and then every second.
 * When the state reads mounted, it kills its own process. Destroying the activity clears the
 * shared flag, which ends the polling at its next tick.
 */
using Android.App;
using Android.Content;
using Android.OS;
using com.QuadaBex.Service;
using Java.Util;

namespace com.QuadaBex.Activities
{
    [Activity(Label = "Act_SDCardError", Theme = "@android:style/Theme.NoTitleBar.Fullscreen", ScreenOrientation = Android.Content.PM.ScreenOrientation.Portrait)]
    public class Act_SDCardError : Activity
    {
        private static Timer mbrSDCardStatusMonitorTimer;
        /// <summary>
        /// Keeps OnStart, which runs on every return to the screen, from starting a second timer
        /// while polling is already active.
        /// </summary>
        private static bool mbrMonitorSDCard;

        protected override void OnCreate(Bundle savedInstanceState)
        {
            base.OnCreate(savedInstanceState);

            SetContentView(Resource.Layout.SDCardError);
        }

        protected override void OnStart()
        {
            StopService(new Intent(this, typeof(ZenvitecService)));

            startSDCardStatusMonitorTimer();

            base.OnStart();
        }

        protected override void OnDestroy()
        {          
            stopSDCardStatusMonitorTimer();

            base.OnDestroy();
        }

        private void startSDCardStatusMonitorTimer()
        {
            if (!mbrMonitorSDCard)
            {
                mbrMonitorSDCard = true;
                mbrSDCardStatusMonitorTimer = new Timer();
                mbrSDCardStatusMonitorTimer.Schedule(new SDCardStatusMonitorTask(), 100);
            }

        }
        private static void stopSDCardStatusMonitorTimer()
        {
            // The timer is not cancelled here. A task already scheduled still runs once, and
            // unless storage is mounted, it stops the chain by not rescheduling.
            mbrMonitorSDCard = false;
        }
        private class SDCardStatusMonitorTask : TimerTask
        {
            public override void Run()
            {
                string state = global::Android.OS.Environment.ExternalStorageState;

                if (global::Android.OS.Environment.MediumMounted == state)
                {
                    global::Android.OS.Process.KillProcess(global::Android.OS.Process.MyPid());
                }
                else
                {
                    if (mbrMonitorSDCard)
                        mbrSDCardStatusMonitorTimer.Schedule(new SDCardStatusMonitorTask(), 1000);
                }
            }
        }

    }
}
