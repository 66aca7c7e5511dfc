/*
 * Binds the Java Callback interface, which has no members and is extended by the listener
 * interfaces. An invoker wraps Java objects seen as Callback: it checks the handle, holds the
 * object's class, and frees it on dispose.
 */
using System;
using Android.Runtime;

namespace Com.Zenmefen.Navapp.Internals {
	// Metadata.xml XPath interface reference: path="/api/package[@name='com.zenmefen.navapp.internals']/interface[@name='Callback']"
	[Register ("com/zenmefen/navapp/internals/Callback", "", "Com.Zenmefen.Navapp.Internals.ICallbackInvoker")]
	public interface ICallback : IJavaObject {
	}

	[global::Android.Runtime.Register ("com/zenmefen/navapp/internals/Callback", DoNotGenerateAcw=true)]
	internal class ICallbackInvoker : Java.Lang.Object, global::Com.Zenmefen.Navapp.Internals.ICallback {

		internal static readonly global::Java.Interop.JniPeerMembers _members = new XAPeerMembers ("com/zenmefen/navapp/internals/Callback", typeof (ICallbackInvoker));

		public override global::Java.Interop.JniPeerMembers JniPeerMembers {
			get { return _members; }
		}

		IntPtr class_ref;

		/// <summary>
		/// Handle of the Callback interface class, used only by Validate.
		/// </summary>
		static IntPtr java_class_ref {
			get { return _members.JniPeerType.PeerReference.Handle; }
		}

		/// <summary>
		/// Returns the object's own class, not the interface, because the constructor fills
		/// class_ref from GetObjectClass.
		/// </summary>
		protected override IntPtr ThresholdClass {
			get { return class_ref; }
		}

		protected override global::System.Type ThresholdType {
			get { return _members.ManagedPeerType; }
		}

		public static global::Com.Zenmefen.Navapp.Internals.ICallback GetObject (IntPtr handle, JniHandleOwnership transfer)
		{
			return global::Java.Lang.Object.GetObject<Com.Zenmefen.Navapp.Internals.ICallback> (handle, transfer);
		}

		static IntPtr Validate (IntPtr handle)
		{
			// Runs as the base constructor argument, so an object not implementing Callback throws
			// InvalidCastException before any wrapper exists.
			if (!JNIEnv.IsInstanceOf (handle, java_class_ref))
				throw new InvalidCastException (string.Format ("Unable to convert instance of type '{0}' to type '{1}'.",
						JNIEnv.GetClassNameFromInstance (handle), "com.zenmefen.navapp.internals.Callback"));
			return handle;
		}

		protected override void Dispose (bool disposing)
		{
			// The zero check and reset let repeated Dispose calls delete the global reference only
			// once.
			if (this.class_ref != IntPtr.Zero)
				JNIEnv.DeleteGlobalRef (this.class_ref);
			this.class_ref = IntPtr.Zero;
			base.Dispose (disposing);
		}

		public ICallbackInvoker (IntPtr handle, JniHandleOwnership transfer) : base (Validate (handle), transfer)
		{
			// GetObjectClass gives a local reference; it is promoted to a global one that outlives
			// this call, then the local is released.
			IntPtr local_ref = JNIEnv.GetObjectClass (Handle);
			this.class_ref = JNIEnv.NewGlobalRef (local_ref);
			JNIEnv.DeleteLocalRef (local_ref);
		}
	}
}
