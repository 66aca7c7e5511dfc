using System;
using Android.Runtime;

namespace Com.Zenmefen.Navapp
{
	// Metadata.xml XPath interface reference: path="/api/package[@name='com.zenmefen.navapp']/interface[@name='TripManager']"
	[Register ("com/zenmefen/navapp/TripManager", "", "Com.Zenmefen.Navapp.ITripManagerInvoker")]
	public interface ITripManager : IJavaObject
	{

		// Metadata.xml XPath method reference: path="/api/package[@name='com.zenmefen.navapp']/interface[@name='TripManager']/method[@name='cancelTrip' and count(parameter)=2 and parameter[1][@type='com.zenmefen.navapp.Trip'] and parameter[2][@type='com.zenmefen.navapp.Trip.PlanListener']]"
		[Register ("cancelTrip", "(Lcom/zenmefen/navapp/Trip;Lcom/zenmefen/navapp/Trip$PlanListener;)V", "GetCancelTrip_Lcom_zenmefen_navapp_Trip_Lcom_zenmefen_navapp_Trip_PlanListener_Handler:Com.Zenmefen.Navapp.ITripManagerInvoker, ZenmeFenNavAppClient")]
		void CancelTrip (global::Com.Zenmefen.Navapp.ITrip p0, global::Com.Zenmefen.Navapp.ITripPlanListener p1);

		// Metadata.xml XPath method reference: path="/api/package[@name='com.zenmefen.navapp']/interface[@name='TripManager']/method[@name='clearAlternativeSpeedLimit' and count(parameter)=1 and parameter[1][@type='com.zenmefen.navapp.Trip.AlternativeSpeedLimitListener']]"
		[Register ("clearAlternativeSpeedLimit", "(Lcom/zenmefen/navapp/Trip$AlternativeSpeedLimitListener;)V", "GetClearAlternativeSpeedLimit_Lcom_zenmefen_navapp_Trip_AlternativeSpeedLimitListener_Handler:Com.Zenmefen.Navapp.ITripManagerInvoker, ZenmeFenNavAppClient")]
		void ClearAlternativeSpeedLimit (global::Com.Zenmefen.Navapp.ITripAlternativeSpeedLimitListener p0);

		// Metadata.xml XPath method reference: path="/api/package[@name='com.zenmefen.navapp']/interface[@name='TripManager']/method[@name='getActiveTrip' and count(parameter)=1 and parameter[1][@type='com.zenmefen.navapp.Trip.Listener']]"
		[Register ("getActiveTrip", "(Lcom/zenmefen/navapp/Trip$Listener;)V", "GetGetActiveTrip_Lcom_zenmefen_navapp_Trip_Listener_Handler:Com.Zenmefen.Navapp.ITripManagerInvoker, ZenmeFenNavAppClient")]
		void GetActiveTrip (global::Com.Zenmefen.Navapp.ITripListener p0);

		// Metadata.xml XPath method reference: path="/api/package[@name='com.zenmefen.navapp']/interface[@name='TripManager']/method[@name='getDestination' and count(parameter)=2 and parameter[1][@type='com.zenmefen.navapp.Trip'] and parameter[2][@type='com.zenmefen.navapp.Routeable.Listener']]"
		[Register ("getDestination", "(Lcom/zenmefen/navapp/Trip;Lcom/zenmefen/navapp/Routeable$Listener;)V", "GetGetDestination_Lcom_zenmefen_navapp_Trip_Lcom_zenmefen_navapp_Routeable_Listener_Handler:Com.Zenmefen.Navapp.ITripManagerInvoker, ZenmeFenNavAppClient")]
		void GetDestination (global::Com.Zenmefen.Navapp.ITrip p0, global::Com.Zenmefen.Navapp.IRouteableListener p1);

		// Metadata.xml XPath method reference: path="/api/package[@name='com.zenmefen.navapp']/interface[@name='TripManager']/method[@name='getWaypointEta' and count(parameter)=3 and parameter[1][@type='com.zenmefen.navapp.Trip'] and parameter[2][@type='com.zenmefen.navapp.Routeable'] and parameter[3][@type='com.zenmefen.navapp.Trip.EtaListener']]"
		[Register ("getWaypointEta", "(Lcom/zenmefen/navapp/Trip;Lcom/zenmefen/navapp/Routeable;Lcom/zenmefen/navapp/Trip$EtaListener;)V", "GetGetWaypointEta_Lcom_zenmefen_navapp_Trip_Lcom_zenmefen_navapp_Routeable_Lcom_zenmefen_navapp_Trip_EtaListener_Handler:Com.Zenmefen.Navapp.ITripManagerInvoker, ZenmeFenNavAppClient")]
		void GetWaypointEta (global::Com.Zenmefen.Navapp.ITrip p0, global::Com.Zenmefen.Navapp.IRouteable p1, global::Com.Zenmefen.Navapp.ITripEtaListener p2);

