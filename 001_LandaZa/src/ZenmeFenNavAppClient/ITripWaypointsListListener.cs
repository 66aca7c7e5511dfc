using Android.Runtime;

namespace Com.Zenmefen.Navapp
{
	// Metadata.xml XPath interface reference: path="/api/package[@name='com.zenmefen.navapp']/interface[@name='Trip.WaypointsListListener']"
	[Register ("com/zenmefen/navapp/Trip$WaypointsListListener", "", "Com.Zenmefen.Navapp.ITripWaypointsListListenerInvoker")]
	public interface ITripWaypointsListListener : global::Com.Zenmefen.Navapp.Internals.ICallback
	{
		// Metadata.xml XPath method reference: path="/api/package[@name='com.zenmefen.navapp']/interface[@name='Trip.WaypointsListListener']/method[@name='onError' and count(parameter)=1 and parameter[1][@type='com.zenmefen.navapp.Trip.RequestError']]"
		[Register ("onError", "(Lcom/zenmefen/navapp/Trip$RequestError;)V", "GetOnError_Lcom_zenmefen_navapp_Trip_RequestError_Handler:Com.Zenmefen.Navapp.ITripWaypointsListListenerInvoker, ZenmeFenNavAppClient")]
		void OnError (global::Com.Zenmefen.Navapp.TripRequestError p0);

		// Metadata.xml XPath method reference: path="/api/package[@name='com.zenmefen.navapp']/interface[@name='Trip.WaypointsListListener']/method[@name='onWaypointsResult' and count(parameter)=2 and parameter[1][@type='com.zenmefen.navapp.Trip'] and parameter[2][@type='java.util.List&lt;com.zenmefen.navapp.Routeable&gt;']]"
		[Register ("onWaypointsResult", "(Lcom/zenmefen/navapp/Trip;Ljava/util/List;)V", "GetOnWaypointsResult_Lcom_zenmefen_navapp_Trip_Ljava_util_List_Handler:Com.Zenmefen.Navapp.ITripWaypointsListListenerInvoker, ZenmeFenNavAppClient")]
		void OnWaypointsResult (global::Com.Zenmefen.Navapp.ITrip p0, global::System.Collections.Generic.IList<global::Com.Zenmefen.Navapp.IRouteable> p1);
	}
}
