// Stands in for android.app.Activity, Application and Service: lifecycle callbacks driven by DeviceHost, a window holding the content view.
using System;
using System.Collections.Generic;
using Android.Content;
using Android.Content.PM;
using Android.OS;
using Android.Views;

namespace Android.App
{
    public enum Result { Canceled = 0, Ok = -1, FirstUser = 1 }

    public class Activity : ContextThemeWrapper
    {
        static int nextTaskId = 1;
        Window window;
        internal Activity ResultTo;
        internal int RequestCode = -1;
        internal Result ResultCode = Result.Canceled;
        internal Intent ResultData;
        bool created, stopped;


        public Activity() { }
        protected Activity(IntPtr javaReference, Android.Runtime.JniHandleOwnership transfer) { }

        internal void Attach(Context app, Intent intent, Activity resultTo, int requestCode)
        {
            AttachBase(app);
            Intent = intent;
            ResultTo = resultTo;
            RequestCode = requestCode;
        }

        public Intent Intent { get; set; } = new Intent();
        public Window Window => window ??= new Window(this);
        public IWindowManager WindowManager => (IWindowManager)GetSystemService(WindowService);
        public Application Application => DeviceHost.Application;
        public override Context ApplicationContext => DeviceHost.Application;
        public LayoutInflater LayoutInflater => LayoutInflater.From(this);
        public View CurrentFocus => Window.DecorView.FindFocus();
        public ScreenOrientation RequestedOrientation { get; set; } = ScreenOrientation.Unspecified;
        public int TaskId { get; } = nextTaskId++;
        public bool IsFinishing { get; private set; }
        public bool IsDestroyed { get; private set; }
        public string Title { get; set; }
        public ComponentName ComponentName => new ComponentName(this, GetType());

        public virtual void SetContentView(int layoutResID) => Window.SetContentView(layoutResID);
        public virtual void SetContentView(View view) => Window.SetContentView(view);
        public virtual void SetContentView(View view, ViewGroup.LayoutParams @params) { view.LayoutParameters = @params; Window.SetContentView(view); }
        public virtual View FindViewById(int id) => Window.FindViewById(id);
        public T FindViewById<T>(int id) where T : View => (T)FindViewById(id);
        public bool RequestWindowFeature(WindowFeatures featureId) { Window.RequestFeature(featureId); return true; }
        public void SetTaskDescription(ActivityManager.TaskDescription taskDescription) { Title = taskDescription.Label; }
        public void OverridePendingTransition(int enterAnim, int exitAnim) { }

        public void RunOnUiThread(Action action)
        {
            if (Looper.MainLooper.IsCurrentThread) action(); else Looper.MainLooper.Enqueue(null, action, null, 0);
        }
        public void RunOnUiThread(Java.Lang.IRunnable action) => RunOnUiThread(action.Run);

        public virtual void StartActivityForResult(Intent intent, int requestCode) => DeviceHost.StartActivity(this, intent, requestCode);
        public virtual void StartActivityForResult(Type activityType, int requestCode) => StartActivityForResult(new Intent(this, activityType), requestCode);
        public void SetResult(Result resultCode) { ResultCode = resultCode; ResultData = null; }
        public void SetResult(Result resultCode, Intent data) { ResultCode = resultCode; ResultData = data; }
        public virtual void Finish()
        {
            if (IsFinishing) return;
            IsFinishing = true;
            DeviceHost.Finish(this);
        }
        public void RequestPermissions(string[] permissions, int requestCode) =>
            Looper.MainLooper.Enqueue(null, () => OnRequestPermissionsResult(requestCode, permissions, Array.ConvertAll(permissions, CheckSelfPermission)), null, 0);

        protected virtual void OnCreate(Bundle savedInstanceState) { }
        protected virtual void OnStart() { }
        protected virtual void OnRestart() { }
        protected virtual void OnResume() { }
        protected virtual void OnPause() { }
        protected virtual void OnStop() { }
        protected virtual void OnDestroy() { }
        protected virtual void OnNewIntent(Intent intent) { }
        protected virtual void OnActivityResult(int requestCode, Result resultCode, Intent data) { }
        protected virtual void OnSaveInstanceState(Bundle outState) { }
        public virtual void OnBackPressed() => Finish();
        public virtual void OnWindowFocusChanged(bool hasFocus) { }
        public virtual void OnLowMemory() { }
        public virtual void OnRequestPermissionsResult(int requestCode, string[] permissions, Permission[] grantResults) { }
        public virtual bool OnKeyDown(Keycode keyCode, KeyEvent e) { if (keyCode == Keycode.Back) { OnBackPressed(); return true; } return false; }
        public virtual bool OnTouchEvent(MotionEvent e) => false;

