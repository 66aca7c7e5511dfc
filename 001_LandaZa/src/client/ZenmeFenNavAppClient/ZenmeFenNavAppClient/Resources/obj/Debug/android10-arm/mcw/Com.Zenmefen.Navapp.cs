/*
 * Lets managed code call a Java location-manager interface and its result callback, and lets Java
 * call managed implementations of them, all through JNI. Each invoker class wraps one Java object
 * handle. Its constructor checks the handle's class and keeps a global reference to the object's
 * runtime class. Each call looks up a JNI method ID on first use, caches it, and forwards its
 * arguments through CallVoidMethod. The static n_ methods work the other way: they turn raw JNI
 * handles back into managed objects and call the interface method. The enum class reads its
 * constants, and the results of valueOf and values, through static lookups on its peer-member
 * table.
 */
using System;
using Android.Runtime;

namespace Com.Zenmefen.Navapp {
	// Metadata.xml XPath interface reference: path="/api/package[@name='com.zenmefen.navapp']/interface[@name='LocationManager.DisplayLocationListener']"
	[Register ("com/zenmefen/navapp/LocationManager$DisplayLocationListener", DoNotGenerateAcw=true)]
	internal class ILocationManagerDisplayLocationListenerInvoker : global::Java.Lang.Object, global::Com.Zenmefen.Navapp.ILocationManagerDisplayLocationListener {

		/// <summary>
		/// Peer-member table keyed by the JNI class name of the listener interface; the static
		/// java_class_ref lookup and the JniPeerMembers override both read from it.
		/// </summary>
		internal static readonly global::Java.Interop.JniPeerMembers _members = new XAPeerMembers ("com/zenmefen/navapp/LocationManager$DisplayLocationListener", typeof (ILocationManagerDisplayLocationListenerInvoker));

		/// <summary>
		/// Global reference to the wrapped object's runtime class, which can be a concrete
		/// implementation rather than the interface itself; method IDs are resolved against it, it
		/// is created in the constructor and it is released in Dispose.
		/// </summary>
		IntPtr class_ref;

		/// <summary>
		/// The interface class itself, used only by Validate to test whether a handle implements
		/// the listener interface.
		/// </summary>
		static IntPtr java_class_ref {
			get {
				return _members.JniPeerType.PeerReference.Handle;
			}
		}

		public override global::Java.Interop.JniPeerMembers JniPeerMembers {
			get { return _members; }
		}

		/// <summary>
		/// Returns the instance's runtime class rather than the static interface class, so the
		/// class used for method lookups follows the actual object.
		/// </summary>
		protected override IntPtr ThresholdClass {
			get { return class_ref; }
		}

		protected override global::System.Type ThresholdType {
			get { return _members.ManagedPeerType; }
		}

		/// <summary>
		/// Returns a managed object of the listener interface type for the handle, with the
		/// caller's ownership choice passed through unchanged.
		/// </summary>
		public static global::Com.Zenmefen.Navapp.ILocationManagerDisplayLocationListener GetObject (IntPtr handle, JniHandleOwnership transfer)
		{
			return global::Java.Lang.Object.GetObject<global::Com.Zenmefen.Navapp.ILocationManagerDisplayLocationListener> (handle, transfer);
		}

		static IntPtr Validate (IntPtr handle)
		{
			// Runs as part of the base-constructor argument, so a wrong handle is rejected before
			// any peer state exists; for an object of some unrelated class the message names that
			// class and the expected listener type, and an InvalidCastException is thrown.
			if (!JNIEnv.IsInstanceOf (handle, java_class_ref))
				throw new InvalidCastException (string.Format ("Unable to convert instance of type '{0}' to type '{1}'.",
						JNIEnv.GetClassNameFromInstance (handle), "com.zenmefen.navapp.LocationManager.DisplayLocationListener"));
			return handle;
		}

