/*
 * Turns the bound service's current core form into a native Android screen and keeps the two in
 * step. On create or start the activity binds to the background service; once connected,
 * BridgeCoreForm_To_CurrentActivity asks GetCorrespondingActivity which activity type, orientation
 * and layout the core form needs. It then either wires the form's controls to this activity's
 * views (autoBridge, basicAutoBridge or a subclass override) or launches the matching activity
 * through StartActivity, which finishes the current one. Later core-form changes arrive through
 * the service event in OnCoreFormChanged and take the same launch path. The binder, connection
 * flag, current activity and foreground/background flags are static, so every activity instance
 * shares them. Lifecycle overrides also re-front the task under lockdown, handle camera and
 * GPS-settings results, forward the hardware back key and clear view and core references on
 * destroy.
 */
using Android.App;
using Android.Content;
using Android.Content.Res;
using Android.Runtime;
using Android.Views;
using Android.Widget;
using Android.OS;
using System.Collections.Generic;
using com.QuadaBex.BridgeControls;
using com.QuadaBex.Utils;
using Android.Graphics;
using TelveTix;
using TsPlatform;
using System.Threading;
using System.Linq;
using Java.IO;
using Android.Locations;
using NorreLio;
using System.Reflection;
using com.QuadaBex.Service;
using Android.Util;
using System;

namespace com.QuadaBex.Activities
{
    public abstract class TsActivity : Android.App.Activity
    {
        /// <summary>
        /// Cache of every field name in Resource.Layout, filled lazily by getLayoutResources; it
        /// stays null until the first lookup, and setting it back to null makes the next lookup
        /// rebuild it.
        /// </summary>
        public static List<string> LayoutResourceList = null;
        /// <summary>
        /// Set only by ServiceConnection.OnServiceConnected; because it is static, an activity
        /// created after the first bind reuses it, and GetCurrentCoreForm and ServiceBound read it.
        /// </summary>
        protected static ServiceBinder mbrServiceBinder;
        /// <summary>
        /// Created once and reused for every BindService call, so the core-form change handler it
        /// holds is subscribed a single time rather than once per activity.
        /// </summary>
        private static ServiceConnection mbrServiceConnection;
        /// <summary>
        /// True after OnServiceConnected and false again after OnUnbind or OnServiceDisconnected;
        /// OnCreate and OnStart read it to choose between binding and bridging straight away.
        /// </summary>
        private static bool mbrConnectedToService;
        private static TsActivity mbrCurrentActivity;

        /// <summary>
        /// Per instance: once true, a later OnStart on the same activity (for example after
        /// returning from the background) does not bridge the controls a second time.
        /// </summary>
        private bool mbrCoreAndNativeControlsBridged;
        /// <summary>
        /// The core form's up, back or cancel button, found by extractBackButton during bridging;
        /// OnBackPressed fires its Click event.
        /// </summary>
        private TelveTix.TsButton mbrBackButton;

        public static string TAG = "TruckM";
        public static string TAG2 = "Zenvitec_Lifecycle";
        protected string mbrResName;

        /// <summary>
        /// Set by applicationDidEnterBackground when the activity stops without window focus and
        /// cleared by applicationWillEnterForeground in OnStart, so the foreground log entry is
        /// written once per return.
        /// </summary>
        public static bool isAppWentToBg = false;
        /// <summary>
        /// Mirrors the last value passed to OnWindowFocusChanged; applicationDidEnterBackground
        /// only flags a background move when this is false.
        /// </summary>
        public static bool isWindowFocused = false;
        public static bool isMenuOpened = false;
        /// <summary>
        /// Set by the back-press thread after firing the core button and cleared by
        /// OnWindowFocusChanged the next time focus is lost.
        /// </summary>
        public static bool isBackPressed = false;

        /// <summary>
        /// True as soon as a binder has been stored; only the connection flag is cleared on
        /// disconnect, so this reflects whether a binder was ever received.
        /// </summary>
        public static bool ServiceBound { get { return mbrServiceBinder != null; } }


        /// <summary>
        /// Only OnCreate assigns this; StartActivity falls back to it when no activity is passed,
        /// and OnServiceConnected bridges into it rather than into the activity that called
        /// BindService.
        /// </summary>
        public static TsActivity CurrentActivity
        {
            get
            {
                return mbrCurrentActivity;
            }
            private set
            {
                mbrCurrentActivity = value;
            }
        }

        //*******************************************************************
        private enum enmOrientation
        {
            Portrait = 0,
            Landscape = 1
        }

