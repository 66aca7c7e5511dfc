/*
 * Wraps a Java object that implements the NavAppClient interface so managed code can call it, and
 * lets Java reach a managed implementation of the same interface. The constructor first checks the
 * handle against the interface class, then keeps a global reference to the object's own runtime
 * class in class_ref. Each managed member resolves its JNI method ID against class_ref on first
 * use and caches it. It then calls through JNIEnv and wraps any returned local reference, taking
 * ownership of it. The static n_ functions serve the reverse direction, and Dispose releases
 * class_ref, so no member may run after Dispose.
 */
using System;
using Java.Interop;
using Android.Runtime;

namespace Com.Zenmefen.Navapp
{
	/// <summary>
	/// The NavAppClient object is the module which provide the possibility to start many kind of APIs provided by ZenmeFen SDK.
	/// The NavAppClient object is the one on which every other API object must be linked for functioning properly.
	/// </summary>
	[Register("com/zenmefen/navapp/NavAppClient", DoNotGenerateAcw = true)]
	internal class INavAppClientInvoker : Java.Lang.Object, INavAppClient
	{
		/// <summary>
		/// Describes the NavAppClient interface by its JNI name; java_class_ref resolves to that
		/// interface's class, which Validate checks against, while each instance keeps its concrete
		/// class separately in class_ref.
		/// </summary>
		internal static readonly JniPeerMembers _members = new XAPeerMembers("com/zenmefen/navapp/NavAppClient", typeof(INavAppClientInvoker));

		static IntPtr java_class_ref {
			get {
				return _members.JniPeerType.PeerReference.Handle;
			}
		}

		public override JniPeerMembers JniPeerMembers {
			get {
				return _members;
			}
		}

		/// <summary>
		/// Global reference to the runtime class of the wrapped object, set in the constructor and
		/// zeroed in Dispose; every GetMethodID call below resolves against it, so it must be set
		/// before any member runs.
		/// </summary>
		IntPtr class_ref;

		/// <summary>
		/// Reports the object's concrete class from class_ref rather than the interface class held
		/// by _members.
		/// </summary>
		protected override IntPtr ThresholdClass {
			get {
				return class_ref;
			}
		}

		protected override Type ThresholdType {
			get {
				return _members.ManagedPeerType;
			}
		}

		#region Methods

		/// <summary>
		/// Deletes the global class reference only when one is held and then zeroes it, so a second
		/// Dispose skips the delete instead of releasing the same reference twice; the base class
		/// then handles the object handle itself.
		/// </summary>
		protected override void Dispose(bool disposing) {
			if (class_ref != IntPtr.Zero)
				JNIEnv.DeleteGlobalRef(class_ref);
			class_ref = IntPtr.Zero;
			base.Dispose(disposing);
		}

		/// <summary>
		/// Wraps a raw JNI handle as INavAppClient; transfer states whether the wrapper takes over
		/// the caller's reference.
		/// </summary>
		public static INavAppClient GetObject(IntPtr handle, JniHandleOwnership transfer)
		{
			return Java.Lang.Object.GetObject<INavAppClient>(handle, transfer);
		}

		/// <summary>
		/// Runs inside the base constructor's argument, so a handle of the wrong type is rejected
		/// before any wrapper exists; the exception message names the object's actual class and the
		/// expected NavAppClient type.
		/// </summary>
		static IntPtr Validate(IntPtr handle)
		{
			if(!JNIEnv.IsInstanceOf(handle, java_class_ref))
			{
				throw new InvalidCastException(string.Format("Unable to convert instance of type '{0}' to type '{1}'.", JNIEnv.GetClassNameFromInstance(handle), "com.zenmefen.navapp.NavAppClient"));
			}
			return handle;
		}

		public INavAppClientInvoker(IntPtr handle, JniHandleOwnership transfer) : base(Validate(handle), transfer)
		{
			// GetObjectClass yields a local reference valid only in the current JNI frame;
			// promoting it to a global one lets class_ref outlive this call, and the local copy is
			// deleted at once so it does not keep occupying a local-reference slot.
			IntPtr local_ref = JNIEnv.GetObjectClass(((IJavaObject) this).Handle);
			this.class_ref = JNIEnv.NewGlobalRef(local_ref);
			JNIEnv.DeleteLocalRef(local_ref);
		}

		/// <summary>
		/// Delegate built on the first request and reused afterwards, routing Java calls of
		/// getDebug to n_GetDebug; the same trio of a static cb_ field, a Get...Handler method and
		/// an n_ function repeats for every member below.
		/// </summary>
		static Delegate cb_getDebug;

