/*
 * Opens navigation to a coordinate. On the "ZenmeFen PRO 8275" device, it plans a trip through the
 * vendor NavApp client and brings that app to the front. The client is created lazily, shared
 * statically, and dropped by the error callback so the next call rebuilds it. On other devices it
 * builds a maps URI and starts it only if some activity can handle it, otherwise it shows a toast.
 * The remaining public members return fixed values or do nothing.
 */
using System;
using Android.Content;
using Android.Widget;
using System.Collections.Generic;
using Android.Runtime;
using Android.Views;

namespace TsPlatform
{
/// <summary>
/// Summary description for PlatformZenmeFenInterface.
/// </summary>
public class PlatformZenmeFenInterface
{
    /// <summary>
    /// Clearing the shared client makes the next NavigateTo build a new client and trip manager.
    /// </summary>
    class OnNavAppError: Java.Lang.Object, Com.Zenmefen.Navapp.IErrorCallback
    {
        public void OnError(Com.Zenmefen.Navapp.INavAppError p0)
        {
            PlatformZenmeFenInterface.mNavAppClient = null;
        }
    }

    /// <summary>
    /// The planning result is ignored; the trip is handed off and the maps app is brought forward.
    /// </summary>
    class NavAppPlanListener: Java.Lang.Object, Com.Zenmefen.Navapp.ITripPlanListener
    {
        public void OnTripPlanResult(Com.Zenmefen.Navapp.ITrip p0, Com.Zenmefen.Navapp.TripPlanResult p1)
        {
        }
    }

    static Com.Zenmefen.Navapp.INavAppClient mNavAppClient;
    static Com.Zenmefen.Navapp.ITripManager mNavAppTripManager;


    public static string ExitInstructions()
    {
        return "Please use this service only for the last few miles of your journey to avoid excessive data usage. When completed with Navigation please press the Back (arrow) button below the screen to return to Zenvitec";
    }


    public bool NavigationAvailable()
    {
        return true;
    }

    public void NavigateTo(double Latitude, double Longitude, string Name)
    {
        // Exact, case-sensitive device-name match selects the vendor path.
        if(PlatformDeviceDetails.GetDeviceName() == "ZenmeFen PRO 8275")
        {
            if(mNavAppClient == null)
            {
                mNavAppClient = Android.Runtime.Extensions.JavaCast<Com.Zenmefen.Navapp.INavAppClient>(Com.Zenmefen.Navapp.NavAppClientFactory.Make(Android.App.Application.Context, new OnNavAppError()));
                mNavAppTripManager = mNavAppClient.TripManager;
            }

            Com.Zenmefen.Navapp.IRouteable TargetLocation = mNavAppClient.MakeRouteable(Latitude, Longitude);

            mNavAppTripManager.PlanTrip(TargetLocation, new NavAppPlanListener());
            new PlatformToast().showToastMessageShort("Launching Maps");
            Intent intent = Android.App.Application.Context.PackageManager.GetLaunchIntentForPackage("com.zenmefen.navpad.navapp");
            // ReorderToFront brings an already running navigation activity forward instead of
            // stacking a new one.
            intent.AddFlags(ActivityFlags.ReorderToFront);
            Android.App.Application.Context.StartActivity(intent);
        }
        else
        {
            Intent intent;
            // Only the exact name "Navigate" selects the turn-by-turn URI. Any other name uses a
            // geo URI with a query at the same point, e.g. 51.5, -0.12 gives
            // "geo:51.5,-0.12?q=51.5,-0.12".
            if(Name.Equals("Navigate"))
            {
                // InvariantCulture keeps '.' as the decimal separator whatever the device locale.
                intent = new Intent(Intent.ActionView, Android.Net.Uri.Parse("google.navigation:q=" + Convert.ToString(Latitude, System.Globalization.CultureInfo.InvariantCulture) + "," + Convert.ToString(Longitude, System.Globalization.CultureInfo.InvariantCulture)));
            }
            else
            {
                intent = new Intent(Intent.ActionView, Android.Net.Uri.Parse(string.Format(System.Globalization.CultureInfo.InvariantCulture, "geo:{0},{1}?q={2},{3}",Latitude,Longitude,Latitude,Longitude)));
            }

            // Checks first that some activity can handle the URI, so the app shows a toast instead
            // of attempting a start with no handler.
            var list = Android.App.Application.Context.PackageManager.QueryIntentActivities(intent, Android.Content.PM.PackageInfoFlags.Activities);
            if(list != null && list.Count > 0)
            {
                new PlatformToast().showToastMessageShort("Launching Maps");
                intent.AddFlags(ActivityFlags.NewTask);
                Android.App.Application.Context.StartActivity(intent);
            }
            else
            {
                new PlatformToast().showToastMessageShort("Please install a maps application");
            }
        }
    }



    /// <summary>
    /// Returns, in the original order, the entries whose package has a launch intent; an entry
    /// whose lookup throws is skipped.
    /// </summary>
    List<Android.Content.PM.ApplicationInfo> checkForLaunchIntent(List<Android.Content.PM.ApplicationInfo> list)
    {
        List<Android.Content.PM.ApplicationInfo> applist = new List<Android.Content.PM.ApplicationInfo>();
        foreach(Android.Content.PM.ApplicationInfo info in list)
        {
            try
            {
                if(null != Android.App.Application.Context.PackageManager.GetLaunchIntentForPackage(info.PackageName))
                {
                    applist.Add(info);
                }
            }
            catch(Exception /*e*/)
            {
            }
        }
        return applist;
    }

    public string ZenmeFen7Installed()
    {
        return "";
    }

    public void StartZenmeFen()
    {
    }

    public bool ZenmeFenRunning()
    {
        return false;
    }

    public void ClearRoute()
    {
    }

    public void SendNmeaDataToZenmeFen(string NmeaText)
    {
    }

}
}
