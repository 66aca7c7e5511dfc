/*
 * Exposes the Java enum TripEvent$ModifyResult to managed code: five static properties read its
 * named constants, ValueOf maps a constant name to its value, and Values returns all constants as
 * a managed array. Every static call goes through the _members table keyed by the Java class name.
 */
using System;
using Android.Runtime;
using Java.Interop;

namespace Com.Zenmefen.Navapp {
	[global::Android.Runtime.Register ("com/zenmefen/navapp/TripEvent$ModifyResult", DoNotGenerateAcw=true)]
	public sealed class TripEventModifyResult : global::Java.Lang.Enum {

		/// <summary>
		/// Shared static peer table; all field reads and static method calls below are resolved
		/// through it by name and JNI signature.
		/// </summary>
		internal static readonly JniPeerMembers _members = new XAPeerMembers ("com/zenmefen/navapp/TripEvent$ModifyResult", typeof (TripEventModifyResult));

		[Register ("INVALID_ATTRIBUTE")]
		public static global::Com.Zenmefen.Navapp.TripEventModifyResult InvalidAttribute {
			get {
				// Each read queries the Java static field again, keyed by the field name joined
				// with its type signature, and the returned local reference goes to the wrapper
				// via TransferLocalRef.
				var __v = _members.StaticFields.GetObjectValue ("INVALID_ATTRIBUTE.Lcom/zenmefen/navapp/TripEvent$ModifyResult;");
				return global::Java.Lang.Object.GetObject<global::Com.Zenmefen.Navapp.TripEventModifyResult> (__v.Handle, JniHandleOwnership.TransferLocalRef);
			}
		}

		[Register ("INVALID_URI")]
		public static global::Com.Zenmefen.Navapp.TripEventModifyResult InvalidUri {
			get {
				var __v = _members.StaticFields.GetObjectValue ("INVALID_URI.Lcom/zenmefen/navapp/TripEvent$ModifyResult;");
				return global::Java.Lang.Object.GetObject<global::Com.Zenmefen.Navapp.TripEventModifyResult> (__v.Handle, JniHandleOwnership.TransferLocalRef);
			}
		}

		[Register ("NO_ACTIVE_ROUTE")]
		public static global::Com.Zenmefen.Navapp.TripEventModifyResult NoActiveRoute {
			get {
				var __v = _members.StaticFields.GetObjectValue ("NO_ACTIVE_ROUTE.Lcom/zenmefen/navapp/TripEvent$ModifyResult;");
				return global::Java.Lang.Object.GetObject<global::Com.Zenmefen.Navapp.TripEventModifyResult> (__v.Handle, JniHandleOwnership.TransferLocalRef);
			}
		}

		[Register ("OUT_OF_RANGE")]
		public static global::Com.Zenmefen.Navapp.TripEventModifyResult OutOfRange {
			get {
				var __v = _members.StaticFields.GetObjectValue ("OUT_OF_RANGE.Lcom/zenmefen/navapp/TripEvent$ModifyResult;");
				return global::Java.Lang.Object.GetObject<global::Com.Zenmefen.Navapp.TripEventModifyResult> (__v.Handle, JniHandleOwnership.TransferLocalRef);
			}
		}

		[Register ("UNKNOWN_EVENT")]
		public static global::Com.Zenmefen.Navapp.TripEventModifyResult UnknownEvent {
			get {
				var __v = _members.StaticFields.GetObjectValue ("UNKNOWN_EVENT.Lcom/zenmefen/navapp/TripEvent$ModifyResult;");
				return global::Java.Lang.Object.GetObject<global::Com.Zenmefen.Navapp.TripEventModifyResult> (__v.Handle, JniHandleOwnership.TransferLocalRef);
			}
		}

		/// <summary>
		/// Static Java class handle; ThresholdClass below returns the same value instead of a
		/// per-instance reference.
		/// </summary>
		internal static IntPtr class_ref {
			get {
				return _members.JniPeerType.PeerReference.Handle;
			}
		}

		public override global::Java.Interop.JniPeerMembers JniPeerMembers {
			get { return _members; }
		}

		protected override IntPtr ThresholdClass {
			get { return _members.JniPeerType.PeerReference.Handle; }
		}

		protected override global::System.Type ThresholdType {
			get { return _members.ManagedPeerType; }
		}

		/// <summary>
		/// Internal, so code outside the assembly gets instances through the static properties,
		/// ValueOf and Values.
		/// </summary>
		internal TripEventModifyResult (IntPtr javaReference, JniHandleOwnership transfer) : base (javaReference, transfer) {}

		[Register ("valueOf", "(Ljava/lang/String;)Lcom/zenmefen/navapp/TripEvent$ModifyResult;", "")]
		public static unsafe global::Com.Zenmefen.Navapp.TripEventModifyResult ValueOf (string p0)
		{
			// NewString makes a local reference for the name; the finally block deletes it whether
			// valueOf returns or throws, as Java's Enum.valueOf does for a name that matches no
			// constant.
			IntPtr native_p0 = JNIEnv.NewString (p0);
			try {
				JniArgumentValue* __args = stackalloc JniArgumentValue [1];
				__args [0] = new JniArgumentValue (native_p0);
				var __rm = _members.StaticMethods.InvokeObjectMethod ("valueOf.(Ljava/lang/String;)Lcom/zenmefen/navapp/TripEvent$ModifyResult;", __args);
				// TransferLocalRef gives the returned wrapper ownership of the reference from
				// valueOf.
				return global::Java.Lang.Object.GetObject<global::Com.Zenmefen.Navapp.TripEventModifyResult> (__rm.Handle, JniHandleOwnership.TransferLocalRef);
			} finally {
				JNIEnv.DeleteLocalRef (native_p0);
			}
		}

		[Register ("values", "()[Lcom/zenmefen/navapp/TripEvent$ModifyResult;", "")]
		public static unsafe global::Com.Zenmefen.Navapp.TripEventModifyResult[] Values ()
		{
			try {
				// values() takes no arguments, so null stands in for the argument array.
				var __rm = _members.StaticMethods.InvokeObjectMethod ("values.()[Lcom/zenmefen/navapp/TripEvent$ModifyResult;", null);
				// GetArray turns the Java array into a managed TripEventModifyResult array and,
				// with TransferLocalRef, takes over the array's local reference.
				return (global::Com.Zenmefen.Navapp.TripEventModifyResult[]) JNIEnv.GetArray (__rm.Handle, JniHandleOwnership.TransferLocalRef, typeof (global::Com.Zenmefen.Navapp.TripEventModifyResult));
			} finally {
			}
		}

	}
}
