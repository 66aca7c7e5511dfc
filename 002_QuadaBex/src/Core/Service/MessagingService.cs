/*
 * Handles Firebase Cloud Messaging callbacks. Each incoming message is reduced to one body string
 * and passed to a single TsPushNotifications instance, and each refreshed token is stored in
 * TsPersistentSettings.DeviceToken.
 */
namespace com.QuadaBex.Service
{
    using Android.App;
    using Firebase.Messaging;
    using System.Collections.Generic;

    [Service]
    [IntentFilter(new[] { "com.google.firebase.MESSAGING_EVENT" })]
    public class MessagingService : FirebaseMessagingService
    {
        TsPlatform.TsPushNotifications PNManager = new TsPlatform.TsPushNotifications();
        public override void OnMessageReceived(RemoteMessage p0)
        {
            base.OnMessageReceived(p0);
            // An empty data map means the body is read from the notification part. Otherwise the
            // data payload's "body" entry is used, and it is null if that key is absent.
            if(!p0.Data.GetEnumerator().MoveNext())
                PNManager.HandlePushNotification(p0.GetNotification().Body);
            else HandlePushNotification(p0.Data);

        
        }


        void HandlePushNotification(IDictionary<string, string> data)
        {
            string body;
           
            data.TryGetValue("body", out body);

            PNManager.HandlePushNotification(body);

        }
        public override void OnNewToken(string p0)
        {
            base.OnNewToken(p0);
            TelveTix.TsPersistentSettings.DeviceToken.Value = p0;
        }


    }
}
