using System.Collections.Generic;
using Android.Runtime;

namespace Com.Zenmefen.Navapp {
	// Metadata.xml XPath interface reference: path="/api/package[@name='com.zenmefen.navapp']/interface[@name='Routeable.ListListener']"
	[Register ("com/zenmefen/navapp/Routeable$ListListener", "", "Com.Zenmefen.Navapp.IRouteableListListenerInvoker")]
	public interface IRouteableListListener : global::Com.Zenmefen.Navapp.Internals.ICallback {

		// Metadata.xml XPath method reference: path="/api/package[@name='com.zenmefen.navapp']/interface[@name='Routeable.ListListener']/method[@name='onRoutable' and count(parameter)=1 and parameter[1][@type='java.util.List&lt;com.zenmefen.navapp.Routeable&gt;']]"
		[Register ("onRoutable", "(Ljava/util/List;)V", "GetOnRoutable_Ljava_util_List_Handler:Com.Zenmefen.Navapp.IRouteableListListenerInvoker, LandaZa")]
		void OnRoutable (System.Collections.Generic.IList<global::Com.Zenmefen.Navapp.IRouteable> p0);
	}
}
