using Android.Runtime;

namespace Com.Zenmefen.Navapp {
	// Metadata.xml XPath interface reference: path="/api/package[@name='com.zenmefen.navapp']/interface[@name='NavAppClient']"
	[Register ("com/zenmefen/navapp/NavAppClient", "", "Com.Zenmefen.Navapp.INavAppClientInvoker")]
	public interface INavAppClient : IJavaObject {

		// Metadata.xml XPath method reference: path="/api/package[@name='com.zenmefen.navapp']/interface[@name='NavAppClient']/method[@name='close' and count(parameter)=0]"
		[Register ("close", "()V", "GetCloseHandler:Com.Zenmefen.Navapp.INavAppClientInvoker, LandaZa")]
		void Close ();

		// Metadata.xml XPath method reference: path="/api/package[@name='com.zenmefen.navapp']/interface[@name='NavAppClient']/method[@name='getDebug' and count(parameter)=0]"
		global::Com.Zenmefen.Navapp.IDebug Debug {
			// Each getter below maps a Java getX method to a read-only property. JNI finds the
			// method by name plus signature, so "()Lcom/zenmefen/navapp/Debug;" must match the
			// Java return type exactly or the lookup fails at runtime.
			[Register ("getDebug", "()Lcom/zenmefen/navapp/Debug;", "GetGetDebugHandler:Com.Zenmefen.Navapp.INavAppClientInvoker, LandaZa")] get;
		}

		// Metadata.xml XPath method reference: path="/api/package[@name='com.zenmefen.navapp']/interface[@name='NavAppClient']/method[@name='getGeoCoder' and count(parameter)=0]"
		global::Com.Zenmefen.Navapp.IGeoCoder GeoCoder {
			// The handler name before the comma must resolve on INavAppClientInvoker in assembly
			// LandaZa, or calls through this property cannot be routed.
			[Register ("getGeoCoder", "()Lcom/zenmefen/navapp/GeoCoder;", "GetGetGeoCoderHandler:Com.Zenmefen.Navapp.INavAppClientInvoker, LandaZa")] get;
		}

		// Metadata.xml XPath method reference: path="/api/package[@name='com.zenmefen.navapp']/interface[@name='NavAppClient']/method[@name='getLocationManager' and count(parameter)=0]"
		global::Com.Zenmefen.Navapp.ILocationManager LocationManager {
			// The C# property type ILocationManager and the return class in the signature must
			// name the same Java type.
			[Register ("getLocationManager", "()Lcom/zenmefen/navapp/LocationManager;", "GetGetLocationManagerHandler:Com.Zenmefen.Navapp.INavAppClientInvoker, LandaZa")] get;
		}

		// Metadata.xml XPath method reference: path="/api/package[@name='com.zenmefen.navapp']/interface[@name='NavAppClient']/method[@name='getTripEventManager' and count(parameter)=0]"
		global::Com.Zenmefen.Navapp.ITripEventManager TripEventManager {
			// If the Java return class changes, the property type and this signature string have
			// to be updated together.
			[Register ("getTripEventManager", "()Lcom/zenmefen/navapp/TripEventManager;", "GetGetTripEventManagerHandler:Com.Zenmefen.Navapp.INavAppClientInvoker, LandaZa")] get;
		}

		// Metadata.xml XPath method reference: path="/api/package[@name='com.zenmefen.navapp']/interface[@name='NavAppClient']/method[@name='getTripManager' and count(parameter)=0]"
		global::Com.Zenmefen.Navapp.ITripManager TripManager {
			// There are no arguments, so the signature opens with "()". Any Java parameter added
			// would need its descriptor inside the parentheses.
			[Register ("getTripManager", "()Lcom/zenmefen/navapp/TripManager;", "GetGetTripManagerHandler:Com.Zenmefen.Navapp.INavAppClientInvoker, LandaZa")] get;
		}

		// Metadata.xml XPath method reference: path="/api/package[@name='com.zenmefen.navapp']/interface[@name='NavAppClient']/method[@name='getUtils' and count(parameter)=0]"
		global::Com.Zenmefen.Navapp.IUtils Utils {
			// JNI looks up the Register name getUtils, not the C# name Utils, so renaming the
			// property does not affect the binding.
			[Register ("getUtils", "()Lcom/zenmefen/navapp/Utils;", "GetGetUtilsHandler:Com.Zenmefen.Navapp.INavAppClientInvoker, LandaZa")] get;
		}

		// Metadata.xml XPath method reference: path="/api/package[@name='com.zenmefen.navapp']/interface[@name='NavAppClient']/method[@name='makeNetworkType' and count(parameter)=0]"
		[Register ("makeNetworkType", "()Lcom/zenmefen/navapp/NDSMapUpdateNetworkType;", "GetMakeNetworkTypeHandler:Com.Zenmefen.Navapp.INavAppClientInvoker, LandaZa")]
		global::Com.Zenmefen.Navapp.INDSMapUpdateNetworkType MakeNetworkType ();

		// Metadata.xml XPath method reference: path="/api/package[@name='com.zenmefen.navapp']/interface[@name='NavAppClient']/method[@name='makeRouteable' and count(parameter)=2 and parameter[1][@type='double'] and parameter[2][@type='double']]"
		[Register ("makeRouteable", "(DD)Lcom/zenmefen/navapp/Routeable;", "GetMakeRouteable_DDHandler:Com.Zenmefen.Navapp.INavAppClientInvoker, LandaZa")]
		global::Com.Zenmefen.Navapp.IRouteable MakeRouteable (double p0, double p1);

		// Metadata.xml XPath method reference: path="/api/package[@name='com.zenmefen.navapp']/interface[@name='NavAppClient']/method[@name='makeTrack' and count(parameter)=0]"
		[Register ("makeTrack", "()Lcom/zenmefen/navapp/Track;", "GetMakeTrackHandler:Com.Zenmefen.Navapp.INavAppClientInvoker, LandaZa")]
		global::Com.Zenmefen.Navapp.ITrack MakeTrack ();

		// Metadata.xml XPath method reference: path="/api/package[@name='com.zenmefen.navapp']/interface[@name='NavAppClient']/method[@name='makeVehicleProfile' and count(parameter)=0]"
		[Register ("makeVehicleProfile", "()Lcom/zenmefen/navapp/VehicleProfile;", "GetMakeVehicleProfileHandler:Com.Zenmefen.Navapp.INavAppClientInvoker, LandaZa")]
		global::Com.Zenmefen.Navapp.IVehicleProfile MakeVehicleProfile ();
	}
}
