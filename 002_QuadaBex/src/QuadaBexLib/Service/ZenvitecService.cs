/*
 * Hosts the core TsQuadaBex app in a long-lived Android service. The first OnCreate in a process
 * builds the core, registers receivers and starts timers that drive the core's tick methods, then
 * sets the static flag read through HasInitialised; OnDestroy undoes this and clears the flag.
 * Activities bind through ServiceBinder, register with SetCurrentActivity and may subscribe to
 * OnCoreFormChanged, which CoreFormShowHandler raises as the core shows forms. OneSecondTimerTick
 * keeps the SessionNotification foreground notification in step with the logon state. BootReceiver
 * starts the service at boot, and ReceiveMessage starts it, waits for initialisation and forwards
 * a relayed text message.
 */
using System;
using Android.App;
using Android.Content;
using Android.OS;
using TsPlatform;
using TelveTix;
using System.Threading;
using System.Timers;
using Timer = System.Timers.Timer;
using Plugin.Permissions.Abstractions;
using Android.Support.V4.App;
using Android.Runtime;

namespace com.QuadaBex.Service
{
    [Service]
    public class ZenvitecService : Android.App.Service
    {
        public delegate void CoreFormChangedHandler(ref TsForm form);
        /// <summary>
        /// Raised by CoreFormShowHandler with the form the core has just shown, passed by ref.
        /// </summary>
        public event CoreFormChangedHandler OnCoreFormChanged;

        Android.OS.IBinder mbrBinder;
        TsQuadaBex mbrQuadaBex;
        com.QuadaBex.Activities.TsActivity mbrCurrentActivity;
        /// <summary>
        /// Static so it spans service instances in the process. It is set at the end of first-time
        /// setup, cleared in OnDestroy and polled by ReceiveMessage through HasInitialised.
        /// </summary>
        static bool mbrInitialised = false;
        /// <summary>
        /// Makes a background one-second tick return at once if the previous tick is still running.
        /// </summary>
        bool mbrOneSecTickInProgress = false;
        bool hasPhonePermissionBeenRequested = false;
        SessionNotification mbrSessionNotification;
        PlatformFile mbrSessionFile;
        /// <summary>
        /// Starts at DateTime.MinValue, so the first one-second tick runs the session check at
        /// once.
        /// </summary>
        DateTime mbrSessionFilePingStamp;
        static Timer mbr1secForegroundTimer;
        static Timer mbr5secForegroundTimer;
        static Timer mbr60secForegroundTimer;
        System.Threading.Timer mbr1secBackgroundTimer;
        System.Threading.Timer mbr5secBackgroundTimer;
        System.Threading.Timer mbr60secBackgroundTimer;
        TimerCallback mbr1secBackgroundTimerDelegate;
        TimerCallback mbr5secBackgroundTimerDelegate;
        TimerCallback mbr60secBackgroundTimerDelegate;
        static PowerSaveModeReceiver powerSaveModeReceiver;
        static ReceiveMessage receiveMessageReceiver;
        bool mbrInitalisedExceptionHandler = false;

        /// <summary>
        /// Logs and emails exceptions raised through the Android runtime, then commits the logs.
        /// Each step has its own try so one failure does not skip the rest, and the exception is
        /// marked handled at the end.
        /// </summary>
        public static void HandleAndroidException(object sender, RaiseThrowableEventArgs e)
        {
            try
            {
                TsLogger.LogException(new PlatformException(e.Exception));
            }
            catch (Exception ex)
            {
                // couldnt log it, so lets not stop the exception from doing anything else!
            }

            try
            {
                TsCommunications.QueueDiagnosticEmail(new PlatformException(e.Exception));
            }
            catch (Exception ex)
            {
                // couldnt log it, so lets not stop the exception from doing anything else!
            }

            try
            {
                TsLogger.CommitLogs();
            }
            catch (Exception ex)
            {
                // couldnt commit logs.
            }

            e.Handled = true;
        }

