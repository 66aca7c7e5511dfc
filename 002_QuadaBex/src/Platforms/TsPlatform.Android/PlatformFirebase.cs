namespace TsPlatform
{
    public class PlatformFirebase
    {
        /* The token normally arrives in MessagingService.OnNewToken; pick it up here if that was missed */
        public void CheckDeviceToken()
        {
            if (string.IsNullOrEmpty(TelveTix.TsPersistentSettings.DeviceToken.Value))
            {
                string token = Firebase.Iid.FirebaseInstanceId.Instance.Token;
                if (!string.IsNullOrEmpty(token))
                    TelveTix.TsPersistentSettings.DeviceToken.Value = token;
            }
        }
    }
}
