using System.Collections.Generic;
using System.Linq;
using System.Runtime.CompilerServices;
using Android.Runtime;
using Com.Zenmefen.Navapp;
using Java.Interop;
using Org.Json;
using Xunit;

namespace QuadaBex.Tests
{
    /// <summary>The NavApp's Java side (stubs/NavApp) through the 001 bindings, as PlatformZenmeFenInterface.NavigateTo uses them.
    /// Routes are straight legs: 0.01 degree of latitude is 1112 m, 80 s at the stand-in's 50 km/h.</summary>
    public class NavAppBindingTests
    {
        /// <summary>One listener for every NavApp callback; records each call (by method name) with its arguments.</summary>
        class Listener : Java.Lang.Object, IErrorCallback, ITripPlanListener, ITripListener, ITripProgressListener, ITripInfoListener, ITripEtaListener,
            ITripWaypointsListListener, ITripAlternativeSpeedLimitListener, ITripEventModifyListener, ITripEventListListener, ITripEventListener,
            IRouteableListener, IRouteableListListener, ILocationManagerDisplayLocationListener, IDebugCurrentLocationListener, IDebugTripDemoListener,
            IDebugInstructionListener, IVehicleProfileListener, IVehicleProfileModificationRestrictedListener, INDSMapUpdateNetworkTypeListener, IMapInfoListener
        {
            public readonly List<(string Name, object[] Args)> Calls = new();
            void On(object a = null, object b = null, object c = null, [CallerMemberName] string name = "") => Calls.Add((name, new[] { a, b, c }));
            public object[] Last(string name) => Calls.Last(c => c.Name == name).Args;
            public object[] All(string name, int arg = 0) => Calls.Where(c => c.Name == name).Select(c => c.Args[arg]).ToArray();
            public string[] Names(string name, int arg = 0) => All(name, arg).Select(Name).ToArray();
            public void OnError(INavAppError p0) => On(p0); public void OnError(TripRequestError p0) => On(p0); public void OnError(VehicleProfileError p0) => On(p0);
            public void OnTripPlanResult(ITrip p0, TripPlanResult p1) => On(p0, p1); public void OnTripActive(ITrip p0) => On(p0); public void OnTripArrival(ITrip p0) => On(p0);
            public void OnTripProgress(ITrip p0, long p1, int p2) => On(p0, p1, p2); public void OnInfo(ITrip p0, IList<IRouteableInfo> p1) => On(p0, p1);
            public void OnEta(ITrip p0, IRouteable p1, JSONObject p2) => On(p0, p1, p2); public void OnWaypointsResult(ITrip p0, IList<IRouteable> p1) => On(p0, p1);
            public void OnTripSpeedLimitResult(TripSpeedLimitResult p0) => On(p0); public void OnModifyError(TripEventModifyResult p0) => On(p0);
            public void OnElementAdded(ITripEvent p0) => On(p0); public void OnElementModified(ITripEvent p0) => On(p0); public void OnElementRemoved(ITripEvent p0) => On(p0);
            public void OnTripEvent(IList<ITripEvent> p0) => On(p0); public void OnEventRemoved(ITripEvent p0) => On(p0); public void OnAllElementsRemoved() => On();
            public void OnAllEventsRemoved() => On(); public void OnRoutable(IRouteable p0) => On(p0); public void OnRoutable(IList<IRouteable> p0) => On(p0);
            public void OnDisplayLocationResult(LocationManagerDisplayLocationResult p0) => On(p0); public void OnCurrentLocationResult(DebugCurrentLocationResult p0) => On(p0);
            public void OnFailedToSetCurrentLocation() => On(); public void OnSetCurrentLocation() => On(); public void OnTripDemoResult(DebugTripDemoResult p0) => On(p0);
            public void OnInstruction(JSONObject p0) => On(p0); public void OnInfo(IVehicleProfile p0) => On(p0); public void OnVehicleProfileModificationRestricted(bool p0) => On(p0);
            public void OnNetworkType(INDSMapUpdateNetworkType p0) => On(p0); public void OnNetworkTypeError(NDSMapUpdateNetworkTypeNetworkTypeError p0) => On(p0);
            public void OnMapInfo(IMapInfo p0) => On(p0);
        }

        readonly Listener l = new Listener();
        readonly INavAppClient client;

        public NavAppBindingTests() => client = Extensions.JavaCast<INavAppClient>(NavAppClientFactory.Make(null, l));

        /// <summary>The Java object behind a peer: an enum constant's name, a JSON object's entries.</summary>
        static string Name(object peer) => JniRuntimeStandIn.GetValue(((IJavaObject) peer).Handle)?.ToString();
        static IDictionary<string, object> Map(object json) => (IDictionary<string, object>) JniRuntimeStandIn.GetValue(((IJavaObject) json).Handle);

