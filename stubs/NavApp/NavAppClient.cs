// Stands in for the NavApp's com.zenmefen.navapp.NavAppClient, its Factory and NavAppError: one navigation app with its managers and current location.
using System;
using System.Collections;
using System.Collections.Generic;
using Android.Runtime;
using Com.Zenmefen.Navapp;
using Java.Interop;

namespace ZenmeFen.NavApp
{
    [JavaSide("com/zenmefen/navapp/NavAppClient$Factory")]
    public static class Factory
    {
        public static NavAppClient make(object context, IErrorCallback errorCallback) => new NavAppClient(errorCallback);
    }

    [JavaSide("com/zenmefen/navapp/NavAppClient")]
    public class NavAppClient
    {
        readonly IErrorCallback errorCallback;
        readonly List<IList> registrations = new List<IList>();
        internal Routeable Location;

        public NavAppClient(IErrorCallback errorCallback)
        {
            this.errorCallback = errorCallback;
            Trips = new TripManager(this);
            Events = new TripEventManager(this);
            Locations = new LocationManager(this);
            GeoCoder = new GeoCoder(this);
            Debug = new Debug(this);
        }

        internal TripManager Trips { get; }
        internal TripEventManager Events { get; }
        internal LocationManager Locations { get; }
        internal GeoCoder GeoCoder { get; }
        internal Debug Debug { get; }
        internal Utils Utils { get; } = new Utils();

        public TripManager getTripManager() => Trips;
        public TripEventManager getTripEventManager() => Events;
        public LocationManager getLocationManager() => Locations;
        public GeoCoder getGeoCoder() => GeoCoder;
        public Debug getDebug() => Debug;
        public Utils getUtils() => Utils;
        public Track makeTrack() => new Track();
        public VehicleProfile makeVehicleProfile() => new VehicleProfile();
        public NetworkType makeNetworkType() => new NetworkType();

        public Routeable makeRouteable(double latitude, double longitude)
        {
            if (Routeable.Valid(latitude, longitude)) return new Routeable(latitude, longitude);
            Error($"makeRouteable: {latitude},{longitude} is not a location");
            return null;
        }

        /// <summary>Unregisters every listener.</summary>
        public void close() { foreach (var list in registrations) list.Clear(); }

        internal List<T> Listeners<T>()
        {
            var list = new List<T>();
            registrations.Add(list);
            return list;
        }

        internal void Error(string message) => errorCallback?.OnError(Jvm.Peer<INavAppError>(new NavAppError(message)));
    }

    [JavaSide("com/zenmefen/navapp/NavAppError")]
    public class NavAppError
    {
        readonly string message, stackTrace = Environment.StackTrace;
        public NavAppError(string message) { this.message = message; }
        public string getErrorMessage() => message;
        public string getStackTraceString() => stackTrace;
    }

    /// <summary>How the Java side hands its objects to C#, and the straight-line distance it measures routes with (there is no map data).</summary>
    static class Jvm
    {
        /// <summary>The C# view of a Java object, as the bindings wrap it when Java calls back into C#.</summary>
        internal static T Peer<T>(object javaObject) where T : class, IJavaObject
            => (T) JniRuntimeStandIn.ToManaged(javaObject, typeof(T));

        /// <summary>A JSONObject holding the entries (Java side: a map of them).</summary>
        internal static Org.Json.JSONObject Json(params (string key, object value)[] entries)
        {
            var map = new Dictionary<string, object>();
            foreach (var (key, value) in entries) map[key] = value;
            return Peer<Org.Json.JSONObject>(map);
        }

        /// <summary>Great-circle distance in whole metres.</summary>
        internal static double Metres(Routeable a, Routeable b)
        {
            const double k = Math.PI / 180;
            double h = Math.Pow(Math.Sin((b.Latitude - a.Latitude) * k / 2), 2)
                + Math.Cos(a.Latitude * k) * Math.Cos(b.Latitude * k) * Math.Pow(Math.Sin((b.Longitude - a.Longitude) * k / 2), 2);
            return Math.Round(2 * 6371000 * Math.Asin(Math.Sqrt(h)));
        }
    }
}
