/*
 * Wraps a Java object of the navapp Utils type behind the managed IUtils interface, so each
 * managed call such as GetMapInfo or SetVehicleProfile is passed through JNI to the Java instance
 * as a void call with one or two arguments. The constructor first checks that the handle is an
 * instance of that Java class, then keeps a global reference to the object's runtime class. Each
 * forwarding method resolves its JNI method ID against that reference on first use and caches it
 * in an instance field. The static n_ methods run the other way: they turn raw JNI handles into
 * managed peers and call the same IUtils member, with their delegates built on first request and
 * kept in static fields. Dispose releases the class reference before the base disposal runs.
 */
using System;
using Android.Runtime;
using Java.Interop;

namespace Com.Zenmefen.Navapp {
	/// <summary>
	/// Binds this class to the Java name com/zenmefen/navapp/Utils; DoNotGenerateAcw=true means no
	/// Android callable wrapper is produced for it, so it only wraps existing Java instances.
	/// </summary>
	[global::Android.Runtime.Register ("com/zenmefen/navapp/Utils", DoNotGenerateAcw=true)]
	internal class IUtilsInvoker : global::Java.Lang.Object, IUtils {
		/// <summary>
		/// Global JNI reference to the runtime class of the wrapped object, as opposed to the
		/// static java_class_ref. Every method ID below is looked up against it. It is set once in
		/// the constructor, and Dispose deletes it and sets it back to zero.
		/// </summary>
		IntPtr class_ref;

		/// <summary>
		/// Returns the shared static _members, which describes the Java type by its JNI name for
		/// the runtime's member lookups.
		/// </summary>
		public override global::Java.Interop.JniPeerMembers JniPeerMembers {
			get { return _members; }
		}

		/// <summary>
		/// Hands the runtime the per-instance class_ref rather than the static type reference.
		/// </summary>
		protected override IntPtr ThresholdClass {
			get { return class_ref; }
		}

		/// <summary>
		/// The managed peer type recorded in _members, which is IUtilsInvoker itself.
		/// </summary>
		protected override global::System.Type ThresholdType {
			get { return _members.ManagedPeerType; }
		}

		/// <summary>
		/// Resolves a raw handle to a managed IUtils, using the runtime's peer lookup. The transfer
		/// value says whether the handle's JNI reference is taken over, copied or left to the
		/// caller.
		/// </summary>
		public static global::Com.Zenmefen.Navapp.IUtils GetObject (IntPtr handle, global::Android.Runtime.JniHandleOwnership transfer)
		{
			return global::Java.Lang.Object.GetObject<global::Com.Zenmefen.Navapp.IUtils> (handle, transfer);
		}

		     	/// <summary>
		     	/// Runs before the base constructor because it is evaluated inside the base(...)
		     	/// argument list, so an unsuitable handle is rejected before any peer state is set
		     	/// up. It returns the handle unchanged so the handle can go straight on to the base
		     	/// constructor.
		     	/// </summary>
		     	static IntPtr Validate (IntPtr handle)
		{
			// java_class_ref is the statically registered Utils class. IsInstanceOf also accepts
			// subclasses and implementors, and the exception message names the object's actual
			// Java class.
			if (!JNIEnv.IsInstanceOf (handle, java_class_ref))
				throw new InvalidCastException (string.Format ("Unable to convert instance of type '{0}' to type '{1}'.",
						JNIEnv.GetClassNameFromInstance (handle), "com.zenmefen.navapp.Utils"));
			return handle;
		}

		/// <summary>
		/// Releases the class reference owned by this wrapper, then lets the base class release the
		/// object handle.
		/// </summary>
		protected override void Dispose (bool disposing)
		{
			// The zero check and the reset that follows make a second Dispose call a no-op, so the
			// same global reference is never deleted twice.
			if (class_ref != IntPtr.Zero)
				JNIEnv.DeleteGlobalRef (class_ref);
			class_ref = IntPtr.Zero;
			base.Dispose (disposing);
		}