		protected override void Dispose (bool disposing)
		{
			// Releases the global class reference only when one is held, then zeroes the field so
			// a second Dispose does not delete the same reference twice.
			if (class_ref != IntPtr.Zero)
				JNIEnv.DeleteGlobalRef (class_ref);
			class_ref = IntPtr.Zero;
			base.Dispose (disposing);
		}

		public ILocationManagerDisplayLocationListenerInvoker (IntPtr handle, JniHandleOwnership transfer) : base (Validate (handle), transfer)
		{
			// GetObjectClass yields a local reference that is valid only in the current JNI frame;
			// promoting it to a global reference lets later calls use it, and the local one is
			// then freed.
			IntPtr local_ref = JNIEnv.GetObjectClass (Handle);
			class_ref = JNIEnv.NewGlobalRef (local_ref);
			JNIEnv.DeleteLocalRef (local_ref);
		}

		/// <summary>
		/// Cached native-callable delegate for the Java-to-managed direction; it stays null until
		/// the handler getter is first asked for it.
		/// </summary>
		static Delegate cb_onDisplayLocationResult_Lcom_zenmefen_navapp_LocationManager_DisplayLocationResult_;
#pragma warning disable 0169
		/// <summary>
		/// Wraps the static n_ method with JNINativeWrapper.CreateDelegate once and reuses it
		/// afterwards; the Action parameter list matches the JNI environment, the Java this handle
		/// and one object argument.
		/// </summary>
		static Delegate GetOnDisplayLocationResult_Lcom_zenmefen_navapp_LocationManager_DisplayLocationResult_Handler ()
		{
			if (cb_onDisplayLocationResult_Lcom_zenmefen_navapp_LocationManager_DisplayLocationResult_ == null)
				cb_onDisplayLocationResult_Lcom_zenmefen_navapp_LocationManager_DisplayLocationResult_ = JNINativeWrapper.CreateDelegate ((Action<IntPtr, IntPtr, IntPtr>) n_OnDisplayLocationResult_Lcom_zenmefen_navapp_LocationManager_DisplayLocationResult_);
			return cb_onDisplayLocationResult_Lcom_zenmefen_navapp_LocationManager_DisplayLocationResult_;
		}

		static void n_OnDisplayLocationResult_Lcom_zenmefen_navapp_LocationManager_DisplayLocationResult_ (IntPtr jnienv, IntPtr native__this, IntPtr native_p0)
		{
			// Both handles belong to the Java caller for the duration of the call, so
			// DoNotTransfer makes the wrappers borrow them instead of taking ownership and
			// deleting them.
			global::Com.Zenmefen.Navapp.ILocationManagerDisplayLocationListener __this = global::Java.Lang.Object.GetObject<global::Com.Zenmefen.Navapp.ILocationManagerDisplayLocationListener> (jnienv, native__this, JniHandleOwnership.DoNotTransfer);
			global::Com.Zenmefen.Navapp.LocationManagerDisplayLocationResult p0 = global::Java.Lang.Object.GetObject<global::Com.Zenmefen.Navapp.LocationManagerDisplayLocationResult> (native_p0, JniHandleOwnership.DoNotTransfer);
			__this.OnDisplayLocationResult (p0);
		}
#pragma warning restore 0169

		/// <summary>
		/// Per-instance cache of the JNI method ID; it is zero until the first
		/// OnDisplayLocationResult call fills it.
		/// </summary>
		IntPtr id_onDisplayLocationResult_Lcom_zenmefen_navapp_LocationManager_DisplayLocationResult_;
		/// <summary>
		/// The name and signature strings must match the Java method exactly, or GetMethodID finds
		/// nothing; here it takes one result object and returns void.
		/// </summary>
		public unsafe void OnDisplayLocationResult (global::Com.Zenmefen.Navapp.LocationManagerDisplayLocationResult p0)
		{
			if (id_onDisplayLocationResult_Lcom_zenmefen_navapp_LocationManager_DisplayLocationResult_ == IntPtr.Zero)
				id_onDisplayLocationResult_Lcom_zenmefen_navapp_LocationManager_DisplayLocationResult_ = JNIEnv.GetMethodID (class_ref, "onDisplayLocationResult", "(Lcom/zenmefen/navapp/LocationManager$DisplayLocationResult;)V");
			// A one-slot argument array on the stack, released when the method returns, which is
			// enough since JNI reads it only during the call.
			JValue* __args = stackalloc JValue [1];
			__args [0] = new JValue (p0);
			JNIEnv.CallVoidMethod  (Handle, id_onDisplayLocationResult_Lcom_zenmefen_navapp_LocationManager_DisplayLocationResult_, __args);
		}

	}

