using Android.Runtime;

namespace Com.Zenmefen.Navapp {
	// Metadata.xml XPath interface reference: path="/api/package[@name='com.zenmefen.navapp']/interface[@name='Debug.TripDemoListener']"
	[Register ("com/zenmefen/navapp/Debug$TripDemoListener", "", "Com.Zenmefen.Navapp.IDebugTripDemoListenerInvoker")]
	public interface IDebugTripDemoListener : global::Com.Zenmefen.Navapp.Internals.ICallback {

		// Metadata.xml XPath method reference: path="/api/package[@name='com.zenmefen.navapp']/interface[@name='Debug.TripDemoListener']/method[@name='onTripDemoResult' and count(parameter)=1 and parameter[1][@type='com.zenmefen.navapp.Debug.TripDemoResult']]"
		[Register ("onTripDemoResult", "(Lcom/zenmefen/navapp/Debug$TripDemoResult;)V", "GetOnTripDemoResult_Lcom_zenmefen_navapp_Debug_TripDemoResult_Handler:Com.Zenmefen.Navapp.IDebugTripDemoListenerInvoker, LandaZa")]
		void OnTripDemoResult (global::Com.Zenmefen.Navapp.DebugTripDemoResult p0);
	}
}
