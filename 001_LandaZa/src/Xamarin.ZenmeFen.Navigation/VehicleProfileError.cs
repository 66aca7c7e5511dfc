/*
 * Wraps a Java enum of vehicle-profile error codes as a managed class. Each static property reads
 * one enum constant from the Java class's static fields through the shared _members and wraps the
 * returned reference. ValueOf and Values call the enum's static valueOf and values methods.
 * Instances come only from these paths, through the internal handle constructor.
 */
using System;
using Android.Runtime;
using Java.Interop;

namespace Com.Zenmefen.Navapp
{
    // Metadata.xml XPath class reference: path="/api/package[@name='com.zenmefen.navapp']/class[@name='VehicleProfile.Error']"
    [global::Android.Runtime.Register("com/zenmefen/navapp/VehicleProfile$Error", DoNotGenerateAcw = true)]
    public sealed partial class VehicleProfileError : global::Java.Lang.Enum
    {
        // Metadata.xml XPath field reference: path="/api/package[@name='com.zenmefen.navapp']/class[@name='VehicleProfile.Error']/field[@name='INVALID_VALUE']"
        [Register("INVALID_VALUE")]
        public static global::Com.Zenmefen.Navapp.VehicleProfileError InvalidValue
        {
            get
            {
                // Each read performs a JNI static field get. The key joins the field name and its
                // type descriptor, and TransferLocalRef gives the returned local reference to the
                // wrapper so it is not left behind.
                return global::Java.Lang.Object.GetObject<global::Com.Zenmefen.Navapp.VehicleProfileError>(_members.StaticFields.GetObjectValue("INVALID_VALUE.Lcom/zenmefen/navapp/VehicleProfile$Error;").Handle, JniHandleOwnership.TransferLocalRef);
            }
        }

        // Metadata.xml XPath field reference: path="/api/package[@name='com.zenmefen.navapp']/class[@name='VehicleProfile.Error']/field[@name='PROFILE_OK']"
        [Register("PROFILE_OK")]
        public static global::Com.Zenmefen.Navapp.VehicleProfileError ProfileOk
        {
            get
            {
                // Same lookup as InvalidValue; only the field name in the key differs.
                return global::Java.Lang.Object.GetObject<global::Com.Zenmefen.Navapp.VehicleProfileError>(_members.StaticFields.GetObjectValue("PROFILE_OK.Lcom/zenmefen/navapp/VehicleProfile$Error;").Handle, JniHandleOwnership.TransferLocalRef);
            }
        }

        // Metadata.xml XPath field reference: path="/api/package[@name='com.zenmefen.navapp']/class[@name='VehicleProfile.Error']/field[@name='UNKNOWN_ENGINE_TYPE']"
        [Register("UNKNOWN_ENGINE_TYPE")]
        public static global::Com.Zenmefen.Navapp.VehicleProfileError UnknownEngineType
        {
            get
            {
                // Same pattern again, so a constant added to the Java enum needs its own property
                // with a matching key to be reachable here.
                return global::Java.Lang.Object.GetObject<global::Com.Zenmefen.Navapp.VehicleProfileError>(_members.StaticFields.GetObjectValue("UNKNOWN_ENGINE_TYPE.Lcom/zenmefen/navapp/VehicleProfile$Error;").Handle, JniHandleOwnership.TransferLocalRef);
            }
        }

        // Metadata.xml XPath field reference: path="/api/package[@name='com.zenmefen.navapp']/class[@name='VehicleProfile.Error']/field[@name='UNKNOWN_ERROR']"
        [Register("UNKNOWN_ERROR")]
        public static global::Com.Zenmefen.Navapp.VehicleProfileError UnknownError
        {
            get
            {
                return global::Java.Lang.Object.GetObject<global::Com.Zenmefen.Navapp.VehicleProfileError>(_members.StaticFields.GetObjectValue("UNKNOWN_ERROR.Lcom/zenmefen/navapp/VehicleProfile$Error;").Handle, JniHandleOwnership.TransferLocalRef);
            }
        }

        // Metadata.xml XPath field reference: path="/api/package[@name='com.zenmefen.navapp']/class[@name='VehicleProfile.Error']/field[@name='UNKNOWN_FUEL_TYPE']"
        [Register("UNKNOWN_FUEL_TYPE")]
        public static global::Com.Zenmefen.Navapp.VehicleProfileError UnknownFuelType
        {
            get
            {
                return global::Java.Lang.Object.GetObject<global::Com.Zenmefen.Navapp.VehicleProfileError>(_members.StaticFields.GetObjectValue("UNKNOWN_FUEL_TYPE.Lcom/zenmefen/navapp/VehicleProfile$Error;").Handle, JniHandleOwnership.TransferLocalRef);
            }
        }

