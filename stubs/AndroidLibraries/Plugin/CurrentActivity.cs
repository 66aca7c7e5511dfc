// Stands in for the Plugin.CurrentActivity library: the activity in front, followed from Init on.
using Android.App;
using Android.OS;

namespace Plugin.CurrentActivity
{
    public interface ICurrentActivity
    {
        Activity Activity { get; set; }
        void Init(Activity activity, Bundle bundle);
    }

    public static class CrossCurrentActivity
    {
        public static ICurrentActivity Current { get; } = new CurrentActivityImplementation();
    }

    public class CurrentActivityImplementation : ICurrentActivity
    {
        bool listening;

        public Activity Activity { get; set; }

        /// <summary>Follows the activity lifecycle from now on, as the plugin's lifecycle listener does.</summary>
        public void Init(Activity activity, Bundle bundle)
        {
            Activity = activity;
            if (listening) return;
            listening = true;
            DeviceHost.CurrentActivityChanged += a => { if (a != null) Activity = a; };
        }
    }
}
