using Android.Runtime;

namespace Com.Zenmefen.Navapp
{
	// Metadata.xml XPath interface reference: path="/api/package[@name='com.zenmefen.navapp']/interface[@name='TripEventManager']"
	[Register ("com/zenmefen/navapp/TripEventManager", "", "Com.Zenmefen.Navapp.ITripEventManagerInvoker")]
	public interface ITripEventManager : IJavaObject
	{

		// Metadata.xml XPath method reference: path="/api/package[@name='com.zenmefen.navapp']/interface[@name='TripEventManager']/method[@name='addEvent' and count(parameter)=4 and parameter[1][@type='int'] and parameter[2][@type='int'] and parameter[3][@type='org.json.JSONObject'] and parameter[4][@type='com.zenmefen.navapp.TripEvent.ModifyListener']]"
		[Register ("addEvent", "(IILorg/json/JSONObject;Lcom/zenmefen/navapp/TripEvent$ModifyListener;)V", "GetAddEvent_IILorg_json_JSONObject_Lcom_zenmefen_navapp_TripEvent_ModifyListener_Handler:Com.Zenmefen.Navapp.ITripEventManagerInvoker, ZenmeFenNavAppClient")]
		void AddEvent (int p0, int p1, global::Org.Json.JSONObject p2, global::Com.Zenmefen.Navapp.ITripEventModifyListener p3);

		// Metadata.xml XPath method reference: path="/api/package[@name='com.zenmefen.navapp']/interface[@name='TripEventManager']/method[@name='getAllEvents' and count(parameter)=1 and parameter[1][@type='com.zenmefen.navapp.TripEvent.ListListener']]"
		[Register ("getAllEvents", "(Lcom/zenmefen/navapp/TripEvent$ListListener;)V", "GetGetAllEvents_Lcom_zenmefen_navapp_TripEvent_ListListener_Handler:Com.Zenmefen.Navapp.ITripEventManagerInvoker, ZenmeFenNavAppClient")]
		void GetAllEvents (global::Com.Zenmefen.Navapp.ITripEventListListener p0);

		// Metadata.xml XPath method reference: path="/api/package[@name='com.zenmefen.navapp']/interface[@name='TripEventManager']/method[@name='modifyEvent' and count(parameter)=5 and parameter[1][@type='com.zenmefen.navapp.TripEvent'] and parameter[2][@type='int'] and parameter[3][@type='int'] and parameter[4][@type='org.json.JSONObject'] and parameter[5][@type='com.zenmefen.navapp.TripEvent.ModifyListener']]"
		[Register ("modifyEvent", "(Lcom/zenmefen/navapp/TripEvent;IILorg/json/JSONObject;Lcom/zenmefen/navapp/TripEvent$ModifyListener;)V", "GetModifyEvent_Lcom_zenmefen_navapp_TripEvent_IILorg_json_JSONObject_Lcom_zenmefen_navapp_TripEvent_ModifyListener_Handler:Com.Zenmefen.Navapp.ITripEventManagerInvoker, ZenmeFenNavAppClient")]
		void ModifyEvent (global::Com.Zenmefen.Navapp.ITripEvent p0, int p1, int p2, global::Org.Json.JSONObject p3, global::Com.Zenmefen.Navapp.ITripEventModifyListener p4);

		// Metadata.xml XPath method reference: path="/api/package[@name='com.zenmefen.navapp']/interface[@name='TripEventManager']/method[@name='registerTripEventListener' and count(parameter)=1 and parameter[1][@type='com.zenmefen.navapp.TripEvent.Listener']]"
		[Register ("registerTripEventListener", "(Lcom/zenmefen/navapp/TripEvent$Listener;)V", "GetRegisterTripEventListener_Lcom_zenmefen_navapp_TripEvent_Listener_Handler:Com.Zenmefen.Navapp.ITripEventManagerInvoker, ZenmeFenNavAppClient")]
		void RegisterTripEventListener (global::Com.Zenmefen.Navapp.ITripEventListener p0);

		// Metadata.xml XPath method reference: path="/api/package[@name='com.zenmefen.navapp']/interface[@name='TripEventManager']/method[@name='removeAllEvents' and count(parameter)=1 and parameter[1][@type='com.zenmefen.navapp.TripEvent.ModifyListener']]"
		[Register ("removeAllEvents", "(Lcom/zenmefen/navapp/TripEvent$ModifyListener;)V", "GetRemoveAllEvents_Lcom_zenmefen_navapp_TripEvent_ModifyListener_Handler:Com.Zenmefen.Navapp.ITripEventManagerInvoker, ZenmeFenNavAppClient")]
		void RemoveAllEvents (global::Com.Zenmefen.Navapp.ITripEventModifyListener p0);

		// Metadata.xml XPath method reference: path="/api/package[@name='com.zenmefen.navapp']/interface[@name='TripEventManager']/method[@name='removeEvent' and count(parameter)=2 and parameter[1][@type='com.zenmefen.navapp.TripEvent'] and parameter[2][@type='com.zenmefen.navapp.TripEvent.ModifyListener']]"
		[Register ("removeEvent", "(Lcom/zenmefen/navapp/TripEvent;Lcom/zenmefen/navapp/TripEvent$ModifyListener;)V", "GetRemoveEvent_Lcom_zenmefen_navapp_TripEvent_Lcom_zenmefen_navapp_TripEvent_ModifyListener_Handler:Com.Zenmefen.Navapp.ITripEventManagerInvoker, ZenmeFenNavAppClient")]
		void RemoveEvent (global::Com.Zenmefen.Navapp.ITripEvent p0, global::Com.Zenmefen.Navapp.ITripEventModifyListener p1);

		// Metadata.xml XPath method reference: path="/api/package[@name='com.zenmefen.navapp']/interface[@name='TripEventManager']/method[@name='unregisterTripEventListener' and count(parameter)=1 and parameter[1][@type='com.zenmefen.navapp.TripEvent.Listener']]"
		[Register ("unregisterTripEventListener", "(Lcom/zenmefen/navapp/TripEvent$Listener;)V", "GetUnregisterTripEventListener_Lcom_zenmefen_navapp_TripEvent_Listener_Handler:Com.Zenmefen.Navapp.ITripEventManagerInvoker, ZenmeFenNavAppClient")]
		void UnregisterTripEventListener (global::Com.Zenmefen.Navapp.ITripEventListener p0);
	}
}
