/*
 * Exposes the Java Address interface to C#, so managed code reads an address as an org.json
 * JSONObject; it extends IData.
 */
using Android.Runtime;

namespace Com.Zenmefen.Navapp {
	// Metadata.xml XPath interface reference: path="/api/package[@name='com.zenmefen.navapp']/interface[@name='Address']"
	[Register ("com/zenmefen/navapp/Address", "", "Com.Zenmefen.Navapp.IAddressInvoker")]
	public interface IAddress : global::Com.Zenmefen.Navapp.Internals.IData {

		// Metadata.xml XPath method reference: path="/api/package[@name='com.zenmefen.navapp']/interface[@name='Address']/method[@name='getAddress' and count(parameter)=0]"
		global::Org.Json.JSONObject Address {
			// Binds to Java getAddress, a no-argument call returning a JSONObject; the handler
			// lookup resolves through IAddressInvoker.
			[Register ("getAddress", "()Lorg/json/JSONObject;", "GetGetAddressHandler:Com.Zenmefen.Navapp.IAddressInvoker, LandaZa")] get;
		}
	}
}
