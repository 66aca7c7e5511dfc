using System;
using System.Collections.Generic;
using Android.Runtime;
using Java.Interop;
using OpenCV.Core;

namespace OpenCV.ImgProc
{
    public partial class Imgproc : Java.Lang.Object
    {
        [Register("accumulateWeighted", "(Lorg/opencv/core/Mat;Lorg/opencv/core/Mat;DLorg/opencv/core/Mat;)V", "")]
        public unsafe static void AccumulateWeighted(Mat p0, Mat p1, double p2, Mat p3)
        {
            JniArgumentValue* j = stackalloc JniArgumentValue[4];
            j[0] = new JniArgumentValue((p0 == null) ? IntPtr.Zero : p0.Handle);
            j[1] = new JniArgumentValue((p1 == null) ? IntPtr.Zero : p1.Handle);
            j[2] = new JniArgumentValue(p2);
            j[3] = new JniArgumentValue((p3 == null) ? IntPtr.Zero : p3.Handle);
            _members.StaticMethods.InvokeVoidMethod("accumulateWeighted.(Lorg/opencv/core/Mat;Lorg/opencv/core/Mat;DLorg/opencv/core/Mat;)V", j);
        }

        [Register("adaptiveThreshold", "(Lorg/opencv/core/Mat;Lorg/opencv/core/Mat;DIIID)V", "")]
        public unsafe static void AdaptiveThreshold(Mat p0, Mat p1, double p2, int p3, int p4, int p5, double p6)
        {
            JniArgumentValue* j = stackalloc JniArgumentValue[7];
            j[0] = new JniArgumentValue((p0 == null) ? IntPtr.Zero : p0.Handle);
            j[1] = new JniArgumentValue((p1 == null) ? IntPtr.Zero : p1.Handle);
            j[2] = new JniArgumentValue(p2);
            j[3] = new JniArgumentValue(p3);
            j[4] = new JniArgumentValue(p4);
            j[5] = new JniArgumentValue(p5);
            j[6] = new JniArgumentValue(p6);
            _members.StaticMethods.InvokeVoidMethod("adaptiveThreshold.(Lorg/opencv/core/Mat;Lorg/opencv/core/Mat;DIIID)V", j);
        }

        [Register("applyColorMap", "(Lorg/opencv/core/Mat;Lorg/opencv/core/Mat;I)V", "")]
        public unsafe static void ApplyColorMap(Mat p0, Mat p1, int p2)
        {
            JniArgumentValue* j = stackalloc JniArgumentValue[3];
            j[0] = new JniArgumentValue((p0 == null) ? IntPtr.Zero : p0.Handle);
            j[1] = new JniArgumentValue((p1 == null) ? IntPtr.Zero : p1.Handle);
            j[2] = new JniArgumentValue(p2);
            _members.StaticMethods.InvokeVoidMethod("applyColorMap.(Lorg/opencv/core/Mat;Lorg/opencv/core/Mat;I)V", j);
        }

        [Register("approxPolyDP", "(Lorg/opencv/core/MatOfPoint2f;Lorg/opencv/core/MatOfPoint2f;DZ)V", "")]
        public unsafe static void ApproxPolyDP(MatOfPoint2f p0, MatOfPoint2f p1, double p2, bool p3)
        {
            JniArgumentValue* j = stackalloc JniArgumentValue[4];
            j[0] = new JniArgumentValue((p0 == null) ? IntPtr.Zero : p0.Handle);
            j[1] = new JniArgumentValue((p1 == null) ? IntPtr.Zero : p1.Handle);
            j[2] = new JniArgumentValue(p2);
            j[3] = new JniArgumentValue(p3);
            _members.StaticMethods.InvokeVoidMethod("approxPolyDP.(Lorg/opencv/core/MatOfPoint2f;Lorg/opencv/core/MatOfPoint2f;DZ)V", j);
        }

        [Register("arcLength", "(Lorg/opencv/core/MatOfPoint2f;Z)D", "")]
        public unsafe static double ArcLength(MatOfPoint2f p0, bool p1)
        {
            JniArgumentValue* j = stackalloc JniArgumentValue[2];
            j[0] = new JniArgumentValue((p0 == null) ? IntPtr.Zero : p0.Handle);
            j[1] = new JniArgumentValue(p1);
            return _members.StaticMethods.InvokeDoubleMethod("arcLength.(Lorg/opencv/core/MatOfPoint2f;Z)D", j);
        }

