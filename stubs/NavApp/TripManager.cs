// Stands in for the NavApp's com.zenmefen.navapp.TripManager: plans trips over the routeables it is given (straight legs: there is
// no map data) and answers the trip, progress, arrival, ETA, waypoint and speed-limit listeners from the active trip.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using Com.Zenmefen.Navapp;
using Java.Interop;
using static ZenmeFen.NavApp.Jvm;

namespace ZenmeFen.NavApp
{
    [JavaSide("com/zenmefen/navapp/TripManager")]
    public class TripManager
    {
        const double MetresPerSecond = 50 / 3.6, ArrivalMetres = 50;
        readonly NavAppClient client;
        readonly List<ITripListener> tripListeners;
        readonly List<ITripProgressListener> progressListeners;
        readonly List<ITripInfoListener> arrivalListeners, etaListeners;
        (int Speed, string Unit)? speedLimit;
        internal Trip Active;

        internal TripManager(NavAppClient client)
        {
            this.client = client;
            tripListeners = client.Listeners<ITripListener>();
            progressListeners = client.Listeners<ITripProgressListener>();
            arrivalListeners = client.Listeners<ITripInfoListener>();
            etaListeners = client.Listeners<ITripInfoListener>();
        }

        public void planTrip(Routeable destination, ITripPlanListener listener) => planTrip(destination, null, null, listener);

        public void planTrip(Routeable destination, IList waypoints, ITripPlanListener listener) => planTrip(destination, waypoints, null, listener);

        public void planTrip(Routeable destination, IList waypoints, object options, ITripPlanListener listener)
        {
            if (destination == null) { client.Error("planTrip: no destination to plan a trip to"); return; }
            var trip = new Trip(client.Location, waypoints?.Cast<Routeable>(), destination);
            trip.Length = Metres(trip, destination);
            Active = trip;
            listener?.OnTripPlanResult(trip, Peer<TripPlanResult>(PlanResult.PLAN_OK));
            foreach (var l in tripListeners.ToArray()) l.OnTripActive(trip);
            Progress();
        }

        /// <summary>A Track carries no points (its interface has no members), so there is nothing to plan along.</summary>
        public void planTrip(Track track, object options, ITripPlanListener listener)
        {
            if (track == null) client.Error("planTrip: no track to plan a trip along");
            else listener?.OnTripPlanResult(null, Peer<TripPlanResult>(PlanResult.PLAN_FAILED));
        }

        public void cancelTrip(Trip trip, ITripPlanListener listener)
        {
            bool active = trip != null && trip == Active;
            if (active) Active = null;
            listener?.OnTripPlanResult(trip, Peer<TripPlanResult>(active ? PlanResult.PLAN_CANCELLED : PlanResult.PLAN_FAILED));
        }

        public void getActiveTrip(ITripListener listener) => listener.OnTripActive(Active);
        public void registerTripListener(ITripListener listener) => tripListeners.Add(listener);
        public void unregisterTripListener(ITripListener listener) => tripListeners.Remove(listener);
        public void registerTripProgressListener(ITripProgressListener listener) => progressListeners.Add(listener);
        public void unregisterTripProgressListener(ITripProgressListener listener) => progressListeners.Remove(listener);
        public void registerWaypointsArrivalListener(ITripInfoListener listener) => arrivalListeners.Add(listener);
        public void unregisterWaypointsArrivalListener(ITripInfoListener listener) => arrivalListeners.Remove(listener);
        public void unregisterWaypointsEtaChangeListener(ITripInfoListener listener) => etaListeners.Remove(listener);

        public void registerWaypointsEtaChangeListener(Trip trip, ITripInfoListener listener)
        {
            if (!IsActive(trip, listener.OnError)) return;
            etaListeners.Add(listener);
            listener.OnInfo(trip, Infos(trip));
        }

        public void getDestination(Trip trip, IRouteableListener listener)
        {
            if (trip == null) client.Error("getDestination: no trip");
            else listener.OnRoutable(trip.Destination);
        }

