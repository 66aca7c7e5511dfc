using System;
using Android.Runtime;
using Java.Interop;

namespace Com.Zenmefen.Navapp {
	// Metadata.xml XPath class reference: path="/api/package[@name='com.zenmefen.navapp']/class[@name='Trip.PlanResult']"
	[global::Android.Runtime.Register ("com/zenmefen/navapp/Trip$PlanResult", DoNotGenerateAcw=true)]
	public sealed class TripPlanResult : global::Java.Lang.Enum {
		internal static readonly JniPeerMembers _members = new XAPeerMembers ("com/zenmefen/navapp/Trip$PlanResult", typeof (TripPlanResult));

		public override global::Java.Interop.JniPeerMembers JniPeerMembers {
			get { return _members; }
		}

		internal TripPlanResult (IntPtr javaReference, JniHandleOwnership transfer) : base (javaReference, transfer) {}
	}

	// Metadata.xml XPath class reference: path="/api/package[@name='com.zenmefen.navapp']/class[@name='Trip.RequestError']"
	[global::Android.Runtime.Register ("com/zenmefen/navapp/Trip$RequestError", DoNotGenerateAcw=true)]
	public sealed class TripRequestError : global::Java.Lang.Enum {
		internal static readonly JniPeerMembers _members = new XAPeerMembers ("com/zenmefen/navapp/Trip$RequestError", typeof (TripRequestError));

		public override global::Java.Interop.JniPeerMembers JniPeerMembers {
			get { return _members; }
		}

		internal TripRequestError (IntPtr javaReference, JniHandleOwnership transfer) : base (javaReference, transfer) {}
	}

	// Metadata.xml XPath class reference: path="/api/package[@name='com.zenmefen.navapp']/class[@name='Trip.SpeedLimitResult']"
	[global::Android.Runtime.Register ("com/zenmefen/navapp/Trip$SpeedLimitResult", DoNotGenerateAcw=true)]
	public sealed class TripSpeedLimitResult : global::Java.Lang.Enum {
		internal static readonly JniPeerMembers _members = new XAPeerMembers ("com/zenmefen/navapp/Trip$SpeedLimitResult", typeof (TripSpeedLimitResult));

		public override global::Java.Interop.JniPeerMembers JniPeerMembers {
			get { return _members; }
		}

		internal TripSpeedLimitResult (IntPtr javaReference, JniHandleOwnership transfer) : base (javaReference, transfer) {}
	}

	// Metadata.xml XPath class reference: path="/api/package[@name='com.zenmefen.navapp']/class[@name='Trip.SpeedShieldLuminance']"
	[global::Android.Runtime.Register ("com/zenmefen/navapp/Trip$SpeedShieldLuminance", DoNotGenerateAcw=true)]
	public sealed class TripSpeedShieldLuminance : global::Java.Lang.Enum {
		internal static readonly JniPeerMembers _members = new XAPeerMembers ("com/zenmefen/navapp/Trip$SpeedShieldLuminance", typeof (TripSpeedShieldLuminance));

		public override global::Java.Interop.JniPeerMembers JniPeerMembers {
			get { return _members; }
		}

		internal TripSpeedShieldLuminance (IntPtr javaReference, JniHandleOwnership transfer) : base (javaReference, transfer) {}
	}

	// Metadata.xml XPath class reference: path="/api/package[@name='com.zenmefen.navapp']/class[@name='Trip.SpeedShieldShape']"
	[global::Android.Runtime.Register ("com/zenmefen/navapp/Trip$SpeedShieldShape", DoNotGenerateAcw=true)]
	public sealed class TripSpeedShieldShape : global::Java.Lang.Enum {
		internal static readonly JniPeerMembers _members = new XAPeerMembers ("com/zenmefen/navapp/Trip$SpeedShieldShape", typeof (TripSpeedShieldShape));

		public override global::Java.Interop.JniPeerMembers JniPeerMembers {
			get { return _members; }
		}

		internal TripSpeedShieldShape (IntPtr javaReference, JniHandleOwnership transfer) : base (javaReference, transfer) {}
	}
}