		                     /// <summary>
		                     /// Validates the handle, lets the base take ownership of it according
		                     /// to transfer, and then caches the object's class. Every method ID
		                     /// lookup depends on that cached class.
		                     /// </summary>
		                     public IUtilsInvoker (IntPtr handle, JniHandleOwnership transfer) : base (
			Validate (handle), transfer)
		{
			// GetObjectClass returns a local reference that is valid only in the current JNI
			// frame, so it is promoted to a global reference that can outlive this constructor.
			IntPtr local_ref = JNIEnv.GetObjectClass (((global::Java.Lang.Object) this).Handle);
			class_ref = JNIEnv.NewGlobalRef (local_ref);
			// Once the global reference exists the local one is no longer needed. Deleting it
			// keeps the local reference table from filling.
			JNIEnv.DeleteLocalRef (local_ref);
		}

		/// <summary>
		/// Static, so a single delegate serves all instances. It stays null until the handler
		/// getter below first runs.
		/// </summary>
		static Delegate cb_getMapInfo_Lcom_zenmefen_navapp_MapInfo_Listener_;
#pragma warning disable 0169
		/// <summary>
		/// Creates the delegate for n_GetMapInfo once through JNINativeWrapper.CreateDelegate and
		/// caches it, so each later request returns the same instance. The Action signature lists
		/// the JNI environment, the receiver and one object handle.
		/// </summary>
		static Delegate GetGetMapInfo_Lcom_zenmefen_navapp_MapInfo_Listener_Handler ()
		{
			if (cb_getMapInfo_Lcom_zenmefen_navapp_MapInfo_Listener_ == null)
				cb_getMapInfo_Lcom_zenmefen_navapp_MapInfo_Listener_ = JNINativeWrapper.CreateDelegate ((Action<IntPtr, IntPtr, IntPtr>) n_GetMapInfo_Lcom_zenmefen_navapp_MapInfo_Listener_);
			return cb_getMapInfo_Lcom_zenmefen_navapp_MapInfo_Listener_;
		}

		/// <summary>
		/// Entry point from Java. It maps the receiver handle to its managed IUtils and the
		/// argument handle to an IMapInfoListener, then calls GetMapInfo. DoNotTransfer is used
		/// because both JNI references belong to the caller.
		/// </summary>
		static void n_GetMapInfo_Lcom_zenmefen_navapp_MapInfo_Listener_ (IntPtr jnienv, IntPtr native__this, IntPtr native_p0)
		{
			global::Com.Zenmefen.Navapp.IUtils __this = global::Java.Lang.Object.GetObject<global::Com.Zenmefen.Navapp.IUtils> (jnienv, native__this, JniHandleOwnership.DoNotTransfer);
			global::Com.Zenmefen.Navapp.IMapInfoListener p0 = global::Java.Lang.Object.GetObject<global::Com.Zenmefen.Navapp.IMapInfoListener> (native_p0, JniHandleOwnership.DoNotTransfer);
			__this.GetMapInfo (p0);
		}
#pragma warning restore 0169

		/// <summary>
		/// Per-instance cache of the getMapInfo method ID. It is zero until the first call and is
		/// resolved from class_ref, not from the static class.
		/// </summary>
		IntPtr id_getMapInfo_Lcom_zenmefen_navapp_MapInfo_Listener_;
		public unsafe void GetMapInfo (global::Com.Zenmefen.Navapp.IMapInfoListener p0)
		{
			// The signature "(Lcom/zenmefen/navapp/MapInfo$Listener;)V" means one argument of the
			// nested Listener type and a void return. If it does not match the Java declaration,
			// the lookup fails and the call below cannot be made.
			if (id_getMapInfo_Lcom_zenmefen_navapp_MapInfo_Listener_ == IntPtr.Zero)
				id_getMapInfo_Lcom_zenmefen_navapp_MapInfo_Listener_ = JNIEnv.GetMethodID (class_ref, "getMapInfo", "(Lcom/zenmefen/navapp/MapInfo$Listener;)V");
			// The argument array is stack-allocated, so it exists only for the length of this call
			// and needs no heap allocation.
			JValue* __args = stackalloc JValue [1];
			// A null listener is passed to Java as a null reference (IntPtr.Zero). Otherwise the
			// peer's handle is passed, and no new reference is created.
			__args [0] = new JValue (p0 == null ? IntPtr.Zero : ((global::Java.Lang.Object) p0).Handle);
			// Invokes the method on the wrapped Java object with virtual dispatch. Nothing is
			// returned here, so any result has to come back through the listener.
			JNIEnv.CallVoidMethod  (((global::Java.Lang.Object) this).Handle, id_getMapInfo_Lcom_zenmefen_navapp_MapInfo_Listener_, __args);
		}

