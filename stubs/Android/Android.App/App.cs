// Stands in for android.app's dialogs, notifications, pending intents and ActivityManager on the stand-in device.
using System;
using System.Collections.Generic;
using System.Linq;
using Android.Content;
using Android.Graphics;
using Android.OS;
using Android.Views;
using Android.Widget;

namespace Android.App
{
    public enum DialogButtonType { Positive = -1, Negative = -2, Neutral = -3 }

    public class DialogClickEventArgs : EventArgs
    {
        public DialogClickEventArgs(int which) { Which = which; }
        public int Which { get; }
    }

    /// <summary>A dialog window; while shown it is listed in DeviceHost.Dialogs (topmost last).</summary>
    public class Dialog : Java.Lang.Object
    {
        public Dialog(Context context) { Context = context; Window = new Window(context); }
        public Context Context { get; }
        public Window Window { get; }
        public View CurrentFocus => Window.CurrentFocus;
        public bool IsShowing { get; private set; }
        public bool Cancelable { get; private set; } = true;
        public string Title { get; private set; }
        public event EventHandler DismissEvent;
        public event EventHandler CancelEvent;

        public void SetContentView(int layoutResID) => Window.SetContentView(layoutResID);
        public void SetContentView(View view) => Window.SetContentView(view);
        public View FindViewById(int id) => Window.FindViewById(id);
        public T FindViewById<T>(int id) where T : View => (T)FindViewById(id);
        public virtual void SetTitle(string title) => Title = title;
        public void SetCancelable(bool flag) => Cancelable = flag;

        public virtual void Show()
        {
            if (IsShowing) return;
            IsShowing = true;
            lock (DeviceHost.Dialogs) DeviceHost.Dialogs.Add(this);
            Window.Decor.LayoutAll();
        }
        /// <summary>
        /// Hide removes the dialog from DeviceHost.Dialogs, so a later Dismiss finds nothing to
        /// remove and raises no DismissEvent; on Android, hide only makes the window invisible, and
        /// a later dismiss still notifies the dismiss listener.
        /// </summary>
        public void Hide() => Remove();
        bool Remove() { IsShowing = false; lock (DeviceHost.Dialogs) return DeviceHost.Dialogs.Remove(this); }
        public void Dismiss() { if (Remove()) DismissEvent?.Invoke(this, EventArgs.Empty); }
        public void Cancel() { CancelEvent?.Invoke(this, EventArgs.Empty); Dismiss(); }
        public virtual void OnBackPressed() { if (Cancelable) Cancel(); }
    }

    /// <summary>An alert: title, message and up to three buttons (ids android:id/message, button1..3) that run their handler and dismiss it.</summary>
    public class AlertDialog : Dialog
    {
        readonly LinearLayout content;
        readonly TextView title, message;
        readonly LinearLayout buttons;
        readonly Dictionary<DialogButtonType, Button> byType = new Dictionary<DialogButtonType, Button>();

        protected AlertDialog(Context context) : base(context)
        {
            content = new LinearLayout(context) { Orientation = Orientation.Vertical };
            title = new TextView(context) { Visibility = ViewStates.Gone };
            message = new TextView(context) { Id = Android.Resource.Id.Message, Visibility = ViewStates.Gone };
            buttons = new LinearLayout(context) { Orientation = Orientation.Horizontal };
            content.AddView(title); content.AddView(message); content.AddView(buttons);
            SetContentView(content);
        }

        public override void SetTitle(string text) { base.SetTitle(text); title.Text = text ?? ""; title.Visibility = text == null ? ViewStates.Gone : ViewStates.Visible; }
        public void SetMessage(string text) { message.Text = text ?? ""; message.Visibility = text == null ? ViewStates.Gone : ViewStates.Visible; }
        public string Message => message.Text;
        public Button GetButton(int whichButton) => byType.TryGetValue((DialogButtonType)whichButton, out var b) ? b : null;

