// Stands in for the Android system side (activity manager, service manager, broadcasts): the one hook a host program drives.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using Android.Content;
using Android.OS;

namespace Android.App
{
    /// <summary>
    /// The device. A host program calls Launch(type) on its UI thread, then drains Looper.MainLooper
    /// (RunPending / RunFor / Loop) to run the UI thread; Tap(view) and Back() are the user's finger; CurrentActivity, Dialogs, Toasts,
    /// OtherIntents (intents no app component answers: browser, settings, dialer...) and Notifications are what it shows.
    /// Files live under DataDir (QUADABEX_DEVICE_DATA, default a temp folder); the app's Resources folder is
    /// QUADABEX_RESOURCES or "Resources" beside the program.
    /// </summary>
    public static class DeviceHost
    {
        static Application application;
        static readonly List<Activity> stack = new List<Activity>();
        static readonly Dictionary<Type, Service> services = new Dictionary<Type, Service>();
        static readonly List<(BroadcastReceiver receiver, IntentFilter filter, Context context)> receivers = new List<(BroadcastReceiver, IntentFilter, Context)>();
        static readonly Dictionary<string, Java.Lang.Object> systemServices = new Dictionary<string, Java.Lang.Object>();

        public static string DataDir { get; set; } = System.Environment.GetEnvironmentVariable("QUADABEX_DEVICE_DATA") ?? Path.Combine(Path.GetTempPath(), "quadabex-device");
        public static string ResourcesDir { get; set; } = System.Environment.GetEnvironmentVariable("QUADABEX_RESOURCES") ?? Path.Combine(AppContext.BaseDirectory, "Resources");
        /// <summary>The image the camera sees (QUADABEX_CAMERA_IMAGE): a JPEG or PNG file; none gives an even grey picture.</summary>
        public static string CameraImage { get; set; } = System.Environment.GetEnvironmentVariable("QUADABEX_CAMERA_IMAGE");
        public static readonly List<string> Toasts = new List<string>();
        public static readonly List<Intent> OtherIntents = new List<Intent>();
        public static readonly Dictionary<int, Notification> Notifications = new Dictionary<int, Notification>();
        /// <summary>Dialogs showing, topmost last.</summary>
        public static readonly List<Dialog> Dialogs = new List<Dialog>();
        /// <summary>Other installed packages the app may look for (package name → label).</summary>
        public static readonly Dictionary<string, string> InstalledPackages = new Dictionary<string, string>();
        /// <summary>The package chosen as the home screen (the device's launcher unless a host picks an installed one, such as Lockdown).</summary>
        public static string HomePackage { get; set; }
        /// <summary>Runtime permissions the user has denied (manifest names); all others are granted.</summary>
        public static readonly HashSet<string> DeniedPermissions = new HashSet<string>();
        /// <summary>The Java VM's version (java.vm.version): 2 and above is ART, below Dalvik.</summary>
        public static string VmVersion { get; set; } = "2.1.0";
        /// <summary>The storage card's state (Environment.ExternalStorageState): mounted until removed.</summary>
        public static string ExternalStorageState { get; set; } = Android.OS.Environment.MediumMounted;
        public static event Action<Activity> CurrentActivityChanged;
        public static event Action<string> ToastShown;

        public static string DataPath(params string[] parts)
        {
            var path = Path.Combine(new[] { DataDir }.Concat(parts).ToArray());
            Directory.CreateDirectory(path);
            return path;
        }

        public static Application Application
        {
            get { lock (stack) return application ?? (application = CreateApplication()); }
        }

        static Application CreateApplication()
        {
            var type = AppTypes().FirstOrDefault(t => typeof(Application).IsAssignableFrom(t) && t.IsDefined(typeof(ApplicationAttribute), false)) ?? typeof(Application);
            var app = (Application)Activator.CreateInstance(type);
            application = app;
            app.OnCreate();
            return app;
        }

        public static Activity CurrentActivity { get { lock (stack) return stack.LastOrDefault(); } }
        /// <summary>The intent whose activity, another app's (dialler, browser, maps, an installed app...), is in front of the app's; null while the app's is.</summary>
        public static Intent OtherAppInFront { get; private set; }
        public static IReadOnlyList<Activity> Activities { get { lock (stack) return stack.ToArray(); } }

        /// <summary>Starts an activity of the app as the launcher does (its MainLauncher activity when type is null).</summary>
        public static void Launch(Type activityType = null)
        {
            Looper.PrepareMainLooper();
            activityType ??= AppTypes().First(t => t.GetCustomAttributes(typeof(ActivityAttribute), false).Cast<ActivityAttribute>().Any(a => a.MainLauncher));
            StartActivity(Application, new Intent(Application, activityType).AddFlags(ActivityFlags.NewTask), -1);
        }

