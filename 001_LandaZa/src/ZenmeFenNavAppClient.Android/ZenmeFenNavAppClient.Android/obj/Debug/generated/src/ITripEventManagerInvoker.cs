/*
 * Lets managed code drive a Java TripEventManager through JNI: adding, modifying, removing and
 * listing trip events, and registering or unregistering event listeners. The constructor checks
 * that the handle implements the Java interface, then holds the object's concrete class in the
 * global reference class_ref. Each method uses class_ref to look up its Java method ID on the
 * first call and caches that ID in a per-instance field. Every public method packs its arguments
 * into a stack-allocated JValue array in the order of the Java signature and makes a void call, so
 * any data comes back only through listener arguments. The static n_ methods handle calls from
 * Java: they resolve the managed peers without taking ownership of the handles and forward to the
 * same interface method.
 */
using System;
using Android.Runtime;
using Java.Interop;

#pragma warning disable 1591

namespace Com.Zenmefen.Navapp {
	[global::Android.Runtime.Register ("com/zenmefen/navapp/TripEventManager", DoNotGenerateAcw=true)]
	internal class ITripEventManagerInvoker : global::Java.Lang.Object, global::Com.Zenmefen.Navapp.ITripEventManager {

		/// <summary>
		/// This is the Java interface type from _members and is used only by Validate; the
		/// per-instance class_ref holds the object's own concrete class, and that is what the
		/// method-ID lookups use.
		/// </summary>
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
		/// <summary>
		/// The Java type name given here must match the descriptors used in the method lookups
		/// below; JniPeerMembers and ThresholdType both read from this one instance.
		/// </summary>
		internal static readonly JniPeerMembers _members = new XAPeerMembers ("com/zenmefen/navapp/TripEventManager", typeof (ITripEventManagerInvoker));

		IntPtr class_ref;

		public static new ITripEventManager GetObject (IntPtr handle, global::Android.Runtime.JniHandleOwnership transfer)
		{
			return global::Java.Lang.Object.GetObject<ITripEventManager> (handle, transfer);
		}

		static IntPtr Validate (IntPtr handle)
		{
			// Validate runs as the argument to the base constructor, so a handle that is not a
			// TripEventManager throws InvalidCastException before any wrapper state or class
			// reference exists.
			if (!JNIEnv.IsInstanceOf (handle, java_class_ref))
				throw new InvalidCastException (string.Format ("Unable to convert instance of type '{0}' to type '{1}'.",
						JNIEnv.GetClassNameFromInstance (handle), "com.zenmefen.navapp.TripEventManager"));
			return handle;
		}

		protected override void Dispose (bool disposing)
		{
			// The field is reset to zero after release so that a repeated Dispose does not delete
			// the global reference a second time; the base class then handles the object handle
			// itself.
			if (this.class_ref != IntPtr.Zero)
				JNIEnv.DeleteGlobalRef (this.class_ref);
			this.class_ref = IntPtr.Zero;
			base.Dispose (disposing);
		}

		public ITripEventManagerInvoker (IntPtr handle, JniHandleOwnership transfer) : base (Validate (handle), transfer)
		{
			// The local class reference from GetObjectClass lasts only for the current JNI frame,
			// so it is turned into a global reference that every cached method lookup relies on,
			// and the local reference is freed.
			IntPtr local_ref = JNIEnv.GetObjectClass (Handle);
			this.class_ref = JNIEnv.NewGlobalRef (local_ref);
			JNIEnv.DeleteLocalRef (local_ref);
		}

		/// <summary>
		/// The cb_ delegates are static and shared by all instances, while each id_ field is per
		/// instance because it is looked up against that instance's class_ref.
		/// </summary>
		static Delegate cb_addEvent_IILorg_json_JSONObject_Lcom_zenmefen_navapp_TripEvent_ModifyListener_;
		IntPtr id_addEvent_IILorg_json_JSONObject_Lcom_zenmefen_navapp_TripEvent_ModifyListener_;
		static Delegate GetAddEvent_IILorg_json_JSONObject_Lcom_zenmefen_navapp_TripEvent_ModifyListener_Handler ()
		{
			// The delegate is created once and then reused. Its six parameters are the JNI
			// environment, the target object and the four Java arguments of
			// (IILorg/json/JSONObject;...ModifyListener;)V in that order.
			if (cb_addEvent_IILorg_json_JSONObject_Lcom_zenmefen_navapp_TripEvent_ModifyListener_ == null)
				cb_addEvent_IILorg_json_JSONObject_Lcom_zenmefen_navapp_TripEvent_ModifyListener_ = JNINativeWrapper.CreateDelegate ((Action<IntPtr, IntPtr, int, int, IntPtr, IntPtr>) n_AddEvent_IILorg_json_JSONObject_Lcom_zenmefen_navapp_TripEvent_ModifyListener_);
			return cb_addEvent_IILorg_json_JSONObject_Lcom_zenmefen_navapp_TripEvent_ModifyListener_;
		}

