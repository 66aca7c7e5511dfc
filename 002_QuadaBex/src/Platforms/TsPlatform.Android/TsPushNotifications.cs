namespace TsPlatform
{
    /* A push notification carries an office message or command, handled as those from the status report */
    public class TsPushNotifications
    {
        public void HandlePushNotification(string Body)
        {
            TelveTix.TsMessaging.HandleMessage(Body, true);
        }
    }
}
