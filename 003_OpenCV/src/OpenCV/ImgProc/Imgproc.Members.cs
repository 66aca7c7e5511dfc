using System;
using System.Collections.Generic;
using Android.Runtime;
using Java.Interop;

namespace OpenCV.ImgProc {

	[global::Android.Runtime.Register ("org/opencv/imgproc/Imgproc", DoNotGenerateAcw=true)]
	public partial class Imgproc {

		[Register ("ADAPTIVE_THRESH_MEAN_C")]
		public const int AdaptiveThreshMeanC = (int) 0;

		[Register ("CHAIN_APPROX_SIMPLE")]
		public const int ChainApproxSimple = (int) 2;

		[Register ("COLOR_BGR2GRAY")]
		public const int ColorBgr2gray = (int) 6;

		[Register ("RETR_LIST")]
		public const int RetrList = (int) 1;

		[Register ("THRESH_BINARY")]
		public const int ThreshBinary = (int) 0;

		internal static readonly JniPeerMembers _members = new XAPeerMembers ("org/opencv/imgproc/Imgproc", typeof (Imgproc));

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

		protected Imgproc (IntPtr javaReference, JniHandleOwnership transfer) : base (javaReference, transfer)
		{
		}

		[Register ("Canny", "(Lorg/opencv/core/Mat;Lorg/opencv/core/Mat;DDIZ)V", "")]
		public static unsafe void Canny (global::OpenCV.Core.Mat p0, global::OpenCV.Core.Mat p1, double p2, double p3, int p4, bool p5)
		{
			const string __id = "Canny.(Lorg/opencv/core/Mat;Lorg/opencv/core/Mat;DDIZ)V";
			var __args = stackalloc JniArgumentValue [6];
			__args [0] = new JniArgumentValue ((p0 == null) ? IntPtr.Zero : ((global::Java.Lang.Object) p0).Handle);
			__args [1] = new JniArgumentValue ((p1 == null) ? IntPtr.Zero : ((global::Java.Lang.Object) p1).Handle);
			__args [2] = new JniArgumentValue (p2);
			__args [3] = new JniArgumentValue (p3);
			__args [4] = new JniArgumentValue (p4);
			__args [5] = new JniArgumentValue (p5);
			_members.StaticMethods.InvokeVoidMethod (__id, __args);
		}

		[Register ("findContours", "(Lorg/opencv/core/Mat;Ljava/util/List;Lorg/opencv/core/Mat;II)V", "")]
		public static unsafe void FindContours (global::OpenCV.Core.Mat p0, IList<global::OpenCV.Core.MatOfPoint> p1, global::OpenCV.Core.Mat p2, int p3, int p4)
		{
			const string __id = "findContours.(Lorg/opencv/core/Mat;Ljava/util/List;Lorg/opencv/core/Mat;II)V";
			IntPtr native_p1 = global::Android.Runtime.JavaList<global::OpenCV.Core.MatOfPoint>.ToLocalJniHandle (p1);
			try {
				var __args = stackalloc JniArgumentValue [5];
				__args [0] = new JniArgumentValue ((p0 == null) ? IntPtr.Zero : ((global::Java.Lang.Object) p0).Handle);
				__args [1] = new JniArgumentValue (native_p1);
				__args [2] = new JniArgumentValue ((p2 == null) ? IntPtr.Zero : ((global::Java.Lang.Object) p2).Handle);
				__args [3] = new JniArgumentValue (p3);
				__args [4] = new JniArgumentValue (p4);
				_members.StaticMethods.InvokeVoidMethod (__id, __args);
			} finally {
				JNIEnv.DeleteLocalRef (native_p1);
			}
		}

		[Register ("findContours", "(Lorg/opencv/core/Mat;Ljava/util/List;Lorg/opencv/core/Mat;IILorg/opencv/core/Point;)V", "")]
		public static unsafe void FindContours (global::OpenCV.Core.Mat p0, IList<global::OpenCV.Core.MatOfPoint> p1, global::OpenCV.Core.Mat p2, int p3, int p4, global::OpenCV.Core.Point p5)
		{
			const string __id = "findContours.(Lorg/opencv/core/Mat;Ljava/util/List;Lorg/opencv/core/Mat;IILorg/opencv/core/Point;)V";
			IntPtr native_p1 = global::Android.Runtime.JavaList<global::OpenCV.Core.MatOfPoint>.ToLocalJniHandle (p1);
			try {
				var __args = stackalloc JniArgumentValue [6];
				__args [0] = new JniArgumentValue ((p0 == null) ? IntPtr.Zero : ((global::Java.Lang.Object) p0).Handle);
				__args [1] = new JniArgumentValue (native_p1);
				__args [2] = new JniArgumentValue ((p2 == null) ? IntPtr.Zero : ((global::Java.Lang.Object) p2).Handle);
				__args [3] = new JniArgumentValue (p3);
				__args [4] = new JniArgumentValue (p4);
				__args [5] = new JniArgumentValue ((p5 == null) ? IntPtr.Zero : ((global::Java.Lang.Object) p5).Handle);
				_members.StaticMethods.InvokeVoidMethod (__id, __args);
			} finally {
				JNIEnv.DeleteLocalRef (native_p1);
			}
		}

