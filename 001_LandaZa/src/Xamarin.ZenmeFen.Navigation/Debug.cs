/*
 * Exposes a Java object's debug operations to managed code and lets Java call into a managed
 * IDebug implementation. Managed calls go through IDebugInvoker: each public method resolves its
 * JNI method ID once on the wrapped object's class, packs its arguments into a stack-allocated
 * JValue array in descriptor order, and calls CallVoidMethod. Calls from Java land in the static
 * n_ methods, which the Get...Handler methods named in the Register attributes hand out as cached
 * delegates. These methods turn raw handles back into managed wrappers, including the
 * current-location, instruction and trip-demo listener types, and then call the managed
 * implementation.
 */
using System;
using Android.Runtime;
using Com.Zenmefen.Navapp.Internals;
using Java.Interop;

using IJavaCallback = Com.Zenmefen.Navapp.Internals.ICallback;
using IJavaNativeCallType = Com.Zenmefen.Navapp.Internals.NativeCallType;

namespace Com.Zenmefen.Navapp
{
    // Metadata.xml XPath interface reference: path="/api/package[@name='com.zenmefen.navapp']/interface[@name='Debug']"
    [Register ("com/zenmefen/navapp/Debug", "", "Com.Zenmefen.Navapp.IDebugInvoker, Com.Zenmefen.Navapp.Navigation.Xamarin.Binding")]
	public partial interface IDebug : IJavaObject
	{
		// Metadata.xml XPath method reference: path="/api/package[@name='com.zenmefen.navapp']/interface[@name='Debug']/method[@name='clearCurrentLocation' and count(parameter)=1 and parameter[1][@type='com.zenmefen.navapp.Debug.CurrentLocationListener']]"
		[Register ("clearCurrentLocation", "(Lcom/zenmefen/navapp/Debug$CurrentLocationListener;)V", "GetClearCurrentLocation_Lcom_zenmefen_navapp_Debug_CurrentLocationListener_Handler:Com.Zenmefen.Navapp.IDebugInvoker, Com.Zenmefen.Navapp.Navigation.Xamarin.Binding")]
		void ClearCurrentLocation (IDebugCurrentLocationListener p0);

		// Metadata.xml XPath method reference: path="/api/package[@name='com.zenmefen.navapp']/interface[@name='Debug']/method[@name='registerInstructionListener' and count(parameter)=1 and parameter[1][@type='com.zenmefen.navapp.Debug.InstructionListener']]"
		[Register ("registerInstructionListener", "(Lcom/zenmefen/navapp/Debug$InstructionListener;)V", "GetRegisterInstructionListener_Lcom_zenmefen_navapp_Debug_InstructionListener_Handler:Com.Zenmefen.Navapp.IDebugInvoker, Com.Zenmefen.Navapp.Navigation.Xamarin.Binding")]
		void RegisterInstructionListener (IDebugInstructionListener p0);

		// Metadata.xml XPath method reference: path="/api/package[@name='com.zenmefen.navapp']/interface[@name='Debug']/method[@name='setCurrentLocation' and count(parameter)=2 and parameter[1][@type='com.zenmefen.navapp.Routeable'] and parameter[2][@type='com.zenmefen.navapp.Debug.CurrentLocationListener']]"
		[Register ("setCurrentLocation", "(Lcom/zenmefen/navapp/Routeable;Lcom/zenmefen/navapp/Debug$CurrentLocationListener;)V", "GetSetCurrentLocation_Lcom_zenmefen_navapp_Routeable_Lcom_zenmefen_navapp_Debug_CurrentLocationListener_Handler:Com.Zenmefen.Navapp.IDebugInvoker, Com.Zenmefen.Navapp.Navigation.Xamarin.Binding")]
		void SetCurrentLocation (IRouteable p0, IDebugCurrentLocationListener p1);