        public override void OnCreate()
        {
            base.OnCreate();

            WriteToConsole("OnCreate");

            if (!mbrInitalisedExceptionHandler)
            {
                // The Android runtime hook and the AppDomain handler below both feed the same log,
                // email and commit sequence.
                Android.Runtime.AndroidEnvironment.UnhandledExceptionRaiser += HandleAndroidException;

                mbrInitalisedExceptionHandler = false;
                AppDomain.CurrentDomain.UnhandledException += (sender, e) =>
                {
                    try
                    {
                        TsLogger.LogException(new PlatformException((Exception)e.ExceptionObject));
                    }
                    catch (Exception ex)
                    {
                        // couldnt log it, so lets not stop the exception from doing anything else!
                    }

                    try
                    {
                        TsCommunications.QueueDiagnosticEmail(new PlatformException((Exception)e.ExceptionObject));
                    }
                    catch (Exception ex)
                    {
                        // couldnt log it, so lets not stop the exception from doing anything else!
                    }

                    try
                    {
                        TsLogger.CommitLogs();
                    }
                    catch (Exception ex)
                    {
                        // couldnt commit logs.
                    }
                };
            }

            // One-time setup guarded by the static flag. A later OnCreate in the same process
            // skips it until OnDestroy clears the flag.
            if (!mbrInitialised)
            {
                WriteToConsole("Initialising");

                mbrSessionFile = new PlatformFile("CtrTsSession.txt");

                mbrSessionNotification = new SessionNotification(this);

                // Created only here, so OnBind depends on this block having run.
                mbrBinder = new ServiceBinder(this);

                PlatformPanel initialPanel = new PlatformPanel();
                mbrQuadaBex = new TsQuadaBex();
                mbrQuadaBex.Initialise(initialPanel);

                // ask for phone state only after setting up the core app. We dont need phone state to set up the core app
                if (!hasPhonePermissionBeenRequested && PlatformDeviceDetails.LockdownIsInstalled())
                {
                    // Runs on its own thread so OnCreate does not wait on the permission request.
                    // The listener starts only if the permission is held when hasPermission is
                    // checked.
                    new Thread(new ThreadStart(()=>
                    {
                        PlatformPermissions platformPermissions = new PlatformPermissions();
                        if (platformPermissions.shouldCheckForPermissions())
                        {
                            platformPermissions.requestPermission(Permission.Phone);
                            hasPhonePermissionBeenRequested = true;

                            if (platformPermissions.hasPermission(Permission.Phone))
                            {
                                PlatformPhone.InitialisePhoneStateListener();
                            }
                        }
                    })).Start();
                }

                // Devices before API 23 have no runtime permissions, so the phone listener starts
                // straight away.
                if (PlatformDeviceDetails.DeviceIsAndroid() && PlatformDeviceDetails.getSDKVersion() < 23 && PlatformDeviceDetails.LockdownIsInstalled())
                {
                    PlatformPhone.InitialisePhoneStateListener();
                }

                TsContinuousTracking.UpdateMinimumTrackingDurationReached();

                // PowerManager.ActionPowerSaveModeChanged exists from API 21 on, hence the version
                // check.
                if (PlatformDeviceDetails.getSDKVersion() > 20)
                {
                    powerSaveModeReceiver = new PowerSaveModeReceiver();
                    RegisterReceiver(powerSaveModeReceiver, new IntentFilter(PowerManager.ActionPowerSaveModeChanged));
                }

                // Register receiver to receive sms from Zenvitec Lockdown app.
                receiveMessageReceiver = new Service.ReceiveMessage();
                // Registered under the relay action; OnDestroy unregisters it through the static
                // field.
                RegisterReceiver(receiveMessageReceiver, new IntentFilter("com.QuadaBex.Service.ReceiveMessageFromLockdown"));

                WriteToConsole("Starting timers");
                // The timers start only after the core is initialised because every callback calls
                // into mbrQuadaBex.
                StartForegroundTimers();
                StartBackgroundTimers();
                WriteToConsole("Timers started");

                // Populate contacts list
                PlatformContactList.initContacts();

                // Native to Core: Upon initialisation, Zenvitec has now been activated
                mbrQuadaBex.ZenvitecActivated();

                // From here on, each form the core shows is passed on to OnCoreFormChanged
                // subscribers.
                TsForm.OnShow.AddEventHandler(new CoreFormShowHandler(this), this);
                
                // Case-insensitive prefix check on the stored setting; the language is set on a
                // separate thread.
                if (TsPersistentSettings.TextToSpeech.Value.ToLower().StartsWith("enable"))
                {
                    new Thread(new ThreadStart(()=>
                    {
                        PlatformTextToSpeech.getInstance().setLanguage("English");
                    })).Start();
                }
                
                WriteToConsole("Initialisation complete");
                // Set last, so HasInitialised reports true only after every step above has
                // finished.
                mbrInitialised = true;
            }
        }

