using Android.Runtime;

namespace Com.Zenmefen.Navapp {
	// Metadata.xml XPath interface reference: path="/api/package[@name='com.zenmefen.navapp']/interface[@name='Routeable.Listener']"
	[Register ("com/zenmefen/navapp/Routeable$Listener", "", "Com.Zenmefen.Navapp.IRouteableListenerInvoker")]
	public interface IRouteableListener : global::Com.Zenmefen.Navapp.Internals.ICallback {

		// Metadata.xml XPath method reference: path="/api/package[@name='com.zenmefen.navapp']/interface[@name='Routeable.Listener']/method[@name='onRoutable' and count(parameter)=1 and parameter[1][@type='com.zenmefen.navapp.Routeable']]"
		[Register ("onRoutable", "(Lcom/zenmefen/navapp/Routeable;)V", "GetOnRoutable_Lcom_zenmefen_navapp_Routeable_Handler:Com.Zenmefen.Navapp.IRouteableListenerInvoker, LandaZa")]
		void OnRoutable (global::Com.Zenmefen.Navapp.IRouteable p0);
	}
}