		static void n_AddEvent_IILorg_json_JSONObject_Lcom_zenmefen_navapp_TripEvent_ModifyListener_ (IntPtr jnienv, IntPtr native__this, int p0, int p1, IntPtr native_p2, IntPtr native_p3)
		{
			global::Com.Zenmefen.Navapp.ITripEventManager __this = global::Java.Lang.Object.GetObject<global::Com.Zenmefen.Navapp.ITripEventManager> (jnienv, native__this, JniHandleOwnership.DoNotTransfer)!;
			// Both object handles are wrapped with DoNotTransfer because the Java caller still
			// owns them; the nullable types allow a null JSON object or listener to be passed
			// through.
			global::Org.Json.JSONObject? p2 = global::Java.Lang.Object.GetObject<global::Org.Json.JSONObject> (native_p2, JniHandleOwnership.DoNotTransfer);
			global::Com.Zenmefen.Navapp.ITripEventModifyListener? p3 = global::Java.Lang.Object.GetObject<global::Com.Zenmefen.Navapp.ITripEventModifyListener> (native_p3, JniHandleOwnership.DoNotTransfer);
			__this.AddEvent (p0, p1, p2, p3);
		}

		public unsafe void AddEvent (int p0, int p1, global::Org.Json.JSONObject? p2, global::Com.Zenmefen.Navapp.ITripEventModifyListener? p3)
		{
			// The descriptor names two ints, a JSONObject and a TripEvent$ModifyListener and a
			// void return; if it disagrees with the Java method, GetMethodID fails instead of
			// returning an ID.
			if (id_addEvent_IILorg_json_JSONObject_Lcom_zenmefen_navapp_TripEvent_ModifyListener_ == IntPtr.Zero)
				id_addEvent_IILorg_json_JSONObject_Lcom_zenmefen_navapp_TripEvent_ModifyListener_ = JNIEnv.GetMethodID (class_ref, "addEvent", "(IILorg/json/JSONObject;Lcom/zenmefen/navapp/TripEvent$ModifyListener;)V");
			// Slot order must follow the descriptor: the two ints in slots 0 and 1, the JSON
			// object in slot 2 and the modify listener in slot 3.
			JValue* __args = stackalloc JValue [4];
			__args [0] = new JValue (p0);
			__args [1] = new JValue (p1);
			__args [2] = new JValue (p2);
			__args [3] = new JValue (p3);
			// The Java method returns void, so no value comes back from this call.
			JNIEnv.CallVoidMethod (Handle, id_addEvent_IILorg_json_JSONObject_Lcom_zenmefen_navapp_TripEvent_ModifyListener_, __args);
		}

		static Delegate cb_getAllEvents_Lcom_zenmefen_navapp_TripEvent_ListListener_;
		IntPtr id_getAllEvents_Lcom_zenmefen_navapp_TripEvent_ListListener_;
		static Delegate GetGetAllEvents_Lcom_zenmefen_navapp_TripEvent_ListListener_Handler ()
		{
			if (cb_getAllEvents_Lcom_zenmefen_navapp_TripEvent_ListListener_ == null)
				cb_getAllEvents_Lcom_zenmefen_navapp_TripEvent_ListListener_ = JNINativeWrapper.CreateDelegate ((Action<IntPtr, IntPtr, IntPtr>) n_GetAllEvents_Lcom_zenmefen_navapp_TripEvent_ListListener_);
			return cb_getAllEvents_Lcom_zenmefen_navapp_TripEvent_ListListener_;
		}