        // Metadata.xml XPath field reference: path="/api/package[@name='com.zenmefen.navapp']/class[@name='VehicleProfile.Error']/field[@name='UNKNOWN_HAZMAT_CATEGORY']"
        [Register("UNKNOWN_HAZMAT_CATEGORY")]
        public static global::Com.Zenmefen.Navapp.VehicleProfileError UnknownHazmatCategory
        {
            get
            {
                return global::Java.Lang.Object.GetObject<global::Com.Zenmefen.Navapp.VehicleProfileError>(_members.StaticFields.GetObjectValue("UNKNOWN_HAZMAT_CATEGORY.Lcom/zenmefen/navapp/VehicleProfile$Error;").Handle, JniHandleOwnership.TransferLocalRef);
            }
        }

        // Metadata.xml XPath field reference: path="/api/package[@name='com.zenmefen.navapp']/class[@name='VehicleProfile.Error']/field[@name='UNKNOWN_VEHICLE_TYPE']"
        [Register("UNKNOWN_VEHICLE_TYPE")]
        public static global::Com.Zenmefen.Navapp.VehicleProfileError UnknownVehicleType
        {
            get
            {
                return global::Java.Lang.Object.GetObject<global::Com.Zenmefen.Navapp.VehicleProfileError> (_members.StaticFields.GetObjectValue ("UNKNOWN_VEHICLE_TYPE.Lcom/zenmefen/navapp/VehicleProfile$Error;").Handle, JniHandleOwnership.TransferLocalRef);
            }
        }

				/// <summary>
				/// Hides the inherited class_ref with the enum's class from the peer metadata; the
				/// value is static because all constants share that one Java class.
				/// </summary>
				internal static new IntPtr  class_ref {
			get {
				return _members.JniPeerType.PeerReference.Handle;
			}
		}
		
		public override global::Java.Interop.JniPeerMembers JniPeerMembers {
			get { return _members; }
		}
		
		protected override IntPtr ThresholdClass {
			// Unlike the listener invokers, this uses the fixed enum class from _members instead
			// of a per-instance global reference, so there is nothing extra to free on Dispose.
			get { return _members.JniPeerType.PeerReference.Handle; }
		}
		
		protected override global::System.Type ThresholdType {
			get { return _members.ManagedPeerType; }
		}

		/// <summary>
		/// Binds the Java enum type name to this managed type; the properties and static methods
		/// above all resolve their fields and methods through it.
		/// </summary>
		internal static readonly JniPeerMembers _members = new XAPeerMembers ("com/zenmefen/navapp/VehicleProfile$Error", typeof (VehicleProfileError));
		
		/// <summary>
		/// Internal, so code outside the assembly cannot wrap arbitrary handles as error values;
		/// GetObject uses it to build wrappers.
		/// </summary>
		internal VehicleProfileError (IntPtr javaReference, JniHandleOwnership transfer) : base (javaReference, transfer) {}

		// Metadata.xml XPath method reference: path="/api/package[@name='com.zenmefen.navapp']/class[@name='VehicleProfile.Error']/method[@name='valueOf' and count(parameter)=1 and parameter[1][@type='java.lang.String']]"
		[Register("valueOf", "(Ljava/lang/String;)Lcom/zenmefen/navapp/VehicleProfile$Error;", "")]
		public static unsafe global::Com.Zenmefen.Navapp.VehicleProfileError ValueOf (string? p0)
		{
			// NewString creates a local Java string reference that must be deleted by hand, which
			// the finally block below ensures.
			IntPtr native_p0 = JNIEnv.NewString (p0);
			try {
				JniArgumentValue* __args = stackalloc JniArgumentValue [1];
				__args [0] = new JniArgumentValue (native_p0);
				// For example, ValueOf("PROFILE_OK") returns the same Java constant that ProfileOk
				// reads. Java's valueOf throws for a name that matches no constant; that surfaces
				// here as an exception, and the finally still frees the string.
				var __rm = _members.StaticMethods.InvokeObjectMethod ("valueOf.(Ljava/lang/String;)Lcom/zenmefen/navapp/VehicleProfile$Error;", __args);
				return global::Java.Lang.Object.GetObject<global::Com.Zenmefen.Navapp.VehicleProfileError> (__rm.Handle, JniHandleOwnership.TransferLocalRef);
			} finally {
				// Runs on both success and failure, so the temporary string reference is never
				// leaked.
				JNIEnv.DeleteLocalRef (native_p0);
			}
		}

		// Metadata.xml XPath method reference: path="/api/package[@name='com.zenmefen.navapp']/class[@name='VehicleProfile.Error']/method[@name='values' and count(parameter)=0]"
		[Register("values", "()[Lcom/zenmefen/navapp/VehicleProfile$Error;", "")]
		public static unsafe global::Com.Zenmefen.Navapp.VehicleProfileError[] Values ()
		{
			try {
				// No arguments, so null is passed as the argument array.
				var __rm = _members.StaticMethods.InvokeObjectMethod ("values.()[Lcom/zenmefen/navapp/VehicleProfile$Error;", null);
				// GetArray builds a managed array of wrappers from the returned Java array, taking
				// ownership of the array's local reference.
				return (global::Com.Zenmefen.Navapp.VehicleProfileError[]) JNIEnv.GetArray (__rm.Handle, JniHandleOwnership.TransferLocalRef, typeof (global::Com.Zenmefen.Navapp.VehicleProfileError));
			} finally {
			}
		}

	}
}