	// Metadata.xml XPath class reference: path="/api/package[@name='com.zenmefen.navapp']/class[@name='LocationManager.DisplayLocationResult']"
	[global::Android.Runtime.Register ("com/zenmefen/navapp/LocationManager$DisplayLocationResult", DoNotGenerateAcw=true)]
	public sealed class LocationManagerDisplayLocationResult : global::Java.Lang.Enum {


		// Metadata.xml XPath field reference: path="/api/package[@name='com.zenmefen.navapp']/class[@name='LocationManager.DisplayLocationResult']/field[@name='LOCATION_NOT_FOUND']"
		[Register ("LOCATION_NOT_FOUND")]
		public static global::Com.Zenmefen.Navapp.LocationManagerDisplayLocationResult LocationNotFound {
			get {
				// Field key in the form name.descriptor, so the lookup names both the static field
				// and its enum type.
				const string __id = "LOCATION_NOT_FOUND.Lcom/zenmefen/navapp/LocationManager$DisplayLocationResult;";

				var __v = _members.StaticFields.GetObjectValue (__id);
				// Each property read fetches the static field afresh; TransferLocalRef hands the
				// returned local reference to the wrapper, which then owns its release.
				return global::Java.Lang.Object.GetObject<global::Com.Zenmefen.Navapp.LocationManagerDisplayLocationResult> (__v.Handle, JniHandleOwnership.TransferLocalRef);
			}
		}

		// Metadata.xml XPath field reference: path="/api/package[@name='com.zenmefen.navapp']/class[@name='LocationManager.DisplayLocationResult']/field[@name='LOCATION_OK']"
		[Register ("LOCATION_OK")]
		public static global::Com.Zenmefen.Navapp.LocationManagerDisplayLocationResult LocationOk {
			get {
				const string __id = "LOCATION_OK.Lcom/zenmefen/navapp/LocationManager$DisplayLocationResult;";

				var __v = _members.StaticFields.GetObjectValue (__id);
				// Same lookup as LocationNotFound, keyed to the other constant.
				return global::Java.Lang.Object.GetObject<global::Com.Zenmefen.Navapp.LocationManagerDisplayLocationResult> (__v.Handle, JniHandleOwnership.TransferLocalRef);
			}
		}

		/// <summary>
		/// Peer-member table for the Java enum class, serving the static field reads, the static
		/// method calls and the JniPeerMembers override.
		/// </summary>
		internal static readonly global::Java.Interop.JniPeerMembers _members = new XAPeerMembers ("com/zenmefen/navapp/LocationManager$DisplayLocationResult", typeof (LocationManagerDisplayLocationResult));

		/// <summary>
		/// Static accessor for the enum's Java class; the new modifier hides the inherited member
		/// of the same name.
		/// </summary>
		internal static new IntPtr class_ref {
			get {
				return _members.JniPeerType.PeerReference.Handle;
			}
		}

		public override global::Java.Interop.JniPeerMembers JniPeerMembers {
			get { return _members; }
		}

		protected override IntPtr ThresholdClass {
			// The enum class is fixed, so the class is taken from the shared peer table rather
			// than from a per-instance reference.
			get { return _members.JniPeerType.PeerReference.Handle; }
		}