		// Metadata.xml XPath method reference: path="/api/package[@name='com.zenmefen.navapp']/interface[@name='Debug']/method[@name='startTripDemo' and count(parameter)=3 and parameter[1][@type='short'] and parameter[2][@type='boolean'] and parameter[3][@type='com.zenmefen.navapp.Debug.TripDemoListener']]"
		[Register ("startTripDemo", "(SZLcom/zenmefen/navapp/Debug$TripDemoListener;)V", "GetStartTripDemo_SZLcom_zenmefen_navapp_Debug_TripDemoListener_Handler:Com.Zenmefen.Navapp.IDebugInvoker, Com.Zenmefen.Navapp.Navigation.Xamarin.Binding")]
		void StartTripDemo (short p0, bool p1, IDebugTripDemoListener p2);

		// Metadata.xml XPath method reference: path="/api/package[@name='com.zenmefen.navapp']/interface[@name='Debug']/method[@name='stopTripDemo' and count(parameter)=1 and parameter[1][@type='com.zenmefen.navapp.Debug.TripDemoListener']]"
		[Register ("stopTripDemo", "(Lcom/zenmefen/navapp/Debug$TripDemoListener;)V", "GetStopTripDemo_Lcom_zenmefen_navapp_Debug_TripDemoListener_Handler:Com.Zenmefen.Navapp.IDebugInvoker, Com.Zenmefen.Navapp.Navigation.Xamarin.Binding")]
		void StopTripDemo (IDebugTripDemoListener p0);

		// Metadata.xml XPath method reference: path="/api/package[@name='com.zenmefen.navapp']/interface[@name='Debug']/method[@name='unregisterInstructionListener' and count(parameter)=1 and parameter[1][@type='com.zenmefen.navapp.Debug.InstructionListener']]"
		[Register ("unregisterInstructionListener", "(Lcom/zenmefen/navapp/Debug$InstructionListener;)V", "GetUnregisterInstructionListener_Lcom_zenmefen_navapp_Debug_InstructionListener_Handler:Com.Zenmefen.Navapp.IDebugInvoker, Com.Zenmefen.Navapp.Navigation.Xamarin.Binding")]
		void UnregisterInstructionListener (IDebugInstructionListener p0);

	}

	[global::Android.Runtime.Register ("com/zenmefen/navapp/Debug", DoNotGenerateAcw=true)]
	internal partial class IDebugInvoker : global::Java.Lang.Object, IDebug {
		/// <summary>
		/// Peer metadata for the Java Debug interface, shared by all invokers and internal, so it
		/// is visible across the assembly.
		/// </summary>
		internal static readonly JniPeerMembers _members = new XAPeerMembers ("com/zenmefen/navapp/Debug", typeof (IDebugInvoker));

		/// <summary>
		/// The Debug interface class, used only by Validate to test that a handle implements it.
		/// </summary>
		static IntPtr java_class_ref {
			get { return _members.JniPeerType.PeerReference.Handle; }
		}

		public override global::Java.Interop.JniPeerMembers JniPeerMembers {
			get { return _members; }
		}

		protected override IntPtr ThresholdClass {
			// Returns the per-instance runtime class from the constructor, not the interface
			// class.
			get { return class_ref; }
		}

		protected override global::System.Type ThresholdType {
			get { return _members.ManagedPeerType; }
		}

		/// <summary>
		/// Global reference to the wrapped object's runtime class. Every method ID below is
		/// resolved on it, and it must stay valid until Dispose.
		/// </summary>
		IntPtr class_ref;

		/// <summary>
		/// Returns the managed peer already bound to the handle or wraps it; transfer decides
		/// whether the wrapper takes ownership of the passed reference.
		/// </summary>
		public static IDebug GetObject (IntPtr handle, JniHandleOwnership transfer)
		{
			return global::Java.Lang.Object.GetObject<IDebug> (handle, transfer);
		}