        [Register("arrowedLine", "(Lorg/opencv/core/Mat;Lorg/opencv/core/Point;Lorg/opencv/core/Point;Lorg/opencv/core/Scalar;)V", "")]
        public unsafe static void ArrowedLine(Mat p0, Point p1, Point p2, Scalar p3)
        {
            JniArgumentValue* j = stackalloc JniArgumentValue[4];
            j[0] = new JniArgumentValue((p0 == null) ? IntPtr.Zero : p0.Handle);
            j[1] = new JniArgumentValue((p1 == null) ? IntPtr.Zero : p1.Handle);
            j[2] = new JniArgumentValue((p2 == null) ? IntPtr.Zero : p2.Handle);
            j[3] = new JniArgumentValue((p3 == null) ? IntPtr.Zero : p3.Handle);
            _members.StaticMethods.InvokeVoidMethod("arrowedLine.(Lorg/opencv/core/Mat;Lorg/opencv/core/Point;Lorg/opencv/core/Point;Lorg/opencv/core/Scalar;)V", j);
        }

        [Register("arrowedLine", "(Lorg/opencv/core/Mat;Lorg/opencv/core/Point;Lorg/opencv/core/Point;Lorg/opencv/core/Scalar;IIID)V", "")]
        public unsafe static void ArrowedLine(Mat p0, Point p1, Point p2, Scalar p3, int p4, int p5, int p6, double p7)
        {
            JniArgumentValue* j = stackalloc JniArgumentValue[8];
            j[0] = new JniArgumentValue((p0 == null) ? IntPtr.Zero : p0.Handle);
            j[1] = new JniArgumentValue((p1 == null) ? IntPtr.Zero : p1.Handle);
            j[2] = new JniArgumentValue((p2 == null) ? IntPtr.Zero : p2.Handle);
            j[3] = new JniArgumentValue((p3 == null) ? IntPtr.Zero : p3.Handle);
            j[4] = new JniArgumentValue(p4);
            j[5] = new JniArgumentValue(p5);
            j[6] = new JniArgumentValue(p6);
            j[7] = new JniArgumentValue(p7);
            _members.StaticMethods.InvokeVoidMethod("arrowedLine.(Lorg/opencv/core/Mat;Lorg/opencv/core/Point;Lorg/opencv/core/Point;Lorg/opencv/core/Scalar;IIID)V", j);
        }

        [Register("bilateralFilter", "(Lorg/opencv/core/Mat;Lorg/opencv/core/Mat;IDD)V", "")]
        public unsafe static void BilateralFilter(Mat p0, Mat p1, int p2, double p3, double p4)
        {
            JniArgumentValue* j = stackalloc JniArgumentValue[5];
            j[0] = new JniArgumentValue((p0 == null) ? IntPtr.Zero : p0.Handle);
            j[1] = new JniArgumentValue((p1 == null) ? IntPtr.Zero : p1.Handle);
            j[2] = new JniArgumentValue(p2);
            j[3] = new JniArgumentValue(p3);
            j[4] = new JniArgumentValue(p4);
            _members.StaticMethods.InvokeVoidMethod("bilateralFilter.(Lorg/opencv/core/Mat;Lorg/opencv/core/Mat;IDD)V", j);
        }

        [Register("bilateralFilter", "(Lorg/opencv/core/Mat;Lorg/opencv/core/Mat;IDDI)V", "")]
        public unsafe static void BilateralFilter(Mat p0, Mat p1, int p2, double p3, double p4, int p5)
        {
            JniArgumentValue* j = stackalloc JniArgumentValue[6];
            j[0] = new JniArgumentValue((p0 == null) ? IntPtr.Zero : p0.Handle);
            j[1] = new JniArgumentValue((p1 == null) ? IntPtr.Zero : p1.Handle);
            j[2] = new JniArgumentValue(p2);
            j[3] = new JniArgumentValue(p3);
            j[4] = new JniArgumentValue(p4);
            j[5] = new JniArgumentValue(p5);
            _members.StaticMethods.InvokeVoidMethod("bilateralFilter.(Lorg/opencv/core/Mat;Lorg/opencv/core/Mat;IDDI)V", j);
        }

