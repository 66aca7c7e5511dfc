using System;
using System.Collections.Generic;
using Android.Runtime;
using Java.Interop;

namespace OpenCV.Android {

	[global::Android.Runtime.Register ("org/opencv/android/CameraBridgeViewBase", DoNotGenerateAcw=true)]
	public abstract partial class CameraBridgeViewBase : global::Android.Views.SurfaceView {
		static readonly JniPeerMembers _members = new XAPeerMembers ("org/opencv/android/CameraBridgeViewBase", typeof (CameraBridgeViewBase));

		internal static IntPtr class_ref {
			get { return _members.JniPeerType.PeerReference.Handle; }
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

		protected CameraBridgeViewBase (IntPtr javaReference, JniHandleOwnership transfer) : base (javaReference, transfer)
		{
		}
	}
}
