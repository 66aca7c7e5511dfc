using Android.Runtime;

namespace Com.Zenmefen.Navapp {
	// Metadata.xml XPath interface reference: path="/api/package[@name='com.zenmefen.navapp']/interface[@name='Routeable']"
	[Register ("com/zenmefen/navapp/Routeable", "", "Com.Zenmefen.Navapp.IRouteableInvoker")]
	public interface IRouteable : global::Com.Zenmefen.Navapp.Internals.IData {

		// Metadata.xml XPath method reference: path="/api/package[@name='com.zenmefen.navapp']/interface[@name='Routeable']/method[@name='getAddress' and count(parameter)=0]"
		global::Com.Zenmefen.Navapp.IAddress Address {
			// Returns another peer interface, IAddress, not the JSONObject itself. Getting the
			// address JSON takes one more getter call.
			[Register ("getAddress", "()Lcom/zenmefen/navapp/Address;", "GetGetAddressHandler:Com.Zenmefen.Navapp.IRouteableInvoker, LandaZa")] get;
		}

		// Metadata.xml XPath method reference: path="/api/package[@name='com.zenmefen.navapp']/interface[@name='Routeable']/method[@name='getLatitude' and count(parameter)=0]"
		double Latitude {
			// "()D" is a Java double, returned as a C# double with no conversion.
			[Register ("getLatitude", "()D", "GetGetLatitudeHandler:Com.Zenmefen.Navapp.IRouteableInvoker, LandaZa")] get;
		}

		// Metadata.xml XPath method reference: path="/api/package[@name='com.zenmefen.navapp']/interface[@name='Routeable']/method[@name='getLongitude' and count(parameter)=0]"
		double Longitude {
			// Same form as Latitude. Keep the handler names distinct, since both live on
			// IRouteableInvoker.
			[Register ("getLongitude", "()D", "GetGetLongitudeHandler:Com.Zenmefen.Navapp.IRouteableInvoker, LandaZa")] get;
		}
	}
}