        [Register("blur", "(Lorg/opencv/core/Mat;Lorg/opencv/core/Mat;Lorg/opencv/core/Size;)V", "")]
        public unsafe static void Blur(Mat p0, Mat p1, global::OpenCV.Core.Size p2)
        {
            JniArgumentValue* j = stackalloc JniArgumentValue[3];
            j[0] = new JniArgumentValue((p0 == null) ? IntPtr.Zero : p0.Handle);
            j[1] = new JniArgumentValue((p1 == null) ? IntPtr.Zero : p1.Handle);
            j[2] = new JniArgumentValue((p2 == null) ? IntPtr.Zero : p2.Handle);
            _members.StaticMethods.InvokeVoidMethod("blur.(Lorg/opencv/core/Mat;Lorg/opencv/core/Mat;Lorg/opencv/core/Size;)V", j);
        }

        [Register("blur", "(Lorg/opencv/core/Mat;Lorg/opencv/core/Mat;Lorg/opencv/core/Size;Lorg/opencv/core/Point;)V", "")]
        public unsafe static void Blur(Mat p0, Mat p1, global::OpenCV.Core.Size p2, Point p3)
        {
            JniArgumentValue* j = stackalloc JniArgumentValue[4];
            j[0] = new JniArgumentValue((p0 == null) ? IntPtr.Zero : p0.Handle);
            j[1] = new JniArgumentValue((p1 == null) ? IntPtr.Zero : p1.Handle);
            j[2] = new JniArgumentValue((p2 == null) ? IntPtr.Zero : p2.Handle);
            j[3] = new JniArgumentValue((p3 == null) ? IntPtr.Zero : p3.Handle);
            _members.StaticMethods.InvokeVoidMethod("blur.(Lorg/opencv/core/Mat;Lorg/opencv/core/Mat;Lorg/opencv/core/Size;Lorg/opencv/core/Point;)V", j);
        }

        [Register("blur", "(Lorg/opencv/core/Mat;Lorg/opencv/core/Mat;Lorg/opencv/core/Size;Lorg/opencv/core/Point;I)V", "")]
        public unsafe static void Blur(Mat p0, Mat p1, global::OpenCV.Core.Size p2, Point p3, int p4)
        {
            JniArgumentValue* j = stackalloc JniArgumentValue[5];
            j[0] = new JniArgumentValue((p0 == null) ? IntPtr.Zero : p0.Handle);
            j[1] = new JniArgumentValue((p1 == null) ? IntPtr.Zero : p1.Handle);
            j[2] = new JniArgumentValue((p2 == null) ? IntPtr.Zero : p2.Handle);
            j[3] = new JniArgumentValue((p3 == null) ? IntPtr.Zero : p3.Handle);
            j[4] = new JniArgumentValue(p4);
            _members.StaticMethods.InvokeVoidMethod("blur.(Lorg/opencv/core/Mat;Lorg/opencv/core/Mat;Lorg/opencv/core/Size;Lorg/opencv/core/Point;I)V", j);
        }

        [Register("boundingRect", "(Lorg/opencv/core/MatOfPoint;)Lorg/opencv/core/Rect;", "")]
        public unsafe static global::OpenCV.Core.Rect BoundingRect(MatOfPoint p0)
        {
            JniArgumentValue* j = stackalloc JniArgumentValue[1];
            j[0] = new JniArgumentValue((p0 == null) ? IntPtr.Zero : p0.Handle);
            return GetObject<global::OpenCV.Core.Rect>(_members.StaticMethods.InvokeObjectMethod("boundingRect.(Lorg/opencv/core/MatOfPoint;)Lorg/opencv/core/Rect;", j).Handle, JniHandleOwnership.TransferLocalRef);
        }

        [Register("boxFilter", "(Lorg/opencv/core/Mat;Lorg/opencv/core/Mat;ILorg/opencv/core/Size;)V", "")]
        public unsafe static void BoxFilter(Mat p0, Mat p1, int p2, global::OpenCV.Core.Size p3)
        {
            JniArgumentValue* j = stackalloc JniArgumentValue[4];
            j[0] = new JniArgumentValue((p0 == null) ? IntPtr.Zero : p0.Handle);
            j[1] = new JniArgumentValue((p1 == null) ? IntPtr.Zero : p1.Handle);
            j[2] = new JniArgumentValue(p2);
            j[3] = new JniArgumentValue((p3 == null) ? IntPtr.Zero : p3.Handle);
            _members.StaticMethods.InvokeVoidMethod("boxFilter.(Lorg/opencv/core/Mat;Lorg/opencv/core/Mat;ILorg/opencv/core/Size;)V", j);
        }

