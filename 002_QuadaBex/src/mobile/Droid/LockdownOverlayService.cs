using System;
using System.Threading;
using Android.App;
using Android.Content;
using Android.Runtime;
using Android.Views;
using Android.Widget;
using TelveTix;
using TsPlatform;
using com.QuadaBex;

namespace NorreLio
{
    /// <summary>
    /// Keeps two overlay windows in step with the lock state: a status-bar blocker and an
    /// "activate" prompt. The views are static because the Locker callback uses them too.
    /// </summary>
    [Service]
    public class LockdownOverlayService : Service
    {
        private static IWindowManager windowManager;
        private static ImageView mbrBlockStatusBarImg;
        private static TextView mbrPleaseActivateTV;
        private static bool IsQuadaBex = true;
        /// <summary>
        /// Volatile because the polling thread reads it while OnDestroy sets it.
        /// </summary>
        private volatile bool stopped = false;
        public static bool Running { get; set; } = false;
        public static bool StatusBarBlocked { get; set; } = false;
        public static bool ActivateLockdownShowing { get; set; } = false;
        public static bool HasBeenLockded { get; set; } = false;

        public static bool StoragePermissionQuadaBex
        {
            get
            {
                // Any failure while checking the marker file counts as no permission.
                try { return new PlatformFile("/Storage Card/Lockdown/CtrStoragePermissionMobile.txt", true).Exists(); } catch { }
                return false;
            }
        }

        public override Android.OS.IBinder OnBind(Intent intent)
        {
            return null;
        }

        public override StartCommandResult OnStartCommand(Intent intent, StartCommandFlags flags, int startId)
        {
            // Sticky so the system restarts the service after killing it.
            return StartCommandResult.Sticky;
        }

        public override void OnCreate()
        {
            base.OnCreate();
            Running = true;
            StatusBarBlocked = false;
            ActivateLockdownShowing = false;

            // The locked flag is kept in shared preferences so it survives service restarts.
            var prefs = Android.App.Application.Context.GetSharedPreferences("TCLockdown", FileCreationMode.Private);
            HasBeenLockded = prefs.GetBoolean("HasBeenLocked", false);

            try
            {
                Android.App.Application.Context.GetSystemService(Context.WindowService);
                windowManager = Android.App.Application.Context.GetSystemService(Context.WindowService).JavaCast<IWindowManager>();
                mbrBlockStatusBarImg = new ImageView(this);
                mbrBlockStatusBarImg.SetImageResource(Resource.Drawable.BlockForStorageStatusBar);

                mbrPleaseActivateTV = new TextView(this);
                mbrPleaseActivateTV.Text = "Please activate Lockdown";
                mbrPleaseActivateTV.SetBackgroundColor(Android.Graphics.Color.Black);
                mbrPleaseActivateTV.SetTextColor(Android.Graphics.Color.White);
                mbrPleaseActivateTV.TextSize = 22;
                mbrPleaseActivateTV.Gravity = GravityFlags.CenterHorizontal | GravityFlags.CenterVertical;

                //We use a thread, they didn't like the timer in Xamarin.
                var mHandler = new Android.OS.Handler(Android.OS.Looper.MainLooper, new Locker());

                new Thread(new ThreadStart(delegate
                {
                    // Once a second this posts an overlay refresh and then updates the saved
                    // locked flag. The flag is cleared when the system is unlocked or permission
                    // is missing. It is set only when Lockdown is the home screen while the system
                    // is locked. Exceptions are ignored so the loop keeps running.
                    while (!stopped)
                    {
                        try
                        {
                            mHandler.ObtainMessage().SendToTarget();
                            //If we've been Deactivated, clear the locked flag
                            if (!StoragePermissionQuadaBex || LockEnforcer.SystemIsUnlocked())
                            {
                                prefs.Edit().PutBoolean("HasBeenLocked", false).Commit();
                                HasBeenLockded = false;
                            }
                            else if (
                                (!LockdownOverlayService.HasBeenLockded) &&
                                (LockEnforcer.LockdownIsHomeScreen()) &&
                                (!LockEnforcer.SystemIsUnlocked())
                            )
                            {
                                prefs.Edit().PutBoolean("HasBeenLocked", true).Commit();
                                HasBeenLockded = true;
                            }
                        }
                        catch (Exception) { }
                        Thread.Sleep(1000);
                    }
                })).Start();
            }
            catch
            {
            }
        }