        /// <summary>From (52.00, 4) to (52.02, 4) via the waypoint (52.01, 4).</summary>
        (ITrip Trip, IRouteable Waypoint, IRouteable Destination) Plan()
        {
            client.Debug.SetCurrentLocation(client.MakeRouteable(52.00, 4), null);
            IRouteable waypoint = client.MakeRouteable(52.01, 4), destination = client.MakeRouteable(52.02, 4);
            client.TripManager.PlanTrip(destination, new List<IRouteable> { waypoint }, l);
            return ((ITrip) l.Last("OnTripPlanResult")[0], waypoint, destination);
        }

        [Fact]
        public void NavigateTo_PlansATripToTheRouteable_AndInvalidInputGoesToTheErrorCallback()
        {
            IRouteable target = client.MakeRouteable(52.02, 4.5);
            client.TripManager.PlanTrip(target, l);
            var trip = (ITrip) l.Last("OnTripPlanResult")[0];
            Assert.Equal((52.02, 4.5), (trip.Destination.Latitude, trip.Destination.Longitude));
            client.TripManager.GetActiveTrip(l);
            Assert.Same(trip, l.Last("OnTripActive")[0]);
            client.TripManager.CancelTrip(trip, l); client.TripManager.CancelTrip(trip, l);
            Assert.Equal(new[] { "PLAN_OK", "PLAN_CANCELLED", "PLAN_FAILED" }, l.Names("OnTripPlanResult", 1));
            Assert.Null(client.MakeRouteable(91, 0));
            client.TripManager.PlanTrip((IRouteable) null, l);
            Assert.Equal(2, l.All("OnError").Length);
            Assert.Contains("no destination", ((INavAppError) l.Last("OnError")[0]).ErrorMessage);
        }

        [Fact]
        public void TripListeners_AreAnsweredFromTheActiveTrip()
        {
            var (trip, waypoint, destination) = Plan();
            ITripManager trips = client.TripManager;
            trips.GetWaypoints(trip, l);
            Assert.Same(waypoint, Assert.Single((IList<IRouteable>) l.Last("OnWaypointsResult")[1]));
            trips.GetWaypointEta(trip, waypoint, l);
            Assert.Equal(new object[] { 1112, 80L }, new[] { Map(l.Last("OnEta")[2])["distance"], Map(l.Last("OnEta")[2])["eta"] });
            trips.RegisterWaypointsEtaChangeListener(trip, l);
            var infos = (IList<IRouteableInfo>) l.Last("OnInfo")[1];
            Assert.Equal(new[] { (1112, 80L), (2224, 160L) }, infos.Select(i => (i.GetAttributeInt("distance"), i.GetAttributeLong("eta"))));
            trips.UnregisterWaypointsEtaChangeListener(l); trips.RegisterTripProgressListener(l); trips.RegisterWaypointsArrivalListener(l);
            client.Debug.SetCurrentLocation(waypoint, null);
            Assert.Same(waypoint, Assert.Single((IList<IRouteableInfo>) l.Last("OnInfo")[1]).Routeable);
            Assert.Equal(new object[] { trip, 80L, 1112 }, l.Last("OnTripProgress"));
            client.Debug.SetCurrentLocation(destination, null);
            Assert.Same(trip, l.Last("OnTripArrival")[0]);
            trips.GetWaypointEta(trip, client.MakeRouteable(1, 1), l); trips.GetWaypoints(null, l);
            Assert.Equal(new[] { "NOT_IN_TRIP", "TRIP_NOT_ACTIVE" }, l.Names("OnError"));
            trips.SetAlternativeSpeedLimit(80, "km/h", null, null, l); trips.SetAlternativeSpeedLimit(0, "km/h", null, null, l);
            trips.ClearAlternativeSpeedLimit(l); trips.ClearAlternativeSpeedLimit(l);
            Assert.Equal(new[] { "SET_OK", "INVALID_SPEED_LIMIT", "CLEARED_OK", "NOT_SET" }, l.Names("OnTripSpeedLimitResult"));
        }

        [Fact]
        public void TripEvents_AreKeptAlongTheActiveRoute()
        {
            ITripEventManager events = client.TripEventManager;
            events.AddEvent(0, 10, null, l);
            Plan();
            events.RegisterTripEventListener(l);
            events.AddEvent(100, 200, null, l);
            var added = (ITripEvent) l.Last("OnElementAdded")[0];
            Assert.Equal((100, 200), (added.Offset, added.Length));
            events.AddEvent(2000, 500, null, l);
            events.ModifyEvent(added, 1000, 50, null, l);
            events.GetAllEvents(l);
            var kept = Assert.Single((IList<ITripEvent>) l.Last("OnTripEvent")[0]);
            Assert.Equal((1000, 50), (kept.Offset, kept.Length));
            events.RemoveEvent(added, l);
            Assert.Equal(1000, ((ITripEvent) l.Last("OnEventRemoved")[0]).Offset);
            events.RemoveEvent(added, l);
            Assert.Equal(new[] { "NO_ACTIVE_ROUTE", "OUT_OF_RANGE", "UNKNOWN_EVENT" }, l.Names("OnModifyError"));
            events.AddEvent(0, 1, null, l);
            events.RemoveAllEvents(l); events.GetAllEvents(l);
            Assert.Empty((IList<ITripEvent>) l.Last("OnTripEvent")[0]);
            Assert.Single(l.All("OnAllEventsRemoved"));
        }