		/// <summary>
		/// Evaluated as the base-constructor argument, so an object that does not implement Debug
		/// throws InvalidCastException, naming its real class, before the wrapper is built.
		/// </summary>
		static IntPtr Validate (IntPtr handle)
		{
			if (!JNIEnv.IsInstanceOf (handle, java_class_ref))
				throw new InvalidCastException (string.Format ("Unable to convert instance of type '{0}' to type '{1}'.",
						JNIEnv.GetClassNameFromInstance (handle), "com.zenmefen.navapp.Debug"));
			return handle;
		}

		protected override void Dispose (bool disposing)
		{
			// Deletes the global class reference once and zeroes it, so a second Dispose skips the
			// delete; the base then releases the object handle.
			if (this.class_ref != IntPtr.Zero)
				JNIEnv.DeleteGlobalRef (this.class_ref);
			this.class_ref = IntPtr.Zero;
			base.Dispose (disposing);
		}

		public IDebugInvoker (IntPtr handle, JniHandleOwnership transfer) : base (Validate (handle), transfer)
		{
			// The local class reference lives only for the current JNI frame. A global copy is
			// kept for the method ID lookups, and the local slot is freed immediately.
			IntPtr local_ref = JNIEnv.GetObjectClass (this.Handle);
			this.class_ref = JNIEnv.NewGlobalRef (local_ref);
			JNIEnv.DeleteLocalRef (local_ref);
		}

		/// <summary>
		/// Cached delegate for clearCurrentLocation, built once and kept referenced in a static
		/// field for as long as Java may call it.
		/// </summary>
		static Delegate cb_clearCurrentLocation_Lcom_zenmefen_navapp_Debug_CurrentLocationListener_;
#pragma warning disable 0169
		/// <summary>
		/// Found by name through the connector string in the interface's Register attribute;
		/// JNINativeWrapper.CreateDelegate wraps the n_ method for calls arriving from Java.
		/// </summary>
		static Delegate GetClearCurrentLocation_Lcom_zenmefen_navapp_Debug_CurrentLocationListener_Handler ()
		{
			if (cb_clearCurrentLocation_Lcom_zenmefen_navapp_Debug_CurrentLocationListener_ == null)
				cb_clearCurrentLocation_Lcom_zenmefen_navapp_Debug_CurrentLocationListener_ = JNINativeWrapper.CreateDelegate ((Action<IntPtr, IntPtr, IntPtr>) n_ClearCurrentLocation_Lcom_zenmefen_navapp_Debug_CurrentLocationListener_);
			return cb_clearCurrentLocation_Lcom_zenmefen_navapp_Debug_CurrentLocationListener_;
		}

		static void n_ClearCurrentLocation_Lcom_zenmefen_navapp_Debug_CurrentLocationListener_ (IntPtr jnienv, IntPtr native__this, IntPtr native_p0)
		{
			// Both handles come from the Java caller's frame, so DoNotTransfer is used and no
			// reference ownership moves to the wrappers.
			IDebug __this = global::Java.Lang.Object.GetObject<IDebug> (jnienv, native__this, JniHandleOwnership.DoNotTransfer)!;
			IDebugCurrentLocationListener? p0 = global::Java.Lang.Object.GetObject<IDebugCurrentLocationListener> (native_p0, JniHandleOwnership.DoNotTransfer)!;
			__this.ClearCurrentLocation (p0);
		}
#pragma warning restore 0169

