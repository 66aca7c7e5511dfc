using Android.Runtime;

namespace Com.Zenmefen.Navapp
{
	// Metadata.xml XPath interface reference: path="/api/package[@name='com.zenmefen.navapp']/interface[@name='VehicleProfile']"
	[Register ("com/zenmefen/navapp/VehicleProfile", "", "Com.Zenmefen.Navapp.IVehicleProfileInvoker")]
	public interface IVehicleProfile : global::Com.Zenmefen.Navapp.Internals.IData {
	}
}
