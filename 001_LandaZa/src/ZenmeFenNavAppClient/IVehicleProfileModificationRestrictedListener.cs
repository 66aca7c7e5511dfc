using Android.Runtime;

namespace Com.Zenmefen.Navapp
{
	// Metadata.xml XPath interface reference: path="/api/package[@name='com.zenmefen.navapp']/interface[@name='VehicleProfileModificationRestrictedListener']"
	[Register ("com/zenmefen/navapp/VehicleProfileModificationRestrictedListener", "", "Com.Zenmefen.Navapp.IVehicleProfileModificationRestrictedListenerInvoker")]
	public interface IVehicleProfileModificationRestrictedListener : global::Com.Zenmefen.Navapp.Internals.ICallback
	{
		// Metadata.xml XPath method reference: path="/api/package[@name='com.zenmefen.navapp']/interface[@name='VehicleProfileModificationRestrictedListener']/method[@name='onVehicleProfileModificationRestricted' and count(parameter)=1 and parameter[1][@type='boolean']]"
		[Register ("onVehicleProfileModificationRestricted", "(Z)V", "GetOnVehicleProfileModificationRestricted_ZHandler:Com.Zenmefen.Navapp.IVehicleProfileModificationRestrictedListenerInvoker, ZenmeFenNavAppClient")]
		void OnVehicleProfileModificationRestricted (bool p0);
	}
}