        public override StartCommandResult OnStartCommand(Intent intent, StartCommandFlags flags, int startId)
        {
            WriteToConsole("OnStartCommand");
            PlatformDateTime now = PlatformDateTime.Now();
            TsLogger.LogGeneralLog("ZenvitecService OnStartCommand: " + now.ToShortTimeString() + ":" + Convert.ToString(now.Second()) + ":" + Convert.ToString(now.MilliSecond()));
            // Sticky asks Android to recreate the service after the system kills it.
            return StartCommandResult.Sticky;
        }

        public override IBinder OnBind(Intent intent)
        {
            WriteToConsole("OnBind");

            PlatformDateTime now = PlatformDateTime.Now();
            TsLogger.LogGeneralLog("ZenvitecService OnBind: " + now.ToShortTimeString() + ":" + Convert.ToString(now.Second()) + ":" + Convert.ToString(now.MilliSecond()));

            return mbrBinder;
        }

        public override bool OnUnbind(Intent intent)
        {
            WriteToConsole("OnUnbind");
            PlatformDateTime now = PlatformDateTime.Now();
            TsLogger.LogGeneralLog("ZenvitecService OnUnbind: " + now.ToShortTimeString() + ":" + Convert.ToString(now.Second()) + ":" + Convert.ToString(now.MilliSecond()));

            return base.OnUnbind(intent);
        }

        public override void OnRebind(Intent intent)
        {
            WriteToConsole("OnRebind");
            PlatformDateTime now = PlatformDateTime.Now();
            TsLogger.LogGeneralLog("ZenvitecService OnRebind: " + now.ToShortTimeString() + ":" + Convert.ToString(now.Second()) + ":" + Convert.ToString(now.MilliSecond()));

            base.OnRebind(intent);
        }

        /// <summary>
        /// Tears down what first-time setup created and clears the static flag so the next OnCreate
        /// rebuilds everything. The static receiver fields are nulled so a receiver is not
        /// unregistered twice.
        /// </summary>
        public override void OnDestroy()
        {
            WriteToConsole("OnDestroy");

            mbr1secForegroundTimer?.Dispose();
            mbr5secForegroundTimer?.Dispose();
            mbr60secForegroundTimer?.Dispose();
            mbr1secBackgroundTimer?.Dispose();
            mbr5secBackgroundTimer?.Dispose();
            mbr60secBackgroundTimer?.Dispose();

            if (powerSaveModeReceiver != null)
            {
                UnregisterReceiver(powerSaveModeReceiver);
                powerSaveModeReceiver = null;
            }

            if (receiveMessageReceiver != null)
            {
                UnregisterReceiver(receiveMessageReceiver);
                receiveMessageReceiver = null;
            }

            mbrInitialised = false;

            base.OnDestroy();
        }

        public override void OnLowMemory()
        {
            WriteToConsole("OnLowMemory");

            base.OnLowMemory();
        }

        // used to ask the core for the top form
        public TsForm GetCurrentCoreForm()
        {
            return TsForm.CurrentForm;
        }

        /// <summary>
        /// Stores the activity and passes it to the platform helpers that need a current activity
        /// or context.
        /// </summary>
        public void SetCurrentActivity(com.QuadaBex.Activities.TsActivity activity)
        {
            mbrCurrentActivity = activity;

            PlatformDeviceLockdown.SetContext(activity);
            PlatformApplication.SetActivity(activity);

            PlatformCopilotInterface.SetActivity(activity);
        }

        /// <summary>
        /// System.Timers timers raise Elapsed on the thread pool, so the core's form tick methods
        /// run off the UI thread. The "1sec" timer fires every 1500 ms.
        /// </summary>
        private void StartForegroundTimers()
        {
            mbr1secForegroundTimer = new Timer();
            mbr5secForegroundTimer = new Timer();
            mbr60secForegroundTimer = new Timer();

            mbr1secForegroundTimer.Interval = 1500;
            mbr5secForegroundTimer.Interval = 5000;
            mbr60secForegroundTimer.Interval = 60000;

            mbr1secForegroundTimer.Elapsed += (a, b) =>
            {
                mbrQuadaBex.OneSecFormTimerTick();
            };

            mbr5secForegroundTimer.Elapsed += (a, b) =>
            {
                mbrQuadaBex.FiveSecFormTimerTick();
            };

            mbr60secForegroundTimer.Elapsed += (a, b) =>
            {
                mbrQuadaBex.SixtySecFormTimerTick();
            };

            mbr1secForegroundTimer.Enabled = true;
            mbr5secForegroundTimer.Enabled = true;
            mbr60secForegroundTimer.Enabled = true;
        }

