using Android.Runtime;

namespace Com.Zenmefen.Navapp {
	// Metadata.xml XPath interface reference: path="/api/package[@name='com.zenmefen.navapp']/interface[@name='Debug.CurrentLocationListener']"
	public partial interface IDebugCurrentLocationListener : global::Com.Zenmefen.Navapp.Internals.ICallback {

		// Metadata.xml XPath method reference: path="/api/package[@name='com.zenmefen.navapp']/interface[@name='Debug.CurrentLocationListener']/method[@name='onCurrentLocationResult' and count(parameter)=1 and parameter[1][@type='com.zenmefen.navapp.Debug.CurrentLocationResult']]"
		[Register ("onCurrentLocationResult", "(Lcom/zenmefen/navapp/Debug$CurrentLocationResult;)V", "GetOnCurrentLocationResult_Lcom_zenmefen_navapp_Debug_CurrentLocationResult_Handler:Com.Zenmefen.Navapp.IDebugCurrentLocationListenerInvoker, LandaZa")]
		void OnCurrentLocationResult (global::Com.Zenmefen.Navapp.DebugCurrentLocationResult p0);
	}
}
