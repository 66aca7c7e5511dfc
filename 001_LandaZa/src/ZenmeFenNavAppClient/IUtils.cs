using Android.Runtime;

namespace Com.Zenmefen.Navapp
{
	// Metadata.xml XPath interface reference: path="/api/package[@name='com.zenmefen.navapp']/interface[@name='Utils']"
	[Register ("com/zenmefen/navapp/Utils", "", "Com.Zenmefen.Navapp.IUtilsInvoker")]
	public interface IUtils : IJavaObject
	{

		// Metadata.xml XPath method reference: path="/api/package[@name='com.zenmefen.navapp']/interface[@name='Utils']/method[@name='getMapInfo' and count(parameter)=1 and parameter[1][@type='com.zenmefen.navapp.MapInfo.Listener']]"
		[Register ("getMapInfo", "(Lcom/zenmefen/navapp/MapInfo$Listener;)V", "GetGetMapInfo_Lcom_zenmefen_navapp_MapInfo_Listener_Handler:Com.Zenmefen.Navapp.IUtilsInvoker, ZenmeFenNavAppClient")]
		void GetMapInfo (global::Com.Zenmefen.Navapp.IMapInfoListener p0);

		// Metadata.xml XPath method reference: path="/api/package[@name='com.zenmefen.navapp']/interface[@name='Utils']/method[@name='getNDSMapUpdateNetworkTypes' and count(parameter)=1 and parameter[1][@type='com.zenmefen.navapp.NDSMapUpdateNetworkType.Listener']]"
		[Register ("getNDSMapUpdateNetworkTypes", "(Lcom/zenmefen/navapp/NDSMapUpdateNetworkType$Listener;)V", "GetGetNDSMapUpdateNetworkTypes_Lcom_zenmefen_navapp_NDSMapUpdateNetworkType_Listener_Handler:Com.Zenmefen.Navapp.IUtilsInvoker, ZenmeFenNavAppClient")]
		void GetNDSMapUpdateNetworkTypes (global::Com.Zenmefen.Navapp.INDSMapUpdateNetworkTypeListener p0);

		// Metadata.xml XPath method reference: path="/api/package[@name='com.zenmefen.navapp']/interface[@name='Utils']/method[@name='getVehicleProfile' and count(parameter)=1 and parameter[1][@type='com.zenmefen.navapp.VehicleProfile.Listener']]"
		[Register ("getVehicleProfile", "(Lcom/zenmefen/navapp/VehicleProfile$Listener;)V", "GetGetVehicleProfile_Lcom_zenmefen_navapp_VehicleProfile_Listener_Handler:Com.Zenmefen.Navapp.IUtilsInvoker, ZenmeFenNavAppClient")]
		void GetVehicleProfile (global::Com.Zenmefen.Navapp.IVehicleProfileListener p0);

		// Metadata.xml XPath method reference: path="/api/package[@name='com.zenmefen.navapp']/interface[@name='Utils']/method[@name='isVehicleProfileModificationRestricted' and count(parameter)=1 and parameter[1][@type='com.zenmefen.navapp.VehicleProfileModificationRestrictedListener']]"
		[Register ("isVehicleProfileModificationRestricted", "(Lcom/zenmefen/navapp/VehicleProfileModificationRestrictedListener;)V", "GetIsVehicleProfileModificationRestricted_Lcom_zenmefen_navapp_VehicleProfileModificationRestrictedListener_Handler:Com.Zenmefen.Navapp.IUtilsInvoker, ZenmeFenNavAppClient")]
		void IsVehicleProfileModificationRestricted (global::Com.Zenmefen.Navapp.IVehicleProfileModificationRestrictedListener p0);

		// Metadata.xml XPath method reference: path="/api/package[@name='com.zenmefen.navapp']/interface[@name='Utils']/method[@name='setNDSMapUpdateNetworkTypes' and count(parameter)=2 and parameter[1][@type='com.zenmefen.navapp.NDSMapUpdateNetworkType'] and parameter[2][@type='com.zenmefen.navapp.NDSMapUpdateNetworkType.Listener']]"
		[Register ("setNDSMapUpdateNetworkTypes", "(Lcom/zenmefen/navapp/NDSMapUpdateNetworkType;Lcom/zenmefen/navapp/NDSMapUpdateNetworkType$Listener;)V", "GetSetNDSMapUpdateNetworkTypes_Lcom_zenmefen_navapp_NDSMapUpdateNetworkType_Lcom_zenmefen_navapp_NDSMapUpdateNetworkType_Listener_Handler:Com.Zenmefen.Navapp.IUtilsInvoker, ZenmeFenNavAppClient")]
		void SetNDSMapUpdateNetworkTypes (global::Com.Zenmefen.Navapp.INDSMapUpdateNetworkType p0, global::Com.Zenmefen.Navapp.INDSMapUpdateNetworkTypeListener p1);

		// Metadata.xml XPath method reference: path="/api/package[@name='com.zenmefen.navapp']/interface[@name='Utils']/method[@name='setVehicleProfile' and count(parameter)=2 and parameter[1][@type='com.zenmefen.navapp.VehicleProfile'] and parameter[2][@type='com.zenmefen.navapp.VehicleProfile.Listener']]"
		[Register ("setVehicleProfile", "(Lcom/zenmefen/navapp/VehicleProfile;Lcom/zenmefen/navapp/VehicleProfile$Listener;)V", "GetSetVehicleProfile_Lcom_zenmefen_navapp_VehicleProfile_Lcom_zenmefen_navapp_VehicleProfile_Listener_Handler:Com.Zenmefen.Navapp.IUtilsInvoker, ZenmeFenNavAppClient")]
		void SetVehicleProfile (global::Com.Zenmefen.Navapp.IVehicleProfile p0, global::Com.Zenmefen.Navapp.IVehicleProfileListener p1);

		// Metadata.xml XPath method reference: path="/api/package[@name='com.zenmefen.navapp']/interface[@name='Utils']/method[@name='setVehicleProfileModificationRestricted' and count(parameter)=2 and parameter[1][@type='boolean'] and parameter[2][@type='com.zenmefen.navapp.VehicleProfileModificationRestrictedListener']]"
		[Register ("setVehicleProfileModificationRestricted", "(ZLcom/zenmefen/navapp/VehicleProfileModificationRestrictedListener;)V", "GetSetVehicleProfileModificationRestricted_ZLcom_zenmefen_navapp_VehicleProfileModificationRestrictedListener_Handler:Com.Zenmefen.Navapp.IUtilsInvoker, ZenmeFenNavAppClient")]
		void SetVehicleProfileModificationRestricted (bool p0, global::Com.Zenmefen.Navapp.IVehicleProfileModificationRestrictedListener p1);
	}
}