        /// <summary>Taps a view as a finger does (call on the UI thread): Down and Up at its centre, given to the view and, while
        /// unhandled, to its parents in turn (so a tap on a list item reaches the list). True when one handled it.</summary>
        public static bool Tap(Android.Views.View view)
        {
            int[] at = new int[2];
            view.GetLocationOnScreen(at);
            float x = at[0] + view.Width / 2f, y = at[1] + view.Height / 2f;
            long now = SystemClock.UptimeMillis();
            for (var v = view; v != null; v = v.Parent as Android.Views.View)
            {
                v.GetLocationOnScreen(at);
                if (!v.DispatchTouchEvent(Android.Views.MotionEvent.Obtain(now, now, Android.Views.MotionEventActions.Down, x - at[0], y - at[1], 0))) continue;
                v.DispatchTouchEvent(Android.Views.MotionEvent.Obtain(now, now + 50, Android.Views.MotionEventActions.Up, x - at[0], y - at[1], 0));
                return true;
            }
            return false;
        }

        /// <summary>Presses the back key on the current activity.</summary>
        public static void Back() => Post(() =>
        {
            Dialog d; lock (Dialogs) d = Dialogs.LastOrDefault();
            if (OtherAppInFront != null) BringAppToFront();
            else if (d != null) d.OnBackPressed();
            else CurrentActivity?.OnKeyDown(Android.Views.Keycode.Back, new Android.Views.KeyEvent(Android.Views.KeyEventActions.Down, Android.Views.Keycode.Back));
        });

        static void Post(Action action) => Looper.MainLooper.Enqueue(null, action, null, 0);

        /// <summary>The loaded assemblies, after loading those the program references (so the app's are there before it is touched).</summary>
        internal static System.Reflection.Assembly[] Assemblies()
        {
            if (!referencesLoaded)
                foreach (var name in System.Reflection.Assembly.GetEntryAssembly()?.GetReferencedAssemblies() ?? new System.Reflection.AssemblyName[0])
                    try { System.Reflection.Assembly.Load(name); } catch (IOException) { }
            referencesLoaded = true;
            return AppDomain.CurrentDomain.GetAssemblies();
        }
        static bool referencesLoaded;
        static (int count, Type[] types) appTypes;

        /// <summary>The types of the loaded assemblies other than .NET's and this stand-in's (the app, its libraries, the host).</summary>
        internal static IEnumerable<Type> AppTypes()
        {
            var all = Assemblies();
            if (appTypes.count != all.Length)
                appTypes = (all.Length, all.Where(a => !a.IsDynamic && a != typeof(DeviceHost).Assembly && !a.GetName().Name.StartsWith("System") && !a.GetName().Name.StartsWith("Microsoft") && a.GetName().Name != "netstandard")
                    .SelectMany(a => { try { return a.GetTypes(); } catch (System.Reflection.ReflectionTypeLoadException e) { return e.Types.Where(t => t != null); } }).ToArray());
            return appTypes.types;
        }

        /// <summary>The app class an intent names: by its component, else by an [IntentFilter] for its action (and its data's scheme).</summary>
        internal static Type Resolve(Intent intent, Type kind)
        {
            var component = intent.Component;
            if (component != null)
                return component.Type ?? AppTypes().FirstOrDefault(t => kind.IsAssignableFrom(t) && component.ClassName != null && (t.FullName == component.ClassName || ComponentName.JavaName(t) == component.ClassName));
            if (intent.Action == null || (intent.Package != null && intent.Package != Application.PackageName)) return null;
            return AppTypes().FirstOrDefault(t => kind.IsAssignableFrom(t) && !t.IsAbstract
                && t.GetCustomAttributes(typeof(IntentFilterAttribute), false).Cast<IntentFilterAttribute>().Any(f => f.Actions.Contains(intent.Action)
                    && (f.DataScheme == null ? intent.Data == null : f.DataScheme == intent.Data?.Scheme)));
        }