		protected override global::System.Type ThresholdType {
			get { return _members.ManagedPeerType; }
		}

		/// <summary>
		/// Internal constructor: instances are only wrapped from existing Java handles, never
		/// created fresh from managed code.
		/// </summary>
		internal LocationManagerDisplayLocationResult (IntPtr javaReference, JniHandleOwnership transfer) : base (javaReference, transfer) {}

		// Metadata.xml XPath method reference: path="/api/package[@name='com.zenmefen.navapp']/class[@name='LocationManager.DisplayLocationResult']/method[@name='valueOf' and count(parameter)=1 and parameter[1][@type='java.lang.String']]"
		[Register ("valueOf", "(Ljava/lang/String;)Lcom/zenmefen/navapp/LocationManager$DisplayLocationResult;", "")]
		public static unsafe global::Com.Zenmefen.Navapp.LocationManagerDisplayLocationResult ValueOf (string p0)
		{
			// Converts the managed string into a Java string local reference; the finally block
			// deletes it whether the call returns or throws.
			IntPtr native_p0 = JNIEnv.NewString (p0);
			try {
				global::Java.Interop.JniArgumentValue* __args = stackalloc global::Java.Interop.JniArgumentValue [1];
				__args [0] = new global::Java.Interop.JniArgumentValue (native_p0);
				// Java enum valueOf matches names exactly: "LOCATION_OK" yields the LocationOk
				// constant, while "location_ok" matches no constant and the Java method rejects
				// it.
				var __rm = _members.StaticMethods.InvokeObjectMethod ("valueOf.(Ljava/lang/String;)Lcom/zenmefen/navapp/LocationManager$DisplayLocationResult;", __args);
				return global::Java.Lang.Object.GetObject<global::Com.Zenmefen.Navapp.LocationManagerDisplayLocationResult> (__rm.Handle, JniHandleOwnership.TransferLocalRef);
			} finally {
				JNIEnv.DeleteLocalRef (native_p0);
			}
		}

		// Metadata.xml XPath method reference: path="/api/package[@name='com.zenmefen.navapp']/class[@name='LocationManager.DisplayLocationResult']/method[@name='values' and count(parameter)=0]"
		[Register ("values", "()[Lcom/zenmefen/navapp/LocationManager$DisplayLocationResult;", "")]
		public static unsafe global::Com.Zenmefen.Navapp.LocationManagerDisplayLocationResult[] Values ()
		{
			try {
				// Takes no arguments, so the argument pointer is null; GetArray copies the
				// returned Java array into a managed array of this type and takes ownership of the
				// local array reference.
				var __rm = _members.StaticMethods.InvokeObjectMethod ("values.()[Lcom/zenmefen/navapp/LocationManager$DisplayLocationResult;", null);
				return (LocationManagerDisplayLocationResult[]) JNIEnv.GetArray (__rm.Handle, JniHandleOwnership.TransferLocalRef, typeof (LocationManagerDisplayLocationResult));
			} finally {
			}
		}

	}

	// Metadata.xml XPath interface reference: path="/api/package[@name='com.zenmefen.navapp']/interface[@name='LocationManager']"
	[Register ("com/zenmefen/navapp/LocationManager", DoNotGenerateAcw=true)]
	internal class ILocationManagerInvoker : global::Java.Lang.Object, global::Com.Zenmefen.Navapp.ILocationManager {

		/// <summary>
		/// Peer-member table for the location-manager interface, used the same way as the listener
		/// invoker's table.
		/// </summary>
		internal static readonly global::Java.Interop.JniPeerMembers _members = new XAPeerMembers ("com/zenmefen/navapp/LocationManager", typeof (ILocationManagerInvoker));

		/// <summary>
		/// Global reference to the wrapped object's runtime class; all four method-ID lookups
		/// resolve against it.
		/// </summary>
		IntPtr class_ref;