        //*******************************************************************
        protected override void OnCreate(Bundle bundle)
        {

            // Order matters here: the title feature must be requested before any content view is
            // set, so it follows base.OnCreate directly and precedes all layout work.
            Android.Util.Log.Debug(TAG2, "Calling OnCreate()");
            base.OnCreate(bundle);
            RequestWindowFeature(WindowFeatures.NoTitle);

            // Fullscreen is applied to non-privileged users, lockdown installs and the signature
            // screen, and then only when the running package name matches the expected one
            // case-insensitively.
            if (!TsCommunications.IsPrivilegedUser() || PlatformDeviceDetails.LockdownIsInstalled() || this.GetType() == typeof(Act_SignatureLandscape))
            {
                if (PlatformApplication.PackageName.ToUpper() == "com.QuadaBex".ToUpper())
                {
                    Window.SetFlags(WindowManagerFlags.Fullscreen, WindowManagerFlags.Fullscreen);
                }
            }
            
            //******** Apply the screen orientations to the activity
            enmOrientation screenOrientation;
            // A missing or unknown "orientation" extra makes TryParse fail and leaves the default
            // value 0, Portrait; for example a null extra gives Portrait and "Landscape" gives
            // Landscape.
            System.Enum.TryParse<enmOrientation>(this.Intent.GetStringExtra("orientation"), out screenOrientation);

            //We are making default tablet landscape. Activities are preset to portrait unless they are tablets. Forms can override.
            bool isTablet = ((Android.App.Application.Context.Resources.Configuration.ScreenLayout & ScreenLayout.SizeMask)
                        >= ScreenLayout.SizeLarge);


            // Orientation is only forced on phones, on the signature screen or on the "Scanner
            // Helper" form; other tablet screens keep the system orientation. GetCurrentCoreForm
            // returns null before the service is bound, which skips the name test.
            if (this.GetType() == typeof(Act_SignatureLandscape) || (GetCurrentCoreForm() != null && GetCurrentCoreForm().Name == "Scanner Helper") || isTablet == false)
            {
                if (screenOrientation == enmOrientation.Portrait)
                {
                    RequestedOrientation = Android.Content.PM.ScreenOrientation.Portrait;
                }
                else
                {
                    RequestedOrientation = Android.Content.PM.ScreenOrientation.Landscape;
                }
            }


            // Registered before binding so that OnServiceConnected, which bridges through
            // CurrentActivity, targets this new instance.
            CurrentActivity = this;
            // The content stays hidden until BridgeCoreForm_To_CurrentActivity bridges it and
            // shows it, so an activity that is about to be replaced never draws its layout.
            RootView.Visibility = ViewStates.Invisible;
            // Any tap on the root view records the click time through registerClick.
            RootView.Click += (a, b) => registerClick();
            // Only the first activity binds here; later activities see the flag already set and
            // get bridged from OnStart instead.
            if (!mbrConnectedToService) BindToService();
            try
            {
                // Bar colouring and task description need API 21 or later; any exception is
                // swallowed so theming problems never stop the activity from being created.
                if(PlatformDeviceDetails.getSDKVersion()>= 21)
                {
                    Window.ClearFlags(WindowManagerFlags.TranslucentStatus);
                    Window.AddFlags(WindowManagerFlags.DrawsSystemBarBackgrounds);
                    Window.SetStatusBarColor(TsCommunications.BackgroundColor.NativeColor);
                    Window.SetNavigationBarColor(TsCommunications.BackgroundColor.NativeColor);
                    SetTaskDescription(new ActivityManager.TaskDescription(PlatformApplication.AppName
                        , BitmapFactory.DecodeResource(Resources, Resource.Mipmap.icon), TsCommunications.BackgroundColor.NativeColor));
                }
            }
            catch { }
                // When outgoing data is disabled and the ghost-mode setting contains "ENABLED" in
                // any letter case, a fixed colour replaces the normal background colour.
                if (TsCommunications.OutgoingDataEnabled() == false && TsPersistentSettings.ChangeBackgroundGhostMode.Value.ToUpper().Contains("ENABLED"))
                RootView.SetBackgroundColor(Android.Graphics.Color.ParseColor("#707070"));
            else
                RootView.SetBackgroundColor(TsCommunications.BackgroundColor.NativeColor);
            RootView.SoundEffectsEnabled = false;

            //******** Auto logon an autopin logon if enabled
            try
            {
                // Only the value "yes", compared case-insensitively, turns on auto logon.
                if (TsPersistentSettings.AutoLogon.Value.ToLower() == "yes")
                {
                    // Runs off the UI thread because it polls once a second, with no timeout,
                    // until a core form exists.
                    Thread autoLogonThread = new Thread(() =>
                    {
                        //******** Wait for the TopForm to be created before continuing
                        while (TsForm.CurrentForm == null) Thread.Sleep(1000);
                        // Only the top and logon forms take auto logon; any other form ends the
                        // thread and leaves the setting unchanged for a later activity.
                        if (TsForm.CurrentForm is frmTop || TsForm.CurrentForm is frmLogon)
                        {
                            //******** Prevent auto logon from attempting again
                            TsPersistentSettings.AutoLogon.Value = "No";
                            //******** Auto logon for frmTop
                            if (TsForm.CurrentForm.GetType() == typeof(frmTop))
                                ((frmTop)TsForm.CurrentForm).PerformAutoLogon();
                            //******** Auto logon for frmLogon
                            else if (TsForm.CurrentForm is frmLogon) ((frmLogon)TsForm.CurrentForm).performAutoPinLogon();
                        }
                    });
                    // The thread is started and not awaited, so OnCreate returns while the logon
                    // is still pending.
                    autoLogonThread.Start();
                }
            }
            catch (Exception ex)
            {
                // Failures while reading the setting or starting the thread are reported as a
                // diagnostic email naming the current form's type.
                TsCommunications.QueueDiagnosticEmail(new TsPlatform.PlatformException(ex, "Exception caught (LINE 45) Current Form = " + TelveTix.TsForm.CurrentForm.GetType().FullName));
            }
        }

        //*******************************************************************
        protected override void OnStart()
        {
            Android.Util.Log.Debug(TAG2, "Calling OnStart()");
            base.OnStart();

			// Writes the foreground log entry only when OnStop had flagged a move to the
			// background.
			applicationWillEnterForeground();

			// Updates the plugin's notion of the current activity to the instance registered in
			// OnCreate.
			Plugin.CurrentActivity.CrossCurrentActivity.Current.Activity = CurrentActivity;
			//******** Line Added to fix issue where status bar is opaque while call is happening as status was set transparent to lose it.
			if(this.GetType() == typeof(Act_InCall))
			{
				// The in-call screen is shown at once and returns early, so it is never bridged or
				// replaced from here.
				RootView.Visibility = ViewStates.Visible;
				return;
			}

			// Activities started with a "scan" extra skip bridging entirely on start.
			if (Intent.GetStringExtra("scan") == null)
            {
                // If the service is not yet connected, bridging happens later in
                // OnServiceConnected; otherwise it happens now.
                if (!mbrConnectedToService)
                    BindToService();
                else
                    BridgeCoreForm_To_CurrentActivity();
            }
        }

        //*******************************************************************
        private void AddLanguageFlag()
        {
            //******** Attach the flag icon to the top left of the content frame
            RelativeLayout mbrHeaderTop = (RelativeLayout)FindViewById(Resource.Id.native_content_frame);
            // Nothing is added when the layout has no native_content_frame; the icon is pinned 10
            // dp from the left and top of that frame.
            if (mbrHeaderTop != null)
            {
                //******** Add new flag icon
                ImageView flagIcon = new ImageView(this);
                flagIcon.SetImageResource(Resource.Drawable.iconFlag);
                // The fixed id lets basicAutoBridge find this icon later through
                // viewFromName("mbrFlagIcon").
                flagIcon.Id = Resource.Id.mbrFlagIcon;
                RelativeLayout.LayoutParams param = new RelativeLayout.LayoutParams(ViewGroup.LayoutParams.WrapContent, ViewGroup.LayoutParams.WrapContent);
                param.LeftMargin = (int)Converter.convertDpToPixel(10, this);
                param.TopMargin = (int)Converter.convertDpToPixel(10, this);
                param.AddRule(LayoutRules.AlignParentLeft);
                mbrHeaderTop.AddView(flagIcon, param);
            }
        }

        //*******************************************************************
        private void AddPaddingToTopLabelContainer()
        {
            //******** Leave room for the flag icon left of the top label
            LinearLayout topLabelContainer = (LinearLayout)FindViewById(Resource.Id.mbrTopLabelContainer);
            // Layouts without the top label container are left unchanged.
            if (topLabelContainer != null)
            {
                // The 40 dp left padding clears the flag icon placed by AddLanguageFlag; the 20 on
                // the right is passed as raw pixels.
                topLabelContainer.SetPadding((int)Converter.convertDpToPixel(40, this), 0, 20, 0);
            }
        }

        //*******************************************************************
        protected bool CoreAndNativeControlsBridged
        {
            get { return mbrCoreAndNativeControlsBridged; }
            set { mbrCoreAndNativeControlsBridged = value; }
        }