		/// <summary>
		/// Zero until the first call; after that, the lookup by name and descriptor is skipped.
		/// </summary>
		IntPtr id_clearCurrentLocation_Lcom_zenmefen_navapp_Debug_CurrentLocationListener_;
		public unsafe void ClearCurrentLocation (IDebugCurrentLocationListener? p0)
		{
			if (id_clearCurrentLocation_Lcom_zenmefen_navapp_Debug_CurrentLocationListener_ == IntPtr.Zero)
				id_clearCurrentLocation_Lcom_zenmefen_navapp_Debug_CurrentLocationListener_ = JNIEnv.GetMethodID (class_ref, "clearCurrentLocation", "(Lcom/zenmefen/navapp/Debug$CurrentLocationListener;)V");
			// One slot per parameter in the descriptor; the stack memory is released when the
			// method returns, after the synchronous call has finished.
			JValue* __args = stackalloc JValue [1];
			__args [0] = new JValue (p0);
			// Calls the method on the wrapped object with the listener's JNI handle as the only
			// argument.
			JNIEnv.CallVoidMethod  (Handle, id_clearCurrentLocation_Lcom_zenmefen_navapp_Debug_CurrentLocationListener_, __args);
		}

		/// <summary>
		/// Delegate cache for registerInstructionListener, filled on first request just like the
		/// clearCurrentLocation cache.
		/// </summary>
		static Delegate cb_registerInstructionListener_Lcom_zenmefen_navapp_Debug_InstructionListener_;
#pragma warning disable 0169
		static Delegate GetRegisterInstructionListener_Lcom_zenmefen_navapp_Debug_InstructionListener_Handler ()
		{
			if (cb_registerInstructionListener_Lcom_zenmefen_navapp_Debug_InstructionListener_ == null)
				cb_registerInstructionListener_Lcom_zenmefen_navapp_Debug_InstructionListener_ = JNINativeWrapper.CreateDelegate ((Action<IntPtr, IntPtr, IntPtr>) n_RegisterInstructionListener_Lcom_zenmefen_navapp_Debug_InstructionListener_);
			return cb_registerInstructionListener_Lcom_zenmefen_navapp_Debug_InstructionListener_;
		}

		static void n_RegisterInstructionListener_Lcom_zenmefen_navapp_Debug_InstructionListener_ (IntPtr jnienv, IntPtr native__this, IntPtr native_p0)
		{
			// Converts the receiver and the listener handle into managed peers before forwarding,
			// so the managed implementation never sees raw pointers.
			IDebug __this = global::Java.Lang.Object.GetObject<IDebug> (jnienv, native__this, JniHandleOwnership.DoNotTransfer)!;
			IDebugInstructionListener? p0 = global::Java.Lang.Object.GetObject<IDebugInstructionListener> (native_p0, JniHandleOwnership.DoNotTransfer)!;
			__this.RegisterInstructionListener (p0);
		}
#pragma warning restore 0169

		IntPtr id_registerInstructionListener_Lcom_zenmefen_navapp_Debug_InstructionListener_;
		public unsafe void RegisterInstructionListener (IDebugInstructionListener? p0)
		{
			// The descriptor names the instruction-listener type, so a listener wrapper of another
			// Java type would not match this method.
			if (id_registerInstructionListener_Lcom_zenmefen_navapp_Debug_InstructionListener_ == IntPtr.Zero)
				id_registerInstructionListener_Lcom_zenmefen_navapp_Debug_InstructionListener_ = JNIEnv.GetMethodID (class_ref, "registerInstructionListener", "(Lcom/zenmefen/navapp/Debug$InstructionListener;)V");
			JValue* __args = stackalloc JValue [1];
			__args [0] = new JValue (p0);
			JNIEnv.CallVoidMethod  (Handle, id_registerInstructionListener_Lcom_zenmefen_navapp_Debug_InstructionListener_, __args);
		}

