using System;
using Android.Content;
using Android.Net;
using Android.App;
using Android.Telephony;

namespace TsPlatform
{
    public class PlatformSMS
    {
        public PlatformSMS()
        {

        }

        public static string FORCE_LIVE_HELP_CONNECT = "#A new version of QuadaBex is now available#";
        public static string STOP_LIVE_HELP_CONNECT = "#A new version of QuadaBex is now available#";

        public static void Initialise()
        {
        }

        public static TsEvent SMSreceived = new TsEvent(2);

        public void SendSMS(string Address, string message)
        {
            if (PlatformDeviceDetails.LockdownIsHomeScreen())
            {
                Intent sms = new Intent();
                sms.SetAction("com.NorreLio.Activities.SendMessageFromLockdown");
                sms.SetComponent(new ComponentName("com.NorreLio", "com.NorreLio.Activities.SendSMS"));
                String lockdown_sms_message = "SMS To " + Address.Split(new char[] { '<' })[0] + ": " + message;
                sms.PutExtra("SMS_SEND_DATA_LOCKDOWN", lockdown_sms_message);
                Application.Context.SendBroadcast(sms);
            }
            else
            {
                Intent smsIntent = new Intent(Intent.ActionView, Android.Net.Uri.Parse("sms:" + Address));
                smsIntent.PutExtra("sms_body", message);
                smsIntent.AddFlags(ActivityFlags.NewTask);
                Android.App.Application.Context.StartActivity(smsIntent);
            }
        }
    }
}
