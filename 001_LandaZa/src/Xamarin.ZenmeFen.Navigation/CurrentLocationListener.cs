/*
 * Lets a two-event listener be called across the Java and managed boundary in both directions.
 * When Java calls onSetCurrentLocation or onFailedToSetCurrentLocation on a managed
 * implementation, the call arrives through the n_ methods; the Get...Handler methods named in the
 * interface's Register attributes supply them as cached delegates. When managed code calls a Java
 * object that implements the listener, IDebugCurrentLocationListenerInvoker forwards the call over
 * JNI. Both forwarding methods resolve their method IDs on the class_ref global reference, which
 * the invoker's constructor creates and Dispose releases, so construction must come before any
 * call.
 */
using System;
using Android.Runtime;
using Com.Zenmefen.Navapp.Internals;
using Java.Interop;

using IJavaCallback = Com.Zenmefen.Navapp.Internals.ICallback;
using IJavaNativeCallType = Com.Zenmefen.Navapp.Internals.NativeCallType;

namespace Com.Zenmefen.Navapp
{
    // Metadata.xml XPath interface reference: path="/api/package[@name='com.zenmefen.navapp']/interface[@name='Debug.CurrentLocationListener']"
    [Register("com/zenmefen/navapp/Debug$CurrentLocationListener", "", "Com.Zenmefen.Navapp.IDebugCurrentLocationListenerInvoker")]
    public partial interface IDebugCurrentLocationListener : IJavaCallback
    {
        // Metadata.xml XPath method reference: path="/api/package[@name='com.zenmefen.navapp']/interface[@name='Debug.CurrentLocationListener']/method[@name='onFailedToSetCurrentLocation' and count(parameter)=0]"
        [Register("onFailedToSetCurrentLocation", "()V", "GetOnFailedToSetCurrentLocationHandler:Com.Zenmefen.Navapp.IDebugCurrentLocationListenerInvoker, Com.Zenmefen.Navapp.Navigation.Xamarin.Binding")]
        void OnFailedToSetCurrentLocation();

        // Metadata.xml XPath method reference: path="/api/package[@name='com.zenmefen.navapp']/interface[@name='Debug.CurrentLocationListener']/method[@name='onSetCurrentLocation' and count(parameter)=0]"
        [Register("onSetCurrentLocation", "()V", "GetOnSetCurrentLocationHandler:Com.Zenmefen.Navapp.IDebugCurrentLocationListenerInvoker, Com.Zenmefen.Navapp.Navigation.Xamarin.Binding")]
        void OnSetCurrentLocation();
    }

    [global::Android.Runtime.Register("com/zenmefen/navapp/Debug$CurrentLocationListener", DoNotGenerateAcw=true)]
    internal partial class IDebugCurrentLocationListenerInvoker : global::Java.Lang.Object, IDebugCurrentLocationListener
    {
        /// <summary>
        /// Peer metadata for the Java listener interface, shared by every invoker instance;
        /// java_class_ref and ThresholdType both read from it.
        /// </summary>
        static readonly JniPeerMembers _members = new XAPeerMembers ("com/zenmefen/navapp/Debug$CurrentLocationListener", typeof (IDebugCurrentLocationListenerInvoker));

        /// <summary>
        /// The listener interface's own class, used only by Validate to test a handle before it is
        /// wrapped.
        /// </summary>
        static IntPtr java_class_ref {
            get { return _members.JniPeerType.PeerReference.Handle; }
        }

        public override global::Java.Interop.JniPeerMembers JniPeerMembers {
            get { return _members; }
        }

        protected override IntPtr ThresholdClass {
            // Returns the runtime class captured in the constructor, not the interface class held
            // in java_class_ref.
            get { return class_ref; }
        }

        protected override global::System.Type ThresholdType {
            get { return _members.ManagedPeerType; }
        }

        /// <summary>
        /// Global reference to the wrapped object's runtime class. Both method IDs are resolved on
        /// it, and it stays valid until Dispose deletes it.
        /// </summary>
        IntPtr class_ref;

        public static IDebugCurrentLocationListener GetObject (IntPtr handle, JniHandleOwnership transfer)
        {
            return global::Java.Lang.Object.GetObject<IDebugCurrentLocationListener> (handle, transfer);
        }

        /// <summary>
        /// Runs inside the base-constructor argument list, so a handle whose object does not
        /// implement the listener throws InvalidCastException before the wrapper keeps any state;
        /// the message names the object's actual Java class.
        /// </summary>
        static IntPtr Validate (IntPtr handle)
        {
            if (!JNIEnv.IsInstanceOf (handle, java_class_ref))
                throw new InvalidCastException (string.Format ("Unable to convert instance of type '{0}' to type '{1}'.",
                        JNIEnv.GetClassNameFromInstance (handle), "com.zenmefen.navapp.Debug$CurrentLocationListener"));
            return handle;
        }