        // Lifecycle steps DeviceHost runs on the UI thread.
        internal void PerformCreate()
        {
            OnCreate(null);
            created = true;
            if (IsFinishing) return;
            OnStart();
        }
        internal void PerformRestart() { if (stopped) { stopped = false; OnRestart(); OnStart(); } }
        internal void PerformResume()
        {
            if (IsFinishing) return;
            OnResume();
            Window.Decor.LayoutAll();
            OnWindowFocusChanged(true);
        }
        internal void PerformPause() { OnWindowFocusChanged(false); OnPause(); }
        internal void PerformStop() { if (!stopped && created) { stopped = true; OnStop(); } }
        internal void PerformDestroy() { IsDestroyed = true; if (created) OnDestroy(); }
        internal void DeliverResult(int requestCode, Result resultCode, Intent data) => OnActivityResult(requestCode, resultCode, data);
    }

    [AttributeUsage(AttributeTargets.Class)]
    public sealed class ApplicationAttribute : Attribute
    {
        public string Name { get; set; }
        public string Label { get; set; }
        public string Icon { get; set; }
    }

    public class Application : ContextWrapper
    {
        public Application() { }
        protected Application(IntPtr javaReference, Android.Runtime.JniHandleOwnership transfer) { }
        /// <summary>The application context (Android's global Application.Context).</summary>
        public static Context Context => DeviceHost.Application;
        public override Context ApplicationContext => this;
        public virtual void OnCreate() { }
        public virtual void OnLowMemory() { }
    }

    public enum StartCommandResult { StickyCompatibility = 0, Sticky = 1, NotSticky = 2, RedeliverIntent = 3 }
    [Flags] public enum StartCommandFlags { Redelivery = 1, Retry = 2 }

    public abstract class Service : ContextWrapper
    {
        int startId;
        internal IBinder Binder;
        internal readonly List<IServiceConnection> Connections = new List<IServiceConnection>();
        protected Service() { }
        protected Service(IntPtr javaReference, Android.Runtime.JniHandleOwnership transfer) { }
        public Application Application => DeviceHost.Application;
        public Notification ForegroundNotification { get; private set; }

        public virtual void OnCreate() { }
        public virtual StartCommandResult OnStartCommand(Intent intent, StartCommandFlags flags, int startId) => StartCommandResult.Sticky;
        public abstract IBinder OnBind(Intent intent);
        public virtual bool OnUnbind(Intent intent) => false;
        public virtual void OnRebind(Intent intent) { }
        public virtual void OnDestroy() { }
        public virtual void OnLowMemory() { }
        public void StartForeground(int id, Notification notification) { ForegroundNotification = notification; lock (DeviceHost.Notifications) DeviceHost.Notifications[id] = notification; }
        public void StopForeground(bool removeNotification)
        {
            if (removeNotification) lock (DeviceHost.Notifications) foreach (var kv in new Dictionary<int, Notification>(DeviceHost.Notifications)) if (kv.Value == ForegroundNotification) DeviceHost.Notifications.Remove(kv.Key);
            ForegroundNotification = null;
        }
        public void StopSelf() => DeviceHost.StopSelf(this);
        internal void PerformStart(Intent intent) => OnStartCommand(intent, 0, ++startId);
    }

    [AttributeUsage(AttributeTargets.Class)]
    public sealed class ActivityAttribute : Attribute
    {
        public string Name { get; set; }
        public string Label { get; set; }
        public string Icon { get; set; }
        public string Theme { get; set; }
        public bool MainLauncher { get; set; }
        public bool NoHistory { get; set; }
        public bool Exported { get; set; }
        public LaunchMode LaunchMode { get; set; }
        public ScreenOrientation ScreenOrientation { get; set; }
        public ConfigChanges ConfigurationChanges { get; set; }
        public bool ExcludeFromRecents { get; set; }
    }

    [AttributeUsage(AttributeTargets.Class)]
    public sealed class ServiceAttribute : Attribute
    {
        public string Name { get; set; }
        public bool Exported { get; set; }
        public bool Enabled { get; set; }
        public string Label { get; set; }
        public string Permission { get; set; }
        public string Process { get; set; }
    }

    [AttributeUsage(AttributeTargets.Class, AllowMultiple = true)]
    public sealed class IntentFilterAttribute : Attribute
    {
        public IntentFilterAttribute(string[] actions) { Actions = actions; }
        public string[] Actions { get; }
        public string[] Categories { get; set; }
        public string DataScheme { get; set; }
        public int Priority { get; set; }
        public string Label { get; set; }
    }

    [AttributeUsage(AttributeTargets.Class | AttributeTargets.Assembly, AllowMultiple = true)]
    public sealed class MetaDataAttribute : Attribute
    {
        public MetaDataAttribute(string name) { Name = name; }
        public string Name { get; }
        public string Resource { get; set; }
        public string Value { get; set; }
    }
}
