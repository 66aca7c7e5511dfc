#pragma warning disable 1591

using System;
using Android.Runtime;
using Java.Interop;

namespace Com.Zenmefen.Navapp {

	// Metadata.xml XPath interface reference: path="/api/package[@name='com.zenmefen.navapp']/interface[@name='Debug.CurrentLocationListener']"
	[global::Android.Runtime.Register ("com/zenmefen/navapp/Debug$CurrentLocationListener", DoNotGenerateAcw=true)]
	internal class IDebugCurrentLocationListenerInvoker : global::Java.Lang.Object, global::Com.Zenmefen.Navapp.IDebugCurrentLocationListener {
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

		public static  IDebugCurrentLocationListener GetObject (IntPtr handle, global::Android.Runtime.JniHandleOwnership transfer)
		{
			return global::Java.Lang.Object.GetObject<IDebugCurrentLocationListener> (handle, transfer);
		}

		static IntPtr Validate (IntPtr handle)
		{
			if (!global::Android.Runtime.JNIEnv.IsInstanceOf (handle, java_class_ref))
				throw new global::System.InvalidCastException (string.Format ("Unable to convert instance of type '{0}' to type '{1}'.",
						global::Android.Runtime.JNIEnv.GetClassNameFromInstance (handle), "com.zenmefen.navapp.Debug.CurrentLocationListener"));
			return handle;
		}

		protected override void Dispose (bool disposing)
		{
			if (class_ref != IntPtr.Zero)
				global::Android.Runtime.JNIEnv.DeleteGlobalRef (class_ref);
			class_ref = IntPtr.Zero;
			base.Dispose (disposing);
		}

	

		public IDebugCurrentLocationListenerInvoker (IntPtr handle, global::Android.Runtime.JniHandleOwnership transfer) : base (Validate (handle), transfer)
		{
			IntPtr local_ref = JNIEnv.GetObjectClass (((global::Java.Lang.Object) this).Handle);
			class_ref = JNIEnv.NewGlobalRef (local_ref);
			JNIEnv.DeleteLocalRef (local_ref);
		}

		static Delegate cb_onCurrentLocationResult_Lcom_zenmefen_navapp_Debug_CurrentLocationResult_;
#pragma warning disable 0169
		static Delegate GetOnCurrentLocationResult_Lcom_zenmefen_navapp_Debug_CurrentLocationResult_Handler ()
		{
			if (cb_onCurrentLocationResult_Lcom_zenmefen_navapp_Debug_CurrentLocationResult_ == null)
				cb_onCurrentLocationResult_Lcom_zenmefen_navapp_Debug_CurrentLocationResult_ = JNINativeWrapper.CreateDelegate ((Action<IntPtr, IntPtr, IntPtr>) n_OnCurrentLocationResult_Lcom_zenmefen_navapp_Debug_CurrentLocationResult_);
			return cb_onCurrentLocationResult_Lcom_zenmefen_navapp_Debug_CurrentLocationResult_;
		}

		static void n_OnCurrentLocationResult_Lcom_zenmefen_navapp_Debug_CurrentLocationResult_ (IntPtr jnienv, IntPtr native__this, IntPtr native_p0)
		{
			global::Com.Zenmefen.Navapp.IDebugCurrentLocationListener __this = global::Java.Lang.Object.GetObject<global::Com.Zenmefen.Navapp.IDebugCurrentLocationListener> (jnienv, native__this, global::Android.Runtime.JniHandleOwnership.DoNotTransfer);
			global::Com.Zenmefen.Navapp.DebugCurrentLocationResult p0 = global::Java.Lang.Object.GetObject<global::Com.Zenmefen.Navapp.DebugCurrentLocationResult> (native_p0, global::Android.Runtime.JniHandleOwnership.DoNotTransfer);
			__this.OnCurrentLocationResult (p0);
		}
#pragma warning restore 0169

		IntPtr id_onCurrentLocationResult_Lcom_zenmefen_navapp_Debug_CurrentLocationResult_;
		public unsafe void OnCurrentLocationResult (global::Com.Zenmefen.Navapp.DebugCurrentLocationResult p0)
		{
			if (id_onCurrentLocationResult_Lcom_zenmefen_navapp_Debug_CurrentLocationResult_ == IntPtr.Zero)
				id_onCurrentLocationResult_Lcom_zenmefen_navapp_Debug_CurrentLocationResult_ = JNIEnv.GetMethodID (class_ref, "onCurrentLocationResult", "(Lcom/zenmefen/navapp/Debug$CurrentLocationResult;)V");
			JValue* __args = stackalloc JValue [1];
			__args [0] = new JValue ((p0 == null) ? IntPtr.Zero : ((global::Java.Lang.Object) p0).Handle);
			JNIEnv.CallVoidMethod  (((global::Java.Lang.Object) this).Handle, id_onCurrentLocationResult_Lcom_zenmefen_navapp_Debug_CurrentLocationResult_, __args);
		}

		internal static readonly JniPeerMembers _members =  new XAPeerMembers ("com/zenmefen/navapp/Debug$CurrentLocationListener", typeof (IDebugCurrentLocationListenerInvoker));
	}
}