		/// <summary>
		/// Static delegate cache for the native entry point of getNDSMapUpdateNetworkTypes. It is
		/// null until the handler getter first runs.
		/// </summary>
		static Delegate cb_getNDSMapUpdateNetworkTypes_Lcom_zenmefen_navapp_NDSMapUpdateNetworkType_Listener_;
#pragma warning disable 0169
		/// <summary>
		/// Builds the delegate once from n_GetNDSMapUpdateNetworkTypes and caches it. The signature
		/// has one object handle after the environment and receiver.
		/// </summary>
		static Delegate GetGetNDSMapUpdateNetworkTypes_Lcom_zenmefen_navapp_NDSMapUpdateNetworkType_Listener_Handler ()
		{
			if (cb_getNDSMapUpdateNetworkTypes_Lcom_zenmefen_navapp_NDSMapUpdateNetworkType_Listener_ == null)
				cb_getNDSMapUpdateNetworkTypes_Lcom_zenmefen_navapp_NDSMapUpdateNetworkType_Listener_ = JNINativeWrapper.CreateDelegate ((Action<IntPtr, IntPtr, IntPtr>) n_GetNDSMapUpdateNetworkTypes_Lcom_zenmefen_navapp_NDSMapUpdateNetworkType_Listener_);
			return cb_getNDSMapUpdateNetworkTypes_Lcom_zenmefen_navapp_NDSMapUpdateNetworkType_Listener_;
		}

		/// <summary>
		/// Maps the receiver and the listener handle to managed objects without taking over their
		/// references, then forwards to GetNDSMapUpdateNetworkTypes.
		/// </summary>
		static void n_GetNDSMapUpdateNetworkTypes_Lcom_zenmefen_navapp_NDSMapUpdateNetworkType_Listener_ (IntPtr jnienv, IntPtr native__this, IntPtr native_p0)
		{
			global::Com.Zenmefen.Navapp.IUtils __this = global::Java.Lang.Object.GetObject<global::Com.Zenmefen.Navapp.IUtils> (jnienv, native__this, JniHandleOwnership.DoNotTransfer);
			global::Com.Zenmefen.Navapp.INDSMapUpdateNetworkTypeListener p0 = global::Java.Lang.Object.GetObject<global::Com.Zenmefen.Navapp.INDSMapUpdateNetworkTypeListener> (native_p0, JniHandleOwnership.DoNotTransfer);
			__this.GetNDSMapUpdateNetworkTypes (p0);
		}
#pragma warning restore 0169

		/// <summary>
		/// Cached method ID, zero until the first GetNDSMapUpdateNetworkTypes call.
		/// </summary>
		IntPtr id_getNDSMapUpdateNetworkTypes_Lcom_zenmefen_navapp_NDSMapUpdateNetworkType_Listener_;
		/// <summary>
		/// Forwards to Java with the listener as the only argument. A null listener becomes a Java
		/// null.
		/// </summary>
		public unsafe void GetNDSMapUpdateNetworkTypes (global::Com.Zenmefen.Navapp.INDSMapUpdateNetworkTypeListener p0)
		{
			if (id_getNDSMapUpdateNetworkTypes_Lcom_zenmefen_navapp_NDSMapUpdateNetworkType_Listener_ == IntPtr.Zero)
				id_getNDSMapUpdateNetworkTypes_Lcom_zenmefen_navapp_NDSMapUpdateNetworkType_Listener_ = JNIEnv.GetMethodID (class_ref, "getNDSMapUpdateNetworkTypes", "(Lcom/zenmefen/navapp/NDSMapUpdateNetworkType$Listener;)V");
			JValue* __args = stackalloc JValue [1];
			__args [0] = new JValue (p0 == null ? IntPtr.Zero : ((global::Java.Lang.Object) p0).Handle);
			JNIEnv.CallVoidMethod  (((global::Java.Lang.Object) this).Handle, id_getNDSMapUpdateNetworkTypes_Lcom_zenmefen_navapp_NDSMapUpdateNetworkType_Listener_, __args);
		}

