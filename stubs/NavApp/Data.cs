// Stands in for the NavApp's data objects (Routeable, Address, Trip, RouteableInfo, TripEvent, VehicleProfile, Track, NDSMapUpdateNetworkType, MapInfo).
// 001 has no invokers for most of them, so those are Java.Lang.Objects implementing the bound interface themselves.
using System;
using System.Collections.Generic;
using System.Linq;
using Com.Zenmefen.Navapp;
using Java.Interop;
using Org.Json;

namespace ZenmeFen.NavApp
{
    [JavaSide("com/zenmefen/navapp/Routeable")]
    public class Routeable : Java.Lang.Object, IRouteable
    {
        internal Routeable(double latitude, double longitude, IAddress address = null) { Latitude = latitude; Longitude = longitude; Address = address; }
        public double Latitude { get; }
        public double Longitude { get; }
        public IAddress Address { get; }
        internal static bool Valid(double latitude, double longitude) => Math.Abs(latitude) <= 90 && Math.Abs(longitude) <= 180;
    }

    [JavaSide("com/zenmefen/navapp/Address")]
    public class Address : Java.Lang.Object, IAddress
    {
        readonly JSONObject json;
        internal Address(JSONObject json) { this.json = json; }
        JSONObject IAddress.Address => json;
    }

    /// <summary>A planned trip: the location it was planned from, its waypoints and destination, and the waypoints reached.</summary>
    [JavaSide("com/zenmefen/navapp/Trip")]
    public class Trip : Java.Lang.Object, ITrip
    {
        internal Trip(Routeable start, IEnumerable<Routeable> waypoints, Routeable destination)
        {
            Start = start;
            Waypoints = waypoints?.ToList() ?? new List<Routeable>();
            Destination = destination;
        }
        internal readonly Routeable Start;
        internal readonly List<Routeable> Waypoints;
        internal readonly HashSet<Routeable> Reached = new HashSet<Routeable>();
        internal double Length;
        public IRouteable Destination { get; }
        internal IEnumerable<Routeable> Route => Waypoints.Append((Routeable) Destination);
    }

    [JavaSide("com/zenmefen/navapp/RouteableInfo")]
    public class RouteableInfo : Java.Lang.Object, IRouteableInfo
    {
        readonly Dictionary<string, object> attributes = new Dictionary<string, object>();
        internal RouteableInfo(Routeable routeable) { Routeable = routeable; }
        public IRouteable Routeable { get; }
        T Get<T>(string name, T fallback) => attributes.TryGetValue(name, out var value) ? (T) value : fallback;
        public bool GetAttributeBoolean(string p0) => Get(p0, false);
        public bool GetAttributeBoolean(string p0, bool p1) => Get(p0, p1);
        public double GetAttributeDouble(string p0) => Get(p0, 0d);
        public double GetAttributeDouble(string p0, double p1) => Get(p0, p1);
        public int GetAttributeInt(string p0) => Get(p0, 0);
        public int GetAttributeInt(string p0, int p1) => Get(p0, p1);
        public long GetAttributeLong(string p0) => Get(p0, 0L);
        public long GetAttributeLong(string p0, long p1) => Get(p0, p1);
        public string GetAttributeString(string p0) => Get<string>(p0, null);
        public string GetAttributeString(string p0, string p1) => Get(p0, p1);
        public JSONArray GetAttributeJSONArray(string p0) => Get<JSONArray>(p0, null);
        public JSONArray GetAttributeJSONArray(string p0, JSONArray p1) => Get(p0, p1);
        public void SetAttributeBoolean(string p0, bool p1) => attributes[p0] = p1;
        public void SetAttributeDouble(string p0, double p1) => attributes[p0] = p1;
        public void SetAttributeInt(string p0, int p1) => attributes[p0] = p1;
        public void SetAttributeLong(string p0, long p1) => attributes[p0] = p1;
        public void SetAttributeString(string p0, string p1) => attributes[p0] = p1;
        public void SetAttributeJSONArray(string p0, JSONArray p1) => attributes[p0] = p1;
    }

    /// <summary>A trip event: a stretch of the active route (offset and length in metres) with its attributes.</summary>
    [JavaSide("com/zenmefen/navapp/TripEvent")]
    public class TripEvent
    {
        internal int Offset, Length;
        internal object Attributes;
        public int getOffset() => Offset;
        public int getLength() => Length;
        public object getAttributes() => Attributes;
    }

    [JavaSide("com/zenmefen/navapp/VehicleProfile")]
    public class VehicleProfile : Java.Lang.Object, IVehicleProfile { }

    [JavaSide("com/zenmefen/navapp/Track")]
    public class Track : Java.Lang.Object, ITrack { }

    [JavaSide("com/zenmefen/navapp/NDSMapUpdateNetworkType")]
    public class NetworkType : Java.Lang.Object, INDSMapUpdateNetworkType { }

    [JavaSide("com/zenmefen/navapp/MapInfo")]
    public class MapInfo : Java.Lang.Object, IMapInfo
    {
        readonly JSONObject json;
        internal MapInfo(JSONObject json) { this.json = json; }
        JSONObject IMapInfo.MapInfo => json;
    }
}
