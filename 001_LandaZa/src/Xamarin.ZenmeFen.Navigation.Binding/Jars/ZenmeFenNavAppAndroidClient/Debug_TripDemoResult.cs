/*
 * Presents a Java enum as a sealed .NET class with one static property per Java constant. Each
 * property getter fetches the Java static field through the shared _members descriptor on every
 * access and wraps the reference it gets back. ValueOf and Values reach the Java enum's static
 * valueOf and values methods through the same descriptor. The class handle, ThresholdClass and
 * ThresholdType used by the runtime come from _members too.
 */
using System;
using Android.Runtime;
using Java.Interop;

namespace Com.Zenmefen.Navapp {
	// Metadata.xml XPath class reference: path="/api/package[@name='com.zenmefen.navapp']/class[@name='Debug.TripDemoResult']"
	[global::Android.Runtime.Register ("com/zenmefen/navapp/Debug$TripDemoResult", DoNotGenerateAcw=true)]
	public sealed class DebugTripDemoResult : global::Java.Lang.Enum {


		// Metadata.xml XPath field reference: path="/api/package[@name='com.zenmefen.navapp']/class[@name='Debug.TripDemoResult']/field[@name='STOPPED_OK']"
		[Register ("STOPPED_OK")]
		public static global::Com.Zenmefen.Navapp.DebugTripDemoResult StoppedOk {
			get {
				// The key is the Java field name followed by a dot and its JNI type signature.
				// Changing either part makes the lookup miss.
				var __v = _members.StaticFields.GetObjectValue ("STOPPED_OK.Lcom/zenmefen/navapp/Debug$TripDemoResult;");
				// TransferLocalRef gives the wrapper ownership of the local reference returned by
				// GetObjectValue, so nothing here deletes it.
				return global::Java.Lang.Object.GetObject<global::Com.Zenmefen.Navapp.DebugTripDemoResult> (__v.Handle, JniHandleOwnership.TransferLocalRef);
			}
		}

		// Metadata.xml XPath field reference: path="/api/package[@name='com.zenmefen.navapp']/class[@name='Debug.TripDemoResult']/field[@name='STARTED_OK']"
		[Register ("STARTED_OK")]
		public static global::Com.Zenmefen.Navapp.DebugTripDemoResult StartedOk {
			get {
				var __v = _members.StaticFields.GetObjectValue ("STARTED_OK.Lcom/zenmefen/navapp/Debug$TripDemoResult;");
				return global::Java.Lang.Object.GetObject<global::Com.Zenmefen.Navapp.DebugTripDemoResult> (__v.Handle, JniHandleOwnership.TransferLocalRef);
			}
		}

		// Metadata.xml XPath field reference: path="/api/package[@name='com.zenmefen.navapp']/class[@name='Debug.TripDemoResult']/field[@name='STOPPED_FAIL']"
		[Register ("STOPPED_FAIL")]
		public static global::Com.Zenmefen.Navapp.DebugTripDemoResult StoppedFail {
			get {
				var __v = _members.StaticFields.GetObjectValue ("STOPPED_FAIL.Lcom/zenmefen/navapp/Debug$TripDemoResult;");
				return global::Java.Lang.Object.GetObject<global::Com.Zenmefen.Navapp.DebugTripDemoResult> (__v.Handle, JniHandleOwnership.TransferLocalRef);
			}
		}

		// Metadata.xml XPath field reference: path="/api/package[@name='com.zenmefen.navapp']/class[@name='Debug.TripDemoResult']/field[@name='STARTED_FAIL']"
		[Register ("STARTED_FAIL")]
		public static global::Com.Zenmefen.Navapp.DebugTripDemoResult StartedFail {
			get {
				var __v = _members.StaticFields.GetObjectValue ("STARTED_FAIL.Lcom/zenmefen/navapp/Debug$TripDemoResult;");
				return global::Java.Lang.Object.GetObject<global::Com.Zenmefen.Navapp.DebugTripDemoResult> (__v.Handle, JniHandleOwnership.TransferLocalRef);
			}
		}