		static void n_GetAllEvents_Lcom_zenmefen_navapp_TripEvent_ListListener_ (IntPtr jnienv, IntPtr native__this, IntPtr native_p0)
		{
			global::Com.Zenmefen.Navapp.ITripEventManager __this = global::Java.Lang.Object.GetObject<global::Com.Zenmefen.Navapp.ITripEventManager> (jnienv, native__this, JniHandleOwnership.DoNotTransfer)!;
			// The listener handle stays owned by the Java caller, so it is wrapped without
			// transferring ownership.
			global::Com.Zenmefen.Navapp.ITripEventListListener? p0 = global::Java.Lang.Object.GetObject<global::Com.Zenmefen.Navapp.ITripEventListListener> (native_p0, JniHandleOwnership.DoNotTransfer);
			__this.GetAllEvents (p0);
		}

		/// <summary>
		/// The call itself returns nothing, so no event list reaches the caller directly from this
		/// method.
		/// </summary>
		public unsafe void GetAllEvents (global::Com.Zenmefen.Navapp.ITripEventListListener? p0)
		{
			if (id_getAllEvents_Lcom_zenmefen_navapp_TripEvent_ListListener_ == IntPtr.Zero)
				id_getAllEvents_Lcom_zenmefen_navapp_TripEvent_ListListener_ = JNIEnv.GetMethodID (class_ref, "getAllEvents", "(Lcom/zenmefen/navapp/TripEvent$ListListener;)V");
			// A one-element array holds the list listener, matching the single
			// TripEvent$ListListener argument in the descriptor.
			JValue* __args = stackalloc JValue [1];
			__args [0] = new JValue (p0);
			JNIEnv.CallVoidMethod (Handle, id_getAllEvents_Lcom_zenmefen_navapp_TripEvent_ListListener_, __args);
		}

		static Delegate cb_modifyEvent_Lcom_zenmefen_navapp_TripEvent_IILorg_json_JSONObject_Lcom_zenmefen_navapp_TripEvent_ModifyListener_;
		IntPtr id_modifyEvent_Lcom_zenmefen_navapp_TripEvent_IILorg_json_JSONObject_Lcom_zenmefen_navapp_TripEvent_ModifyListener_;
		static Delegate GetModifyEvent_Lcom_zenmefen_navapp_TripEvent_IILorg_json_JSONObject_Lcom_zenmefen_navapp_TripEvent_ModifyListener_Handler ()
		{
			if (cb_modifyEvent_Lcom_zenmefen_navapp_TripEvent_IILorg_json_JSONObject_Lcom_zenmefen_navapp_TripEvent_ModifyListener_ == null)
				cb_modifyEvent_Lcom_zenmefen_navapp_TripEvent_IILorg_json_JSONObject_Lcom_zenmefen_navapp_TripEvent_ModifyListener_ = JNINativeWrapper.CreateDelegate ((Action<IntPtr, IntPtr, IntPtr, int, int, IntPtr, IntPtr>) n_ModifyEvent_Lcom_zenmefen_navapp_TripEvent_IILorg_json_JSONObject_Lcom_zenmefen_navapp_TripEvent_ModifyListener_);
			return cb_modifyEvent_Lcom_zenmefen_navapp_TripEvent_IILorg_json_JSONObject_Lcom_zenmefen_navapp_TripEvent_ModifyListener_;
		}

		static void n_ModifyEvent_Lcom_zenmefen_navapp_TripEvent_IILorg_json_JSONObject_Lcom_zenmefen_navapp_TripEvent_ModifyListener_ (IntPtr jnienv, IntPtr native__this, IntPtr native_p0, int p1, int p2, IntPtr native_p3, IntPtr native_p4)
		{
			global::Com.Zenmefen.Navapp.ITripEventManager __this = global::Java.Lang.Object.GetObject<global::Com.Zenmefen.Navapp.ITripEventManager> (jnienv, native__this, JniHandleOwnership.DoNotTransfer)!;
			// Each object handle is wrapped without taking ownership, while the two int arguments
			// pass straight through unchanged.
			global::Com.Zenmefen.Navapp.ITripEvent? p0 = global::Java.Lang.Object.GetObject<global::Com.Zenmefen.Navapp.ITripEvent> (native_p0, JniHandleOwnership.DoNotTransfer);
			global::Org.Json.JSONObject? p3 = global::Java.Lang.Object.GetObject<global::Org.Json.JSONObject> (native_p3, JniHandleOwnership.DoNotTransfer);
			global::Com.Zenmefen.Navapp.ITripEventModifyListener? p4 = global::Java.Lang.Object.GetObject<global::Com.Zenmefen.Navapp.ITripEventModifyListener> (native_p4, JniHandleOwnership.DoNotTransfer);
			__this.ModifyEvent (p0, p1, p2, p3, p4);
		}

