using Android.Runtime;

namespace Com.Zenmefen.Navapp
{
	// Metadata.xml XPath interface reference: path="/api/package[@name='com.zenmefen.navapp']/interface[@name='Track']"
	[Register ("com/zenmefen/navapp/Track", "", "Com.Zenmefen.Navapp.ITrackInvoker")]
	public interface ITrack : global::Com.Zenmefen.Navapp.Internals.IData {
	}
}
