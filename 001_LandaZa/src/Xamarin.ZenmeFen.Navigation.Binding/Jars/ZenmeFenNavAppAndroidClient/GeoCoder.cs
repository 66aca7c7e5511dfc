/*
 * Lets a Java object that implements the GeoCoder interface be used as a managed IGeoCoder, and
 * lets Java call into a managed implementation. The invoker validates the handle, then holds a
 * global reference to the object's runtime class for method-ID lookups until Dispose. Two
 * interface methods are bridged in the same way. A static n_ callback unwraps JNI arguments for
 * calls from Java, and an instance method packs managed arguments into a JValue array for calls to
 * Java. Both Java methods return void and take an IRouteableListListener as their last argument.
 */
#pragma warning disable 1591

using System;
using Android.Runtime;
using Java.Interop;

namespace Com.Zenmefen.Navapp {

	// Metadata.xml XPath interface reference: path="/api/package[@name='com.zenmefen.navapp']/interface[@name='GeoCoder']"
	[global::Android.Runtime.Register ("com/zenmefen/navapp/GeoCoder", DoNotGenerateAcw=true)]
	internal class IGeoCoderInvoker : global::Java.Lang.Object, IGeoCoder {
		/// <summary>
		/// This is a global reference to the concrete Java class of the wrapped object. It is used
		/// by both method-ID lookups and by ThresholdClass, and is zero after Dispose.
		/// </summary>
		nint class_ref;

		/// <summary>
		/// This is the handle of the GeoCoder interface, used only to check incoming objects in
		/// Validate.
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

		/// <summary>
		/// GetObject returns the managed peer for the handle, with ownership decided by transfer.
		/// </summary>
		public static  IGeoCoder GetObject (IntPtr handle, global::Android.Runtime.JniHandleOwnership transfer)
		{
			return global::Java.Lang.Object.GetObject<IGeoCoder> (handle, transfer);
		}

		/// <summary>
		/// Validate is called inside the base-constructor argument, so the check happens before the
		/// wrapper takes the handle. An object that is not an instance of the interface raises
		/// InvalidCastException naming its real class.
		/// </summary>
		static IntPtr Validate (IntPtr handle)
		{
			if (!global::Android.Runtime.JNIEnv.IsInstanceOf (handle, java_class_ref))
				throw new global::System.InvalidCastException (string.Format ("Unable to convert instance of type '{0}' to type '{1}'.",
						global::Android.Runtime.JNIEnv.GetClassNameFromInstance (handle), "com.zenmefen.navapp.GeoCoder"));
			return handle;
		}

		/// <summary>
		/// Dispose frees the global class reference first, then lets the base class release the
		/// object handle. Resetting class_ref to zero keeps a repeated Dispose from deleting it
		/// twice.
		/// </summary>
		protected override void Dispose (bool disposing)
		{
			if (class_ref != IntPtr.Zero)
				global::Android.Runtime.JNIEnv.DeleteGlobalRef (class_ref);
			class_ref = IntPtr.Zero;
			base.Dispose (disposing);
		}

	

		public IGeoCoderInvoker (IntPtr handle, global::Android.Runtime.JniHandleOwnership transfer) : base (Validate (handle), transfer)
		{
			// The class reference from GetObjectClass is local and would expire with the current
			// JNI frame. It is copied to a global reference in class_ref, and the local reference
			// is then deleted.
			IntPtr local_ref = JNIEnv.GetObjectClass (((global::Java.Lang.Object) this).Handle);
			class_ref = JNIEnv.NewGlobalRef (local_ref);
			JNIEnv.DeleteLocalRef (local_ref);
		}

		static Delegate cb_getRouteableFromLocation_DDILcom_zenmefen_navapp_Routeable_ListListener_;
#pragma warning disable 0169
		static Delegate GetGetRouteableFromLocation_DDILcom_zenmefen_navapp_Routeable_ListListener_Handler ()
		{
			// The delegate is created on the first request and cached, so every request gets the
			// same delegate.
			if (cb_getRouteableFromLocation_DDILcom_zenmefen_navapp_Routeable_ListListener_ == null)
				cb_getRouteableFromLocation_DDILcom_zenmefen_navapp_Routeable_ListListener_ = JNINativeWrapper.CreateDelegate ((Action<IntPtr, IntPtr, double, double, int, IntPtr>) n_GetRouteableFromLocation_DDILcom_zenmefen_navapp_Routeable_ListListener_);
			return cb_getRouteableFromLocation_DDILcom_zenmefen_navapp_Routeable_ListListener_;
		}

		static void n_GetRouteableFromLocation_DDILcom_zenmefen_navapp_Routeable_ListListener_ (IntPtr jnienv, IntPtr native__this, double p0, double p1, int p2, IntPtr native_p3)
		{
			// The two doubles and the int arrive as plain values and are passed on unchanged; only
			// the object handles need wrapping. DoNotTransfer leaves the Java caller owning them.
			global::Com.Zenmefen.Navapp.IGeoCoder __this = global::Java.Lang.Object.GetObject<global::Com.Zenmefen.Navapp.IGeoCoder> (jnienv, native__this, global::Android.Runtime.JniHandleOwnership.DoNotTransfer);
			global::Com.Zenmefen.Navapp.IRouteableListListener p3 = global::Java.Lang.Object.GetObject<global::Com.Zenmefen.Navapp.IRouteableListListener> (native_p3, global::Android.Runtime.JniHandleOwnership.DoNotTransfer);
			__this.GetRouteableFromLocation (p0, p1, p2, p3);
		}
#pragma warning restore 0169

