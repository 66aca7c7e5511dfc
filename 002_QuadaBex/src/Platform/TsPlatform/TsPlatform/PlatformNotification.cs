/*
 * Posts persistent status-bar notifications that the user cannot dismiss and that reopen Act_Top
 * with the notification type as an extra. It also builds notification builders that work with API
 * 26+ channels. The constructor picks a notification ID and icon from the type, posts at once, and
 * keeps the ID so cancel can remove the same notification later.
 */
using System;
using Android.App;
using Android.Content;
using Android.Content.Res;
using Android.Graphics;
using Android.Support.V4.App;
using com.QuadaBex;

namespace TsPlatform
{
    public class PlatformNotification
    {
        public const string KEY = "Notification";
        private int mbrID;
        public const string NEW_MESSAGE = "New Message";
        public const string SESSION_RUNNING = "Session Active";
        public const string LEAVING_JOB = "Leaving Job(s)";
        public const string APPROACHING_JOB = "Approaching Job(s)";

        public bool Running { get; private set; }

        /// <summary>
        /// Posting again with the session or message type replaces the earlier notification,
        /// because those types reuse fixed IDs; other types draw a random ID, so repeats can stack.
        /// The ID doubles as the PendingIntent request code, and UpdateCurrent refreshes the extras
        /// of a matching pending intent.
        /// </summary>
        public PlatformNotification(string title, string content, string type)
        {
            Intent hai = new Intent(Application.Context, typeof(com.QuadaBex.Activities.Act_Top));
            hai.PutExtra(KEY, type);
            setID(type);
            PendingIntent pendingIntent = PendingIntent.GetActivity(Application.Context, mbrID, hai, PendingIntentFlags.UpdateCurrent);
            // The large icon is the same drawable as the small icon, resized without filtering to
            // the system's large-icon dimensions.
            Bitmap myLogo = BitmapFactory.DecodeResource(Application.Context.Resources, getIcon(type));

            Resources r = Application.Context.Resources;
            int height = (int)r.GetDimension(Android.Resource.Dimension.NotificationLargeIconHeight);
            int width = (int)r.GetDimension(Android.Resource.Dimension.NotificationLargeIconWidth);

            myLogo = Bitmap.CreateScaledBitmap(myLogo, width, height, false);

            NotificationManager notificationManager = (NotificationManager)Application.Context.GetSystemService(Context.NotificationService);

            // Channel ID and name are built from the title; underscores in the title become spaces
            // wherever it is shown.
            NotificationCompat.Builder builder = PlatformNotification.InitialiseNotificationBuilder(
                "Zenvitec_" + title + "_Notification", title.Replace("_", " "), NotificationImportance.Default, NotificationVisibility.Public);

            builder.SetContentIntent(pendingIntent)
                .SetContentTitle(title.Replace("_", " "))
                .SetContentText(content)
                .SetOngoing(true)
                .SetAutoCancel(false)
                .SetWhen(Java.Lang.JavaSystem.CurrentTimeMillis())
                .SetSmallIcon(getIcon(type))
                .SetLargeIcon(myLogo);

            Notification n = builder.Build();
            // OngoingEvent and NoClear keep the notification from being swiped away or cleared by
            // the user.
            n.Flags |= NotificationFlags.OngoingEvent | NotificationFlags.NoClear;

            notificationManager.Notify(mbrID, n);
        }

        /// <summary>
        /// Removes the notification by the ID chosen in the constructor; for random IDs, this
        /// instance is the only place that ID is kept.
        /// </summary>
        public void cancel()
        {
            if (!Running)
            {
                NotificationManager notificationManager =
                (NotificationManager)Application.Context.GetSystemService(Context.NotificationService);

                notificationManager.Cancel(mbrID);
                Running = false;
            }
        }

        /// <summary>
        /// Fixed IDs 100 and 101 make session and message notifications replace themselves.
        /// Random.Next excludes its upper bound, so other types get 200 to 999.
        /// </summary>
        private void setID(string type)
        {
            switch (type)
            {
                case SESSION_RUNNING:
                    mbrID = 100;
                    break;
                case NEW_MESSAGE:
                    mbrID = 101;
                    break;
                default:
                    mbrID = new System.Random().Next(200, 1000);
                    break;
            }
        }

        private int getIcon(string type)
        {
            switch (type)
            {
                case NEW_MESSAGE:
                    return Resource.Drawable.stat_notify_chat;
                case LEAVING_JOB:
                    return Resource.Drawable.ic_stat_name;
                case APPROACHING_JOB:
                    return Resource.Drawable.ic_launcher;
                default:
                    return Resource.Drawable.ic_stat_name_blue;
            }
        }

        public static void setAppBadgeNotificationCount(int count)
        {

        }

        /// <summary>
        /// Channels exist only from API 26, so older versions fall back to a builder without a
        /// channel ID. Creating a channel whose ID already exists does not add a duplicate.
        /// </summary>
        public static NotificationCompat.Builder InitialiseNotificationBuilder(string channelId, string channelName, NotificationImportance importance, NotificationVisibility lockScreenVisibility)
        {
            NotificationCompat.Builder builder;
            if (PlatformDeviceDetails.getSDKVersion() >= 26)
            {
                NotificationChannel channel = new NotificationChannel(channelId, channelName, importance);
                channel.LockscreenVisibility = lockScreenVisibility;
                NotificationManager manager = (NotificationManager)Application.Context.GetSystemService(Context.NotificationService);
                manager.CreateNotificationChannel(channel);

                builder = new NotificationCompat.Builder(Application.Context, channelId);
            }
            else
            {
                builder = new NotificationCompat.Builder(Application.Context);
            }

            return builder;
        }
    }
}
