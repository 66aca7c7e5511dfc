// Stands in for android.content.Context's app-facing members: services, activities, broadcasts, files, resources.
using System;
using Android.App;
using Android.Content.PM;
using Android.Content.Res;

namespace Android.Content
{
    public partial class Context
    {
        public const string ActivityService = "activity", AudioService = "audio", ConnectivityService = "connectivity",
            InputMethodService = "input_method", LocationService = "location", NotificationService = "notification",
            PowerService = "power", SensorService = "sensor", TelephonyService = "phone", VibratorService = "vibrator",
            WifiService = "wifi", WindowService = "window", AlarmService = "alarm";

        public virtual Context ApplicationContext => DeviceHost.Application;
        public virtual string PackageName => ResourceTable.PackageName;
        public virtual Resources Resources => Resources.App;
        public virtual PackageManager PackageManager => PackageManager.Instance;
        public virtual ContentResolver ContentResolver => ContentResolver.Instance;
        public virtual AssetManager Assets => AssetManager.Instance;
        public virtual Java.IO.File FilesDir => new Java.IO.File(DeviceHost.DataPath("data", "files"));
        public virtual Java.IO.File GetExternalFilesDir(string type) =>
            new Java.IO.File(type == null ? DeviceHost.DataPath("sdcard", "Android", "data", PackageName, "files") : DeviceHost.DataPath("sdcard", "Android", "data", PackageName, "files", type));
        public virtual System.IO.Stream OpenFileOutput(string name, FileCreationMode mode) =>
            new System.IO.FileStream(System.IO.Path.Combine(FilesDir.AbsolutePath, name), mode.HasFlag(FileCreationMode.Append) ? System.IO.FileMode.Append : System.IO.FileMode.Create, System.IO.FileAccess.Write, System.IO.FileShare.ReadWrite, 1); // unbuffered, as Java's FileOutputStream
        public virtual ISharedPreferences GetSharedPreferences(string name, FileCreationMode mode) => SharedPreferences.Get(name);

        public virtual Java.Lang.Object GetSystemService(string name) => DeviceHost.GetSystemService(name);
        public string GetString(int resId) => Resources.GetString(resId);
        public string GetString(int resId, params Java.Lang.Object[] formatArgs) => Resources.GetString(resId, formatArgs);

        public virtual void StartActivity(Intent intent) => DeviceHost.StartActivity(this, intent, -1);
        public void StartActivity(Type type) => StartActivity(new Intent(this, type));
        public virtual ComponentName StartService(Intent service) => DeviceHost.StartService(this, service);
        public virtual bool StopService(Intent service) => DeviceHost.StopService(this, service);
        public virtual bool BindService(Intent service, IServiceConnection conn, Bind flags) => DeviceHost.BindService(this, service, conn, flags);
        public virtual void UnbindService(IServiceConnection conn) => DeviceHost.UnbindService(this, conn);
        public virtual void SendBroadcast(Intent intent) => DeviceHost.SendBroadcast(this, intent);
        public virtual Intent RegisterReceiver(BroadcastReceiver receiver, IntentFilter filter) => DeviceHost.RegisterReceiver(this, receiver, filter);
        public virtual void UnregisterReceiver(BroadcastReceiver receiver) => DeviceHost.UnregisterReceiver(receiver);
        public virtual Android.Content.PM.Permission CheckSelfPermission(string permission)
        {
            lock (DeviceHost.DeniedPermissions) return DeviceHost.DeniedPermissions.Contains(permission) ? Android.Content.PM.Permission.Denied : Android.Content.PM.Permission.Granted;
        }
    }
}