        [Register("boxFilter", "(Lorg/opencv/core/Mat;Lorg/opencv/core/Mat;ILorg/opencv/core/Size;Lorg/opencv/core/Point;Z)V", "")]
        public unsafe static void BoxFilter(Mat p0, Mat p1, int p2, global::OpenCV.Core.Size p3, Point p4, bool p5)
        {
            JniArgumentValue* j = stackalloc JniArgumentValue[6];
            j[0] = new JniArgumentValue((p0 == null) ? IntPtr.Zero : p0.Handle);
            j[1] = new JniArgumentValue((p1 == null) ? IntPtr.Zero : p1.Handle);
            j[2] = new JniArgumentValue(p2);
            j[3] = new JniArgumentValue((p3 == null) ? IntPtr.Zero : p3.Handle);
            j[4] = new JniArgumentValue((p4 == null) ? IntPtr.Zero : p4.Handle);
            j[5] = new JniArgumentValue(p5);
            _members.StaticMethods.InvokeVoidMethod("boxFilter.(Lorg/opencv/core/Mat;Lorg/opencv/core/Mat;ILorg/opencv/core/Size;Lorg/opencv/core/Point;Z)V", j);
        }

        [Register("boxFilter", "(Lorg/opencv/core/Mat;Lorg/opencv/core/Mat;ILorg/opencv/core/Size;Lorg/opencv/core/Point;ZI)V", "")]
        public unsafe static void BoxFilter(Mat p0, Mat p1, int p2, global::OpenCV.Core.Size p3, Point p4, bool p5, int p6)
        {
            JniArgumentValue* j = stackalloc JniArgumentValue[7];
            j[0] = new JniArgumentValue((p0 == null) ? IntPtr.Zero : p0.Handle);
            j[1] = new JniArgumentValue((p1 == null) ? IntPtr.Zero : p1.Handle);
            j[2] = new JniArgumentValue(p2);
            j[3] = new JniArgumentValue((p3 == null) ? IntPtr.Zero : p3.Handle);
            j[4] = new JniArgumentValue((p4 == null) ? IntPtr.Zero : p4.Handle);
            j[5] = new JniArgumentValue(p5);
            j[6] = new JniArgumentValue(p6);
            _members.StaticMethods.InvokeVoidMethod("boxFilter.(Lorg/opencv/core/Mat;Lorg/opencv/core/Mat;ILorg/opencv/core/Size;Lorg/opencv/core/Point;ZI)V", j);
        }

        [Register("boxPoints", "(Lorg/opencv/core/RotatedRect;Lorg/opencv/core/Mat;)V", "")]
        public unsafe static void BoxPoints(RotatedRect p0, Mat p1)
        {
            JniArgumentValue* j = stackalloc JniArgumentValue[2];
            j[0] = new JniArgumentValue((p0 == null) ? IntPtr.Zero : p0.Handle);
            j[1] = new JniArgumentValue((p1 == null) ? IntPtr.Zero : p1.Handle);
            _members.StaticMethods.InvokeVoidMethod("boxPoints.(Lorg/opencv/core/RotatedRect;Lorg/opencv/core/Mat;)V", j);
        }

        [Register("calcBackProject", "(Ljava/util/List;Lorg/opencv/core/MatOfInt;Lorg/opencv/core/Mat;Lorg/opencv/core/Mat;Lorg/opencv/core/MatOfFloat;D)V", "")]
        public unsafe static void CalcBackProject(IList<Mat> p0, MatOfInt p1, Mat p2, Mat p3, MatOfFloat p4, double p5)
        {
            IntPtr intPtr = JavaList<Mat>.ToLocalJniHandle(p0);
            try
            {
                JniArgumentValue* j = stackalloc JniArgumentValue[6];
                j[0] = new JniArgumentValue(intPtr);
                j[1] = new JniArgumentValue((p1 == null) ? IntPtr.Zero : p1.Handle);
                j[2] = new JniArgumentValue((p2 == null) ? IntPtr.Zero : p2.Handle);
                j[3] = new JniArgumentValue((p3 == null) ? IntPtr.Zero : p3.Handle);
                j[4] = new JniArgumentValue((p4 == null) ? IntPtr.Zero : p4.Handle);
                j[5] = new JniArgumentValue(p5);
                _members.StaticMethods.InvokeVoidMethod("calcBackProject.(Ljava/util/List;Lorg/opencv/core/MatOfInt;Lorg/opencv/core/Mat;Lorg/opencv/core/Mat;Lorg/opencv/core/MatOfFloat;D)V", j);
            }
            finally
            {
                JNIEnv.DeleteLocalRef(intPtr);
            }
        }

