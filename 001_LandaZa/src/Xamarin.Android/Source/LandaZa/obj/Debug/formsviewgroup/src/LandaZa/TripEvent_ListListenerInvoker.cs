/*
 * Three wrappers let managed code call Java objects implementing the TripEvent$ListListener,
 * TripEvent$Listener and TripEvent$ModifyListener interfaces, and let Java call managed
 * implementations of the same interfaces. Each class follows one pattern: Validate checks the
 * handle's Java class, the constructor keeps a global reference to the object's runtime class in
 * class_ref, each public method resolves its Java method ID on first use and calls it through
 * JNIEnv, and Dispose frees class_ref. Calls from Java arrive at the static n_ methods, which find
 * the managed peer for the receiver and argument handles and forward to the interface method.
 */
using System;
using Android.Runtime;
using System.Collections.Generic;

using Java.Interop;
using Android.Views;

namespace Com.Zenmefen.Navapp {
	/// <summary>
	/// Binds this class to the Java nested type TripEvent$ListListener; DoNotGenerateAcw stops a
	/// Java callable wrapper from being emitted for it.
	/// </summary>
	[global::Android.Runtime.Register ("com/zenmefen/navapp/TripEvent$ListListener", DoNotGenerateAcw=true)]
	internal class ITripEventListListenerInvoker : global::Java.Lang.Object, global::Com.Zenmefen.Navapp.ITripEventListListener {

		/// <summary>
		/// Peer table keyed by the Java class name; java_class_ref for Validate is read from it
		/// rather than from the per-instance class_ref.
		/// </summary>
		internal static readonly JniPeerMembers _members = new XAPeerMembers ("com/zenmefen/navapp/TripEvent$ListListener", typeof (ITripEventListListenerInvoker));

		/// <summary>
		/// Global reference to the wrapped object's runtime class, used for every GetMethodID
		/// below; Dispose sets it back to zero, so calls belong before Dispose.
		/// </summary>
		IntPtr class_ref;

		public static new ITripEventListListener GetObject (IntPtr handle, JniHandleOwnership transfer)
		{
			return global::Java.Lang.Object.GetObject<ITripEventListListener> (handle, transfer);
		}

		static IntPtr java_class_ref {
			get { return _members.JniPeerType.PeerReference.Handle; }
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

		static IntPtr Validate (IntPtr handle)
		{
			// IsInstanceOf also accepts subclasses and implementers of the Java type; any other
			// class raises InvalidCastException naming both the actual and the expected class.
			if (!JNIEnv.IsInstanceOf (handle, java_class_ref))
				throw new InvalidCastException (string.Format ("Unable to convert instance of type '{0}' to type '{1}'.",
						JNIEnv.GetClassNameFromInstance (handle), "com.zenmefen.navapp.TripEvent.ListListener"));
			return handle;
		}

		protected override void Dispose (bool disposing)
		{
			// Deleting only when non-zero and then zeroing keeps a repeated Dispose from freeing
			// the same global reference twice.
			if (this.class_ref != IntPtr.Zero)
				JNIEnv.DeleteGlobalRef (this.class_ref);
			this.class_ref = IntPtr.Zero;
			base.Dispose (disposing);
		}

		public ITripEventListListenerInvoker (IntPtr handle, JniHandleOwnership transfer) : base (Validate (handle), transfer)
		{
			// The local class reference from GetObjectClass lasts only for the current native
			// frame, so it is promoted to a global reference before the local one is deleted.
			IntPtr local_ref = JNIEnv.GetObjectClass (((global::Java.Lang.Object) this).Handle);
			this.class_ref = JNIEnv.NewGlobalRef (local_ref);
			JNIEnv.DeleteLocalRef (local_ref);
		}

		static Delegate cb_onTripEvent_Ljava_util_List_;
		static Delegate GetOnTripEvent_Ljava_util_List_Handler ()
		{
			// Built on the first request and kept in the static field, so later requests reuse one
			// delegate for the whole type.
			if (cb_onTripEvent_Ljava_util_List_ == null)
				cb_onTripEvent_Ljava_util_List_ = JNINativeWrapper.CreateDelegate ((Action<IntPtr, IntPtr, IntPtr>) n_OnTripEvent_Ljava_util_List_);
			return cb_onTripEvent_Ljava_util_List_;
		}

		/// <summary>
		/// Java calls this with raw receiver and list handles; DoNotTransfer leaves both references
		/// owned by the caller, and FromJniHandle presents the java.util.List as an IList of
		/// ITripEvent without taking it over.
		/// </summary>
		static void n_OnTripEvent_Ljava_util_List_ (IntPtr jnienv, IntPtr native__this, IntPtr native_p0)
		{
			global::Com.Zenmefen.Navapp.ITripEventListListener __this = global::Java.Lang.Object.GetObject<global::Com.Zenmefen.Navapp.ITripEventListListener> (jnienv, native__this, JniHandleOwnership.DoNotTransfer);
			global::System.Collections.Generic.IList<global::Com.Zenmefen.Navapp.ITripEvent> p0 = global::Android.Runtime.JavaList<global::Com.Zenmefen.Navapp.ITripEvent>.FromJniHandle (native_p0, JniHandleOwnership.DoNotTransfer);
			__this.OnTripEvent (p0);
		}

		IntPtr id_onTripEvent_Ljava_util_List_;
		public unsafe void OnTripEvent (global::System.Collections.Generic.IList<global::Com.Zenmefen.Navapp.ITripEvent> p0)
		{
			// The method ID is resolved once per instance; zero means not yet looked up.
			if (id_onTripEvent_Ljava_util_List_ == IntPtr.Zero)
				id_onTripEvent_Ljava_util_List_ = JNIEnv.GetMethodID (class_ref, "onTripEvent", "(Ljava/util/List;)V");
			// ToLocalJniHandle returns a local JNI reference for p0 as a java.util.List, which
			// this method then owns.
			global::System.IntPtr native_p0 = global::Android.Runtime.JavaList<global::Com.Zenmefen.Navapp.ITripEvent>.ToLocalJniHandle (p0);
			// One stack slot holds the single argument; stackalloc memory is released when the
			// method returns.
			JValue* __args = stackalloc JValue [1];
			__args [0] = new JValue (native_p0);
			JNIEnv.CallVoidMethod (((global::Java.Lang.Object) this).Handle, id_onTripEvent_Ljava_util_List_, __args);
			// Freed after CallVoidMethod returns; otherwise every call would leave one more local
			// reference alive in the current native frame.
			JNIEnv.DeleteLocalRef (native_p0);
		}

	}