		// Metadata.xml XPath method reference: path="/api/package[@name='com.zenmefen.navapp']/interface[@name='TripManager']/method[@name='getWaypoints' and count(parameter)=2 and parameter[1][@type='com.zenmefen.navapp.Trip'] and parameter[2][@type='com.zenmefen.navapp.Trip.WaypointsListListener']]"
		[Register ("getWaypoints", "(Lcom/zenmefen/navapp/Trip;Lcom/zenmefen/navapp/Trip$WaypointsListListener;)V", "GetGetWaypoints_Lcom_zenmefen_navapp_Trip_Lcom_zenmefen_navapp_Trip_WaypointsListListener_Handler:Com.Zenmefen.Navapp.ITripManagerInvoker, ZenmeFenNavAppClient")]
		void GetWaypoints (global::Com.Zenmefen.Navapp.ITrip p0, global::Com.Zenmefen.Navapp.ITripWaypointsListListener p1);

		// Metadata.xml XPath method reference: path="/api/package[@name='com.zenmefen.navapp']/interface[@name='TripManager']/method[@name='planTrip' and count(parameter)=2 and parameter[1][@type='com.zenmefen.navapp.Routeable'] and parameter[2][@type='com.zenmefen.navapp.Trip.PlanListener']]"
		[Register ("planTrip", "(Lcom/zenmefen/navapp/Routeable;Lcom/zenmefen/navapp/Trip$PlanListener;)V", "GetPlanTrip_Lcom_zenmefen_navapp_Routeable_Lcom_zenmefen_navapp_Trip_PlanListener_Handler:Com.Zenmefen.Navapp.ITripManagerInvoker, ZenmeFenNavAppClient")]
		void PlanTrip (global::Com.Zenmefen.Navapp.IRouteable p0, global::Com.Zenmefen.Navapp.ITripPlanListener p1);

		// Metadata.xml XPath method reference: path="/api/package[@name='com.zenmefen.navapp']/interface[@name='TripManager']/method[@name='planTrip' and count(parameter)=3 and parameter[1][@type='com.zenmefen.navapp.Routeable'] and parameter[2][@type='java.util.List&lt;com.zenmefen.navapp.Routeable&gt;'] and parameter[3][@type='com.zenmefen.navapp.Trip.PlanListener']]"
		[Register ("planTrip", "(Lcom/zenmefen/navapp/Routeable;Ljava/util/List;Lcom/zenmefen/navapp/Trip$PlanListener;)V", "GetPlanTrip_Lcom_zenmefen_navapp_Routeable_Ljava_util_List_Lcom_zenmefen_navapp_Trip_PlanListener_Handler:Com.Zenmefen.Navapp.ITripManagerInvoker, ZenmeFenNavAppClient")]
		void PlanTrip (global::Com.Zenmefen.Navapp.IRouteable p0, global::System.Collections.Generic.IList<global::Com.Zenmefen.Navapp.IRouteable> p1, global::Com.Zenmefen.Navapp.ITripPlanListener p2);

		// Metadata.xml XPath method reference: path="/api/package[@name='com.zenmefen.navapp']/interface[@name='TripManager']/method[@name='planTrip' and count(parameter)=4 and parameter[1][@type='com.zenmefen.navapp.Routeable'] and parameter[2][@type='java.util.List&lt;com.zenmefen.navapp.Routeable&gt;'] and parameter[3][@type='org.json.JSONObject'] and parameter[4][@type='com.zenmefen.navapp.Trip.PlanListener']]"
		[Register ("planTrip", "(Lcom/zenmefen/navapp/Routeable;Ljava/util/List;Lorg/json/JSONObject;Lcom/zenmefen/navapp/Trip$PlanListener;)V", "GetPlanTrip_Lcom_zenmefen_navapp_Routeable_Ljava_util_List_Lorg_json_JSONObject_Lcom_zenmefen_navapp_Trip_PlanListener_Handler:Com.Zenmefen.Navapp.ITripManagerInvoker, ZenmeFenNavAppClient")]
		void PlanTrip (global::Com.Zenmefen.Navapp.IRouteable p0, global::System.Collections.Generic.IList<global::Com.Zenmefen.Navapp.IRouteable> p1, global::Org.Json.JSONObject p2, global::Com.Zenmefen.Navapp.ITripPlanListener p3);