        [Register("calcHist", "(Ljava/util/List;Lorg/opencv/core/MatOfInt;Lorg/opencv/core/Mat;Lorg/opencv/core/Mat;Lorg/opencv/core/MatOfInt;Lorg/opencv/core/MatOfFloat;)V", "")]
        public unsafe static void CalcHist(IList<Mat> p0, MatOfInt p1, Mat p2, Mat p3, MatOfInt p4, MatOfFloat p5)
        {
            IntPtr intPtr = JavaList<Mat>.ToLocalJniHandle(p0);
            try
            {
                JniArgumentValue* j = stackalloc JniArgumentValue[6];
                j[0] = new JniArgumentValue(intPtr);
                j[1] = new JniArgumentValue((p1 == null) ? IntPtr.Zero : p1.Handle);
                j[2] = new JniArgumentValue((p2 == null) ? IntPtr.Zero : p2.Handle);
                j[3] = new JniArgumentValue((p3 == null) ? IntPtr.Zero : p3.Handle);
                j[4] = new JniArgumentValue((p4 == null) ? IntPtr.Zero : p4.Handle);
                j[5] = new JniArgumentValue((p5 == null) ? IntPtr.Zero : p5.Handle);
                _members.StaticMethods.InvokeVoidMethod("calcHist.(Ljava/util/List;Lorg/opencv/core/MatOfInt;Lorg/opencv/core/Mat;Lorg/opencv/core/Mat;Lorg/opencv/core/MatOfInt;Lorg/opencv/core/MatOfFloat;)V", j);
            }
            finally
            {
                JNIEnv.DeleteLocalRef(intPtr);
            }
        }

        [Register("calcHist", "(Ljava/util/List;Lorg/opencv/core/MatOfInt;Lorg/opencv/core/Mat;Lorg/opencv/core/Mat;Lorg/opencv/core/MatOfInt;Lorg/opencv/core/MatOfFloat;Z)V", "")]
        public unsafe static void CalcHist(IList<Mat> p0, MatOfInt p1, Mat p2, Mat p3, MatOfInt p4, MatOfFloat p5, bool p6)
        {
            IntPtr intPtr = JavaList<Mat>.ToLocalJniHandle(p0);
            try
            {
                JniArgumentValue* j = stackalloc JniArgumentValue[7];
                j[0] = new JniArgumentValue(intPtr);
                j[1] = new JniArgumentValue((p1 == null) ? IntPtr.Zero : p1.Handle);
                j[2] = new JniArgumentValue((p2 == null) ? IntPtr.Zero : p2.Handle);
                j[3] = new JniArgumentValue((p3 == null) ? IntPtr.Zero : p3.Handle);
                j[4] = new JniArgumentValue((p4 == null) ? IntPtr.Zero : p4.Handle);
                j[5] = new JniArgumentValue((p5 == null) ? IntPtr.Zero : p5.Handle);
                j[6] = new JniArgumentValue(p6);
                _members.StaticMethods.InvokeVoidMethod("calcHist.(Ljava/util/List;Lorg/opencv/core/MatOfInt;Lorg/opencv/core/Mat;Lorg/opencv/core/Mat;Lorg/opencv/core/MatOfInt;Lorg/opencv/core/MatOfFloat;Z)V", j);
            }
            finally
            {
                JNIEnv.DeleteLocalRef(intPtr);
            }
        }

        [Register("circle", "(Lorg/opencv/core/Mat;Lorg/opencv/core/Point;ILorg/opencv/core/Scalar;)V", "")]
        public unsafe static void Circle(Mat p0, Point p1, int p2, Scalar p3)
        {
            JniArgumentValue* j = stackalloc JniArgumentValue[4];
            j[0] = new JniArgumentValue((p0 == null) ? IntPtr.Zero : p0.Handle);
            j[1] = new JniArgumentValue((p1 == null) ? IntPtr.Zero : p1.Handle);
            j[2] = new JniArgumentValue(p2);
            j[3] = new JniArgumentValue((p3 == null) ? IntPtr.Zero : p3.Handle);
            _members.StaticMethods.InvokeVoidMethod("circle.(Lorg/opencv/core/Mat;Lorg/opencv/core/Point;ILorg/opencv/core/Scalar;)V", j);
        }