		/// <summary>
		/// Static delegate cache for the native entry point of getVehicleProfile.
		/// </summary>
		static Delegate cb_getVehicleProfile_Lcom_zenmefen_navapp_VehicleProfile_Listener_;
#pragma warning disable 0169
		/// <summary>
		/// Builds and caches the delegate for n_GetVehicleProfile, taking one object handle after
		/// the environment and receiver.
		/// </summary>
		static Delegate GetGetVehicleProfile_Lcom_zenmefen_navapp_VehicleProfile_Listener_Handler ()
		{
			if (cb_getVehicleProfile_Lcom_zenmefen_navapp_VehicleProfile_Listener_ == null)
				cb_getVehicleProfile_Lcom_zenmefen_navapp_VehicleProfile_Listener_ = JNINativeWrapper.CreateDelegate ((Action<IntPtr, IntPtr, IntPtr>) n_GetVehicleProfile_Lcom_zenmefen_navapp_VehicleProfile_Listener_);
			return cb_getVehicleProfile_Lcom_zenmefen_navapp_VehicleProfile_Listener_;
		}

		/// <summary>
		/// Resolves the receiver and the IVehicleProfileListener handle without ownership transfer,
		/// then calls GetVehicleProfile.
		/// </summary>
		static void n_GetVehicleProfile_Lcom_zenmefen_navapp_VehicleProfile_Listener_ (IntPtr jnienv, IntPtr native__this, IntPtr native_p0)
		{
			global::Com.Zenmefen.Navapp.IUtils __this = global::Java.Lang.Object.GetObject<global::Com.Zenmefen.Navapp.IUtils> (jnienv, native__this, JniHandleOwnership.DoNotTransfer);
			global::Com.Zenmefen.Navapp.IVehicleProfileListener p0 = global::Java.Lang.Object.GetObject<global::Com.Zenmefen.Navapp.IVehicleProfileListener> (native_p0, JniHandleOwnership.DoNotTransfer);
			__this.GetVehicleProfile (p0);
		}
#pragma warning restore 0169

		/// <summary>
		/// Method ID for getVehicleProfile, resolved lazily against class_ref.
		/// </summary>
		IntPtr id_getVehicleProfile_Lcom_zenmefen_navapp_VehicleProfile_Listener_;
		/// <summary>
		/// Same one-argument pattern as GetMapInfo, with a VehicleProfile$Listener in the JNI
		/// signature.
		/// </summary>
		public unsafe void GetVehicleProfile (global::Com.Zenmefen.Navapp.IVehicleProfileListener p0)
		{
			if (id_getVehicleProfile_Lcom_zenmefen_navapp_VehicleProfile_Listener_ == IntPtr.Zero)
				id_getVehicleProfile_Lcom_zenmefen_navapp_VehicleProfile_Listener_ = JNIEnv.GetMethodID (class_ref, "getVehicleProfile", "(Lcom/zenmefen/navapp/VehicleProfile$Listener;)V");
			JValue* __args = stackalloc JValue [1];
			__args [0] = new JValue (p0 == null ? IntPtr.Zero : ((global::Java.Lang.Object) p0).Handle);
			JNIEnv.CallVoidMethod  (((global::Java.Lang.Object) this).Handle, id_getVehicleProfile_Lcom_zenmefen_navapp_VehicleProfile_Listener_, __args);
		}

		/// <summary>
		/// Static delegate cache for the native entry point of
		/// isVehicleProfileModificationRestricted.
		/// </summary>
		static Delegate cb_isVehicleProfileModificationRestricted_Lcom_zenmefen_navapp_VehicleProfileModificationRestrictedListener_;
#pragma warning disable 0169
		/// <summary>
		/// Builds and caches the delegate for n_IsVehicleProfileModificationRestricted. Despite the
		/// "is" prefix, the method has a void return.
		/// </summary>
		static Delegate GetIsVehicleProfileModificationRestricted_Lcom_zenmefen_navapp_VehicleProfileModificationRestrictedListener_Handler ()
		{
			if (cb_isVehicleProfileModificationRestricted_Lcom_zenmefen_navapp_VehicleProfileModificationRestrictedListener_ == null)
				cb_isVehicleProfileModificationRestricted_Lcom_zenmefen_navapp_VehicleProfileModificationRestrictedListener_ = JNINativeWrapper.CreateDelegate ((Action<IntPtr, IntPtr, IntPtr>) n_IsVehicleProfileModificationRestricted_Lcom_zenmefen_navapp_VehicleProfileModificationRestrictedListener_);
			return cb_isVehicleProfileModificationRestricted_Lcom_zenmefen_navapp_VehicleProfileModificationRestrictedListener_;
		}

