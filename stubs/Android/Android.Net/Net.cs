// Stands in for android.net: Uri, and the connectivity of the stand-in device (its network is the host's, shown as Wi-Fi; no mobile data).
using System;
using System.Collections.Generic;
using System.Linq;
using System.Diagnostics.Tracing;
using System.Net.NetworkInformation;
using System.Threading;
using Android.Runtime;

namespace Android.Net
{
    public class Uri : Java.Lang.Object, Android.OS.IParcelable
    {
        readonly string text;
        Uri(string text) { this.text = text; }

        public static Uri Parse(string uriString) => new Uri(uriString ?? throw new ArgumentNullException(nameof(uriString)));
        public static Uri FromFile(Java.IO.File file) => new Uri("file://" + file.AbsolutePath);
        public static Uri FromParts(string scheme, string ssp, string fragment) => new Uri(scheme + ":" + System.Uri.EscapeDataString(ssp ?? "") + (fragment == null ? "" : "#" + System.Uri.EscapeDataString(fragment)));
        public static Uri WithAppendedPath(Uri baseUri, string pathSegment) => new Uri(baseUri.text.TrimEnd('/') + "/" + System.Uri.EscapeDataString(pathSegment));

        int SchemeEnd => text.IndexOf(':') is int i && i > 0 && text.IndexOfAny(new[] { '/', '?', '#' }) is int j && (j < 0 || i < j) ? i : -1;
        public string Scheme => SchemeEnd < 0 ? null : text.Substring(0, SchemeEnd);
        public string EncodedSchemeSpecificPart { get { var s = text.Substring(SchemeEnd + 1); int h = s.IndexOf('#'); return h < 0 ? s : s.Substring(0, h); } }
        bool Hierarchical => EncodedSchemeSpecificPart.StartsWith("/");
        string Authority { get { var s = EncodedSchemeSpecificPart; if (!s.StartsWith("//")) return null; s = s.Substring(2); int e = s.IndexOfAny(new[] { '/', '?' }); return e < 0 ? s : s.Substring(0, e); } }
        public string Host { get { var a = Authority; if (a == null) return null; a = a.Substring(a.IndexOf('@') + 1); int c = a.LastIndexOf(':'); return c < 0 ? a : a.Substring(0, c); } }
        public string EncodedPath
        {
            get
            {
                if (!Hierarchical) return null;
                var s = EncodedSchemeSpecificPart;
                if (s.StartsWith("//")) { s = s.Substring(2); int e = s.IndexOf('/'); s = e < 0 ? "" : s.Substring(e); }
                int q = s.IndexOf('?');
                return q < 0 ? s : s.Substring(0, q);
            }
        }
        public string Path => EncodedPath == null ? null : System.Uri.UnescapeDataString(EncodedPath);
        public string Query { get { var s = EncodedSchemeSpecificPart; int q = s.IndexOf('?'); return q < 0 ? null : System.Uri.UnescapeDataString(s.Substring(q + 1)); } }
        public IList<string> PathSegments => (Path ?? "").Split('/', StringSplitOptions.RemoveEmptyEntries).ToList();
        public string LastPathSegment => PathSegments.LastOrDefault();
        public string GetQueryParameter(string key)
        {
            var s = EncodedSchemeSpecificPart; int q = s.IndexOf('?');
            if (q < 0) return null;
            foreach (var kv in s.Substring(q + 1).Split('&'))
            {
                var p = kv.Split('=', 2);
                if (System.Uri.UnescapeDataString(p[0]) == key) return p.Length > 1 ? System.Uri.UnescapeDataString(p[1].Replace('+', ' ')) : "";
            }
            return null;
        }
        public Builder BuildUpon() => new Builder(text);
        public override string ToString() => text;
        public override bool Equals(object obj) => obj is Uri u && u.text == text;
        public override int GetHashCode() => text.GetHashCode();

        public sealed class Builder : Java.Lang.Object
        {
            string text;
            public Builder() { text = ""; }
            internal Builder(string text) { this.text = text; }
            public Builder AppendQueryParameter(string key, string value)
            {
                text += (text.Contains('?') ? "&" : "?") + System.Uri.EscapeDataString(key) + "=" + System.Uri.EscapeDataString(value ?? "");
                return this;
            }
            public Builder AppendPath(string newSegment) { int q = text.IndexOf('?'); var s = "/" + System.Uri.EscapeDataString(newSegment); text = q < 0 ? text.TrimEnd('/') + s : text.Substring(0, q).TrimEnd('/') + s + text.Substring(q); return this; }
            public Uri Build() => new Uri(text);
        }
    }

