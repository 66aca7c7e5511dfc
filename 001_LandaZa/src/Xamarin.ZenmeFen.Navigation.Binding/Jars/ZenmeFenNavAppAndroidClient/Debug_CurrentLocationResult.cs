/*
 * Exposes a Java enum to .NET as a sealed wrapper class. Each static property reads the matching
 * static field of the Java enum through the shared _members descriptor and wraps the returned
 * reference, so every read goes through JNI instead of using a cached managed value. ValueOf and
 * Values call the enum's static valueOf and values methods in the same way. class_ref,
 * ThresholdClass and ThresholdType all derive from _members, which is bound to the Java class name
 * and to this managed type.
 */
using System;
using Android.Runtime;
using Java.Interop;

namespace Com.Zenmefen.Navapp {
	// Metadata.xml XPath class reference: path="/api/package[@name='com.zenmefen.navapp']/class[@name='Debug.CurrentLocationResult']"
	[global::Android.Runtime.Register ("com/zenmefen/navapp/Debug$CurrentLocationResult", DoNotGenerateAcw=true)]
	public sealed class DebugCurrentLocationResult : global::Java.Lang.Enum {


		// Metadata.xml XPath field reference: path="/api/package[@name='com.zenmefen.navapp']/class[@name='Debug.CurrentLocationResult']/field[@name='LOCATION_CLEARED_OK']"
		[Register ("LOCATION_CLEARED_OK")]
		public static global::Com.Zenmefen.Navapp.DebugCurrentLocationResult LocationClearedOk {
			get {
				// The lookup key is the field name, a dot, then the field's JNI type signature.
				// TransferLocalRef hands the local reference returned here to the wrapper, so the
				// getter does not delete it.
				var __v = _members.StaticFields.GetObjectValue ("LOCATION_CLEARED_OK.Lcom/zenmefen/navapp/Debug$CurrentLocationResult;");
				return global::Java.Lang.Object.GetObject<global::Com.Zenmefen.Navapp.DebugCurrentLocationResult> (__v.Handle, JniHandleOwnership.TransferLocalRef);
			}
		}

		// Metadata.xml XPath field reference: path="/api/package[@name='com.zenmefen.navapp']/class[@name='Debug.CurrentLocationResult']/field[@name='LOCATION_SET_OK']"
		[Register ("LOCATION_SET_OK")]
		public static global::Com.Zenmefen.Navapp.DebugCurrentLocationResult LocationSetOk {
			get {
				var __v = _members.StaticFields.GetObjectValue ("LOCATION_SET_OK.Lcom/zenmefen/navapp/Debug$CurrentLocationResult;");
				return global::Java.Lang.Object.GetObject<global::Com.Zenmefen.Navapp.DebugCurrentLocationResult> (__v.Handle, JniHandleOwnership.TransferLocalRef);
			}
		}

		// Metadata.xml XPath field reference: path="/api/package[@name='com.zenmefen.navapp']/class[@name='Debug.CurrentLocationResult']/field[@name='FAILED_SETTING_LOCATION']"
		[Register ("FAILED_SETTING_LOCATION")]
		public static global::Com.Zenmefen.Navapp.DebugCurrentLocationResult FailedSettingLocation {
			get {
				var __v = _members.StaticFields.GetObjectValue ("FAILED_SETTING_LOCATION.Lcom/zenmefen/navapp/Debug$CurrentLocationResult;");
				return global::Java.Lang.Object.GetObject<global::Com.Zenmefen.Navapp.DebugCurrentLocationResult> (__v.Handle, JniHandleOwnership.TransferLocalRef);
			}
		}

		// Metadata.xml XPath field reference: path="/api/package[@name='com.zenmefen.navapp']/class[@name='Debug.CurrentLocationResult']/field[@name='FAILED_CLEARING_LOCATION']"
		[Register ("FAILED_CLEARING_LOCATION")]
		public static global::Com.Zenmefen.Navapp.DebugCurrentLocationResult FailedClearingLocation {
			get {
				var __v = _members.StaticFields.GetObjectValue ("FAILED_CLEARING_LOCATION.Lcom/zenmefen/navapp/Debug$CurrentLocationResult;");
				return global::Java.Lang.Object.GetObject<global::Com.Zenmefen.Navapp.DebugCurrentLocationResult> (__v.Handle, JniHandleOwnership.TransferLocalRef);
			}
		}

