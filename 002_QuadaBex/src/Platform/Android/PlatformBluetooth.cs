using TelveTix;
using Android.Content;
using Android.Bluetooth;
using Android.App;
using Android.OS;
using Android.Runtime;
using Android.Views;
using Android.Widget;
using Java.Util;
using Android.Provider;
using com.QuadaBex.Activities;

namespace TsPlatform 
{
	//AChecksum(5EF6AE69|22/10/2014 18:27:53) Ignore
	public class PlatformBluetooth
	{

		//AChecksum(4f0227864f4e16c3a74fac26b6f0bc6e|12/10/2013 15:26:18) Ignore
		public static  bool DisplaySettingsDirectly()
		{
			// This opens the system Bluetooth settings screen. It returns true as soon as the
			// activity is started, not once the user leaves that screen.
			Intent intent = new Intent("android.settings.BLUETOOTH_SETTINGS");
			// Starting an activity from the application context rather than an Activity requires
			// NewTask. Without it, Android throws.
			intent.AddFlags(ActivityFlags.NewTask);
			// This is set before StartActivity, so the flag is already on when the app loses the
			// foreground.
			TsStateSettings.TemporarilyUnlockLockdown = true;
			Application.Context.StartActivity(intent);
			return true;
		}

		public class BtDevice
		{
			public string Name;
			public string BtAddress;

			//AChecksum(95d345d35dbb9750ba7834499002dba7|06/02/2014 10:23:17) Ignore
			public string getName()
			{
				return Name;
			}

			//AChecksum(799b01aad25c475a2f7f4465d4ff9d20|06/02/2014 10:23:17) Ignore
			public string getBtAdress()
			{
				return BtAddress;
			}
		}

		//AChecksum(2b4af6cef976d4ef42dd33d864c0ecf2|12/10/2013 15:26:18) Ignore
		public bool PairDevice(BtDevice Device, string HandsfreePin, bool DeviceAlreadyPaired)
		{
			return false;
		}

		//AChecksum(32032faa2586fd5ffbac1b6eeb39c97d|12/10/2013 15:26:18) Ignore
		public string ConnectedDevice()
		{

			return "None";
		}

		//AChecksum(ed0fc1502eb4db054831df992f142f8f|12/10/2013 15:26:18) Ignore
		public BtDevice[] FindDevices()
		{
			return null;
		}
	}

}