        /// <summary>
        /// Each background timer waits a due time and then repeats at its period. When
        /// LockdownIsHomeScreen is true they tick every 1, 5 and 60 seconds. Otherwise the first
        /// two slow to 6 and 20 seconds after their first tick, and the 60-second one is unchanged.
        /// </summary>
        private void StartBackgroundTimers()
        {
            mbr1secBackgroundTimerDelegate = (a) =>
            {
                OneSecondTimerTick();
            };

            mbr5secBackgroundTimerDelegate = (a) =>
            {
                mbrQuadaBex.FiveSecBackgroundTimerTick();
            };

            mbr60secBackgroundTimerDelegate = (a) =>
            {
                mbrQuadaBex.SixtySecBackgroundTimerTick();
            };

            if (PlatformDeviceDetails.LockdownIsHomeScreen())
            {
                mbr1secBackgroundTimer = new System.Threading.Timer(mbr1secBackgroundTimerDelegate, "", 1000, 1000);
                mbr5secBackgroundTimer = new System.Threading.Timer(mbr5secBackgroundTimerDelegate, "", 5000, 5000);
                mbr60secBackgroundTimer = new System.Threading.Timer(mbr60secBackgroundTimerDelegate, "", 60000, 60000);
            }
            else
            {
                mbr1secBackgroundTimer = new System.Threading.Timer(mbr1secBackgroundTimerDelegate, "", 1000, 6000);
                mbr5secBackgroundTimer = new System.Threading.Timer(mbr5secBackgroundTimerDelegate, "", 5000, 20000);
                mbr60secBackgroundTimer = new System.Threading.Timer(mbr60secBackgroundTimerDelegate, "", 60000, 60000);
            }
        }

        private void OneSecondTimerTick()
        {
            // Guards against overlapping runs: a thread-pool tick that arrives while the previous
            // one is still working does nothing.
            if (!mbrOneSecTickInProgress)
            {
                mbrOneSecTickInProgress = true;

                // Core: One second timer
                mbrQuadaBex.OneSecBackgroundTimerTick();
                TsQuadaBex.HandleException();

                // Core: Stale session Make sure this is done after the 1 second tick since that may have performed a cleanup if the session has timed out. (Prevents status notifications appearing on exit)
                if (DateTime.Now.Subtract(mbrSessionFilePingStamp).TotalSeconds > 15)
                {
                    // && binds tighter than ||. The notification is shown when it is not running,
                    // the session file exists and the user is logged on, or whenever the minimum
                    // tracking duration has not been reached. Show itself handles the
                    // already-running case by refreshing the text.
                    if (!mbrSessionNotification.IsRunning() && mbrSessionFile.Exists() && TsLogonFlag.LoggedOn || !TsContinuousTracking.MinimumTrackingDurationReached())
                    {
                        mbrSessionNotification.Show();
                    }
                    else if (mbrSessionNotification.IsRunning() && !mbrSessionFile.Exists() && TsContinuousTracking.IsLoggedOff() && TsContinuousTracking.MinimumTrackingDurationReached())
                    {
                        // Closed only when it is running, the session file is gone, tracking
                        // reports logged off and the minimum duration has been reached.
                        mbrSessionNotification.Close();
                    }

                    mbrSessionFilePingStamp = DateTime.Now;
                }
                
                mbrOneSecTickInProgress = false;
            }
        }

        static void WriteToConsole(string str)
        {
            System.Console.WriteLine("Zenvitec: Service: " + str);
        }

        public static bool HasInitialised
        {
            get
            {
                return mbrInitialised;
            }
        }

        /// <summary>
        /// Adapter for the core's TsEvent system: it casts Param1 to TsForm and raises the
        /// service's OnCoreFormChanged, and does nothing when there are no subscribers.
        /// </summary>
        class CoreFormShowHandler : TsEvent.EventHandler
        {
            ZenvitecService service;

            public CoreFormShowHandler(ZenvitecService service)
            {
                this.service = service;
            }