		static Delegate GetGetDebugHandler()
		{
			if (cb_getDebug == null)
				cb_getDebug = JNINativeWrapper.CreateDelegate((Func<IntPtr, IntPtr, IntPtr>) n_GetDebug);
			return cb_getDebug;
		}

		/// <summary>
		/// Java-to-managed path: the handle belongs to the JNI caller, so the peer is found with
		/// DoNotTransfer, and the managed result goes back as a new local reference for the Java
		/// side to own.
		/// </summary>
		static IntPtr n_GetDebug(IntPtr jnienv, IntPtr native__this)
		{
			INavAppClient __this = Java.Lang.Object.GetObject<INavAppClient>(jnienv, native__this, JniHandleOwnership.DoNotTransfer);
			return JNIEnv.ToLocalJniHandle(__this.Debug);
		}

		/// <summary>
		/// Cached per instance, not statically, because it is resolved against this instance's own
		/// class_ref; zero means it has not been looked up yet.
		/// </summary>
		IntPtr id_getDebug;

		public IDebug Debug {
			get {
				if (id_getDebug == IntPtr.Zero)
					id_getDebug = JNIEnv.GetMethodID(class_ref, "getDebug", "()Lcom/zenmefen/navapp/Debug;");
				// TransferLocalRef hands the local reference returned by CallObjectMethod to the
				// wrapper, which then releases it; each object-returning member below follows the
				// same rule.
				return Java.Lang.Object.GetObject<IDebug>(JNIEnv.CallObjectMethod(((IJavaObject) this).Handle, id_getDebug), JniHandleOwnership.TransferLocalRef);
			}
		}

		static Delegate cb_getGeoCoder;

		static Delegate GetGetGeoCoderHandler()
		{
			if (cb_getGeoCoder == null)
				cb_getGeoCoder = JNINativeWrapper.CreateDelegate((Func<IntPtr, IntPtr, IntPtr>) n_GetGeoCoder);
			return cb_getGeoCoder;
		}

		static IntPtr n_GetGeoCoder(IntPtr jnienv, IntPtr native__this)
		{
			INavAppClient __this = Java.Lang.Object.GetObject<INavAppClient>(jnienv, native__this, JniHandleOwnership.DoNotTransfer);
			return JNIEnv.ToLocalJniHandle(__this.GeoCoder);
		}

		IntPtr id_getGeoCoder;

		public IGeoCoder GeoCoder {
			get {
				if (id_getGeoCoder == IntPtr.Zero)
					id_getGeoCoder = JNIEnv.GetMethodID(class_ref, "getGeoCoder", "()Lcom/zenmefen/navapp/GeoCoder;");
				return Java.Lang.Object.GetObject<IGeoCoder>(JNIEnv.CallObjectMethod(((IJavaObject) this).Handle, id_getGeoCoder), JniHandleOwnership.TransferLocalRef);
			}
		}

		static Delegate cb_getLocationManager;

		static Delegate GetGetLocationManagerHandler()
		{
			if (cb_getLocationManager == null)
				cb_getLocationManager = JNINativeWrapper.CreateDelegate((Func<IntPtr, IntPtr, IntPtr>) n_GetLocationManager);
			return cb_getLocationManager;
		}

		static IntPtr n_GetLocationManager(IntPtr jnienv, IntPtr native__this)
		{
			INavAppClient __this = Java.Lang.Object.GetObject<INavAppClient>(jnienv, native__this, JniHandleOwnership.DoNotTransfer);
			return JNIEnv.ToLocalJniHandle(__this.LocationManager);
		}

		IntPtr id_getLocationManager;

		public ILocationManager LocationManager {
			get {
				if (id_getLocationManager == IntPtr.Zero)
					id_getLocationManager = JNIEnv.GetMethodID(class_ref, "getLocationManager", "()Lcom/zenmefen/navapp/LocationManager;");
				return Java.Lang.Object.GetObject<ILocationManager>(JNIEnv.CallObjectMethod(((IJavaObject) this).Handle, id_getLocationManager), JniHandleOwnership.TransferLocalRef);
			}
		}

		static Delegate cb_getTripEventManager;

		static Delegate GetGetTripEventManagerHandler()
		{
			if (cb_getTripEventManager == null)
				cb_getTripEventManager = JNINativeWrapper.CreateDelegate((Func<IntPtr, IntPtr, IntPtr>) n_GetTripEventManager);
			return cb_getTripEventManager;
		}

		static IntPtr n_GetTripEventManager(IntPtr jnienv, IntPtr native__this)
		{
			INavAppClient __this = Java.Lang.Object.GetObject<INavAppClient>(jnienv, native__this, JniHandleOwnership.DoNotTransfer);
			return JNIEnv.ToLocalJniHandle(__this.TripEventManager);
		}

		IntPtr id_getTripEventManager;