		/// <summary>
		/// This is the handle of the Java enum class itself, not of an instance, resolved through
		/// _members.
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
		/// Unlike the invoker classes, which report the wrapped instance's runtime class, this
		/// reports the enum's own class handle.
		/// </summary>
		protected override IntPtr ThresholdClass {
			get { return _members.JniPeerType.PeerReference.Handle; }
		}

		protected override global::System.Type ThresholdType {
			get { return _members.ManagedPeerType; }
		}

		/// <summary>
		/// Wrappers are only built around an existing Java reference. The transfer value decides
		/// whether the new wrapper takes over that reference or leaves it with the caller.
		/// </summary>
		internal DebugCurrentLocationResult (IntPtr javaReference, JniHandleOwnership transfer) : base (javaReference, transfer)
		{
		}

		// Metadata.xml XPath method reference: path="/api/package[@name='com.zenmefen.navapp']/class[@name='Debug.CurrentLocationResult']/method[@name='valueOf' and count(parameter)=1 and parameter[1][@type='java.lang.String']]"
		[Register ("valueOf", "(Ljava/lang/String;)Lcom/zenmefen/navapp/Debug$CurrentLocationResult;", "")]
		public static unsafe global::Com.Zenmefen.Navapp.DebugCurrentLocationResult ValueOf (string p0)
		{
			// The managed name is copied into a new Java string. The finally block deletes that
			// local reference whether or not the Java call throws. The name must match a constant
			// exactly: "LOCATION_SET_OK" resolves, but the lowercase form does not.
			IntPtr native_p0 = JNIEnv.NewString (p0);
			try {
				JniArgumentValue* __args = stackalloc JniArgumentValue [1];
				__args [0] = new JniArgumentValue (native_p0);
				// The key joins the method name and its JNI signature with a dot. The returned
				// local reference is taken over by the wrapper in the next line.
				var __rm = _members.StaticMethods.InvokeObjectMethod ("valueOf.(Ljava/lang/String;)Lcom/zenmefen/navapp/Debug$CurrentLocationResult;", __args);
				return global::Java.Lang.Object.GetObject<global::Com.Zenmefen.Navapp.DebugCurrentLocationResult> (__rm.Handle, JniHandleOwnership.TransferLocalRef);
			} finally {
				JNIEnv.DeleteLocalRef (native_p0);
			}
		}

		// Metadata.xml XPath method reference: path="/api/package[@name='com.zenmefen.navapp']/class[@name='Debug.CurrentLocationResult']/method[@name='values' and count(parameter)=0]"
		[Register ("values", "()[Lcom/zenmefen/navapp/Debug$CurrentLocationResult;", "")]
		public static unsafe global::Com.Zenmefen.Navapp.DebugCurrentLocationResult[] Values ()
		{
			try {
				var __rm = _members.StaticMethods.InvokeObjectMethod ("values.()[Lcom/zenmefen/navapp/Debug$CurrentLocationResult;", null);
				// GetArray converts the Java array into a new managed array of wrappers and takes
				// ownership of the array's local reference.
				return (global::Com.Zenmefen.Navapp.DebugCurrentLocationResult[]) JNIEnv.GetArray (__rm.Handle, JniHandleOwnership.TransferLocalRef, typeof (global::Com.Zenmefen.Navapp.DebugCurrentLocationResult));
			} finally {
			}
		}

		/// <summary>
		/// This is the shared descriptor for all JNI access in this class. The string is the Java
		/// class's JNI name, in which $ marks a nested type.
		/// </summary>
		internal static readonly JniPeerMembers _members =  new XAPeerMembers ("com/zenmefen/navapp/Debug$CurrentLocationResult", typeof (DebugCurrentLocationResult));
	}
}