    public enum ConnectivityType { Mobile = 0, Wifi = 1, Ethernet = 9, None = -1 }
    public enum NetCapability { Mms = 0, Internet = 12, NotRestricted = 13, Validated = 16 }

    public class NetworkInfo : Java.Lang.Object
    {
        internal NetworkInfo(ConnectivityType type, bool connected) { Type = type; IsConnected = connected; }
        public ConnectivityType Type { get; }
        public string TypeName => Type == ConnectivityType.Wifi ? "WIFI" : Type == ConnectivityType.Mobile ? "MOBILE" : Type.ToString().ToUpperInvariant();
        public bool IsConnected { get; }
        public bool IsAvailable => IsConnected;
    }

    public class Network : Java.Lang.Object { }

    public class NetworkCapabilities : Java.Lang.Object
    {
        public bool HasCapability(NetCapability capability) => capability == NetCapability.Internet || capability == NetCapability.Validated || capability == NetCapability.NotRestricted;
    }

    [Register("android/net/ConnectivityManager", DoNotGenerateAcw = true)]
    public class ConnectivityManager : Java.Lang.Object
    {
        public const string ConnectivityAction = "android.net.conn.CONNECTIVITY_CHANGE";
        readonly Network wifi = new Network();
        static bool HostOnline => !SwitchedOff && NetworkInterface.GetIsNetworkAvailable();
        /// <summary>Host: the device's network switched off (no active network).</summary>
        public static bool SwitchedOff { get; set; }
        public NetworkInfo ActiveNetworkInfo => HostOnline ? new NetworkInfo(ConnectivityType.Wifi, true) : null;
        public Network ActiveNetwork => HostOnline ? wifi : null;
        public NetworkInfo GetNetworkInfo(ConnectivityType networkType) => new NetworkInfo(networkType, networkType == ConnectivityType.Wifi && HostOnline);
        public NetworkCapabilities GetNetworkCapabilities(Network network) => network == wifi && HostOnline ? new NetworkCapabilities() : null;
        /// <summary>Hidden Android API (getMobileDataEnabled/setMobileDataEnabled) the app reaches by reflection.</summary>
        internal bool MobileDataEnabled { get; set; }
    }

    /// <summary>Traffic counters: this device has no mobile data and the app is all that uses its Wi-Fi, so the totals (and the Wi-Fi
    /// interface's, Java.IO.File) and the app's own are the bytes this process's sockets have moved since the counters were first read, loopback
    /// included (the server stand-in is on 127.0.0.1), as .NET's System.Net.Sockets event counters report them each second.</summary>
    public static class TrafficStats
    {
        public const int Unsupported = -1;
        static readonly SocketCounters Sockets = new SocketCounters();
        public static long MobileRxBytes => 0;
        public static long MobileTxBytes => 0;
        public static long MobileRxPackets => 0;
        public static long MobileTxPackets => 0;
        public static long TotalRxBytes => Interlocked.Read(ref Sockets.Received);
        public static long TotalTxBytes => Interlocked.Read(ref Sockets.Sent);
        public static long GetUidRxBytes(int uid) => uid == Android.OS.Process.MyUid() ? TotalRxBytes : Unsupported;
        public static long GetUidTxBytes(int uid) => uid == Android.OS.Process.MyUid() ? TotalTxBytes : Unsupported;

        sealed class SocketCounters : EventListener
        {
            internal long Received, Sent;
            protected override void OnEventSourceCreated(EventSource source)
            {
                if (source.Name == "System.Net.Sockets")
                    EnableEvents(source, EventLevel.LogAlways, EventKeywords.All, new Dictionary<string, string> { ["EventCounterIntervalSec"] = "1" });
            }
            protected override void OnEventWritten(EventWrittenEventArgs e)
            {
                if (e.EventName != "EventCounters" || !(e.Payload?[0] is IDictionary<string, object> counter)) return;
                if ((string)counter["Name"] == "bytes-received") Interlocked.Exchange(ref Received, (long)(double)counter["Mean"]);
                if ((string)counter["Name"] == "bytes-sent") Interlocked.Exchange(ref Sent, (long)(double)counter["Mean"]);
            }
        }
    }
}

namespace Android.Net.Wifi
{
    [Register("android/net/wifi/WifiManager", DoNotGenerateAcw = true)]
    public class WifiManager : Java.Lang.Object
    {
        public bool IsWifiEnabled { get; set; } = true;
        /// <summary>Hidden Android API (isWifiApEnabled): this device runs no hotspot.</summary>
        internal bool IsWifiApEnabled => false;
    }
}