            public override void EventFired(ref object Param1)
            {
                base.EventFired(ref Param1);

                if (service.OnCoreFormChanged != null)
                {
                    TsForm form = (TsForm) Param1;
                    service.OnCoreFormChanged(ref form);
                }
            }
        }
    }

    /// <summary>
    /// Returned from OnBind so a client in the same process can cast it and call GetService to
    /// reach the running service.
    /// </summary>
    public class ServiceBinder : Android.OS.Binder
    {
        ZenvitecService service;

        public ServiceBinder(ZenvitecService service)
        {
            this.service = service;
        }

        public ZenvitecService GetService()
        {
            return service; // returns the instance of the service!
        }
    }

    /// <summary>
    /// Owns the foreground notification with id 100. The two flags record which text is showing, so
    /// it is rebuilt only when the logon state changes.
    /// </summary>
    class SessionNotification
    {
        ZenvitecService mbrService;
        bool mbrIsRunning = false;
        bool mbrIsLoggedInNotification = false;
        bool mbrIsLoggedOffNotification = false;
        Intent resultIntent;
        PendingIntent resultPendingIntent;

        public SessionNotification(ZenvitecService service)
        {
            mbrService = service;
        }

        public bool IsRunning()
        {
            return mbrIsRunning;
        }

        /// <summary>
        /// The first call builds the notification, which opens Act_Top when tapped, and moves the
        /// service to the foreground with it. Until the minimum tracking duration is reached, later
        /// calls switch between the logged-in and logged-off versions, once per change of state.
        /// </summary>
        public void Show()
        {
            if (!mbrIsRunning)
            {
                // Set the activity to launch
                resultIntent = new Intent(mbrService, typeof(com.QuadaBex.Activities.Act_Top));

                resultPendingIntent = PendingIntent.GetActivity(mbrService, 0, resultIntent, PendingIntentFlags.UpdateCurrent);

                //Build notification
                var builder = PlatformNotification.InitialiseNotificationBuilder("Logged_In", "Logged In", Android.App.NotificationImportance.None, Android.App.NotificationVisibility.Private);

                builder.SetContentIntent(resultPendingIntent)
                       .SetContentTitle(TsCommunications.AppName)
                       .SetContentText(TsTranslation.translate("Logged In"))
                       .SetOngoing(true)
                       .SetAutoCancel(true)
                       .SetWhen(Java.Lang.JavaSystem.CurrentTimeMillis())
                       .SetSmallIcon(Resource.Drawable.ZenvitecNotification);

                var n = builder.Build();

                // NoClear keeps the notification from being dismissed by clear-all.
                n.Flags |= NotificationFlags.NoClear;

                mbrService.StartForeground(100, n);

                mbrIsRunning = true;
                mbrIsLoggedInNotification = true;
            }
            if (mbrIsRunning && !TsContinuousTracking.MinimumTrackingDurationReached())
            {
                if (TsContinuousTracking.IsLoggedOff() && !(mbrIsLoggedOffNotification))
                {                                                                                    
                    updateNotification();
                    mbrIsLoggedInNotification = false;
                    mbrIsLoggedOffNotification = true; 
                }
                else if (!TsContinuousTracking.IsLoggedOff() && !(mbrIsLoggedInNotification))  
                {                                                                               
                    updateNotification(); 
                    mbrIsLoggedOffNotification = false;
                    mbrIsLoggedInNotification = true;
                }
            }
        }

        public void Close()
        {
            if (mbrIsRunning)
            {
                // Passing true also removes the notification when the service leaves the
                // foreground.
                mbrService.StopForeground(true);

                mbrIsRunning = false;

                mbrIsLoggedInNotification = false;
                mbrIsLoggedOffNotification = false;
            }
        }

        /// <summary>
        /// Reposts under the same id 100, replacing the foreground notification. It reuses
        /// resultPendingIntent, so Show must have run first.
        /// </summary>
        public bool updateNotification()
        {
            NotificationManager mgr = (NotificationManager)Android.App.Application.Context.GetSystemService(Context.NotificationService);

            int notificationId = 100;

            //Build notification
            var builder = PlatformNotification.InitialiseNotificationBuilder("Zenvitec_Logged_In_Notification", "Zenvitec Logged In Notification", Android.App.NotificationImportance.None, Android.App.NotificationVisibility.Private);

            builder.SetContentIntent(resultPendingIntent)
                   .SetContentTitle(TsCommunications.AppName)
                   .SetContentText(TsContinuousTracking.IsLoggedOff() ? TsTranslation.translate("") : TsTranslation.translate("Logged In"))
                   .SetOngoing(true)
                   .SetAutoCancel(true)
                   .SetWhen(Java.Lang.JavaSystem.CurrentTimeMillis())
                   .SetSmallIcon(Resource.Drawable.ZenvitecNotification);

            var n = builder.Build();

            n.Flags |= NotificationFlags.NoClear;

            mgr.Notify(notificationId, n);
            return true;
        }
    }

