// Stands in for the Android device and launcher: boots the app, launches its MainLauncher activity, runs the UI thread and plays the user's commands.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Text;
using Android.App;
using Android.Content;
using Android.OS;
using Android.Views;
using Android.Widget;

namespace AndroidHost
{
    /// <summary>The device a person holds: Run(command) plays one command line and returns what it prints.</summary>
    public class Device
    {
        int toastsSeen, intentsSeen;

        /// <summary>Boots the device (its language the machine's, else English; the app's Application; BOOT_COMPLETED to the app's
        /// receivers, which start its service) and launches the app.</summary>
        public Device()
        {
            if (CultureInfo.CurrentCulture.Name == "") CultureInfo.DefaultThreadCurrentCulture = CultureInfo.CurrentCulture = new CultureInfo("en-GB");
            System.Reflection.Assembly.Load("QuadaBex");
            Looper.PrepareMainLooper();
            DeviceHost.SendBroadcast(DeviceHost.Application, new Intent(Intent.ActionBootCompleted));
            DeviceHost.Launch();
            Drain(0);
        }

        public const string Commands = "screen, tap <id or text>, type <id> <text>, back, wait <ms>, install <package> [label], home <package>, model <name>, gps <lat> <lon> [speed]|off|on, draw <id> x,y x,y ...[; x,y ...], deny|grant <permission>, quit";

        /// <summary>Runs one command (see Commands).</summary>
        public string Run(string command)
        {
            var parts = (command ?? "").Trim().Split(' ', 2, StringSplitOptions.RemoveEmptyEntries);
            if (parts.Length == 0 || parts[0].StartsWith("#")) return "";
            string arg = parts.Length > 1 ? parts[1].Trim() : "";
            var output = new StringBuilder(Drain(0));
            switch (parts[0].ToLowerInvariant())
            {
                case "screen": output.Append(Screen()); break;
                case "wait": output.Append(Drain(int.TryParse(arg, out int ms) ? ms : 1000)); break;
                case "back": DeviceHost.Back(); output.Append(Drain(0)); break;
                case "tap":
                    var view = Find(arg);
                    if (view == null) return output.Append("no view " + arg + "\n").ToString();
                    output.Append(Guard(() => { if (!DeviceHost.Tap(view)) output.Append("(the tap did nothing)\n"); })).Append(Drain(0));
                    break;
                case "type":
                    var idAndText = arg.Split(' ', 2);
                    if (!(Find(idAndText[0]) is EditText edit)) return output.Append("no text field " + idAndText[0] + "\n").ToString();
                    output.Append(Guard(() => { edit.RequestFocus(); edit.Text = idAndText.Length > 1 ? idAndText[1] : ""; })).Append(Drain(0));
                    break;
                case "install": // a package installed on the device, with its label
                    var package = arg.Split(' ', 2);
                    lock (DeviceHost.InstalledPackages) DeviceHost.InstalledPackages[package[0]] = package.Length > 1 ? package[1] : package[0];
                    break;
                case "home": DeviceHost.HomePackage = arg; break; // the installed package chosen as the home screen
                case "model": Android.OS.Build.Model = arg; break;
                case "gps": // a GPS fix (lat lon [speed m/s]), or the GPS switched off or on in the device's settings
                    var location = (Android.Locations.LocationManager)DeviceHost.GetSystemService(Context.LocationService);
                    var fix = arg.Split(' ', StringSplitOptions.RemoveEmptyEntries);
                    if (arg == "off" || arg == "on") location.SetTestProviderEnabled(Android.Locations.LocationManager.GpsProvider, arg == "on");
                    else location.SetTestProviderLocation(Android.Locations.LocationManager.GpsProvider, new Android.Locations.Location("gps")
                        { Latitude = double.Parse(fix[0], CultureInfo.InvariantCulture), Longitude = double.Parse(fix[1], CultureInfo.InvariantCulture),
                          Speed = fix.Length > 2 ? float.Parse(fix[2], CultureInfo.InvariantCulture) : 0, Accuracy = 5 });
                    output.Append(Drain(0));
                    break;
                case "draw": // finger strokes on a view, in its own pixels: per stroke Down at the first point, Move through the rest, Up at the last
                    var idAndStrokes = arg.Split(' ', 2);
                    var pad = Find(idAndStrokes[0]);
                    if (pad == null) return output.Append("no view " + idAndStrokes[0] + "\n").ToString();
                    output.Append(Guard(() =>
                    {
                        foreach (var stroke in (idAndStrokes.Length > 1 ? idAndStrokes[1] : "").Split(';', StringSplitOptions.RemoveEmptyEntries))
                        {
                            var points = stroke.Split(' ', StringSplitOptions.RemoveEmptyEntries).Select(p => p.Split(','))
                                .Select(p => (x: float.Parse(p[0], CultureInfo.InvariantCulture), y: float.Parse(p[1], CultureInfo.InvariantCulture))).ToList();
                            long down = SystemClock.UptimeMillis();
                            for (int i = 0; i < points.Count; i++)
                                pad.DispatchTouchEvent(MotionEvent.Obtain(down, down + 20 * i, i == 0 ? MotionEventActions.Down : MotionEventActions.Move, points[i].x, points[i].y, 0));
                            if (points.Count > 0) pad.DispatchTouchEvent(MotionEvent.Obtain(down, down + 20 * points.Count, MotionEventActions.Up, points[^1].x, points[^1].y, 0));
                        }
                    })).Append(Drain(0));
                    break;
                case "deny": case "grant": // the user's answer to a runtime permission (a manifest name; "android.permission." may be left out)
                    lock (DeviceHost.DeniedPermissions)
                        if (parts[0].ToLowerInvariant() == "deny") DeviceHost.DeniedPermissions.Add(arg.Contains('.') ? arg : "android.permission." + arg);
                        else DeviceHost.DeniedPermissions.Remove(arg.Contains('.') ? arg : "android.permission." + arg);
                    break;
                case "quit": break;
                default: output.Append("commands: " + Commands + "\n"); break;
            }
            return output.ToString();
        }