        //*******************************************************************
        protected void BindToService()
        {
            // The service is started before it is bound so that it keeps running as a started
            // service after the binding is released.
            try
            {
                this.StartService(new Intent(((ContextWrapper)this.Application).BaseContext, typeof(Service.ZenvitecService)));
                // Reusing one connection object keeps the handler subscription in
                // OnServiceConnected from repeating.
                if (mbrServiceConnection == null) mbrServiceConnection = new ServiceConnection();
                // AutoCreate creates the service for the binding if it is not already running;
                // OnServiceConnected is called once it is ready.
                this.BindService(new Intent(((ContextWrapper)this.Application).BaseContext, typeof(Service.ZenvitecService)), mbrServiceConnection, Bind.AutoCreate);
            }
            catch (System.Exception ex)
            {
                // An exception whose message contains "app is in background" is ignored so a start
                // attempted from the background does not crash; every other exception is rethrown.
                if (!ex.Message.Contains("app is in background")) throw;
            }
        }

        //*******************************************************************
        private class ServiceConnection : Java.Lang.Object, IServiceConnection
        {
            /// <summary>
            /// Service instance taken from the binder; its OnCoreFormChanged event drives activity
            /// changes.
            /// </summary>
            private Service.ZenvitecService mbrService;
            /// <summary>
            /// Kept so the handler is created and subscribed only once per connection object.
            /// </summary>
            private Service.ZenvitecService.CoreFormChangedHandler mbrCoreFormChangeHandler;

            public ServiceConnection() { }

            //*******************************************************************
            public void OnServiceConnected(ComponentName name, IBinder service)
            {
                // Any binder that is not a ServiceBinder is ignored, leaving the connection flag
                // false.
                Service.ServiceBinder serviceBinder = service as Service.ServiceBinder;
                if (serviceBinder != null)
                {
                    mbrService = serviceBinder.GetService();
                    // The binder and flag are stored before bridging because
                    // BridgeCoreForm_To_CurrentActivity reads mbrServiceBinder to fetch the core
                    // form.
                    TsActivity.mbrServiceBinder = serviceBinder;
                    TsActivity.mbrConnectedToService = true;
                    //******** Core Events
                    TsActivity.CurrentActivity.BridgeCoreForm_To_CurrentActivity();
                    // Core-form changes are routed to the static OnCoreFormChanged, which starts
                    // the matching activity for each new form.
                    if (this.mbrCoreFormChangeHandler == null)
                    {
                        this.mbrCoreFormChangeHandler = new Service.ZenvitecService.CoreFormChangedHandler(OnCoreFormChanged);
                        this.mbrService.OnCoreFormChanged += this.mbrCoreFormChangeHandler;
                    }
                }
            }
            //*******************************************************************
            public bool OnUnbind(Intent intent)
            {
                // Clears the connection flag so the next OnCreate or OnStart binds again; returns
                // false.
                TsActivity.mbrConnectedToService = false;
                return false;
            }

            //*******************************************************************
            public void OnServiceDisconnected(ComponentName name)
            {
                // Called when the service process goes away; the next OnStart then rebinds instead
                // of bridging.
                TsActivity.mbrConnectedToService = false;
            }
        }

        //*******************************************************************
        protected void HideViewIfNotBridged(View view, bool bridged)
        {
            // Gone removes the view from layout as well as hiding it; a bridged view is left as it
            // is.
            if (!bridged) view.Visibility = ViewStates.Gone;
        }

        //*******************************************************************
        protected TsForm GetCurrentCoreForm()
        {
            // Returns null when no binder has been stored yet, when the binder has no service, or
            // when the service has no current form.
            return mbrServiceBinder?.GetService()?.GetCurrentCoreForm();
        }

        //*******************************************************************
        protected View RootView { get { return this.Window.DecorView.FindViewById(Android.Resource.Id.Content); } }

        //*******************************************************************
        protected override void OnPause()
        {
            base.OnPause();
            Android.Util.Log.Debug(TAG2, "Calling OnPause()");
            // Cleared here and set again by the next OnResume; the lockdown thread below uses this
            // gap to tell a switch between app screens from leaving the app.
            PlatformSetupChecks.ApplicationVisibility = false;

            // Only under lockdown, when not battery-optimised, not temporarily unlocked, and while
            // the system is not unlocked, does pausing try to bring the app back.
            if (LockEnforcer.LockdownInstalled() && !TsStateSettings.IsBatteryOptimised && !TsStateSettings.TemporarilyUnlockLockdown)
            {
                if (!LockEnforcer.SystemIsUnlocked())
                {
                    // After 300 ms the flag is checked again: if another activity of the app
                    // resumed in that time it is true and nothing happens; if it is still false
                    // the task is moved back to the front.
                    Thread t = new Thread(() =>
                    {
                        Thread.Sleep(300);
                        if (PlatformSetupChecks.ApplicationVisibility == false)
                        {
                            ActivityManager _mgr = (ActivityManager)Application.Context
                .GetSystemService(Activity.ActivityService);
                            _mgr.MoveTaskToFront(this.TaskId, 0);
                        }
                    });
                    t.Start();
                }
            }
        }

        //*******************************************************************
        protected override void OnResume()
        {
            // Unless a call is active, resuming ends any temporary lockdown unlock granted
            // earlier.
            base.OnResume();

            if(!PlatformPhone.IsCallActive(Android.App.Application.Context))
                TsStateSettings.TemporarilyUnlockLockdown = false;

            // Resets the calling-number flag on every resume.
            PlatformPhone.mbrCallingNumber = false;

            Android.Util.Log.Debug(TAG2, "Calling OnResume()");
            //******** Set the current activity
            Plugin.CurrentActivity.CrossCurrentActivity.Current.Activity = CurrentActivity;
            // Setting this true is what stops the delayed re-front check started by the previous
            // OnPause.
            PlatformSetupChecks.ApplicationVisibility = true;
            //******** Turn off update mode
            PlatformDeviceLockdown.DisableUpdateMode();
            //******** Call any "OnFormLoaded" events that are registered
            new Thread(() =>
            {
                try
                {
                    TsForm.OnFormLoaded.Fire();
                    TsForm.IsLoading = false;
                }
                catch (System.Exception ex)
                {
                    // A failing handler is reported by diagnostic email with the current form,
                    // message and stack trace.
                    TsCommunications.QueueDiagnosticEmail("Failed firing OnFormLoaded event for " + TsForm.CurrentForm.ToString() + " | Exception Message: " + ex.Message + " | Stack Trace: " + ex.StackTrace);
                    TsForm.IsLoading = false;
                }
            }).Start();
        }