		public unsafe void ModifyEvent (global::Com.Zenmefen.Navapp.ITripEvent? p0, int p1, int p2, global::Org.Json.JSONObject? p3, global::Com.Zenmefen.Navapp.ITripEventModifyListener? p4)
		{
			if (id_modifyEvent_Lcom_zenmefen_navapp_TripEvent_IILorg_json_JSONObject_Lcom_zenmefen_navapp_TripEvent_ModifyListener_ == IntPtr.Zero)
				id_modifyEvent_Lcom_zenmefen_navapp_TripEvent_IILorg_json_JSONObject_Lcom_zenmefen_navapp_TripEvent_ModifyListener_ = JNIEnv.GetMethodID (class_ref, "modifyEvent", "(Lcom/zenmefen/navapp/TripEvent;IILorg/json/JSONObject;Lcom/zenmefen/navapp/TripEvent$ModifyListener;)V");
			// Five slots in descriptor order: the event at 0, the ints at 1 and 2, the JSON object
			// at 3 and the modify listener at 4.
			JValue* __args = stackalloc JValue [5];
			__args [0] = new JValue (p0);
			__args [1] = new JValue (p1);
			__args [2] = new JValue (p2);
			__args [3] = new JValue (p3);
			__args [4] = new JValue (p4);
			JNIEnv.CallVoidMethod (Handle, id_modifyEvent_Lcom_zenmefen_navapp_TripEvent_IILorg_json_JSONObject_Lcom_zenmefen_navapp_TripEvent_ModifyListener_, __args);
		}

		static Delegate cb_registerTripEventListener_Lcom_zenmefen_navapp_TripEvent_Listener_;
		IntPtr id_registerTripEventListener_Lcom_zenmefen_navapp_TripEvent_Listener_;
		static Delegate GetRegisterTripEventListener_Lcom_zenmefen_navapp_TripEvent_Listener_Handler ()
		{
			if (cb_registerTripEventListener_Lcom_zenmefen_navapp_TripEvent_Listener_ == null)
				cb_registerTripEventListener_Lcom_zenmefen_navapp_TripEvent_Listener_ = JNINativeWrapper.CreateDelegate ((Action<IntPtr, IntPtr, IntPtr>) n_RegisterTripEventListener_Lcom_zenmefen_navapp_TripEvent_Listener_);
			return cb_registerTripEventListener_Lcom_zenmefen_navapp_TripEvent_Listener_;
		}

		static void n_RegisterTripEventListener_Lcom_zenmefen_navapp_TripEvent_Listener_ (IntPtr jnienv, IntPtr native__this, IntPtr native_p0)
		{
			global::Com.Zenmefen.Navapp.ITripEventManager __this = global::Java.Lang.Object.GetObject<global::Com.Zenmefen.Navapp.ITripEventManager> (jnienv, native__this, JniHandleOwnership.DoNotTransfer)!;
			global::Com.Zenmefen.Navapp.ITripEventListener? p0 = global::Java.Lang.Object.GetObject<global::Com.Zenmefen.Navapp.ITripEventListener> (native_p0, JniHandleOwnership.DoNotTransfer);
			__this.RegisterTripEventListener (p0);
		}

		/// <summary>
		/// This method and UnregisterTripEventListener use the same descriptor shape; they differ
		/// only in the Java method name they look up.
		/// </summary>
		public unsafe void RegisterTripEventListener (global::Com.Zenmefen.Navapp.ITripEventListener? p0)
		{
			if (id_registerTripEventListener_Lcom_zenmefen_navapp_TripEvent_Listener_ == IntPtr.Zero)
				id_registerTripEventListener_Lcom_zenmefen_navapp_TripEvent_Listener_ = JNIEnv.GetMethodID (class_ref, "registerTripEventListener", "(Lcom/zenmefen/navapp/TripEvent$Listener;)V");
			JValue* __args = stackalloc JValue [1];
			// The listener wrapper is passed as the only argument; it is converted to its Java
			// reference when the JValue is built.
			__args [0] = new JValue (p0);
			JNIEnv.CallVoidMethod (Handle, id_registerTripEventListener_Lcom_zenmefen_navapp_TripEvent_Listener_, __args);
		}