        public void getWaypoints(Trip trip, ITripWaypointsListListener listener)
        {
            if (IsActive(trip, listener.OnError)) listener.OnWaypointsResult(trip, trip.Waypoints.ToList<IRouteable>());
        }

        public void getWaypointEta(Trip trip, Routeable routeable, ITripEtaListener listener)
        {
            if (!IsActive(trip, listener.OnError)) return;
            if (!trip.Route.Contains(routeable)) { listener.OnError(Peer<TripRequestError>(RequestError.NOT_IN_TRIP)); return; }
            double metres = Metres(trip, routeable);
            listener.OnEta(trip, routeable, Json(("distance", (int) metres), ("eta", Seconds(metres))));
        }

        public void setAlternativeSpeedLimit(int speed, string unit, object shape, object luminance, ITripAlternativeSpeedLimitListener listener)
        {
            if (speed > 0) speedLimit = (speed, unit);
            listener?.OnTripSpeedLimitResult(Peer<TripSpeedLimitResult>(speed > 0 ? SpeedLimitResult.SET_OK : SpeedLimitResult.INVALID_SPEED_LIMIT));
        }

        public void clearAlternativeSpeedLimit(ITripAlternativeSpeedLimitListener listener)
        {
            var result = speedLimit == null ? SpeedLimitResult.NOT_SET : SpeedLimitResult.CLEARED_OK;
            speedLimit = null;
            listener?.OnTripSpeedLimitResult(Peer<TripSpeedLimitResult>(result));
        }

        /// <summary>Answers the listeners after the current location moved: waypoints reached, progress or arrival, new ETAs.</summary>
        internal void Progress()
        {
            Trip trip = Active;
            Routeable at = client.Location;
            if (trip == null || at == null) return;
            foreach (var waypoint in trip.Waypoints.Where(w => !trip.Reached.Contains(w) && Jvm.Metres(at, w) <= ArrivalMetres).ToList())
            {
                trip.Reached.Add(waypoint);
                foreach (var l in arrivalListeners.ToArray()) l.OnInfo(trip, new List<IRouteableInfo> { Info(trip, waypoint) });
            }
            double metres = Metres(trip, (Routeable) trip.Destination);
            foreach (var l in progressListeners.ToArray())
                if (metres <= ArrivalMetres) l.OnTripArrival(trip);
                else l.OnTripProgress(trip, Seconds(metres), (int) metres);
            foreach (var l in etaListeners.ToArray()) l.OnInfo(trip, Infos(trip));
        }

        bool IsActive(Trip trip, Action<TripRequestError> onError)
        {
            if (trip != null && trip == Active) return true;
            onError(Peer<TripRequestError>(RequestError.TRIP_NOT_ACTIVE));
            return false;
        }

        List<IRouteableInfo> Infos(Trip trip) => trip.Route.Where(r => !trip.Reached.Contains(r)).Select(r => (IRouteableInfo) Info(trip, r)).ToList();

        /// <summary>The routeable with its "distance" (metres) and "eta" (seconds) from the current location.</summary>
        RouteableInfo Info(Trip trip, Routeable routeable)
        {
            var info = new RouteableInfo(routeable);
            double metres = Metres(trip, routeable);
            info.SetAttributeInt("distance", (int) metres);
            info.SetAttributeLong("eta", Seconds(metres));
            return info;
        }

        /// <summary>Metres along the trip's legs from the current location (or the trip's start) to the routeable.</summary>
        double Metres(Trip trip, Routeable to)
        {
            if (trip.Reached.Contains(to)) return 0;
            Routeable at = client.Location ?? trip.Start;
            double metres = 0;
            foreach (var r in trip.Route.Where(r => !trip.Reached.Contains(r)))
            {
                if (at != null) metres += Jvm.Metres(at, r);
                at = r;
                if (r == to) break;
            }
            return metres;
        }

        static long Seconds(double metres) => (long) Math.Round(metres / MetresPerSecond);
    }
}