		/// <summary>
		/// Forwards to IsVehicleProfileModificationRestricted with the listener resolved from its
		/// handle. Any answer goes to that listener, since the call returns nothing.
		/// </summary>
		static void n_IsVehicleProfileModificationRestricted_Lcom_zenmefen_navapp_VehicleProfileModificationRestrictedListener_ (IntPtr jnienv, IntPtr native__this, IntPtr native_p0)
		{
			global::Com.Zenmefen.Navapp.IUtils __this = global::Java.Lang.Object.GetObject<global::Com.Zenmefen.Navapp.IUtils> (jnienv, native__this, JniHandleOwnership.DoNotTransfer);
			global::Com.Zenmefen.Navapp.IVehicleProfileModificationRestrictedListener p0 = global::Java.Lang.Object.GetObject<global::Com.Zenmefen.Navapp.IVehicleProfileModificationRestrictedListener> (native_p0, JniHandleOwnership.DoNotTransfer);
			__this.IsVehicleProfileModificationRestricted (p0);
		}
#pragma warning restore 0169

		/// <summary>
		/// Method ID cache for isVehicleProfileModificationRestricted.
		/// </summary>
		IntPtr id_isVehicleProfileModificationRestricted_Lcom_zenmefen_navapp_VehicleProfileModificationRestrictedListener_;
		/// <summary>
		/// Sends only the listener to Java. The signature names a top-level
		/// VehicleProfileModificationRestrictedListener, not a nested $Listener type.
		/// </summary>
		public unsafe void IsVehicleProfileModificationRestricted (global::Com.Zenmefen.Navapp.IVehicleProfileModificationRestrictedListener p0)
		{
			if (id_isVehicleProfileModificationRestricted_Lcom_zenmefen_navapp_VehicleProfileModificationRestrictedListener_ == IntPtr.Zero)
				id_isVehicleProfileModificationRestricted_Lcom_zenmefen_navapp_VehicleProfileModificationRestrictedListener_ = JNIEnv.GetMethodID (class_ref, "isVehicleProfileModificationRestricted", "(Lcom/zenmefen/navapp/VehicleProfileModificationRestrictedListener;)V");
			JValue* __args = stackalloc JValue [1];
			__args [0] = new JValue (p0 == null ? IntPtr.Zero : ((global::Java.Lang.Object) p0).Handle);
			JNIEnv.CallVoidMethod  (((global::Java.Lang.Object) this).Handle, id_isVehicleProfileModificationRestricted_Lcom_zenmefen_navapp_VehicleProfileModificationRestrictedListener_, __args);
		}

		/// <summary>
		/// Static delegate cache for the two-argument native entry point of
		/// setNDSMapUpdateNetworkTypes.
		/// </summary>
		static Delegate cb_setNDSMapUpdateNetworkTypes_Lcom_zenmefen_navapp_NDSMapUpdateNetworkType_Lcom_zenmefen_navapp_NDSMapUpdateNetworkType_Listener_;
#pragma warning disable 0169
		/// <summary>
		/// The delegate type has two object handles after the environment and receiver, one for the
		/// value and one for the listener.
		/// </summary>
		static Delegate GetSetNDSMapUpdateNetworkTypes_Lcom_zenmefen_navapp_NDSMapUpdateNetworkType_Lcom_zenmefen_navapp_NDSMapUpdateNetworkType_Listener_Handler ()
		{
			if (cb_setNDSMapUpdateNetworkTypes_Lcom_zenmefen_navapp_NDSMapUpdateNetworkType_Lcom_zenmefen_navapp_NDSMapUpdateNetworkType_Listener_ == null)
				cb_setNDSMapUpdateNetworkTypes_Lcom_zenmefen_navapp_NDSMapUpdateNetworkType_Lcom_zenmefen_navapp_NDSMapUpdateNetworkType_Listener_ = JNINativeWrapper.CreateDelegate ((Action<IntPtr, IntPtr, IntPtr, IntPtr>) n_SetNDSMapUpdateNetworkTypes_Lcom_zenmefen_navapp_NDSMapUpdateNetworkType_Lcom_zenmefen_navapp_NDSMapUpdateNetworkType_Listener_);
			return cb_setNDSMapUpdateNetworkTypes_Lcom_zenmefen_navapp_NDSMapUpdateNetworkType_Lcom_zenmefen_navapp_NDSMapUpdateNetworkType_Listener_;
		}