        protected override void Dispose (bool disposing)
        {
            // The zero check and the reset below make a repeated Dispose skip the delete, so the
            // global reference is freed only once before the base class releases the object
            // handle.
            if (this.class_ref != IntPtr.Zero)
                JNIEnv.DeleteGlobalRef (this.class_ref);
            this.class_ref = IntPtr.Zero;
            base.Dispose (disposing);
        }

        public IDebugCurrentLocationListenerInvoker (IntPtr handle, JniHandleOwnership transfer) : base (Validate (handle), transfer)
        {
            // GetObjectClass returns a local reference that is valid only in the current JNI
            // frame. It is promoted to a global reference for later calls, and the local slot is
            // freed at once.
            IntPtr local_ref = JNIEnv.GetObjectClass (this.Handle);
            this.class_ref = JNIEnv.NewGlobalRef (local_ref);
            JNIEnv.DeleteLocalRef (local_ref);
        }

        /// <summary>
        /// Created on first request and kept in a static field, so every registration receives the
        /// same delegate and it stays referenced while Java can call it.
        /// </summary>
        static Delegate cb_onFailedToSetCurrentLocation;
#pragma warning disable 0169
        /// <summary>
        /// Reached by name through the connector string in the interface's Register attribute
        /// rather than by direct calls.
        /// </summary>
        static Delegate GetOnFailedToSetCurrentLocationHandler ()
        {
            if (cb_onFailedToSetCurrentLocation == null)
                cb_onFailedToSetCurrentLocation = JNINativeWrapper.CreateDelegate ((Action<IntPtr, IntPtr>) n_OnFailedToSetCurrentLocation);
            return cb_onFailedToSetCurrentLocation;
        }

        static void n_OnFailedToSetCurrentLocation (IntPtr jnienv, IntPtr native__this)
        {
            // DoNotTransfer leaves the caller's reference alone; GetObject finds or creates the
            // managed peer whose implementation then runs.
            IDebugCurrentLocationListener __this = global::Java.Lang.Object.GetObject<IDebugCurrentLocationListener> (jnienv, native__this, JniHandleOwnership.DoNotTransfer)!;
            __this.OnFailedToSetCurrentLocation ();
        }
#pragma warning restore 0169

		/// <summary>
		/// Per-invoker cache. Zero means the ID has not been looked up yet, so only the first call
		/// pays for GetMethodID.
		/// </summary>
		IntPtr id_onFailedToSetCurrentLocation;
		public unsafe void OnFailedToSetCurrentLocation ()
		{
			if (id_onFailedToSetCurrentLocation == IntPtr.Zero)
				id_onFailedToSetCurrentLocation = JNIEnv.GetMethodID (class_ref, "onFailedToSetCurrentLocation", "()V");
			// The descriptor ()V takes no arguments, so no argument array is passed.
			JNIEnv.CallVoidMethod (base.Handle, id_onFailedToSetCurrentLocation);
		}

        /// <summary>
        /// Same caching and dispatch as the failure callback above, applied to
        /// onSetCurrentLocation.
        /// </summary>
        static Delegate cb_onSetCurrentLocation;
#pragma warning disable 0169
        static Delegate GetOnSetCurrentLocationHandler ()
        {
            if (cb_onSetCurrentLocation == null)
                cb_onSetCurrentLocation = JNINativeWrapper.CreateDelegate ((Action<IntPtr, IntPtr>) n_OnSetCurrentLocation);
            return cb_onSetCurrentLocation;
        }

        static void n_OnSetCurrentLocation (IntPtr jnienv, IntPtr native__this)
        {
            IDebugCurrentLocationListener __this = global::Java.Lang.Object.GetObject<IDebugCurrentLocationListener> (jnienv, native__this, JniHandleOwnership.DoNotTransfer)!;
            __this.OnSetCurrentLocation ();
        }
#pragma warning restore 0169

		IntPtr id_onSetCurrentLocation;
		public unsafe void OnSetCurrentLocation ()
		{
			if (id_onSetCurrentLocation == IntPtr.Zero)
				id_onSetCurrentLocation = JNIEnv.GetMethodID (class_ref, "onSetCurrentLocation", "()V");
			JNIEnv.CallVoidMethod (base.Handle, id_onSetCurrentLocation);
		}

	}
}
