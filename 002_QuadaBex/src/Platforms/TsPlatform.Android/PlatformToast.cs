using Android.App;
using Android.OS;
using Android.Widget;

namespace TsPlatform
{
    public class PlatformToast
    {
        public void showToastMessageLong(string message)
        {
            ShowToast(message, ToastLength.Long);
        }

        public void showToastMessageShort(string message)
        {
            ShowToast(message, ToastLength.Short);
        }

        private static void ShowToast(string message, ToastLength length)
        {
            using (Handler handler = new Handler(Looper.MainLooper))
            {
                handler.Post(() => { Toast.MakeText(Application.Context, message, length).Show(); });
            }
        }
    }
}