        public static void StartActivity(Context from, Intent intent, int requestCode)
        {
            var type = Resolve(intent, typeof(Activity));
            if (type == null && intent.Action == Android.Provider.MediaStore.ActionImageCapture && from is Activity && requestCode >= 0) { TakePhoto((Activity)from, intent, requestCode); return; }
            if (type == null)
            {
                lock (OtherIntents) OtherIntents.Add(intent);
                Log("intent " + intent);
                Post(() => { if (OtherAppInFront == null) { CurrentActivity?.PerformPause(); CurrentActivity?.PerformStop(); } OtherAppInFront = intent; });
                return;
            }
            Post(() =>
            {
                var previous = CurrentActivity;
                var activity = (Activity)Activator.CreateInstance(type);
                activity.Attach(Application, intent, requestCode >= 0 ? from as Activity : null, requestCode);
                if (OtherAppInFront == null) previous?.PerformPause();
                OtherAppInFront = null;
                lock (stack) stack.Add(activity);
                activity.PerformCreate();
                activity.PerformResume();
                CurrentActivityChanged?.Invoke(activity);
                if (previous != null && !previous.IsFinishing && (previous.Intent.Flags.HasFlag(ActivityFlags.NoHistory) || previous.GetType().GetCustomAttributes(typeof(ActivityAttribute), false).Cast<ActivityAttribute>().Any(a => a.NoHistory))) previous.Finish();
                else if (previous != null && !previous.IsFinishing) previous.PerformStop();
            });
        }

        /// <summary>The app's task back in front of the other app's activity (the back key in that app, ActivityManager.MoveTaskToFront): its top activity restarts and resumes.</summary>
        internal static void BringAppToFront() => Post(() =>
        {
            if (OtherAppInFront == null) return;
            OtherAppInFront = null;
            Log("app in front");
            CurrentActivity?.PerformRestart();
            CurrentActivity?.PerformResume();
        });

        /// <summary>The device's camera app: writes a picture (see CameraImage) to the EXTRA_OUTPUT file and answers Ok.</summary>
        static void TakePhoto(Activity caller, Intent intent, int requestCode) => Post(() =>
        {
            Log("camera app " + intent);
            var output = intent.GetParcelableExtra(Android.Provider.MediaStore.ExtraOutput) as Android.Net.Uri;
            string path = output?.Scheme == "content" && output.Path.StartsWith("/root/") ? output.Path.Substring(5) : output?.Path; // a FileProvider's root-path entry
            if (path != null)
                using (var f = File.Create(path))
                    Android.Hardware.Camera.Image(new Android.Hardware.Camera.Size(null, 2592, 1944)).Compress(Android.Graphics.Bitmap.CompressFormat.Jpeg, 90, f);
            caller.DeliverResult(requestCode, path != null ? Result.Ok : Result.Canceled, null);
        });

        internal static void Finish(Activity activity)
        {
            Post(() =>
            {
                bool top = CurrentActivity == activity;
                lock (stack) { if (!stack.Remove(activity)) return; }
                if (top) activity.PerformPause();
                var next = CurrentActivity;
                if (activity.ResultTo != null && activity.ResultTo == next) next.DeliverResult(activity.RequestCode, activity.ResultCode, activity.ResultData);
                if (top && next != null) { next.PerformRestart(); next.PerformResume(); }
                activity.PerformStop();
                activity.PerformDestroy();
                if (top) CurrentActivityChanged?.Invoke(next);
            });
        }

        internal static void ShowToast(string text)
        {
            lock (Toasts) Toasts.Add(text);
            Log("toast " + text);
            ToastShown?.Invoke(text);
        }

        internal static void Log(string text) => Console.Error.WriteLine("[device] " + text);

        // ---- services
        public static IReadOnlyList<Type> RunningServices { get { lock (services) return services.Keys.ToArray(); } }

        static Service GetService(Intent intent, bool create)
        {
            var type = Resolve(intent, typeof(Service));
            if (type == null) return null;
            lock (services)
            {
                if (services.TryGetValue(type, out var s) || !create) return s;
                s = (Service)Activator.CreateInstance(type);
                s.AttachBase(Application);
                services[type] = s;
                s.OnCreate();
                return s;
            }
        }

        public static ComponentName StartService(Context from, Intent intent)
        {
            var type = Resolve(intent, typeof(Service));
            if (type == null) { lock (OtherIntents) OtherIntents.Add(intent); return null; }
            Post(() => GetService(intent, true).PerformStart(intent));
            return new ComponentName(Application, type);
        }

        public static bool StopService(Context from, Intent intent)
        {
            var type = Resolve(intent, typeof(Service));
            Service s;
            lock (services) { if (type == null || !services.TryGetValue(type, out s) || s.Connections.Count > 0) return false; services.Remove(type); }
            Post(s.OnDestroy);
            return true;
        }

        internal static void StopSelf(Service s)
        {
            lock (services) { if (!services.Remove(s.GetType())) return; }
            Post(s.OnDestroy);
        }

        public static bool BindService(Context from, Intent intent, IServiceConnection connection, Bind flags)
        {
            var type = Resolve(intent, typeof(Service));
            if (type == null) return false;
            Post(() =>
            {
                var s = GetService(intent, flags.HasFlag(Bind.AutoCreate));
                if (s == null) return;
                s.Binder ??= s.OnBind(intent);
                s.Connections.Add(connection);
                if (s.Binder != null) connection.OnServiceConnected(new ComponentName(Application, type), s.Binder);
            });
            return true;
        }

