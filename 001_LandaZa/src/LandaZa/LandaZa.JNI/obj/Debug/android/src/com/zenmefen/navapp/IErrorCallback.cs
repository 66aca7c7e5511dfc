using Android.Runtime;

namespace Com.Zenmefen.Navapp {
	// Metadata.xml XPath interface reference: path="/api/package[@name='com.zenmefen.navapp']/interface[@name='ErrorCallback']"
	[Register ("com/zenmefen/navapp/ErrorCallback", "", "Com.Zenmefen.Navapp.IErrorCallbackInvoker")]
	public interface IErrorCallback : global::Com.Zenmefen.Navapp.Internals.ICallback {

		// Metadata.xml XPath method reference: path="/api/package[@name='com.zenmefen.navapp']/interface[@name='ErrorCallback']/method[@name='onError' and count(parameter)=1 and parameter[1][@type='com.zenmefen.navapp.NavAppError']]"
		[Register ("onError", "(Lcom/zenmefen/navapp/NavAppError;)V", "GetOnError_Lcom_zenmefen_navapp_NavAppError_Handler:Com.Zenmefen.Navapp.IErrorCallbackInvoker, LandaZa")]
		void OnError (global::Com.Zenmefen.Navapp.INavAppError p0);
	}
}
