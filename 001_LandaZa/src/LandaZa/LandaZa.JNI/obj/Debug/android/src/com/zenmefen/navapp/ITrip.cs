/*
 * Exposes the Java Trip interface to C# as an IData type whose one member gives the trip's
 * destination as an IRouteable.
 */
using Android.Runtime;

namespace Com.Zenmefen.Navapp {
	// Metadata.xml XPath interface reference: path="/api/package[@name='com.zenmefen.navapp']/interface[@name='Trip']"
	[Register ("com/zenmefen/navapp/Trip", "", "Com.Zenmefen.Navapp.ITripInvoker")]
	public interface ITrip : global::Com.Zenmefen.Navapp.Internals.IData {

		// Metadata.xml XPath method reference: path="/api/package[@name='com.zenmefen.navapp']/interface[@name='Trip']/method[@name='getDestination' and count(parameter)=0]"
		global::Com.Zenmefen.Navapp.IRouteable Destination {
			// Maps to Java getDestination, a no-argument call returning a Routeable; the handler
			// is looked up on ITripInvoker.
			[Register ("getDestination", "()Lcom/zenmefen/navapp/Routeable;", "GetGetDestinationHandler:Com.Zenmefen.Navapp.ITripInvoker, LandaZa")] get;
		}
	}
}