        public void SetButton(DialogButtonType type, string text, EventHandler<DialogClickEventArgs> handler)
        {
            var b = new Button(Context) { Text = text, Id = type == DialogButtonType.Positive ? Android.Resource.Id.Button1 : type == DialogButtonType.Negative ? Android.Resource.Id.Button2 : Android.Resource.Id.Button3 };
            b.Click += (s, e) => { handler?.Invoke(this, new DialogClickEventArgs((int)type)); Dismiss(); };
            if (byType.TryGetValue(type, out var old)) buttons.RemoveView(old);
            byType[type] = b;
            buttons.AddView(b);
        }

        public class Builder : Java.Lang.Object
        {
            readonly Context context;
            readonly List<Action<AlertDialog>> steps = new List<Action<AlertDialog>>();
            bool cancelable = true;
            public Builder(Context context) { this.context = context; }
            public Context Context => context;
            Builder Step(Action<AlertDialog> a) { steps.Add(a); return this; }
            string S(int id) => context.Resources.GetString(id);
            public Builder SetTitle(string title) => Step(d => d.SetTitle(title));
            public Builder SetTitle(int titleId) => SetTitle(S(titleId));
            public Builder SetMessage(string message) => Step(d => d.SetMessage(message));
            public Builder SetMessage(int messageId) => SetMessage(S(messageId));
            public Builder SetCancelable(bool c) { cancelable = c; return this; }
            public Builder SetPositiveButton(string text, EventHandler<DialogClickEventArgs> handler) => Step(d => d.SetButton(DialogButtonType.Positive, text, handler));
            public Builder SetPositiveButton(int textId, EventHandler<DialogClickEventArgs> handler) => SetPositiveButton(S(textId), handler);
            public AlertDialog Create()
            {
                var d = new AlertDialog(context);
                d.SetCancelable(cancelable);
                foreach (var s in steps) s(d);
                return d;
            }
            public AlertDialog Show() { var d = Create(); d.Show(); return d; }
        }
    }

    public enum NotificationImportance { Unspecified = -1000, None = 0, Min = 1, Low = 2, Default = 3, High = 4, Max = 5 }
    public enum NotificationVisibility { Secret = -1, Private = 0, Public = 1 }
    [Flags] public enum NotificationFlags { ShowLights = 1, OngoingEvent = 2, Insistent = 4, OnlyAlertOnce = 8, AutoCancel = 16, NoClear = 32, ForegroundService = 64 }

    /// <summary>A notification as the builder left it: title and text in Extras (android.title / android.text) as on Android.</summary>
    public class Notification : Java.Lang.Object
    {
        public const string ExtraTitle = "android.title", ExtraText = "android.text";
        public Notification() { }
        public NotificationFlags Flags { get; set; }
        public long When { get; set; }
        public int Icon { get; set; }
        public Bitmap LargeIcon { get; set; }
        public PendingIntent ContentIntent { get; set; }
        public string ChannelId { get; set; }
        public Bundle Extras { get; set; } = new Bundle();
        /// <summary>
        /// The text is just "title: text" from Extras, unlike Android, whose Notification.toString
        /// lists fields such as channel and flags.
        /// </summary>
        public override string ToString() => Extras.GetString(ExtraTitle) + ": " + Extras.GetString(ExtraText);
    }

    public class NotificationChannel : Java.Lang.Object
    {
        public NotificationChannel(string id, string name, NotificationImportance importance) { Id = id; Name = name; Importance = importance; }
        public string Id { get; }
        public string Name { get; }
        public NotificationImportance Importance { get; }
        public NotificationVisibility LockscreenVisibility { get; set; }
        public string Description { get; set; }
    }

    /// <summary>Notifications posted are kept in DeviceHost.Notifications by id.</summary>
    public class NotificationManager : Java.Lang.Object
    {
        public readonly Dictionary<string, NotificationChannel> Channels = new Dictionary<string, NotificationChannel>();
        public void CreateNotificationChannel(NotificationChannel channel) { lock (Channels) Channels[channel.Id] = channel; }
        public void Notify(int id, Notification notification) { lock (DeviceHost.Notifications) DeviceHost.Notifications[id] = notification; DeviceHost.Log("notification " + id + " " + notification); }
        public void Cancel(int id) { lock (DeviceHost.Notifications) DeviceHost.Notifications.Remove(id); }
    }

