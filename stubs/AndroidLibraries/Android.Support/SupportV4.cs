// Stands in for the Android Support Library v4 (Xamarin.Android.Support.Compat/Core.Utils): NotificationCompat, FileProvider, ContextCompat, ActivityCompat.
using System.Collections.Generic;
using System.Linq;
using Android.App;
using Android.Content;
using Android.Graphics;

namespace Android.Support.V4.App
{
    public class NotificationCompat : Java.Lang.Object
    {
        public class Builder : Java.Lang.Object
        {
            readonly Context context;
            readonly string channelId;
            PendingIntent contentIntent;
            string title, text;
            NotificationFlags flags;
            long when = Java.Lang.JavaSystem.CurrentTimeMillis();
            int smallIcon;
            Bitmap largeIcon;

            public Builder(Context context) { this.context = context; }
            public Builder(Context context, string channelId) { this.context = context; this.channelId = channelId; }

            public Builder SetContentIntent(PendingIntent intent) { contentIntent = intent; return this; }
            public Builder SetContentTitle(string title) { this.title = title; return this; }
            public Builder SetContentText(string text) { this.text = text; return this; }
            public Builder SetOngoing(bool ongoing) => Flag(NotificationFlags.OngoingEvent, ongoing);
            public Builder SetAutoCancel(bool autoCancel) => Flag(NotificationFlags.AutoCancel, autoCancel);
            public Builder SetWhen(long when) { this.when = when; return this; }
            public Builder SetSmallIcon(int icon) { smallIcon = icon; return this; }
            public Builder SetLargeIcon(Bitmap icon) { largeIcon = icon; return this; }
            Builder Flag(NotificationFlags flag, bool on) { flags = on ? flags | flag : flags & ~flag; return this; }

            public Notification Build()
            {
                var n = new Notification { Icon = smallIcon, When = when, ContentIntent = contentIntent, LargeIcon = largeIcon, Flags = flags, ChannelId = channelId };
                n.Extras.PutString(Notification.ExtraTitle, title);
                n.Extras.PutString(Notification.ExtraText, text);
                return n;
            }
        }
    }

    public class ActivityCompat : Android.Support.V4.Content.ContextCompat
    {
        static readonly HashSet<string> asked = new HashSet<string>();

        public static void RequestPermissions(Activity activity, string[] permissions, int requestCode)
        {
            lock (asked) asked.UnionWith(permissions);
            activity.RequestPermissions(permissions, requestCode);
        }

        /// <summary>True for a permission asked for before and still refused, as Android answers.</summary>
        public static bool ShouldShowRequestPermissionRationale(Activity activity, string permission)
        {
            lock (asked) if (!asked.Contains(permission)) return false;
            return CheckSelfPermission(activity, permission) != Android.Content.PM.Permission.Granted;
        }
    }
}

namespace Android.Support.V4.Content
{
    public class ContextCompat : Java.Lang.Object
    {
        public static Android.Content.PM.Permission CheckSelfPermission(Context context, string permission) => context.CheckSelfPermission(permission);
    }

    public class FileProvider : Java.Lang.Object
    {
        /// <summary>A content URI for the file under the provider's authority, as a root-path entry maps it.</summary>
        public static Android.Net.Uri GetUriForFile(Context context, string authority, Java.IO.File file) =>
            Android.Net.Uri.Parse("content://" + authority + "/root" + string.Join("/", file.AbsolutePath.Split('/').Select(System.Uri.EscapeDataString)));
    }
}
