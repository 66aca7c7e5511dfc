using System;
using System.Collections.Generic;
using Android.Runtime;
using Java.Interop;

namespace OpenCV.Android {

	[global::Android.Runtime.Register ("org/opencv/android/OpenCVLoader", DoNotGenerateAcw=true)]
	public partial class OpenCVLoader : global::Java.Lang.Object {
		static readonly JniPeerMembers _members = new XAPeerMembers ("org/opencv/android/OpenCVLoader", typeof (OpenCVLoader));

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

		protected OpenCVLoader (IntPtr javaReference, JniHandleOwnership transfer) : base (javaReference, transfer)
		{
		}

		[Register ("initDebug", "()Z", "")]
		public static unsafe bool InitDebug ()
		{
			const string __id = "initDebug.()Z";
			try {
				var __rm = _members.StaticMethods.InvokeBooleanMethod (__id, null);
				return __rm;
			} finally {
			}
		}
	}
}
