// Stands in for Google Play services base (Xamarin.GooglePlayServices.Base): availability, GoogleApiClient, pending results and statuses.
using System.Collections.Generic;
using Android.App;
using Android.Content;
using Android.OS;
using Android.Gms.Common.Apis;

namespace Android.Gms.Common
{
    public class ConnectionResult : Java.Lang.Object
    {
        public const int Success = 0, ServiceMissing = 1, ServiceVersionUpdateRequired = 2, ServiceDisabled = 3, ServiceInvalid = 9;
        public ConnectionResult(int statusCode) { ErrorCode = statusCode; }
        public int ErrorCode { get; }
    }

    public class GoogleApiAvailability : Java.Lang.Object
    {
        public const string GooglePlayServicesPackage = "com.google.android.gms";
        public static GoogleApiAvailability Instance { get; } = new GoogleApiAvailability();

        /// <summary>Success when the device has the Play services package installed.</summary>
        public virtual int IsGooglePlayServicesAvailable(Context context)
        {
            try { context.PackageManager.GetPackageInfo(GooglePlayServicesPackage, 0); return ConnectionResult.Success; }
            catch (Android.Content.PM.PackageManager.NameNotFoundException) { return ConnectionResult.ServiceMissing; }
        }

        public bool IsUserResolvableError(int errorCode) => errorCode == ConnectionResult.ServiceMissing || errorCode == ConnectionResult.ServiceVersionUpdateRequired
            || errorCode == ConnectionResult.ServiceDisabled || errorCode == ConnectionResult.ServiceInvalid;

        public string GetErrorString(int errorCode) => errorCode switch
        {
            ConnectionResult.Success => "SUCCESS",
            ConnectionResult.ServiceMissing => "SERVICE_MISSING",
            ConnectionResult.ServiceVersionUpdateRequired => "SERVICE_VERSION_UPDATE_REQUIRED",
            ConnectionResult.ServiceDisabled => "SERVICE_DISABLED",
            ConnectionResult.ServiceInvalid => "SERVICE_INVALID",
            _ => "UNKNOWN_ERROR_CODE(" + errorCode + ")",
        };
    }
}

namespace Android.Gms.Common.Apis
{
    public class Api : Java.Lang.Object
    {
        public Api(string name) { Name = name; }
        public string Name { get; }
    }

    /// <summary>A client that connects to Play services on the device; callbacks arrive on the UI thread.</summary>
    public class GoogleApiClient : Java.Lang.Object
    {
        readonly List<IConnectionCallbacks> callbacks;
        readonly List<IOnConnectionFailedListener> failedListeners;

        GoogleApiClient(Builder b) { Context = b.Context; callbacks = b.Callbacks; failedListeners = b.FailedListeners; }

        internal Context Context { get; }
        public bool IsConnected { get; private set; }

        public void Connect() => new Handler(Looper.MainLooper).Post(() =>
        {
            int code = GoogleApiAvailability.Instance.IsGooglePlayServicesAvailable(Context);
            IsConnected = code == ConnectionResult.Success;
            if (IsConnected) callbacks.ForEach(c => c.OnConnected(null));
            else failedListeners.ForEach(l => l.OnConnectionFailed(new ConnectionResult(code)));
        });

        public void Disconnect() => IsConnected = false;

        public interface IConnectionCallbacks
        {
            void OnConnected(Bundle connectionHint);
            void OnConnectionSuspended(int cause);
        }

        public interface IOnConnectionFailedListener
        {
            void OnConnectionFailed(ConnectionResult result);
        }

        public class Builder : Java.Lang.Object
        {
            internal readonly Context Context;
            internal readonly List<IConnectionCallbacks> Callbacks = new List<IConnectionCallbacks>();
            internal readonly List<IOnConnectionFailedListener> FailedListeners = new List<IOnConnectionFailedListener>();
            readonly List<Api> apis = new List<Api>();

            public Builder(Context context) { Context = context; }
            public Builder AddConnectionCallbacks(IConnectionCallbacks listener) { Callbacks.Add(listener); return this; }
            public Builder AddOnConnectionFailedListener(IOnConnectionFailedListener listener) { FailedListeners.Add(listener); return this; }
            public Builder AddApi(Api api) { apis.Add(api); return this; }
            public GoogleApiClient Build() => new GoogleApiClient(this);
        }
    }

    public interface IResult
    {
        Statuses Status { get; }
    }

    public interface IResultCallback
    {
        void OnResult(Java.Lang.Object result);
    }

    /// <summary>A result worked out when it is delivered, handed to the callback on the UI thread.</summary>
    public abstract class PendingResult : Java.Lang.Object
    {
        protected abstract Java.Lang.Object Await();
        public void SetResultCallback(IResultCallback callback) => new Handler(Looper.MainLooper).Post(() => callback.OnResult(Await()));
    }

    public class CommonStatusCodes : Java.Lang.Object
    {
        public const int Success = 0, ResolutionRequired = 6;
    }

    public sealed class Statuses : Java.Lang.Object, IResult
    {
        readonly Intent resolution;
        public Statuses(int statusCode, Intent resolution = null) { StatusCode = statusCode; this.resolution = resolution; }
        public int StatusCode { get; }
        public Statuses Status => this;
        /// <summary>Shows the resolution screen; its answer comes back to the activity's OnActivityResult.</summary>
        public void StartResolutionForResult(Activity activity, int requestCode)
        {
            if (resolution != null) activity.StartActivityForResult(resolution, requestCode);
        }
    }
}
