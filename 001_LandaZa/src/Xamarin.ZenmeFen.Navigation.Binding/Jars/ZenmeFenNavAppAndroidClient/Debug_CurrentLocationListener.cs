/*
 * Connects the Java listener method onCurrentLocationResult to .NET in both directions. Calls from
 * Java enter through the static n_OnCurrentLocationResult, which wraps the raw JNI handles and
 * forwards to the managed listener. Calls from .NET go out through OnCurrentLocationResult, which
 * looks up the Java method once and invokes it on the wrapped Java object.
 */
#pragma warning disable 1591

using System;
using Android.Runtime;
using Java.Interop;

namespace Com.Zenmefen.Navapp {

	// Metadata.xml XPath interface reference: path="/api/package[@name='com.zenmefen.navapp']/interface[@name='Debug.CurrentLocationListener']"
	internal partial class IDebugCurrentLocationListenerInvoker {
		static Delegate cb_onCurrentLocationResult_Lcom_zenmefen_navapp_Debug_CurrentLocationResult_;
#pragma warning disable 0169
		static Delegate GetOnCurrentLocationResult_Lcom_zenmefen_navapp_Debug_CurrentLocationResult_Handler ()
		{
			// The delegate is built on the first request and then kept, so every later request
			// returns the same delegate. CreateDelegate wraps the callback in the runtime's
			// handling for exceptions raised during calls that arrive from Java.
			if (cb_onCurrentLocationResult_Lcom_zenmefen_navapp_Debug_CurrentLocationResult_ == null)
				cb_onCurrentLocationResult_Lcom_zenmefen_navapp_Debug_CurrentLocationResult_ = JNINativeWrapper.CreateDelegate ((Action<IntPtr, IntPtr, IntPtr>) n_OnCurrentLocationResult_Lcom_zenmefen_navapp_Debug_CurrentLocationResult_);
			return cb_onCurrentLocationResult_Lcom_zenmefen_navapp_Debug_CurrentLocationResult_;
		}

		static void n_OnCurrentLocationResult_Lcom_zenmefen_navapp_Debug_CurrentLocationResult_ (IntPtr jnienv, IntPtr native__this, IntPtr native_p0)
		{
			// DoNotTransfer means the wrappers do not take ownership of the handles, so the Java
			// caller's references stay intact after the call.
			global::Com.Zenmefen.Navapp.IDebugCurrentLocationListener __this = global::Java.Lang.Object.GetObject<global::Com.Zenmefen.Navapp.IDebugCurrentLocationListener> (jnienv, native__this, global::Android.Runtime.JniHandleOwnership.DoNotTransfer);
			global::Com.Zenmefen.Navapp.DebugCurrentLocationResult p0 = global::Java.Lang.Object.GetObject<global::Com.Zenmefen.Navapp.DebugCurrentLocationResult> (native_p0, global::Android.Runtime.JniHandleOwnership.DoNotTransfer);
			__this.OnCurrentLocationResult (p0);
		}
#pragma warning restore 0169

		IntPtr id_onCurrentLocationResult_Lcom_zenmefen_navapp_Debug_CurrentLocationResult_;
		public unsafe void OnCurrentLocationResult (global::Com.Zenmefen.Navapp.DebugCurrentLocationResult p0)
		{
			// The ID is resolved against class_ref on the first call and cached per instance. A
			// zero value means it has not been looked up yet.
			if (id_onCurrentLocationResult_Lcom_zenmefen_navapp_Debug_CurrentLocationResult_ == IntPtr.Zero)
				id_onCurrentLocationResult_Lcom_zenmefen_navapp_Debug_CurrentLocationResult_ = JNIEnv.GetMethodID (class_ref, "onCurrentLocationResult", "(Lcom/zenmefen/navapp/Debug$CurrentLocationResult;)V");
			JValue* __args = stackalloc JValue [1];
			// A null managed argument is passed as a zero handle, which Java receives as null.
			__args [0] = new JValue ((p0 == null) ? IntPtr.Zero : ((global::Java.Lang.Object) p0).Handle);
			JNIEnv.CallVoidMethod  (((global::Java.Lang.Object) this).Handle, id_onCurrentLocationResult_Lcom_zenmefen_navapp_Debug_CurrentLocationResult_, __args);
		}
	}
}