		/// <summary>
		/// Resolves both the INDSMapUpdateNetworkType value and its listener from caller-owned
		/// handles, then calls SetNDSMapUpdateNetworkTypes with them in the same order.
		/// </summary>
		static void n_SetNDSMapUpdateNetworkTypes_Lcom_zenmefen_navapp_NDSMapUpdateNetworkType_Lcom_zenmefen_navapp_NDSMapUpdateNetworkType_Listener_ (IntPtr jnienv, IntPtr native__this, IntPtr native_p0, IntPtr native_p1)
		{
			global::Com.Zenmefen.Navapp.IUtils __this = global::Java.Lang.Object.GetObject<global::Com.Zenmefen.Navapp.IUtils> (jnienv, native__this, JniHandleOwnership.DoNotTransfer);
			global::Com.Zenmefen.Navapp.INDSMapUpdateNetworkType p0 = global::Java.Lang.Object.GetObject<global::Com.Zenmefen.Navapp.INDSMapUpdateNetworkType> (native_p0, JniHandleOwnership.DoNotTransfer);
			global::Com.Zenmefen.Navapp.INDSMapUpdateNetworkTypeListener p1 = global::Java.Lang.Object.GetObject<global::Com.Zenmefen.Navapp.INDSMapUpdateNetworkTypeListener> (native_p1, JniHandleOwnership.DoNotTransfer);
			__this.SetNDSMapUpdateNetworkTypes (p0, p1);
		}
#pragma warning restore 0169

		/// <summary>
		/// Method ID cache for setNDSMapUpdateNetworkTypes.
		/// </summary>
		IntPtr id_setNDSMapUpdateNetworkTypes_Lcom_zenmefen_navapp_NDSMapUpdateNetworkType_Lcom_zenmefen_navapp_NDSMapUpdateNetworkType_Listener_;
		public unsafe void SetNDSMapUpdateNetworkTypes (global::Com.Zenmefen.Navapp.INDSMapUpdateNetworkType p0, global::Com.Zenmefen.Navapp.INDSMapUpdateNetworkTypeListener p1)
		{
			if (id_setNDSMapUpdateNetworkTypes_Lcom_zenmefen_navapp_NDSMapUpdateNetworkType_Lcom_zenmefen_navapp_NDSMapUpdateNetworkType_Listener_ == IntPtr.Zero)
				id_setNDSMapUpdateNetworkTypes_Lcom_zenmefen_navapp_NDSMapUpdateNetworkType_Lcom_zenmefen_navapp_NDSMapUpdateNetworkType_Listener_ = JNIEnv.GetMethodID (class_ref, "setNDSMapUpdateNetworkTypes", "(Lcom/zenmefen/navapp/NDSMapUpdateNetworkType;Lcom/zenmefen/navapp/NDSMapUpdateNetworkType$Listener;)V");
			// Two slots, filled in the order of the JNI signature: the value first, then the
			// listener. Swapping them would pass the wrong types to Java.
			JValue* __args = stackalloc JValue [2];
			__args [0] = new JValue (p0 == null ? IntPtr.Zero : ((global::Java.Lang.Object) p0).Handle);
			__args [1] = new JValue (p1 == null ? IntPtr.Zero : ((global::Java.Lang.Object) p1).Handle);
			JNIEnv.CallVoidMethod  (((global::Java.Lang.Object) this).Handle, id_setNDSMapUpdateNetworkTypes_Lcom_zenmefen_navapp_NDSMapUpdateNetworkType_Lcom_zenmefen_navapp_NDSMapUpdateNetworkType_Listener_, __args);
		}