		static Delegate cb_removeAllEvents_Lcom_zenmefen_navapp_TripEvent_ModifyListener_;
		IntPtr id_removeAllEvents_Lcom_zenmefen_navapp_TripEvent_ModifyListener_;
		static Delegate GetRemoveAllEvents_Lcom_zenmefen_navapp_TripEvent_ModifyListener_Handler ()
		{
			if (cb_removeAllEvents_Lcom_zenmefen_navapp_TripEvent_ModifyListener_ == null)
				cb_removeAllEvents_Lcom_zenmefen_navapp_TripEvent_ModifyListener_ = JNINativeWrapper.CreateDelegate ((Action<IntPtr, IntPtr, IntPtr>) n_RemoveAllEvents_Lcom_zenmefen_navapp_TripEvent_ModifyListener_);
			return cb_removeAllEvents_Lcom_zenmefen_navapp_TripEvent_ModifyListener_;
		}

		static void n_RemoveAllEvents_Lcom_zenmefen_navapp_TripEvent_ModifyListener_ (IntPtr jnienv, IntPtr native__this, IntPtr native_p0)
		{
			global::Com.Zenmefen.Navapp.ITripEventManager __this = global::Java.Lang.Object.GetObject<global::Com.Zenmefen.Navapp.ITripEventManager> (jnienv, native__this, JniHandleOwnership.DoNotTransfer)!;
			global::Com.Zenmefen.Navapp.ITripEventModifyListener? p0 = global::Java.Lang.Object.GetObject<global::Com.Zenmefen.Navapp.ITripEventModifyListener> (native_p0, JniHandleOwnership.DoNotTransfer);
			__this.RemoveAllEvents (p0);
		}

		public unsafe void RemoveAllEvents (global::Com.Zenmefen.Navapp.ITripEventModifyListener? p0)
		{
			// This method's only argument is a TripEvent$ModifyListener, and it takes no event, in
			// contrast to removeEvent.
			if (id_removeAllEvents_Lcom_zenmefen_navapp_TripEvent_ModifyListener_ == IntPtr.Zero)
				id_removeAllEvents_Lcom_zenmefen_navapp_TripEvent_ModifyListener_ = JNIEnv.GetMethodID (class_ref, "removeAllEvents", "(Lcom/zenmefen/navapp/TripEvent$ModifyListener;)V");
			JValue* __args = stackalloc JValue [1];
			__args [0] = new JValue (p0);
			JNIEnv.CallVoidMethod (Handle, id_removeAllEvents_Lcom_zenmefen_navapp_TripEvent_ModifyListener_, __args);
		}

		static Delegate cb_removeEvent_Lcom_zenmefen_navapp_TripEvent_Lcom_zenmefen_navapp_TripEvent_ModifyListener_;
		IntPtr id_removeEvent_Lcom_zenmefen_navapp_TripEvent_Lcom_zenmefen_navapp_TripEvent_ModifyListener_;
		static Delegate GetRemoveEvent_Lcom_zenmefen_navapp_TripEvent_Lcom_zenmefen_navapp_TripEvent_ModifyListener_Handler ()
		{
			if (cb_removeEvent_Lcom_zenmefen_navapp_TripEvent_Lcom_zenmefen_navapp_TripEvent_ModifyListener_ == null)
				cb_removeEvent_Lcom_zenmefen_navapp_TripEvent_Lcom_zenmefen_navapp_TripEvent_ModifyListener_ = JNINativeWrapper.CreateDelegate ((Action<IntPtr, IntPtr, IntPtr, IntPtr>) n_RemoveEvent_Lcom_zenmefen_navapp_TripEvent_Lcom_zenmefen_navapp_TripEvent_ModifyListener_);
			return cb_removeEvent_Lcom_zenmefen_navapp_TripEvent_Lcom_zenmefen_navapp_TripEvent_ModifyListener_;
		}

		static void n_RemoveEvent_Lcom_zenmefen_navapp_TripEvent_Lcom_zenmefen_navapp_TripEvent_ModifyListener_ (IntPtr jnienv, IntPtr native__this, IntPtr native_p0, IntPtr native_p1)
		{
			global::Com.Zenmefen.Navapp.ITripEventManager __this = global::Java.Lang.Object.GetObject<global::Com.Zenmefen.Navapp.ITripEventManager> (jnienv, native__this, JniHandleOwnership.DoNotTransfer)!;
			// The event and listener handles stay owned by the Java caller, so both are wrapped
			// with DoNotTransfer.
			global::Com.Zenmefen.Navapp.ITripEvent? p0 = global::Java.Lang.Object.GetObject<global::Com.Zenmefen.Navapp.ITripEvent> (native_p0, JniHandleOwnership.DoNotTransfer);
			global::Com.Zenmefen.Navapp.ITripEventModifyListener? p1 = global::Java.Lang.Object.GetObject<global::Com.Zenmefen.Navapp.ITripEventModifyListener> (native_p1, JniHandleOwnership.DoNotTransfer);
			__this.RemoveEvent (p0, p1);
		}

