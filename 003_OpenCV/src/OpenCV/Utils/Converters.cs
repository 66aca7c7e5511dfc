using System;
using System.Collections.Generic;
using Android.Runtime;
using Java.Interop;

namespace OpenCV.Utils {

	[global::Android.Runtime.Register ("org/opencv/utils/Converters", DoNotGenerateAcw=true)]
	public partial class Converters : global::Java.Lang.Object {
		static readonly JniPeerMembers _members = new XAPeerMembers ("org/opencv/utils/Converters", typeof (Converters));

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

		protected Converters (IntPtr javaReference, JniHandleOwnership transfer) : base (javaReference, transfer)
		{
		}

		[Register ("vector_Point2f_to_Mat", "(Ljava/util/List;)Lorg/opencv/core/Mat;", "")]
		public static unsafe global::OpenCV.Core.Mat Vector_Point2f_to_Mat (global::System.Collections.Generic.IList<global::OpenCV.Core.Point> pts)
		{
			const string __id = "vector_Point2f_to_Mat.(Ljava/util/List;)Lorg/opencv/core/Mat;";
			IntPtr native_pts = global::Android.Runtime.JavaList<global::OpenCV.Core.Point>.ToLocalJniHandle (pts);
			try {
				JniArgumentValue* __args = stackalloc JniArgumentValue [1];
				__args [0] = new JniArgumentValue (native_pts);
				var __rm = _members.StaticMethods.InvokeObjectMethod (__id, __args);
				return global::Java.Lang.Object.GetObject<global::OpenCV.Core.Mat> (__rm.Handle, JniHandleOwnership.TransferLocalRef);
			} finally {
				JNIEnv.DeleteLocalRef (native_pts);
				global::System.GC.KeepAlive (pts);
			}
		}
	}
}
