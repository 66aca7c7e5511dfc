// Stands in for android.content.pm: the package manager of the stand-in device (the app, its launcher and settings, and any packages a host adds).
using System;
using System.Collections.Generic;
using System.Linq;
using Android.App;

namespace Android.Content.PM
{
    public enum Permission { Denied = -1, Granted = 0 }
    public enum ScreenOrientation { Unspecified = -1, Landscape = 0, Portrait = 1, User = 2, Behind = 3, Sensor = 4, Nosensor = 5, SensorLandscape = 6, SensorPortrait = 7, FullSensor = 10, Locked = 14 }
    public enum LaunchMode { Multiple = 0, SingleTop = 1, SingleTask = 2, SingleInstance = 3 }
    [Flags] public enum ConfigChanges { Mcc = 1, Mnc = 2, Locale = 4, Touchscreen = 8, Keyboard = 16, KeyboardHidden = 32, Navigation = 64, Orientation = 128, ScreenLayout = 256, UiMode = 512, ScreenSize = 1024, SmallestScreenSize = 2048 }
    [Flags] public enum PackageInfoFlags { Activities = 1, Receivers = 2, Services = 4, MetaData = 128, MatchDefaultOnly = 65536 }

    public class ApplicationInfo : Java.Lang.Object
    {
        public string PackageName { get; set; }
        public string Name { get; set; }
        public int Uid { get; set; }
        internal string Label;
    }

    public class PackageInfo : Java.Lang.Object
    {
        public string PackageName { get; set; }
        public string VersionName { get; set; }
        public int VersionCode { get; set; }
        public ApplicationInfo ApplicationInfo { get; set; }
    }

    public class ActivityInfo : Java.Lang.Object
    {
        public string PackageName { get; set; }
        public string Name { get; set; }
        public ApplicationInfo ApplicationInfo { get; set; }
    }

    public class ResolveInfo : Java.Lang.Object
    {
        public ActivityInfo ActivityInfo { get; set; }
    }

    public class PackageManager : Java.Lang.Object
    {
        internal static readonly PackageManager Instance = new PackageManager();
        public const string FeatureCamera = "android.hardware.camera", FeatureCameraFront = "android.hardware.camera.front", FeatureCameraAutofocus = "android.hardware.camera.autofocus",
            FeatureCameraFlash = "android.hardware.camera.flash", FeatureLocationGps = "android.hardware.location.gps", FeatureTelephony = "android.hardware.telephony";
        /// <summary>The stand-in device's hardware: back and front cameras, autofocus and flash, GPS and telephony.</summary>
        static readonly string[] features = { FeatureCamera, FeatureCameraFront, FeatureCameraAutofocus, FeatureCameraFlash, FeatureLocationGps, FeatureTelephony };
        const string Launcher = "com.android.launcher3", Settings = "com.android.settings";
        /// <summary>The data schemes of the view intents an installed app's manifest answers: Google Maps takes geo: and google.navigation:.</summary>
        static readonly Dictionary<string, string[]> ViewSchemes = new Dictionary<string, string[]> { ["com.google.android.apps.maps"] = new[] { "geo", "google.navigation" } };

        /// <summary>Installed packages: the app, the device's launcher and settings, and DeviceHost.InstalledPackages.</summary>
        static List<ApplicationInfo> Installed()
        {
            var apps = new List<ApplicationInfo>();
            string label; try { label = DeviceHost.Application.Resources.GetString(Android.Content.Res.ResourceTable.GetId("string", "app_name")); } catch (Exception) { label = Own; }
            apps.Add(new ApplicationInfo { PackageName = Own, Label = label, Uid = 10000 });
            apps.Add(new ApplicationInfo { PackageName = Launcher, Label = "Launcher3", Uid = 10001 });
            apps.Add(new ApplicationInfo { PackageName = Settings, Label = "Settings", Uid = 1000 });
            lock (DeviceHost.InstalledPackages) apps.AddRange(DeviceHost.InstalledPackages.Select((kv, i) => new ApplicationInfo { PackageName = kv.Key, Label = kv.Value, Uid = 10100 + i }));
            foreach (var a in apps) { a.Name = a.PackageName; }
            return apps;
        }

