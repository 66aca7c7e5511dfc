using Android.Runtime;

namespace Com.Zenmefen.Navapp {
	// Metadata.xml XPath interface reference: path="/api/package[@name='com.zenmefen.navapp']/interface[@name='LocationManager.DisplayLocationListener']"
	[Register ("com/zenmefen/navapp/LocationManager$DisplayLocationListener", "", "Com.Zenmefen.Navapp.ILocationManagerDisplayLocationListenerInvoker")]
	public interface ILocationManagerDisplayLocationListener : global::Com.Zenmefen.Navapp.Internals.ICallback {

		// Metadata.xml XPath method reference: path="/api/package[@name='com.zenmefen.navapp']/interface[@name='LocationManager.DisplayLocationListener']/method[@name='onDisplayLocationResult' and count(parameter)=1 and parameter[1][@type='com.zenmefen.navapp.LocationManager.DisplayLocationResult']]"
		[Register ("onDisplayLocationResult", "(Lcom/zenmefen/navapp/LocationManager$DisplayLocationResult;)V", "GetOnDisplayLocationResult_Lcom_zenmefen_navapp_LocationManager_DisplayLocationResult_Handler:Com.Zenmefen.Navapp.ILocationManagerDisplayLocationListenerInvoker, LandaZa")]
		void OnDisplayLocationResult (global::Com.Zenmefen.Navapp.LocationManagerDisplayLocationResult p0);
	}
}