		/// <summary>
		/// Cached delegate for setCurrentLocation; its delegate type carries two extra handles, one
		/// for each reference parameter.
		/// </summary>
		static Delegate cb_setCurrentLocation_Lcom_zenmefen_navapp_Routeable_Lcom_zenmefen_navapp_Debug_CurrentLocationListener_;
#pragma warning disable 0169
		static Delegate GetSetCurrentLocation_Lcom_zenmefen_navapp_Routeable_Lcom_zenmefen_navapp_Debug_CurrentLocationListener_Handler ()
		{
			if (cb_setCurrentLocation_Lcom_zenmefen_navapp_Routeable_Lcom_zenmefen_navapp_Debug_CurrentLocationListener_ == null)
				cb_setCurrentLocation_Lcom_zenmefen_navapp_Routeable_Lcom_zenmefen_navapp_Debug_CurrentLocationListener_ = JNINativeWrapper.CreateDelegate ((Action<IntPtr, IntPtr, IntPtr, IntPtr>) n_SetCurrentLocation_Lcom_zenmefen_navapp_Routeable_Lcom_zenmefen_navapp_Debug_CurrentLocationListener_);
			return cb_setCurrentLocation_Lcom_zenmefen_navapp_Routeable_Lcom_zenmefen_navapp_Debug_CurrentLocationListener_;
		}

		static void n_SetCurrentLocation_Lcom_zenmefen_navapp_Routeable_Lcom_zenmefen_navapp_Debug_CurrentLocationListener_ (IntPtr jnienv, IntPtr native__this, IntPtr native_p0, IntPtr native_p1)
		{
			// Each argument handle is converted on its own, in descriptor order: the Routeable
			// first, then the listener.
			IDebug __this = global::Java.Lang.Object.GetObject<IDebug> (jnienv, native__this, JniHandleOwnership.DoNotTransfer)!;
			IRouteable? p0 = global::Java.Lang.Object.GetObject<IRouteable> (native_p0, JniHandleOwnership.DoNotTransfer)!;
			IDebugCurrentLocationListener? p1 = global::Java.Lang.Object.GetObject<IDebugCurrentLocationListener> (native_p1, JniHandleOwnership.DoNotTransfer)!;
			__this.SetCurrentLocation (p0, p1);
		}
#pragma warning restore 0169

		IntPtr id_setCurrentLocation_Lcom_zenmefen_navapp_Routeable_Lcom_zenmefen_navapp_Debug_CurrentLocationListener_;
		public unsafe void SetCurrentLocation (IRouteable? p0, IDebugCurrentLocationListener? p1)
		{
			if (id_setCurrentLocation_Lcom_zenmefen_navapp_Routeable_Lcom_zenmefen_navapp_Debug_CurrentLocationListener_ == IntPtr.Zero)
				id_setCurrentLocation_Lcom_zenmefen_navapp_Routeable_Lcom_zenmefen_navapp_Debug_CurrentLocationListener_ = JNIEnv.GetMethodID (class_ref, "setCurrentLocation", "(Lcom/zenmefen/navapp/Routeable;Lcom/zenmefen/navapp/Debug$CurrentLocationListener;)V");
			// The slot order must follow the descriptor (Routeable, then CurrentLocationListener);
			// swapping slots 0 and 1 would hand Java arguments of the wrong types.
			JValue* __args = stackalloc JValue [2];
			__args [0] = new JValue (p0);
			__args [1] = new JValue (p1);
			JNIEnv.CallVoidMethod  (Handle, id_setCurrentLocation_Lcom_zenmefen_navapp_Routeable_Lcom_zenmefen_navapp_Debug_CurrentLocationListener_, __args);
		}

		/// <summary>
		/// Cached delegate for startTripDemo; its signature Action&lt;IntPtr, IntPtr, short, bool,
		/// IntPtr&gt; receives the primitives as values, not handles.
		/// </summary>
		static Delegate cb_startTripDemo_SZLcom_zenmefen_navapp_Debug_TripDemoListener_;
#pragma warning disable 0169
		static Delegate GetStartTripDemo_SZLcom_zenmefen_navapp_Debug_TripDemoListener_Handler ()
		{
			if (cb_startTripDemo_SZLcom_zenmefen_navapp_Debug_TripDemoListener_ == null)
				cb_startTripDemo_SZLcom_zenmefen_navapp_Debug_TripDemoListener_ = JNINativeWrapper.CreateDelegate ((Action<IntPtr, IntPtr, short, bool, IntPtr>) n_StartTripDemo_SZLcom_zenmefen_navapp_Debug_TripDemoListener_);
			return cb_startTripDemo_SZLcom_zenmefen_navapp_Debug_TripDemoListener_;
		}