		[Register ("getPerspectiveTransform", "(Lorg/opencv/core/Mat;Lorg/opencv/core/Mat;)Lorg/opencv/core/Mat;", "")]
		public static unsafe global::OpenCV.Core.Mat GetPerspectiveTransform (global::OpenCV.Core.Mat p0, global::OpenCV.Core.Mat p1)
		{
			const string __id = "getPerspectiveTransform.(Lorg/opencv/core/Mat;Lorg/opencv/core/Mat;)Lorg/opencv/core/Mat;";
			var __args = stackalloc JniArgumentValue [2];
			__args [0] = new JniArgumentValue ((p0 == null) ? IntPtr.Zero : ((global::Java.Lang.Object) p0).Handle);
			__args [1] = new JniArgumentValue ((p1 == null) ? IntPtr.Zero : ((global::Java.Lang.Object) p1).Handle);
			var __rm = _members.StaticMethods.InvokeObjectMethod (__id, __args);
			return global::Java.Lang.Object.GetObject<global::OpenCV.Core.Mat> (__rm.Handle, JniHandleOwnership.TransferLocalRef);
		}

		[Register ("isContourConvex", "(Lorg/opencv/core/MatOfPoint;)Z", "")]
		public static unsafe bool IsContourConvex (global::OpenCV.Core.MatOfPoint p0)
		{
			const string __id = "isContourConvex.(Lorg/opencv/core/MatOfPoint;)Z";
			var __args = stackalloc JniArgumentValue [1];
			__args [0] = new JniArgumentValue ((p0 == null) ? IntPtr.Zero : ((global::Java.Lang.Object) p0).Handle);
			var __rm = _members.StaticMethods.InvokeBooleanMethod (__id, __args);
			return __rm;
		}

		[Register ("medianBlur", "(Lorg/opencv/core/Mat;Lorg/opencv/core/Mat;I)V", "")]
		public static unsafe void MedianBlur (global::OpenCV.Core.Mat p0, global::OpenCV.Core.Mat p1, int p2)
		{
			const string __id = "medianBlur.(Lorg/opencv/core/Mat;Lorg/opencv/core/Mat;I)V";
			var __args = stackalloc JniArgumentValue [3];
			__args [0] = new JniArgumentValue ((p0 == null) ? IntPtr.Zero : ((global::Java.Lang.Object) p0).Handle);
			__args [1] = new JniArgumentValue ((p1 == null) ? IntPtr.Zero : ((global::Java.Lang.Object) p1).Handle);
			__args [2] = new JniArgumentValue (p2);
			_members.StaticMethods.InvokeVoidMethod (__id, __args);
		}

		[Register ("resize", "(Lorg/opencv/core/Mat;Lorg/opencv/core/Mat;Lorg/opencv/core/Size;)V", "")]
		public static unsafe void Resize (global::OpenCV.Core.Mat p0, global::OpenCV.Core.Mat p1, global::OpenCV.Core.Size p2)
		{
			const string __id = "resize.(Lorg/opencv/core/Mat;Lorg/opencv/core/Mat;Lorg/opencv/core/Size;)V";
			var __args = stackalloc JniArgumentValue [3];
			__args [0] = new JniArgumentValue ((p0 == null) ? IntPtr.Zero : ((global::Java.Lang.Object) p0).Handle);
			__args [1] = new JniArgumentValue ((p1 == null) ? IntPtr.Zero : ((global::Java.Lang.Object) p1).Handle);
			__args [2] = new JniArgumentValue ((p2 == null) ? IntPtr.Zero : ((global::Java.Lang.Object) p2).Handle);
			_members.StaticMethods.InvokeVoidMethod (__id, __args);
		}

		[Register ("resize", "(Lorg/opencv/core/Mat;Lorg/opencv/core/Mat;Lorg/opencv/core/Size;DDI)V", "")]
		public static unsafe void Resize (global::OpenCV.Core.Mat p0, global::OpenCV.Core.Mat p1, global::OpenCV.Core.Size p2, double p3, double p4, int p5)
		{
			const string __id = "resize.(Lorg/opencv/core/Mat;Lorg/opencv/core/Mat;Lorg/opencv/core/Size;DDI)V";
			var __args = stackalloc JniArgumentValue [6];
			__args [0] = new JniArgumentValue ((p0 == null) ? IntPtr.Zero : ((global::Java.Lang.Object) p0).Handle);
			__args [1] = new JniArgumentValue ((p1 == null) ? IntPtr.Zero : ((global::Java.Lang.Object) p1).Handle);
			__args [2] = new JniArgumentValue ((p2 == null) ? IntPtr.Zero : ((global::Java.Lang.Object) p2).Handle);
			__args [3] = new JniArgumentValue (p3);
			__args [4] = new JniArgumentValue (p4);
			__args [5] = new JniArgumentValue (p5);
			_members.StaticMethods.InvokeVoidMethod (__id, __args);
		}

		[Register ("warpPerspective", "(Lorg/opencv/core/Mat;Lorg/opencv/core/Mat;Lorg/opencv/core/Mat;Lorg/opencv/core/Size;)V", "")]
		public static unsafe void WarpPerspective (global::OpenCV.Core.Mat p0, global::OpenCV.Core.Mat p1, global::OpenCV.Core.Mat p2, global::OpenCV.Core.Size p3)
		{
			const string __id = "warpPerspective.(Lorg/opencv/core/Mat;Lorg/opencv/core/Mat;Lorg/opencv/core/Mat;Lorg/opencv/core/Size;)V";
			var __args = stackalloc JniArgumentValue [4];
			__args [0] = new JniArgumentValue ((p0 == null) ? IntPtr.Zero : ((global::Java.Lang.Object) p0).Handle);
			__args [1] = new JniArgumentValue ((p1 == null) ? IntPtr.Zero : ((global::Java.Lang.Object) p1).Handle);
			__args [2] = new JniArgumentValue ((p2 == null) ? IntPtr.Zero : ((global::Java.Lang.Object) p2).Handle);
			__args [3] = new JniArgumentValue ((p3 == null) ? IntPtr.Zero : ((global::Java.Lang.Object) p3).Handle);
			_members.StaticMethods.InvokeVoidMethod (__id, __args);
		}
	}
}
