using Android.Runtime;

namespace Com.Zenmefen.Navapp
{
	// Metadata.xml XPath interface reference: path="/api/package[@name='com.zenmefen.navapp']/interface[@name='Trip.InfoListener']"
	[Register ("com/zenmefen/navapp/Trip$InfoListener", "", "Com.Zenmefen.Navapp.ITripInfoListenerInvoker")]
	public interface ITripInfoListener : global::Com.Zenmefen.Navapp.Internals.ICallback
	{
		// Metadata.xml XPath method reference: path="/api/package[@name='com.zenmefen.navapp']/interface[@name='Trip.InfoListener']/method[@name='onError' and count(parameter)=1 and parameter[1][@type='com.zenmefen.navapp.Trip.RequestError']]"
		[Register ("onError", "(Lcom/zenmefen/navapp/Trip$RequestError;)V", "GetOnError_Lcom_zenmefen_navapp_Trip_RequestError_Handler:Com.Zenmefen.Navapp.ITripInfoListenerInvoker, ZenmeFenNavAppClient")]
		void OnError (global::Com.Zenmefen.Navapp.TripRequestError p0);

		// Metadata.xml XPath method reference: path="/api/package[@name='com.zenmefen.navapp']/interface[@name='Trip.InfoListener']/method[@name='onInfo' and count(parameter)=2 and parameter[1][@type='com.zenmefen.navapp.Trip'] and parameter[2][@type='java.util.List&lt;com.zenmefen.navapp.Routeable.Info&gt;']]"
		[Register ("onInfo", "(Lcom/zenmefen/navapp/Trip;Ljava/util/List;)V", "GetOnInfo_Lcom_zenmefen_navapp_Trip_Ljava_util_List_Handler:Com.Zenmefen.Navapp.ITripInfoListenerInvoker, ZenmeFenNavAppClient")]
		void OnInfo (global::Com.Zenmefen.Navapp.ITrip p0, global::System.Collections.Generic.IList<global::Com.Zenmefen.Navapp.IRouteableInfo> p1);
	}
}