		public unsafe void RemoveEvent (global::Com.Zenmefen.Navapp.ITripEvent? p0, global::Com.Zenmefen.Navapp.ITripEventModifyListener? p1)
		{
			if (id_removeEvent_Lcom_zenmefen_navapp_TripEvent_Lcom_zenmefen_navapp_TripEvent_ModifyListener_ == IntPtr.Zero)
				id_removeEvent_Lcom_zenmefen_navapp_TripEvent_Lcom_zenmefen_navapp_TripEvent_ModifyListener_ = JNIEnv.GetMethodID (class_ref, "removeEvent", "(Lcom/zenmefen/navapp/TripEvent;Lcom/zenmefen/navapp/TripEvent$ModifyListener;)V");
			// Two slots: the event at 0 and the modify listener at 1, following the descriptor
			// (TripEvent; TripEvent$ModifyListener;)V.
			JValue* __args = stackalloc JValue [2];
			__args [0] = new JValue (p0);
			__args [1] = new JValue (p1);
			JNIEnv.CallVoidMethod (Handle, id_removeEvent_Lcom_zenmefen_navapp_TripEvent_Lcom_zenmefen_navapp_TripEvent_ModifyListener_, __args);
		}

		static Delegate cb_unregisterTripEventListener_Lcom_zenmefen_navapp_TripEvent_Listener_;
		IntPtr id_unregisterTripEventListener_Lcom_zenmefen_navapp_TripEvent_Listener_;
		static Delegate GetUnregisterTripEventListener_Lcom_zenmefen_navapp_TripEvent_Listener_Handler ()
		{
			if (cb_unregisterTripEventListener_Lcom_zenmefen_navapp_TripEvent_Listener_ == null)
				cb_unregisterTripEventListener_Lcom_zenmefen_navapp_TripEvent_Listener_ = JNINativeWrapper.CreateDelegate ((Action<IntPtr, IntPtr, IntPtr>) n_UnregisterTripEventListener_Lcom_zenmefen_navapp_TripEvent_Listener_);
			return cb_unregisterTripEventListener_Lcom_zenmefen_navapp_TripEvent_Listener_;
		}

		static void n_UnregisterTripEventListener_Lcom_zenmefen_navapp_TripEvent_Listener_ (IntPtr jnienv, IntPtr native__this, IntPtr native_p0)
		{
			global::Com.Zenmefen.Navapp.ITripEventManager __this = global::Java.Lang.Object.GetObject<global::Com.Zenmefen.Navapp.ITripEventManager> (jnienv, native__this, JniHandleOwnership.DoNotTransfer)!;
			global::Com.Zenmefen.Navapp.ITripEventListener? p0 = global::Java.Lang.Object.GetObject<global::Com.Zenmefen.Navapp.ITripEventListener> (native_p0, JniHandleOwnership.DoNotTransfer);
			__this.UnregisterTripEventListener (p0);
		}

		public unsafe void UnregisterTripEventListener (global::Com.Zenmefen.Navapp.ITripEventListener? p0)
		{
			// The method ID is cached separately from the register ID even though both descriptors
			// match, because the lookup is by method name.
			if (id_unregisterTripEventListener_Lcom_zenmefen_navapp_TripEvent_Listener_ == IntPtr.Zero)
				id_unregisterTripEventListener_Lcom_zenmefen_navapp_TripEvent_Listener_ = JNIEnv.GetMethodID (class_ref, "unregisterTripEventListener", "(Lcom/zenmefen/navapp/TripEvent$Listener;)V");
			JValue* __args = stackalloc JValue [1];
			__args [0] = new JValue (p0);
			// The void call returns nothing, so any outcome of the removal is not visible here.
			JNIEnv.CallVoidMethod (Handle, id_unregisterTripEventListener_Lcom_zenmefen_navapp_TripEvent_Listener_, __args);
		}

	}
}