        static string Own => Android.Content.Res.ResourceTable.PackageName;

        ApplicationInfo Find(string packageName) => Installed().FirstOrDefault(a => a.PackageName == packageName) ?? throw new NameNotFoundException(packageName);

        public bool HasSystemFeature(string name) => features.Contains(name);
        public ApplicationInfo GetApplicationInfo(string packageName, PackageInfoFlags flags) => Find(packageName);
        public string GetApplicationLabel(ApplicationInfo info) => info.Label ?? info.PackageName;
        public IList<ApplicationInfo> GetInstalledApplications(PackageInfoFlags flags) => Installed();
        public string GetNameForUid(int uid) => Installed().FirstOrDefault(a => a.Uid == uid)?.PackageName;
        public PackageInfo GetPackageInfo(string packageName, PackageInfoFlags flags)
        {
            var app = Find(packageName);
            var manifest = app.PackageName == Own ? Android.Content.Res.ResourceTable.Manifest : null;
            System.Xml.Linq.XNamespace android = "http://schemas.android.com/apk/res/android";
            return new PackageInfo { PackageName = app.PackageName, ApplicationInfo = app, VersionName = (string)manifest?.Attribute(android + "versionName") ?? "1.0",
                VersionCode = (int?)manifest?.Attribute(android + "versionCode") ?? 1 };
        }

        public Intent GetLaunchIntentForPackage(string packageName)
        {
            if (Installed().All(a => a.PackageName != packageName)) return null;
            var intent = new Intent(Intent.ActionMain).AddCategory(Intent.CategoryLauncher).SetPackage(packageName);
            if (packageName == Own)
            {
                var main = DeviceHost.AppTypes().FirstOrDefault(t => t.GetCustomAttributes(typeof(ActivityAttribute), false).Cast<ActivityAttribute>().Any(a => a.MainLauncher));
                if (main != null) intent.SetComponent(new ComponentName(DeviceHost.Application, main));
            }
            return intent;
        }

        /// <summary>The activity an intent goes to: an app activity, the launcher for the home screen, settings for settings screens.</summary>
        public ResolveInfo ResolveActivity(Intent intent, PackageInfoFlags flags)
        {
            string pkg = null, name = null;
            var type = DeviceHost.Resolve(intent, typeof(Activity));
            if (type != null) { pkg = Own; name = ComponentName.JavaName(type); }
            else if (intent.HasCategory(Intent.CategoryHome))
            {
                pkg = Installed().Any(a => a.PackageName == DeviceHost.HomePackage) ? DeviceHost.HomePackage : Launcher;
                name = pkg + (pkg == Launcher ? ".Launcher" : ".Home");
            }
            else if (intent.Action != null && intent.Action.StartsWith("android.settings.")) { pkg = Settings; name = Settings + ".Settings"; }
            else if (intent.Component != null && Installed().Any(a => a.PackageName == intent.Component.PackageName)) { pkg = intent.Component.PackageName; name = intent.Component.ClassName; }
            else if (intent.Action == Intent.ActionView && intent.Data?.Scheme != null && Installed().FirstOrDefault(a => ViewSchemes.TryGetValue(a.PackageName, out var schemes) && schemes.Contains(intent.Data.Scheme)) is ApplicationInfo viewer)
            { pkg = viewer.PackageName; name = pkg + ".View"; }
            if (pkg == null) return null;
            return new ResolveInfo { ActivityInfo = new ActivityInfo { PackageName = pkg, Name = name, ApplicationInfo = Find(pkg) } };
        }

        public IList<ResolveInfo> QueryIntentActivities(Intent intent, PackageInfoFlags flags)
        {
            var r = ResolveActivity(intent, flags);
            return r == null ? new List<ResolveInfo>() : new List<ResolveInfo> { r };
        }

        public class NameNotFoundException : Android.Util.AndroidException
        {
            public NameNotFoundException() { }
            public NameNotFoundException(string name) : base(name) { }
        }
    }
}

namespace Android.Util
{
    public class AndroidException : Java.Lang.Exception
    {
        public AndroidException() { }
        public AndroidException(string name) : base(name) { }
    }
}
