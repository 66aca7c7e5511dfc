/*
 * Exposes the Java MapInfo interface to C#; it extends IData, and its only member hands back map
 * information as a JSONObject.
 */
using Android.Runtime;

namespace Com.Zenmefen.Navapp {
	// Metadata.xml XPath interface reference: path="/api/package[@name='com.zenmefen.navapp']/interface[@name='MapInfo']"
	[Register ("com/zenmefen/navapp/MapInfo", "", "Com.Zenmefen.Navapp.IMapInfoInvoker")]
	public interface IMapInfo : global::Com.Zenmefen.Navapp.Internals.IData {

		// Metadata.xml XPath method reference: path="/api/package[@name='com.zenmefen.navapp']/interface[@name='MapInfo']/method[@name='getMapInfo' and count(parameter)=0]"
		global::Org.Json.JSONObject MapInfo {
			// Maps to Java getMapInfo, which takes no arguments and returns a JSONObject; the
			// callback handler is looked up on IMapInfoInvoker.
			[Register ("getMapInfo", "()Lorg/json/JSONObject;", "GetGetMapInfoHandler:Com.Zenmefen.Navapp.IMapInfoInvoker, LandaZa")] get;
		}
	}
}
