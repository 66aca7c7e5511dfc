/*
 * Carries vehicle-profile results across the Java and managed boundary as a listener with an error
 * path and an info path. A Java onError or onInfo call on a managed implementation arrives through
 * the static n_ methods, which the Get...Handler methods named in the Register attributes hand out
 * as cached delegates. Managed calls on a Java implementation go through
 * IVehicleProfileListenerInvoker, which resolves method IDs on a global class reference made in
 * its constructor and released in Dispose. The error argument is the VehicleProfileError enum
 * wrapper, and the info argument is an IVehicleProfile.
 */
using System;
using Android.Runtime;
using Com.Zenmefen.Navapp.Internals;
using Java.Interop;

using IJavaCallback = Com.Zenmefen.Navapp.Internals.ICallback;
using IJavaNativeCallType = Com.Zenmefen.Navapp.Internals.NativeCallType;

namespace Com.Zenmefen.Navapp
{
    // Metadata.xml XPath interface reference: path="/api/package[@name='com.zenmefen.navapp']/interface[@name='VehicleProfile.Listener']"
    [Register("com/zenmefen/navapp/VehicleProfile$Listener", "", "Com.Zenmefen.Navapp.IVehicleProfileListenerInvoker")]
    public partial interface IVehicleProfileListener : IJavaCallback
    {
        // Metadata.xml XPath method reference: path="/api/package[@name='com.zenmefen.navapp']/interface[@name='VehicleProfile.Listener']/method[@name='onError' and count(parameter)=1 and parameter[1][@type='com.zenmefen.navapp.VehicleProfile.Error']]"
        [Register("onError", "(Lcom/zenmefen/navapp/VehicleProfile$Error;)V", "GetOnError_Lcom_zenmefen_navapp_VehicleProfile_Error_Handler:Com.Zenmefen.Navapp.IVehicleProfileListenerInvoker, Com.Zenmefen.Navapp.Navigation.Xamarin.Binding")]
        void OnError(VehicleProfileError p0);

        // Metadata.xml XPath method reference: path="/api/package[@name='com.zenmefen.navapp']/interface[@name='VehicleProfile.Listener']/method[@name='onInfo' and count(parameter)=1 and parameter[1][@type='com.zenmefen.navapp.VehicleProfile']]"
        [Register("onInfo", "(Lcom/zenmefen/navapp/VehicleProfile;)V", "GetOnInfo_Lcom_zenmefen_navapp_VehicleProfile_Handler:Com.Zenmefen.Navapp.IVehicleProfileListenerInvoker, Com.Zenmefen.Navapp.Navigation.Xamarin.Binding")]
        void OnInfo(IVehicleProfile p0);

    }

    [global::Android.Runtime.Register("com/zenmefen/navapp/VehicleProfile$Listener", DoNotGenerateAcw=true)]
    internal partial class IVehicleProfileListenerInvoker : global::Java.Lang.Object, IVehicleProfileListener
    {
        /// <summary>
        /// Peer metadata for the Java listener interface, shared by all invokers and internal to
        /// the assembly.
        /// </summary>
        internal static readonly JniPeerMembers _members = new XAPeerMembers ("com/zenmefen/navapp/VehicleProfile$Listener", typeof (IVehicleProfileListenerInvoker));

        /// <summary>
        /// The interface class itself, consulted only by Validate.
        /// </summary>
        static IntPtr java_class_ref {
            get { return _members.JniPeerType.PeerReference.Handle; }
        }

        public override global::Java.Interop.JniPeerMembers JniPeerMembers {
            get { return _members; }
        }

        protected override IntPtr ThresholdClass {
            // Returns the per-instance runtime class from the constructor rather than the
            // interface class.
            get { return class_ref; }
        }

        protected override global::System.Type ThresholdType {
            get { return _members.ManagedPeerType; }
        }

        /// <summary>
        /// Global reference to the wrapped object's runtime class. Both method IDs are looked up on
        /// it, so it must outlive every call until Dispose.
        /// </summary>
        IntPtr class_ref;

        /// <summary>
        /// Returns an existing managed peer for the handle or creates one; transfer decides who
        /// owns the passed reference.
        /// </summary>
        public static IVehicleProfileListener GetObject (IntPtr handle, JniHandleOwnership transfer)
        {
            return global::Java.Lang.Object.GetObject<IVehicleProfileListener> (handle, transfer);
        }

        /// <summary>
        /// Runs before the base constructor, so a handle to an object that does not implement the
        /// listener fails with InvalidCastException naming its actual class.
        /// </summary>
        static IntPtr Validate (IntPtr handle)
        {
            if (!JNIEnv.IsInstanceOf (handle, java_class_ref))
                throw new InvalidCastException (string.Format ("Unable to convert instance of type '{0}' to type '{1}'.",
                        JNIEnv.GetClassNameFromInstance (handle), "com.zenmefen.navapp.VehicleProfile.Listener"));
            return handle;
        }

        protected override void Dispose (bool disposing)
        {
            // The zero check plus the reset make Dispose idempotent for the class reference before
            // the base class releases the object handle.
            if (this.class_ref != IntPtr.Zero)
                JNIEnv.DeleteGlobalRef (this.class_ref);
            this.class_ref = IntPtr.Zero;
            base.Dispose (disposing);
        }

