using System;
using Android.Runtime;
using Java.Interop;

namespace Com.Zenmefen.Navapp.Internals {
	// Metadata.xml XPath class reference: path="/api/package[@name='com.zenmefen.navapp.internals']/class[@name='NativeCallType']"
	[global::Android.Runtime.Register ("com/zenmefen/navapp/internals/NativeCallType", DoNotGenerateAcw=true)]
	public sealed class NativeCallType : global::Java.Lang.Enum {
		internal static readonly JniPeerMembers _members = new XAPeerMembers ("com/zenmefen/navapp/internals/NativeCallType", typeof (NativeCallType));

		public override global::Java.Interop.JniPeerMembers JniPeerMembers {
			get { return _members; }
		}

		internal NativeCallType (IntPtr javaReference, JniHandleOwnership transfer) : base (javaReference, transfer) {}
	}
}