	/// <summary>
	/// Wrapper for TripEvent$Listener, whose callbacks report removal of one event or of all
	/// events.
	/// </summary>
	[global::Android.Runtime.Register ("com/zenmefen/navapp/TripEvent$Listener", DoNotGenerateAcw=true)]
	internal class ITripEventListenerInvoker : global::Java.Lang.Object, global::Com.Zenmefen.Navapp.ITripEventListener {

		internal static readonly JniPeerMembers _members = new XAPeerMembers ("com/zenmefen/navapp/TripEvent$Listener", typeof (ITripEventListenerInvoker));

		IntPtr class_ref;

		public static new ITripEventListener GetObject (IntPtr handle, JniHandleOwnership transfer)
		{
			return global::Java.Lang.Object.GetObject<ITripEventListener> (handle, transfer);
		}

		static IntPtr java_class_ref {
			get { return _members.JniPeerType.PeerReference.Handle; }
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

		static IntPtr Validate (IntPtr handle)
		{
			if (!JNIEnv.IsInstanceOf (handle, java_class_ref))
				throw new InvalidCastException (string.Format ("Unable to convert instance of type '{0}' to type '{1}'.",
						JNIEnv.GetClassNameFromInstance (handle), "com.zenmefen.navapp.TripEvent.Listener"));
			return handle;
		}

		protected override void Dispose (bool disposing)
		{
			if (this.class_ref != IntPtr.Zero)
				JNIEnv.DeleteGlobalRef (this.class_ref);
			this.class_ref = IntPtr.Zero;
			base.Dispose (disposing);
		}

		/// <summary>
		/// Same setup as the other wrappers: the handle is checked first, then the runtime class is
		/// pinned as a global reference.
		/// </summary>
		public ITripEventListenerInvoker (IntPtr handle, JniHandleOwnership transfer) : base (Validate (handle), transfer)
		{
			IntPtr local_ref = JNIEnv.GetObjectClass (((global::Java.Lang.Object) this).Handle);
			this.class_ref = JNIEnv.NewGlobalRef (local_ref);
			JNIEnv.DeleteLocalRef (local_ref);
		}

		static Delegate cb_onAllEventsRemoved;
		static Delegate GetOnAllEventsRemovedHandler ()
		{
			if (cb_onAllEventsRemoved == null)
				cb_onAllEventsRemoved = JNINativeWrapper.CreateDelegate ((Action<IntPtr, IntPtr>) n_OnAllEventsRemoved);
			return cb_onAllEventsRemoved;
		}

		/// <summary>
		/// Has no argument handle to convert, so only the receiver is resolved to its managed peer
		/// before forwarding.
		/// </summary>
		static void n_OnAllEventsRemoved (IntPtr jnienv, IntPtr native__this)
		{
			global::Com.Zenmefen.Navapp.ITripEventListener __this = global::Java.Lang.Object.GetObject<global::Com.Zenmefen.Navapp.ITripEventListener> (jnienv, native__this, JniHandleOwnership.DoNotTransfer);
			__this.OnAllEventsRemoved ();
		}

		IntPtr id_onAllEventsRemoved;
		public void OnAllEventsRemoved ()
		{
			// A method that takes no arguments is called without a JValue array.
			if (id_onAllEventsRemoved == IntPtr.Zero)
				id_onAllEventsRemoved = JNIEnv.GetMethodID (class_ref, "onAllEventsRemoved", "()V");
			JNIEnv.CallVoidMethod (((global::Java.Lang.Object) this).Handle, id_onAllEventsRemoved);
		}

		static Delegate cb_onEventRemoved_Lcom_zenmefen_navapp_TripEvent_;
		static Delegate GetOnEventRemoved_Lcom_zenmefen_navapp_TripEvent_Handler ()
		{
			if (cb_onEventRemoved_Lcom_zenmefen_navapp_TripEvent_ == null)
				cb_onEventRemoved_Lcom_zenmefen_navapp_TripEvent_ = JNINativeWrapper.CreateDelegate ((Action<IntPtr, IntPtr, IntPtr>) n_OnEventRemoved_Lcom_zenmefen_navapp_TripEvent_);
			return cb_onEventRemoved_Lcom_zenmefen_navapp_TripEvent_;
		}

		static void n_OnEventRemoved_Lcom_zenmefen_navapp_TripEvent_ (IntPtr jnienv, IntPtr native__this, IntPtr native_p0)
		{
			global::Com.Zenmefen.Navapp.ITripEventListener __this = global::Java.Lang.Object.GetObject<global::Com.Zenmefen.Navapp.ITripEventListener> (jnienv, native__this, JniHandleOwnership.DoNotTransfer);
			// The event handle is wrapped with DoNotTransfer, so Java keeps ownership of its
			// reference.
			global::Com.Zenmefen.Navapp.ITripEvent p0 = global::Java.Lang.Object.GetObject<global::Com.Zenmefen.Navapp.ITripEvent> (native_p0, JniHandleOwnership.DoNotTransfer);
			__this.OnEventRemoved (p0);
		}

		IntPtr id_onEventRemoved_Lcom_zenmefen_navapp_TripEvent_;
		public unsafe void OnEventRemoved (global::Com.Zenmefen.Navapp.ITripEvent p0)
		{
			if (id_onEventRemoved_Lcom_zenmefen_navapp_TripEvent_ == IntPtr.Zero)
				id_onEventRemoved_Lcom_zenmefen_navapp_TripEvent_ = JNIEnv.GetMethodID (class_ref, "onEventRemoved", "(Lcom/zenmefen/navapp/TripEvent;)V");
			JValue* __args = stackalloc JValue [1];
			// A null event reaches Java as a null reference (IntPtr.Zero); otherwise the event's
			// existing handle is passed, so no reference is created or freed. The cast needs the
			// ITripEvent implementation to derive from Java.Lang.Object, or it throws
			// InvalidCastException.
			__args [0] = new JValue (p0 == null ? IntPtr.Zero : ((global::Java.Lang.Object) p0).Handle);
			JNIEnv.CallVoidMethod (((global::Java.Lang.Object) this).Handle, id_onEventRemoved_Lcom_zenmefen_navapp_TripEvent_, __args);
		}

	}