		static void n_StartTripDemo_SZLcom_zenmefen_navapp_Debug_TripDemoListener_ (IntPtr jnienv, IntPtr native__this, short p0, bool p1, IntPtr native_p2)
		{
			// Only the listener needs GetObject; p0 and p1 arrive as a plain short and bool and
			// are passed straight through.
			IDebug __this = global::Java.Lang.Object.GetObject<IDebug> (jnienv, native__this, JniHandleOwnership.DoNotTransfer)!;
			IDebugTripDemoListener? p2 = global::Java.Lang.Object.GetObject<IDebugTripDemoListener> (native_p2, JniHandleOwnership.DoNotTransfer)!;
			__this.StartTripDemo (p0, p1, p2);
		}
#pragma warning restore 0169

		IntPtr id_startTripDemo_SZLcom_zenmefen_navapp_Debug_TripDemoListener_;
		public unsafe void StartTripDemo (short p0, bool p1, IDebugTripDemoListener? p2)
		{
			// Example descriptor (SZLcom/zenmefen/navapp/Debug$TripDemoListener;)V: S is short, Z
			// is boolean, the L...; entry is the listener, and V means a void return.
			if (id_startTripDemo_SZLcom_zenmefen_navapp_Debug_TripDemoListener_ == IntPtr.Zero)
				id_startTripDemo_SZLcom_zenmefen_navapp_Debug_TripDemoListener_ = JNIEnv.GetMethodID (class_ref, "startTripDemo", "(SZLcom/zenmefen/navapp/Debug$TripDemoListener;)V");
			// For StartTripDemo(3, true, listener), slot 0 holds the short 3, slot 1 holds true,
			// and slot 2 holds the listener's handle, matching S, Z and L in the descriptor.
			JValue* __args = stackalloc JValue [3];
			__args [0] = new JValue (p0);
			__args [1] = new JValue (p1);
			__args [2] = new JValue (p2);
			JNIEnv.CallVoidMethod  (Handle, id_startTripDemo_SZLcom_zenmefen_navapp_Debug_TripDemoListener_, __args);
		}

		/// <summary>
		/// Cached delegate for stopTripDemo, which takes a trip-demo listener as its one reference
		/// argument.
		/// </summary>
		static Delegate cb_stopTripDemo_Lcom_zenmefen_navapp_Debug_TripDemoListener_;
#pragma warning disable 0169
		static Delegate GetStopTripDemo_Lcom_zenmefen_navapp_Debug_TripDemoListener_Handler ()
		{
			if (cb_stopTripDemo_Lcom_zenmefen_navapp_Debug_TripDemoListener_ == null)
				cb_stopTripDemo_Lcom_zenmefen_navapp_Debug_TripDemoListener_ = JNINativeWrapper.CreateDelegate ((Action<IntPtr, IntPtr, IntPtr>) n_StopTripDemo_Lcom_zenmefen_navapp_Debug_TripDemoListener_);
			return cb_stopTripDemo_Lcom_zenmefen_navapp_Debug_TripDemoListener_;
		}

		static void n_StopTripDemo_Lcom_zenmefen_navapp_Debug_TripDemoListener_ (IntPtr jnienv, IntPtr native__this, IntPtr native_p0)
		{
			// Mirrors the other one-listener callbacks: the receiver and the argument are wrapped
			// without taking ownership, then forwarded.
			IDebug __this = global::Java.Lang.Object.GetObject<IDebug> (jnienv, native__this, JniHandleOwnership.DoNotTransfer)!;
			IDebugTripDemoListener? p0 = global::Java.Lang.Object.GetObject<IDebugTripDemoListener> (native_p0, JniHandleOwnership.DoNotTransfer)!;
			__this.StopTripDemo (p0);
		}
#pragma warning restore 0169