        public static void UnbindService(Context from, IServiceConnection connection)
        {
            Post(() =>
            {
                Service[] all; lock (services) all = services.Values.ToArray();
                foreach (var s in all.Where(s => s.Connections.Remove(connection) && s.Connections.Count == 0)) s.OnUnbind(null);
            });
        }

        // ---- broadcasts
        /// <summary>Sticky broadcasts by action; the battery starts full and on mains power.</summary>
        public static readonly Dictionary<string, Intent> StickyIntents = new Dictionary<string, Intent>
        {
            [Intent.ActionBatteryChanged] = new Intent(Intent.ActionBatteryChanged).PutExtra(BatteryManager.ExtraLevel, 100).PutExtra(BatteryManager.ExtraScale, 100)
                .PutExtra(BatteryManager.ExtraStatus, (int)BatteryStatus.Full).PutExtra(BatteryManager.ExtraPlugged, (int)BatteryPlugged.Ac),
        };

        /// <summary>Registers a receiver (none: only asks for the sticky intent) and returns the last sticky intent the filter matches, which the receiver also gets.</summary>
        public static Intent RegisterReceiver(Context context, BroadcastReceiver receiver, IntentFilter filter)
        {
            Intent sticky; lock (StickyIntents) sticky = StickyIntents.Values.LastOrDefault(filter.Match);
            if (receiver == null) return sticky;
            lock (receivers) receivers.Add((receiver, filter, context));
            if (sticky != null) Post(() => receiver.OnReceive(context, sticky));
            return sticky;
        }

        public static void SendStickyBroadcast(Context from, Intent intent)
        {
            lock (StickyIntents) StickyIntents[intent.Action] = intent;
            SendBroadcast(from, intent);
        }

        public static void UnregisterReceiver(BroadcastReceiver receiver)
        {
            lock (receivers) receivers.RemoveAll(r => r.receiver == receiver);
        }

        /// <summary>Delivers a broadcast to registered receivers and to the app's [BroadcastReceiver] classes with a matching [IntentFilter];
        /// one for another app's component (Lockdown's SendSMS...) is kept with the intents to other apps.</summary>
        public static void SendBroadcast(Context from, Intent intent)
        {
            if (intent.Component != null && intent.Component.PackageName != Application.PackageName) { lock (OtherIntents) OtherIntents.Add(intent); Log("broadcast " + intent); return; }
            Post(() =>
            {
                List<(BroadcastReceiver receiver, IntentFilter filter, Context context)> matches;
                lock (receivers) matches = receivers.Where(r => intent.Component == null && r.filter.Match(intent)).ToList();
                foreach (var r in matches) r.receiver.OnReceive(r.context, intent);
                var declared = intent.Component != null ? new[] { Resolve(intent, typeof(BroadcastReceiver)) }.Where(t => t != null)
                    : AppTypes().Where(t => typeof(BroadcastReceiver).IsAssignableFrom(t) && !t.IsAbstract && t.IsDefined(typeof(BroadcastReceiverAttribute), false)
                        && t.GetCustomAttributes(typeof(IntentFilterAttribute), false).Cast<IntentFilterAttribute>().Any(f => f.Actions.Contains(intent.Action)));
                foreach (var t in declared) ((BroadcastReceiver)Activator.CreateInstance(t)).OnReceive(Application, intent);
            });
        }

        // ---- system services
        public static Java.Lang.Object GetSystemService(string name)
        {
            lock (systemServices)
            {
                if (systemServices.TryGetValue(name, out var s)) return s;
                s = name switch
                {
                    Context.ActivityService => new ActivityManager(),
                    Context.AlarmService => new AlarmManager(),
                    Context.AudioService => new Android.Media.AudioManager(),
                    Context.ConnectivityService => new Android.Net.ConnectivityManager(),
                    Context.InputMethodService => new Android.Views.InputMethods.InputMethodManager(),
                    Context.LocationService => new Android.Locations.LocationManager(),
                    Context.NotificationService => new NotificationManager(),
                    Context.PowerService => new PowerManager(),
                    Context.SensorService => new Android.Hardware.SensorManager(),
                    Context.TelephonyService => new Android.Telephony.TelephonyManager(),
                    Context.VibratorService => new Vibrator(),
                    Context.WifiService => new Android.Net.Wifi.WifiManager(),
                    Context.WindowService => new Android.Views.WindowManagerImpl(),
                    _ => null,
                };
                if (s != null) systemServices[name] = s;
                return s;
            }
        }
    }
}
