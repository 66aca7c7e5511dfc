using Android.Runtime;

namespace Com.Zenmefen.Navapp
{
	// Metadata.xml XPath interface reference: path="/api/package[@name='com.zenmefen.navapp']/interface[@name='VehicleProfile.Listener']"
	[Register ("com/zenmefen/navapp/VehicleProfile$Listener", "", "Com.Zenmefen.Navapp.IVehicleProfileListenerInvoker")]
	public interface IVehicleProfileListener : global::Com.Zenmefen.Navapp.Internals.ICallback
	{
		// Metadata.xml XPath method reference: path="/api/package[@name='com.zenmefen.navapp']/interface[@name='VehicleProfile.Listener']/method[@name='onError' and count(parameter)=1 and parameter[1][@type='com.zenmefen.navapp.VehicleProfile.Error']]"
		[Register ("onError", "(Lcom/zenmefen/navapp/VehicleProfile$Error;)V", "GetOnError_Lcom_zenmefen_navapp_VehicleProfile_Error_Handler:Com.Zenmefen.Navapp.IVehicleProfileListenerInvoker, ZenmeFenNavAppClient")]
		void OnError (global::Com.Zenmefen.Navapp.VehicleProfileError p0);

		// Metadata.xml XPath method reference: path="/api/package[@name='com.zenmefen.navapp']/interface[@name='VehicleProfile.Listener']/method[@name='onInfo' and count(parameter)=1 and parameter[1][@type='com.zenmefen.navapp.VehicleProfile']]"
		[Register ("onInfo", "(Lcom/zenmefen/navapp/VehicleProfile;)V", "GetOnInfo_Lcom_zenmefen_navapp_VehicleProfile_Handler:Com.Zenmefen.Navapp.IVehicleProfileListenerInvoker, ZenmeFenNavAppClient")]
		void OnInfo (global::Com.Zenmefen.Navapp.IVehicleProfile p0);
	}
}