        public IVehicleProfileListenerInvoker (IntPtr handle, JniHandleOwnership transfer) : base (Validate (handle), transfer)
        {
            // The local reference from GetObjectClass is valid only in this JNI frame, so a global
            // copy is kept and the local slot is freed right away.
            IntPtr local_ref = JNIEnv.GetObjectClass (this.Handle);
            this.class_ref = JNIEnv.NewGlobalRef (local_ref);
            JNIEnv.DeleteLocalRef (local_ref);
        }

        /// <summary>
        /// Built once and held in a static field, so the same delegate stays referenced for as long
        /// as Java can invoke onError.
        /// </summary>
        static Delegate cb_onError_Lcom_zenmefen_navapp_VehicleProfile_Error_;
#pragma warning disable 0169
        /// <summary>
        /// Located through the connector name in the interface's Register attribute, not called
        /// directly.
        /// </summary>
        static Delegate GetOnError_Lcom_zenmefen_navapp_VehicleProfile_Error_Handler()
        {
            if (cb_onError_Lcom_zenmefen_navapp_VehicleProfile_Error_ == null)
                cb_onError_Lcom_zenmefen_navapp_VehicleProfile_Error_ = JNINativeWrapper.CreateDelegate((Action<IntPtr, IntPtr, IntPtr>)n_OnError_Lcom_zenmefen_navapp_VehicleProfile_Error_);
            return cb_onError_Lcom_zenmefen_navapp_VehicleProfile_Error_;
        }

        static void n_OnError_Lcom_zenmefen_navapp_VehicleProfile_Error_(IntPtr jnienv, IntPtr native__this, IntPtr native_p0)
        {
            IVehicleProfileListener __this = global::Java.Lang.Object.GetObject<IVehicleProfileListener>(jnienv, native__this, JniHandleOwnership.DoNotTransfer)!;
            // The Java enum constant is wrapped as VehicleProfileError without taking ownership of
            // the caller's reference.
            VehicleProfileError p0 = global::Java.Lang.Object.GetObject<Com.Zenmefen.Navapp.VehicleProfileError>(native_p0, JniHandleOwnership.DoNotTransfer)!;
            __this.OnError(p0);
        }
#pragma warning restore 0169

        IntPtr id_onError_Lcom_zenmefen_navapp_VehicleProfile_Error_;
        public unsafe void OnError(VehicleProfileError p0)
        {
            // Looked up on first use and cached per invoker; the descriptor must name the
            // VehicleProfile$Error type exactly, or GetMethodID finds no match.
            if (id_onError_Lcom_zenmefen_navapp_VehicleProfile_Error_ == IntPtr.Zero)
                id_onError_Lcom_zenmefen_navapp_VehicleProfile_Error_ = JNIEnv.GetMethodID(class_ref, "onError", "(Lcom/zenmefen/navapp/VehicleProfile$Error;)V");
            JValue* __args = stackalloc JValue[1];
            // The enum wrapper's JNI handle is the single argument matching the descriptor.
            __args[0] = new JValue(p0);
            JNIEnv.CallVoidMethod(Handle, id_onError_Lcom_zenmefen_navapp_VehicleProfile_Error_, __args);
        }

        /// <summary>
        /// Delegate cache for onInfo, filled on first request just like the onError cache.
        /// </summary>
        static Delegate cb_onInfo_Lcom_zenmefen_navapp_VehicleProfile_;
#pragma warning disable 0169
        static Delegate GetOnInfo_Lcom_zenmefen_navapp_VehicleProfile_Handler()
        {
            if (cb_onInfo_Lcom_zenmefen_navapp_VehicleProfile_ == null)
                cb_onInfo_Lcom_zenmefen_navapp_VehicleProfile_ = JNINativeWrapper.CreateDelegate((Action<IntPtr, IntPtr, IntPtr>)n_OnInfo_Lcom_zenmefen_navapp_VehicleProfile_);
            return cb_onInfo_Lcom_zenmefen_navapp_VehicleProfile_;
        }

        static void n_OnInfo_Lcom_zenmefen_navapp_VehicleProfile_(IntPtr jnienv, IntPtr native__this, IntPtr native_p0)
        {
            IVehicleProfileListener __this = global::Java.Lang.Object.GetObject<IVehicleProfileListener>(jnienv, native__this, JniHandleOwnership.DoNotTransfer)!;
            // The profile handle becomes an IVehicleProfile peer, so the implementation works with
            // the managed interface rather than a raw handle.
            IVehicleProfile p0 = global::Java.Lang.Object.GetObject<IVehicleProfile>(native_p0, JniHandleOwnership.DoNotTransfer)!;
            __this.OnInfo(p0);
        }
#pragma warning restore 0169

        IntPtr id_onInfo_Lcom_zenmefen_navapp_VehicleProfile_;
        public unsafe void OnInfo(IVehicleProfile p0)
        {
            // Resolved against the wrapped object's runtime class with the onInfo descriptor,
            // which takes one VehicleProfile and returns void.
            if (id_onInfo_Lcom_zenmefen_navapp_VehicleProfile_ == IntPtr.Zero)
                id_onInfo_Lcom_zenmefen_navapp_VehicleProfile_ = JNIEnv.GetMethodID(class_ref, "onInfo", "(Lcom/zenmefen/navapp/VehicleProfile;)V");
            // A single stack slot holds the profile's handle for the synchronous void call below.
            JValue* __args = stackalloc JValue[1];
            __args[0] = new JValue(p0);
            JNIEnv.CallVoidMethod(Handle, id_onInfo_Lcom_zenmefen_navapp_VehicleProfile_, __args);
        }

    }
}
