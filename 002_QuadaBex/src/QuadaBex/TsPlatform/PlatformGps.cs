/*
 * Tracks the device position on Android. A background thread with its own Looper registers this
 * object for GPS and network location fixes and for satellite status, and each accepted fix passes
 * through StoreLocation into static fields read by the Current* getters, CurrentStatus and
 * MovementDetected. Network fixes are used only while GPS has gone quiet. When distance tracking
 * is on, each fix also feeds day and leg totals with a running quality figure, persisted through
 * TsPersistentSettings. Separately, completeCheckLocationSettings uses Google Play Services to
 * check for high-accuracy location mode, then blocks until OnResult or the provider callbacks set
 * a conclusive status; almost all state is static and shared by every instance.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Runtime.CompilerServices;
using System.Threading;
using Android;
using Android.App;
using Android.Content;
using Android.Locations;
using Android.Net;
using Android.Net.Wifi;
using Android.OS;
using Android.Provider;
using Math = System.Math;
using Android.Support.V4.Content;
using com.QuadaBex.Activities;
using Java.Interop;
using TelveTix;
using Android.Gms.Common;
using Android.Gms.Common.Apis;
using Android.Gms.Location;

namespace TsPlatform
{
    /// <summary>
    /// Derives from Java.Lang.Object so it can be handed to Android and Play Services as a Java
    /// listener. StartReporting registers it as the location and GPS status listener,
    /// buildGoogleApiClient registers it for connection callbacks, and checkLocationSettings
    /// registers it as the result callback.
    /// </summary>
    public class PlatformGps : Java.Lang.Object, GpsStatus.IListener, Android.Locations.ILocationListener, GoogleApiClient.IConnectionCallbacks, GoogleApiClient.IOnConnectionFailedListener, IResultCallback
    {
        /// <summary>
        /// Set by Initialise and used to request and remove updates and to read satellite status,
        /// so Initialise must run before StartReporting or StopReporting.
        /// </summary>
        private static LocationManager mbrLocationManager = null;

        public enum enmGpsStatus : int {NONE, GPS_RECEIVER_ON, GPS_RECEIVER_OFF }
        public enum enmNetworkStatus : int {NONE, NETWORK_ON, NETWORK_OFF }

        /// <summary>
        /// Combined location mode as the provider callbacks derive it. GPS_ON_HIGH_ACCURACY means
        /// GPS and network are on, GPS_ON_ONLY means GPS without network, GPS_OFF_IN_BATTERY_SAVE
        /// means network without GPS, and LOCATION_OFF means neither. NONE means not yet
        /// determined, and CANCELED_LOCATION_PROMPT means the settings check could not reach high
        /// accuracy.
        /// </summary>
        public enum enmStatus : int {GPS_ON_HIGH_ACCURACY, GPS_ON_ONLY, NONE, GPS_OFF_IN_BATTERY_SAVE, LOCATION_OFF, CANCELED_LOCATION_PROMPT};
        private GoogleApiClient mGoogleApiClient;
        /// <summary>
        /// These start far in the past, so before any fix the data counts as stale and the
        /// recent-GPS test in OnLocationChanged does not hold back the first network fix.
        /// </summary>
        private static DateTime mbrDataLastReceivedFromAny = new DateTime(2000, 1, 1);
        private static DateTime mbrDataLastReceivedFromGPS = new DateTime(2000, 1, 1);
        private static DateTime mbrDataLastReceivedFromOther = new DateTime(2000, 1, 1);
        private LocationRequest mLocationRequest;
        private bool mbrLastLocationWasFromNetwork;
        private LocationSettingsRequest mLocationSettingsRequest;
        private static readonly string TAG = "TruckM pGPS";
        public static readonly int REQUEST_CHECK_GPS_SETTINGS = 6;
        /// <summary>
        /// Volatile because the provider callbacks and OnResult write it while the sleep loop in
        /// completeCheckLocationSettings rereads it on every pass.
        /// </summary>
        private static volatile PlatformGps.enmStatus mLocationSettingsStatus = PlatformGps.enmStatus.NONE;
        private static PlatformGps.enmGpsStatus mGpsStatus = PlatformGps.enmGpsStatus.NONE;
        private static PlatformGps.enmNetworkStatus mNetworkStatus = PlatformGps.enmNetworkStatus.NONE;
        /// <summary>
        /// Stored by OnResult and read by the single-argument isHardwarePresent, so it holds
        /// nothing until a settings result has arrived.
        /// </summary>
        private static LocationSettingsStates mLocationSettingsState;
        /// <summary>
        /// Becomes true after the first stored fix and is not reset in this class; CurrentStatus
        /// requires it.
        /// </summary>
        private static bool mbrReady = false;
        /// <summary>
        /// Time at which accuracy last went from 40 m or better to 40 m or worse, set by the
        /// Accuracy setter; GpsFixed still reports a fix for three minutes after it.
        /// </summary>
        private static DateTime mbrAccuracyLostStamp;
        private static double mbrLatitude = 0;
        private static double mbrLongitude = 0;
        private static double mbrDirection = 0;
        private static double mbrSpeed = 0;
        private static double mbrAccuracy = 0f;
        private static String mbrSatelliteStatus = "";
        private static int mbrTotalSatellitesUsedInFix = 0;
        private static double mbrAverageSNR = 0;
        /// <summary>
        /// Counts consecutive MovementDetected calls above the speed threshold while a fix is held.
        /// </summary>
        private static int mbrMovmentDetectionCounter = 0;
        private static DateTime mbrLastLogStamp;
        /// <summary>
        /// Text entries appended by QueueLog, at most one every ten minutes, and handed out by
        /// GetGPSStatusLog.
        /// </summary>
        private static PlatformQueue mbrLocationChangedLog = new PlatformQueue();
        /// <summary>
        /// Accumulated seconds at low speed, maintained by calculateStationarySeconds and read as
        /// minutes by getDriverStationaryMinutes.
        /// </summary>
        private static int mbrSecondsStationary = 0;
        private static DateTime mbrLastLocationUpdateTime;
        private static PlatformGps mbrInstance = null;

        /// <summary>
        /// Anchor for distance tracking, the last counted position. Both values at zero means there
        /// is no anchor yet, so the next usable fix only seeds it.
        /// </summary>
        private static double mbrDistanceLastLat = 0.0;
        private static double mbrDistanceLastLong = 0.0;
        /// <summary>
        /// Time of the last report processed by the distance code; it measures the elapsed time for
        /// the sanity check and for the time-gap quality penalty.
        /// </summary>
        private static DateTime mbrLastTick = DateTime.Now;
        /// <summary>
        /// These two throttle how often the distance totals are written back to
        /// TsPersistentSettings.
        /// </summary>
        private static DateTime mbrLastSettingsWrite = DateTime.MinValue;
        private static int mbrCyclesSinceSettingsWrite = 0;
        /// <summary>
        /// Shared counter that thins out less accurate fixes in distanceTracking; a fix is counted
        /// only when it is back at zero.
        /// </summary>
        private static int mbrIgnoredDistanceReports = 0;
        /// <summary>
        /// -2 marks a total not yet loaded from TsPersistentSettings; distanceTracking loads each
        /// one lazily on its first usable fix.
        /// </summary>
        private static double mbrDistanceToday = -2;
        private static double mbrDistanceLeg = -2;
        private static double mbrQualityToday = -2;
        private static double mbrQualityLeg = -2;
        /// <summary>
        /// Set when sanityCheck fails, so that the quality figure of the next counted fix is
        /// doubled.
        /// </summary>
        private static bool mbrHasPreviouslyFailedSanityCheck = false;
        /// <summary>
        /// Number of consecutive failed distance tests, so that sanityCheck can give up after a run
        /// of them.
        /// </summary>
        private static int mbrSanityCheckCount = 0;

        public void Initialise()
        {
            // Must run before StartReporting or StopReporting, which dereference
            // mbrLocationManager without a check.
            mbrLocationManager = (LocationManager)Application.Context.GetSystemService(Context.LocationService);
        }

        public bool DataIsBeingReceived()
        {
            // True while the last accepted fix from any provider is younger than
            // TsCommunications.ShowGPSAlertAfter minutes. Because StartReporting moves the
            // timestamp into the future, the elapsed time is negative at first, and that gives a
            // grace period before the first fix.
            TimeSpan elapsed = DateTime.Now - mbrDataLastReceivedFromAny;
            return elapsed.TotalMinutes < TsCommunications.ShowGPSAlertAfter;
        }

        public void OnStatusChanged(string s, Availability a, Bundle b)
        {
        }

        public void OnProviderEnabled(string s)
        {
            // Works out the combined mode from the provider that just turned on plus a live check
            // of the other one. Provider names other than gps and network change nothing, but they
            // are still logged.
            switch (s)
            {
                case "gps":
                    setGpsStatus(enmGpsStatus.GPS_RECEIVER_ON);
                    if (PlatformSetupChecks.isNetworkProviderEnabled())
                    {
                        setNetworkStatus(enmNetworkStatus.NETWORK_ON);
                        setLocationSettingsStatus(enmStatus.GPS_ON_HIGH_ACCURACY);
                    }
                    else
                    {
                        setNetworkStatus(enmNetworkStatus.NETWORK_OFF);
                        setLocationSettingsStatus(enmStatus.GPS_ON_ONLY);
                    }
                    break;
                case "network":
                    setNetworkStatus(enmNetworkStatus.NETWORK_ON);
                    if (PlatformSetupChecks.isGPSEnabled())
                    {
                        setGpsStatus(enmGpsStatus.GPS_RECEIVER_ON);
                        setLocationSettingsStatus(enmStatus.GPS_ON_HIGH_ACCURACY);
                    }
                    else
                    {
                        setGpsStatus(enmGpsStatus.GPS_RECEIVER_OFF);
                        setLocationSettingsStatus(enmStatus.GPS_OFF_IN_BATTERY_SAVE);
                    }
                    break;
            }
            // M is the status kept here and A is the mode Android itself reports, so the log shows
            // whether the two agree.
            Android.Util.Log.Debug(TAG, "(GENERAL LOG DATA) Location Mode Change : " + s.ToUpper() + " : provider has been Enabled : M and A should show a similar output : M = " + getLocationSettingsStatus().ToString() + " : A = " + getAndroidLocationMode());
            TelveTix.TsLogger.LogGeneralLog("Location Mode Change : " + s.ToUpper() + " : provider has been Enabled : M and A should show a similar output : M = " + getLocationSettingsStatus().ToString() + " : A = " + getAndroidLocationMode()); 
        }

        public void OnProviderDisabled(string s)
        {
            // Mirror of OnProviderEnabled: the provider that turned off, plus a live check of the
            // other one, decides between battery save, GPS only and location off.
            switch (s)
            {
                case "gps":
                    setGpsStatus(enmGpsStatus.GPS_RECEIVER_OFF);
                    if (PlatformSetupChecks.isNetworkProviderEnabled())
                    {
                        setNetworkStatus(enmNetworkStatus.NETWORK_ON);
                        setLocationSettingsStatus(enmStatus.GPS_OFF_IN_BATTERY_SAVE);
                    }
                    else
                    {
                        setNetworkStatus(enmNetworkStatus.NETWORK_OFF);
                        setLocationSettingsStatus(enmStatus.LOCATION_OFF);
                    }
                    break;
                case "network":
                    setNetworkStatus(enmNetworkStatus.NETWORK_OFF);
                    if (PlatformSetupChecks.isGPSEnabled())
                    {
                        setGpsStatus(enmGpsStatus.GPS_RECEIVER_ON);
                        setLocationSettingsStatus(enmStatus.GPS_ON_ONLY);
                    }
                    else
                    {
                        setGpsStatus(enmGpsStatus.GPS_RECEIVER_OFF);
                        setLocationSettingsStatus(enmStatus.LOCATION_OFF);
                    }
                    break;
            }
            Android.Util.Log.Debug(TAG, "(GENERAL LOG DATA) Location Mode Change : " + s.ToUpper() + " : provider has been Disabled : M and A should show a similar output : M = " + getLocationSettingsStatus().ToString() + " : A = " + getAndroidLocationMode());
            TelveTix.TsLogger.LogGeneralLog("Location Mode Change : " + s.ToUpper() + " : provider has been Disabled : M and A should show a similar output : M = " + getLocationSettingsStatus().ToString() + " : A = " + getAndroidLocationMode());
        }

        public void OnGpsStatusChanged(GpsEvent ev)
        {
            // Rebuilds the satellite summary on each GPS status event: one text entry per
            // satellite, the number used in the fix, and their mean SNR, which CurrentStatus
            // reports as its diagnostic suffix.
            if (mbrLocationManager != null)
            {
                try
                {
                    Java.Util.IIterator itr = (Java.Util.IIterator)mbrLocationManager.GetGpsStatus(null).Satellites.Iterator();

                    // With no satellites listed, the summary is cleared instead of keeping values
                    // from an earlier event.
                    if (itr.HasNext)
                    {
                        List<GpsSatellite> usedSatellites = new List<GpsSatellite>();
                        string satMessage = "";
                        int count = 1;
                        while (itr.HasNext)
                        {
                            GpsSatellite os = (GpsSatellite)itr.Next();
                            satMessage += " [Sat" + Convert.ToString(count++) + ":  PRN=" + Convert.ToString(os.Prn) + " SNR=" + Convert.ToString(os.Snr) + " UsedInFix=" + Convert.ToString(os.UsedInFix()) + "]";

                            if (os.UsedInFix()) usedSatellites.Add(os);
                        }
                        mbrSatelliteStatus = satMessage;
                        mbrTotalSatellitesUsedInFix = usedSatellites.Count;
                        // Only satellites used in the fix count towards the mean; for example,
                        // SNRs of 30, 34 and 38 give 34.
                        mbrAverageSNR = (from s in usedSatellites select s.Snr).Sum() / usedSatellites.Count;
                    }
                    else
                    {
                        mbrSatelliteStatus = "";
                        mbrTotalSatellitesUsedInFix = 0;
                        mbrAverageSNR = 0;
                    }
                }
                catch (System.Exception e)
                {
                    // A failure is only logged, so the summary fields keep their previous values.
                    TsLogger.LogGeneralLog("Exception caught in OnGpsStatusChanged(). Possible Attempt to read from Null Array GetGpsStatus(null). Exception = " + e);
                }
            }

        }

        /// <summary>
        /// Registers for updates on a new thread so that the callbacks run on that thread's Looper
        /// rather than the caller's; the method returns as soon as the thread is started.
        /// </summary>
        public void StartReporting()
        {           
            // Moves the any-provider timestamp ahead by PosHistorySaveInterval * 11 / 60 minutes.
            // DataIsBeingReceived therefore stays true for that time plus ShowGPSAlertAfter while
            // the first fix arrives.
            mbrDataLastReceivedFromAny = DateTime.Now.AddMinutes(TsCommunications.PosHistorySaveInterval * 11 / 60);
            Thread gpsReportThread = new Thread(() =>
            {
                try
                {
                    Thread.Sleep(1000);
                    // RequestLocationUpdates without a Looper argument needs the calling thread to
                    // have one. Prepare creates it, and Loop at the end then dispatches the
                    // callbacks to this object.
                    Looper.Prepare();
                    try
                    {
                // Each provider is registered in its own try, so a device lacking one still gets
                // updates from the other. GPS failures are emailed as diagnostics, while network
                // failures are only logged. The interval is GPSInterval milliseconds, converted to
                // long through its string form.
                mbrLocationManager.RequestLocationUpdates(LocationManager.GpsProvider, long.Parse(TsCommunications.GPSInterval().ToString()), -1, this);
                    } catch (System.Exception ex1) {
                        TelveTix.TsCommunications.QueueDiagnosticEmail(new PlatformException(ex1, "GPS Exception in StartReporting GPS provider init"));
                    }
                    try
                    {
                        mbrLocationManager.RequestLocationUpdates(LocationManager.NetworkProvider, long.Parse(TsCommunications.GPSInterval().ToString()), -1, this);
                    }
                    catch (System.Exception ex2)
                    {
                TelveTix.TsLogger.LogGeneralLog("GPS Exception in StartReporting Network provider init " + ex2.Message + " - " + ex2.StackTrace);
                    }
                    mbrLocationManager.AddGpsStatusListener(this);

                    // Blocks this thread running its message loop, which is where the listeners
                    // registered above are serviced.
                    Looper.Loop();
                }
                catch (System.Exception ex)
                {
                    TelveTix.TsCommunications.QueueDiagnosticEmail(new PlatformException(ex, "GPS Exception in StartReporting thread"));
                }
            });
            gpsReportThread.Start();
            TelveTix.TsLogger.LogGeneralLog("GPS: StartReporting()");
        }

        public void StopReporting()
        {
            // Unregisters both location providers and then the satellite listener; the static
            // position data keeps its last values.
            mbrLocationManager.RemoveUpdates(this);
            mbrLocationManager.RemoveGpsStatusListener(this);
            TelveTix.TsLogger.LogGeneralLog("GPS: StopReporting()");
        }

        public void OnLocationChanged(Android.Locations.Location l)
        {
            try
            {
                // Accepts every GPS fix, but a fix from any other provider only once GPS has been
                // silent for three GPSInterval periods, with a minimum of 10 s. With a GPSInterval
                // of 2000 ms that is max(6000, 10000) = 10 s; with 5000 ms it is 15 s.
                if (l.Provider.ToUpper() == "GPS" || 
                    (mbrDataLastReceivedFromGPS.AddMilliseconds(System.Math.Max(TsCommunications.GPSInterval() * 3, 10000)).Ticks < DateTime.Now.Ticks))
                {
                    mbrDataLastReceivedFromAny = DateTime.Now;
                    if (l.Provider.ToUpper() == "GPS")
                    {
                        mbrDataLastReceivedFromGPS = DateTime.Now;
                        // Logs only on the switch back from another provider.
                        if (mbrLastLocationWasFromNetwork)
                        {
                            TelveTix.TsLogger.LogGeneralLog("Using gps provider: " + l.Provider);
                        }

                        mbrLastLocationWasFromNetwork = false;
                    }
                    else
                    {
                        // The switch to another provider is logged, and the flag is set, only when
                        // no other-provider fix has been taken for five minutes. A steady run of
                        // network fixes therefore logs once.
                        if (mbrDataLastReceivedFromOther.AddMinutes(5).Ticks < DateTime.Now.Ticks)
                        {
                            TelveTix.TsLogger.LogGeneralLog("Using other gps provider: " + l.Provider);
                            mbrLastLocationWasFromNetwork = true;
                        }
                        mbrDataLastReceivedFromOther = DateTime.Now;
                    }

                    // Rejected fixes never reach StoreLocation, so they change neither the
                    // position nor any timestamp.
                    StoreLocation(l.Latitude, l.Longitude, l.Bearing, l.Speed, l.Accuracy);
                }
            }
            catch (System.Exception ex)
            {
                TelveTix.TsCommunications.QueueDiagnosticEmail(new PlatformException(ex, "GPS Exception in OnLocationChanged"));
            }
        }


        /// <summary>
        /// Must run before connectGoogleApiClient and checkLocationSettings, which both use
        /// mGoogleApiClient; completeCheckLocationSettings calls them in that order.
        /// </summary>
        public void buildGoogleApiClient()
        {
            Android.Util.Log.Info(TAG, "Building GoogleApiClient");
            mGoogleApiClient = new GoogleApiClient.Builder(Android.App.Application.Context)
                .AddConnectionCallbacks(this)
                .AddOnConnectionFailedListener(this)
                .AddApi(LocationServices.API)
                .Build();
        }

        public void connectGoogleApiClient()
        {
            // Connect returns at once; OnConnected or OnConnectionFailed is called later and only
            // logs.
            mGoogleApiClient.Connect();
            Android.Util.Log.Info(TAG, "connectGoogleApiClient");
        }

        public void disconnectGoogleApiClient()
        {
            mGoogleApiClient.Disconnect();
        }

        public void createLocationRequest()
        {
            Android.Util.Log.Info(TAG, "Creating LocationRequest");
            // buildLocationSettingsRequest reads this request, so this method must run first.
            mLocationRequest = new LocationRequest();
            mLocationRequest.SetPriority(LocationRequest.PriorityHighAccuracy);
        }

        public void buildLocationSettingsRequest()
        {
            Android.Util.Log.Info(TAG, "Building LocationSettingsRequest");
            LocationSettingsRequest.Builder builder = new LocationSettingsRequest.Builder();
            builder.AddLocationRequest(mLocationRequest);
            // Asks Play Services to always offer the resolution dialog when the settings fall
            // short of the request.
            builder.SetAlwaysShow(true);
            mLocationSettingsRequest = builder.Build();
        }

        public void checkLocationSettings()
        {
            Android.Util.Log.Info(TAG, "Checking LocationSettings");
            PendingResult pendingLocationSettingsResult = LocationServices.SettingsApi.CheckLocationSettings(mGoogleApiClient, mLocationSettingsRequest);
            // The outcome arrives asynchronously in OnResult, because this object is registered as
            // the IResultCallback.
            pendingLocationSettingsResult.SetResultCallback(this);
        }

        /// <summary>
        /// Translates the settings check into mLocationSettingsStatus, which either ends or
        /// continues the polling loop in completeCheckLocationSettings.
        /// </summary>
        public void OnResult(Java.Lang.Object locationSettingsRes)
        {
            LocationSettingsResult locationSettingResult = (LocationSettingsResult)locationSettingsRes;
            Statuses locationSettingsStatus = locationSettingResult.Status;
            mLocationSettingsState = locationSettingResult.LocationSettingsStates;
            string debugOutcome = "outcome not set OnResult()";
            if (locationSettingResult != null)
            {
                switch (locationSettingsStatus.StatusCode)
                {
                    case LocationSettingsStatusCodes.Success:
                        // Success with GPS hardware means the high-accuracy request is met.
                        // Without GPS hardware only network location is possible, so battery-save
                        // mode is recorded instead.
                        if (isHardwarePresent(locationSettingResult, "gps"))
                        {
                            setLocationSettingsStatus(enmStatus.GPS_ON_HIGH_ACCURACY);
                            debugOutcome = "Location Setting Request has been met. Location Mode is High Accuracy. Confirmation = " + getLocationSettingsStatus().ToString();
                        }
                        else
                        {
                            setGpsStatus(enmGpsStatus.NONE);
                            setLocationSettingsStatus(enmStatus.GPS_OFF_IN_BATTERY_SAVE);
                            debugOutcome = "Location Setting Request has been met. GPS hardware NOT found. Location Mode is Battery Save. Confirmation = " + getLocationSettingsStatus().ToString();
                        }
                        break;
                    case LocationSettingsStatusCodes.ResolutionRequired:
                        // Showing the dialog leaves the status unchanged, so the polling loop
                        // keeps waiting until something later sets it. If the dialog cannot be
                        // started, the check is treated as cancelled.
                        try
                        {
                            // Show the dialog by calling startResolutionForResult(),
                            // and check the result in onActivityResult().
                            locationSettingsStatus.StartResolutionForResult(TsActivity.CurrentActivity, REQUEST_CHECK_GPS_SETTINGS);
                            debugOutcome = "Location Settings Request NOT met. Launch popup to user";
                        }
                        catch
                        {
                            setLocationSettingsStatus(enmStatus.CANCELED_LOCATION_PROMPT);
                            debugOutcome = "PendingIntent unable to execute request.";
                        }
                        break;
                    case LocationSettingsStatusCodes.SettingsChangeUnavailable:
                        setLocationSettingsStatus(enmStatus.CANCELED_LOCATION_PROMPT);
                        debugOutcome = "Location settings are inadequate, and cannot be fixed here. Dialog not created.";
                        break;
                    default:
                        // Any other status code marks the check as cancelled and returns without
                        // logging.
                        setLocationSettingsStatus(enmStatus.CANCELED_LOCATION_PROMPT);
                        return;
                }
            }
            Android.Util.Log.Debug(TAG, "(GENERAL LOG DATA) " + debugOutcome);
            TelveTix.TsLogger.LogGeneralLog(debugOutcome);
        }
        /// <summary>
        /// These setters and getters are static, so the provider callbacks, OnResult and other code
        /// all share one status per kind.
        /// </summary>
        public static void setLocationSettingsStatus(PlatformGps.enmStatus status)
        {
            mLocationSettingsStatus = status;
        }
        public static PlatformGps.enmStatus getLocationSettingsStatus()
        {
            return mLocationSettingsStatus;
        }
        public static void setGpsStatus(PlatformGps.enmGpsStatus status)
        {
            mGpsStatus = status;
        }

        public static PlatformGps.enmGpsStatus getGpsStatus()
        {
            return mGpsStatus;
        }
        public static void setNetworkStatus(PlatformGps.enmNetworkStatus status)
        {
            mNetworkStatus = status;
        }

        public static PlatformGps.enmNetworkStatus getNetworkStatus()
        {
            return mNetworkStatus;
        }
        public void completeCheckLocationSettings()
        {
            // Counts the polling seconds spent in battery-save mode; it is the only way out of the
            // wait besides a conclusive status.
            int beBusy = 0;
            string debugOutcome = "outcome not set completeCheckSettings()";
            // Needs API level 16 or higher and usable Play Services; otherwise it only logs why it
            // stopped.
            if (PlatformDeviceDetails.getSDKVersion() >= 16 && isGooglePlayServicesInstalled())
            {
                // The order matters: the client and both requests must exist before
                // checkLocationSettings uses them.
                buildGoogleApiClient();
                connectGoogleApiClient(); //async wait for acknowledgement
                createLocationRequest();
                buildLocationSettingsRequest();
                checkLocationSettings(); //async wait for result
                // Blocks the calling thread, polling once a second, until the status becomes high
                // accuracy or cancelled.
                while (mLocationSettingsStatus == enmStatus.NONE ||
                          mLocationSettingsStatus == enmStatus.LOCATION_OFF ||
                          mLocationSettingsStatus == enmStatus.GPS_OFF_IN_BATTERY_SAVE ||
                          mLocationSettingsStatus == enmStatus.GPS_ON_ONLY)
                {
                    Thread.Sleep(1000);
                    if (mLocationSettingsStatus == enmStatus.GPS_OFF_IN_BATTERY_SAVE)
                    {
                        // Only seconds spent in battery-save mode count. After five of them, with
                        // no GPS hardware in the stored settings state, the wait ends, because
                        // high accuracy cannot be reached.
                        beBusy++;
                        //Try for several secs to see if user is prompted to increase accuracy
                        //but break out if aren't seeing it and Engine doesn't get control back if it has modal dialog if user fails to respond.
                        if (beBusy >= 5 && !isHardwarePresent("gps"))
                        {
                            debugOutcome = "Broke out of waiting loop as no GPS module is being detected";
                            break;
                        }
                    }
                }
                // After a break from the loop the status is still battery save, which no case
                // handles, so the break message is what gets logged.
                switch (mLocationSettingsStatus)
                {
                    case enmStatus.GPS_ON_HIGH_ACCURACY:
                        debugOutcome = "Location mode High Accuracy has been Enabled. Confirmation = " + getLocationSettingsStatus().ToString();
                        break;
                    case enmStatus.CANCELED_LOCATION_PROMPT:
                        // A cancel on a device without GPS hardware is turned into battery-save
                        // mode, with the network marked on and the GPS status set to NONE.
                        if (!isHardwarePresent("gps"))
                        {
                            setNetworkStatus(enmNetworkStatus.NETWORK_ON);
                            setGpsStatus(enmGpsStatus.NONE);
                            setLocationSettingsStatus(enmStatus.GPS_OFF_IN_BATTERY_SAVE);
                            debugOutcome = "User has canceled location Prompt and Gps can NOT be found on the device. Location Settings Result =  " + getLocationSettingsStatus().ToString();
                        }
                        else
                        {
                            // Relies on the exact text returned by getAndroidLocationMode. If
                            // Android reports Sensors Only the status becomes GPS only; otherwise
                            // it stays cancelled.
                            if (getAndroidLocationMode().Contains("Sensors Only"))
                            {
                                setNetworkStatus(enmNetworkStatus.NETWORK_OFF);
                                setGpsStatus(enmGpsStatus.GPS_RECEIVER_ON);
                                setLocationSettingsStatus(enmStatus.GPS_ON_ONLY);
                            }
                            debugOutcome = "User has canceled location Prompt. Gps IS present on the device. The Location Settings Status is =  " + getLocationSettingsStatus().ToString() + ". The Android LocationMode is =  " + getAndroidLocationMode();
                        }
                        break;
                }
            }
            else
            {
                debugOutcome = "Unable to complete location Settings. both must be true. : Is Google Play Services Installed = " + isGooglePlayServicesInstalled().ToString() + ": Is SDK Version > 16 = " + (PlatformDeviceDetails.getSDKVersion() >= 16).ToString() + " (Version is : " + PlatformDeviceDetails.getSDKVersion().ToString() + ")";
                Android.Util.Log.Warn(TAG, debugOutcome);
            }
            Android.Util.Log.Debug(TAG, "(GENERAL LOG DATA) " + debugOutcome);
            TelveTix.TsLogger.LogGeneralLog(debugOutcome);
        }

        public bool isGooglePlayServicesInstalled()
        {
            // Returns true only for ConnectionResult.Success. A user-resolvable problem is also
            // logged with its error text, but the method still returns false.
            int queryResult = GoogleApiAvailability.Instance.IsGooglePlayServicesAvailable(Android.App.Application.Context);
            if (queryResult == ConnectionResult.Success)
            {
                Android.Util.Log.Info(TAG, "Google Play Services is installed on this device.");
                return true;
            }

            if (GoogleApiAvailability.Instance.IsUserResolvableError(queryResult))
            {
                string errorString = GoogleApiAvailability.Instance.GetErrorString(queryResult);
                Android.Util.Log.Error(TAG, "There is a problem with Google Play Services on this device: {0} - {1}", queryResult, errorString);
            }

            return false;
        }

        bool isHardwarePresent(LocationSettingsResult locationSettingsResult, string hardwareType)
        {
            // Reads the presence flags from the given result. The name is matched
            // case-insensitively, and anything other than gps, network or location gives false.
            string localHWType = hardwareType.ToLower();
            bool returnValue = false;
            switch (localHWType)
            {
                case "gps":
                    returnValue = locationSettingsResult.LocationSettingsStates.IsGpsPresent;
                    break;
                case "network":
                    returnValue = locationSettingsResult.LocationSettingsStates.IsNetworkLocationPresent;
                    break;
                case "location":
                    returnValue = locationSettingsResult.LocationSettingsStates.IsLocationPresent;
                    break;
                default:
                    Android.Util.Log.Debug(TAG, "Unable to recognise hardwareType = " + localHWType);
                    returnValue = false;
                    break;
            }
            return returnValue;
        }

        bool isHardwarePresent(string hardwareType)
        {
            // Same lookup against the states that OnResult stored in mLocationSettingsState, for
            // use after a result has arrived.
            string localHWType = hardwareType.ToLower();
            bool returnValue = false;
            switch (localHWType)
            {
                case "gps":
                    returnValue = mLocationSettingsState.IsGpsPresent;
                    break;
                case "network":
                    returnValue = mLocationSettingsState.IsNetworkLocationPresent;
                    break;
                case "location":
                    returnValue = mLocationSettingsState.IsLocationPresent;
                    break;
                default:
                    Android.Util.Log.Debug(TAG, "Unable to recognise hardwareType = " + localHWType);
                    returnValue = false;
                    break;
            }
            return returnValue;
        }

        public string getAndroidLocationMode()
        {
            string returnValue;
            // Reads Settings.Secure LOCATION_MODE only on API levels above 18 and maps it to text.
            // completeCheckLocationSettings compares the result against Sensors Only, so these
            // strings must stay in step with it.
            if (PlatformDeviceDetails.getSDKVersion() > 18)
            {
                switch (Settings.Secure.GetInt(Application.Context.ContentResolver,
                Settings.Secure.LocationMode))
                {
                    case (int)SecureLocationMode.HighAccuracy:
                        returnValue = "High Accuracy";
                        break;
                    case (int)SecureLocationMode.BatterySaving:
                        returnValue = "Battery Saving";
                        break;
                    case (int)SecureLocationMode.SensorsOnly:
                        returnValue = "Sensors Only";
                        break;
                    case (int)SecureLocationMode.Off:
                        returnValue = "Location mode Off";
                        break;
                    default:
                        returnValue = "Failed to Evaluate";
                        break;
                }
            }
            else
            {
                returnValue = "SKD less the 19 Location Mode does not work";
            }
            return returnValue;
        }

        /// <summary>
        /// The connection callbacks only log; nothing in this class waits on them.
        /// </summary>
        public void OnConnected(Bundle connectionHint)
        {
            Android.Util.Log.Info(TAG, "in OnConnected(Bundle connectionHint)");
        }
        public void OnConnectionSuspended(int cause)
        {
            Android.Util.Log.Info(TAG, "in OnConnectionSuspended(int cause)");
        }
        public void OnConnectionFailed(Android.Gms.Common.ConnectionResult result)
        {
            Android.Util.Log.Info(TAG, "in OnConnectionFailed(ConnectionResult result)");
        }

        public static PlatformGps Instance
        {
            get
            {
                // Creates the shared instance on first access and returns it afterwards. Because
                // the fields are static, data is shared even with instances created elsewhere.
                if (mbrInstance == null)
                {
                    mbrInstance = new PlatformGps();
                }

                return mbrInstance;
            }
        }

        public static int GPSInterval
        {
            get
            {
                return TsCommunications.GPSInterval();
            }
        }

        public string[] GpsSetupOptions()
        {
            return new string[] {"Built in Gps"};
        }

        public string CurrentGpsOption()
        {
            return "Built in GPS";
        }

        public string CurrentStatus()
        {
            // Reports receiving only when a fix has been stored, GpsFixed holds and the last fix
            // is under 15 minutes old. Both forms append the used-satellite count and the mean
            // SNR, for example &Diag=7-32.5.
            if (mbrReady && GpsFixed && HasReceivedRecentLocationUpdate())
            {
                return "KGpsStateReceiving" + "&Diag=" + mbrTotalSatellitesUsedInFix.ToString() + "-" + mbrAverageSNR.ToString();
            }
            else
            {
                return "KGpsStateGeneralError" + "&Diag=" + mbrTotalSatellitesUsedInFix.ToString() + "-" + mbrAverageSNR.ToString();
            }
        }

        public int CurrentLatitudeInt()
        {
            // Degrees are scaled by one million and truncated toward zero: 51.5074 gives 51507400,
            // and the longitude -0.1278 gives -127800.
            return (int)(mbrLatitude * 1000000);
        }

        public int CurrentLongitudeInt()
        {
            return (int)(mbrLongitude * 1000000);
        }

        public double CurrentLatitude()
        {
            return mbrLatitude;
        }

        public double CurrentLongitude()
        {
            return mbrLongitude;
        }

        public int CurrentDirection()
        {
            // The bearing is in degrees and the speed in metres per second, as Android reports
            // them; both are truncated to whole numbers.
            return (int)mbrDirection;
        }

        public int CurrentSpeed()
        {
            return (int)mbrSpeed;
        }

        public string SatelliteStatus()
        {
            return mbrSatelliteStatus;
        }

        public bool MovementDetected()
        {
            // With a fix, the speed must stay above 2 on consecutive calls. The counter is tested
            // before it is incremented, so the seventh consecutive call above 2 returns true, and
            // any call at 2 or below resets it. Without a fix the method returns true.
            if (GpsFixed)
            {
                if (Convert.ToDouble(mbrSpeed) > 2)
                {
                    return (mbrMovmentDetectionCounter++ > 5);
                }
                else
                {
                    mbrMovmentDetectionCounter = 0;
                    return false;
                }
            }
            else
            {
                return true; // download anyway
            }
        }

        public static void GetGPSStatusLog(ref PlatformQueue Log)
        {
            // Assigns the shared static queue to the caller's variable.
            Log = mbrLocationChangedLog;
        }

        void StoreLocation(double latitude, double longitude, double direction, double speed, double accuracy)
        {
            // The order matters: the speed is stored before calculateStationarySeconds, which uses
            // it, and mbrLastLocationUpdateTime is updated only afterwards, so the interval is
            // measured from the previous fix.
            mbrLatitude = latitude;
            mbrLongitude = longitude;
            mbrDirection = direction;
            mbrSpeed = speed;
            // Goes through the Accuracy setter so that a drop past 40 m is timestamped for
            // GpsFixed.
            Accuracy = accuracy;

            DateTime currentUpdateTime = DateTime.Now;
            calculateStationarySeconds(currentUpdateTime);
            mbrLastLocationUpdateTime = currentUpdateTime;

            if (TsCommunications.DistanceTrackingEnabled())
            {
                distanceTracking(latitude, longitude, speed, accuracy);
            }

            // mbrLastLogStamp starts at its default value, so the first fix is always queued;
            // after that, at most one entry every ten minutes.
            if (isGPSDataOld(10))
            {
                QueueLog();
                mbrLastLogStamp = DateTime.Now;
            }
            mbrReady = true;
        }

        void QueueLog()
        {
            mbrLocationChangedLog.Enqueue(PlatformDateTime.Now().TicksAsString() +
                                          " Accuracy=" + mbrAccuracy.ToString() +
                                          " Speed=" + mbrSpeed.ToString() +
                                          " Dir=" + mbrDirection.ToString() +
                                          " Lon=" + mbrLongitude.ToString() +
                                          " Lat=" + mbrLatitude.ToString() +
                                          " Satellites= " + mbrSatelliteStatus);
        }

        bool HasReceivedRecentLocationUpdate()
        {
            TimeSpan t = DateTime.Now.Subtract(mbrLastLocationUpdateTime);
            // Used by CurrentStatus: a fix older than 15 minutes no longer counts as receiving.
            return t.TotalMinutes < 15;
        }

        bool GpsFixed
        {
            get
            {
                // True when accuracy is above 0 and at most 40 m, or within three minutes of
                // accuracy last degrading. An accuracy of zero, as before any fix, counts as no
                // fix unless that window is open.
                if(mbrAccuracy > 0 && mbrAccuracy <= 40)
                {
                    return true;
                }
                else
                {
                    if(DateTime.Now.Subtract(mbrAccuracyLostStamp).TotalMinutes < 3)
                    {
                        return true;
                    }

                    return false;
                }
            }
        }

        double Accuracy
        {
            get
            {
                return mbrAccuracy;
            }
            set
            {
                double oldAccuracy = mbrAccuracy;
                double newAccuracy = value;
                // Stamps only the move from 40 or better to 40 or worse. Since mbrAccuracy starts
                // at 0, a first fix of 40 m or more also stamps.
                if(oldAccuracy <= 40 && newAccuracy >= 40)
                {
                    mbrAccuracyLostStamp = DateTime.Now;
                }

                mbrAccuracy = newAccuracy;
            }
        }


        /// <summary>
        /// Adds the distance from the anchor to each counted fix to the day and leg totals, in
        /// kilometres, together with a quality figure that grows with poor accuracy and long gaps.
        /// It writes the totals to TsPersistentSettings on a count or time throttle.
        /// </summary>
        void distanceTracking(double latitude, double longitude, double speed, double accuracy)
        {
            if (TsCommunications.DistanceTrackingLoggingEnabled())
            {
                try
                {
                    TsLogger.LogDistanceTracking(TsUtils.toString(latitude) + "," + TsUtils.toString(longitude) + "," + TsUtils.toString(accuracy) + "," + DateTime.Now.ToLongTimeString());
                }
                catch (System.Exception ex)
                {
                    TsCommunications.QueueDiagnosticEmail(new PlatformException(ex, "Error logging distance tracking data"));
                }
            }

            try
            {
                // Fixes at zero latitude or longitude, or with a negative accuracy, are skipped
                // entirely, before any totals are loaded.
                if ((latitude != 0) && (longitude != 0) && (accuracy >= 0))
                {
                    //First run
                    if (mbrDistanceToday == -2)
                    {
                        // On the first usable fix, each total still at -2 is loaded from its
                        // persisted setting.
                        mbrDistanceToday = (TsPersistentSettings.DistanceTravelledToday.doubleValue);
                    }
                    if (mbrDistanceLeg == -2)
                    {
                        mbrDistanceLeg = (TsPersistentSettings.DistanceTravelledThisLeg.doubleValue);
                    }
                    if (mbrQualityToday == -2)
                    {
                        mbrQualityToday = (TsPersistentSettings.DistanceQualityToday.doubleValue);
                    }
                    if (mbrQualityLeg == -2)
                    {
                        mbrQualityLeg = (TsPersistentSettings.DistanceQualityThisLeg.doubleValue);
                    }

                    // Fixes worse than 40 m are dropped after the totals are loaded, without
                    // touching the anchor or mbrLastTick.
                    if (accuracy > 40)
                    {
                        return;
                    }

                    // The first usable fix becomes the anchor and adds no distance.
                    if (mbrDistanceLastLat == 0 && mbrDistanceLastLong == 0)
                    {
                        mbrDistanceLastLat = latitude;
                        mbrDistanceLastLong = longitude;
                        return;
                    }

                    try
                    {
                        double distanceTravelled = GeoCodeCalc.CalcDistance(mbrDistanceLastLat, mbrDistanceLastLong, latitude, longitude, GeoCodeCalcMeasurement.Kilometers);
                        // Both of these measure the time since the last report that reached this
                        // point, not since the anchor was set.
                        double secondsSinceLastUpdate = ((DateTime.Now - mbrLastTick).TotalSeconds);
                        double minutesSinceLastUpdate = ((DateTime.Now - mbrLastTick).TotalMinutes);

                        // A failed check drops the fix unless the leg total is still zero.
                        // mbrLastTick is not updated on that return, so the elapsed time keeps
                        // growing until the check passes.
                        if (!sanityCheck(secondsSinceLastUpdate, distanceTravelled) && mbrDistanceLeg != 0)
                        {
                            return;
                        }

                        // Thins out less accurate fixes with one shared counter: above 35 m one
                        // fix in five is used, above 25 m one in four, above 15 m one in three,
                        // above 10 m one in two, and at 10 m or better every fix. Above 35 m, for
                        // example, the counter runs 1, 2, 3, 4, and the fifth test sees 4 and
                        // resets it to 0.
                        if (accuracy > 35)
                        {
                            if (mbrIgnoredDistanceReports++ >= 4) { mbrIgnoredDistanceReports = 0; }
                        }
                        else if (accuracy > 25)
                        {
                            if (mbrIgnoredDistanceReports++ >= 3) { mbrIgnoredDistanceReports = 0; }
                        }
                        else if (accuracy > 15)
                        {
                            if (mbrIgnoredDistanceReports++ >= 2) { mbrIgnoredDistanceReports = 0; }
                        }
                        else if (accuracy > 10)
                        {
                            if (mbrIgnoredDistanceReports++ >= 1) { mbrIgnoredDistanceReports = 0; }
                        }
                        else
                        {
                            mbrIgnoredDistanceReports = 0;
                        }

                        // Skipped fixes keep the old anchor, so the next counted fix measures the
                        // whole stretch from it.
                        if (mbrIgnoredDistanceReports == 0)
                        {
                            mbrDistanceLastLat = latitude;
                            mbrDistanceLastLong = longitude;

                            mbrDistanceToday += distanceTravelled;
                            // The base quality is accuracy/1000 plus 0.005, so 20 m gives 0.025.
                            double quality = ((accuracy / 10) / 100) + 0.005; //start with 0.5%

                            // Adds a penalty for the gap since the last report: 0.10 above 5 s,
                            // 0.25 above 30 s, 0.40 from 1 min, 0.60 from 5 min and 1.00 from 10
                            // min. For 0.5 km at 20 m after 8 s this gives 0.5 × (0.025 + 0.10) =
                            // 0.0625.
                            double extendedRunningTimeQuality = 0;
                            if (secondsSinceLastUpdate > 5) { extendedRunningTimeQuality = 10; };
                            if (secondsSinceLastUpdate > 30) { extendedRunningTimeQuality = 25; };
                            if (minutesSinceLastUpdate >= 1) { extendedRunningTimeQuality = 40; };
                            if (minutesSinceLastUpdate >= 5) { extendedRunningTimeQuality = 60; };
                            if (minutesSinceLastUpdate >= 10) { extendedRunningTimeQuality = 100; };
                            if (extendedRunningTimeQuality > 0) { extendedRunningTimeQuality = extendedRunningTimeQuality / 100; }

                            double distanceQuality = (distanceTravelled * (quality + extendedRunningTimeQuality));

                            // The figure is doubled once after a failed sanity check; the flag is
                            // cleared below once this fix has been counted.
                            if (mbrHasPreviouslyFailedSanityCheck)
                            {
                                distanceQuality = distanceQuality * 2;
                            }

                            mbrQualityToday += distanceQuality;

                            mbrDistanceLeg += distanceTravelled;
                            mbrQualityLeg += distanceQuality;

                            // The counter increments on every counted fix, so the totals are
                            // written on the 61st counted fix since the last write, or once a
                            // minute has passed. mbrLastSettingsWrite starts at MinValue, so the
                            // first counted fix always writes.
                            if ((mbrCyclesSinceSettingsWrite++ >= 60) ||
                                     (mbrLastSettingsWrite.AddMinutes(1) < DateTime.Now))
                            {
                                TsPersistentSettings.DistanceTravelledToday.Value = TsUtils.toString(mbrDistanceToday);
                                TsPersistentSettings.DistanceTravelledThisLeg.Value = TsUtils.toString(mbrDistanceLeg);
                                TsPersistentSettings.DistanceQualityToday.Value = TsUtils.toString(mbrQualityToday);
                                TsPersistentSettings.DistanceQualityThisLeg.Value = TsUtils.toString(mbrQualityLeg);
                                mbrCyclesSinceSettingsWrite = 0;
                                mbrLastSettingsWrite = DateTime.Now;
                            }

                            mbrHasPreviouslyFailedSanityCheck = false;
                        }

                        // Updated for every fix that got this far, including those thinned out
                        // above.
                        mbrLastTick = DateTime.Now;
                    }
                    catch(System.Exception ex1)
                    {
                        TsCommunications.QueueDiagnosticEmail(new PlatformException(ex1, "Distance code 1 (Alex)"));
                    }
                }
            }
            catch (System.Exception ex)
            {
                TsCommunications.QueueDiagnosticEmail(new PlatformException(ex, "Distance code (Alex)"));
            }
        }

        private bool sanityCheck(double secondsSinceLastUpdate, double distanceTravelled)
        {
            const double maxKmsPerSecond = 40.2336;

            // Passes when the distance is under secondsSinceLastUpdate × 40.2336 km, or when 30 s
            // or more have passed. The counter increments only when the distance test fails, so
            // the 31st such failure in a row passes anyway. Every pass resets the counter, and a
            // failure sets the flag that doubles the next quality figure.
            double maxDistanceShouldBeTravelled = (secondsSinceLastUpdate * maxKmsPerSecond);
            if (distanceTravelled < maxDistanceShouldBeTravelled || mbrSanityCheckCount++ >= 30 || secondsSinceLastUpdate >= 30)
            {
                mbrSanityCheckCount = 0;
                return true;
            }
            mbrHasPreviouslyFailedSanityCheck = true;
            return false;
        }

        static void calculateStationarySeconds(DateTime currentReportTime)
        {
            // Skipped on the first fix, while mbrLastLocationUpdateTime still holds its default.
            // After that, while speed × 3.6 (m/s to km/h) is under 5, the gap since the previous
            // fix is added; otherwise the count restarts at 0. A speed of 1.2 gives 4.32, so a 10
            // s gap adds 10.
            if (DateTime.Compare(mbrLastLocationUpdateTime, DateTime.MinValue) == 1)
            {
                int secondsSincePreviousReport = (int)currentReportTime.Subtract(mbrLastLocationUpdateTime).TotalSeconds;
                mbrSecondsStationary = (mbrSpeed * 3.6) < 5 ? mbrSecondsStationary + secondsSincePreviousReport : 0;
            }
        }

        public static void resetDistanceDataToday()
        {
            // Also resets the leg, then writes zero to both daily settings. The in-memory totals
            // become 0 rather than -2, so distanceTracking does not reload them.
            mbrDistanceToday = mbrQualityToday = 0;
            resetDistanceDataLeg();

            TsPersistentSettings.DistanceTravelledToday.Value = "0";
            TsPersistentSettings.DistanceQualityToday.Value = "0";
        }

        public static void resetDistanceDataLeg()
        {
            // Zeroes the leg distance and quality in memory and in their persisted settings; the
            // day totals are untouched.
            mbrDistanceLeg = mbrQualityLeg = 0;
            TsPersistentSettings.DistanceTravelledThisLeg.Value = "0";
            TsPersistentSettings.DistanceQualityThisLeg.Value = "0";
        }

        public bool isGPSDataOld(int timeFrameInMinutes)
        {
            // Compares against the time of the last queued status log entry, not the last fix.
            TimeSpan t = DateTime.Now.Subtract(mbrLastLogStamp);
            return t.TotalMinutes > timeFrameInMinutes;
        }

        public double getDriverStationaryMinutes()
        {
            // For example, 150 stationary seconds gives 2.5 minutes.
            return (double)mbrSecondsStationary / 60.0; //from secs to mins
        }
    }
}