    [Flags] public enum PendingIntentFlags { OneShot = 0x40000000, NoCreate = 0x20000000, CancelCurrent = 0x10000000, UpdateCurrent = 0x8000000, Immutable = 0x4000000 }

    /// <summary>An intent to start later on the app's behalf (Send), as tapping a notification does.</summary>
    public sealed class PendingIntent : Java.Lang.Object
    {
        readonly Context context; readonly Intent intent; readonly int kind;
        PendingIntent(Context context, Intent intent, int kind) { this.context = context; this.intent = intent; this.kind = kind; }
        /// <summary>
        /// requestCode and flags are ignored here, so every call yields a new, independent
        /// PendingIntent. On Android they decide whether an existing matching PendingIntent is
        /// reused, updated, cancelled or not created (NoCreate).
        /// </summary>
        public static PendingIntent GetActivity(Context context, int requestCode, Intent intent, PendingIntentFlags flags) => new PendingIntent(context, intent, 0);
        public static PendingIntent GetService(Context context, int requestCode, Intent intent, PendingIntentFlags flags) => new PendingIntent(context, intent, 2);
        public void Send()
        {
            if (kind == 0) context.StartActivity(new Intent(intent).AddFlags(ActivityFlags.NewTask));
            else if (kind == 1) context.SendBroadcast(intent);
            else context.StartService(intent);
        }
    }

    /// <summary>The device's alarm service: only a system app may set the clock, as on Android.</summary>
    public class AlarmManager : Java.Lang.Object
    {
        /// <summary>
        /// Always throws, whatever permissions are held. Android checks SET_TIME, and a caller that
        /// holds it may set the clock.
        /// </summary>
        public void SetTime(long millis) => throw new Java.Lang.SecurityException("setTime: Neither user 10000 nor current process has android.permission.SET_TIME.");
    }

    public enum Importance { Foreground = 100, ForegroundService = 125, Visible = 200, Perceptible = 230, Service = 300, Cached = 400, Gone = 1000 }
    [Flags] public enum MoveTaskFlags { WithHome = 1, NoUserAction = 2 }

    /// <summary>The app's one process and its running services on the stand-in device.</summary>
    public class ActivityManager : Java.Lang.Object
    {
        public IList<RunningAppProcessInfo> RunningAppProcesses => new List<RunningAppProcessInfo>
        {
            new RunningAppProcessInfo { Pid = Process.MyPid(), ProcessName = Android.Content.Res.ResourceTable.PackageName, Importance = DeviceHost.CurrentActivity != null ? Importance.Foreground : Importance.Service },
        };
        public IList<RunningServiceInfo> GetRunningServices(int maxNum) =>
            DeviceHost.RunningServices.Take(maxNum).Select(t => new RunningServiceInfo { Service = new ComponentName(DeviceHost.Application, t), Pid = Process.MyPid() }).ToList();
        /// <summary>The app has one task: brought in front of another app's activity.</summary>
        public void MoveTaskToFront(int taskId, MoveTaskFlags flags) => DeviceHost.BringAppToFront();

        public class RunningAppProcessInfo : Java.Lang.Object
        {
            public int Pid { get; set; }
            public string ProcessName { get; set; }
            public Importance Importance { get; set; }
        }

        public class RunningServiceInfo : Java.Lang.Object
        {
            public ComponentName Service { get; set; }
            public int Pid { get; set; }
        }

        public class TaskDescription : Java.Lang.Object
        {
            public TaskDescription(string label, Bitmap icon, int colorPrimary) { Label = label; Icon = icon; PrimaryColor = colorPrimary; }
            public string Label { get; }
            public Bitmap Icon { get; }
            public int PrimaryColor { get; }
        }
    }
}
