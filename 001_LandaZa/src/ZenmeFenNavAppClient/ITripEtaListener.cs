using Android.Runtime;

namespace Com.Zenmefen.Navapp
{
	// Metadata.xml XPath interface reference: path="/api/package[@name='com.zenmefen.navapp']/interface[@name='Trip.EtaListener']"
	[Register ("com/zenmefen/navapp/Trip$EtaListener", "", "Com.Zenmefen.Navapp.ITripEtaListenerInvoker")]
	public interface ITripEtaListener : global::Com.Zenmefen.Navapp.Internals.ICallback
	{
		// Metadata.xml XPath method reference: path="/api/package[@name='com.zenmefen.navapp']/interface[@name='Trip.EtaListener']/method[@name='onError' and count(parameter)=1 and parameter[1][@type='com.zenmefen.navapp.Trip.RequestError']]"
		[Register ("onError", "(Lcom/zenmefen/navapp/Trip$RequestError;)V", "GetOnError_Lcom_zenmefen_navapp_Trip_RequestError_Handler:Com.Zenmefen.Navapp.ITripEtaListenerInvoker, ZenmeFenNavAppClient")]
		void OnError (global::Com.Zenmefen.Navapp.TripRequestError p0);

		// Metadata.xml XPath method reference: path="/api/package[@name='com.zenmefen.navapp']/interface[@name='Trip.EtaListener']/method[@name='onEta' and count(parameter)=3 and parameter[1][@type='com.zenmefen.navapp.Trip'] and parameter[2][@type='com.zenmefen.navapp.Routeable'] and parameter[3][@type='org.json.JSONObject']]"
		[Register ("onEta", "(Lcom/zenmefen/navapp/Trip;Lcom/zenmefen/navapp/Routeable;Lorg/json/JSONObject;)V", "GetOnEta_Lcom_zenmefen_navapp_Trip_Lcom_zenmefen_navapp_Routeable_Lorg_json_JSONObject_Handler:Com.Zenmefen.Navapp.ITripEtaListenerInvoker, ZenmeFenNavAppClient")]
		void OnEta (global::Com.Zenmefen.Navapp.ITrip p0, global::Com.Zenmefen.Navapp.IRouteable p1, global::Org.Json.JSONObject p2);
	}
}
