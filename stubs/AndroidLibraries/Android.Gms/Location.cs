// Stands in for Google Play services location (Xamarin.GooglePlayServices.Location): location requests and the location-settings check.
using System.Collections.Generic;
using System.Linq;
using Android.App;
using Android.Content;
using Android.Locations;
using Android.OS;
using Android.Widget;
using Android.Gms.Common.Apis;

namespace Android.Gms.Location
{
    public class LocationRequest : Java.Lang.Object
    {
        public const int PriorityHighAccuracy = 100, PriorityBalancedPowerAccuracy = 102;
        public int Priority { get; private set; } = PriorityBalancedPowerAccuracy;
        public LocationRequest SetPriority(int priority) { Priority = priority; return this; }
    }

    public sealed class LocationSettingsRequest : Java.Lang.Object
    {
        internal readonly List<LocationRequest> Requests;
        internal readonly bool AlwaysShow;
        LocationSettingsRequest(List<LocationRequest> requests, bool alwaysShow) { Requests = requests; AlwaysShow = alwaysShow; }

        public sealed class Builder : Java.Lang.Object
        {
            readonly List<LocationRequest> requests = new List<LocationRequest>();
            bool alwaysShow;
            public Builder AddLocationRequest(LocationRequest request) { requests.Add(request); return this; }
            public Builder SetAlwaysShow(bool show) { alwaysShow = show; return this; }
            public LocationSettingsRequest Build() => new LocationSettingsRequest(requests.ToList(), alwaysShow);
        }
    }

    public class LocationSettingsStatusCodes : CommonStatusCodes
    {
        public const int SettingsChangeUnavailable = 8502;
    }

    public sealed class LocationSettingsStates : Java.Lang.Object
    {
        internal LocationSettingsStates(bool gps, bool network) { IsGpsPresent = gps; IsNetworkLocationPresent = network; }
        public bool IsGpsPresent { get; }
        public bool IsNetworkLocationPresent { get; }
        public bool IsLocationPresent => IsGpsPresent || IsNetworkLocationPresent;
    }

    public sealed class LocationSettingsResult : Java.Lang.Object, IResult
    {
        internal LocationSettingsResult(Statuses status, LocationSettingsStates states) { Status = status; LocationSettingsStates = states; }
        public Statuses Status { get; }
        public LocationSettingsStates LocationSettingsStates { get; }
    }

    public interface ISettingsApi
    {
        PendingResult CheckLocationSettings(GoogleApiClient client, LocationSettingsRequest locationSettingsRequest);
    }

    public static class LocationServices
    {
        public static Api API { get; } = new Api("LocationServices.API");
        public static ISettingsApi SettingsApi { get; } = new SettingsClient();

        /// <summary>Compares the providers the requests need with the device's location providers.</summary>
        sealed class SettingsClient : ISettingsApi
        {
            public PendingResult CheckLocationSettings(GoogleApiClient client, LocationSettingsRequest request) => new Check(client, request);
        }

        sealed class Check : PendingResult
        {
            readonly GoogleApiClient client;
            readonly LocationSettingsRequest request;
            public Check(GoogleApiClient client, LocationSettingsRequest request) { this.client = client; this.request = request; }

            protected override Java.Lang.Object Await()
            {
                var lm = (LocationManager)client.Context.GetSystemService(Context.LocationService);
                var providers = lm.AllProviders;
                var states = new LocationSettingsStates(providers.Contains(LocationManager.GpsProvider), providers.Contains(LocationManager.NetworkProvider));
                var needed = new List<string>();
                if (states.IsNetworkLocationPresent && request.Requests.Count > 0) needed.Add(LocationManager.NetworkProvider);
                if (states.IsGpsPresent && request.Requests.Any(r => r.Priority == LocationRequest.PriorityHighAccuracy)) needed.Add(LocationManager.GpsProvider);
                int code = !client.IsConnected || !states.IsLocationPresent ? LocationSettingsStatusCodes.SettingsChangeUnavailable
                    : needed.All(lm.IsProviderEnabled) ? LocationSettingsStatusCodes.Success : LocationSettingsStatusCodes.ResolutionRequired;
                var resolution = code == LocationSettingsStatusCodes.ResolutionRequired ? new Intent(client.Context, typeof(LocationSettingsCheckerActivity)) : null;
                return new LocationSettingsResult(new Statuses(code, resolution), states);
            }
        }
    }

    /// <summary>Play services' "turn on device location" prompt: OK switches location to high accuracy, back or "No thanks" cancels.</summary>
    [Activity(Label = "Location settings")]
    public class LocationSettingsCheckerActivity : Activity
    {
        protected override void OnCreate(Bundle savedInstanceState)
        {
            base.OnCreate(savedInstanceState);
            var layout = new LinearLayout(this) { Orientation = Orientation.Vertical };
            layout.AddView(new TextView(this) { Text = "For a better experience, turn on device location, which uses Google's location service." });
            var no = new Button(this) { Text = "No thanks" };
            var ok = new Button(this) { Text = "OK" };
            no.Click += (s, e) => { SetResult(Result.Canceled); Finish(); };
            ok.Click += (s, e) =>
            {
                var lm = (LocationManager)GetSystemService(LocationService);
                lm.SetTestProviderEnabled(LocationManager.GpsProvider, true);
                lm.SetTestProviderEnabled(LocationManager.NetworkProvider, true);
                Android.Provider.Settings.Secure.PutInt(ContentResolver, Android.Provider.Settings.Secure.LocationMode, (int)Android.Provider.SecureLocationMode.HighAccuracy);
                SetResult(Result.Ok);
                Finish();
            };
            layout.AddView(no);
            layout.AddView(ok);
            SetContentView(layout);
        }
    }
}