        //*******************************************************************
        protected override void OnActivityResult(int requestCode, [GeneratedEnum] Result resultCode, Intent data)
        {
            base.OnActivityResult(requestCode, resultCode, data);

            //******** CAMERA CAPTURE ACTIVITY
            if (requestCode == PlatformCamera.CAPTURE_IMAGE_ACTIVITY_REQUEST_CODE)
            {
                //******** Result OK - Image was captured
                if (resultCode == Result.Ok)
                {
                    // Both streams start null so the finally block can close only those that were
                    // opened.
                    InputStream sourceStream = null;
                    OutputStream targetStream = null;

                    // Source is the file behind the shared capture URI; the destination is a file
                    // named NextImageTitle in the Pictures folder under the app's files directory.
                    File fileExt = new File(PlatformCamera.sharedImageUri.Path);
                    File sdZenvitecDir = new File(new File(string.Format("{0}/Zenvitec/Pictures/{1}", Application.Context.FilesDir, PlatformCamera.NextImageTitle)).Path);

                    try
                    {
                        // CreateNewFile returns false when the file already exists, and the copy
                        // then overwrites it.
                        sdZenvitecDir.CreateNewFile();

                        sourceStream = new FileInputStream(fileExt);
                        targetStream = new FileOutputStream(sdZenvitecDir);
                        // Copies in 1024-byte chunks until Read returns 0 or less, which includes
                        // -1 at end of stream.
                        byte[] buffer = new byte[1024];
                        int length;

                        while ((length = sourceStream.Read(buffer)) > 0)
                        {
                            targetStream.Write(buffer, 0, length);
                        }

                    }
                    catch (IOException ioex)
                    {
                        // Copy errors are only printed; the flow continues, deletes the source and
                        // still reports PICTURE_TAKEN.
                        ioex.PrintStackTrace();
                    }
                    finally
                    {
                        // Each close is guarded by its own null check, and close errors are
                        // printed and swallowed.
                        try
                        {
                            if (sourceStream != null)
                                sourceStream.Close();
                            if (targetStream != null)
                                targetStream.Close();
                        }
                        catch (IOException ioex)
                        {
                            ioex.PrintStackTrace();
                        }

                    }

                    //******** Remove the source image
                    if (fileExt.Exists()) fileExt.Delete();


                    //******** Set the picture status
                    PlatformCamera.SetStatus(PlatformCamera.enmStatus.PICTURE_TAKEN);
                }
                else
                {
                    //******** Set the picture status
                    PlatformCamera.SetStatus(PlatformCamera.enmStatus.NONE);

                    //******** Log a message
                    Log.Warn(TAG, "CAPTURE_IMAGE_ACTIVITY_REQUEST_CODE not Result.Ok");
                }
            }
            
            //******** GPS SETTINGS ACTIVITY
            else if (requestCode == PlatformGps.REQUEST_CHECK_GPS_SETTINGS)
            {
                // Accepting the prompt records high-accuracy location, receiver on and network on
                // together.
                if (resultCode == Result.Ok)
                {
                    PlatformGps.setLocationSettingsStatus(PlatformGps.enmStatus.GPS_ON_HIGH_ACCURACY);
                    PlatformGps.setGpsStatus(PlatformGps.enmGpsStatus.GPS_RECEIVER_ON);
                    PlatformGps.setNetworkStatus(PlatformGps.enmNetworkStatus.NETWORK_ON);


                    TsLogger.LogGeneralLog("User Selected OK to the High Accuracy mode prompt");
                    Log.Debug(TAG, "(GENERAL LOG DATA) User Selected OK to the High Accuracy mode prompt");


                }
                else if (resultCode == Result.Canceled)
                {
                    // Only Canceled is recorded; any other result code leaves the GPS statuses
                    // unchanged.
                    PlatformGps.setLocationSettingsStatus(PlatformGps.enmStatus.CANCELED_LOCATION_PROMPT);


                    TsLogger.LogGeneralLog("User Selected Cancel to the High Accuracy mode prompt");
                    Log.Debug(TAG, "(GENERAL LOG DATA) User Selected Cancel to the High Accuracy mode prompt");
                }
            }

        }

        //*******************************************************************
        private TsButton extractBackButton(TsPlatform.PlatformCollection coreControls)
        {
            // Depth-first search in collection order: the first control named mbrUpButton,
            // mbrBackButton or mbrCancelButton wins, and a panel is searched where it appears. For
            // [mbrPanel{mbrCancelButton}, mbrBackButton] the panel's cancel button is returned
            // because the panel comes first.
            for (int i = 0; i <= coreControls.size() - 1; i++)
            {
                TsObject coreObject = (TsObject)(coreControls.Value(i));
                if (coreObject.Name == "mbrUpButton" || coreObject.Name == "mbrBackButton" || coreObject.Name == "mbrCancelButton")
                    return (TsButton)coreObject;
                else if (coreObject.Name == "mbrPanel")
                {
                    TsPanel panel = (TsPanel)coreObject;
                    TsButton button = extractBackButton(panel.GetObjects());
                    if (button != null) return button;
                }
            }

            // Returns null when neither this level nor any nested panel holds such a button, and
            // OnBackPressed then does nothing.
            return null;
        }

        //*******************************************************************
        protected virtual void BridgeCoreAndNativeControls(TsPlatform.PlatformCollection coreControls)
        {
            
        }