		static IntPtr java_class_ref {
			get {
				return _members.JniPeerType.PeerReference.Handle;
			}
		}

		public override global::Java.Interop.JniPeerMembers JniPeerMembers {
			get { return _members; }
		}

		protected override IntPtr ThresholdClass {
			// Returns the runtime class, so lookups follow the concrete implementation behind the
			// interface.
			get { return class_ref; }
		}

		protected override global::System.Type ThresholdType {
			get { return _members.ManagedPeerType; }
		}

		public static global::Com.Zenmefen.Navapp.ILocationManager GetObject (IntPtr handle, JniHandleOwnership transfer)
		{
			// Returns a managed location-manager object for the handle, with the caller's
			// ownership mode passed through.
			return global::Java.Lang.Object.GetObject<global::Com.Zenmefen.Navapp.ILocationManager> (handle, transfer);
		}

		static IntPtr Validate (IntPtr handle)
		{
			// Checked before the base constructor runs; a handle that does not implement the
			// location-manager interface throws with both class names in the message.
			if (!JNIEnv.IsInstanceOf (handle, java_class_ref))
				throw new InvalidCastException (string.Format ("Unable to convert instance of type '{0}' to type '{1}'.",
						JNIEnv.GetClassNameFromInstance (handle), "com.zenmefen.navapp.LocationManager"));
			return handle;
		}

		protected override void Dispose (bool disposing)
		{
			// Guarded release so that repeated disposal deletes the global class reference at most
			// once.
			if (class_ref != IntPtr.Zero)
				JNIEnv.DeleteGlobalRef (class_ref);
			class_ref = IntPtr.Zero;
			base.Dispose (disposing);
		}

		public ILocationManagerInvoker (IntPtr handle, JniHandleOwnership transfer) : base (Validate (handle), transfer)
		{
			// Promotes the class obtained from the object to a global reference and frees the
			// local one, as the listener invoker's constructor does.
			IntPtr local_ref = JNIEnv.GetObjectClass (Handle);
			class_ref = JNIEnv.NewGlobalRef (local_ref);
			JNIEnv.DeleteLocalRef (local_ref);
		}

		static Delegate cb_displayLocation_Lcom_zenmefen_navapp_Routeable_Ljava_lang_String_Lcom_zenmefen_navapp_LocationManager_DisplayLocationListener_;
#pragma warning disable 0169
		/// <summary>
		/// Lazily builds and caches the native delegate for displayLocation; its five IntPtr
		/// parameters are the environment, this, and the three Java arguments.
		/// </summary>
		static Delegate GetDisplayLocation_Lcom_zenmefen_navapp_Routeable_Ljava_lang_String_Lcom_zenmefen_navapp_LocationManager_DisplayLocationListener_Handler ()
		{
			if (cb_displayLocation_Lcom_zenmefen_navapp_Routeable_Ljava_lang_String_Lcom_zenmefen_navapp_LocationManager_DisplayLocationListener_ == null)
				cb_displayLocation_Lcom_zenmefen_navapp_Routeable_Ljava_lang_String_Lcom_zenmefen_navapp_LocationManager_DisplayLocationListener_ = JNINativeWrapper.CreateDelegate ((Action<IntPtr, IntPtr, IntPtr, IntPtr, IntPtr>) n_DisplayLocation_Lcom_zenmefen_navapp_Routeable_Ljava_lang_String_Lcom_zenmefen_navapp_LocationManager_DisplayLocationListener_);
			return cb_displayLocation_Lcom_zenmefen_navapp_Routeable_Ljava_lang_String_Lcom_zenmefen_navapp_LocationManager_DisplayLocationListener_;
		}

