/*
 * Launcher and splash activity of the app. On create it shows a branded logo screen, derives a
 * company setting from a rebranded package name, reads logon values from a quadabex: link, caches
 * layout resource names and, once per process, installs a handler for unhandled Android
 * exceptions. On start it sends the user back to the in-call screen when required or resumes a
 * logged-on session. Otherwise, after a two-second pause, it checks storage and permission and
 * then opens the current form or the top screen. Tapping the screen skips straight to the top
 * screen.
 */
using System;
using Android.App;
using Android.Content;
using Android.Views;
using Android.OS;
using Android.Widget;
using Android.Net;
using System.Net;
using System.Threading;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using Android.Runtime;
using Android.Content.PM;

using TsPlatform;
using TelveTix;

using com.QuadaBex.Activities;
using com.QuadaBex.BridgeControls;

using File = TsPlatform.PlatformFile;
using Re = com.QuadaBex.Resource;
using Plugin.CurrentActivity;

namespace com.QuadaBex
{
    /// <summary>
    /// The browsable VIEW filter lets quadabex: links open this activity and feed
    /// ExtractLogonCredentials. NoHistory removes the activity from the back stack once the user
    /// leaves it.
    /// </summary>
    [IntentFilter(new[] { "QuadaBex.intent.action.Launch", "com.QuadaBex.ZenvitecActivity" }, Categories = new[] { "android.intent.category.DEFAULT" })]
    [IntentFilter(new[] { Intent.ActionView }, Categories = new[] { Intent.CategoryDefault, Intent.CategoryBrowsable }, DataScheme = "quadabex")]
    [Activity(Name = "com.QuadaBex.ZenvitecActivity", MainLauncher = true, Icon = "@drawable/launchericon", ScreenOrientation = ScreenOrientation.Portrait, Theme = "@android:style/Theme.NoTitleBar.Fullscreen", LaunchMode = Android.Content.PM.LaunchMode.SingleTop, NoHistory = true, Exported = true)]
    public class ZenvitecActivity : Activity
    {
        // Static, so the handler is attached only once per process even when the activity is
        // created again; without it every OnCreate would add another subscription.
        static bool mbrInitalisedExceptionHandler = false;

        // Each step has its own try, so a failure in logging does not stop the diagnostic email or
        // the log commit. Setting Handled asks the runtime not to treat the exception as fatal.
        public void HandleAndroidException(object sender, RaiseThrowableEventArgs e)
        {
            // Log the exception:
            try
            {
                TsLogger.LogException(new PlatformException(e.Exception));
            }
            catch (Exception)
            {
            }

            // Send a diagnostic report too:
            try
            {
                TsCommunications.QueueDiagnosticEmail(e.Exception);
            }
            catch (Exception)
            {
            }

            try
            {
                //some last time work
                TsLogger.CommitLogs();
            }
            catch (Exception)
            {
            }

            //mark as handled:
            e.Handled = true;
        }

        void cacheResources()
        {
            //remember the names of all layout resources
            if (TsActivity.LayoutResourceList == null)
            {
                TsActivity.LayoutResourceList = new List<string>();
                // Reflection over the generated Resource.Layout class collects only field names.
                // Because the list is static and checked for null, this runs once per process.
                foreach (FieldInfo field in typeof(Re.Layout).GetFields())
                {
                    TsActivity.LayoutResourceList.Add(field.Name);
                }
            }
        }