        //*******************************************************************
        protected List<string> autoBridge(PlatformCollection coreControls, bool recursiveCall = false)
        {

            //******** Track which controls are being attached. Recursive calls return their
            //          collection to the previous call
            List<string> attachedControlsLoop = new List<string>();

            //******** Find the Controls to bridge in each render cycle
            for (int i = 0; i <= coreControls.size() - 1; i++)
            {
                // Each entry is cast to TsObject, so the collection must hold only core objects.
                TsObject coreObject = (TsObject)(coreControls.Value(i));
                //********** Find a TsPanel
                if (coreObject.Name == "mbrPanel")
                {
                    TsPanel panel = (TsPanel)coreObject;
                    // Recording "mbrPanel" also keeps any view whose id contains that text
                    // visible, since exclusion uses substring matching.
                    attachedControlsLoop.Add(coreObject.Name);
                    // Nested controls are bridged with recursiveCall true so hiding and reporting
                    // run once, at the top, over the combined list.
                    attachedControlsLoop.AddRange(autoBridge(panel.GetObjects(), true));
                }
                //********** Find a TsLabel
                else if (coreObject.GetType() == typeof(TsLabel))
                {
                    TextView label = (TextView)viewFromName(coreObject.Name);
                    if (label != null)
                    {
                        TsLabel tsLabel = (TsLabel)coreObject;
                        brgLabel brgClass = new brgLabel(this, label, ref tsLabel);
                        attachedControlsLoop.Add(coreObject.Name);
                    }
                }
                //********** Find a TsButton
                else if (coreObject.GetType() == typeof(TsButton))
                {
                    Button button = (Button)viewFromName(coreObject.Name);
                    if (button != null)
                    {
                        TsButton tsButton = (TsButton)coreObject;
                        brgButton brgClass = new brgButton(this, button, ref tsButton, true);
                        attachedControlsLoop.Add(coreObject.Name);
                    }
                }
                //********** Find a TsEntryButton
                else if (coreObject.GetType() == typeof(TsEntryButton))
                {
                    //******** Collect the components for the TsEntryButton from the View
                    LinearLayout mbrContainer = (LinearLayout)viewFromName(coreObject.Name + "_Container");
                    TextView mbrLabel = (TextView)viewFromName(coreObject.Name + "_Label");
                    Button mbrButton = (Button)viewFromName(coreObject.Name + "_Button");
                    //******** Generate the brgEntryButton from the discovered View elements
                    if (mbrLabel != null && mbrLabel != null && mbrButton != null)
                    {
                        TsEntryButton tsEntryButton = (TsEntryButton)coreObject;
                        brgEntryButton brgClass = new brgEntryButton(this, mbrContainer, mbrLabel, mbrButton, ref tsEntryButton);
                        attachedControlsLoop.Add(coreObject.Name + "_Container");
                        attachedControlsLoop.Add(coreObject.Name + "_Label");
                        attachedControlsLoop.Add(coreObject.Name + "_Button");
                    }
                }
                //********** Find a TsNameValueLabel
                else if (coreObject.GetType() == typeof(TsNameValueLabel))
                {
                    //******** Collect the components for the TsNameValueLabel from the View
                    LinearLayout mbrContainer = (LinearLayout)viewFromName(coreObject.Name + "_Container");
                    TextView mbrLabel = (TextView)viewFromName(coreObject.Name + "_Label");
                    Button mbrButton = (Button)viewFromName(coreObject.Name + "_Button");
                    //******** Generate the brgNameValueLabel from the discovered View elements
                    if (mbrContainer != null && mbrLabel != null && mbrButton != null)
                    {
                        TsNameValueLabel tsEntryButton = (TsNameValueLabel)coreObject;
                        brgNameValueLabel brgClass = new brgNameValueLabel(this, mbrContainer, mbrLabel, mbrButton, ref tsEntryButton);
                        attachedControlsLoop.Add(coreObject.Name + "_Container");
                        attachedControlsLoop.Add(coreObject.Name + "_Label");
                        attachedControlsLoop.Add(coreObject.Name + "_Button");
                    }
                }
                //********** Find a TsValueButton
                else if (coreObject.GetType() == typeof(TsValueButton))
                {
                    Button button = (Button)viewFromName(coreObject.Name);
                    if (button != null)
                    {
                        TsValueButton tsButton = (TsValueButton)coreObject;
                        brgButton brgClass = new brgButton(this, button, ref tsButton);
                        attachedControlsLoop.Add(coreObject.Name);
                    }
                }
                //********** Find a TsPictureBox
                else if (coreObject.GetType() == typeof(TsPictureBox))
                {
                    ImageView image = (ImageView)viewFromName(coreObject.Name);
                    if (image != null)
                    {
                        TsPictureBox picBox = (TsPictureBox)coreObject;

                        //******** Reduce the image size for the image in the total button
                        if (coreObject.Name.Contains("Total"))
                        {
                            int maxHeight = (int)Converter.convertDpToPixel(32, Application.Context);
                            brgPictureBox brgClass = new brgPictureBox(image, ref picBox, maxHeight);
                        }
                        else
                        {
                            brgPictureBox brgClass = new brgPictureBox(image, ref picBox, -1);
                        }

                        attachedControlsLoop.Add(coreObject.Name);
                    }
                }
                //********** Find a TsTimeDisplay
                else if (coreObject.GetType() == typeof(TsTimeDisplay))
                {
                    //******** Variables for the native control members
                    LinearLayout mbrTimePanel1Container = (LinearLayout)viewFromName(coreObject.Name + "_v1Container");
                    TextView mbrTime = (TextView)viewFromName(coreObject.Name);
                    LinearLayout mbrTimePanel2Container = (LinearLayout)viewFromName(coreObject.Name + "_v2Container");
                    LinearLayout mbrLegendContainer = (LinearLayout)viewFromName(coreObject.Name + "_v2LegendContainer");
                    TextView mbrText = (TextView)viewFromName(coreObject.Name + "_v2Time");
                    TextView mbrLLegend = (TextView)viewFromName(coreObject.Name + "_v2LLegend");
                    TextView mbrRLegend = (TextView)viewFromName(coreObject.Name + "_v2RLegend");
                    //******** Add the control to bridged list
                    if (mbrTime != null || mbrTimePanel2Container != null)
                    {
                        TsTimeDisplay tsTime = (TsTimeDisplay)coreObject;
                        //******** Bridge Version 1
                        if (mbrTimePanel1Container != null) new brgTimeDisplay(this, mbrTimePanel1Container, ref mbrTime, ref tsTime, 84);
                        //******** Bridge Version 2
                        else if (mbrTimePanel2Container != null)
                            new brgTimeDisplay(this, mbrTimePanel2Container, mbrLegendContainer, ref mbrText, mbrLLegend, mbrRLegend, ref tsTime, 110);
                        //******** Bridge Version 3 if neither container exists - default (v1)
                        else
                            new brgTimeDisplay(this, ref mbrTime, ref tsTime, 84);

                        //******** Include all controls
                        attachedControlsLoop.Add(coreObject.Name);
                        // All seven names are recorded whatever variant was used, so none of the
                        // unused variant views is hidden afterwards.
                        attachedControlsLoop.Add(coreObject.Name + "_v1Container");
                        attachedControlsLoop.Add(coreObject.Name + "_v2Container");
                        attachedControlsLoop.Add(coreObject.Name + "_v2LegendContainer");
                        attachedControlsLoop.Add(coreObject.Name + "_v2Time");
                        attachedControlsLoop.Add(coreObject.Name + "_v2LLegend");
                        attachedControlsLoop.Add(coreObject.Name + "_v2RLegend");
                    }
                }
                //********** Find a TsOptionButton
                else if (coreObject.GetType() == typeof(TsOptionButton))
                {
                    LinearLayout mbrContainer = (LinearLayout)viewFromName(coreObject.Name + "_Container");
                    Button mbrMainButton = (Button)viewFromName(coreObject.Name + "_MainButton");
                    Button mbrOptionButton1 = (Button)viewFromName(coreObject.Name + "_OptionButton1");
                    Button mbrOptionButton2 = (Button)viewFromName(coreObject.Name + "_OptionButton2");
                    Button mbrBackButton = (Button)viewFromName(coreObject.Name + "_BackButton");

                    // All five views must exist; otherwise the option button is left unbridged and
                    // its views are hidden later.
                    if (mbrContainer != null
                        && mbrMainButton != null && mbrOptionButton1 != null
                        && mbrOptionButton2 != null && mbrBackButton != null)
                    {
                        TsOptionButton tsOptButton = (TsOptionButton)coreObject;
                        brgOptionButton brgClass = new brgOptionButton(this, mbrContainer,
                            mbrMainButton, mbrOptionButton1, mbrOptionButton2,
                            mbrBackButton, ref tsOptButton);
                        attachedControlsLoop.Add(coreObject.Name + "_Container");
                        attachedControlsLoop.Add(coreObject.Name + "_MainButton");
                        attachedControlsLoop.Add(coreObject.Name + "_OptionButton1");
                        attachedControlsLoop.Add(coreObject.Name + "_OptionButton2");
                        attachedControlsLoop.Add(coreObject.Name + "_BackButton");
                    }
                }
                else if (coreObject.GetType() == typeof(TsCheckBox))
                {
                    CheckBox cb = (CheckBox)viewFromName(coreObject.Name);
                    if (cb != null)
                    {
                        
                        TsCheckBox tsCheckBox = (TsCheckBox)coreObject;
                        // A TsCheckBox is bridged when a CheckBox view with the same id name
                        // exists.
                        brgCheckBox brgClass = new brgCheckBox(ref tsCheckBox, cb);
                        attachedControlsLoop.Add(coreObject.Name);
                    }
                }
            }

            // Every view under native_content_frame whose id starts with "mbr" and contains none
            // of the recorded names is set to Gone. For example, with "mbrTime" recorded, a view
            // named "mbrTimeLabel" stays visible because it contains that text.
            if (!recursiveCall)
            {
                //******** Now set all views with an mbr prefix that were not attached to invisible
                //******** The code in this check is ignored for recursive layouts
                List<View> views = getBridgableViews((ViewGroup)FindViewById(Resource.Id.native_content_frame), attachedControlsLoop);
                foreach (View view in views)
                {
                    view.Visibility = ViewStates.Gone;
                }
            }

            //******** Report when none of the controls could be bridged
            if (!recursiveCall)
            {
                // A report is sent only when the form had controls yet none could be bridged,
                // listing the control names and the first parent form name found.
                if(attachedControlsLoop?.Count == 0 && coreControls?.size() > 0)
                {
                    string coreBridgeControls = "";
                    string parentFormName = "";
                    try
                    {
                        for (int i = 0; i < coreControls.size(); ++i)
                        {
                            var cObj = (TsObject)coreControls.Value(i);
                            if (string.IsNullOrWhiteSpace(parentFormName))
                            {
                                parentFormName = cObj.mbrParentForm?.Name;
                            }
                            coreBridgeControls += cObj.Name + "; ";
                        }
                    } catch(Exception ex)
                    {
                        // Errors while gathering names replace the list with the error text so the
                        // report is still sent.
                        coreBridgeControls = "Error getting controls: " + ex.Message + " " + ex.StackTrace; 
                    }


                    TsCommunications.QueueDiagnosticEmail($"Autobridge failed to bridge controls for Form: {TsForm.CurrentForm} " +
                        $"Current Activity: { CurrentActivity?.ToString()} " +
                        $"Core Controls to Bridge: {coreBridgeControls}" +
                        $"Core Controls Parent Form: {parentFormName}");
                }
            }

            // Nested calls hand this list to their caller, which appends it to its own.
            return attachedControlsLoop;
        }

