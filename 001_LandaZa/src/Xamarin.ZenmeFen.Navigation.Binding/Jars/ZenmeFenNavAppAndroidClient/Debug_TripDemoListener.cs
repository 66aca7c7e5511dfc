/*
 * Wraps a Java object that implements a listener interface with the single method
 * onTripDemoResult, so that .NET code can treat it as an IDebugTripDemoListener. Construction
 * validates the handle and pins the object's runtime class with a global reference, which the
 * method-ID lookup and ThresholdClass rely on and Dispose frees. Java-to-.NET calls pass through
 * n_OnTripDemoResult, which unwraps the object and its DebugTripDemoResult argument. .NET-to-Java
 * calls pass through OnTripDemoResult.
 */
using System;
using Android.Runtime;
using Java.Interop;

namespace Com.Zenmefen.Navapp {
	// Metadata.xml XPath interface reference: path="/api/package[@name='com.zenmefen.navapp']/interface[@name='Debug.TripDemoListener']"
	[global::Android.Runtime.Register ("com/zenmefen/navapp/Debug$TripDemoListener", DoNotGenerateAcw=true)]
	internal class IDebugTripDemoListenerInvoker : global::Java.Lang.Object, global::Com.Zenmefen.Navapp.IDebugTripDemoListener {
		/// <summary>
		/// This is a global reference to the wrapped object's own Java class. It is set in the
		/// constructor and reset to zero in Dispose.
		/// </summary>
		nint class_ref;

		/// <summary>
		/// This is the handle of the listener interface itself. Validate tests incoming objects
		/// against it, while class_ref holds the implementing class.
		/// </summary>
		static IntPtr java_class_ref {
			get {
				return _members.JniPeerType.PeerReference.Handle;
			}
		}

		public override global::Java.Interop.JniPeerMembers JniPeerMembers {
			get { return _members; }
		}

		protected override IntPtr ThresholdClass {
			get { return class_ref; }
		}

		protected override global::System.Type ThresholdType {
			get { return _members.ManagedPeerType; }
		}

		public static  IDebugTripDemoListener GetObject (IntPtr handle, global::Android.Runtime.JniHandleOwnership transfer)
		{
			return global::Java.Lang.Object.GetObject<IDebugTripDemoListener> (handle, transfer);
		}

		/// <summary>
		/// The check uses JNI instance-of, so any Java class implementing the interface passes. Any
		/// other object throws InvalidCastException with its class name before the base constructor
		/// stores the handle.
		/// </summary>
		static IntPtr Validate (IntPtr handle)
		{
			if (!global::Android.Runtime.JNIEnv.IsInstanceOf (handle, java_class_ref))
				throw new global::System.InvalidCastException (string.Format ("Unable to convert instance of type '{0}' to type '{1}'.",
						global::Android.Runtime.JNIEnv.GetClassNameFromInstance (handle), "com.zenmefen.navapp.Debug.TripDemoListener"));
			return handle;
		}

		/// <summary>
		/// After the first call, class_ref is zero, so a second Dispose skips the delete and only
		/// reaches the base disposal again.
		/// </summary>
		protected override void Dispose (bool disposing)
		{
			if (class_ref != IntPtr.Zero)
				global::Android.Runtime.JNIEnv.DeleteGlobalRef (class_ref);
			class_ref = IntPtr.Zero;
			base.Dispose (disposing);
		}

	

		public IDebugTripDemoListenerInvoker (IntPtr handle, global::Android.Runtime.JniHandleOwnership transfer) : base (Validate (handle), transfer)
		{
			// The local class reference from GetObjectClass would not outlive this JNI frame. It
			// is turned into a global reference kept in class_ref, and the local copy is deleted
			// straight away.
			IntPtr local_ref = JNIEnv.GetObjectClass (((global::Java.Lang.Object) this).Handle);
			class_ref = JNIEnv.NewGlobalRef (local_ref);
			JNIEnv.DeleteLocalRef (local_ref);
		}

		static Delegate cb_onTripDemoResult_Lcom_zenmefen_navapp_Debug_TripDemoResult_;
#pragma warning disable 0169
		static Delegate GetOnTripDemoResult_Lcom_zenmefen_navapp_Debug_TripDemoResult_Handler ()
		{
			// The delegate is created lazily on the first request and reused for every later
			// request.
			if (cb_onTripDemoResult_Lcom_zenmefen_navapp_Debug_TripDemoResult_ == null)
				cb_onTripDemoResult_Lcom_zenmefen_navapp_Debug_TripDemoResult_ = JNINativeWrapper.CreateDelegate ((Action<IntPtr, IntPtr, IntPtr>) n_OnTripDemoResult_Lcom_zenmefen_navapp_Debug_TripDemoResult_);
			return cb_onTripDemoResult_Lcom_zenmefen_navapp_Debug_TripDemoResult_;
		}

		static void n_OnTripDemoResult_Lcom_zenmefen_navapp_Debug_TripDemoResult_ (IntPtr jnienv, IntPtr native__this, IntPtr native_p0)
		{
			global::Com.Zenmefen.Navapp.IDebugTripDemoListener __this = global::Java.Lang.Object.GetObject<global::Com.Zenmefen.Navapp.IDebugTripDemoListener> (jnienv, native__this, global::Android.Runtime.JniHandleOwnership.DoNotTransfer);
			// The enum argument is wrapped with DoNotTransfer, so the Java caller keeps its
			// reference. A Java null yields a null p0.
			global::Com.Zenmefen.Navapp.DebugTripDemoResult p0 = global::Java.Lang.Object.GetObject<global::Com.Zenmefen.Navapp.DebugTripDemoResult> (native_p0, global::Android.Runtime.JniHandleOwnership.DoNotTransfer);
			__this.OnTripDemoResult (p0);
		}
#pragma warning restore 0169

		IntPtr id_onTripDemoResult_Lcom_zenmefen_navapp_Debug_TripDemoResult_;
		public unsafe void OnTripDemoResult (global::Com.Zenmefen.Navapp.DebugTripDemoResult p0)
		{
			// The method ID is cached per instance after the first lookup on class_ref. The
			// signature string must match the Java method exactly, or the lookup fails.
			if (id_onTripDemoResult_Lcom_zenmefen_navapp_Debug_TripDemoResult_ == IntPtr.Zero)
				id_onTripDemoResult_Lcom_zenmefen_navapp_Debug_TripDemoResult_ = JNIEnv.GetMethodID (class_ref, "onTripDemoResult", "(Lcom/zenmefen/navapp/Debug$TripDemoResult;)V");
			JValue* __args = stackalloc JValue [1];
			// A null result value is sent as a zero handle, which Java sees as null.
			__args [0] = new JValue ((p0 == null) ? IntPtr.Zero : ((global::Java.Lang.Object) p0).Handle);
			JNIEnv.CallVoidMethod  (((global::Java.Lang.Object) this).Handle, id_onTripDemoResult_Lcom_zenmefen_navapp_Debug_TripDemoResult_, __args);
		}

		internal static readonly JniPeerMembers _members =  new XAPeerMembers ("com/zenmefen/navapp/Debug$TripDemoListener", typeof (IDebugTripDemoListenerInvoker));
	}
}