        [Register("circle", "(Lorg/opencv/core/Mat;Lorg/opencv/core/Point;ILorg/opencv/core/Scalar;I)V", "")]
        public unsafe static void Circle(Mat p0, Point p1, int p2, Scalar p3, int p4)
        {
            JniArgumentValue* j = stackalloc JniArgumentValue[5];
            j[0] = new JniArgumentValue((p0 == null) ? IntPtr.Zero : p0.Handle);
            j[1] = new JniArgumentValue((p1 == null) ? IntPtr.Zero : p1.Handle);
            j[2] = new JniArgumentValue(p2);
            j[3] = new JniArgumentValue((p3 == null) ? IntPtr.Zero : p3.Handle);
            j[4] = new JniArgumentValue(p4);
            _members.StaticMethods.InvokeVoidMethod("circle.(Lorg/opencv/core/Mat;Lorg/opencv/core/Point;ILorg/opencv/core/Scalar;I)V", j);
        }

        [Register("circle", "(Lorg/opencv/core/Mat;Lorg/opencv/core/Point;ILorg/opencv/core/Scalar;III)V", "")]
        public unsafe static void Circle(Mat p0, Point p1, int p2, Scalar p3, int p4, int p5, int p6)
        {
            JniArgumentValue* j = stackalloc JniArgumentValue[7];
            j[0] = new JniArgumentValue((p0 == null) ? IntPtr.Zero : p0.Handle);
            j[1] = new JniArgumentValue((p1 == null) ? IntPtr.Zero : p1.Handle);
            j[2] = new JniArgumentValue(p2);
            j[3] = new JniArgumentValue((p3 == null) ? IntPtr.Zero : p3.Handle);
            j[4] = new JniArgumentValue(p4);
            j[5] = new JniArgumentValue(p5);
            j[6] = new JniArgumentValue(p6);
            _members.StaticMethods.InvokeVoidMethod("circle.(Lorg/opencv/core/Mat;Lorg/opencv/core/Point;ILorg/opencv/core/Scalar;III)V", j);
        }

        [Register("clipLine", "(Lorg/opencv/core/Rect;Lorg/opencv/core/Point;Lorg/opencv/core/Point;)Z", "")]
        public unsafe static bool ClipLine(global::OpenCV.Core.Rect p0, Point p1, Point p2)
        {
            JniArgumentValue* j = stackalloc JniArgumentValue[3];
            j[0] = new JniArgumentValue((p0 == null) ? IntPtr.Zero : p0.Handle);
            j[1] = new JniArgumentValue((p1 == null) ? IntPtr.Zero : p1.Handle);
            j[2] = new JniArgumentValue((p2 == null) ? IntPtr.Zero : p2.Handle);
            return _members.StaticMethods.InvokeBooleanMethod("clipLine.(Lorg/opencv/core/Rect;Lorg/opencv/core/Point;Lorg/opencv/core/Point;)Z", j);
        }

        [Register("compareHist", "(Lorg/opencv/core/Mat;Lorg/opencv/core/Mat;I)D", "")]
        public unsafe static double CompareHist(Mat p0, Mat p1, int p2)
        {
            JniArgumentValue* j = stackalloc JniArgumentValue[3];
            j[0] = new JniArgumentValue((p0 == null) ? IntPtr.Zero : p0.Handle);
            j[1] = new JniArgumentValue((p1 == null) ? IntPtr.Zero : p1.Handle);
            j[2] = new JniArgumentValue(p2);
            return _members.StaticMethods.InvokeDoubleMethod("compareHist.(Lorg/opencv/core/Mat;Lorg/opencv/core/Mat;I)D", j);
        }

        [Register("connectedComponents", "(Lorg/opencv/core/Mat;Lorg/opencv/core/Mat;)I", "")]
        public unsafe static int ConnectedComponents(Mat p0, Mat p1)
        {
            JniArgumentValue* j = stackalloc JniArgumentValue[2];
            j[0] = new JniArgumentValue((p0 == null) ? IntPtr.Zero : p0.Handle);
            j[1] = new JniArgumentValue((p1 == null) ? IntPtr.Zero : p1.Handle);
            return _members.StaticMethods.InvokeInt32Method("connectedComponents.(Lorg/opencv/core/Mat;Lorg/opencv/core/Mat;)I", j);
        }
    }
}
