using Android.Runtime;

namespace Com.Zenmefen.Navapp
{
	// Metadata.xml XPath interface reference: path="/api/package[@name='com.zenmefen.navapp']/interface[@name='Trip.AlternativeSpeedLimitListener']"
	[Register ("com/zenmefen/navapp/Trip$AlternativeSpeedLimitListener", "", "Com.Zenmefen.Navapp.ITripAlternativeSpeedLimitListenerInvoker")]
	public interface ITripAlternativeSpeedLimitListener : global::Com.Zenmefen.Navapp.Internals.ICallback
	{
		// Metadata.xml XPath method reference: path="/api/package[@name='com.zenmefen.navapp']/interface[@name='Trip.AlternativeSpeedLimitListener']/method[@name='onTripSpeedLimitResult' and count(parameter)=1 and parameter[1][@type='com.zenmefen.navapp.Trip.SpeedLimitResult']]"
		[Register ("onTripSpeedLimitResult", "(Lcom/zenmefen/navapp/Trip$SpeedLimitResult;)V", "GetOnTripSpeedLimitResult_Lcom_zenmefen_navapp_Trip_SpeedLimitResult_Handler:Com.Zenmefen.Navapp.ITripAlternativeSpeedLimitListenerInvoker, ZenmeFenNavAppClient")]
		void OnTripSpeedLimitResult (global::Com.Zenmefen.Navapp.TripSpeedLimitResult p0);
	}
}
