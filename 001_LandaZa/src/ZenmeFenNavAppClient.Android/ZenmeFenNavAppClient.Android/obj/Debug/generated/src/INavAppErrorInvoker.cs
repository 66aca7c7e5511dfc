/*
 * Lets managed code read the error message and stack trace string of a Java NavAppError object
 * through JNI. The constructor first checks that the handle is an instance of that Java type. It
 * then holds a global reference to the object's runtime class, and each property looks up its Java
 * method on that class the first time it is read. The static n_ methods work the other way round:
 * they turn a Java call into a read of the managed property and hand back a new Java string.
 */
using System;
using Android.Runtime;
using Java.Interop;

#pragma warning disable 1591

namespace Com.Zenmefen.Navapp {
	[global::Android.Runtime.Register ("com/zenmefen/navapp/NavAppError", DoNotGenerateAcw=true)]
	internal class INavAppErrorInvoker : global::Java.Lang.Object, global::Com.Zenmefen.Navapp.INavAppError {

		/// <summary>
		/// This resolves to the Java interface type registered in _members, and only Validate uses
		/// it; class_ref instead holds the concrete class of this particular instance.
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
		internal static readonly JniPeerMembers _members = new XAPeerMembers ("com/zenmefen/navapp/NavAppError", typeof (INavAppErrorInvoker));

		IntPtr class_ref;

		public static new INavAppError GetObject (IntPtr handle, global::Android.Runtime.JniHandleOwnership transfer)
		{
			return global::Java.Lang.Object.GetObject<INavAppError> (handle, transfer);
		}

		static IntPtr Validate (IntPtr handle)
		{
			// This runs inside the base constructor call, so a handle of the wrong Java type
			// throws InvalidCastException before the object wraps it or takes any class reference.
			if (!JNIEnv.IsInstanceOf (handle, java_class_ref))
				throw new InvalidCastException (string.Format ("Unable to convert instance of type '{0}' to type '{1}'.",
						JNIEnv.GetClassNameFromInstance (handle), "com.zenmefen.navapp.NavAppError"));
			return handle;
		}

		protected override void Dispose (bool disposing)
		{
			// The reference is set to zero after it is released, so a second Dispose call skips
			// DeleteGlobalRef instead of deleting the same reference twice.
			if (this.class_ref != IntPtr.Zero)
				JNIEnv.DeleteGlobalRef (this.class_ref);
			this.class_ref = IntPtr.Zero;
			base.Dispose (disposing);
		}

		public INavAppErrorInvoker (IntPtr handle, JniHandleOwnership transfer) : base (Validate (handle), transfer)
		{
			// GetObjectClass returns a local reference that is valid only in the current JNI
			// frame, so it is promoted to a global reference for the property getters and the
			// local one is freed.
			IntPtr local_ref = JNIEnv.GetObjectClass (Handle);
			this.class_ref = JNIEnv.NewGlobalRef (local_ref);
			JNIEnv.DeleteLocalRef (local_ref);
		}

		static Delegate cb_getErrorMessage;
#pragma warning disable 0169
		static Delegate GetGetErrorMessageHandler ()
		{
			if (cb_getErrorMessage == null)
				cb_getErrorMessage = JNINativeWrapper.CreateDelegate ((Func<IntPtr, IntPtr, IntPtr>) n_GetErrorMessage);
			return cb_getErrorMessage;
		}

		static IntPtr n_GetErrorMessage (IntPtr jnienv, IntPtr native__this)
		{
			global::Com.Zenmefen.Navapp.INavAppError __this = global::Java.Lang.Object.GetObject<global::Com.Zenmefen.Navapp.INavAppError> (jnienv, native__this, JniHandleOwnership.DoNotTransfer)!;
			return JNIEnv.NewString (__this.ErrorMessage);
		}
#pragma warning restore 0169

		IntPtr id_getErrorMessage;
		public unsafe string ErrorMessage {
			get {
				// A zero ID means no lookup has happened yet; later reads on the same instance
				// reuse the cached ID.
				if (id_getErrorMessage == IntPtr.Zero)
					id_getErrorMessage = JNIEnv.GetMethodID (class_ref, "getErrorMessage", "()Ljava/lang/String;");
				// TransferLocalRef lets GetString release the local string reference returned by
				// CallObjectMethod once it has been converted.
				return JNIEnv.GetString (JNIEnv.CallObjectMethod  (Handle, id_getErrorMessage), JniHandleOwnership.TransferLocalRef);
			}
		}

		static Delegate cb_getStackTraceString;
#pragma warning disable 0169
		static Delegate GetGetStackTraceStringHandler ()
		{
			if (cb_getStackTraceString == null)
				cb_getStackTraceString = JNINativeWrapper.CreateDelegate ((Func<IntPtr, IntPtr, IntPtr>) n_GetStackTraceString);
			return cb_getStackTraceString;
		}

		static IntPtr n_GetStackTraceString (IntPtr jnienv, IntPtr native__this)
		{
			global::Com.Zenmefen.Navapp.INavAppError __this = global::Java.Lang.Object.GetObject<global::Com.Zenmefen.Navapp.INavAppError> (jnienv, native__this, JniHandleOwnership.DoNotTransfer)!;
			return JNIEnv.NewString (__this.StackTraceString);
		}
#pragma warning restore 0169

		IntPtr id_getStackTraceString;
		public unsafe string StackTraceString {
			get {
				if (id_getStackTraceString == IntPtr.Zero)
					id_getStackTraceString = JNIEnv.GetMethodID (class_ref, "getStackTraceString", "()Ljava/lang/String;");
				return JNIEnv.GetString (JNIEnv.CallObjectMethod  (Handle, id_getStackTraceString), JniHandleOwnership.TransferLocalRef);
			}
		}

	}
}