        /// <summary>Runs the UI thread for ms milliseconds (at least what is due now); an exception no code caught goes to the app's handlers and is printed.</summary>
        static string Drain(int ms)
        {
            var output = new StringBuilder();
            long end = System.Environment.TickCount64 + ms;
            string error;
            do output.Append(error = Guard(() => Looper.MainLooper.RunFor((int)Math.Max(0, end - System.Environment.TickCount64))));
            while (error != "");
            return output.ToString();
        }

        static string Guard(Action action)
        {
            try { action(); return ""; }
            catch (Exception e)
            {
                Console.Error.WriteLine("[device] uncaught " + e);
                Android.Runtime.AndroidEnvironment.RaiseUnhandled(null, e);
                return "! " + e.GetType().Name + ": " + e.Message + "\n";
            }
        }

        /// <summary>Windows the user sees, topmost first: the dialogs, then the current activity.</summary>
        static IEnumerable<View> Windows()
        {
            Dialog[] dialogs; lock (DeviceHost.Dialogs) dialogs = DeviceHost.Dialogs.ToArray();
            return dialogs.Reverse().Select(d => d.Window.DecorView).Append(DeviceHost.CurrentActivity?.Window.DecorView).Where(v => v != null);
        }

        static IEnumerable<View> Shown(View view)
        {
            if (view.Visibility != ViewStates.Visible) yield break;
            yield return view;
            if (view is ViewGroup group)
                for (int i = 0; i < group.ChildCount; i++) foreach (var v in Shown(group.GetChildAt(i))) yield return v;
        }

        static string IdName(View v)
        {
            if (v.Id == -1) return null;
            try { return v.Context.Resources.GetResourceEntryName(v.Id); } catch (Exception) { return null; }
        }

        /// <summary>The shown view, in the topmost window, whose id name or else text is the given one (a button before a label).</summary>
        static View Find(string idOrText)
        {
            var top = Windows().FirstOrDefault();
            if (top == null) return null;
            var views = Shown(top).OrderBy(v => v is Button ? 0 : 1).ToList();
            return views.FirstOrDefault(v => IdName(v) == idOrText) ?? views.FirstOrDefault(v => v is TextView t && t.Text == idOrText)
                ?? views.FirstOrDefault(v => v is TextView t && string.Equals(t.Text?.Trim(), idOrText, StringComparison.OrdinalIgnoreCase));
        }

        /// <summary>The current activity, the core form, the shown views (id, type, text, state), dialogs, and the toasts and the intents
        /// that went to other apps (dialler, browser, settings...) since the last screen.</summary>
        public string Screen()
        {
            var s = new StringBuilder();
            var form = TelveTix.TsForm.CurrentForm;
            s.Append("activity: " + (DeviceHost.CurrentActivity?.GetType().Name ?? "(none)") + "\n");
            s.Append("form: " + (form == null ? "(none)" : form.GetType().Name + " \"" + form.Name + "\"") + "\n");
            foreach (var window in Windows().Reverse())
            {
                if (window != DeviceHost.CurrentActivity?.Window.DecorView) s.Append("dialog:\n");
                foreach (var v in Shown(window))
                {
                    string id = IdName(v), text = (v as TextView)?.Text;
                    if ((id == null && string.IsNullOrEmpty(text)) || (v is ViewGroup && !(v is AdapterView))) continue;
                    s.Append("  " + (id ?? "-") + " " + v.GetType().Name + (text != null ? " \"" + text.Replace("\n", "\\n") + "\"" : ""));
                    if (!v.Enabled) s.Append(" disabled");
                    if (v is CompoundButton c) s.Append(c.Checked ? " checked" : " unchecked");
                    s.Append("\n");
                }
            }
            lock (DeviceHost.Toasts)
            {
                foreach (var t in DeviceHost.Toasts.Skip(toastsSeen)) s.Append("toast: " + t + "\n");
                toastsSeen = DeviceHost.Toasts.Count;
            }
            lock (DeviceHost.OtherIntents)
            {
                foreach (var i in DeviceHost.OtherIntents.Skip(intentsSeen)) s.Append("intent: " + i + "\n");
                intentsSeen = DeviceHost.OtherIntents.Count;
            }
            return s.ToString();
        }
    }
}