		IntPtr id_getRouteableFromLocation_DDILcom_zenmefen_navapp_Routeable_ListListener_;
		public unsafe void GetRouteableFromLocation (double p0, double p1, int p2, global::Com.Zenmefen.Navapp.IRouteableListListener p3)
		{
			// The JNI signature (DDI…)V reads as double, double, int, then a listener object,
			// returning void. The ID is looked up on class_ref once per instance.
			if (id_getRouteableFromLocation_DDILcom_zenmefen_navapp_Routeable_ListListener_ == IntPtr.Zero)
				id_getRouteableFromLocation_DDILcom_zenmefen_navapp_Routeable_ListListener_ = JNIEnv.GetMethodID (class_ref, "getRouteableFromLocation", "(DDILcom/zenmefen/navapp/Routeable$ListListener;)V");
			// The argument slots must follow the signature order. For example, p0 = 1.5 goes into
			// slot 0 as a double and p2 = 3 into slot 2 as an int.
			JValue* __args = stackalloc JValue [4];
			__args [0] = new JValue (p0);
			__args [1] = new JValue (p1);
			__args [2] = new JValue (p2);
			// A null listener is passed as a zero handle, so Java receives null.
			__args [3] = new JValue ((p3 == null) ? IntPtr.Zero : ((global::Java.Lang.Object) p3).Handle);
			JNIEnv.CallVoidMethod  (((global::Java.Lang.Object) this).Handle, id_getRouteableFromLocation_DDILcom_zenmefen_navapp_Routeable_ListListener_, __args);
		}

		static Delegate cb_getRouteableFromLocationName_Ljava_lang_String_ILcom_zenmefen_navapp_Routeable_ListListener_;
#pragma warning disable 0169
		static Delegate GetGetRouteableFromLocationName_Ljava_lang_String_ILcom_zenmefen_navapp_Routeable_ListListener_Handler ()
		{
			if (cb_getRouteableFromLocationName_Ljava_lang_String_ILcom_zenmefen_navapp_Routeable_ListListener_ == null)
				cb_getRouteableFromLocationName_Ljava_lang_String_ILcom_zenmefen_navapp_Routeable_ListListener_ = JNINativeWrapper.CreateDelegate ((Action<IntPtr, IntPtr, IntPtr, int, IntPtr>) n_GetRouteableFromLocationName_Ljava_lang_String_ILcom_zenmefen_navapp_Routeable_ListListener_);
			return cb_getRouteableFromLocationName_Ljava_lang_String_ILcom_zenmefen_navapp_Routeable_ListListener_;
		}

		static void n_GetRouteableFromLocationName_Ljava_lang_String_ILcom_zenmefen_navapp_Routeable_ListListener_ (IntPtr jnienv, IntPtr native__this, IntPtr native_p0, int p1, IntPtr native_p2)
		{
			global::Com.Zenmefen.Navapp.IGeoCoder __this = global::Java.Lang.Object.GetObject<global::Com.Zenmefen.Navapp.IGeoCoder> (jnienv, native__this, global::Android.Runtime.JniHandleOwnership.DoNotTransfer);
			// GetString copies the Java string into a managed string without taking over the
			// caller's reference. A Java null gives a null p0.
			string p0 = JNIEnv.GetString (native_p0, JniHandleOwnership.DoNotTransfer);
			global::Com.Zenmefen.Navapp.IRouteableListListener p2 = global::Java.Lang.Object.GetObject<global::Com.Zenmefen.Navapp.IRouteableListListener> (native_p2, global::Android.Runtime.JniHandleOwnership.DoNotTransfer);
			__this.GetRouteableFromLocationName (p0, p1, p2);
		}
#pragma warning restore 0169

		IntPtr id_getRouteableFromLocationName_Ljava_lang_String_ILcom_zenmefen_navapp_Routeable_ListListener_;
		public unsafe void GetRouteableFromLocationName (string p0, int p1, global::Com.Zenmefen.Navapp.IRouteableListListener p2)
		{
			// The signature reads as String, int, then a listener, returning void. It must match
			// the Java method, or the lookup fails.
			if (id_getRouteableFromLocationName_Ljava_lang_String_ILcom_zenmefen_navapp_Routeable_ListListener_ == IntPtr.Zero)
				id_getRouteableFromLocationName_Ljava_lang_String_ILcom_zenmefen_navapp_Routeable_ListListener_ = JNIEnv.GetMethodID (class_ref, "getRouteableFromLocationName", "(Ljava/lang/String;ILcom/zenmefen/navapp/Routeable$ListListener;)V");
			// A local Java string is created for this call and deleted once CallVoidMethod
			// returns, so repeated calls do not pile up local references in the frame.
			IntPtr native_p0 = JNIEnv.NewString (p0);
			JValue* __args = stackalloc JValue [3];
			__args [0] = new JValue (native_p0);
			__args [1] = new JValue (p1);
			__args [2] = new JValue ((p2 == null) ? IntPtr.Zero : ((global::Java.Lang.Object) p2).Handle);
			JNIEnv.CallVoidMethod  (((global::Java.Lang.Object) this).Handle, id_getRouteableFromLocationName_Ljava_lang_String_ILcom_zenmefen_navapp_Routeable_ListListener_, __args);
			JNIEnv.DeleteLocalRef (native_p0);
		}

		/// <summary>
		/// This descriptor supplies the interface handle and managed type used by java_class_ref,
		/// JniPeerMembers and ThresholdType.
		/// </summary>
		internal static readonly JniPeerMembers _members =  new XAPeerMembers ("com/zenmefen/navapp/GeoCoder", typeof (IGeoCoderInvoker));
	}
}
