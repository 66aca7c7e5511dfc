/*
 * Wraps a Java object that implements a one-method listener interface so that .NET code can use it
 * as an IDebugInstructionListener. The constructor checks the handle against the Java interface,
 * then keeps a global reference to the object's runtime class; method lookups and ThresholdClass
 * use that reference until Dispose releases it. Calls from Java arrive through n_OnInstruction,
 * which wraps the handles and forwards to the managed listener, and calls from .NET go out through
 * OnInstruction.
 */
using System;
using Android.Runtime;
using Java.Interop;

namespace Com.Zenmefen.Navapp {
	// Metadata.xml XPath interface reference: path="/api/package[@name='com.zenmefen.navapp']/interface[@name='Debug.InstructionListener']"
	[global::Android.Runtime.Register ("com/zenmefen/navapp/Debug$InstructionListener", DoNotGenerateAcw=true)]
	internal class IDebugInstructionListenerInvoker : global::Java.Lang.Object, global::Com.Zenmefen.Navapp.IDebugInstructionListener {
		/// <summary>
		/// This holds a global reference to the concrete Java class of the wrapped object, not to
		/// the interface. It is zero after Dispose.
		/// </summary>
		nint class_ref;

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

		public static  IDebugInstructionListener GetObject (IntPtr handle, global::Android.Runtime.JniHandleOwnership transfer)
		{
			return global::Java.Lang.Object.GetObject<IDebugInstructionListener> (handle, transfer);
		}

		/// <summary>
		/// Validate runs before the base constructor takes the handle. A handle whose object does
		/// not implement the interface therefore fails with an InvalidCastException that names its
		/// actual class, and no wrapper is produced.
		/// </summary>
		static IntPtr Validate (IntPtr handle)
		{
			if (!global::Android.Runtime.JNIEnv.IsInstanceOf (handle, java_class_ref))
				throw new global::System.InvalidCastException (string.Format ("Unable to convert instance of type '{0}' to type '{1}'.",
						global::Android.Runtime.JNIEnv.GetClassNameFromInstance (handle), "com.zenmefen.navapp.Debug.InstructionListener"));
			return handle;
		}

		/// <summary>
		/// The global class reference is released before base disposal. The zero check and the
		/// reset make a repeated Dispose skip the delete.
		/// </summary>
		protected override void Dispose (bool disposing)
		{
			if (class_ref != IntPtr.Zero)
				global::Android.Runtime.JNIEnv.DeleteGlobalRef (class_ref);
			class_ref = IntPtr.Zero;
			base.Dispose (disposing);
		}

	

		public IDebugInstructionListenerInvoker (IntPtr handle, global::Android.Runtime.JniHandleOwnership transfer) : base (Validate (handle), transfer)
		{
			// GetObjectClass returns a local reference that is valid only in the current JNI
			// frame. The constructor promotes it to a global reference for the invoker's lifetime
			// and then drops the local one.
			IntPtr local_ref = JNIEnv.GetObjectClass (((global::Java.Lang.Object) this).Handle);
			class_ref = JNIEnv.NewGlobalRef (local_ref);
			JNIEnv.DeleteLocalRef (local_ref);
		}

		static Delegate cb_onInstruction_Lorg_json_JSONObject_;
#pragma warning disable 0169
		static Delegate GetOnInstruction_Lorg_json_JSONObject_Handler ()
		{
			if (cb_onInstruction_Lorg_json_JSONObject_ == null)
				cb_onInstruction_Lorg_json_JSONObject_ = JNINativeWrapper.CreateDelegate ((Action<IntPtr, IntPtr, IntPtr>) n_OnInstruction_Lorg_json_JSONObject_);
			return cb_onInstruction_Lorg_json_JSONObject_;
		}

		static void n_OnInstruction_Lorg_json_JSONObject_ (IntPtr jnienv, IntPtr native__this, IntPtr native_p0)
		{
			global::Com.Zenmefen.Navapp.IDebugInstructionListener __this = global::Java.Lang.Object.GetObject<global::Com.Zenmefen.Navapp.IDebugInstructionListener> (jnienv, native__this, global::Android.Runtime.JniHandleOwnership.DoNotTransfer);
			// The JSON argument is wrapped without taking ownership. A Java null arrives as a zero
			// handle and gives a null p0.
			global::Org.Json.JSONObject p0 = global::Java.Lang.Object.GetObject<global::Org.Json.JSONObject> (native_p0, global::Android.Runtime.JniHandleOwnership.DoNotTransfer);
			__this.OnInstruction (p0);
		}
#pragma warning restore 0169

		IntPtr id_onInstruction_Lorg_json_JSONObject_;
		public unsafe void OnInstruction (global::Org.Json.JSONObject p0)
		{
			// The method is looked up on the runtime class rather than on the interface, once per
			// invoker instance.
			if (id_onInstruction_Lorg_json_JSONObject_ == IntPtr.Zero)
				id_onInstruction_Lorg_json_JSONObject_ = JNIEnv.GetMethodID (class_ref, "onInstruction", "(Lorg/json/JSONObject;)V");
			JValue* __args = stackalloc JValue [1];
			__args [0] = new JValue ((p0 == null) ? IntPtr.Zero : ((global::Java.Lang.Object) p0).Handle);
			JNIEnv.CallVoidMethod  (((global::Java.Lang.Object) this).Handle, id_onInstruction_Lorg_json_JSONObject_, __args);
		}

		internal static readonly JniPeerMembers _members =  new XAPeerMembers ("com/zenmefen/navapp/Debug$InstructionListener", typeof (IDebugInstructionListenerInvoker));
	}
}
