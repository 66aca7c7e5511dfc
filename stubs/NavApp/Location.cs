// Stands in for the NavApp's LocationManager, GeoCoder and Debug: the current location (set through Debug), labelled places and the trip demo.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using Com.Zenmefen.Navapp;
using Java.Interop;
using static ZenmeFen.NavApp.Jvm;

namespace ZenmeFen.NavApp
{
    [JavaSide("com/zenmefen/navapp/LocationManager")]
    public class LocationManager
    {
        readonly NavAppClient client;
        readonly List<IRouteableListener> listeners;
        internal readonly Dictionary<string, Routeable> Labels = new Dictionary<string, Routeable>();

        internal LocationManager(NavAppClient client)
        {
            this.client = client;
            listeners = client.Listeners<IRouteableListener>();
        }

        public void getCurrentLocation(IRouteableListener listener) => listener.OnRoutable(client.Location);
        public void registerCurrentLocationListener(IRouteableListener listener) => listeners.Add(listener);
        public void unregisterCurrentLocationListener(IRouteableListener listener) => listeners.Remove(listener);

        /// <summary>Shows the routeable on the map under the label; the GeoCoder finds it by that label afterwards.</summary>
        public void displayLocation(Routeable routeable, string label, ILocationManagerDisplayLocationListener listener)
        {
            if (routeable != null && label != null) Labels[label] = routeable;
            listener?.OnDisplayLocationResult(Peer<LocationManagerDisplayLocationResult>(routeable == null ? DisplayLocationResult.LOCATION_NOT_FOUND : DisplayLocationResult.LOCATION_OK));
        }

        internal void Move(Routeable location)
        {
            client.Location = location;
            foreach (var l in listeners.ToArray()) l.OnRoutable(location);
            client.Trips.Progress();
        }
    }

    /// <summary>Without map data: a location becomes a routeable with its coordinates as address; a name is found among the
    /// labels of displayed locations, or read as "latitude,longitude".</summary>
    [JavaSide("com/zenmefen/navapp/GeoCoder")]
    public class GeoCoder
    {
        readonly NavAppClient client;
        internal GeoCoder(NavAppClient client) { this.client = client; }

        public void getRouteableFromLocation(double latitude, double longitude, int maxResults, IRouteableListListener listener)
        {
            if (!Routeable.Valid(latitude, longitude)) { client.Error($"getRouteableFromLocation: {latitude},{longitude} is not a location"); return; }
            var address = new Address(Json(("latitude", latitude), ("longitude", longitude)));
            listener.OnRoutable(new IRouteable[] { new Routeable(latitude, longitude, address) }.Take(maxResults).ToList());
        }

        public void getRouteableFromLocationName(string name, int maxResults, IRouteableListListener listener)
        {
            var found = client.Locations.Labels.Where(p => p.Key.Contains(name, StringComparison.OrdinalIgnoreCase)).Select(p => (IRouteable) p.Value).ToList();
            string[] parts = name.Split(',');
            if (parts.Length == 2 && double.TryParse(parts[0], NumberStyles.Float, CultureInfo.InvariantCulture, out double latitude)
                && double.TryParse(parts[1], NumberStyles.Float, CultureInfo.InvariantCulture, out double longitude) && Routeable.Valid(latitude, longitude))
                found.Add(new Routeable(latitude, longitude, new Address(Json(("name", name)))));
            listener.OnRoutable(found.Take(maxResults).ToList());
        }
    }

    [JavaSide("com/zenmefen/navapp/Debug")]
    public class Debug
    {
        readonly NavAppClient client;
        readonly List<IDebugInstructionListener> instructionListeners;
        bool demo;

        internal Debug(NavAppClient client)
        {
            this.client = client;
            instructionListeners = client.Listeners<IDebugInstructionListener>();
        }

        public void setCurrentLocation(Routeable location, IDebugCurrentLocationListener listener)
        {
            if (location != null) client.Locations.Move(location);
            listener?.OnCurrentLocationResult(Peer<DebugCurrentLocationResult>(location != null ? CurrentLocationResult.LOCATION_SET_OK : CurrentLocationResult.FAILED_SETTING_LOCATION));
        }

        public void clearCurrentLocation(IDebugCurrentLocationListener listener)
        {
            bool set = client.Location != null;
            if (set) client.Locations.Move(null);
            listener?.OnCurrentLocationResult(Peer<DebugCurrentLocationResult>(set ? CurrentLocationResult.LOCATION_CLEARED_OK : CurrentLocationResult.FAILED_CLEARING_LOCATION));
        }

        /// <summary>Drives the active trip at once, leg by leg: an instruction for each leg, then the current location moves to its end.</summary>
        public void startTripDemo(short speed, bool loop, IDebugTripDemoListener listener)
        {
            Trip trip = client.Trips.Active;
            var result = trip == null ? TripDemoResult.NO_ACTIVE_TRIP : demo ? TripDemoResult.STARTED_FAIL : TripDemoResult.STARTED_OK;
            listener?.OnTripDemoResult(Peer<DebugTripDemoResult>(result));
            if (result != TripDemoResult.STARTED_OK) return;
            demo = true;
            foreach (var to in trip.Route.Where(r => !trip.Reached.Contains(r)).ToList())
            {
                Routeable from = client.Location;
                foreach (var l in instructionListeners.ToArray())
                    l.OnInstruction(Json(("latitude", to.Latitude), ("longitude", to.Longitude), ("distance", from == null ? 0 : (int) Metres(from, to))));
                client.Locations.Move(to);
            }
        }

        public void stopTripDemo(IDebugTripDemoListener listener)
        {
            listener?.OnTripDemoResult(Peer<DebugTripDemoResult>(demo ? TripDemoResult.STOPPED_OK : TripDemoResult.STOPPED_FAIL));
            demo = false;
        }

        public void registerInstructionListener(IDebugInstructionListener listener) => instructionListeners.Add(listener);
        public void unregisterInstructionListener(IDebugInstructionListener listener) => instructionListeners.Remove(listener);
    }
}
