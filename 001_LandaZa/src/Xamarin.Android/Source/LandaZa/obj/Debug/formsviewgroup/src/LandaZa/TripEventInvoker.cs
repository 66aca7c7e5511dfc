/*
 * Wraps a Java com/zenmefen/navapp/TripEvent object so managed code can read its attributes,
 * length and offset through ITripEvent. The constructor checks the handle with Validate, then
 * keeps the object's runtime class as a global reference in class_ref; the property getters use it
 * to resolve and cache method IDs, and Dispose releases it. The static n_ methods carry calls the
 * other way, from Java into a managed ITripEvent, using delegates built once by the Get...Handler
 * methods.
 */
using System;
using Android.Runtime;

using Java.Interop;
using Org.Json;

namespace Com.Zenmefen.Navapp {
	[global::Android.Runtime.Register ("com/zenmefen/navapp/TripEvent", DoNotGenerateAcw=true)]
	internal class ITripEventInvoker : global::Java.Lang.Object, global::Com.Zenmefen.Navapp.ITripEvent {

		/// <summary>
		/// Peer table keyed by the Java class name; the static class handle used by Validate comes
		/// from here, not from class_ref.
		/// </summary>
		internal static readonly JniPeerMembers _members = new XAPeerMembers ("com/zenmefen/navapp/TripEvent", typeof (ITripEventInvoker));

		/// <summary>
		/// Global class reference set in the constructor and freed in Dispose; every method ID
		/// lookup below needs it to be non-zero.
		/// </summary>
		IntPtr class_ref;

		public static new ITripEvent GetObject (IntPtr handle, JniHandleOwnership transfer)
		{
			return global::Java.Lang.Object.GetObject<ITripEvent> (handle, transfer);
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
			// Runs inside the base-constructor call, so a handle of any other Java class raises
			// InvalidCastException before a wrapper is built around it.
			if (!JNIEnv.IsInstanceOf (handle, java_class_ref))
				throw new InvalidCastException (string.Format ("Unable to convert instance of type '{0}' to type '{1}'.",
						JNIEnv.GetClassNameFromInstance (handle), "com.zenmefen.navapp.TripEvent"));
			return handle;
		}

		protected override void Dispose (bool disposing)
		{
			// The zero check plus reset means a repeated Dispose skips DeleteGlobalRef rather than
			// freeing the same reference twice.
			if (this.class_ref != IntPtr.Zero)
				JNIEnv.DeleteGlobalRef (this.class_ref);
			this.class_ref = IntPtr.Zero;
			base.Dispose (disposing);
		}

		public ITripEventInvoker (IntPtr handle, JniHandleOwnership transfer) : base (Validate (handle), transfer)
		{
			// GetObjectClass returns a local reference valid only in the current native frame, so
			// it is promoted to a global one and the local one is deleted at once.
			IntPtr local_ref = JNIEnv.GetObjectClass (((global::Java.Lang.Object) this).Handle);
			this.class_ref = JNIEnv.NewGlobalRef (local_ref);
			JNIEnv.DeleteLocalRef (local_ref);
		}

		static Delegate cb_getAttributes;
		static Delegate GetGetAttributesHandler ()
		{
			if (cb_getAttributes == null)
				cb_getAttributes = JNINativeWrapper.CreateDelegate ((Func<IntPtr, IntPtr, IntPtr>) n_GetAttributes);
			return cb_getAttributes;
		}

		static IntPtr n_GetAttributes (IntPtr jnienv, IntPtr native__this)
		{
			global::Com.Zenmefen.Navapp.ITripEvent __this = global::Java.Lang.Object.GetObject<global::Com.Zenmefen.Navapp.ITripEvent> (jnienv, native__this, JniHandleOwnership.DoNotTransfer);
			// ToLocalJniHandle yields a fresh local reference to the JSONObject, which Java
			// receives as the return value.
			return JNIEnv.ToLocalJniHandle (__this.Attributes);
		}

		IntPtr id_getAttributes;
		public global::Org.Json.JSONObject Attributes {
			get {
				// Resolved once per instance; zero means the ID has not been looked up yet.
				if (id_getAttributes == IntPtr.Zero)
					id_getAttributes = JNIEnv.GetMethodID (class_ref, "getAttributes", "()Lorg/json/JSONObject;");
				// TransferLocalRef hands the local reference from CallObjectMethod to the returned
				// wrapper, so nothing is deleted here.
				return global::Java.Lang.Object.GetObject<global::Org.Json.JSONObject> (JNIEnv.CallObjectMethod (((global::Java.Lang.Object) this).Handle, id_getAttributes), JniHandleOwnership.TransferLocalRef);
			}
		}

		static Delegate cb_getLength;
		static Delegate GetGetLengthHandler ()
		{
			if (cb_getLength == null)
				cb_getLength = JNINativeWrapper.CreateDelegate ((Func<IntPtr, IntPtr, int>) n_GetLength);
			return cb_getLength;
		}

		static int n_GetLength (IntPtr jnienv, IntPtr native__this)
		{
			global::Com.Zenmefen.Navapp.ITripEvent __this = global::Java.Lang.Object.GetObject<global::Com.Zenmefen.Navapp.ITripEvent> (jnienv, native__this, JniHandleOwnership.DoNotTransfer);
			return __this.Length;
		}

		IntPtr id_getLength;
		public int Length {
			get {
				if (id_getLength == IntPtr.Zero)
					id_getLength = JNIEnv.GetMethodID (class_ref, "getLength", "()I");
				return JNIEnv.CallIntMethod (((global::Java.Lang.Object) this).Handle, id_getLength);
			}
		}

		static Delegate cb_getOffset;
		static Delegate GetGetOffsetHandler ()
		{
			if (cb_getOffset == null)
				cb_getOffset = JNINativeWrapper.CreateDelegate ((Func<IntPtr, IntPtr, int>) n_GetOffset);
			return cb_getOffset;
		}

		static int n_GetOffset (IntPtr jnienv, IntPtr native__this)
		{
			global::Com.Zenmefen.Navapp.ITripEvent __this = global::Java.Lang.Object.GetObject<global::Com.Zenmefen.Navapp.ITripEvent> (jnienv, native__this, JniHandleOwnership.DoNotTransfer);
			return __this.Offset;
		}

		IntPtr id_getOffset;
		public int Offset {
			get {
				if (id_getOffset == IntPtr.Zero)
					id_getOffset = JNIEnv.GetMethodID (class_ref, "getOffset", "()I");
				return JNIEnv.CallIntMethod (((global::Java.Lang.Object) this).Handle, id_getOffset);
			}
		}

	}
}
