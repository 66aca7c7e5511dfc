// Stands in for Firebase Cloud Messaging (Xamarin.Firebase.Messaging): the service that receives pushes and new tokens as intents.
using System.Collections.Generic;
using System.Linq;
using Android.App;
using Android.Content;
using Android.OS;

namespace Firebase.Messaging
{
    /// <summary>Started with a message in the extras (action "com.google.firebase.MESSAGING_EVENT"), or addressed with "com.google.firebase.messaging.NEW_TOKEN" and the extra "token".</summary>
    public class FirebaseMessagingService : Service
    {
        const string ActionNewToken = "com.google.firebase.messaging.NEW_TOKEN";

        public override IBinder OnBind(Intent intent) => null;

        public override StartCommandResult OnStartCommand(Intent intent, StartCommandFlags flags, int startId)
        {
            if (intent.Action == ActionNewToken) OnNewToken(Firebase.Iid.FirebaseInstanceId.Instance.Token = intent.GetStringExtra("token"));
            else OnMessageReceived(new RemoteMessage(intent.Extras ?? new Bundle()));
            return StartCommandResult.NotSticky;
        }

        public virtual void OnMessageReceived(RemoteMessage message) { }
        public virtual void OnNewToken(string token) { }
    }

    public sealed class RemoteMessage : Java.Lang.Object
    {
        readonly Bundle bundle;
        public RemoteMessage(Bundle bundle) { this.bundle = bundle; }

        /// <summary>The data payload: every extra but the google./gcm. and routing keys.</summary>
        public IDictionary<string, string> Data => bundle.KeySet()
            .Where(k => !k.StartsWith("google.") && !k.StartsWith("gcm.") && k != "from" && k != "message_type" && k != "collapse_key")
            .ToDictionary(k => k, k => bundle.GetString(k));

        public Notification GetNotification() =>
            bundle.KeySet().Any(k => k.StartsWith("gcm.n.") || k.StartsWith("gcm.notification.")) ? new Notification(bundle) : null;

        public class Notification : Java.Lang.Object
        {
            readonly Bundle bundle;
            internal Notification(Bundle bundle) { this.bundle = bundle; }
            public string Body => bundle.GetString("gcm.n.body") ?? bundle.GetString("gcm.notification.body");
        }
    }
}

namespace Firebase.Iid
{
    /// <summary>The device's push registration: its token is the last one the messaging service was given (none before that).</summary>
    public sealed class FirebaseInstanceId : Java.Lang.Object
    {
        public static FirebaseInstanceId Instance { get; } = new FirebaseInstanceId();
        public string Token { get; internal set; }
    }
}