		// Metadata.xml XPath method reference: path="/api/package[@name='com.zenmefen.navapp']/interface[@name='TripManager']/method[@name='planTrip' and count(parameter)=3 and parameter[1][@type='com.zenmefen.navapp.Track'] and parameter[2][@type='org.json.JSONObject'] and parameter[3][@type='com.zenmefen.navapp.Trip.PlanListener']]"
		[Register ("planTrip", "(Lcom/zenmefen/navapp/Track;Lorg/json/JSONObject;Lcom/zenmefen/navapp/Trip$PlanListener;)V", "GetPlanTrip_Lcom_zenmefen_navapp_Track_Lorg_json_JSONObject_Lcom_zenmefen_navapp_Trip_PlanListener_Handler:Com.Zenmefen.Navapp.ITripManagerInvoker, ZenmeFenNavAppClient")]
		void PlanTrip (global::Com.Zenmefen.Navapp.ITrack p0, global::Org.Json.JSONObject p1, global::Com.Zenmefen.Navapp.ITripPlanListener p2);

		// Metadata.xml XPath method reference: path="/api/package[@name='com.zenmefen.navapp']/interface[@name='TripManager']/method[@name='registerTripListener' and count(parameter)=1 and parameter[1][@type='com.zenmefen.navapp.Trip.Listener']]"
		[Register ("registerTripListener", "(Lcom/zenmefen/navapp/Trip$Listener;)V", "GetRegisterTripListener_Lcom_zenmefen_navapp_Trip_Listener_Handler:Com.Zenmefen.Navapp.ITripManagerInvoker, ZenmeFenNavAppClient")]
		void RegisterTripListener (global::Com.Zenmefen.Navapp.ITripListener p0);

		// Metadata.xml XPath method reference: path="/api/package[@name='com.zenmefen.navapp']/interface[@name='TripManager']/method[@name='registerTripProgressListener' and count(parameter)=1 and parameter[1][@type='com.zenmefen.navapp.Trip.ProgressListener']]"
		[Register ("registerTripProgressListener", "(Lcom/zenmefen/navapp/Trip$ProgressListener;)V", "GetRegisterTripProgressListener_Lcom_zenmefen_navapp_Trip_ProgressListener_Handler:Com.Zenmefen.Navapp.ITripManagerInvoker, ZenmeFenNavAppClient")]
		void RegisterTripProgressListener (global::Com.Zenmefen.Navapp.ITripProgressListener p0);

		// Metadata.xml XPath method reference: path="/api/package[@name='com.zenmefen.navapp']/interface[@name='TripManager']/method[@name='registerWaypointsArrivalListener' and count(parameter)=1 and parameter[1][@type='com.zenmefen.navapp.Trip.InfoListener']]"
		[Register ("registerWaypointsArrivalListener", "(Lcom/zenmefen/navapp/Trip$InfoListener;)V", "GetRegisterWaypointsArrivalListener_Lcom_zenmefen_navapp_Trip_InfoListener_Handler:Com.Zenmefen.Navapp.ITripManagerInvoker, ZenmeFenNavAppClient")]
		void RegisterWaypointsArrivalListener (global::Com.Zenmefen.Navapp.ITripInfoListener p0);

		// Metadata.xml XPath method reference: path="/api/package[@name='com.zenmefen.navapp']/interface[@name='TripManager']/method[@name='registerWaypointsEtaChangeListener' and count(parameter)=2 and parameter[1][@type='com.zenmefen.navapp.Trip'] and parameter[2][@type='com.zenmefen.navapp.Trip.InfoListener']]"
		[Register ("registerWaypointsEtaChangeListener", "(Lcom/zenmefen/navapp/Trip;Lcom/zenmefen/navapp/Trip$InfoListener;)V", "GetRegisterWaypointsEtaChangeListener_Lcom_zenmefen_navapp_Trip_Lcom_zenmefen_navapp_Trip_InfoListener_Handler:Com.Zenmefen.Navapp.ITripManagerInvoker, ZenmeFenNavAppClient")]
		void RegisterWaypointsEtaChangeListener (global::Com.Zenmefen.Navapp.ITrip p0, global::Com.Zenmefen.Navapp.ITripInfoListener p1);