        //*******************************************************************
        protected PlatformCollection basicAutoBridge(PlatformCollection coreControls, bool returnBaseOverride = false)
        {
            PlatformCollection baseCoreControls = null;

            //******** Find the Controls to bridge in each render cycle
            for (int i = 0; i <= coreControls.size() - 1; i++)
            {
                TsObject coreObject = (TsObject)(coreControls.Value(i));
                //******** Find the top label
                if (coreObject.Name == "mbrTopLabel")
                {
                    TextView label = (TextView)FindViewById(Resource.Id.mbrTopLabel);
                    if (label != null)
                    {
                        TsLabel tsLabel = (TsLabel)coreObject;
                        brgLabel brgClass = new brgLabel(this, label, ref tsLabel);
                    }
                }
                //******** Find the upbutton
                else if (coreObject.Name == "mbrUpButton")
                {
                    Button button = (Button)FindViewById(Resource.Id.mbrUpButton);
                    if (button != null)
                    {
                        TsButton tsButton = (TsButton)coreObject;
                        brgButton brgClass = new brgButton(this, button, ref tsButton, true);
                    }
                }
                //******** Find the TsPanel
                else if (coreObject.Name == "mbrPanel")
                {
                    TsPanel panel = (TsPanel)coreObject;
                    // If more than one panel is present, the last one in the collection is
                    // returned.
                    baseCoreControls = panel.GetObjects();
                }
                else if (coreObject.Name == "mbrFlagIcon")
                {
                    // Finds the icon that AddLanguageFlag inserted under the fixed flag id.
                    ImageView icon = (ImageView)viewFromName(coreObject.Name);
                    if (icon != null)
                    {
                        TsPictureBox picBox = (TsPictureBox)coreObject;

                        brgPictureBox brgClass = new brgPictureBox(icon, ref picBox, -1);

                    }
                }
            }


            //******** Without a panel (or when overridden) the given controls are returned
            if (baseCoreControls == null || returnBaseOverride)
                return coreControls;
            else
                return baseCoreControls;
        }

        //*******************************************************************
        protected static int layoutIdFromName(string layoutName)
        {
            try
            {
                return (int)typeof(Resource.Layout).GetField(layoutName).GetValue(null);
            }
            catch(System.Exception e)
            {
                try
                {
                    // The report itself is wrapped so a failure to queue it cannot escape this
                    // method.
                    TsCommunications.QueueDiagnosticEmail(new PlatformException(new Exception("LayoutIdFromName execption: " + layoutName + " - " + e.Message), ""));
                }
                catch(Exception)
                {

                }
            }

            return -1;
        }


        //*******************************************************************
        protected View viewFromName(string viewName)
        {
            return FindViewById(Resources.GetIdentifier(viewName, "id", PackageName));
        }

        //*******************************************************************
        public override void OnBackPressed()
        {
            // The top activity finishes itself, and the core back button below may still fire;
            // base.OnBackPressed is never called, so the system's default back action does not
            // run.
            Android.Util.Log.Debug(TAG2, "Calling OnBackPressed()");
            if (this.GetType() == typeof(Act_Top))
            {
                this.Finish();
            }

            // Forwarding is skipped when lockdown acts as the home screen or when the form has no
            // up, back or cancel button.
            if (mbrBackButton != null && !PlatformDeviceDetails.LockdownIsHomeScreen())
            {
                Object dummy = null;
                // Fired on a background thread so core handlers do not run on the UI thread; the
                // click sound depends on the click setting.
                Thread newThread = new Thread(() =>
                {
                    mbrBackButton.Click.Fire(ref dummy, ref dummy, ref dummy);
                    if (TsPlaySound.clicksEnabled())
                    {
                        new PlatformSound().PlayClick();
                    }
                    // Set only after the core click has been fired; OnWindowFocusChanged clears it
                    // when focus is next lost.
                    isBackPressed = true;
                });
                newThread.Start();
            }

        }

        //*******************************************************************
        public static void registerClick()
        {
            // Stamps the time of the latest user tap on core objects.
            TsObject.LastClickTime = PlatformDateTime.Now();
        }

        //*******************************************************************
        public static void launchCurrentForm(Android.App.Activity currentActivity)
        {
            //******** Local data members to receive by reference for the static class functions
            System.Type correspondingActivity = null;
            string resLayoutName = "";
            enmOrientation orientation = enmOrientation.Portrait;
            // The locals are the fallback values if GetCorrespondingActivity leaves them unset.
            GetCorrespondingActivity(TsForm.CurrentForm, ref correspondingActivity, ref orientation, ref resLayoutName);
            StartActivity(correspondingActivity, orientation, resLayoutName, currentActivity);
        }


