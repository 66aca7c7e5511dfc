// Stands in for the NavApp's Java enums the bindings read or are answered with; constants the bindings do not name
// (Trip$PlanResult, Trip$RequestError, Trip$SpeedLimitResult, NDSMapUpdateNetworkType$NetworkTypeError) are the stand-in's own.
using System.Linq;
using System.Reflection;
using Java.Interop;

namespace ZenmeFen.NavApp
{
    /// <summary>A Java enum constant: a public static field of its class, named as in Java.</summary>
    public abstract class JavaEnum
    {
        public override string ToString() => GetType().GetFields(BindingFlags.Public | BindingFlags.Static).First(f => f.GetValue(null) == this).Name;
    }

    [JavaSide("com/zenmefen/navapp/Trip$PlanResult")]
    public sealed class PlanResult : JavaEnum { public static readonly PlanResult PLAN_OK = new(), PLAN_FAILED = new(), PLAN_CANCELLED = new(); }

    [JavaSide("com/zenmefen/navapp/Trip$RequestError")]
    public sealed class RequestError : JavaEnum { public static readonly RequestError TRIP_NOT_ACTIVE = new(), NOT_IN_TRIP = new(); }

    [JavaSide("com/zenmefen/navapp/Trip$SpeedLimitResult")]
    public sealed class SpeedLimitResult : JavaEnum { public static readonly SpeedLimitResult SET_OK = new(), CLEARED_OK = new(), INVALID_SPEED_LIMIT = new(), NOT_SET = new(); }

    [JavaSide("com/zenmefen/navapp/NDSMapUpdateNetworkType$NetworkTypeError")]
    public sealed class NetworkTypeError : JavaEnum { public static readonly NetworkTypeError INVALID_NETWORK_TYPE = new(); }

    [JavaSide("com/zenmefen/navapp/TripEvent$ModifyResult")]
    public sealed class ModifyResult : JavaEnum { public static readonly ModifyResult INVALID_ATTRIBUTE = new(), INVALID_URI = new(), NO_ACTIVE_ROUTE = new(), OUT_OF_RANGE = new(), UNKNOWN_EVENT = new(); }

    [JavaSide("com/zenmefen/navapp/Debug$CurrentLocationResult")]
    public sealed class CurrentLocationResult : JavaEnum { public static readonly CurrentLocationResult LOCATION_CLEARED_OK = new(), LOCATION_SET_OK = new(), FAILED_SETTING_LOCATION = new(), FAILED_CLEARING_LOCATION = new(); }

    [JavaSide("com/zenmefen/navapp/Debug$TripDemoResult")]
    public sealed class TripDemoResult : JavaEnum { public static readonly TripDemoResult STOPPED_OK = new(), STARTED_OK = new(), STOPPED_FAIL = new(), STARTED_FAIL = new(), NO_ACTIVE_TRIP = new(); }

    [JavaSide("com/zenmefen/navapp/LocationManager$DisplayLocationResult")]
    public sealed class DisplayLocationResult : JavaEnum { public static readonly DisplayLocationResult LOCATION_NOT_FOUND = new(), LOCATION_OK = new(); }

    [JavaSide("com/zenmefen/navapp/VehicleProfile$Error")]
    public sealed class ProfileError : JavaEnum
    {
        public static readonly ProfileError INVALID_VALUE = new(), PROFILE_OK = new(), UNKNOWN_ENGINE_TYPE = new(), UNKNOWN_ERROR = new(),
            UNKNOWN_FUEL_TYPE = new(), UNKNOWN_HAZMAT_CATEGORY = new(), UNKNOWN_VEHICLE_TYPE = new();
    }
}