        protected override void OnCreate(Bundle bundle)
        {
            base.OnCreate(bundle);

            SetContentView(Resource.Layout.lay_ZenvitecActivity);

            //check if we have a different brand
            if (PlatformApplication.PackageName.ToUpper() != "com.QuadaBex".ToUpper())
            {
                // Worked example: package "com.QuadaBex.Acme" is upper-cased to
                // "COM.QUADABEX.ACME", "COM.QUADABEX" is removed, then dots are removed, giving
                // "ACME". A company value in a link read next overrides this.
                TelveTix.TsPersistentSettings.Company.Value = PlatformApplication.PackageName.ToUpper().Replace("com.QuadaBex".ToUpper(), "").Replace(".", "");
            }
            //check if we have been invoked by an scheme
            if (Intent.Data != null)
            {
                ExtractLogonCredentials(Intent.Data);
            }

            cacheResources();

            //set up exception handler
            if (mbrInitalisedExceptionHandler == false)
            {
                AndroidEnvironment.UnhandledExceptionRaiser += HandleAndroidException;
                mbrInitalisedExceptionHandler = true;
            }

            //hide status bar
            if (PlatformApplication.PackageName.ToUpper() == "com.QuadaBex".ToUpper())
            {
                // The main package runs full screen; rebranded packages keep the status bar.
                Window.SetFlags(WindowManagerFlags.Fullscreen, WindowManagerFlags.Fullscreen);
            }
            else
            {
                Window.ClearFlags(WindowManagerFlags.Fullscreen);
            }

            // Branding failures are swallowed, which leaves the layout's default logo and colours.
            try
            {
                ImageView logoImageView = FindViewById(Re.Id.imgZenvitecLogo) as ImageView;
                TsPictureBox pictureBox = new TsPictureBox("mbrZenvitecLogo", @"\style\" + TsCommunications.Logo);
                brgPictureBox brg = new brgPictureBox(logoImageView, ref pictureBox);

                RootView.SetBackgroundColor(TsCommunications.BackgroundColor.NativeColor);

                (FindViewById(Re.Id.ll_navbar) as LinearLayout)?.SetBackgroundColor(TsCommunications.BarColor.NativeColor);
                // Status and navigation bar colours can only be set from API level 21.
                if (PlatformDeviceDetails.getSDKVersion() >= 21)
                {
                    Window.ClearFlags(WindowManagerFlags.TranslucentStatus);
                    Window.AddFlags(WindowManagerFlags.DrawsSystemBarBackgrounds);
                    Window.SetStatusBarColor(TsCommunications.BackgroundColor.NativeColor);
                    Window.SetNavigationBarColor(TsCommunications.BackgroundColor.NativeColor);
                }
            }
            catch
            { }

            // When the app name contains this text, the logo is replaced by a fixed drawable,
            // stretched to fill with no side margins.
            if (TsCommunications.AppName.ToUpper().Contains("BRARADEX"))
            {
                ImageView trucImage = (ImageView)FindViewById(Re.Id.imgZenvitecLogo);
                trucImage.SetImageResource(Re.Drawable.logo_zenvitec_guest_braradex);
                LinearLayout.LayoutParams loparams = new LinearLayout.LayoutParams(trucImage.LayoutParameters);
                loparams.RightMargin = 0;
                loparams.LeftMargin = 0;
                trucImage.LayoutParameters = loparams;
                trucImage.SetScaleType(ImageView.ScaleType.FitXy);
            }

            CrossCurrentActivity.Current.Init(this, bundle);

            // The content view covers the whole screen, so any tap skips the splash.
            this.RootView.Click += new System.EventHandler((a, b) =>
            {
                startTopActivity();
            });
        }
        protected override void OnStart()
        {
            base.OnStart();

            // When the in-call screen may not be left, the user is sent back to it, and return
            // skips all session and splash logic.
            if (PlatformPhone.isInCall && PlatformDeviceDetails.LockdownIsHomeScreen())
            {
                if (Act_InCall.AllowReturn)
                {
                    Act_InCall.flagReturned();
                }
                else
                {
                    //Take user back to incall screen again
                    if (this.GetType() != typeof(Act_InCall))
                        this.StartActivity(typeof(Act_InCall));
                    return;
                }
            }
            else
                Act_InCall.flagReturned();

            // A session file or the logged-on flag counts as a session, but only one with a
            // non-empty logon timestamp skips the splash. Without that timestamp, control falls
            // through to the delayed checks.
            File mbrSessionFile = new File("CtrTsSession.txt", false);

            if (mbrSessionFile.Exists() || TsLogonFlag.LoggedOn)
            {
                //check if a form is already loaded
                if (!string.IsNullOrEmpty(TsPersistentSettings.LogonTimestamp.Value))
                {
                    if (TsActivity.CurrentActivity != null && TsActivity.CurrentActivity.GetType() != typeof(Act_InCall))
                        TsActivity.launchCurrentForm(this);
                    else
                    {
                        Intent dflt_intent = new Intent(Application.Context, typeof(Act_Top));
                        this.StartActivity(dflt_intent);
                    }
                    return;
                }
            }
            // The two-second sleep keeps the logo visible. The checks run in order: storage
            // mounted, storage permission, current form, then the top screen. Any exception is
            // swallowed, and then nothing is opened.
            new Thread(() =>
            {
                Thread.Sleep(2000);
                try
                {
                    if (global::Android.OS.Environment.ExternalStorageState != global::Android.OS.Environment.MediumMounted)
                        this.StartActivity(typeof(Act_SDCardError));
                    else if (!new PlatformPermissions().hasPermission(Plugin.Permissions.Abstractions.Permission.Storage))
                        this.StartActivity(typeof(Act_StoragePermissionError));
                    else if (TsForm.CurrentForm != null)
                        TsActivity.launchCurrentForm(this);
                    else
                        startTopActivity();
                }
                catch (Exception)
                {
                }
            }).Start();
        }

        protected override void OnResume()
        {
            base.OnResume();
            PlatformSetupChecks.ApplicationVisibility = true;
        }

        void ExtractLogonCredentials(Android.Net.Uri data)
        {
            string scheme = data.Scheme;
            string[] csvData = data.EncodedSchemeSpecificPart.TrimStart("//".ToArray()).Split('&');
            foreach (string item in csvData)
            {
                string name = item.Split('=')[0];
                string value = item.Split('=').ElementAtOrDefault(1) ?? "";
                if (name.ToLower() == "username")
                    TsPersistentSettings.Username.Value = WebUtility.UrlDecode(value);
                else if (name.ToLower() == "password")
                    TsPersistentSettings.LogonPassword.Value = WebUtility.UrlDecode(value);
                else if (name.ToLower() == "company")
                    TsPersistentSettings.Company.Value = WebUtility.UrlDecode(value);
                else if (name.ToLower() == "job")
                {
                    TsPersistentSettings.JobNumberFilter.Value = value;
                    TsPersistentSettings.SimpleLogon.Value = "Yes";
                }
                else if (name.ToLower() == "pin")
                {
                    TsPersistentSettings.PinLoginValue.Value = WebUtility.UrlDecode(value);
                }
            }

            //if complete login data has been provided, enable automatic logon
            if ((!string.IsNullOrEmpty(TsPersistentSettings.Username.Value) && !string.IsNullOrEmpty(TsPersistentSettings.LogonPassword.Value) && !string.IsNullOrEmpty(TsPersistentSettings.Company.Value)) ||
                (!string.IsNullOrEmpty(TsPersistentSettings.PinLoginValue.Value) && !string.IsNullOrEmpty(TsPersistentSettings.Company.Value)))
            {
                TsPersistentSettings.AutoLogon.Value = "Yes";
            }
            else
            {
                TsPersistentSettings.AutoLogon.Value = "No";
            }
        }

        void createShortcut()
        {
            // This asks the launcher, through the INSTALL_SHORTCUT broadcast, for a home-screen
            // icon that opens this activity; "duplicate" false asks it not to add a second copy.
            Intent s = new Intent("com.android.launcher.action.INSTALL_SHORTCUT");
            s.PutExtra("duplicate", false);
            s.PutExtra(Intent.ExtraShortcutName, GetString(Re.String.MyAPP_name));
            Intent.ShortcutIconResource ico = Intent.ShortcutIconResource.FromContext(ApplicationContext, Re.Drawable.launchericon);
            s.PutExtra(Intent.ExtraShortcutIconResource, ico);
            s.PutExtra(Intent.ExtraShortcutIntent, new Intent(ApplicationContext, typeof(ZenvitecActivity)));
            ApplicationContext.SendBroadcast(s);
        }

        void startTopActivity()
        {
            //user is not logged on, launch the top screen
            Intent intent = new Intent(Application.Context, typeof(Act_Top));
            // NoAnimation makes the move from the splash to the top screen instant.
            intent.AddFlags(ActivityFlags.NoAnimation);
            this.StartActivity(intent);
        }

        protected View RootView
        {
            get
            {
                // android.R.id.content is the parent of the inflated layout, and it is used for
                // the background colour and the tap handler.
                return this.Window.DecorView.FindViewById(global::Android.Resource.Id.Content);
            }
        }

        public static void setLogoSource(ImageView imv)
        {
            try
            {
                // Worked example: package "com.QuadaBex.Acme" gives the field name
                // "logo_com_quadabex_acme_braradex". If no such drawable exists, GetField returns
                // null and the resulting exception falls back to the default logo.
                string packageName = "logo_" + PlatformApplication.PackageName.Replace('.', '_').ToLower() + "_braradex";
                int resourceId = (int)typeof(Re.Drawable).GetField(packageName).GetValue(null);
                imv.SetImageResource(resourceId);
            }
            catch
            {
                imv.SetImageResource(Re.Drawable.logo_com_zalvotor_zenvitec);
            }
        }
    }
}