        //*******************************************************************
        private static void OnCoreFormChanged(ref TsForm currentCoreForm)
        {

            //******** Local data members to receive by reference for the static class functions
            System.Type correspondingActivity = null;
            string resLayoutName = "";
            enmOrientation orientation = enmOrientation.Portrait;
            GetCorrespondingActivity(currentCoreForm, ref correspondingActivity, ref orientation, ref resLayoutName);
            StartActivity(correspondingActivity, orientation, resLayoutName);
        }

        //*******************************************************************
        private static void GetCorrespondingActivity(TsForm coreForm,
            ref System.Type typeOfActivity,
            ref enmOrientation orientation,
            ref string resourceName)
        {
            //******** Each form might lead to a different activity type
            if (coreForm.GetType() == typeof(frmMainMenu))
            {
                frmMainMenu mainMenu = (frmMainMenu)coreForm;
                if (mainMenu.getMainMenuType() == frmMainMenu.enmMenuTypes.MainMenu
                    || mainMenu.getMainMenuType() == TelveTix.frmMainMenu.enmMenuTypes.RestPOA)
                {
                    typeOfActivity = typeof(Act_AutoBridge);
                    orientation = enmOrientation.Portrait;
                    resourceName = "Act_MainMenu";
                }
                else
                {
                    typeOfActivity = typeof(Act_ButtonList);
                    orientation = enmOrientation.Portrait;
                }
            }
            //******** Signature Pad
            else if (coreForm.GetType() == typeof(frmSignatureLandscape))
            {
                typeOfActivity = typeof(Act_SignatureLandscape);
                // Only the exact setting "Portrait" gives portrait; any other value gives
                // landscape. No layout name is set for this form.
                if (TsPersistentSettings.SignatureOrientation.Value == "Portrait") orientation = enmOrientation.Portrait;
                else orientation = enmOrientation.Landscape;
                return;
            }
            //******** Please Wait & Scanner
            else if (coreForm.Name == "Please Wait" || coreForm.Name == "Scanner")
            {
                typeOfActivity = typeof(Act_TsPleaseWaitForm);
                orientation = enmOrientation.Portrait;
                resourceName = "Act_TsPleaseWaitForm";
            }
            else
            {
                //******** Check for Xamarin.Droid form
                string formName = "Act_" + coreForm.GetType().Name.TrimStart("frm".ToCharArray()).Replace("MessageForm", "MessageDialog").Replace("RegulationForm", "RegulationDialog");
                // A namespace-qualified name without an assembly is resolved only in the calling
                // assembly and the core library.
                Type testType = Type.GetType("com.QuadaBex.Activities." + formName);
                // A layout with that name but no activity class is shown through Act_AutoBridge
                // using that layout.
                if (testType == null && getLayoutResources() != null && getLayoutResources().Contains(formName))
                {
                    typeOfActivity = typeof(Act_AutoBridge);
                    orientation = enmOrientation.Portrait;
                    resourceName = formName;
                }
                else if (testType != null)
                {
                    // A dedicated activity class is used as it is, and the layout name keeps the
                    // caller's value.
                    typeOfActivity = testType;
                    orientation = enmOrientation.Portrait;
                }
                else
                {

                    //******** If the Xamarin.Droid activity doesn't exist, then figure out which native activity to use
                    TsPlatform.PlatformCollection coreControls = ((TsForm)coreForm).GetObjects();
                    // With neither class nor layout, a form holding an mbrPanel goes to
                    // Act_ButtonList; otherwise the activity type stays as the caller set it.
                    for (int i = 0; i <= coreControls.size() - 1; i++)
                    {
                        if (((TsObject)coreControls.Value(i)).Name == "mbrPanel")
                        {
                            typeOfActivity = typeof(Act_ButtonList);
                            orientation = enmOrientation.Portrait;
                            break;
                        }
                    }
                }
            }
        }

        //*******************************************************************
        //******** If currentActivity is null, use CurrentActivity
        private static void StartActivity(System.Type activityType,
            enmOrientation orientation = enmOrientation.Portrait,
            string resourceName = null,
            Activity currentActivity = null)
        {
            Android.Util.Log.Debug(TAG2, "Calling StartActivity()");
            try
            {
                // Falls back to the static CurrentActivity when no activity is supplied.
                currentActivity = currentActivity != null ? currentActivity : CurrentActivity;
                if (currentActivity != null && PlatformPhone.isRinging == false)
                {
                    currentActivity.RunOnUiThread(() =>
                    {
                        var intent = new Intent(Android.App.Application.Context, activityType);
                        // NoAnimation together with OverridePendingTransition(0, 0) makes the swap
                        // between activities appear instant.
                        intent.AddFlags(ActivityFlags.NoAnimation);
                        intent.PutExtra("orientation", orientation.ToString());
                        if (resourceName != null) intent.PutExtra("resourceName", resourceName);

                        currentActivity.StartActivity(intent);
                        // The old activity is finished right after the start, so each form change
                        // replaces the screen rather than stacking it.
                        currentActivity.Finish();
                        currentActivity.OverridePendingTransition(0, 0);
                    });
                }
                else
                {
                    //******** Log an event about this
                    TsLogger.LogGeneralLog("(StartActivity), No Current Activity | CurrentActivity = " + currentActivity?.Class.SimpleName + " (OR) Is Ringing | isRinging() = " + PlatformPhone.isRinging.ToString());
                    Android.Util.Log.Debug(TAG2, "Is Phone Ringing or is currentActivity Null. | isRinging() = " + PlatformPhone.isRinging.ToString() + " | currentActivity = " + currentActivity?.Class.SimpleName);
                }
            }
            catch (System.Exception e)
            {
                //******** Report this error
                TsCommunications.QueueDiagnosticEmail(new PlatformException(e, ""));
            }
        }


        //*******************************************************************
        public static void GetActivityChangeLog(ref PlatformQueue Log)
        {
            Log = new TsPlatform.PlatformQueue();
        }