    [BroadcastReceiver]
    [IntentFilter(new[] { Intent.ActionBootCompleted }, Priority = (int)IntentFilterPriority.HighPriority)]
    public class BootReceiver : BroadcastReceiver
    {
        // Reacts only to the boot-completed action and starts the service. On API 21 and later it
        // also starts LockdownOverlayService when LockdownIsInstalled is true and that service is
        // not already running.
        public override void OnReceive(Context context, Intent intent)
        {
            Console.WriteLine("Zenvitec: Received boot intent");
            if (intent.Action != null)
            {
                if (intent.Action == Intent.ActionBootCompleted)
                {
                    context.ApplicationContext.StartService(new Intent(context, typeof(ZenvitecService)));

                    if (PlatformDeviceDetails.getSDKVersion() >= 21
                        && !NorreLio.LockdownOverlayService.Running
                        && PlatformDeviceDetails.LockdownIsInstalled())
                    {
                        context.ApplicationContext.StartService(new Intent(context, typeof(NorreLio.LockdownOverlayService)));
                    }
                }
            }
        }
    }

    // When receive message(s) from Zenvitec Lockdown install, need to update the conversation window.
    [BroadcastReceiver(Name = "com.QuadaBex.Service.ReceiveMessage")]
    [IntentFilter(new[] { "com.QuadaBex.Service.ReceiveMessageFromLockdown"})]
    class ReceiveMessage : BroadcastReceiver
    {

        public override void OnReceive(Context context, Intent intent)
        {
            try
            {
                // The work runs on a new thread because it blocks: it starts the service and polls
                // HasInitialised every 500 ms before touching the core.
                if (PlatformDeviceDetails.LockdownIsInstalled())
                {
                    // Main application thread -> For Lockdown installs, the messages are sent from inside the context of QuadaBex, where a new thread is needed to call this class
                    new Thread(new ThreadStart(()=>
                    {
                        try
                        {
                            // Start ZenvitecService even when the app/Home screen in not called.
                            Android.App.Application.Context.StartService(new Intent(Android.App.Application.Context, typeof(ZenvitecService)));

                            // Waiting for service to be initialised.
                            while (!ZenvitecService.HasInitialised)
                            {
                                try
                                {
                                    Thread.Sleep(500);
                                }
                                catch (Exception)
                                {

                                }
                            }

                            // NB: This extra was sent from the Zenvitec Lockdown app, which is why we need to attach it from the right PlatformSMS.SMSreceived.Fire(param, param2) event
                            string receivedData = intent.GetStringExtra("SMS_RECEIVE_DATA_LOCKDOWN");
                            // The extra holds sender and body split at the first colon, so "SMS
                            // from 555:Hello" gives sender "555" and body "Hello". With no colon,
                            // Substring throws and the catch below queues a diagnostic email
                            // instead of firing the event.
                            int separatorIndex = receivedData.IndexOf(":");
                            string sender = receivedData.Substring(0, separatorIndex).Replace("SMS from", "").Trim();
                            string body = receivedData.Substring(separatorIndex + 1).Trim();

                            // Use this to display Contact person's name instead of the phone number in the title bar.
                            string contactName = PlatformContactList.lookupContactName(sender);
                            // A known contact turns "555" into "555 <Name>"; a lookup result of
                            // "Unknown" leaves the number as it is.
                            if (contactName != "Unknown")
                            {
                                sender = sender + " <" + contactName + ">";
                            }

                            object param = sender;
                            object param2 = body;

                            // Both values are boxed into locals because the event takes them by
                            // ref.
                            PlatformSMS.SMSreceived.Fire(ref param, ref param2);
                        }
                        catch (Exception e)
                        {
                            TsCommunications.QueueDiagnosticEmail(new PlatformException(e));
                        }
                    })).Start();
                }

            }
            catch (Exception)
            {
            }
        }
    }
}
