using Android.Runtime;

namespace Com.Zenmefen.Navapp {
	// Metadata.xml XPath interface reference: path="/api/package[@name='com.zenmefen.navapp']/interface[@name='MapInfo.Listener']"
	[Register ("com/zenmefen/navapp/MapInfo$Listener", "", "Com.Zenmefen.Navapp.IMapInfoListenerInvoker")]
	public interface IMapInfoListener : global::Com.Zenmefen.Navapp.Internals.ICallback {

		// Metadata.xml XPath method reference: path="/api/package[@name='com.zenmefen.navapp']/interface[@name='MapInfo.Listener']/method[@name='onMapInfo' and count(parameter)=1 and parameter[1][@type='com.zenmefen.navapp.MapInfo']]"
		[Register ("onMapInfo", "(Lcom/zenmefen/navapp/MapInfo;)V", "GetOnMapInfo_Lcom_zenmefen_navapp_MapInfo_Handler:Com.Zenmefen.Navapp.IMapInfoListenerInvoker, LandaZa")]
		void OnMapInfo (global::Com.Zenmefen.Navapp.IMapInfo p0);
	}
}