		static void n_DisplayLocation_Lcom_zenmefen_navapp_Routeable_Ljava_lang_String_Lcom_zenmefen_navapp_LocationManager_DisplayLocationListener_ (IntPtr jnienv, IntPtr native__this, IntPtr native_p0, IntPtr native_p1, IntPtr native_p2)
		{
			global::Com.Zenmefen.Navapp.ILocationManager __this = global::Java.Lang.Object.GetObject<global::Com.Zenmefen.Navapp.ILocationManager> (jnienv, native__this, JniHandleOwnership.DoNotTransfer);
			global::Com.Zenmefen.Navapp.IRouteable p0 = global::Java.Lang.Object.GetObject<global::Com.Zenmefen.Navapp.IRouteable> (native_p0, JniHandleOwnership.DoNotTransfer);
			// The string argument is copied into a managed string without taking ownership of the
			// caller's Java reference.
			string p1 = JNIEnv.GetString (native_p1, JniHandleOwnership.DoNotTransfer);
			global::Com.Zenmefen.Navapp.ILocationManagerDisplayLocationListener p2 = global::Java.Lang.Object.GetObject<global::Com.Zenmefen.Navapp.ILocationManagerDisplayLocationListener> (native_p2, JniHandleOwnership.DoNotTransfer);
			// Receives a routeable object, a string and a listener, presumably the same listener
			// type whose callback reports a LocationManagerDisplayLocationResult.
			__this.DisplayLocation (p0, p1, p2);
		}
#pragma warning restore 0169

		/// <summary>
		/// Method ID cache for displayLocation; it is zero until the first call.
		/// </summary>
		IntPtr id_displayLocation_Lcom_zenmefen_navapp_Routeable_Ljava_lang_String_Lcom_zenmefen_navapp_LocationManager_DisplayLocationListener_;
		public unsafe void DisplayLocation (global::Com.Zenmefen.Navapp.IRouteable p0, string p1, global::Com.Zenmefen.Navapp.ILocationManagerDisplayLocationListener p2)
		{
			if (id_displayLocation_Lcom_zenmefen_navapp_Routeable_Ljava_lang_String_Lcom_zenmefen_navapp_LocationManager_DisplayLocationListener_ == IntPtr.Zero)
				id_displayLocation_Lcom_zenmefen_navapp_Routeable_Ljava_lang_String_Lcom_zenmefen_navapp_LocationManager_DisplayLocationListener_ = JNIEnv.GetMethodID (class_ref, "displayLocation", "(Lcom/zenmefen/navapp/Routeable;Ljava/lang/String;Lcom/zenmefen/navapp/LocationManager$DisplayLocationListener;)V");
			// Only the string needs a new Java object; p0 and p2 are passed as their existing
			// handles, and the local string reference created here is deleted after the call.
			IntPtr native_p1 = JNIEnv.NewString (p1);
			JValue* __args = stackalloc JValue [3];
			__args [0] = new JValue (p0);
			__args [1] = new JValue (native_p1);
			__args [2] = new JValue (p2);
			// The call dispatches on the wrapped object, so its Java implementation of
			// displayLocation runs with the three arguments in declared order.
			JNIEnv.CallVoidMethod  (Handle, id_displayLocation_Lcom_zenmefen_navapp_Routeable_Ljava_lang_String_Lcom_zenmefen_navapp_LocationManager_DisplayLocationListener_, __args);
			JNIEnv.DeleteLocalRef (native_p1);
		}

		static Delegate cb_getCurrentLocation_Lcom_zenmefen_navapp_Routeable_Listener_;
#pragma warning disable 0169
		/// <summary>
		/// Lazily creates and caches the native delegate for getCurrentLocation, taking one
		/// listener handle after the environment and this.
		/// </summary>
		static Delegate GetGetCurrentLocation_Lcom_zenmefen_navapp_Routeable_Listener_Handler ()
		{
			if (cb_getCurrentLocation_Lcom_zenmefen_navapp_Routeable_Listener_ == null)
				cb_getCurrentLocation_Lcom_zenmefen_navapp_Routeable_Listener_ = JNINativeWrapper.CreateDelegate ((Action<IntPtr, IntPtr, IntPtr>) n_GetCurrentLocation_Lcom_zenmefen_navapp_Routeable_Listener_);
			return cb_getCurrentLocation_Lcom_zenmefen_navapp_Routeable_Listener_;
		}

