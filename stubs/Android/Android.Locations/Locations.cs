// Stands in for android.location: the GPS and network providers of the stand-in device; fixes come from SetTestProviderLocation (a host or test).
using System;
using System.Collections.Generic;
using System.Linq;
using Android.OS;

namespace Android.Locations
{
    public enum Availability { OutOfService = 0, TemporarilyUnavailable = 1, Available = 2 }
    public enum GpsEvent { Started = 1, Stopped = 2, FirstFix = 3, SatelliteStatus = 4 }

    public interface ILocationListener : Android.Runtime.IJavaObject
    {
        void OnLocationChanged(Location location);
        void OnProviderDisabled(string provider);
        void OnProviderEnabled(string provider);
        void OnStatusChanged(string provider, Availability status, Bundle extras);
    }

    public class Location : Java.Lang.Object
    {
        public Location(string provider) { Provider = provider; Time = Java.Lang.JavaSystem.CurrentTimeMillis(); }
        public Location(Location l) { Provider = l.Provider; Latitude = l.Latitude; Longitude = l.Longitude; Accuracy = l.Accuracy; Bearing = l.Bearing; Speed = l.Speed; Altitude = l.Altitude; Time = l.Time; }
        public string Provider { get; set; }
        public double Latitude { get; set; }
        public double Longitude { get; set; }
        public float Accuracy { get; set; }
        public float Bearing { get; set; }
        public float Speed { get; set; }
        public double Altitude { get; set; }
        public long Time { get; set; }
    }

    public class GpsSatellite : Java.Lang.Object
    {
        readonly bool used;
        internal GpsSatellite(int prn, float snr, bool used) { Prn = prn; Snr = snr; this.used = used; }
        public int Prn { get; }
        public float Snr { get; }
        public bool UsedInFix() => used;
    }

    public sealed class GpsStatus : Java.Lang.Object
    {
        readonly List<GpsSatellite> satellites;
        internal GpsStatus(List<GpsSatellite> satellites) { this.satellites = satellites; }
        public Java.Lang.IIterable Satellites => new Java.Util.ManagedIterator(satellites);

        public interface IListener : Android.Runtime.IJavaObject
        {
            void OnGpsStatusChanged(GpsEvent e);
        }
    }

    /// <summary>Listeners get fixes on the looper of the thread that asked (as Android delivers them); a fix also sets the satellites in view.</summary>
    public class LocationManager : Java.Lang.Object
    {
        public const string GpsProvider = "gps", NetworkProvider = "network", PassiveProvider = "passive";
        readonly List<(string provider, ILocationListener listener, Handler handler)> listeners = new List<(string, ILocationListener, Handler)>();
        readonly List<(GpsStatus.IListener listener, Handler handler)> statusListeners = new List<(GpsStatus.IListener, Handler)>();
        readonly Dictionary<string, Location> last = new Dictionary<string, Location>();
        readonly HashSet<string> enabled = new HashSet<string> { GpsProvider, NetworkProvider, PassiveProvider };
        List<GpsSatellite> satellites = new List<GpsSatellite>();

        public bool IsProviderEnabled(string provider) { lock (enabled) return enabled.Contains(provider); }
        public IList<string> AllProviders => new List<string> { GpsProvider, NetworkProvider, PassiveProvider };
        public Location GetLastKnownLocation(string provider) { lock (last) return last.TryGetValue(provider, out var l) ? new Location(l) : null; }

        static Handler CallerHandler(Looper looper) => new Handler(looper ?? Looper.MyLooper() ?? Looper.MainLooper);
        public void RequestLocationUpdates(string provider, long minTime, float minDistance, ILocationListener listener) => RequestLocationUpdates(provider, minTime, minDistance, listener, null);
        public void RequestLocationUpdates(string provider, long minTime, float minDistance, ILocationListener listener, Looper looper)
        {
            lock (listeners) listeners.Add((provider, listener, CallerHandler(looper)));
        }
        public void RemoveUpdates(ILocationListener listener) { lock (listeners) listeners.RemoveAll(l => l.listener == listener); }

        public bool AddGpsStatusListener(GpsStatus.IListener listener) { lock (statusListeners) statusListeners.Add((listener, CallerHandler(null))); return true; }
        public void RemoveGpsStatusListener(GpsStatus.IListener listener) { lock (statusListeners) statusListeners.RemoveAll(l => l.listener == listener); }
        public GpsStatus GetGpsStatus(GpsStatus status) { lock (last) return new GpsStatus(satellites.ToList()); }

        /// <summary>Host/test: a fix from a provider, delivered to its listeners (a GPS fix with eight satellites used).</summary>
        public void SetTestProviderLocation(string provider, Location loc)
        {
            lock (last)
            {
                last[provider] = new Location(loc) { Provider = provider };
                if (provider == GpsProvider) satellites = Enumerable.Range(1, 10).Select(i => new GpsSatellite(i, 20 + i * 2, i <= 8)).ToList();
            }
            (string, ILocationListener listener, Handler handler)[] ls; lock (listeners) ls = listeners.Where(l => l.provider == provider).ToArray();
            foreach (var l in ls) l.handler.Post(() => l.listener.OnLocationChanged(new Location(loc) { Provider = provider }));
            if (provider != GpsProvider) return;
            (GpsStatus.IListener listener, Handler handler)[] ss; lock (statusListeners) ss = statusListeners.ToArray();
            foreach (var s in ss) s.handler.Post(() => s.listener.OnGpsStatusChanged(GpsEvent.SatelliteStatus));
        }

        /// <summary>Host/test: turns a provider on or off, as the user does in the device settings.</summary>
        public void SetTestProviderEnabled(string provider, bool on)
        {
            lock (enabled) { if (on ? !enabled.Add(provider) : !enabled.Remove(provider)) return; }
            (string, ILocationListener listener, Handler handler)[] ls; lock (listeners) ls = listeners.Where(l => l.provider == provider).ToArray();
            foreach (var l in ls) l.handler.Post(() => { if (on) l.listener.OnProviderEnabled(provider); else l.listener.OnProviderDisabled(provider); });
        }
    }
}