		/// <summary>
		/// Static delegate cache for the two-argument native entry point of setVehicleProfile.
		/// </summary>
		static Delegate cb_setVehicleProfile_Lcom_zenmefen_navapp_VehicleProfile_Lcom_zenmefen_navapp_VehicleProfile_Listener_;
#pragma warning disable 0169
		/// <summary>
		/// Builds and caches the delegate for n_SetVehicleProfile, which takes a profile handle and
		/// a listener handle.
		/// </summary>
		static Delegate GetSetVehicleProfile_Lcom_zenmefen_navapp_VehicleProfile_Lcom_zenmefen_navapp_VehicleProfile_Listener_Handler ()
		{
			if (cb_setVehicleProfile_Lcom_zenmefen_navapp_VehicleProfile_Lcom_zenmefen_navapp_VehicleProfile_Listener_ == null)
				cb_setVehicleProfile_Lcom_zenmefen_navapp_VehicleProfile_Lcom_zenmefen_navapp_VehicleProfile_Listener_ = JNINativeWrapper.CreateDelegate ((Action<IntPtr, IntPtr, IntPtr, IntPtr>) n_SetVehicleProfile_Lcom_zenmefen_navapp_VehicleProfile_Lcom_zenmefen_navapp_VehicleProfile_Listener_);
			return cb_setVehicleProfile_Lcom_zenmefen_navapp_VehicleProfile_Lcom_zenmefen_navapp_VehicleProfile_Listener_;
		}

		/// <summary>
		/// Maps the IVehicleProfile and IVehicleProfileListener handles to managed peers without
		/// ownership transfer, then forwards them in order.
		/// </summary>
		static void n_SetVehicleProfile_Lcom_zenmefen_navapp_VehicleProfile_Lcom_zenmefen_navapp_VehicleProfile_Listener_ (IntPtr jnienv, IntPtr native__this, IntPtr native_p0, IntPtr native_p1)
		{
			global::Com.Zenmefen.Navapp.IUtils __this = global::Java.Lang.Object.GetObject<global::Com.Zenmefen.Navapp.IUtils> (jnienv, native__this, JniHandleOwnership.DoNotTransfer);
			global::Com.Zenmefen.Navapp.IVehicleProfile p0 = global::Java.Lang.Object.GetObject<global::Com.Zenmefen.Navapp.IVehicleProfile> (native_p0, JniHandleOwnership.DoNotTransfer);
			global::Com.Zenmefen.Navapp.IVehicleProfileListener p1 = global::Java.Lang.Object.GetObject<global::Com.Zenmefen.Navapp.IVehicleProfileListener> (native_p1, JniHandleOwnership.DoNotTransfer);
			__this.SetVehicleProfile (p0, p1);
		}
#pragma warning restore 0169

		/// <summary>
		/// Method ID cache for setVehicleProfile.
		/// </summary>
		IntPtr id_setVehicleProfile_Lcom_zenmefen_navapp_VehicleProfile_Lcom_zenmefen_navapp_VehicleProfile_Listener_;
		public unsafe void SetVehicleProfile (global::Com.Zenmefen.Navapp.IVehicleProfile p0, global::Com.Zenmefen.Navapp.IVehicleProfileListener p1)
		{
			if (id_setVehicleProfile_Lcom_zenmefen_navapp_VehicleProfile_Lcom_zenmefen_navapp_VehicleProfile_Listener_ == IntPtr.Zero)
				id_setVehicleProfile_Lcom_zenmefen_navapp_VehicleProfile_Lcom_zenmefen_navapp_VehicleProfile_Listener_ = JNIEnv.GetMethodID (class_ref, "setVehicleProfile", "(Lcom/zenmefen/navapp/VehicleProfile;Lcom/zenmefen/navapp/VehicleProfile$Listener;)V");
			// Slot 0 holds the profile and slot 1 the listener. Either one can be null, in which
			// case it arrives in Java as null.
			JValue* __args = stackalloc JValue [2];
			__args [0] = new JValue (p0 == null ? IntPtr.Zero : ((global::Java.Lang.Object) p0).Handle);
			__args [1] = new JValue (p1 == null ? IntPtr.Zero : ((global::Java.Lang.Object) p1).Handle);
			JNIEnv.CallVoidMethod  (((global::Java.Lang.Object) this).Handle, id_setVehicleProfile_Lcom_zenmefen_navapp_VehicleProfile_Lcom_zenmefen_navapp_VehicleProfile_Listener_, __args);
		}