		static void n_GetCurrentLocation_Lcom_zenmefen_navapp_Routeable_Listener_ (IntPtr jnienv, IntPtr native__this, IntPtr native_p0)
		{
			global::Com.Zenmefen.Navapp.ILocationManager __this = global::Java.Lang.Object.GetObject<global::Com.Zenmefen.Navapp.ILocationManager> (jnienv, native__this, JniHandleOwnership.DoNotTransfer);
			global::Com.Zenmefen.Navapp.IRouteableListener p0 = global::Java.Lang.Object.GetObject<global::Com.Zenmefen.Navapp.IRouteableListener> (native_p0, JniHandleOwnership.DoNotTransfer);
			// Borrows the listener handle with DoNotTransfer and passes the wrapper to the managed
			// implementation.
			__this.GetCurrentLocation (p0);
		}
#pragma warning restore 0169

		IntPtr id_getCurrentLocation_Lcom_zenmefen_navapp_Routeable_Listener_;
		/// <summary>
		/// Forwards a single listener to Java getCurrentLocation; the signature names the nested
		/// Listener type of Routeable.
		/// </summary>
		public unsafe void GetCurrentLocation (global::Com.Zenmefen.Navapp.IRouteableListener p0)
		{
			if (id_getCurrentLocation_Lcom_zenmefen_navapp_Routeable_Listener_ == IntPtr.Zero)
				id_getCurrentLocation_Lcom_zenmefen_navapp_Routeable_Listener_ = JNIEnv.GetMethodID (class_ref, "getCurrentLocation", "(Lcom/zenmefen/navapp/Routeable$Listener;)V");
			JValue* __args = stackalloc JValue [1];
			__args [0] = new JValue (p0);
			JNIEnv.CallVoidMethod  (Handle, id_getCurrentLocation_Lcom_zenmefen_navapp_Routeable_Listener_, __args);
		}

		static Delegate cb_registerCurrentLocationListener_Lcom_zenmefen_navapp_Routeable_Listener_;
#pragma warning disable 0169
		/// <summary>
		/// Lazily creates and caches the native delegate for registerCurrentLocationListener.
		/// </summary>
		static Delegate GetRegisterCurrentLocationListener_Lcom_zenmefen_navapp_Routeable_Listener_Handler ()
		{
			if (cb_registerCurrentLocationListener_Lcom_zenmefen_navapp_Routeable_Listener_ == null)
				cb_registerCurrentLocationListener_Lcom_zenmefen_navapp_Routeable_Listener_ = JNINativeWrapper.CreateDelegate ((Action<IntPtr, IntPtr, IntPtr>) n_RegisterCurrentLocationListener_Lcom_zenmefen_navapp_Routeable_Listener_);
			return cb_registerCurrentLocationListener_Lcom_zenmefen_navapp_Routeable_Listener_;
		}

		static void n_RegisterCurrentLocationListener_Lcom_zenmefen_navapp_Routeable_Listener_ (IntPtr jnienv, IntPtr native__this, IntPtr native_p0)
		{
			global::Com.Zenmefen.Navapp.ILocationManager __this = global::Java.Lang.Object.GetObject<global::Com.Zenmefen.Navapp.ILocationManager> (jnienv, native__this, JniHandleOwnership.DoNotTransfer);
			global::Com.Zenmefen.Navapp.IRouteableListener p0 = global::Java.Lang.Object.GetObject<global::Com.Zenmefen.Navapp.IRouteableListener> (native_p0, JniHandleOwnership.DoNotTransfer);
			__this.RegisterCurrentLocationListener (p0);
		}
#pragma warning restore 0169

