/*
 * Exposes the Java RouteableInfo interface, which adds a Routeable getter on top of IInfo, so it
 * inherits the typed attribute get and set methods.
 */
using Android.Runtime;

namespace Com.Zenmefen.Navapp {
	// Metadata.xml XPath interface reference: path="/api/package[@name='com.zenmefen.navapp']/interface[@name='RouteableInfo']"
	[Register ("com/zenmefen/navapp/RouteableInfo", "", "Com.Zenmefen.Navapp.IRouteableInfoInvoker")]
	public interface IRouteableInfo : global::Com.Zenmefen.Navapp.IInfo {

		// Metadata.xml XPath method reference: path="/api/package[@name='com.zenmefen.navapp']/interface[@name='RouteableInfo']/method[@name='getRouteable' and count(parameter)=0]"
		global::Com.Zenmefen.Navapp.IRouteable Routeable {
			// Maps to Java getRouteable, which takes no arguments and returns a Routeable; the
			// handler lookup goes through IRouteableInfoInvoker.
			[Register ("getRouteable", "()Lcom/zenmefen/navapp/Routeable;", "GetGetRouteableHandler:Com.Zenmefen.Navapp.IRouteableInfoInvoker, LandaZa")] get;
		}
	}
}