        /// <summary>
        /// Runs on the main looper once per tick. The static flags track which views are attached,
        /// so each view is added at most once and removed only after it was added.
        /// </summary>
        private class Locker : Java.Lang.Object, Android.OS.Handler.ICallback
        {
            public bool HandleMessage(Android.OS.Message message)
            {
                WindowManagerLayoutParams Params = new WindowManagerLayoutParams(
                   ViewGroup.LayoutParams.MatchParent,
                   ViewGroup.LayoutParams.WrapContent,
                   WindowManagerTypes.SystemError,
                   WindowManagerFlags.NotFocusable | WindowManagerFlags.NotTouchModal | WindowManagerFlags.LayoutInScreen,
                   Android.Graphics.Format.Translucent);
                Params.Gravity = GravityFlags.Top | GravityFlags.Left;
                Params.X = 0;
                Params.Y = 0;

                WindowManagerLayoutParams Params2 = new WindowManagerLayoutParams(
                    ViewGroup.LayoutParams.MatchParent,
                    ViewGroup.LayoutParams.WrapContent,
                    WindowManagerTypes.SystemError,
                    WindowManagerFlags.NotFocusable | WindowManagerFlags.NotTouchModal | WindowManagerFlags.LayoutInScreen,
                    Android.Graphics.Format.Translucent);
                Params2.Gravity = GravityFlags.Top;
                Params2.X = 0;
                Params2.Y = 0;
                Params2.HorizontalMargin = 50;
                Params2.Height = 220;

                // When the system is unlocked or permission is missing, both overlays come down
                // and nothing else happens this tick.
                if (
                    (LockEnforcer.SystemIsUnlocked()) ||
                    (!LockdownOverlayService.StoragePermissionQuadaBex)
                )
                {

                    if (StatusBarBlocked)
                    {
                        windowManager.RemoveView(mbrBlockStatusBarImg);
                        LockdownOverlayService.StatusBarBlocked = false;
                    }
                    if (LockdownOverlayService.ActivateLockdownShowing)
                    {
                        windowManager.RemoveView(mbrPleaseActivateTV);
                        LockdownOverlayService.ActivateLockdownShowing = false;
                    }
                    return true;
                }

                try
                {
                    if (
                        (LockEnforcer.LockdownIsHomeScreen()) &&
                        (!LockdownOverlayService.StatusBarBlocked)
                    )
                    {
                        // The flag is set only after AddView succeeds, so a failed add is retried
                        // on the next tick.
                        windowManager.AddView(mbrBlockStatusBarImg, Params);
                        LockdownOverlayService.StatusBarBlocked = true;
                    }
                }
                catch (Exception)
                {

                }

                //1 second Decision for prompting the user to re-activate lockdown.
                if (
                    (LockdownOverlayService.HasBeenLockded) &&
                    (!LockEnforcer.LockdownIsHomeScreen()) &&
                    (!LockdownOverlayService.ActivateLockdownShowing) &&
                    TsPersistentSettings.Company.Value.ToUpper() == "ELNORIX"
                )
                {
                    // The prompt appears only after the device has been locked before and Lockdown
                    // is no longer the home screen.
                    try
                    {
                        windowManager.AddView(mbrPleaseActivateTV, Params2);
                        LockdownOverlayService.ActivateLockdownShowing = true;
                    }
                    catch (Exception)
                    {

                    }

                    // The relaunch loop runs only while the prompt is showing. It ends once the
                    // prompt is removed, or at once if AddView failed.
                    if (IsQuadaBex)
                    {
                        new Thread(new ThreadStart(delegate
                        {
                            while (LockdownOverlayService.ActivateLockdownShowing)
                            {
                                try
                                {
                                    Intent lunchIntent = Application.Context.PackageManager.GetLaunchIntentForPackage("com.NorreLio");
                                    lunchIntent.AddFlags(ActivityFlags.ExcludeFromRecents);
                                    Application.Context.StartActivity(lunchIntent);
                                    //Prompt every 25 seconds. Both apps must be configured for this to work in a security sense.
                                    Thread.Sleep(25000);
                                }
                                catch { }
                            }
                        })).Start();
                    }
                }

                // The prompt is removed as soon as Lockdown is the home screen again, and that
                // also ends the relaunch loop.
                if (
                    (LockEnforcer.LockdownIsHomeScreen()) &&
                    (LockdownOverlayService.ActivateLockdownShowing)
                )
                {
                    windowManager.RemoveView(mbrPleaseActivateTV);
                    LockdownOverlayService.ActivateLockdownShowing = false;
                }

                return true;
            }
        }

        /// <summary>
        /// The flags are read before being cleared so that only views actually attached are
        /// removed. Setting stopped ends the polling loop. Any exception is swallowed.
        /// </summary>
        public override void OnDestroy()
        {
			try
			{
				bool statusBarWasBlocked = StatusBarBlocked;
				bool activateWasShowing = LockdownOverlayService.ActivateLockdownShowing;
				stopped = true;
				Running = false;
				StatusBarBlocked = false;
				LockdownOverlayService.ActivateLockdownShowing = false;
				base.OnDestroy();
				if (mbrBlockStatusBarImg != null && statusBarWasBlocked)
				{
					windowManager.RemoveView(mbrBlockStatusBarImg);
				}
				if (mbrPleaseActivateTV != null && activateWasShowing)
				{
					windowManager.RemoveView(mbrPleaseActivateTV);
				}
			}
			catch { }
        }
    }
}
