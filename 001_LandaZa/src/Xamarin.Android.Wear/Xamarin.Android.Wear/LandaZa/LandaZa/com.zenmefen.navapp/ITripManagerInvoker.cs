/*
 * Lets managed code call a Java object that implements the TripManager interface through JNI, and
 * lets Java call into a managed ITripManager. The constructor checks the handle against the
 * interface class and keeps a global reference to the object's runtime class. Each outgoing call
 * uses that class to look up its method ID on first use and caches the ID. Arguments go into a
 * stack JValue array: null becomes a zero handle, and strings and lists become temporary local
 * references that are freed after the call. Each incoming n_ method turns raw handles back into
 * managed wrappers without taking ownership and forwards them to the matching interface member.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Runtime.CompilerServices;
using Android.Runtime;

namespace Com.Zenmefen.Navapp {
	/// <summary>
	/// Binds this class to the Java type name TripManager. DoNotGenerateAcw tells the build not to
	/// generate a Java callable wrapper class for it, because the Java type already exists.
	/// </summary>
	[global::Android.Runtime.Register ("com/zenmefen/navapp/TripManager", DoNotGenerateAcw=true)]
	internal class ITripManagerInvoker : global::Java.Lang.Object, ITripManager {
		/// <summary>
		/// Holds the per-type JNI metadata shared by all instances: the Java type name and the
		/// managed peer type. java_class_ref, JniPeerMembers and ThresholdType all read from this
		/// one static object.
		/// </summary>
		internal static readonly global::Java.Interop.JniPeerMembers _members = new XAPeerMembers ("com/zenmefen/navapp/TripManager", typeof (ITripManagerInvoker));

		/// <summary>
		/// Global reference to the runtime class of the wrapped object. That class can be a
		/// concrete class implementing TripManager rather than the interface itself. It is set once
		/// in the constructor, used by every GetMethodID lookup, and deleted in Dispose.
		/// </summary>
		IntPtr class_ref;

		/// <summary>
		/// Handle of the TripManager interface class, as opposed to the per-instance class_ref.
		/// Validate needs it because it runs before any instance state exists.
		/// </summary>
		static IntPtr java_class_ref {
			get { return _members.JniPeerType.PeerReference.Handle; }
		}

		/// <summary>
		/// Gives the base Java.Lang.Object the shared metadata, so its own JNI bookkeeping uses the
		/// TripManager type name.
		/// </summary>
		public override Java.Interop.JniPeerMembers JniPeerMembers {
			get { return _members; }
		}

		/// <summary>
		/// Reports this instance's runtime class, not the interface class, to the base class. After
		/// Dispose the value is zero.
		/// </summary>
		protected override IntPtr ThresholdClass {
			get { return class_ref; }
		}

		/// <summary>
		/// Reports the managed peer type recorded in _members, matching the type passed to
		/// XAPeerMembers above.
		/// </summary>
		protected override Type ThresholdType {
			get { return _members.ManagedPeerType; }
		}

		/// <summary>
		/// Wraps a raw handle as ITripManager. transfer decides whether the caller's reference
		/// passes to the wrapper (TransferLocalRef or TransferGlobalRef) or stays with the caller
		/// (DoNotTransfer).
		/// </summary>
		public static ITripManager? GetObject (IntPtr handle, JniHandleOwnership transfer)
		{
			return Java.Lang.Object.GetObject<Com.Zenmefen.Navapp.ITripManager> (handle, transfer);
		}

		/// <summary>
		/// Runs inside the base constructor's argument list, so the check happens before
		/// Java.Lang.Object stores the handle. Example: for a handle to a java.lang.String
		/// instance, IsInstanceOf fails. The exception message then names java.lang.String as the
		/// source type and TripManager as the target.
		/// </summary>
		static IntPtr Validate (IntPtr handle)
		{
			if (!JNIEnv.IsInstanceOf (handle, java_class_ref))
				throw new InvalidCastException (string.Format ("Unable to convert instance of type '{0}' to type '{1}'.",
						JNIEnv.GetClassNameFromInstance (handle), "com.zenmefen.navapp.TripManager"));
			// Returns the same handle unchanged, so the check can sit inline in the base(...)
			// call.
			return handle;
		}

		/// <summary>
		/// Releases the class reference first and lets the base class handle the object itself
		/// afterwards.
		/// </summary>
		protected override void Dispose (bool disposing)
		{
			// The zero check, together with the reset on the next line, makes a second Dispose
			// skip the delete instead of freeing the same global reference twice.
			if (class_ref != IntPtr.Zero)
				JNIEnv.DeleteGlobalRef (class_ref);
			class_ref = IntPtr.Zero;
			// The base call comes last, after class_ref is gone, so the base disposal sees this
			// class's own state already cleared.
			base.Dispose (disposing);
		}

		/// <summary>
		/// The order is fixed: Validate checks the handle, the base constructor takes it with the
		/// given ownership, and only then can the body read Handle to find its class.
		/// </summary>
		public ITripManagerInvoker (IntPtr handle, JniHandleOwnership transfer) : base (Validate (handle), transfer)
		{
			// GetObjectClass returns a local reference. A local reference is valid only until the
			// current native call returns, so it cannot be kept in a field as it is.
			IntPtr local_ref = JNIEnv.GetObjectClass (((global::Java.Lang.Object) this).Handle);
			// Promoting it to a global reference keeps the class usable for method lookups in
			// later calls and on other threads, until Dispose deletes it.
			class_ref = JNIEnv.NewGlobalRef (local_ref);
			// The local copy is freed right away, so creating many invokers in one native frame
			// does not fill the JNI local reference table.
			JNIEnv.DeleteLocalRef (local_ref);
		}

		/// <summary>
		/// Cached delegate through which Java calls of cancelTrip(Trip, Trip.PlanListener) reach
		/// managed code. It is null until the getter below first runs and is reused after that.
		/// </summary>
		static Delegate? cb_cancelTrip_Lcom_zenmefen_navapp_Trip_Lcom_zenmefen_navapp_Trip_PlanListener_;
#pragma warning disable 0169
		/// <summary>
		/// Creates the delegate on first request and returns the cached one after that. The Action
		/// type lists four IntPtr values: the JNI environment, the Java this, and the two object
		/// arguments.
		/// </summary>
		static Delegate GetCancelTrip_Lcom_zenmefen_navapp_Trip_Lcom_zenmefen_navapp_Trip_PlanListener_Handler ()
		{
			if (cb_cancelTrip_Lcom_zenmefen_navapp_Trip_Lcom_zenmefen_navapp_Trip_PlanListener_ == null)
				cb_cancelTrip_Lcom_zenmefen_navapp_Trip_Lcom_zenmefen_navapp_Trip_PlanListener_ = JNINativeWrapper.CreateDelegate ((Action<System.IntPtr, System.IntPtr, System.IntPtr, System.IntPtr>) n_CancelTrip_Lcom_zenmefen_navapp_Trip_Lcom_zenmefen_navapp_Trip_PlanListener_);
			return cb_cancelTrip_Lcom_zenmefen_navapp_Trip_Lcom_zenmefen_navapp_Trip_PlanListener_;
		}

		/// <summary>
		/// Entry point for calls coming from Java. It resolves the Java this to its managed
		/// ITripManager and both arguments to wrappers. DoNotTransfer is used because these
		/// references belong to the Java caller and must not be deleted here.
		/// </summary>
		static void n_CancelTrip_Lcom_zenmefen_navapp_Trip_Lcom_zenmefen_navapp_Trip_PlanListener_ (IntPtr jnienv, IntPtr native__this, IntPtr native_p0, IntPtr native_p1)
		{
			Com.Zenmefen.Navapp.ITripManager __this = global::Java.Lang.Object.GetObject<Com.Zenmefen.Navapp.ITripManager> (jnienv, native__this, JniHandleOwnership.DoNotTransfer)!;
			Com.Zenmefen.Navapp.ITrip? p0 = global::Java.Lang.Object.GetObject<Com.Zenmefen.Navapp.ITrip> (native_p0, JniHandleOwnership.DoNotTransfer);
			Com.Zenmefen.Navapp.ITripPlanListener? p1 = global::Java.Lang.Object.GetObject<Com.Zenmefen.Navapp.ITripPlanListener> (native_p1, JniHandleOwnership.DoNotTransfer);
			// The ! on __this only silences the nullable warning; nothing here checks it. A Java
			// null for either argument arrives as a managed null.
			__this.CancelTrip (p0, p1);
		}
#pragma warning restore 0169

		/// <summary>
		/// Cache for the cancelTrip method ID; zero means it has not been looked up yet. It is an
		/// instance field because the ID is resolved against class_ref, which can differ between
		/// instances.
		/// </summary>
		IntPtr id_cancelTrip_Lcom_zenmefen_navapp_Trip_Lcom_zenmefen_navapp_Trip_PlanListener_;
		/// <summary>
		/// Calls cancelTrip on the wrapped Java object. The trailing V in the JNI descriptor means
		/// the Java method returns void, so this method returns nothing.
		/// </summary>
		public unsafe void CancelTrip (Com.Zenmefen.Navapp.ITrip? p0, Com.Zenmefen.Navapp.ITripPlanListener? p1)
		{
			// GetMethodID runs only on the first call. In the descriptor, Trip$PlanListener uses $
			// to name the PlanListener type nested inside Trip.
			if (id_cancelTrip_Lcom_zenmefen_navapp_Trip_Lcom_zenmefen_navapp_Trip_PlanListener_ == IntPtr.Zero)
				id_cancelTrip_Lcom_zenmefen_navapp_Trip_Lcom_zenmefen_navapp_Trip_PlanListener_ = JNIEnv.GetMethodID (class_ref, "cancelTrip", "(Lcom/zenmefen/navapp/Trip;Lcom/zenmefen/navapp/Trip$PlanListener;)V");
			// stackalloc puts the argument slots on this method's stack, so they disappear on
			// return and need no freeing.
			JValue* __args = stackalloc JValue [2];
			// A null managed argument is passed as a zero handle, which Java sees as null.
			// Otherwise the wrapper's existing handle is passed, and no new reference is created.
			__args [0] = new JValue (p0 == null ? IntPtr.Zero : ((global::Java.Lang.Object) p0).Handle);
			__args [1] = new JValue (p1 == null ? IntPtr.Zero : ((global::Java.Lang.Object) p1).Handle);
			// CallVoidMethod dispatches virtually on the Java object, so the implementation in its
			// concrete class runs.
			JNIEnv.CallVoidMethod (((global::Java.Lang.Object) this).Handle, id_cancelTrip_Lcom_zenmefen_navapp_Trip_Lcom_zenmefen_navapp_Trip_PlanListener_, __args);
		}

		/// <summary>
		/// Delegate cache for Java calls to clearAlternativeSpeedLimit. It follows the same lazy
		/// pattern with three IntPtr parameters, because the Java method takes only a listener.
		/// </summary>
		static Delegate? cb_clearAlternativeSpeedLimit_Lcom_zenmefen_navapp_Trip_AlternativeSpeedLimitListener_;
#pragma warning disable 0169
		static Delegate GetClearAlternativeSpeedLimit_Lcom_zenmefen_navapp_Trip_AlternativeSpeedLimitListener_Handler ()
		{
			if (cb_clearAlternativeSpeedLimit_Lcom_zenmefen_navapp_Trip_AlternativeSpeedLimitListener_ == null)
				cb_clearAlternativeSpeedLimit_Lcom_zenmefen_navapp_Trip_AlternativeSpeedLimitListener_ = JNINativeWrapper.CreateDelegate ((Action<System.IntPtr, System.IntPtr, System.IntPtr>) n_ClearAlternativeSpeedLimit_Lcom_zenmefen_navapp_Trip_AlternativeSpeedLimitListener_);
			return cb_clearAlternativeSpeedLimit_Lcom_zenmefen_navapp_Trip_AlternativeSpeedLimitListener_;
		}

		/// <summary>
		/// Resolves the single listener handle without taking ownership and forwards it. A null
		/// listener from Java stays null.
		/// </summary>
		static void n_ClearAlternativeSpeedLimit_Lcom_zenmefen_navapp_Trip_AlternativeSpeedLimitListener_ (IntPtr jnienv, IntPtr native__this, IntPtr native_p0)
		{
			Com.Zenmefen.Navapp.ITripManager __this = global::Java.Lang.Object.GetObject<Com.Zenmefen.Navapp.ITripManager> (jnienv, native__this, JniHandleOwnership.DoNotTransfer)!;
			Com.Zenmefen.Navapp.ITripAlternativeSpeedLimitListener? p0 = global::Java.Lang.Object.GetObject<Com.Zenmefen.Navapp.ITripAlternativeSpeedLimitListener> (native_p0, JniHandleOwnership.DoNotTransfer);
			__this.ClearAlternativeSpeedLimit (p0);
		}
#pragma warning restore 0169

		/// <summary>
		/// Method ID cache for clearAlternativeSpeedLimit(Trip$AlternativeSpeedLimitListener),
		/// filled on the first outgoing call.
		/// </summary>
		IntPtr id_clearAlternativeSpeedLimit_Lcom_zenmefen_navapp_Trip_AlternativeSpeedLimitListener_;
		/// <summary>
		/// Sends only the listener, so the argument array has a single slot.
		/// </summary>
		public unsafe void ClearAlternativeSpeedLimit (Com.Zenmefen.Navapp.ITripAlternativeSpeedLimitListener? p0)
		{
			if (id_clearAlternativeSpeedLimit_Lcom_zenmefen_navapp_Trip_AlternativeSpeedLimitListener_ == IntPtr.Zero)
				id_clearAlternativeSpeedLimit_Lcom_zenmefen_navapp_Trip_AlternativeSpeedLimitListener_ = JNIEnv.GetMethodID (class_ref, "clearAlternativeSpeedLimit", "(Lcom/zenmefen/navapp/Trip$AlternativeSpeedLimitListener;)V");
			JValue* __args = stackalloc JValue [1];
			__args [0] = new JValue (p0 == null ? IntPtr.Zero : ((global::Java.Lang.Object) p0).Handle);
			JNIEnv.CallVoidMethod (((global::Java.Lang.Object) this).Handle, id_clearAlternativeSpeedLimit_Lcom_zenmefen_navapp_Trip_AlternativeSpeedLimitListener_, __args);
		}

		/// <summary>
		/// Delegate cache for incoming getActiveTrip calls; it stays null until the handler getter
		/// runs.
		/// </summary>
		static Delegate? cb_getActiveTrip_Lcom_zenmefen_navapp_Trip_Listener_;
#pragma warning disable 0169
		static Delegate GetGetActiveTrip_Lcom_zenmefen_navapp_Trip_Listener_Handler ()
		{
			if (cb_getActiveTrip_Lcom_zenmefen_navapp_Trip_Listener_ == null)
				cb_getActiveTrip_Lcom_zenmefen_navapp_Trip_Listener_ = JNINativeWrapper.CreateDelegate ((Action<System.IntPtr, System.IntPtr, System.IntPtr>) n_GetActiveTrip_Lcom_zenmefen_navapp_Trip_Listener_);
			return cb_getActiveTrip_Lcom_zenmefen_navapp_Trip_Listener_;
		}

		/// <summary>
		/// Turns the Trip$Listener handle into an ITripListener wrapper and forwards it to the
		/// managed GetActiveTrip.
		/// </summary>
		static void n_GetActiveTrip_Lcom_zenmefen_navapp_Trip_Listener_ (IntPtr jnienv, IntPtr native__this, IntPtr native_p0)
		{
			Com.Zenmefen.Navapp.ITripManager __this = global::Java.Lang.Object.GetObject<Com.Zenmefen.Navapp.ITripManager> (jnienv, native__this, JniHandleOwnership.DoNotTransfer)!;
			Com.Zenmefen.Navapp.ITripListener? p0 = global::Java.Lang.Object.GetObject<Com.Zenmefen.Navapp.ITripListener> (native_p0, JniHandleOwnership.DoNotTransfer);
			__this.GetActiveTrip (p0);
		}
#pragma warning restore 0169

		IntPtr id_getActiveTrip_Lcom_zenmefen_navapp_Trip_Listener_;
		/// <summary>
		/// Calls getActiveTrip with a listener. Because the Java method returns void, no trip comes
		/// back through this call itself.
		/// </summary>
		public unsafe void GetActiveTrip (Com.Zenmefen.Navapp.ITripListener? p0)
		{
			// The descriptor takes one Trip$Listener object, the same listener type used by
			// registerTripListener and unregisterTripListener below.
			if (id_getActiveTrip_Lcom_zenmefen_navapp_Trip_Listener_ == IntPtr.Zero)
				id_getActiveTrip_Lcom_zenmefen_navapp_Trip_Listener_ = JNIEnv.GetMethodID (class_ref, "getActiveTrip", "(Lcom/zenmefen/navapp/Trip$Listener;)V");
			JValue* __args = stackalloc JValue [1];
			__args [0] = new JValue (p0 == null ? IntPtr.Zero : ((global::Java.Lang.Object) p0).Handle);
			JNIEnv.CallVoidMethod (((global::Java.Lang.Object) this).Handle, id_getActiveTrip_Lcom_zenmefen_navapp_Trip_Listener_, __args);
		}

		/// <summary>
		/// Delegate cache for incoming getDestination(Trip, Routeable.Listener) calls.
		/// </summary>
		static Delegate? cb_getDestination_Lcom_zenmefen_navapp_Trip_Lcom_zenmefen_navapp_Routeable_Listener_;
#pragma warning disable 0169
		static Delegate GetGetDestination_Lcom_zenmefen_navapp_Trip_Lcom_zenmefen_navapp_Routeable_Listener_Handler ()
		{
			if (cb_getDestination_Lcom_zenmefen_navapp_Trip_Lcom_zenmefen_navapp_Routeable_Listener_ == null)
				cb_getDestination_Lcom_zenmefen_navapp_Trip_Lcom_zenmefen_navapp_Routeable_Listener_ = JNINativeWrapper.CreateDelegate ((Action<System.IntPtr, System.IntPtr, System.IntPtr, System.IntPtr>) n_GetDestination_Lcom_zenmefen_navapp_Trip_Lcom_zenmefen_navapp_Routeable_Listener_);
			return cb_getDestination_Lcom_zenmefen_navapp_Trip_Lcom_zenmefen_navapp_Routeable_Listener_;
		}

		/// <summary>
		/// Resolves the trip and the Routeable$Listener handle into wrappers without taking
		/// ownership, then forwards both in the same order.
		/// </summary>
		static void n_GetDestination_Lcom_zenmefen_navapp_Trip_Lcom_zenmefen_navapp_Routeable_Listener_ (IntPtr jnienv, IntPtr native__this, IntPtr native_p0, IntPtr native_p1)
		{
			Com.Zenmefen.Navapp.ITripManager __this = global::Java.Lang.Object.GetObject<Com.Zenmefen.Navapp.ITripManager> (jnienv, native__this, JniHandleOwnership.DoNotTransfer)!;
			Com.Zenmefen.Navapp.ITrip? p0 = global::Java.Lang.Object.GetObject<Com.Zenmefen.Navapp.ITrip> (native_p0, JniHandleOwnership.DoNotTransfer);
			Com.Zenmefen.Navapp.IRouteableListener? p1 = global::Java.Lang.Object.GetObject<Com.Zenmefen.Navapp.IRouteableListener> (native_p1, JniHandleOwnership.DoNotTransfer);
			__this.GetDestination (p0, p1);
		}
#pragma warning restore 0169

		IntPtr id_getDestination_Lcom_zenmefen_navapp_Trip_Lcom_zenmefen_navapp_Routeable_Listener_;
		/// <summary>
		/// Passes the trip and a Routeable listener to getDestination. Either can be null and is
		/// then sent as a zero handle.
		/// </summary>
		public unsafe void GetDestination (Com.Zenmefen.Navapp.ITrip? p0, Com.Zenmefen.Navapp.IRouteableListener? p1)
		{
			// The listener type here is nested in Routeable, not in Trip, which is why the
			// descriptor reads Routeable$Listener.
			if (id_getDestination_Lcom_zenmefen_navapp_Trip_Lcom_zenmefen_navapp_Routeable_Listener_ == IntPtr.Zero)
				id_getDestination_Lcom_zenmefen_navapp_Trip_Lcom_zenmefen_navapp_Routeable_Listener_ = JNIEnv.GetMethodID (class_ref, "getDestination", "(Lcom/zenmefen/navapp/Trip;Lcom/zenmefen/navapp/Routeable$Listener;)V");
			JValue* __args = stackalloc JValue [2];
			__args [0] = new JValue (p0 == null ? IntPtr.Zero : ((global::Java.Lang.Object) p0).Handle);
			__args [1] = new JValue (p1 == null ? IntPtr.Zero : ((global::Java.Lang.Object) p1).Handle);
			JNIEnv.CallVoidMethod (((global::Java.Lang.Object) this).Handle, id_getDestination_Lcom_zenmefen_navapp_Trip_Lcom_zenmefen_navapp_Routeable_Listener_, __args);
		}

		/// <summary>
		/// Delegate cache for incoming getWaypointEta calls with three object arguments.
		/// </summary>
		static Delegate? cb_getWaypointEta_Lcom_zenmefen_navapp_Trip_Lcom_zenmefen_navapp_Routeable_Lcom_zenmefen_navapp_Trip_EtaListener_;
#pragma warning disable 0169
		/// <summary>
		/// The five IntPtr values are the JNI environment, the Java this, and the trip, waypoint
		/// and listener handles.
		/// </summary>
		static Delegate GetGetWaypointEta_Lcom_zenmefen_navapp_Trip_Lcom_zenmefen_navapp_Routeable_Lcom_zenmefen_navapp_Trip_EtaListener_Handler ()
		{
			if (cb_getWaypointEta_Lcom_zenmefen_navapp_Trip_Lcom_zenmefen_navapp_Routeable_Lcom_zenmefen_navapp_Trip_EtaListener_ == null)
				cb_getWaypointEta_Lcom_zenmefen_navapp_Trip_Lcom_zenmefen_navapp_Routeable_Lcom_zenmefen_navapp_Trip_EtaListener_ = JNINativeWrapper.CreateDelegate ((Action<System.IntPtr, System.IntPtr, System.IntPtr, System.IntPtr, System.IntPtr>) n_GetWaypointEta_Lcom_zenmefen_navapp_Trip_Lcom_zenmefen_navapp_Routeable_Lcom_zenmefen_navapp_Trip_EtaListener_);
			return cb_getWaypointEta_Lcom_zenmefen_navapp_Trip_Lcom_zenmefen_navapp_Routeable_Lcom_zenmefen_navapp_Trip_EtaListener_;
		}

		/// <summary>
		/// Converts each of the three handles to its wrapper type: ITrip, IRouteable and
		/// ITripEtaListener. Ownership stays with the Java caller.
		/// </summary>
		static void n_GetWaypointEta_Lcom_zenmefen_navapp_Trip_Lcom_zenmefen_navapp_Routeable_Lcom_zenmefen_navapp_Trip_EtaListener_ (IntPtr jnienv, IntPtr native__this, IntPtr native_p0, IntPtr native_p1, IntPtr native_p2)
		{
			Com.Zenmefen.Navapp.ITripManager __this = global::Java.Lang.Object.GetObject<Com.Zenmefen.Navapp.ITripManager> (jnienv, native__this, JniHandleOwnership.DoNotTransfer)!;
			Com.Zenmefen.Navapp.ITrip? p0 = global::Java.Lang.Object.GetObject<Com.Zenmefen.Navapp.ITrip> (native_p0, JniHandleOwnership.DoNotTransfer);
			Com.Zenmefen.Navapp.IRouteable? p1 = global::Java.Lang.Object.GetObject<Com.Zenmefen.Navapp.IRouteable> (native_p1, JniHandleOwnership.DoNotTransfer);
			Com.Zenmefen.Navapp.ITripEtaListener? p2 = global::Java.Lang.Object.GetObject<Com.Zenmefen.Navapp.ITripEtaListener> (native_p2, JniHandleOwnership.DoNotTransfer);
			__this.GetWaypointEta (p0, p1, p2);
		}
#pragma warning restore 0169

		/// <summary>
		/// Method ID cache for getWaypointEta; zero until the first outgoing call looks it up.
		/// </summary>
		IntPtr id_getWaypointEta_Lcom_zenmefen_navapp_Trip_Lcom_zenmefen_navapp_Routeable_Lcom_zenmefen_navapp_Trip_EtaListener_;
		/// <summary>
		/// Asks the Java object for the ETA of waypoint p1 in trip p0, reported through p2. The
		/// three-slot array matches the three object arguments in the descriptor.
		/// </summary>
		public unsafe void GetWaypointEta (Com.Zenmefen.Navapp.ITrip? p0, Com.Zenmefen.Navapp.IRouteable? p1, Com.Zenmefen.Navapp.ITripEtaListener? p2)
		{
			if (id_getWaypointEta_Lcom_zenmefen_navapp_Trip_Lcom_zenmefen_navapp_Routeable_Lcom_zenmefen_navapp_Trip_EtaListener_ == IntPtr.Zero)
				id_getWaypointEta_Lcom_zenmefen_navapp_Trip_Lcom_zenmefen_navapp_Routeable_Lcom_zenmefen_navapp_Trip_EtaListener_ = JNIEnv.GetMethodID (class_ref, "getWaypointEta", "(Lcom/zenmefen/navapp/Trip;Lcom/zenmefen/navapp/Routeable;Lcom/zenmefen/navapp/Trip$EtaListener;)V");
			// The slot order must follow the descriptor (Trip, Routeable, EtaListener), because
			// JNI matches arguments by position.
			JValue* __args = stackalloc JValue [3];
			__args [0] = new JValue (p0 == null ? IntPtr.Zero : ((global::Java.Lang.Object) p0).Handle);
			__args [1] = new JValue (p1 == null ? IntPtr.Zero : ((global::Java.Lang.Object) p1).Handle);
			__args [2] = new JValue (p2 == null ? IntPtr.Zero : ((global::Java.Lang.Object) p2).Handle);
			JNIEnv.CallVoidMethod (((global::Java.Lang.Object) this).Handle, id_getWaypointEta_Lcom_zenmefen_navapp_Trip_Lcom_zenmefen_navapp_Routeable_Lcom_zenmefen_navapp_Trip_EtaListener_, __args);
		}

		/// <summary>
		/// Delegate cache for incoming getWaypoints(Trip, WaypointsListListener) calls.
		/// </summary>
		static Delegate? cb_getWaypoints_Lcom_zenmefen_navapp_Trip_Lcom_zenmefen_navapp_Trip_WaypointsListListener_;
#pragma warning disable 0169
		static Delegate GetGetWaypoints_Lcom_zenmefen_navapp_Trip_Lcom_zenmefen_navapp_Trip_WaypointsListListener_Handler ()
		{
			if (cb_getWaypoints_Lcom_zenmefen_navapp_Trip_Lcom_zenmefen_navapp_Trip_WaypointsListListener_ == null)
				cb_getWaypoints_Lcom_zenmefen_navapp_Trip_Lcom_zenmefen_navapp_Trip_WaypointsListListener_ = JNINativeWrapper.CreateDelegate ((Action<System.IntPtr, System.IntPtr, System.IntPtr, System.IntPtr>) n_GetWaypoints_Lcom_zenmefen_navapp_Trip_Lcom_zenmefen_navapp_Trip_WaypointsListListener_);
			return cb_getWaypoints_Lcom_zenmefen_navapp_Trip_Lcom_zenmefen_navapp_Trip_WaypointsListListener_;
		}

		/// <summary>
		/// Wraps the trip and the waypoint-list listener and forwards them to the managed
		/// GetWaypoints.
		/// </summary>
		static void n_GetWaypoints_Lcom_zenmefen_navapp_Trip_Lcom_zenmefen_navapp_Trip_WaypointsListListener_ (IntPtr jnienv, IntPtr native__this, IntPtr native_p0, IntPtr native_p1)
		{
			Com.Zenmefen.Navapp.ITripManager __this = global::Java.Lang.Object.GetObject<Com.Zenmefen.Navapp.ITripManager> (jnienv, native__this, JniHandleOwnership.DoNotTransfer)!;
			Com.Zenmefen.Navapp.ITrip? p0 = global::Java.Lang.Object.GetObject<Com.Zenmefen.Navapp.ITrip> (native_p0, JniHandleOwnership.DoNotTransfer);
			Com.Zenmefen.Navapp.ITripWaypointsListListener? p1 = global::Java.Lang.Object.GetObject<Com.Zenmefen.Navapp.ITripWaypointsListListener> (native_p1, JniHandleOwnership.DoNotTransfer);
			__this.GetWaypoints (p0, p1);
		}
#pragma warning restore 0169

		/// <summary>
		/// Method ID cache for getWaypoints, resolved against this instance's class_ref.
		/// </summary>
		IntPtr id_getWaypoints_Lcom_zenmefen_navapp_Trip_Lcom_zenmefen_navapp_Trip_WaypointsListListener_;
		/// <summary>
		/// Sends the trip and listener. The list of waypoints is not returned here, because the
		/// Java method returns void.
		/// </summary>
		public unsafe void GetWaypoints (Com.Zenmefen.Navapp.ITrip? p0, Com.Zenmefen.Navapp.ITripWaypointsListListener? p1)
		{
			if (id_getWaypoints_Lcom_zenmefen_navapp_Trip_Lcom_zenmefen_navapp_Trip_WaypointsListListener_ == IntPtr.Zero)
				id_getWaypoints_Lcom_zenmefen_navapp_Trip_Lcom_zenmefen_navapp_Trip_WaypointsListListener_ = JNIEnv.GetMethodID (class_ref, "getWaypoints", "(Lcom/zenmefen/navapp/Trip;Lcom/zenmefen/navapp/Trip$WaypointsListListener;)V");
			JValue* __args = stackalloc JValue [2];
			__args [0] = new JValue (p0 == null ? IntPtr.Zero : ((global::Java.Lang.Object) p0).Handle);
			__args [1] = new JValue (p1 == null ? IntPtr.Zero : ((global::Java.Lang.Object) p1).Handle);
			JNIEnv.CallVoidMethod (((global::Java.Lang.Object) this).Handle, id_getWaypoints_Lcom_zenmefen_navapp_Trip_Lcom_zenmefen_navapp_Trip_WaypointsListListener_, __args);
		}

		/// <summary>
		/// Delegate cache for the two-argument planTrip overload. Each overload has its own cache,
		/// because each binds a different n_ method.
		/// </summary>
		static Delegate? cb_planTrip_Lcom_zenmefen_navapp_Routeable_Lcom_zenmefen_navapp_Trip_PlanListener_;
#pragma warning disable 0169
		static Delegate GetPlanTrip_Lcom_zenmefen_navapp_Routeable_Lcom_zenmefen_navapp_Trip_PlanListener_Handler ()
		{
			if (cb_planTrip_Lcom_zenmefen_navapp_Routeable_Lcom_zenmefen_navapp_Trip_PlanListener_ == null)
				cb_planTrip_Lcom_zenmefen_navapp_Routeable_Lcom_zenmefen_navapp_Trip_PlanListener_ = JNINativeWrapper.CreateDelegate ((Action<System.IntPtr, System.IntPtr, System.IntPtr, System.IntPtr>) n_PlanTrip_Lcom_zenmefen_navapp_Routeable_Lcom_zenmefen_navapp_Trip_PlanListener_);
			return cb_planTrip_Lcom_zenmefen_navapp_Routeable_Lcom_zenmefen_navapp_Trip_PlanListener_;
		}

		/// <summary>
		/// Handles Java calls to planTrip(Routeable, PlanListener) by wrapping both handles and
		/// calling the matching managed overload.
		/// </summary>
		static void n_PlanTrip_Lcom_zenmefen_navapp_Routeable_Lcom_zenmefen_navapp_Trip_PlanListener_ (IntPtr jnienv, IntPtr native__this, IntPtr native_p0, IntPtr native_p1)
		{
			Com.Zenmefen.Navapp.ITripManager __this = global::Java.Lang.Object.GetObject<Com.Zenmefen.Navapp.ITripManager> (jnienv, native__this, JniHandleOwnership.DoNotTransfer)!;
			Com.Zenmefen.Navapp.IRouteable? p0 = global::Java.Lang.Object.GetObject<Com.Zenmefen.Navapp.IRouteable> (native_p0, JniHandleOwnership.DoNotTransfer);
			Com.Zenmefen.Navapp.ITripPlanListener? p1 = global::Java.Lang.Object.GetObject<Com.Zenmefen.Navapp.ITripPlanListener> (native_p1, JniHandleOwnership.DoNotTransfer);
			__this.PlanTrip (p0, p1);
		}
#pragma warning restore 0169

		/// <summary>
		/// The Java overloads share the name planTrip, so each one keeps a separate ID field. The
		/// descriptor, not the name, picks the overload.
		/// </summary>
		IntPtr id_planTrip_Lcom_zenmefen_navapp_Routeable_Lcom_zenmefen_navapp_Trip_PlanListener_;
		/// <summary>
		/// Plans a trip to a single Routeable and reports through the PlanListener. It passes two
		/// object handles and creates no temporary references.
		/// </summary>
		public unsafe void PlanTrip (Com.Zenmefen.Navapp.IRouteable? p0, Com.Zenmefen.Navapp.ITripPlanListener? p1)
		{
			// This descriptor has no List or JSONObject, which separates it from the three- and
			// four-argument planTrip overloads below.
			if (id_planTrip_Lcom_zenmefen_navapp_Routeable_Lcom_zenmefen_navapp_Trip_PlanListener_ == IntPtr.Zero)
				id_planTrip_Lcom_zenmefen_navapp_Routeable_Lcom_zenmefen_navapp_Trip_PlanListener_ = JNIEnv.GetMethodID (class_ref, "planTrip", "(Lcom/zenmefen/navapp/Routeable;Lcom/zenmefen/navapp/Trip$PlanListener;)V");
			JValue* __args = stackalloc JValue [2];
			__args [0] = new JValue (p0 == null ? IntPtr.Zero : ((global::Java.Lang.Object) p0).Handle);
			__args [1] = new JValue (p1 == null ? IntPtr.Zero : ((global::Java.Lang.Object) p1).Handle);
			JNIEnv.CallVoidMethod (((global::Java.Lang.Object) this).Handle, id_planTrip_Lcom_zenmefen_navapp_Routeable_Lcom_zenmefen_navapp_Trip_PlanListener_, __args);
		}

		/// <summary>
		/// Delegate cache for the planTrip overload that adds a java.util.List of Routeable.
		/// </summary>
		static Delegate? cb_planTrip_Lcom_zenmefen_navapp_Routeable_Ljava_util_List_Lcom_zenmefen_navapp_Trip_PlanListener_;
#pragma warning disable 0169
		static Delegate GetPlanTrip_Lcom_zenmefen_navapp_Routeable_Ljava_util_List_Lcom_zenmefen_navapp_Trip_PlanListener_Handler ()
		{
			if (cb_planTrip_Lcom_zenmefen_navapp_Routeable_Ljava_util_List_Lcom_zenmefen_navapp_Trip_PlanListener_ == null)
				cb_planTrip_Lcom_zenmefen_navapp_Routeable_Ljava_util_List_Lcom_zenmefen_navapp_Trip_PlanListener_ = JNINativeWrapper.CreateDelegate ((Action<System.IntPtr, System.IntPtr, System.IntPtr, System.IntPtr, System.IntPtr>) n_PlanTrip_Lcom_zenmefen_navapp_Routeable_Ljava_util_List_Lcom_zenmefen_navapp_Trip_PlanListener_);
			return cb_planTrip_Lcom_zenmefen_navapp_Routeable_Ljava_util_List_Lcom_zenmefen_navapp_Trip_PlanListener_;
		}

		/// <summary>
		/// Handles Java calls to planTrip(Routeable, List, PlanListener). The list handle needs its
		/// own conversion, unlike the plain object handles.
		/// </summary>
		static void n_PlanTrip_Lcom_zenmefen_navapp_Routeable_Ljava_util_List_Lcom_zenmefen_navapp_Trip_PlanListener_ (IntPtr jnienv, IntPtr native__this, IntPtr native_p0, IntPtr native_p1, IntPtr native_p2)
		{
			Com.Zenmefen.Navapp.ITripManager __this = global::Java.Lang.Object.GetObject<Com.Zenmefen.Navapp.ITripManager> (jnienv, native__this, JniHandleOwnership.DoNotTransfer)!;
			Com.Zenmefen.Navapp.IRouteable? p0 = global::Java.Lang.Object.GetObject<Com.Zenmefen.Navapp.IRouteable> (native_p0, JniHandleOwnership.DoNotTransfer);
			// FromJniHandle presents the Java list as an IList of IRouteable. With DoNotTransfer
			// it does not take over the caller's list reference.
			global::System.Collections.Generic.IList<Com.Zenmefen.Navapp.IRouteable>? p1 = global::Android.Runtime.JavaList<Com.Zenmefen.Navapp.IRouteable>.FromJniHandle (native_p1, JniHandleOwnership.DoNotTransfer);
			Com.Zenmefen.Navapp.ITripPlanListener? p2 = global::Java.Lang.Object.GetObject<Com.Zenmefen.Navapp.ITripPlanListener> (native_p2, JniHandleOwnership.DoNotTransfer);
			__this.PlanTrip (p0, p1, p2);
		}
#pragma warning restore 0169

		/// <summary>
		/// Method ID cache for planTrip(Routeable, List, PlanListener).
		/// </summary>
		IntPtr id_planTrip_Lcom_zenmefen_navapp_Routeable_Ljava_util_List_Lcom_zenmefen_navapp_Trip_PlanListener_;
		/// <summary>
		/// Plans a trip with a destination and a list of routeables. The managed list has to be
		/// turned into a Java list handle before the call.
		/// </summary>
		public unsafe void PlanTrip (Com.Zenmefen.Navapp.IRouteable? p0, global::System.Collections.Generic.IList<Com.Zenmefen.Navapp.IRouteable>? p1, Com.Zenmefen.Navapp.ITripPlanListener? p2)
		{
			if (id_planTrip_Lcom_zenmefen_navapp_Routeable_Ljava_util_List_Lcom_zenmefen_navapp_Trip_PlanListener_ == IntPtr.Zero)
				id_planTrip_Lcom_zenmefen_navapp_Routeable_Ljava_util_List_Lcom_zenmefen_navapp_Trip_PlanListener_ = JNIEnv.GetMethodID (class_ref, "planTrip", "(Lcom/zenmefen/navapp/Routeable;Ljava/util/List;Lcom/zenmefen/navapp/Trip$PlanListener;)V");
			// ToLocalJniHandle gives a local Java list reference for p1 that this method owns,
			// which is why it is deleted after the call.
			IntPtr native_p1 = global::Android.Runtime.JavaList<Com.Zenmefen.Navapp.IRouteable>.ToLocalJniHandle (p1);
			JValue* __args = stackalloc JValue [3];
			__args [0] = new JValue (p0 == null ? IntPtr.Zero : ((global::Java.Lang.Object) p0).Handle);
			// The list goes in as that new local handle, not as a wrapper's Handle like the other
			// arguments.
			__args [1] = new JValue (native_p1);
			__args [2] = new JValue (p2 == null ? IntPtr.Zero : ((global::Java.Lang.Object) p2).Handle);
			JNIEnv.CallVoidMethod (((global::Java.Lang.Object) this).Handle, id_planTrip_Lcom_zenmefen_navapp_Routeable_Ljava_util_List_Lcom_zenmefen_navapp_Trip_PlanListener_, __args);
			// Freeing the local reference right after the call stops the local reference table
			// from growing when planTrip is called many times within one native frame.
			JNIEnv.DeleteLocalRef (native_p1);
		}

		/// <summary>
		/// Delegate cache for the four-argument planTrip overload with a JSONObject.
		/// </summary>
		static Delegate? cb_planTrip_Lcom_zenmefen_navapp_Routeable_Ljava_util_List_Lorg_json_JSONObject_Lcom_zenmefen_navapp_Trip_PlanListener_;
#pragma warning disable 0169
		/// <summary>
		/// Six IntPtr values: the JNI environment, the Java this, then the routeable, list,
		/// JSONObject and listener handles.
		/// </summary>
		static Delegate GetPlanTrip_Lcom_zenmefen_navapp_Routeable_Ljava_util_List_Lorg_json_JSONObject_Lcom_zenmefen_navapp_Trip_PlanListener_Handler ()
		{
			if (cb_planTrip_Lcom_zenmefen_navapp_Routeable_Ljava_util_List_Lorg_json_JSONObject_Lcom_zenmefen_navapp_Trip_PlanListener_ == null)
				cb_planTrip_Lcom_zenmefen_navapp_Routeable_Ljava_util_List_Lorg_json_JSONObject_Lcom_zenmefen_navapp_Trip_PlanListener_ = JNINativeWrapper.CreateDelegate ((Action<System.IntPtr, System.IntPtr, System.IntPtr, System.IntPtr, System.IntPtr, System.IntPtr>) n_PlanTrip_Lcom_zenmefen_navapp_Routeable_Ljava_util_List_Lorg_json_JSONObject_Lcom_zenmefen_navapp_Trip_PlanListener_);
			return cb_planTrip_Lcom_zenmefen_navapp_Routeable_Ljava_util_List_Lorg_json_JSONObject_Lcom_zenmefen_navapp_Trip_PlanListener_;
		}

		/// <summary>
		/// Handles Java calls to planTrip(Routeable, List, JSONObject, PlanListener). Each of the
		/// four handles is converted without taking ownership.
		/// </summary>
		static void n_PlanTrip_Lcom_zenmefen_navapp_Routeable_Ljava_util_List_Lorg_json_JSONObject_Lcom_zenmefen_navapp_Trip_PlanListener_ (IntPtr jnienv, IntPtr native__this, IntPtr native_p0, IntPtr native_p1, IntPtr native_p2, IntPtr native_p3)
		{
			Com.Zenmefen.Navapp.ITripManager __this = global::Java.Lang.Object.GetObject<Com.Zenmefen.Navapp.ITripManager> (jnienv, native__this, JniHandleOwnership.DoNotTransfer)!;
			Com.Zenmefen.Navapp.IRouteable? p0 = global::Java.Lang.Object.GetObject<Com.Zenmefen.Navapp.IRouteable> (native_p0, JniHandleOwnership.DoNotTransfer);
			global::System.Collections.Generic.IList<Com.Zenmefen.Navapp.IRouteable>? p1 = global::Android.Runtime.JavaList<Com.Zenmefen.Navapp.IRouteable>.FromJniHandle (native_p1, JniHandleOwnership.DoNotTransfer);
			// org.json.JSONObject is a concrete Java class, so it is resolved to the bound
			// Org.Json.JSONObject class rather than to an interface wrapper.
			global::Org.Json.JSONObject? p2 = global::Java.Lang.Object.GetObject<global::Org.Json.JSONObject> (native_p2, JniHandleOwnership.DoNotTransfer);
			Com.Zenmefen.Navapp.ITripPlanListener? p3 = global::Java.Lang.Object.GetObject<Com.Zenmefen.Navapp.ITripPlanListener> (native_p3, JniHandleOwnership.DoNotTransfer);
			__this.PlanTrip (p0, p1, p2, p3);
		}
#pragma warning restore 0169

		/// <summary>
		/// Method ID cache for planTrip(Routeable, List, JSONObject, PlanListener).
		/// </summary>
		IntPtr id_planTrip_Lcom_zenmefen_navapp_Routeable_Ljava_util_List_Lorg_json_JSONObject_Lcom_zenmefen_navapp_Trip_PlanListener_;
		/// <summary>
		/// Same as the three-argument list overload, plus a JSONObject in third position. Only the
		/// list argument creates a temporary reference.
		/// </summary>
		public unsafe void PlanTrip (Com.Zenmefen.Navapp.IRouteable? p0, global::System.Collections.Generic.IList<Com.Zenmefen.Navapp.IRouteable>? p1, global::Org.Json.JSONObject? p2, Com.Zenmefen.Navapp.ITripPlanListener? p3)
		{
			if (id_planTrip_Lcom_zenmefen_navapp_Routeable_Ljava_util_List_Lorg_json_JSONObject_Lcom_zenmefen_navapp_Trip_PlanListener_ == IntPtr.Zero)
				id_planTrip_Lcom_zenmefen_navapp_Routeable_Ljava_util_List_Lorg_json_JSONObject_Lcom_zenmefen_navapp_Trip_PlanListener_ = JNIEnv.GetMethodID (class_ref, "planTrip", "(Lcom/zenmefen/navapp/Routeable;Ljava/util/List;Lorg/json/JSONObject;Lcom/zenmefen/navapp/Trip$PlanListener;)V");
			// Like the list overload above, this local list reference belongs to this method and
			// is deleted after CallVoidMethod.
			IntPtr native_p1 = global::Android.Runtime.JavaList<Com.Zenmefen.Navapp.IRouteable>.ToLocalJniHandle (p1);
			JValue* __args = stackalloc JValue [4];
			__args [0] = new JValue (p0 == null ? IntPtr.Zero : ((global::Java.Lang.Object) p0).Handle);
			__args [1] = new JValue (native_p1);
			// Casting to object forces a plain reference comparison with null, so any == operator
			// defined on JSONObject is not used.
			__args [2] = new JValue (((object) p2) == null ? IntPtr.Zero : ((global::Java.Lang.Object) p2).Handle);
			__args [3] = new JValue (p3 == null ? IntPtr.Zero : ((global::Java.Lang.Object) p3).Handle);
			JNIEnv.CallVoidMethod (((global::Java.Lang.Object) this).Handle, id_planTrip_Lcom_zenmefen_navapp_Routeable_Ljava_util_List_Lorg_json_JSONObject_Lcom_zenmefen_navapp_Trip_PlanListener_, __args);
			// Frees the temporary list reference. The JSONObject and wrapper handles were
			// borrowed, so they are left alone.
			JNIEnv.DeleteLocalRef (native_p1);
		}

		/// <summary>
		/// Delegate cache for the planTrip overload that starts from a Track instead of a
		/// Routeable.
		/// </summary>
		static Delegate? cb_planTrip_Lcom_zenmefen_navapp_Track_Lorg_json_JSONObject_Lcom_zenmefen_navapp_Trip_PlanListener_;
#pragma warning disable 0169
		static Delegate GetPlanTrip_Lcom_zenmefen_navapp_Track_Lorg_json_JSONObject_Lcom_zenmefen_navapp_Trip_PlanListener_Handler ()
		{
			if (cb_planTrip_Lcom_zenmefen_navapp_Track_Lorg_json_JSONObject_Lcom_zenmefen_navapp_Trip_PlanListener_ == null)
				cb_planTrip_Lcom_zenmefen_navapp_Track_Lorg_json_JSONObject_Lcom_zenmefen_navapp_Trip_PlanListener_ = JNINativeWrapper.CreateDelegate ((Action<System.IntPtr, System.IntPtr, System.IntPtr, System.IntPtr, System.IntPtr>) n_PlanTrip_Lcom_zenmefen_navapp_Track_Lorg_json_JSONObject_Lcom_zenmefen_navapp_Trip_PlanListener_);
			return cb_planTrip_Lcom_zenmefen_navapp_Track_Lorg_json_JSONObject_Lcom_zenmefen_navapp_Trip_PlanListener_;
		}

		/// <summary>
		/// Handles Java calls to planTrip(Track, JSONObject, PlanListener), wrapping the track, the
		/// JSON object and the listener.
		/// </summary>
		static void n_PlanTrip_Lcom_zenmefen_navapp_Track_Lorg_json_JSONObject_Lcom_zenmefen_navapp_Trip_PlanListener_ (IntPtr jnienv, IntPtr native__this, IntPtr native_p0, IntPtr native_p1, IntPtr native_p2)
		{
			Com.Zenmefen.Navapp.ITripManager __this = global::Java.Lang.Object.GetObject<Com.Zenmefen.Navapp.ITripManager> (jnienv, native__this, JniHandleOwnership.DoNotTransfer)!;
			Com.Zenmefen.Navapp.ITrack? p0 = global::Java.Lang.Object.GetObject<Com.Zenmefen.Navapp.ITrack> (native_p0, JniHandleOwnership.DoNotTransfer);
			global::Org.Json.JSONObject? p1 = global::Java.Lang.Object.GetObject<global::Org.Json.JSONObject> (native_p1, JniHandleOwnership.DoNotTransfer);
			Com.Zenmefen.Navapp.ITripPlanListener? p2 = global::Java.Lang.Object.GetObject<Com.Zenmefen.Navapp.ITripPlanListener> (native_p2, JniHandleOwnership.DoNotTransfer);
			__this.PlanTrip (p0, p1, p2);
		}
#pragma warning restore 0169

		/// <summary>
		/// Method ID cache for the Track-based planTrip. Its descriptor starts with Track, so it
		/// cannot collide with the Routeable overloads.
		/// </summary>
		IntPtr id_planTrip_Lcom_zenmefen_navapp_Track_Lorg_json_JSONObject_Lcom_zenmefen_navapp_Trip_PlanListener_;
		/// <summary>
		/// Plans a trip from a track with a JSON object and a listener. All three are borrowed
		/// handles, so nothing needs deleting afterwards.
		/// </summary>
		public unsafe void PlanTrip (Com.Zenmefen.Navapp.ITrack? p0, global::Org.Json.JSONObject? p1, Com.Zenmefen.Navapp.ITripPlanListener? p2)
		{
			if (id_planTrip_Lcom_zenmefen_navapp_Track_Lorg_json_JSONObject_Lcom_zenmefen_navapp_Trip_PlanListener_ == IntPtr.Zero)
				id_planTrip_Lcom_zenmefen_navapp_Track_Lorg_json_JSONObject_Lcom_zenmefen_navapp_Trip_PlanListener_ = JNIEnv.GetMethodID (class_ref, "planTrip", "(Lcom/zenmefen/navapp/Track;Lorg/json/JSONObject;Lcom/zenmefen/navapp/Trip$PlanListener;)V");
			JValue* __args = stackalloc JValue [3];
			__args [0] = new JValue (p0 == null ? IntPtr.Zero : ((global::Java.Lang.Object) p0).Handle);
			// The object cast again bypasses any == operator on JSONObject when testing for null.
			__args [1] = new JValue (((object) p1) == null ? IntPtr.Zero : ((global::Java.Lang.Object) p1).Handle);
			__args [2] = new JValue (p2 == null ? IntPtr.Zero : ((global::Java.Lang.Object) p2).Handle);
			JNIEnv.CallVoidMethod (((global::Java.Lang.Object) this).Handle, id_planTrip_Lcom_zenmefen_navapp_Track_Lorg_json_JSONObject_Lcom_zenmefen_navapp_Trip_PlanListener_, __args);
		}

		/// <summary>
		/// Delegate cache for incoming registerTripListener calls.
		/// </summary>
		static Delegate? cb_registerTripListener_Lcom_zenmefen_navapp_Trip_Listener_;
#pragma warning disable 0169
		static Delegate GetRegisterTripListener_Lcom_zenmefen_navapp_Trip_Listener_Handler ()
		{
			if (cb_registerTripListener_Lcom_zenmefen_navapp_Trip_Listener_ == null)
				cb_registerTripListener_Lcom_zenmefen_navapp_Trip_Listener_ = JNINativeWrapper.CreateDelegate ((Action<System.IntPtr, System.IntPtr, System.IntPtr>) n_RegisterTripListener_Lcom_zenmefen_navapp_Trip_Listener_);
			return cb_registerTripListener_Lcom_zenmefen_navapp_Trip_Listener_;
		}

		/// <summary>
		/// Wraps the Trip$Listener handle and forwards it to the managed RegisterTripListener.
		/// </summary>
		static void n_RegisterTripListener_Lcom_zenmefen_navapp_Trip_Listener_ (IntPtr jnienv, IntPtr native__this, IntPtr native_p0)
		{
			Com.Zenmefen.Navapp.ITripManager __this = global::Java.Lang.Object.GetObject<Com.Zenmefen.Navapp.ITripManager> (jnienv, native__this, JniHandleOwnership.DoNotTransfer)!;
			Com.Zenmefen.Navapp.ITripListener? p0 = global::Java.Lang.Object.GetObject<Com.Zenmefen.Navapp.ITripListener> (native_p0, JniHandleOwnership.DoNotTransfer);
			__this.RegisterTripListener (p0);
		}
#pragma warning restore 0169

		IntPtr id_registerTripListener_Lcom_zenmefen_navapp_Trip_Listener_;
		/// <summary>
		/// Registers a trip listener on the Java object. unregisterTripListener below takes the
		/// same listener type.
		/// </summary>
		public unsafe void RegisterTripListener (Com.Zenmefen.Navapp.ITripListener? p0)
		{
			if (id_registerTripListener_Lcom_zenmefen_navapp_Trip_Listener_ == IntPtr.Zero)
				id_registerTripListener_Lcom_zenmefen_navapp_Trip_Listener_ = JNIEnv.GetMethodID (class_ref, "registerTripListener", "(Lcom/zenmefen/navapp/Trip$Listener;)V");
			JValue* __args = stackalloc JValue [1];
			__args [0] = new JValue (p0 == null ? IntPtr.Zero : ((global::Java.Lang.Object) p0).Handle);
			JNIEnv.CallVoidMethod (((global::Java.Lang.Object) this).Handle, id_registerTripListener_Lcom_zenmefen_navapp_Trip_Listener_, __args);
		}

		/// <summary>
		/// Delegate cache for incoming registerTripProgressListener calls.
		/// </summary>
		static Delegate? cb_registerTripProgressListener_Lcom_zenmefen_navapp_Trip_ProgressListener_;
#pragma warning disable 0169
		static Delegate GetRegisterTripProgressListener_Lcom_zenmefen_navapp_Trip_ProgressListener_Handler ()
		{
			if (cb_registerTripProgressListener_Lcom_zenmefen_navapp_Trip_ProgressListener_ == null)
				cb_registerTripProgressListener_Lcom_zenmefen_navapp_Trip_ProgressListener_ = JNINativeWrapper.CreateDelegate ((Action<System.IntPtr, System.IntPtr, System.IntPtr>) n_RegisterTripProgressListener_Lcom_zenmefen_navapp_Trip_ProgressListener_);
			return cb_registerTripProgressListener_Lcom_zenmefen_navapp_Trip_ProgressListener_;
		}

		/// <summary>
		/// Resolves the ProgressListener handle without taking ownership and forwards it.
		/// </summary>
		static void n_RegisterTripProgressListener_Lcom_zenmefen_navapp_Trip_ProgressListener_ (IntPtr jnienv, IntPtr native__this, IntPtr native_p0)
		{
			Com.Zenmefen.Navapp.ITripManager __this = global::Java.Lang.Object.GetObject<Com.Zenmefen.Navapp.ITripManager> (jnienv, native__this, JniHandleOwnership.DoNotTransfer)!;
			Com.Zenmefen.Navapp.ITripProgressListener? p0 = global::Java.Lang.Object.GetObject<Com.Zenmefen.Navapp.ITripProgressListener> (native_p0, JniHandleOwnership.DoNotTransfer);
			__this.RegisterTripProgressListener (p0);
		}
#pragma warning restore 0169

		IntPtr id_registerTripProgressListener_Lcom_zenmefen_navapp_Trip_ProgressListener_;
		/// <summary>
		/// Registers a progress listener; its counterpart is unregisterTripProgressListener below.
		/// </summary>
		public unsafe void RegisterTripProgressListener (Com.Zenmefen.Navapp.ITripProgressListener? p0)
		{
			if (id_registerTripProgressListener_Lcom_zenmefen_navapp_Trip_ProgressListener_ == IntPtr.Zero)
				id_registerTripProgressListener_Lcom_zenmefen_navapp_Trip_ProgressListener_ = JNIEnv.GetMethodID (class_ref, "registerTripProgressListener", "(Lcom/zenmefen/navapp/Trip$ProgressListener;)V");
			JValue* __args = stackalloc JValue [1];
			__args [0] = new JValue (p0 == null ? IntPtr.Zero : ((global::Java.Lang.Object) p0).Handle);
			JNIEnv.CallVoidMethod (((global::Java.Lang.Object) this).Handle, id_registerTripProgressListener_Lcom_zenmefen_navapp_Trip_ProgressListener_, __args);
		}

		/// <summary>
		/// Delegate cache for incoming registerWaypointsArrivalListener calls, which take a
		/// Trip$InfoListener.
		/// </summary>
		static Delegate? cb_registerWaypointsArrivalListener_Lcom_zenmefen_navapp_Trip_InfoListener_;
#pragma warning disable 0169
		static Delegate GetRegisterWaypointsArrivalListener_Lcom_zenmefen_navapp_Trip_InfoListener_Handler ()
		{
			if (cb_registerWaypointsArrivalListener_Lcom_zenmefen_navapp_Trip_InfoListener_ == null)
				cb_registerWaypointsArrivalListener_Lcom_zenmefen_navapp_Trip_InfoListener_ = JNINativeWrapper.CreateDelegate ((Action<System.IntPtr, System.IntPtr, System.IntPtr>) n_RegisterWaypointsArrivalListener_Lcom_zenmefen_navapp_Trip_InfoListener_);
			return cb_registerWaypointsArrivalListener_Lcom_zenmefen_navapp_Trip_InfoListener_;
		}

		/// <summary>
		/// Wraps the InfoListener handle and forwards it to the managed
		/// RegisterWaypointsArrivalListener.
		/// </summary>
		static void n_RegisterWaypointsArrivalListener_Lcom_zenmefen_navapp_Trip_InfoListener_ (IntPtr jnienv, IntPtr native__this, IntPtr native_p0)
		{
			Com.Zenmefen.Navapp.ITripManager __this = global::Java.Lang.Object.GetObject<Com.Zenmefen.Navapp.ITripManager> (jnienv, native__this, JniHandleOwnership.DoNotTransfer)!;
			Com.Zenmefen.Navapp.ITripInfoListener? p0 = global::Java.Lang.Object.GetObject<Com.Zenmefen.Navapp.ITripInfoListener> (native_p0, JniHandleOwnership.DoNotTransfer);
			__this.RegisterWaypointsArrivalListener (p0);
		}
#pragma warning restore 0169

		IntPtr id_registerWaypointsArrivalListener_Lcom_zenmefen_navapp_Trip_InfoListener_;
		/// <summary>
		/// Registers an InfoListener for waypoint arrivals. The same listener type is also used for
		/// ETA changes below.
		/// </summary>
		public unsafe void RegisterWaypointsArrivalListener (Com.Zenmefen.Navapp.ITripInfoListener? p0)
		{
			if (id_registerWaypointsArrivalListener_Lcom_zenmefen_navapp_Trip_InfoListener_ == IntPtr.Zero)
				id_registerWaypointsArrivalListener_Lcom_zenmefen_navapp_Trip_InfoListener_ = JNIEnv.GetMethodID (class_ref, "registerWaypointsArrivalListener", "(Lcom/zenmefen/navapp/Trip$InfoListener;)V");
			JValue* __args = stackalloc JValue [1];
			__args [0] = new JValue (p0 == null ? IntPtr.Zero : ((global::Java.Lang.Object) p0).Handle);
			JNIEnv.CallVoidMethod (((global::Java.Lang.Object) this).Handle, id_registerWaypointsArrivalListener_Lcom_zenmefen_navapp_Trip_InfoListener_, __args);
		}

		/// <summary>
		/// Delegate cache for registerWaypointsEtaChangeListener, which, unlike the arrival
		/// variant, also takes a Trip.
		/// </summary>
		static Delegate? cb_registerWaypointsEtaChangeListener_Lcom_zenmefen_navapp_Trip_Lcom_zenmefen_navapp_Trip_InfoListener_;
#pragma warning disable 0169
		static Delegate GetRegisterWaypointsEtaChangeListener_Lcom_zenmefen_navapp_Trip_Lcom_zenmefen_navapp_Trip_InfoListener_Handler ()
		{
			if (cb_registerWaypointsEtaChangeListener_Lcom_zenmefen_navapp_Trip_Lcom_zenmefen_navapp_Trip_InfoListener_ == null)
				cb_registerWaypointsEtaChangeListener_Lcom_zenmefen_navapp_Trip_Lcom_zenmefen_navapp_Trip_InfoListener_ = JNINativeWrapper.CreateDelegate ((Action<System.IntPtr, System.IntPtr, System.IntPtr, System.IntPtr>) n_RegisterWaypointsEtaChangeListener_Lcom_zenmefen_navapp_Trip_Lcom_zenmefen_navapp_Trip_InfoListener_);
			return cb_registerWaypointsEtaChangeListener_Lcom_zenmefen_navapp_Trip_Lcom_zenmefen_navapp_Trip_InfoListener_;
		}

		/// <summary>
		/// Wraps the trip and the InfoListener and forwards both, in that order.
		/// </summary>
		static void n_RegisterWaypointsEtaChangeListener_Lcom_zenmefen_navapp_Trip_Lcom_zenmefen_navapp_Trip_InfoListener_ (IntPtr jnienv, IntPtr native__this, IntPtr native_p0, IntPtr native_p1)
		{
			Com.Zenmefen.Navapp.ITripManager __this = global::Java.Lang.Object.GetObject<Com.Zenmefen.Navapp.ITripManager> (jnienv, native__this, JniHandleOwnership.DoNotTransfer)!;
			Com.Zenmefen.Navapp.ITrip? p0 = global::Java.Lang.Object.GetObject<Com.Zenmefen.Navapp.ITrip> (native_p0, JniHandleOwnership.DoNotTransfer);
			Com.Zenmefen.Navapp.ITripInfoListener? p1 = global::Java.Lang.Object.GetObject<Com.Zenmefen.Navapp.ITripInfoListener> (native_p1, JniHandleOwnership.DoNotTransfer);
			__this.RegisterWaypointsEtaChangeListener (p0, p1);
		}
#pragma warning restore 0169

		IntPtr id_registerWaypointsEtaChangeListener_Lcom_zenmefen_navapp_Trip_Lcom_zenmefen_navapp_Trip_InfoListener_;
		/// <summary>
		/// Registers an ETA-change listener for trip p0. The matching unregister call below takes
		/// only the listener, without the trip.
		/// </summary>
		public unsafe void RegisterWaypointsEtaChangeListener (Com.Zenmefen.Navapp.ITrip? p0, Com.Zenmefen.Navapp.ITripInfoListener? p1)
		{
			if (id_registerWaypointsEtaChangeListener_Lcom_zenmefen_navapp_Trip_Lcom_zenmefen_navapp_Trip_InfoListener_ == IntPtr.Zero)
				id_registerWaypointsEtaChangeListener_Lcom_zenmefen_navapp_Trip_Lcom_zenmefen_navapp_Trip_InfoListener_ = JNIEnv.GetMethodID (class_ref, "registerWaypointsEtaChangeListener", "(Lcom/zenmefen/navapp/Trip;Lcom/zenmefen/navapp/Trip$InfoListener;)V");
			JValue* __args = stackalloc JValue [2];
			__args [0] = new JValue (p0 == null ? IntPtr.Zero : ((global::Java.Lang.Object) p0).Handle);
			__args [1] = new JValue (p1 == null ? IntPtr.Zero : ((global::Java.Lang.Object) p1).Handle);
			JNIEnv.CallVoidMethod (((global::Java.Lang.Object) this).Handle, id_registerWaypointsEtaChangeListener_Lcom_zenmefen_navapp_Trip_Lcom_zenmefen_navapp_Trip_InfoListener_, __args);
		}

		/// <summary>
		/// Delegate cache for incoming setAlternativeSpeedLimit calls, the only method here with a
		/// primitive and a string argument.
		/// </summary>
		static Delegate? cb_setAlternativeSpeedLimit_ILjava_lang_String_Lcom_zenmefen_navapp_Trip_SpeedShieldShape_Lcom_zenmefen_navapp_Trip_SpeedShieldLuminance_Lcom_zenmefen_navapp_Trip_AlternativeSpeedLimitListener_;
#pragma warning disable 0169
		static Delegate GetSetAlternativeSpeedLimit_ILjava_lang_String_Lcom_zenmefen_navapp_Trip_SpeedShieldShape_Lcom_zenmefen_navapp_Trip_SpeedShieldLuminance_Lcom_zenmefen_navapp_Trip_AlternativeSpeedLimitListener_Handler ()
		{
			if (cb_setAlternativeSpeedLimit_ILjava_lang_String_Lcom_zenmefen_navapp_Trip_SpeedShieldShape_Lcom_zenmefen_navapp_Trip_SpeedShieldLuminance_Lcom_zenmefen_navapp_Trip_AlternativeSpeedLimitListener_ == null)
				cb_setAlternativeSpeedLimit_ILjava_lang_String_Lcom_zenmefen_navapp_Trip_SpeedShieldShape_Lcom_zenmefen_navapp_Trip_SpeedShieldLuminance_Lcom_zenmefen_navapp_Trip_AlternativeSpeedLimitListener_ = JNINativeWrapper.CreateDelegate ((Action<System.IntPtr, System.IntPtr, int, System.IntPtr, System.IntPtr, System.IntPtr, System.IntPtr>) n_SetAlternativeSpeedLimit_ILjava_lang_String_Lcom_zenmefen_navapp_Trip_SpeedShieldShape_Lcom_zenmefen_navapp_Trip_SpeedShieldLuminance_Lcom_zenmefen_navapp_Trip_AlternativeSpeedLimitListener_);
			return cb_setAlternativeSpeedLimit_ILjava_lang_String_Lcom_zenmefen_navapp_Trip_SpeedShieldShape_Lcom_zenmefen_navapp_Trip_SpeedShieldLuminance_Lcom_zenmefen_navapp_Trip_AlternativeSpeedLimitListener_;
		}

		/// <summary>
		/// Handles Java calls to setAlternativeSpeedLimit. The int arrives as it is; the string,
		/// two shield values and listener arrive as handles.
		/// </summary>
		static void n_SetAlternativeSpeedLimit_ILjava_lang_String_Lcom_zenmefen_navapp_Trip_SpeedShieldShape_Lcom_zenmefen_navapp_Trip_SpeedShieldLuminance_Lcom_zenmefen_navapp_Trip_AlternativeSpeedLimitListener_ (IntPtr jnienv, IntPtr native__this, int p0, IntPtr native_p1, IntPtr native_p2, IntPtr native_p3, IntPtr native_p4)
		{
			Com.Zenmefen.Navapp.ITripManager __this = global::Java.Lang.Object.GetObject<Com.Zenmefen.Navapp.ITripManager> (jnienv, native__this, JniHandleOwnership.DoNotTransfer)!;
			// JNIEnv.GetString copies the Java string into a managed string without taking over
			// the reference.
			string? p1 = JNIEnv.GetString (native_p1, JniHandleOwnership.DoNotTransfer);
			// The shape and luminance values resolve to bound classes, TripSpeedShieldShape and
			// TripSpeedShieldLuminance, rather than to interface wrappers.
			Com.Zenmefen.Navapp.TripSpeedShieldShape? p2 = global::Java.Lang.Object.GetObject<Com.Zenmefen.Navapp.TripSpeedShieldShape> (native_p2, JniHandleOwnership.DoNotTransfer);
			Com.Zenmefen.Navapp.TripSpeedShieldLuminance? p3 = global::Java.Lang.Object.GetObject<Com.Zenmefen.Navapp.TripSpeedShieldLuminance> (native_p3, JniHandleOwnership.DoNotTransfer);
			Com.Zenmefen.Navapp.ITripAlternativeSpeedLimitListener? p4 = global::Java.Lang.Object.GetObject<Com.Zenmefen.Navapp.ITripAlternativeSpeedLimitListener> (native_p4, JniHandleOwnership.DoNotTransfer);
			// p1! only silences the nullable warning. A null Java string still reaches the managed
			// method as null.
			__this.SetAlternativeSpeedLimit (p0, p1!, p2, p3, p4);
		}
#pragma warning restore 0169

		/// <summary>
		/// Method ID cache for setAlternativeSpeedLimit with its five-argument descriptor.
		/// </summary>
		IntPtr id_setAlternativeSpeedLimit_ILjava_lang_String_Lcom_zenmefen_navapp_Trip_SpeedShieldShape_Lcom_zenmefen_navapp_Trip_SpeedShieldLuminance_Lcom_zenmefen_navapp_Trip_AlternativeSpeedLimitListener_;
		/// <summary>
		/// Sends an int, a string, a shield shape, a shield luminance and a listener. Only the
		/// string creates a temporary reference.
		/// </summary>
		public unsafe void SetAlternativeSpeedLimit (int p0, string p1, Com.Zenmefen.Navapp.TripSpeedShieldShape? p2, Com.Zenmefen.Navapp.TripSpeedShieldLuminance? p3, Com.Zenmefen.Navapp.ITripAlternativeSpeedLimitListener? p4)
		{
			if (id_setAlternativeSpeedLimit_ILjava_lang_String_Lcom_zenmefen_navapp_Trip_SpeedShieldShape_Lcom_zenmefen_navapp_Trip_SpeedShieldLuminance_Lcom_zenmefen_navapp_Trip_AlternativeSpeedLimitListener_ == IntPtr.Zero)
				id_setAlternativeSpeedLimit_ILjava_lang_String_Lcom_zenmefen_navapp_Trip_SpeedShieldShape_Lcom_zenmefen_navapp_Trip_SpeedShieldLuminance_Lcom_zenmefen_navapp_Trip_AlternativeSpeedLimitListener_ = JNIEnv.GetMethodID (class_ref, "setAlternativeSpeedLimit", "(ILjava/lang/String;Lcom/zenmefen/navapp/Trip$SpeedShieldShape;Lcom/zenmefen/navapp/Trip$SpeedShieldLuminance;Lcom/zenmefen/navapp/Trip$AlternativeSpeedLimitListener;)V");
			// NewString creates a local java.lang.String reference from p1 that this method owns
			// until the DeleteLocalRef below.
			IntPtr native_p1 = JNIEnv.NewString (p1);
			JValue* __args = stackalloc JValue [5];
			__args [0] = new JValue (p0);
			__args [1] = new JValue (native_p1);
			// The object casts make the null tests plain reference comparisons, so no == operator
			// on the shield types is used.
			__args [2] = new JValue (((object) p2) == null ? IntPtr.Zero : ((global::Java.Lang.Object) p2).Handle);
			__args [3] = new JValue (((object) p3) == null ? IntPtr.Zero : ((global::Java.Lang.Object) p3).Handle);
			__args [4] = new JValue (p4 == null ? IntPtr.Zero : ((global::Java.Lang.Object) p4).Handle);
			JNIEnv.CallVoidMethod (((global::Java.Lang.Object) this).Handle, id_setAlternativeSpeedLimit_ILjava_lang_String_Lcom_zenmefen_navapp_Trip_SpeedShieldShape_Lcom_zenmefen_navapp_Trip_SpeedShieldLuminance_Lcom_zenmefen_navapp_Trip_AlternativeSpeedLimitListener_, __args);
			// Frees the temporary string reference. The other handles were borrowed from their
			// wrappers and stay alive.
			JNIEnv.DeleteLocalRef (native_p1);
		}

		/// <summary>
		/// Delegate cache for incoming unregisterTripListener calls.
		/// </summary>
		static Delegate? cb_unregisterTripListener_Lcom_zenmefen_navapp_Trip_Listener_;
#pragma warning disable 0169
		static Delegate GetUnregisterTripListener_Lcom_zenmefen_navapp_Trip_Listener_Handler ()
		{
			if (cb_unregisterTripListener_Lcom_zenmefen_navapp_Trip_Listener_ == null)
				cb_unregisterTripListener_Lcom_zenmefen_navapp_Trip_Listener_ = JNINativeWrapper.CreateDelegate ((Action<System.IntPtr, System.IntPtr, System.IntPtr>) n_UnregisterTripListener_Lcom_zenmefen_navapp_Trip_Listener_);
			return cb_unregisterTripListener_Lcom_zenmefen_navapp_Trip_Listener_;
		}

		/// <summary>
		/// Wraps the Trip$Listener handle and forwards it to the managed UnregisterTripListener.
		/// </summary>
		static void n_UnregisterTripListener_Lcom_zenmefen_navapp_Trip_Listener_ (IntPtr jnienv, IntPtr native__this, IntPtr native_p0)
		{
			Com.Zenmefen.Navapp.ITripManager __this = global::Java.Lang.Object.GetObject<Com.Zenmefen.Navapp.ITripManager> (jnienv, native__this, JniHandleOwnership.DoNotTransfer)!;
			Com.Zenmefen.Navapp.ITripListener? p0 = global::Java.Lang.Object.GetObject<Com.Zenmefen.Navapp.ITripListener> (native_p0, JniHandleOwnership.DoNotTransfer);
			__this.UnregisterTripListener (p0);
		}
#pragma warning restore 0169

		IntPtr id_unregisterTripListener_Lcom_zenmefen_navapp_Trip_Listener_;
		/// <summary>
		/// Removes a trip listener that was added with registerTripListener. The listener is passed
		/// by handle, so the Java side sees the same object only if the same wrapper is used.
		/// </summary>
		public unsafe void UnregisterTripListener (Com.Zenmefen.Navapp.ITripListener? p0)
		{
			if (id_unregisterTripListener_Lcom_zenmefen_navapp_Trip_Listener_ == IntPtr.Zero)
				id_unregisterTripListener_Lcom_zenmefen_navapp_Trip_Listener_ = JNIEnv.GetMethodID (class_ref, "unregisterTripListener", "(Lcom/zenmefen/navapp/Trip$Listener;)V");
			JValue* __args = stackalloc JValue [1];
			__args [0] = new JValue (p0 == null ? IntPtr.Zero : ((global::Java.Lang.Object) p0).Handle);
			JNIEnv.CallVoidMethod (((global::Java.Lang.Object) this).Handle, id_unregisterTripListener_Lcom_zenmefen_navapp_Trip_Listener_, __args);
		}

		/// <summary>
		/// Delegate cache for incoming unregisterTripProgressListener calls.
		/// </summary>
		static Delegate? cb_unregisterTripProgressListener_Lcom_zenmefen_navapp_Trip_ProgressListener_;
#pragma warning disable 0169
		static Delegate GetUnregisterTripProgressListener_Lcom_zenmefen_navapp_Trip_ProgressListener_Handler ()
		{
			if (cb_unregisterTripProgressListener_Lcom_zenmefen_navapp_Trip_ProgressListener_ == null)
				cb_unregisterTripProgressListener_Lcom_zenmefen_navapp_Trip_ProgressListener_ = JNINativeWrapper.CreateDelegate ((Action<System.IntPtr, System.IntPtr, System.IntPtr>) n_UnregisterTripProgressListener_Lcom_zenmefen_navapp_Trip_ProgressListener_);
			return cb_unregisterTripProgressListener_Lcom_zenmefen_navapp_Trip_ProgressListener_;
		}

		/// <summary>
		/// Resolves the ProgressListener handle without taking ownership and forwards it.
		/// </summary>
		static void n_UnregisterTripProgressListener_Lcom_zenmefen_navapp_Trip_ProgressListener_ (IntPtr jnienv, IntPtr native__this, IntPtr native_p0)
		{
			Com.Zenmefen.Navapp.ITripManager __this = global::Java.Lang.Object.GetObject<Com.Zenmefen.Navapp.ITripManager> (jnienv, native__this, JniHandleOwnership.DoNotTransfer)!;
			Com.Zenmefen.Navapp.ITripProgressListener? p0 = global::Java.Lang.Object.GetObject<Com.Zenmefen.Navapp.ITripProgressListener> (native_p0, JniHandleOwnership.DoNotTransfer);
			__this.UnregisterTripProgressListener (p0);
		}
#pragma warning restore 0169

		IntPtr id_unregisterTripProgressListener_Lcom_zenmefen_navapp_Trip_ProgressListener_;
		/// <summary>
		/// Removes a progress listener; it is the counterpart of RegisterTripProgressListener
		/// above.
		/// </summary>
		public unsafe void UnregisterTripProgressListener (Com.Zenmefen.Navapp.ITripProgressListener? p0)
		{
			if (id_unregisterTripProgressListener_Lcom_zenmefen_navapp_Trip_ProgressListener_ == IntPtr.Zero)
				id_unregisterTripProgressListener_Lcom_zenmefen_navapp_Trip_ProgressListener_ = JNIEnv.GetMethodID (class_ref, "unregisterTripProgressListener", "(Lcom/zenmefen/navapp/Trip$ProgressListener;)V");
			JValue* __args = stackalloc JValue [1];
			__args [0] = new JValue (p0 == null ? IntPtr.Zero : ((global::Java.Lang.Object) p0).Handle);
			JNIEnv.CallVoidMethod (((global::Java.Lang.Object) this).Handle, id_unregisterTripProgressListener_Lcom_zenmefen_navapp_Trip_ProgressListener_, __args);
		}

		/// <summary>
		/// Delegate cache for incoming unregisterWaypointsArrivalListener calls.
		/// </summary>
		static Delegate? cb_unregisterWaypointsArrivalListener_Lcom_zenmefen_navapp_Trip_InfoListener_;
#pragma warning disable 0169
		static Delegate GetUnregisterWaypointsArrivalListener_Lcom_zenmefen_navapp_Trip_InfoListener_Handler ()
		{
			if (cb_unregisterWaypointsArrivalListener_Lcom_zenmefen_navapp_Trip_InfoListener_ == null)
				cb_unregisterWaypointsArrivalListener_Lcom_zenmefen_navapp_Trip_InfoListener_ = JNINativeWrapper.CreateDelegate ((Action<System.IntPtr, System.IntPtr, System.IntPtr>) n_UnregisterWaypointsArrivalListener_Lcom_zenmefen_navapp_Trip_InfoListener_);
			return cb_unregisterWaypointsArrivalListener_Lcom_zenmefen_navapp_Trip_InfoListener_;
		}

		/// <summary>
		/// Wraps the InfoListener handle and forwards it to the managed
		/// UnregisterWaypointsArrivalListener.
		/// </summary>
		static void n_UnregisterWaypointsArrivalListener_Lcom_zenmefen_navapp_Trip_InfoListener_ (IntPtr jnienv, IntPtr native__this, IntPtr native_p0)
		{
			Com.Zenmefen.Navapp.ITripManager __this = global::Java.Lang.Object.GetObject<Com.Zenmefen.Navapp.ITripManager> (jnienv, native__this, JniHandleOwnership.DoNotTransfer)!;
			Com.Zenmefen.Navapp.ITripInfoListener? p0 = global::Java.Lang.Object.GetObject<Com.Zenmefen.Navapp.ITripInfoListener> (native_p0, JniHandleOwnership.DoNotTransfer);
			__this.UnregisterWaypointsArrivalListener (p0);
		}
#pragma warning restore 0169

		IntPtr id_unregisterWaypointsArrivalListener_Lcom_zenmefen_navapp_Trip_InfoListener_;
		/// <summary>
		/// Removes an arrival listener, passing only the InfoListener handle.
		/// </summary>
		public unsafe void UnregisterWaypointsArrivalListener (Com.Zenmefen.Navapp.ITripInfoListener? p0)
		{
			if (id_unregisterWaypointsArrivalListener_Lcom_zenmefen_navapp_Trip_InfoListener_ == IntPtr.Zero)
				id_unregisterWaypointsArrivalListener_Lcom_zenmefen_navapp_Trip_InfoListener_ = JNIEnv.GetMethodID (class_ref, "unregisterWaypointsArrivalListener", "(Lcom/zenmefen/navapp/Trip$InfoListener;)V");
			JValue* __args = stackalloc JValue [1];
			__args [0] = new JValue (p0 == null ? IntPtr.Zero : ((global::Java.Lang.Object) p0).Handle);
			JNIEnv.CallVoidMethod (((global::Java.Lang.Object) this).Handle, id_unregisterWaypointsArrivalListener_Lcom_zenmefen_navapp_Trip_InfoListener_, __args);
		}

		/// <summary>
		/// Delegate cache for incoming unregisterWaypointsEtaChangeListener calls, which take only
		/// an InfoListener.
		/// </summary>
		static Delegate? cb_unregisterWaypointsEtaChangeListener_Lcom_zenmefen_navapp_Trip_InfoListener_;
#pragma warning disable 0169
		static Delegate GetUnregisterWaypointsEtaChangeListener_Lcom_zenmefen_navapp_Trip_InfoListener_Handler ()
		{
			if (cb_unregisterWaypointsEtaChangeListener_Lcom_zenmefen_navapp_Trip_InfoListener_ == null)
				cb_unregisterWaypointsEtaChangeListener_Lcom_zenmefen_navapp_Trip_InfoListener_ = JNINativeWrapper.CreateDelegate ((Action<System.IntPtr, System.IntPtr, System.IntPtr>) n_UnregisterWaypointsEtaChangeListener_Lcom_zenmefen_navapp_Trip_InfoListener_);
			return cb_unregisterWaypointsEtaChangeListener_Lcom_zenmefen_navapp_Trip_InfoListener_;
		}

		/// <summary>
		/// Resolves the single InfoListener handle and forwards it. No trip is involved, unlike the
		/// register variant.
		/// </summary>
		static void n_UnregisterWaypointsEtaChangeListener_Lcom_zenmefen_navapp_Trip_InfoListener_ (IntPtr jnienv, IntPtr native__this, IntPtr native_p0)
		{
			Com.Zenmefen.Navapp.ITripManager __this = global::Java.Lang.Object.GetObject<Com.Zenmefen.Navapp.ITripManager> (jnienv, native__this, JniHandleOwnership.DoNotTransfer)!;
			Com.Zenmefen.Navapp.ITripInfoListener? p0 = global::Java.Lang.Object.GetObject<Com.Zenmefen.Navapp.ITripInfoListener> (native_p0, JniHandleOwnership.DoNotTransfer);
			__this.UnregisterWaypointsEtaChangeListener (p0);
		}
#pragma warning restore 0169

		IntPtr id_unregisterWaypointsEtaChangeListener_Lcom_zenmefen_navapp_Trip_InfoListener_;
		/// <summary>
		/// Removes an ETA-change listener. Its descriptor matches the arrival variant, but the name
		/// differs, so it gets its own method ID.
		/// </summary>
		public unsafe void UnregisterWaypointsEtaChangeListener (Com.Zenmefen.Navapp.ITripInfoListener? p0)
		{
			// The method ID is looked up by name and descriptor, so this call and
			// unregisterWaypointsArrivalListener resolve to different Java methods despite
			// identical signatures.
			if (id_unregisterWaypointsEtaChangeListener_Lcom_zenmefen_navapp_Trip_InfoListener_ == IntPtr.Zero)
				id_unregisterWaypointsEtaChangeListener_Lcom_zenmefen_navapp_Trip_InfoListener_ = JNIEnv.GetMethodID (class_ref, "unregisterWaypointsEtaChangeListener", "(Lcom/zenmefen/navapp/Trip$InfoListener;)V");
			JValue* __args = stackalloc JValue [1];
			__args [0] = new JValue (p0 == null ? IntPtr.Zero : ((global::Java.Lang.Object) p0).Handle);
			JNIEnv.CallVoidMethod (((global::Java.Lang.Object) this).Handle, id_unregisterWaypointsEtaChangeListener_Lcom_zenmefen_navapp_Trip_InfoListener_, __args);
		}
	}
}