		// Metadata.xml XPath method reference: path="/api/package[@name='com.zenmefen.navapp']/interface[@name='TripManager']/method[@name='setAlternativeSpeedLimit' and count(parameter)=5 and parameter[1][@type='int'] and parameter[2][@type='java.lang.String'] and parameter[3][@type='com.zenmefen.navapp.Trip.SpeedShieldShape'] and parameter[4][@type='com.zenmefen.navapp.Trip.SpeedShieldLuminance'] and parameter[5][@type='com.zenmefen.navapp.Trip.AlternativeSpeedLimitListener']]"
		[Register ("setAlternativeSpeedLimit", "(ILjava/lang/String;Lcom/zenmefen/navapp/Trip$SpeedShieldShape;Lcom/zenmefen/navapp/Trip$SpeedShieldLuminance;Lcom/zenmefen/navapp/Trip$AlternativeSpeedLimitListener;)V", "GetSetAlternativeSpeedLimit_ILjava_lang_String_Lcom_zenmefen_navapp_Trip_SpeedShieldShape_Lcom_zenmefen_navapp_Trip_SpeedShieldLuminance_Lcom_zenmefen_navapp_Trip_AlternativeSpeedLimitListener_Handler:Com.Zenmefen.Navapp.ITripManagerInvoker, ZenmeFenNavAppClient")]
		void SetAlternativeSpeedLimit (int p0, string p1, global::Com.Zenmefen.Navapp.TripSpeedShieldShape p2, global::Com.Zenmefen.Navapp.TripSpeedShieldLuminance p3, global::Com.Zenmefen.Navapp.ITripAlternativeSpeedLimitListener p4);

		// Metadata.xml XPath method reference: path="/api/package[@name='com.zenmefen.navapp']/interface[@name='TripManager']/method[@name='unregisterTripListener' and count(parameter)=1 and parameter[1][@type='com.zenmefen.navapp.Trip.Listener']]"
		[Register ("unregisterTripListener", "(Lcom/zenmefen/navapp/Trip$Listener;)V", "GetUnregisterTripListener_Lcom_zenmefen_navapp_Trip_Listener_Handler:Com.Zenmefen.Navapp.ITripManagerInvoker, ZenmeFenNavAppClient")]
		void UnregisterTripListener (global::Com.Zenmefen.Navapp.ITripListener p0);

		// Metadata.xml XPath method reference: path="/api/package[@name='com.zenmefen.navapp']/interface[@name='TripManager']/method[@name='unregisterTripProgressListener' and count(parameter)=1 and parameter[1][@type='com.zenmefen.navapp.Trip.ProgressListener']]"
		[Register ("unregisterTripProgressListener", "(Lcom/zenmefen/navapp/Trip$ProgressListener;)V", "GetUnregisterTripProgressListener_Lcom_zenmefen_navapp_Trip_ProgressListener_Handler:Com.Zenmefen.Navapp.ITripManagerInvoker, ZenmeFenNavAppClient")]
		void UnregisterTripProgressListener (global::Com.Zenmefen.Navapp.ITripProgressListener p0);

		// Metadata.xml XPath method reference: path="/api/package[@name='com.zenmefen.navapp']/interface[@name='TripManager']/method[@name='unregisterWaypointsArrivalListener' and count(parameter)=1 and parameter[1][@type='com.zenmefen.navapp.Trip.InfoListener']]"
		[Register ("unregisterWaypointsArrivalListener", "(Lcom/zenmefen/navapp/Trip$InfoListener;)V", "GetUnregisterWaypointsArrivalListener_Lcom_zenmefen_navapp_Trip_InfoListener_Handler:Com.Zenmefen.Navapp.ITripManagerInvoker, ZenmeFenNavAppClient")]
		void UnregisterWaypointsArrivalListener (global::Com.Zenmefen.Navapp.ITripInfoListener p0);

		// Metadata.xml XPath method reference: path="/api/package[@name='com.zenmefen.navapp']/interface[@name='TripManager']/method[@name='unregisterWaypointsEtaChangeListener' and count(parameter)=1 and parameter[1][@type='com.zenmefen.navapp.Trip.InfoListener']]"
		[Register ("unregisterWaypointsEtaChangeListener", "(Lcom/zenmefen/navapp/Trip$InfoListener;)V", "GetUnregisterWaypointsEtaChangeListener_Lcom_zenmefen_navapp_Trip_InfoListener_Handler:Com.Zenmefen.Navapp.ITripManagerInvoker, ZenmeFenNavAppClient")]
		void UnregisterWaypointsEtaChangeListener (global::Com.Zenmefen.Navapp.ITripInfoListener p0);
	}
}
