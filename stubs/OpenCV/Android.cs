// Stands in for OpenCV's Java API, package org.opencv.android (Utils, OpenCVLoader), over OpenCvSharp.
using System;
using Java.Interop;
using Cv = OpenCvSharp;

namespace OpenCV.JavaSide
{
    [JavaSide("org/opencv/android/Utils")]
    public static class Utils
    {
        /// <summary>The bitmap's pixels as an RGBA Mat (CV_8UC4), as OpenCV's bitmapToMat gives them.</summary>
        public static void bitmapToMat(Android.Graphics.Bitmap bmp, Mat mat)
        {
            int w = bmp.Width, h = bmp.Height;
            var argb = new int[w * h];
            bmp.GetPixels(argb, 0, w, 0, 0, w, h);
            var rgba = new byte[argb.Length * 4];
            for (int n = 0; n < argb.Length; n++)
                (rgba[4 * n], rgba[4 * n + 1], rgba[4 * n + 2], rgba[4 * n + 3]) = ((byte) (argb[n] >> 16), (byte) (argb[n] >> 8), (byte) argb[n], (byte) (argb[n] >> 24));
            using var pixels = Cv.Mat.FromPixelData(h, w, Cv.MatType.CV_8UC4, rgba);
            pixels.CopyTo(mat.M);
        }
    }

    [JavaSide("org/opencv/android/OpenCVLoader")]
    public static class OpenCVLoader
    {
        /// <summary>Loads the native library: false where it cannot be loaded.</summary>
        public static bool initDebug()
        {
            try { return Cv.Cv2.GetVersionString() != null; }
            catch (Exception e) when (e is DllNotFoundException || e is TypeInitializationException || e is BadImageFormatException) { return false; }
        }
    }
}