        //*******************************************************************
        private void BridgeCoreForm_To_CurrentActivity()
        {
            // The flag icon is added first so that basicAutoBridge, run during bridging, can find
            // it by id.
            AddLanguageFlag();

            //******** The core form to bridge
            Service.ZenvitecService service = mbrServiceBinder.GetService();
            TsForm coreForm = service.GetCurrentCoreForm();
            //******** The controls on the core form to bridge
            PlatformCollection coreControls = coreForm.GetObjects();
            //******** Add the padding to the top label container for job view control
            if (coreForm.GetType() == typeof(TelveTix.frmJobDetails)) AddPaddingToTopLabelContainer();

            //******** Get the corresponding Activity for this core form
            // We want to start the activity if it hasn't changed - so the previous screen doesn't flash in the background.
            System.Type activityType = null;
            enmOrientation orientation = enmOrientation.Portrait;
            string resourceName = "";
            GetCorrespondingActivity(coreForm, ref activityType, ref orientation, ref resourceName);


            //******** Find the mbrBackButton and store a reference to it so any native back buttons can
            //          fire the mbrBackButton events on the core side
            mbrBackButton = extractBackButton(coreControls);

            //******** Only bridge the core/native controls if this activity is to be the corresponding activity
            if (this.GetType() == activityType && CoreAndNativeControlsBridged == false)
            {
                //******** Bridge the core and native controls for the corresponding activity

                //******** If the activity type is Act_AutoBridge, run AutoBridge() else run overridden function
                if (this.GetType() == typeof(Act_AutoBridge)) autoBridge(coreControls);
                else BridgeCoreAndNativeControls(coreControls);

                // Set before the view is shown, so a later OnStart on this instance skips
                // bridging.
                CoreAndNativeControlsBridged = true;

                //******** Call the SetCurrentActivity() method to assign the proper activity to the service
                service.SetCurrentActivity(this);

                // Reveals the content that OnCreate hid, now that it is bridged.
                RootView.Visibility = ViewStates.Visible;
            }
            //******** Otherwise start the corresponding activity. At least back button bridged.
            else
            {
                //******** StartActivity will finish this activity as necessary
                StartActivity(activityType, orientation, resourceName);

            }
        }


        //*******************************************************************
        private List<View> getBridgableViews(View v, List<string> excludedIds = null)
        {
            if(excludedIds == null)
            {
                excludedIds = new List<string>();
            }

            ViewGroup group;
            try
            {
                group = (ViewGroup)v;
            }
            catch (System.Exception)
            {
                var views = new List<View>();
                // Ids of 0 or less, such as views without an id, are not looked up because they
                // have no resource entry name.
                var resName = v.Id > 0 ? Resources.GetResourceEntryName(v.Id) : "";
                if(resName.StartsWith("mbr") && !inExcludedList(excludedIds, resName))
                {
                    views.Add(v);
                }

                return views;
            }

            List<View> results = new List<View>();
            // Each child with a positive id is tested here, and the recursion then walks into it
            // to collect nested matches.
            for (int i = 0; group != null && i < group.ChildCount; i++)
            {
                View child = group.GetChildAt(i);
                if(child.Id > 0)
                {
                    var resName = Resources.GetResourceEntryName(child.Id);
                    if (resName.StartsWith("mbr") && !inExcludedList(excludedIds, resName))
                    {
                        results.Add(child);
                    }
                }

                results.AddRange(getBridgableViews(child, excludedIds));
            }
            return results;
        }

        //*******************************************************************
        private bool inExcludedList(List<string> list, string name)
        {
            foreach(var obj in list)
            {
                if (name.Contains(obj))
                    return true;
            }

            return false;
        }

        //*******************************************************************
        private static List<string> getLayoutResources()
        {
            // Built once by reflection over all Resource.Layout fields; later calls return the
            // same list.
            if(LayoutResourceList == null)
            {
                LayoutResourceList = new List<string>();
                FieldInfo[] fields = typeof(Resource.Layout).GetFields();
                foreach (var field in fields)
                {
                    LayoutResourceList.Add(field.Name);
                }
            }
            return LayoutResourceList;
        }

        //*******************************************************************
        protected override void OnDestroy()
        {
            // Fields are read from the concrete subclass type, so private fields declared in base
            // classes are not included; static fields found are cleared for every instance.
            FieldInfo[] members = this.GetType().GetFields(BindingFlags.Instance | BindingFlags.Static | BindingFlags.NonPublic);
            foreach (FieldInfo obj in members)
            {
                object fieldValue = obj.GetValue(this);
                // Only fields holding views, core forms or core objects are set to null, dropping
                // those references before the base destroy runs.
                if (fieldValue is View || fieldValue is TsForm || fieldValue is TsObject)
                {
                    obj.SetValue(this, null);
                }
            }
            Android.Util.Log.Debug(TAG2, "Calling onDestory()");
            base.OnDestroy();
        }



        //*******************************************************************
        private string currentActivityName()
        {
            // Returns the type name from its last dot, keeping the dot: "A.B.Act_Top" gives
            // ".Act_Top". With no dot, LastIndexOf gives -1, Substring throws, and the full name
            // is returned.
            string fullName = this.GetType().ToString();
            try
            {
                return fullName.Substring(fullName.LastIndexOf("."));
            }
            catch (System.Exception)
            {
                return fullName;
            }
        }
        //*******************************************************************
        private void applicationWillEnterForeground()
        {
            // Runs only once per return from the background, because the flag is cleared first.
            if (isAppWentToBg)
            {
                isAppWentToBg = false;
                Log.Debug(TAG, "App is in Foreground " + GetCurrentCoreForm()?.GetType());
                TsLogger.LogAppStateChange("App is in foreground");
                PlatformPermissions mbrPermissions = new PlatformPermissions();
                // When permission checks apply, logs whether location permission is granted.
                if (mbrPermissions.shouldCheckForPermissions())
                {
                    if (mbrPermissions.hasPermission(Plugin.Permissions.Abstractions.Permission.Location))
                    {
                        TsLogger.LogAppStateChange("Location Permission is turned on");
                    }
                    else
                    {
                        TsLogger.LogAppStateChange("Does not have the Location permission turned on");
                    }
                }
            }
        }

        //*******************************************************************
        public void applicationDidEnterBackground()
        {
            // A stop while the window still reports focus is not treated as going to the
            // background.
            if(!isWindowFocused)
            {
                isAppWentToBg = true;
                Android.Util.Log.Debug(TAG, "App is Going to Background " + GetCurrentCoreForm()?.GetType());
                TsLogger.LogAppStateChange("App is Going to Background");
            }
        }

        //*******************************************************************
        public override void OnWindowFocusChanged(bool hasFocus)
        {
            // Focus is recorded before base handling so applicationDidEnterBackground sees it when
            // OnStop follows.
            isWindowFocused = hasFocus;
            // Losing focus after a back press clears the back-press flag.
            if (isBackPressed && !hasFocus)
            {
                isBackPressed = false;
                isWindowFocused = false;
            }
            base.OnWindowFocusChanged(hasFocus);
        }

        //*******************************************************************
        protected override void OnStop()
        {
            Android.Util.Log.Debug(TAG2, "Calling OnStop()");
            base.OnStop();
            // Runs after base.OnStop, so the focus value already reflects the stop.
            applicationDidEnterBackground();
        }

        //*******************************************************************
        public static void RemoveOnGlobalLayoutListener(View v, ViewTreeObserver.IOnGlobalLayoutListener listener)
        {
            //******** Deprecation support
            var sdkInt = Android.OS.Build.VERSION.SdkInt;
            // Before JellyBean only the older RemoveGlobalOnLayoutListener name exists; newer
            // versions use RemoveOnGlobalLayoutListener.
            if (sdkInt < Android.OS.BuildVersionCodes.JellyBean)
            {
                v.ViewTreeObserver.RemoveGlobalOnLayoutListener(listener);
            }
            else
            {
                v.ViewTreeObserver.RemoveOnGlobalLayoutListener(listener);
            }
        }
    }
}
