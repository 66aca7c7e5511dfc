using Android.Runtime;

namespace Com.Zenmefen.Navapp
{
	// Metadata.xml XPath interface reference: path="/api/package[@name='com.zenmefen.navapp']/interface[@name='TripEvent']"
	[Register ("com/zenmefen/navapp/TripEvent", "", "Com.Zenmefen.Navapp.ITripEventInvoker")]
	public interface ITripEvent : global::Com.Zenmefen.Navapp.Internals.IData
	{

		/// <summary>
		/// The name and signature in Register must match the Java getAttributes method, or the Java
		/// method cannot be found when the property is read.
		/// </summary>
		global::Org.Json.JSONObject Attributes {
			// Metadata.xml XPath method reference: path="/api/package[@name='com.zenmefen.navapp']/interface[@name='TripEvent']/method[@name='getAttributes' and count(parameter)=0]"
			[Register ("getAttributes", "()Lorg/json/JSONObject;", "GetGetAttributesHandler:Com.Zenmefen.Navapp.ITripEventInvoker, ZenmeFenNavAppClient")]
			get;
		}

		int Length {
			// Metadata.xml XPath method reference: path="/api/package[@name='com.zenmefen.navapp']/interface[@name='TripEvent']/method[@name='getLength' and count(parameter)=0]"
			[Register ("getLength", "()I", "GetGetLengthHandler:Com.Zenmefen.Navapp.ITripEventInvoker, ZenmeFenNavAppClient")]
			get;
		}

		/// <summary>
		/// This reads getOffset, also a Java int per ()I.
		/// </summary>
		int Offset {
			// Metadata.xml XPath method reference: path="/api/package[@name='com.zenmefen.navapp']/interface[@name='TripEvent']/method[@name='getOffset' and count(parameter)=0]"
			[Register ("getOffset", "()I", "GetGetOffsetHandler:Com.Zenmefen.Navapp.ITripEventInvoker, ZenmeFenNavAppClient")]
			get;
		}
		
	}
}