	/// <summary>
	/// Wrapper for TripEvent$ModifyListener, which has callbacks for an event being added, modified
	/// or removed, for all being removed, and for a failed change reported as a
	/// TripEventModifyResult.
	/// </summary>
	[global::Android.Runtime.Register ("com/zenmefen/navapp/TripEvent$ModifyListener", DoNotGenerateAcw=true)]
	internal class ITripEventModifyListenerInvoker : global::Java.Lang.Object, global::Com.Zenmefen.Navapp.ITripEventModifyListener {

		internal static readonly JniPeerMembers _members = new XAPeerMembers ("com/zenmefen/navapp/TripEvent$ModifyListener", typeof (ITripEventModifyListenerInvoker));

		IntPtr class_ref;

		public static new ITripEventModifyListener GetObject (IntPtr handle, JniHandleOwnership transfer)
		{
			return global::Java.Lang.Object.GetObject<ITripEventModifyListener> (handle, transfer);
		}

		static IntPtr java_class_ref {
			get { return _members.JniPeerType.PeerReference.Handle; }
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

		static IntPtr Validate (IntPtr handle)
		{
			if (!JNIEnv.IsInstanceOf (handle, java_class_ref))
				throw new InvalidCastException (string.Format ("Unable to convert instance of type '{0}' to type '{1}'.",
						JNIEnv.GetClassNameFromInstance (handle), "com.zenmefen.navapp.TripEvent.ModifyListener"));
			return handle;
		}

		protected override void Dispose (bool disposing)
		{
			if (this.class_ref != IntPtr.Zero)
				JNIEnv.DeleteGlobalRef (this.class_ref);
			this.class_ref = IntPtr.Zero;
			base.Dispose (disposing);
		}

		public ITripEventModifyListenerInvoker (IntPtr handle, JniHandleOwnership transfer) : base (Validate (handle), transfer)
		{
			IntPtr local_ref = JNIEnv.GetObjectClass (((global::Java.Lang.Object) this).Handle);
			this.class_ref = JNIEnv.NewGlobalRef (local_ref);
			JNIEnv.DeleteLocalRef (local_ref);
		}

		/// <summary>
		/// Delegate for the no-argument callback, created on first request and then reused.
		/// </summary>
		static Delegate cb_onAllElementsRemoved;
		static Delegate GetOnAllElementsRemovedHandler ()
		{
			if (cb_onAllElementsRemoved == null)
				cb_onAllElementsRemoved = JNINativeWrapper.CreateDelegate ((Action<IntPtr, IntPtr>) n_OnAllElementsRemoved);
			return cb_onAllElementsRemoved;
		}

		static void n_OnAllElementsRemoved (IntPtr jnienv, IntPtr native__this)
		{
			global::Com.Zenmefen.Navapp.ITripEventModifyListener __this = global::Java.Lang.Object.GetObject<global::Com.Zenmefen.Navapp.ITripEventModifyListener> (jnienv, native__this, JniHandleOwnership.DoNotTransfer);
			__this.OnAllElementsRemoved ();
		}

		IntPtr id_onAllElementsRemoved;
		public void OnAllElementsRemoved ()
		{
			if (id_onAllElementsRemoved == IntPtr.Zero)
				id_onAllElementsRemoved = JNIEnv.GetMethodID (class_ref, "onAllElementsRemoved", "()V");
			JNIEnv.CallVoidMethod (((global::Java.Lang.Object) this).Handle, id_onAllElementsRemoved);
		}

		static Delegate cb_onElementAdded_Lcom_zenmefen_navapp_TripEvent_;
		static Delegate GetOnElementAdded_Lcom_zenmefen_navapp_TripEvent_Handler ()
		{
			if (cb_onElementAdded_Lcom_zenmefen_navapp_TripEvent_ == null)
				cb_onElementAdded_Lcom_zenmefen_navapp_TripEvent_ = JNINativeWrapper.CreateDelegate ((Action<IntPtr, IntPtr, IntPtr>) n_OnElementAdded_Lcom_zenmefen_navapp_TripEvent_);
			return cb_onElementAdded_Lcom_zenmefen_navapp_TripEvent_;
		}

		static void n_OnElementAdded_Lcom_zenmefen_navapp_TripEvent_ (IntPtr jnienv, IntPtr native__this, IntPtr native_p0)
		{
			// Receiver and event are both resolved with DoNotTransfer, then passed to the managed
			// OnElementAdded.
			global::Com.Zenmefen.Navapp.ITripEventModifyListener __this = global::Java.Lang.Object.GetObject<global::Com.Zenmefen.Navapp.ITripEventModifyListener> (jnienv, native__this, JniHandleOwnership.DoNotTransfer);
			global::Com.Zenmefen.Navapp.ITripEvent p0 = global::Java.Lang.Object.GetObject<global::Com.Zenmefen.Navapp.ITripEvent> (native_p0, JniHandleOwnership.DoNotTransfer);
			__this.OnElementAdded (p0);
		}

		IntPtr id_onElementAdded_Lcom_zenmefen_navapp_TripEvent_;
		public unsafe void OnElementAdded (global::Com.Zenmefen.Navapp.ITripEvent p0)
		{
			if (id_onElementAdded_Lcom_zenmefen_navapp_TripEvent_ == IntPtr.Zero)
				id_onElementAdded_Lcom_zenmefen_navapp_TripEvent_ = JNIEnv.GetMethodID (class_ref, "onElementAdded", "(Lcom/zenmefen/navapp/TripEvent;)V");
			JValue* __args = stackalloc JValue [1];
			// Null is sent as IntPtr.Zero; a non-null event lends its own handle for the length of
			// the call.
			__args [0] = new JValue (p0 == null ? IntPtr.Zero : ((global::Java.Lang.Object) p0).Handle);
			JNIEnv.CallVoidMethod (((global::Java.Lang.Object) this).Handle, id_onElementAdded_Lcom_zenmefen_navapp_TripEvent_, __args);
		}

		static Delegate cb_onElementModified_Lcom_zenmefen_navapp_TripEvent_;
		static Delegate GetOnElementModified_Lcom_zenmefen_navapp_TripEvent_Handler ()
		{
			if (cb_onElementModified_Lcom_zenmefen_navapp_TripEvent_ == null)
				cb_onElementModified_Lcom_zenmefen_navapp_TripEvent_ = JNINativeWrapper.CreateDelegate ((Action<IntPtr, IntPtr, IntPtr>) n_OnElementModified_Lcom_zenmefen_navapp_TripEvent_);
			return cb_onElementModified_Lcom_zenmefen_navapp_TripEvent_;
		}

		static void n_OnElementModified_Lcom_zenmefen_navapp_TripEvent_ (IntPtr jnienv, IntPtr native__this, IntPtr native_p0)
		{
			global::Com.Zenmefen.Navapp.ITripEventModifyListener __this = global::Java.Lang.Object.GetObject<global::Com.Zenmefen.Navapp.ITripEventModifyListener> (jnienv, native__this, JniHandleOwnership.DoNotTransfer);
			global::Com.Zenmefen.Navapp.ITripEvent p0 = global::Java.Lang.Object.GetObject<global::Com.Zenmefen.Navapp.ITripEvent> (native_p0, JniHandleOwnership.DoNotTransfer);
			__this.OnElementModified (p0);
		}

		IntPtr id_onElementModified_Lcom_zenmefen_navapp_TripEvent_;
		public unsafe void OnElementModified (global::Com.Zenmefen.Navapp.ITripEvent p0)
		{
			if (id_onElementModified_Lcom_zenmefen_navapp_TripEvent_ == IntPtr.Zero)
				id_onElementModified_Lcom_zenmefen_navapp_TripEvent_ = JNIEnv.GetMethodID (class_ref, "onElementModified", "(Lcom/zenmefen/navapp/TripEvent;)V");
			JValue* __args = stackalloc JValue [1];
			// Same argument handling as OnElementAdded; only the cached method ID and Java method
			// name differ.
			__args [0] = new JValue (p0 == null ? IntPtr.Zero : ((global::Java.Lang.Object) p0).Handle);
			JNIEnv.CallVoidMethod (((global::Java.Lang.Object) this).Handle, id_onElementModified_Lcom_zenmefen_navapp_TripEvent_, __args);
		}

		static Delegate cb_onElementRemoved_Lcom_zenmefen_navapp_TripEvent_;
		static Delegate GetOnElementRemoved_Lcom_zenmefen_navapp_TripEvent_Handler ()
		{
			if (cb_onElementRemoved_Lcom_zenmefen_navapp_TripEvent_ == null)
				cb_onElementRemoved_Lcom_zenmefen_navapp_TripEvent_ = JNINativeWrapper.CreateDelegate ((Action<IntPtr, IntPtr, IntPtr>) n_OnElementRemoved_Lcom_zenmefen_navapp_TripEvent_);
			return cb_onElementRemoved_Lcom_zenmefen_navapp_TripEvent_;
		}

		static void n_OnElementRemoved_Lcom_zenmefen_navapp_TripEvent_ (IntPtr jnienv, IntPtr native__this, IntPtr native_p0)
		{
			global::Com.Zenmefen.Navapp.ITripEventModifyListener __this = global::Java.Lang.Object.GetObject<global::Com.Zenmefen.Navapp.ITripEventModifyListener> (jnienv, native__this, JniHandleOwnership.DoNotTransfer);
			global::Com.Zenmefen.Navapp.ITripEvent p0 = global::Java.Lang.Object.GetObject<global::Com.Zenmefen.Navapp.ITripEvent> (native_p0, JniHandleOwnership.DoNotTransfer);
			__this.OnElementRemoved (p0);
		}

		IntPtr id_onElementRemoved_Lcom_zenmefen_navapp_TripEvent_;
		public unsafe void OnElementRemoved (global::Com.Zenmefen.Navapp.ITripEvent p0)
		{
			if (id_onElementRemoved_Lcom_zenmefen_navapp_TripEvent_ == IntPtr.Zero)
				id_onElementRemoved_Lcom_zenmefen_navapp_TripEvent_ = JNIEnv.GetMethodID (class_ref, "onElementRemoved", "(Lcom/zenmefen/navapp/TripEvent;)V");
			JValue* __args = stackalloc JValue [1];
			// Same argument handling as OnElementAdded, aimed at the Java onElementRemoved method.
			__args [0] = new JValue (p0 == null ? IntPtr.Zero : ((global::Java.Lang.Object) p0).Handle);
			JNIEnv.CallVoidMethod (((global::Java.Lang.Object) this).Handle, id_onElementRemoved_Lcom_zenmefen_navapp_TripEvent_, __args);
		}

		static Delegate cb_onModifyError_Lcom_zenmefen_navapp_TripEvent_ModifyResult_;
		static Delegate GetOnModifyError_Lcom_zenmefen_navapp_TripEvent_ModifyResult_Handler ()
		{
			if (cb_onModifyError_Lcom_zenmefen_navapp_TripEvent_ModifyResult_ == null)
				cb_onModifyError_Lcom_zenmefen_navapp_TripEvent_ModifyResult_ = JNINativeWrapper.CreateDelegate ((Action<IntPtr, IntPtr, IntPtr>) n_OnModifyError_Lcom_zenmefen_navapp_TripEvent_ModifyResult_);
			return cb_onModifyError_Lcom_zenmefen_navapp_TripEvent_ModifyResult_;
		}

		static void n_OnModifyError_Lcom_zenmefen_navapp_TripEvent_ModifyResult_ (IntPtr jnienv, IntPtr native__this, IntPtr native_p0)
		{
			global::Com.Zenmefen.Navapp.ITripEventModifyListener __this = global::Java.Lang.Object.GetObject<global::Com.Zenmefen.Navapp.ITripEventModifyListener> (jnienv, native__this, JniHandleOwnership.DoNotTransfer);
			// The error argument is wrapped as the TripEventModifyResult class rather than an
			// interface, because the Java signature takes the TripEvent$ModifyResult enum.
			global::Com.Zenmefen.Navapp.TripEventModifyResult p0 = global::Java.Lang.Object.GetObject<global::Com.Zenmefen.Navapp.TripEventModifyResult> (native_p0, JniHandleOwnership.DoNotTransfer);
			__this.OnModifyError (p0);
		}

		IntPtr id_onModifyError_Lcom_zenmefen_navapp_TripEvent_ModifyResult_;
		public unsafe void OnModifyError (global::Com.Zenmefen.Navapp.TripEventModifyResult p0)
		{
			if (id_onModifyError_Lcom_zenmefen_navapp_TripEvent_ModifyResult_ == IntPtr.Zero)
				id_onModifyError_Lcom_zenmefen_navapp_TripEvent_ModifyResult_ = JNIEnv.GetMethodID (class_ref, "onModifyError", "(Lcom/zenmefen/navapp/TripEvent$ModifyResult;)V");
			JValue* __args = stackalloc JValue [1];
			// A null result is sent as a Java null; any other value passes the handle of the enum
			// constant it wraps.
			__args [0] = new JValue (p0 == null ? IntPtr.Zero : ((global::Java.Lang.Object) p0).Handle);
			JNIEnv.CallVoidMethod (((global::Java.Lang.Object) this).Handle, id_onModifyError_Lcom_zenmefen_navapp_TripEvent_ModifyResult_, __args);
		}

	}
}