		IntPtr id_stopTripDemo_Lcom_zenmefen_navapp_Debug_TripDemoListener_;
		public unsafe void StopTripDemo (IDebugTripDemoListener? p0)
		{
			// Resolved on the runtime class, which finds the interface method as implemented by
			// the wrapped object.
			if (id_stopTripDemo_Lcom_zenmefen_navapp_Debug_TripDemoListener_ == IntPtr.Zero)
				id_stopTripDemo_Lcom_zenmefen_navapp_Debug_TripDemoListener_ = JNIEnv.GetMethodID (class_ref, "stopTripDemo", "(Lcom/zenmefen/navapp/Debug$TripDemoListener;)V");
			JValue* __args = stackalloc JValue [1];
			__args [0] = new JValue (p0);
			JNIEnv.CallVoidMethod  (Handle, id_stopTripDemo_Lcom_zenmefen_navapp_Debug_TripDemoListener_, __args);
		}

		/// <summary>
		/// Cached delegate for unregisterInstructionListener, the counterpart of the register
		/// callback above.
		/// </summary>
		static Delegate cb_unregisterInstructionListener_Lcom_zenmefen_navapp_Debug_InstructionListener_;
#pragma warning disable 0169
		static Delegate GetUnregisterInstructionListener_Lcom_zenmefen_navapp_Debug_InstructionListener_Handler ()
		{
			if (cb_unregisterInstructionListener_Lcom_zenmefen_navapp_Debug_InstructionListener_ == null)
				cb_unregisterInstructionListener_Lcom_zenmefen_navapp_Debug_InstructionListener_ = JNINativeWrapper.CreateDelegate ((Action<IntPtr, IntPtr, IntPtr>) n_UnregisterInstructionListener_Lcom_zenmefen_navapp_Debug_InstructionListener_);
			return cb_unregisterInstructionListener_Lcom_zenmefen_navapp_Debug_InstructionListener_;
		}

		static void n_UnregisterInstructionListener_Lcom_zenmefen_navapp_Debug_InstructionListener_ (IntPtr jnienv, IntPtr native__this, IntPtr native_p0)
		{
			// The managed implementation receives a peer for the listener; GetObject returns the
			// existing peer when one is already bound to that Java object.
			IDebug __this = global::Java.Lang.Object.GetObject<IDebug> (jnienv, native__this, JniHandleOwnership.DoNotTransfer)!;
			IDebugInstructionListener? p0 = global::Java.Lang.Object.GetObject<IDebugInstructionListener> (native_p0, JniHandleOwnership.DoNotTransfer)!;
			__this.UnregisterInstructionListener (p0);
		}
#pragma warning restore 0169

		IntPtr id_unregisterInstructionListener_Lcom_zenmefen_navapp_Debug_InstructionListener_;
		public unsafe void UnregisterInstructionListener (IDebugInstructionListener? p0)
		{
			if (id_unregisterInstructionListener_Lcom_zenmefen_navapp_Debug_InstructionListener_ == IntPtr.Zero)
				id_unregisterInstructionListener_Lcom_zenmefen_navapp_Debug_InstructionListener_ = JNIEnv.GetMethodID (class_ref, "unregisterInstructionListener", "(Lcom/zenmefen/navapp/Debug$InstructionListener;)V");
			// Single-slot argument array carrying the listener handle, in the same layout as
			// RegisterInstructionListener.
			JValue* __args = stackalloc JValue [1];
			__args [0] = new JValue (p0);
			JNIEnv.CallVoidMethod  (Handle, id_unregisterInstructionListener_Lcom_zenmefen_navapp_Debug_InstructionListener_, __args);
		}

	}
}