		/// <summary>
		/// Static delegate cache for setVehicleProfileModificationRestricted, whose first parameter
		/// is a boolean rather than an object.
		/// </summary>
		static Delegate cb_setVehicleProfileModificationRestricted_ZLcom_zenmefen_navapp_VehicleProfileModificationRestrictedListener_;
#pragma warning disable 0169
		/// <summary>
		/// The delegate type uses bool for the first argument, matching the 'Z' (jboolean) in the
		/// JNI signature, where every other entry point uses IntPtr.
		/// </summary>
		static Delegate GetSetVehicleProfileModificationRestricted_ZLcom_zenmefen_navapp_VehicleProfileModificationRestrictedListener_Handler ()
		{
			if (cb_setVehicleProfileModificationRestricted_ZLcom_zenmefen_navapp_VehicleProfileModificationRestrictedListener_ == null)
				cb_setVehicleProfileModificationRestricted_ZLcom_zenmefen_navapp_VehicleProfileModificationRestrictedListener_ = JNINativeWrapper.CreateDelegate ((Action<IntPtr, IntPtr, bool, IntPtr>) n_SetVehicleProfileModificationRestricted_ZLcom_zenmefen_navapp_VehicleProfileModificationRestrictedListener_);
			return cb_setVehicleProfileModificationRestricted_ZLcom_zenmefen_navapp_VehicleProfileModificationRestrictedListener_;
		}

		/// <summary>
		/// The flag arrives as a plain bool and needs no peer lookup. Only the listener is resolved
		/// from its handle.
		/// </summary>
		static void n_SetVehicleProfileModificationRestricted_ZLcom_zenmefen_navapp_VehicleProfileModificationRestrictedListener_ (IntPtr jnienv, IntPtr native__this, bool p0, IntPtr native_p1)
		{
			global::Com.Zenmefen.Navapp.IUtils __this = global::Java.Lang.Object.GetObject<global::Com.Zenmefen.Navapp.IUtils> (jnienv, native__this, JniHandleOwnership.DoNotTransfer);
			global::Com.Zenmefen.Navapp.IVehicleProfileModificationRestrictedListener p1 = global::Java.Lang.Object.GetObject<global::Com.Zenmefen.Navapp.IVehicleProfileModificationRestrictedListener> (native_p1, JniHandleOwnership.DoNotTransfer);
			__this.SetVehicleProfileModificationRestricted (p0, p1);
		}
#pragma warning restore 0169

		/// <summary>
		/// Method ID cache for setVehicleProfileModificationRestricted.
		/// </summary>
		IntPtr id_setVehicleProfileModificationRestricted_ZLcom_zenmefen_navapp_VehicleProfileModificationRestrictedListener_;
		public unsafe void SetVehicleProfileModificationRestricted (bool p0, global::Com.Zenmefen.Navapp.IVehicleProfileModificationRestrictedListener p1)
		{
			if (id_setVehicleProfileModificationRestricted_ZLcom_zenmefen_navapp_VehicleProfileModificationRestrictedListener_ == IntPtr.Zero)
				id_setVehicleProfileModificationRestricted_ZLcom_zenmefen_navapp_VehicleProfileModificationRestrictedListener_ = JNIEnv.GetMethodID (class_ref, "setVehicleProfileModificationRestricted", "(ZLcom/zenmefen/navapp/VehicleProfileModificationRestrictedListener;)V");
			JValue* __args = stackalloc JValue [2];
			// The bool is wrapped directly as a JValue, so it is sent as a jboolean. Unlike the
			// object arguments, it has no null case.
			__args [0] = new JValue (p0);
			__args [1] = new JValue (p1 == null ? IntPtr.Zero : ((global::Java.Lang.Object) p1).Handle);
			JNIEnv.CallVoidMethod  (((global::Java.Lang.Object) this).Handle, id_setVehicleProfileModificationRestricted_ZLcom_zenmefen_navapp_VehicleProfileModificationRestrictedListener_, __args);
		}

		/// <summary>
		/// Built once when the type is initialized from the Java class name and this managed type.
		/// JniPeerMembers, ThresholdType and java_class_ref all read from it.
		/// </summary>
		internal static readonly JniPeerMembers _members = new XAPeerMembers ("com/zenmefen/navapp/Utils", typeof (IUtilsInvoker));

		/// <summary>
		/// Class reference held by _members, used only by Validate. Dispose leaves it alone, since
		/// only class_ref belongs to the instance.
		/// </summary>
		static IntPtr java_class_ref {
			get { return _members.JniPeerType.PeerReference.Handle; }
		}
	}
}