		public ITripEventManager TripEventManager {
			get {
				if (id_getTripEventManager == IntPtr.Zero)
					id_getTripEventManager = JNIEnv.GetMethodID(class_ref, "getTripEventManager", "()Lcom/zenmefen/navapp/TripEventManager;");
				return Java.Lang.Object.GetObject<ITripEventManager>(JNIEnv.CallObjectMethod(((IJavaObject) this).Handle, id_getTripEventManager), JniHandleOwnership.TransferLocalRef);
			}
		}

		static Delegate cb_getTripManager;

		static Delegate GetGetTripManagerHandler()
		{
			if (cb_getTripManager == null)
				cb_getTripManager = JNINativeWrapper.CreateDelegate((Func<IntPtr, IntPtr, IntPtr>) n_GetTripManager);
			return cb_getTripManager;
		}

		static IntPtr n_GetTripManager(IntPtr jnienv, IntPtr native__this)
		{
			INavAppClient __this = Java.Lang.Object.GetObject<INavAppClient>(jnienv, native__this, JniHandleOwnership.DoNotTransfer);
			return JNIEnv.ToLocalJniHandle(__this.TripManager);
		}

		IntPtr id_getTripManager;

		public ITripManager TripManager {
			get {
				if (id_getTripManager == IntPtr.Zero)
					id_getTripManager = JNIEnv.GetMethodID(class_ref, "getTripManager", "()Lcom/zenmefen/navapp/TripManager;");
				return Java.Lang.Object.GetObject<ITripManager>(JNIEnv.CallObjectMethod(((IJavaObject) this).Handle, id_getTripManager), JniHandleOwnership.TransferLocalRef);
			}
		}

		static Delegate cb_getUtils;

		static Delegate GetGetUtilsHandler()
		{
			if (cb_getUtils == null)
				cb_getUtils = JNINativeWrapper.CreateDelegate((Func<IntPtr, IntPtr, IntPtr>) n_GetUtils);
			return cb_getUtils;
		}

		static IntPtr n_GetUtils(IntPtr jnienv, IntPtr native__this)
		{
			INavAppClient __this = Java.Lang.Object.GetObject<INavAppClient>(jnienv, native__this, JniHandleOwnership.DoNotTransfer);
			return JNIEnv.ToLocalJniHandle(__this.Utils);
		}

		IntPtr id_getUtils;

		public IUtils Utils {
			get {
				if (id_getUtils == IntPtr.Zero)
					id_getUtils = JNIEnv.GetMethodID(class_ref, "getUtils", "()Lcom/zenmefen/navapp/Utils;");
				return Java.Lang.Object.GetObject<IUtils>(JNIEnv.CallObjectMethod(((IJavaObject) this).Handle, id_getUtils), JniHandleOwnership.TransferLocalRef);
			}
		}

		static Delegate cb_close;

		static Delegate GetCloseHandler()
		{
			if (cb_close == null)
				cb_close = JNINativeWrapper.CreateDelegate((Action<IntPtr, IntPtr>) n_Close);
			return cb_close;
		}

		static void n_Close(IntPtr jnienv, IntPtr native__this)
		{
			INavAppClient __this = Java.Lang.Object.GetObject<INavAppClient>(jnienv, native__this, JniHandleOwnership.DoNotTransfer);
			__this.Close();
		}

		IntPtr id_close;

		/// <summary>
		/// Calls the Java close() method with no arguments or result; the JNI references held by
		/// this wrapper are released only by Dispose, not here.
		/// </summary>
		public void Close()
		{
			if (id_close == IntPtr.Zero)
				id_close = JNIEnv.GetMethodID(class_ref, "close", "()V");
			JNIEnv.CallVoidMethod(((IJavaObject) this).Handle, id_close);
		}

		static Delegate cb_makeNetworkType;

		static Delegate GetMakeNetworkTypeHandler()
		{
			if (cb_makeNetworkType == null)
				cb_makeNetworkType = JNINativeWrapper.CreateDelegate((Func<IntPtr, IntPtr, IntPtr>) n_MakeNetworkType);
			return cb_makeNetworkType;
		}

		static IntPtr n_MakeNetworkType(IntPtr jnienv, IntPtr native__this)
		{
			INavAppClient __this = Java.Lang.Object.GetObject<INavAppClient>(jnienv, native__this, JniHandleOwnership.DoNotTransfer);
			return JNIEnv.ToLocalJniHandle(__this.MakeNetworkType());
		}

		IntPtr id_makeNetworkType;