        [Fact]
        public void VehicleProfiles_NetworkTypesAndMapInfo_AreKept()
        {
            IUtils utils = client.Utils;
            IVehicleProfile profile = client.MakeVehicleProfile();
            INDSMapUpdateNetworkType type = client.MakeNetworkType();
            utils.SetVehicleProfile(profile, null); utils.SetVehicleProfile(null, l);
            utils.SetVehicleProfileModificationRestricted(true, null); utils.SetNDSMapUpdateNetworkTypes(type, null);
            utils.GetVehicleProfile(l); utils.IsVehicleProfileModificationRestricted(l); utils.GetNDSMapUpdateNetworkTypes(l); utils.GetMapInfo(l);
            Assert.Same(profile, l.Last("OnInfo")[0]);
            Assert.Equal(new[] { "INVALID_VALUE" }, l.Names("OnError"));
            Assert.True((bool) l.Last("OnVehicleProfileModificationRestricted")[0]);
            Assert.Same(type, l.Last("OnNetworkType")[0]);
            Assert.Equal(0, Map(((IMapInfo) l.Last("OnMapInfo")[0]).MapInfo)["maps"]);
        }

        [Fact]
        public void GeoCoder_AnswersFromCoordinatesAndDisplayedLabels()
        {
            IGeoCoder geo = client.GeoCoder;
            geo.GetRouteableFromLocation(51.5, -0.12, 5, l);
            IRouteable found = Assert.Single((IList<IRouteable>) l.Last("OnRoutable")[0]);
            Assert.Equal((51.5, -0.12, 51.5), (found.Latitude, found.Longitude, Map(found.Address.Address)["latitude"]));
            IRouteable depot = client.MakeRouteable(52.16, 4.49);
            client.LocationManager.DisplayLocation(depot, "Depot Leiden", l); client.LocationManager.DisplayLocation(null, "Nowhere", l);
            Assert.Equal(new[] { "LOCATION_OK", "LOCATION_NOT_FOUND" }, l.Names("OnDisplayLocationResult"));
            foreach (var name in new[] { "depot", "52.2,4.4", "Nowhere" }) geo.GetRouteableFromLocationName(name, 3, l);
            var answers = l.All("OnRoutable").Skip(1).Cast<IList<IRouteable>>().ToArray();
            Assert.Same(depot, Assert.Single(answers[0]));
            Assert.Equal(52.2, Assert.Single(answers[1]).Latitude);
            Assert.Empty(answers[2]);
        }

        [Fact]
        public void LocationManagerAndDebug_MoveTheCurrentLocation_AndTheDemoDrivesTheTrip()
        {
            IDebug debug = client.Debug;
            client.LocationManager.RegisterCurrentLocationListener(l);
            IRouteable here = client.MakeRouteable(52.0, 4.0);
            debug.SetCurrentLocation(here, l);
            client.LocationManager.GetCurrentLocation(l);
            debug.ClearCurrentLocation(l); debug.ClearCurrentLocation(l);
            client.LocationManager.GetCurrentLocation(l);
            Assert.Equal(new[] { here, here, null, null }, l.All("OnRoutable"));
            Assert.Equal(new[] { "LOCATION_SET_OK", "LOCATION_CLEARED_OK", "FAILED_CLEARING_LOCATION" }, l.Names("OnCurrentLocationResult"));
            debug.StartTripDemo(1, false, l);
            var (trip, _, _) = Plan();
            debug.RegisterInstructionListener(l); client.TripManager.RegisterTripProgressListener(l);
            debug.StartTripDemo(1, false, l); debug.StartTripDemo(1, false, l);
            debug.StopTripDemo(l); debug.StopTripDemo(l);
            Assert.Equal(new[] { "NO_ACTIVE_TRIP", "STARTED_OK", "STARTED_FAIL", "STOPPED_OK", "STOPPED_FAIL" }, l.Names("OnTripDemoResult"));
            Assert.Equal(new object[] { 1112, 1112 }, l.All("OnInstruction").Select(json => Map(json)["distance"]));
            Assert.Same(trip, l.Last("OnTripArrival")[0]);
            int heard = l.All("OnRoutable").Length;
            client.Close();
            debug.SetCurrentLocation(here, null);
            Assert.Equal(heard, l.All("OnRoutable").Length);
        }
    }
}
