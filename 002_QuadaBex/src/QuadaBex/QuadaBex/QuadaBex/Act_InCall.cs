/*
 * Shows an in-call screen with one button that brings ZenvitecActivity back and one that returns
 * to the phone's call screen. A 250 ms timer polls PlatformPhone.isInCall and brings the app back
 * once no call is active. The static mbrAllowReturn flag, readable through AllowReturn, is set
 * only when returnToZenvitec runs and is cleared by OnResume and flagReturned.
 */
using System;
using Android.App;
using Android.Content;
using Android.Content.PM;
using Android.Net;
using Android.Widget;
using Android.OS;

using TsPlatform;

using com.QuadaBex;

namespace com.QuadaBex.Activities
{
    [Activity]
    public class Act_InCall : TsActivity
    {
        //"States" for the Act_InCall objects
        static bool mbrAllowReturn = false; //during init, disallow return to avoid nonsense
        Button mbrToZenvitecBtn = null;
        Button mbrToCallBtn = null;
        TextView mbrInstuctionsTv = null;

        System.Timers.Timer mbrInCallMonitorTimer;      

        
        //Override to avoid ActivityBase bridging, which ordinarily takes care of returning the app to the current form
        protected override void OnCreate(Bundle bundle)
        {
            base.OnCreate(bundle);
            SetContentView(Resource.Layout.Act_InCall);

            // This is called directly with no argument, so coreControls stays null, and this class
            // never reads it.
            BridgeCoreAndNativeControls();

         
        }

        public static bool AllowReturn
        {
            get { return mbrAllowReturn; }
        }
        
        //No TsObjects here
        protected override void BridgeCoreAndNativeControls(PlatformCollection coreControls = null)
        {
            mbrToZenvitecBtn = FindViewById<Button>(Resource.Id.btn_ReturnToZenvitec);
            mbrToCallBtn = FindViewById<Button>(Resource.Id.btn_ReturnToCall);
            mbrInstuctionsTv = FindViewById<TextView>(Resource.Id.tv_ScreenTitle);

            // All three views take the caption_primaryColor style, applied through the application
            // context.
            mbrToZenvitecBtn.SetTextAppearance(Android.App.Application.Context, Resource.Style.caption_primaryColor);
            mbrToCallBtn.SetTextAppearance(Android.App.Application.Context, Resource.Style.caption_primaryColor);
            mbrInstuctionsTv.SetTextAppearance(Android.App.Application.Context, Resource.Style.caption_primaryColor);


            mbrToZenvitecBtn.Click += (a, b) => { returnToZenvitec(); };
            mbrToCallBtn.Click += (a, b) => { returnToCall(); };

            mbrInCallMonitorTimer = new System.Timers.Timer();
            // System.Timers.Timer raises Elapsed on a thread-pool thread, so the activity start in
            // returnToZenvitec goes through RunOnUiThread.
            mbrInCallMonitorTimer.Elapsed += (a, b) =>
            {
                //return to Zenvitec App if there is no call
                if (!TsPlatform.PlatformPhone.isInCall)
                {
                    returnToZenvitec();
                    // Stopping after the first no-call tick keeps the timer from starting the
                    // activity again every 250 ms.
                    mbrInCallMonitorTimer.Stop();
                }
            };
            
            mbrInCallMonitorTimer.Interval = 250;
            mbrInCallMonitorTimer.Start();
        }

        public void returnToZenvitec()
        {
            // The flag is set before the activity start is posted, so it is already true when that
            // start runs.
            mbrAllowReturn = true;
            //bring zenvitec back
            CurrentActivity.RunOnUiThread(new System.Action(() => { StartActivity(typeof(ZenvitecActivity)); }));
        }

        public void returnToCall()
        {
            TsPlatform.PlatformPhone.returnToCallScreen();
        }

        protected override void OnResume()
        {
            base.OnResume();
            // Each resume clears the flag again, so a return must be requested afresh after the
            // screen reappears.
            mbrAllowReturn = false;

            string numberInCall = TsPlatform.PlatformPhone.LastCallNumber;
            // A null or empty LastCallNumber gives the generic message instead of the number.
            if (numberInCall != null && numberInCall != "")
            {
                mbrInstuctionsTv.SetText("You are currently in a call to: " + numberInCall, TextView.BufferType.Normal);
            }
            else
            {
                mbrInstuctionsTv.SetText("Zenvitec has detected you are in a call.", TextView.BufferType.Normal);
            }
        }

        public static void flagReturned()
        {
            mbrAllowReturn = false;
        }
    }
}
