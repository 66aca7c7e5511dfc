using System;
using Android.Runtime;
using Java.Interop;

namespace Com.Zenmefen.Navapp {
	// Metadata.xml XPath interface reference: path="/api/package[@name='com.zenmefen.navapp']/interface[@name='NDSMapUpdateNetworkType']"
	[Register ("com/zenmefen/navapp/NDSMapUpdateNetworkType", "", "Com.Zenmefen.Navapp.INDSMapUpdateNetworkTypeInvoker")]
	public interface INDSMapUpdateNetworkType : global::Com.Zenmefen.Navapp.Internals.IData {
	}

	// Metadata.xml XPath class reference: path="/api/package[@name='com.zenmefen.navapp']/class[@name='NDSMapUpdateNetworkType.NetworkTypeError']"
	[global::Android.Runtime.Register ("com/zenmefen/navapp/NDSMapUpdateNetworkType$NetworkTypeError", DoNotGenerateAcw=true)]
	public sealed class NDSMapUpdateNetworkTypeNetworkTypeError : global::Java.Lang.Enum {
		internal static readonly JniPeerMembers _members = new XAPeerMembers ("com/zenmefen/navapp/NDSMapUpdateNetworkType$NetworkTypeError", typeof (NDSMapUpdateNetworkTypeNetworkTypeError));

		public override global::Java.Interop.JniPeerMembers JniPeerMembers {
			get { return _members; }
		}

		internal NDSMapUpdateNetworkTypeNetworkTypeError (IntPtr javaReference, JniHandleOwnership transfer) : base (javaReference, transfer) {}
	}
}