		IntPtr id_registerCurrentLocationListener_Lcom_zenmefen_navapp_Routeable_Listener_;
		/// <summary>
		/// Looks up the method ID for registerCurrentLocationListener on first use, then passes the
		/// listener's handle as the only argument.
		/// </summary>
		public unsafe void RegisterCurrentLocationListener (global::Com.Zenmefen.Navapp.IRouteableListener p0)
		{
			if (id_registerCurrentLocationListener_Lcom_zenmefen_navapp_Routeable_Listener_ == IntPtr.Zero)
				id_registerCurrentLocationListener_Lcom_zenmefen_navapp_Routeable_Listener_ = JNIEnv.GetMethodID (class_ref, "registerCurrentLocationListener", "(Lcom/zenmefen/navapp/Routeable$Listener;)V");
			JValue* __args = stackalloc JValue [1];
			__args [0] = new JValue (p0);
			JNIEnv.CallVoidMethod  (Handle, id_registerCurrentLocationListener_Lcom_zenmefen_navapp_Routeable_Listener_, __args);
		}

		static Delegate cb_unregisterCurrentLocationListener_Lcom_zenmefen_navapp_Routeable_Listener_;
#pragma warning disable 0169
		/// <summary>
		/// Lazily creates and caches the native delegate for unregisterCurrentLocationListener.
		/// </summary>
		static Delegate GetUnregisterCurrentLocationListener_Lcom_zenmefen_navapp_Routeable_Listener_Handler ()
		{
			if (cb_unregisterCurrentLocationListener_Lcom_zenmefen_navapp_Routeable_Listener_ == null)
				cb_unregisterCurrentLocationListener_Lcom_zenmefen_navapp_Routeable_Listener_ = JNINativeWrapper.CreateDelegate ((Action<IntPtr, IntPtr, IntPtr>) n_UnregisterCurrentLocationListener_Lcom_zenmefen_navapp_Routeable_Listener_);
			return cb_unregisterCurrentLocationListener_Lcom_zenmefen_navapp_Routeable_Listener_;
		}

		static void n_UnregisterCurrentLocationListener_Lcom_zenmefen_navapp_Routeable_Listener_ (IntPtr jnienv, IntPtr native__this, IntPtr native_p0)
		{
			global::Com.Zenmefen.Navapp.ILocationManager __this = global::Java.Lang.Object.GetObject<global::Com.Zenmefen.Navapp.ILocationManager> (jnienv, native__this, JniHandleOwnership.DoNotTransfer);
			global::Com.Zenmefen.Navapp.IRouteableListener p0 = global::Java.Lang.Object.GetObject<global::Com.Zenmefen.Navapp.IRouteableListener> (native_p0, JniHandleOwnership.DoNotTransfer);
			__this.UnregisterCurrentLocationListener (p0);
		}
#pragma warning restore 0169

		IntPtr id_unregisterCurrentLocationListener_Lcom_zenmefen_navapp_Routeable_Listener_;
		/// <summary>
		/// Mirrors RegisterCurrentLocationListener: it resolves unregisterCurrentLocationListener
		/// on first use and passes the listener handle to the Java object.
		/// </summary>
		public unsafe void UnregisterCurrentLocationListener (global::Com.Zenmefen.Navapp.IRouteableListener p0)
		{
			if (id_unregisterCurrentLocationListener_Lcom_zenmefen_navapp_Routeable_Listener_ == IntPtr.Zero)
				id_unregisterCurrentLocationListener_Lcom_zenmefen_navapp_Routeable_Listener_ = JNIEnv.GetMethodID (class_ref, "unregisterCurrentLocationListener", "(Lcom/zenmefen/navapp/Routeable$Listener;)V");
			JValue* __args = stackalloc JValue [1];
			__args [0] = new JValue (p0);
			JNIEnv.CallVoidMethod  (Handle, id_unregisterCurrentLocationListener_Lcom_zenmefen_navapp_Routeable_Listener_, __args);
		}

	}

}