		// Metadata.xml XPath field reference: path="/api/package[@name='com.zenmefen.navapp']/class[@name='Debug.TripDemoResult']/field[@name='NO_ACTIVE_TRIP']"
		[Register ("NO_ACTIVE_TRIP")]
		public static global::Com.Zenmefen.Navapp.DebugTripDemoResult NoActiveTrip {
			get {
				var __v = _members.StaticFields.GetObjectValue ("NO_ACTIVE_TRIP.Lcom/zenmefen/navapp/Debug$TripDemoResult;");
				return global::Java.Lang.Object.GetObject<global::Com.Zenmefen.Navapp.DebugTripDemoResult> (__v.Handle, JniHandleOwnership.TransferLocalRef);
			}
		}

		/// <summary>
		/// This returns the enum class's handle, resolved by _members from the JNI class name given
		/// at its construction.
		/// </summary>
		internal static IntPtr class_ref {
			get {
				return _members.JniPeerType.PeerReference.Handle;
			}
		}

		public override global::Java.Interop.JniPeerMembers JniPeerMembers {
			get { return _members; }
		}

		/// <summary>
		/// Unlike the listener invokers, which report their instance's runtime class, this reports
		/// the enum class handle.
		/// </summary>
		protected override IntPtr ThresholdClass {
			get { return _members.JniPeerType.PeerReference.Handle; }
		}

		protected override global::System.Type ThresholdType {
			get { return _members.ManagedPeerType; }
		}

		/// <summary>
		/// The constructor is internal, so wrappers only come from existing Java references. The
		/// transfer value tells the base class whether to take over javaReference.
		/// </summary>
		internal DebugTripDemoResult (IntPtr javaReference, JniHandleOwnership transfer) : base (javaReference, transfer)
		{
		}

		// Metadata.xml XPath method reference: path="/api/package[@name='com.zenmefen.navapp']/class[@name='Debug.TripDemoResult']/method[@name='valueOf' and count(parameter)=1 and parameter[1][@type='java.lang.String']]"
		[Register ("valueOf", "(Ljava/lang/String;)Lcom/zenmefen/navapp/Debug$TripDemoResult;", "")]
		public static unsafe global::Com.Zenmefen.Navapp.DebugTripDemoResult ValueOf (string p0)
		{
			// The string is copied into a Java string whose local reference is freed in the
			// finally block, even when valueOf throws. For example, "STARTED_OK" resolves to the
			// constant, while a name with a different case or spelling does not.
			IntPtr native_p0 = JNIEnv.NewString (p0);
			try {
				JniArgumentValue* __args = stackalloc JniArgumentValue [1];
				__args [0] = new JniArgumentValue (native_p0);
				// Invoking the static method returns a local reference that GetObject takes over
				// in the next line.
				var __rm = _members.StaticMethods.InvokeObjectMethod ("valueOf.(Ljava/lang/String;)Lcom/zenmefen/navapp/Debug$TripDemoResult;", __args);
				return global::Java.Lang.Object.GetObject<global::Com.Zenmefen.Navapp.DebugTripDemoResult> (__rm.Handle, JniHandleOwnership.TransferLocalRef);
			} finally {
				JNIEnv.DeleteLocalRef (native_p0);
			}
		}

		// Metadata.xml XPath method reference: path="/api/package[@name='com.zenmefen.navapp']/class[@name='Debug.TripDemoResult']/method[@name='values' and count(parameter)=0]"
		[Register ("values", "()[Lcom/zenmefen/navapp/Debug$TripDemoResult;", "")]
		public static unsafe global::Com.Zenmefen.Navapp.DebugTripDemoResult[] Values ()
		{
			try {
				// The values method takes no arguments, so null is passed in place of an argument
				// array.
				var __rm = _members.StaticMethods.InvokeObjectMethod ("values.()[Lcom/zenmefen/navapp/Debug$TripDemoResult;", null);
				// GetArray builds a managed array of enum wrappers from the returned Java array
				// and takes ownership of the array's local reference.
				return (global::Com.Zenmefen.Navapp.DebugTripDemoResult[]) JNIEnv.GetArray (__rm.Handle, JniHandleOwnership.TransferLocalRef, typeof (global::Com.Zenmefen.Navapp.DebugTripDemoResult));
			} finally {
			}
		}

		/// <summary>
		/// This is the single descriptor through which every JNI field, method and class lookup in
		/// this class is made. $ in the name marks a nested Java type.
		/// </summary>
		internal static readonly JniPeerMembers _members =  new XAPeerMembers ("com/zenmefen/navapp/Debug$TripDemoResult", typeof (DebugTripDemoResult));
	}
}
