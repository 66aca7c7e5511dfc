/*
 * Lets managed code call a Java listener that is told, by one boolean, about a request to change a
 * restricted vehicle profile property, and lets Java reach a managed implementation of that
 * listener. The constructor validates the handle against the listener interface and then keeps a
 * global reference to the object's concrete class. The one method resolves its ID against that
 * class on first use, and Dispose releases the class reference.
 */
using System;
using Java.Interop;
using Android.Runtime;

namespace Com.Zenmefen.Navapp
{
	/// <summary>
	/// Provides notification of a request to alter a hard modification restricted property of the vehicle profile.
	/// </summary>
	[Register("com/zenmefen/navapp/VehicleProfileModificationRestrictedListener", DoNotGenerateAcw = true)]
	internal class IVehicleProfileModificationRestrictedListenerInvoker : Java.Lang.Object, IVehicleProfileModificationRestrictedListener
	{
		internal static readonly JniPeerMembers _members = new XAPeerMembers("com/zenmefen/navapp/VehicleProfileModificationRestrictedListener", typeof(IVehicleProfileModificationRestrictedListenerInvoker));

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
		/// Global reference to the wrapped object's concrete class; the method ID lookup depends on
		/// it, so it is valid only between the constructor and Dispose.
		/// </summary>
		IntPtr class_ref;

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
		/// Zeroing after the delete keeps a repeated Dispose from deleting the same global
		/// reference twice.
		/// </summary>
		protected override void Dispose(bool disposing) {
			if (class_ref != IntPtr.Zero)
				JNIEnv.DeleteGlobalRef(class_ref);
			class_ref = IntPtr.Zero;
			base.Dispose(disposing);
		}

		public static IVehicleProfileModificationRestrictedListener GetObject(IntPtr handle, JniHandleOwnership transfer)
		{
			return Java.Lang.Object.GetObject<IVehicleProfileModificationRestrictedListener>(handle, transfer);
		}

		static IntPtr Validate(IntPtr handle)
		{
			if(!JNIEnv.IsInstanceOf(handle, java_class_ref))
			{
				throw new InvalidCastException(string.Format("Unable to convert instance of type '{0}' to type '{1}'.", JNIEnv.GetClassNameFromInstance(handle), "com.zenmefen.navapp.VehicleProfileModificationRestrictedListener"));
			}
			return handle;
		}

		/// <summary>
		/// Validate runs before the base constructor, so a handle that is not this listener type
		/// throws InvalidCastException before the class reference is taken.
		/// </summary>
		public IVehicleProfileModificationRestrictedListenerInvoker(IntPtr handle, JniHandleOwnership transfer) : base(Validate(handle), transfer)
		{
			IntPtr local_ref = JNIEnv.GetObjectClass(((IJavaObject) this).Handle);
			this.class_ref = JNIEnv.NewGlobalRef(local_ref);
			JNIEnv.DeleteLocalRef(local_ref);
		}

		static Delegate cb_onVehicleProfileModificationRestricted_Z;

		static Delegate GetOnVehicleProfileModificationRestricted_ZHandler()
		{
			if (cb_onVehicleProfileModificationRestricted_Z == null)
				cb_onVehicleProfileModificationRestricted_Z = JNINativeWrapper.CreateDelegate((Action<IntPtr, IntPtr, bool>) n_OnVehicleProfileModificationRestricted_Z);
			return cb_onVehicleProfileModificationRestricted_Z;
		}

		/// <summary>
		/// Entry point from Java with the JNI boolean already converted to bool; the peer is found
		/// without taking the caller's reference and the flag is passed on unchanged.
		/// </summary>
		static void n_OnVehicleProfileModificationRestricted_Z(IntPtr jnienv, IntPtr native__this, bool p0)
		{
			IVehicleProfileModificationRestrictedListener __this = Java.Lang.Object.GetObject<IVehicleProfileModificationRestrictedListener>(jnienv, native__this, JniHandleOwnership.DoNotTransfer);
			__this.OnVehicleProfileModificationRestricted(p0);
		}

		IntPtr id_onVehicleProfileModificationRestricted_Z;

		/// <summary>
		/// Packs the flag into one stack-allocated JValue to match the (Z)V signature, one boolean
		/// in and nothing returned; the method ID is cached after the first lookup.
		/// </summary>
		public unsafe void OnVehicleProfileModificationRestricted(bool p0)
		{
			if (id_onVehicleProfileModificationRestricted_Z == IntPtr.Zero)
				id_onVehicleProfileModificationRestricted_Z = JNIEnv.GetMethodID(class_ref, "onVehicleProfileModificationRestricted", "(Z)V");
			JValue* __args = stackalloc JValue[1];
			__args[0] = new JValue(p0);
			JNIEnv.CallVoidMethod(((IJavaObject) this).Handle, id_onVehicleProfileModificationRestricted_Z, __args);
		}
		#endregion
	}
}
