// Stands in for android.os: Bundle, binders, Build, Process, Environment (external storage under the device-data folder), PowerManager, Vibrator.
using System;
using System.Collections.Generic;
using System.Linq;
using Android.App;

namespace Android.OS
{
    public interface IParcelable { }

    public sealed class Bundle : Java.Lang.Object, IParcelable
    {
        readonly Dictionary<string, object> map = new Dictionary<string, object>();
        public Bundle() { }
        public Bundle(Bundle b) { if (b != null) PutAll(b); }

        internal void Put(string key, object value) { lock (map) map[key] = value; }
        T Read<T>(string key, T def) { lock (map) return map.TryGetValue(key, out var v) && v is T t ? t : def; }
        public void PutAll(Bundle b) { lock (b.map) foreach (var kv in b.map) Put(kv.Key, kv.Value); }
        public bool ContainsKey(string key) { lock (map) return map.ContainsKey(key); }
        public ICollection<string> KeySet() { lock (map) return map.Keys.ToList(); }
        public void Remove(string key) { lock (map) map.Remove(key); }
        public void Clear() { lock (map) map.Clear(); }
        public bool IsEmpty => Size() == 0;
        public int Size() { lock (map) return map.Count; }

        public void PutString(string key, string value) => Put(key, value);
        public void PutInt(string key, int value) => Put(key, value);
        public void PutLong(string key, long value) => Put(key, value);
        public void PutBoolean(string key, bool value) => Put(key, value);
        public string GetString(string key) => Read<object>(key, null)?.ToString();
        public string GetString(string key, string defaultValue) => GetString(key) ?? defaultValue;
        public int GetInt(string key) => Read(key, 0);
        public int GetInt(string key, int defaultValue) => Read(key, defaultValue);
        public long GetLong(string key) => Read(key, 0L);
        public long GetLong(string key, long defaultValue) => Read(key, defaultValue);
        public bool GetBoolean(string key) => Read(key, false);
        public bool GetBoolean(string key, bool defaultValue) => Read(key, defaultValue);
        public double GetDouble(string key) => Read(key, 0d);
        public double GetDouble(string key, double defaultValue) => Read(key, defaultValue);
        public string[] GetStringArray(string key) => Read<string[]>(key, null);
        public Java.Lang.Object GetParcelable(string key) => Read<Java.Lang.Object>(key, null);
    }

    public interface IBinder { }

    public class Binder : Java.Lang.Object, IBinder
    {
        public Binder() { }
    }

    public enum BuildVersionCodes
    {
        IceCreamSandwich = 14, IceCreamSandwichMr1 = 15, JellyBean = 16, JellyBeanMr1 = 17, JellyBeanMr2 = 18, Kitkat = 19,
        Lollipop = 21, LollipopMr1 = 22, M = 23, N = 24, NMr1 = 25, O = 26, OMr1 = 27, P = 28, Q = 29, R = 30, S = 31,
    }

    public static class Build
    {
        /// <summary>The device model; a host may set it (AndroidHost: model &lt;name&gt;).</summary>
        public static string Model { get; set; } = "QuadaBex stand-in device";
        public static string Manufacturer { get; } = "QuadaBex";
        public static string Device { get; } = "stand-in";
        public static string[] SupportedAbis { get; } = { System.Runtime.InteropServices.RuntimeInformation.OSArchitecture == System.Runtime.InteropServices.Architecture.Arm64 ? "arm64-v8a" : "x86_64" };

        public static class VERSION
        {
            public static BuildVersionCodes SdkInt { get; } = BuildVersionCodes.P;
            public static string Release { get; } = "9";
        }
    }

    public static class Process
    {
        public static int MyPid() => System.Environment.ProcessId;
        public static int MyUid() => 10000;
        /// <summary>Killing the app's own process ends the program; other pids belong to nothing here.</summary>
        public static void KillProcess(int pid) { if (pid == MyPid()) System.Environment.Exit(0); }
    }

    public static class Environment
    {
        public const string MediumMounted = "mounted", MediumRemoved = "removed";
        public const string DirectoryDcim = "DCIM", DirectoryPictures = "Pictures", DirectoryDownloads = "Download", DirectoryDocuments = "Documents";
        public static Java.IO.File ExternalStorageDirectory => new Java.IO.File(DeviceHost.DataPath("sdcard"));
        public static string ExternalStorageState => Android.App.DeviceHost.ExternalStorageState;
        public static Java.IO.File GetExternalStoragePublicDirectory(string type) => new Java.IO.File(DeviceHost.DataPath("sdcard", type));
    }

    public static class SystemClock
    {
        public static long ElapsedRealtime() => System.Environment.TickCount64;
        public static long UptimeMillis() => System.Environment.TickCount64;
        public static void Sleep(long ms) => System.Threading.Thread.Sleep((int)ms);
    }

    [Flags]
    public enum WakeLockFlags { Partial = 1, ScreenDim = 6, ScreenBright = 10, Full = 26, AcquireCausesWakeup = 0x10000000, OnAfterRelease = 0x20000000 }

    public class PowerManager : Java.Lang.Object
    {
        public const string ActionPowerSaveModeChanged = "android.os.action.POWER_SAVE_MODE_CHANGED";
        internal readonly List<WakeLock> Held = new List<WakeLock>();
        public bool IsPowerSaveMode { get; set; }
        /// <summary>This device runs no battery optimiser, so every app is exempt.</summary>
        public bool IsIgnoringBatteryOptimizations(string packageName) => true;
        public WakeLock NewWakeLock(WakeLockFlags levelAndFlags, string tag) => new WakeLock(this, levelAndFlags, tag);

        public sealed class WakeLock : Java.Lang.Object
        {
            readonly PowerManager pm;
            public WakeLock(PowerManager pm, WakeLockFlags flags, string tag) { this.pm = pm; Flags = flags; Tag = tag; }
            public WakeLockFlags Flags { get; }
            public string Tag { get; }
            public void Acquire() { lock (pm.Held) pm.Held.Add(this); }
            public void Acquire(long timeout) => Acquire();
            public void Release() { lock (pm.Held) pm.Held.Remove(this); }
            public bool IsHeld { get { lock (pm.Held) return pm.Held.Contains(this); } }
        }
    }

    public enum BatteryStatus { Unknown = 1, Charging = 2, Discharging = 3, NotCharging = 4, Full = 5 }
    [Flags] public enum BatteryPlugged { None = 0, Ac = 1, Usb = 2, Wireless = 4 }

    public class BatteryManager : Java.Lang.Object
    {
        public const string ExtraLevel = "level", ExtraScale = "scale", ExtraStatus = "status", ExtraPlugged = "plugged";
    }

    public class Vibrator : Java.Lang.Object
    {
        public void Vibrate(long milliseconds) => DeviceHost.Log("vibrate " + milliseconds + " ms");
        public void Cancel() { }
    }
}
