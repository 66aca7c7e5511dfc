// Stands in for the Android device and launcher: boots the app, launches its MainLauncher activity, runs the UI thread and plays the user's commands.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Text;
using System.Text.RegularExpressions;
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
        int toastsSeen, intentsSeen, spokenSeen;

        /// <summary>Boots the device (its language the machine's, else English; the app's Application; BOOT_COMPLETED to the app's
        /// receivers, which start its service) and launches the app.</summary>
        public Device()
        {
            if (CultureInfo.CurrentCulture.Name == "") CultureInfo.DefaultThreadCurrentCulture = CultureInfo.CurrentCulture = new CultureInfo("en-GB");
            System.Reflection.Assembly.Load("QuadaBex");
            Looper.PrepareMainLooper();
            if (System.IO.File.Exists(PackagesFile))
                foreach (var line in System.IO.File.ReadAllLines(PackagesFile).Select(l => l.Split(' ', 2)))
                    if (line[0] == "home") DeviceHost.HomePackage = line[1]; else DeviceHost.InstalledPackages[line[0]] = line[1];
            DeviceHost.SendBroadcast(DeviceHost.Application, new Intent(Intent.ActionBootCompleted));
            DeviceHost.Launch();
            Drain(0);
        }

        public const string Commands = "screen, tap <id or text>, type <id> <text>, back, wait <ms>, install <package> [label], home <package>, model <name>, gps <lat> <lon> [speed]|off|on, draw <id> x,y x,y ...[; x,y ...], call <ringing|offhook|idle> [number], sms <number> <text>, voicemail on|off, launch <uri>, battery <level> [charging], powersave on|off, network on|off, push <key=value...>, token <t>, deny|grant <permission>, runtime dalvik|art, sdcard mounted|removed, quit";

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
                    SavePackages();
                    break;
                case "home": DeviceHost.HomePackage = arg; SavePackages(); break; // the installed package chosen as the home screen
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
                case "sdcard": DeviceHost.ExternalStorageState = arg == "removed" ? Android.OS.Environment.MediumRemoved : Android.OS.Environment.MediumMounted; break;
                case "runtime": DeviceHost.VmVersion = arg.ToLowerInvariant() == "dalvik" ? "1.6.0" : "2.1.0"; break; // the Java VM the device runs
                case "call": // the phone's call state: the device's telephony, and Lockdown (when installed) relays it to the app's PhoneReceiver;
                             // Lockdown as the home screen brings the app to the front when a call starts
                    var stateAndNumber = arg.Split(' ', 2, StringSplitOptions.RemoveEmptyEntries);
                    var callState = Enum.Parse<Android.Telephony.CallState>(stateAndNumber.Length > 0 ? stateAndNumber[0] : "", true);
                    string number = stateAndNumber.Length > 1 ? stateAndNumber[1] : "";
                    ((Android.Telephony.TelephonyManager)DeviceHost.GetSystemService(Context.TelephonyService)).SetCallState(callState, number);
                    if (Lockdown()) DeviceHost.SendBroadcast(DeviceHost.Application, new Intent("com.QuadaBex.Service.ReceivePhoneFromLockdown")
                        .SetComponent(new ComponentName(DeviceHost.Application, "com.QuadaBex.Service.ReceivePhone"))
                        .PutExtra("PHONE_STATE_RECEIVE_DATA_LOCKDOWN", callState == Android.Telephony.CallState.Idle ? 0 : callState == Android.Telephony.CallState.Offhook ? 1 : 2)
                        .PutExtra("PHONE_NUM_RECEIVE_DATA_LOCKDOWN", number));
                    output.Append(Drain(500));
                    if (Lockdown() && DeviceHost.HomePackage == "com.NorreLio" && callState != Android.Telephony.CallState.Idle) { DeviceHost.Launch(); output.Append(Drain(0)); } // Lockdown as home brings the app back
                    break;
                case "sms": // an SMS received, which Lockdown (when installed) relays to the app's ReceiveMessage
                    var numberAndText = arg.Split(' ', 2, StringSplitOptions.RemoveEmptyEntries);
                    if (Lockdown()) DeviceHost.SendBroadcast(DeviceHost.Application, new Intent("com.QuadaBex.Service.ReceiveMessageFromLockdown")
                        .SetComponent(new ComponentName(DeviceHost.Application, "com.QuadaBex.Service.ReceiveMessage"))
                        .PutExtra("SMS_RECEIVE_DATA_LOCKDOWN", "SMS from " + numberAndText[0] + ": " + (numberAndText.Length > 1 ? numberAndText[1] : "")));
                    output.Append(Drain(0));
                    break;
                case "voicemail": // the network signals a voicemail waiting (on) or none (off)
                    ((Android.Telephony.TelephonyManager)DeviceHost.GetSystemService(Context.TelephonyService)).SetMessageWaiting(arg == "on");
                    output.Append(Drain(0));
                    break;
                case "launch": // a link tapped: a VIEW intent with the uri as its data, to the app whose filter takes its scheme
                    DeviceHost.StartActivity(DeviceHost.Application, new Intent(Intent.ActionView, Android.Net.Uri.Parse(arg)).AddFlags(ActivityFlags.NewTask), -1);
                    output.Append(Drain(0));
                    break;
                case "battery": // the battery's charge and whether it is charging (the sticky ACTION_BATTERY_CHANGED)
                    var charge = arg.Split(' ', StringSplitOptions.RemoveEmptyEntries);
                    DeviceHost.SendStickyBroadcast(DeviceHost.Application, new Intent(Intent.ActionBatteryChanged).PutExtra(BatteryManager.ExtraLevel, int.Parse(charge[0])).PutExtra(BatteryManager.ExtraScale, 100)
                        .PutExtra(BatteryManager.ExtraStatus, (int)(charge.Length > 1 ? BatteryStatus.Charging : BatteryStatus.Discharging)).PutExtra(BatteryManager.ExtraPlugged, charge.Length > 1 ? (int)BatteryPlugged.Ac : 0));
                    output.Append(Drain(0));
                    break;
                case "powersave": // the power-save mode switched on or off
                    ((PowerManager)DeviceHost.GetSystemService(Context.PowerService)).IsPowerSaveMode = arg == "on";
                    DeviceHost.SendBroadcast(DeviceHost.Application, new Intent(PowerManager.ActionPowerSaveModeChanged));
                    output.Append(Drain(0));
                    break;
                case "network": // the device's network switched off or on
                    Android.Net.ConnectivityManager.SwitchedOff = arg == "off";
                    DeviceHost.SendBroadcast(DeviceHost.Application, new Intent(Android.Net.ConnectivityManager.ConnectivityAction));
                    output.Append(Drain(0));
                    break;
                case "push": // a Firebase push reaching the device: its data, key=value each
                    var message = new Intent("com.google.firebase.MESSAGING_EVENT");
                    foreach (Match pair in Regex.Matches(arg, @"(\w+)=(.*?)(?=\s+\w+=|$)")) message.PutExtra(pair.Groups[1].Value, pair.Groups[2].Value);
                    DeviceHost.StartService(DeviceHost.Application, message);
                    output.Append(Drain(0));
                    break;
                case "token": // Firebase hands the device a new push token
                    DeviceHost.StartService(DeviceHost.Application, new Intent("com.google.firebase.messaging.NEW_TOKEN").SetClassName(DeviceHost.Application, "com.QuadaBex.Service.MessagingService").PutExtra("token", arg));
                    output.Append(Drain(0));
                    break;
                case "quit": break;
                default: output.Append("commands: " + Commands + "\n"); break;
            }
            return output.ToString();
        }

        /// <summary>The installed apps and the home screen chosen, which the device keeps over restarts: "home &lt;package&gt;", then "&lt;package&gt; &lt;label&gt;" a line.</summary>
        static string PackagesFile => System.IO.Path.Combine(DeviceHost.DataPath("data", "system"), "packages.txt");

        static void SavePackages()
        {
            lock (DeviceHost.InstalledPackages)
                System.IO.File.WriteAllLines(PackagesFile, (DeviceHost.HomePackage == null ? new string[0] : new[] { "home " + DeviceHost.HomePackage })
                    .Concat(DeviceHost.InstalledPackages.Select(p => p.Key + " " + p.Value)));
        }

        static bool Lockdown() { lock (DeviceHost.InstalledPackages) return DeviceHost.InstalledPackages.ContainsKey("com.NorreLio"); }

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

        /// <summary>The current activity, the core form, the shown views (id, type, text, state), dialogs, and the toasts, the spoken text and
        /// the intents that went to other apps (dialler, browser, settings...) since the last screen.</summary>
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
                    string id = IdName(v), text = (v as TextView)?.Text
                        ?? (v is Android.Webkit.WebView web ? web.Url + " " + Regex.Replace(Regex.Replace(web.PageContent ?? "", "<[^>]*>", " "), @"\s+", " ").Trim() : null);
                    if ((id == null && string.IsNullOrEmpty(text)) || (v is ViewGroup && !(v is AdapterView) && !(v is Android.Webkit.WebView))) continue;
                    s.Append("  " + (id ?? "-") + " " + v.GetType().Name + (text != null ? " \"" + text.Replace("\n", "\\n") + "\"" : ""));
                    if (!v.Enabled) s.Append(" disabled");
                    if (v is CompoundButton c) s.Append(c.Checked ? " checked" : " unchecked");
                    s.Append("\n");
                }
            }
            lock (WindowManagerImpl.Overlays)
                foreach (var o in WindowManagerImpl.Overlays) s.Append("overlay: " + o.GetType().Name + ((o as TextView)?.Text is string t ? " \"" + t + "\"" : "") + "\n");
            if (DeviceHost.OtherAppInFront != null) s.Append("in front: " + DeviceHost.OtherAppInFront + "\n");
            lock (DeviceHost.Toasts)
            {
                foreach (var t in DeviceHost.Toasts.Skip(toastsSeen)) s.Append("toast: " + t + "\n");
                toastsSeen = DeviceHost.Toasts.Count;
            }
            lock (Android.Speech.Tts.TextToSpeech.Spoken)
            {
                foreach (var t in Android.Speech.Tts.TextToSpeech.Spoken.Skip(spokenSeen)) s.Append("spoken: " + t + "\n");
                spokenSeen = Android.Speech.Tts.TextToSpeech.Spoken.Count;
            }
            lock (DeviceHost.OtherIntents)
            {
                foreach (var i in DeviceHost.OtherIntents.Skip(intentsSeen))
                    s.Append("intent: " + i + (i.Extras == null ? "" : " " + string.Join(", ", i.Extras.KeySet().Select(k => k + "=" + i.Extras.GetString(k)))) + "\n");
                intentsSeen = DeviceHost.OtherIntents.Count;
            }
            return s.ToString();
        }
    }
}
