/*
 * In-app browser. It loads the address from the "url" extra with JavaScript on, over https, or
 * over http in legacy mode. The close button finishes the activity. Touches and followed links
 * call TsActivity.registerClick. When PlatformDeviceDetails.LockdownIsHomeScreen is true, a
 * background thread checks the current URL on the UI thread every two seconds. If the URL matches
 * a blocked site, it clears the page, logs it and shows a message. Lifecycle callbacks pause these
 * checks and end the thread on destroy.
 */
using System;
using Android.App;
using Android.OS;
using Android.Webkit;
using Android.Widget;
using TsPlatform;
using Android.Content.PM;
using System.Threading;
using Android.Views;

namespace com.QuadaBex.Activities
{
    [Activity(Label = "Act_WebBrowser", Theme = "@android:style/Theme.NoTitleBar.Fullscreen", ScreenOrientation = ScreenOrientation.Portrait)]
    public class Act_WebBrowser : Activity
    {
        /// <summary>
        /// Read by the polling thread. Setting it to false in OnDestroy lets the loop exit after
        /// its current two-second sleep.
        /// </summary>
        private bool mbrAlive = true;
        /// <summary>
        /// True while the activity is paused or stopped, so no check is posted while it is hidden;
        /// the thread keeps sleeping.
        /// </summary>
        private bool mbrPaused;
        private string[] mbrCachedBlockedSites;

        protected override void OnCreate(Bundle savedInstanceState)
        {
            base.OnCreate(savedInstanceState);

            SetContentView(Resource.Layout.WebBrowser);

            // The extra must hold the address without a scheme, because the scheme is added below.
            string mbrUrl = Intent.Extras.GetString("url");

            WebView webView = (WebView)FindViewById(Resource.Id.webView);           

            webView.SetWebViewClient(new browserViewClient());

            webView.Settings.JavaScriptEnabled = true;
            webView.LoadUrl((TelveTix.TsCommunications.IsLegacyMode() ? "http" : "https")+"://" + mbrUrl);

            webView.SetOnTouchListener(new MyOnTouchListener());

            Button closeButton = (Button)FindViewById(Resource.Id.closeButton);

            closeButton.Click += (a, b) =>
             {
                 Finish();
             };

            if (PlatformDeviceDetails.LockdownIsHomeScreen())
            {
                new Thread(() =>
                {
                    while (mbrAlive)
                    {
                        if (!mbrPaused)
                        {
                            RunOnUiThread(() =>
                            {
                                if (isBlocked(webView.Url))
                                {
                                    webView.ClearView();

                                    TelveTix.TsLogger.LogGeneralLog("Blocked site: " + webView.Url);

                                    PlatformSetupChecks.displayNativeMessageOnScreen("Site blocked", "");
                                }
                            });
                        }

                        Thread.Sleep(2000);
                    }
                }).Start();
            }
        }

        private bool isBlocked(string url)
        {
            if ((mbrCachedBlockedSites != null ? mbrCachedBlockedSites : PlatformDeviceLockdown.BlockedWebsites) == null || url == null)
                return false;

            url = url.ToLower();

            foreach (string site in PlatformDeviceLockdown.BlockedWebsites)
            {
                if (url.ToLower().Contains(site.Trim().ToLower()))
                    return true;
            }

            return false;
        }

        protected override void OnPause()
        {
            base.OnPause();
            mbrPaused = true;
        }

        protected override void OnResume()
        {
            base.OnResume();
            mbrPaused = false;
        }

        protected override void OnStop()
        {
            base.OnStop();
            mbrPaused = true;
        }

        protected override void OnDestroy()
        {
            base.OnDestroy();
            mbrAlive = false;
        }

        private class browserViewClient : WebViewClient
        {
            public override bool ShouldOverrideUrlLoading(WebView view, string url)
            {
                TsActivity.registerClick();

                view.LoadUrl(url);
                // The URL is loaded in this same view, and returning false lets the WebView carry
                // on with the load.
                return false;
            }
        }
        public class MyOnTouchListener : Java.Lang.Object, View.IOnTouchListener
        {
            public bool OnTouch(View v, MotionEvent e)
            {
                TsActivity.registerClick();
                // Returning false leaves the touch unconsumed, so scrolling and taps on the page
                // still work.
                return false;
            }
        }
    }
}