		/// <summary>
		/// Like MakeTrack and MakeVehicleProfile, takes no arguments and wraps whatever object the
		/// Java method returns.
		/// </summary>
		public INDSMapUpdateNetworkType MakeNetworkType()
		{
			if (id_makeNetworkType == IntPtr.Zero)
				id_makeNetworkType = JNIEnv.GetMethodID(class_ref, "makeNetworkType", "()Lcom/zenmefen/navapp/NDSMapUpdateNetworkType;");
			return Java.Lang.Object.GetObject<INDSMapUpdateNetworkType>(JNIEnv.CallObjectMethod(((IJavaObject) this).Handle, id_makeNetworkType), JniHandleOwnership.TransferLocalRef);
		}

		static Delegate cb_makeRouteable_DD;

		static Delegate GetMakeRouteable_DDHandler()
		{
			if (cb_makeRouteable_DD == null)
				cb_makeRouteable_DD = JNINativeWrapper.CreateDelegate((Func<IntPtr, IntPtr, double, double, IntPtr>) n_MakeRouteable_DD);
			return cb_makeRouteable_DD;
		}

		static IntPtr n_MakeRouteable_DD(IntPtr jnienv, IntPtr native__this, double p0, double p1)
		{
			INavAppClient __this = Java.Lang.Object.GetObject<INavAppClient>(jnienv, native__this, JniHandleOwnership.DoNotTransfer);
			return JNIEnv.ToLocalJniHandle(__this.MakeRouteable(p0, p1));
		}

		IntPtr id_makeRouteable_DD;

		/// <summary>
		/// unsafe is needed for the stack-allocated argument block: two JValue slots filled p0 then
		/// p1 to match the (DD) signature, so swapping them would swap the two doubles Java
		/// receives.
		/// </summary>
		public unsafe IRouteable MakeRouteable(double p0, double p1)
		{
			if (id_makeRouteable_DD == IntPtr.Zero)
				id_makeRouteable_DD = JNIEnv.GetMethodID(class_ref, "makeRouteable", "(DD)Lcom/zenmefen/navapp/Routeable;");
			JValue* __args = stackalloc JValue[2];
			__args[0] = new JValue(p0);
			__args[1] = new JValue(p1);
			return Java.Lang.Object.GetObject<IRouteable>(JNIEnv.CallObjectMethod(((IJavaObject) this).Handle, id_makeRouteable_DD, __args), JniHandleOwnership.TransferLocalRef);
		}

		static Delegate cb_makeTrack;

		static Delegate GetMakeTrackHandler()
		{
			if (cb_makeTrack == null)
				cb_makeTrack = JNINativeWrapper.CreateDelegate((Func<IntPtr, IntPtr, IntPtr>) n_MakeTrack);
			return cb_makeTrack;
		}

		static IntPtr n_MakeTrack(IntPtr jnienv, IntPtr native__this)
		{
			INavAppClient __this = Java.Lang.Object.GetObject<INavAppClient>(jnienv, native__this, JniHandleOwnership.DoNotTransfer);
			return JNIEnv.ToLocalJniHandle(__this.MakeTrack());
		}

		IntPtr id_makeTrack;

		public ITrack MakeTrack()
		{
			if (id_makeTrack == IntPtr.Zero)
				id_makeTrack = JNIEnv.GetMethodID(class_ref, "makeTrack", "()Lcom/zenmefen/navapp/Track;");
			return Java.Lang.Object.GetObject<ITrack>(JNIEnv.CallObjectMethod(((IJavaObject) this).Handle, id_makeTrack), JniHandleOwnership.TransferLocalRef);
		}

		static Delegate cb_makeVehicleProfile;

		static Delegate GetMakeVehicleProfileHandler()
		{
			if (cb_makeVehicleProfile == null)
				cb_makeVehicleProfile = JNINativeWrapper.CreateDelegate((Func<IntPtr, IntPtr, IntPtr>) n_MakeVehicleProfile);
			return cb_makeVehicleProfile;
		}

		static IntPtr n_MakeVehicleProfile(IntPtr jnienv, IntPtr native__this)
		{
			INavAppClient __this = Java.Lang.Object.GetObject<INavAppClient>(jnienv, native__this, JniHandleOwnership.DoNotTransfer);
			return JNIEnv.ToLocalJniHandle(__this.MakeVehicleProfile());
		}

		IntPtr id_makeVehicleProfile;

		public IVehicleProfile MakeVehicleProfile()
		{
			if (id_makeVehicleProfile == IntPtr.Zero)
				id_makeVehicleProfile = JNIEnv.GetMethodID(class_ref, "makeVehicleProfile", "()Lcom/zenmefen/navapp/VehicleProfile;");
			return Java.Lang.Object.GetObject<IVehicleProfile>(JNIEnv.CallObjectMethod(((IJavaObject) this).Handle, id_makeVehicleProfile), JniHandleOwnership.TransferLocalRef);
		}
		#endregion
	}
}
