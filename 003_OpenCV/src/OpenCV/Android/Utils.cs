using System;
using System.Collections.Generic;
using Android.Runtime;
using Java.Interop;

namespace OpenCV.Android {

	[global::Android.Runtime.Register ("org/opencv/android/Utils", DoNotGenerateAcw=true)]
	public partial class Utils : global::Java.Lang.Object {
		static readonly JniPeerMembers _members = new XAPeerMembers ("org/opencv/android/Utils", typeof (Utils));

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

		protected Utils (IntPtr javaReference, JniHandleOwnership transfer) : base (javaReference, transfer)
		{
		}

		[Register ("bitmapToMat", "(Landroid/graphics/Bitmap;Lorg/opencv/core/Mat;)V", "")]
		public static unsafe void BitmapToMat (global::Android.Graphics.Bitmap bmp, global::OpenCV.Core.Mat mat)
		{
			const string __id = "bitmapToMat.(Landroid/graphics/Bitmap;Lorg/opencv/core/Mat;)V";
			try {
				JniArgumentValue* __args = stackalloc JniArgumentValue [2];
				__args [0] = new JniArgumentValue ((bmp == null) ? IntPtr.Zero : ((global::Java.Lang.Object) bmp).Handle);
				__args [1] = new JniArgumentValue ((mat == null) ? IntPtr.Zero : ((global::Java.Lang.Object) mat).Handle);
				_members.StaticMethods.InvokeVoidMethod (__id, __args);
			} finally {
				global::System.GC.KeepAlive (bmp);
				global::System.GC.KeepAlive (mat);
			}
		}
	}
}
