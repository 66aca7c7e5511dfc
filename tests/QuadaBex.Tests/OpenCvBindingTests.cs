using System;
using System.IO;
using System.Linq;
using System.Runtime.InteropServices;
using Android.Graphics;
using Android.Runtime;
using OpenCV.Core;
using OpenCV.ImgCodecs;
using OpenCV.ImgProc;
using OpenCV.Utils;
using Xunit;
using CvPoint = OpenCV.Core.Point;
using CvSize = OpenCV.Core.Size;
using Utils = OpenCV.Android.Utils;

namespace QuadaBex.Tests
{
    /// <summary>Runs where the served OpenCV runtime loads: linux-x64 only.</summary>
    public sealed class OpenCvFactAttribute : FactAttribute
    {
        public OpenCvFactAttribute()
        {
            if (RuntimeInformation.ProcessArchitecture != Architecture.X64) Skip = "No Arm build of the OpenCV runtime (OpenCvSharp4.official.runtime.linux-x64) is served";
        }
    }

    /// <summary>OpenCV's Java side (stubs/OpenCV) through the 003 bindings, on images the tests draw: a 40x30 white rectangle
    /// at (20,30) on a black 100x80 image, unless said otherwise.</summary>
    public unsafe class OpenCvBindingTests
    {
        static Mat Image(int w, int h, Func<int, int, int> argb)
        {
            var pixels = new int[w * h];
            for (int y = 0; y < h; y++) for (int x = 0; x < w; x++) pixels[y * w + x] = argb(x, y);
            var bmp = Bitmap.CreateBitmap(w, h, Bitmap.Config.Argb8888);
            bmp.SetPixels(pixels, 0, w, 0, 0, w, h);
            var rgba = new Mat();
            Utils.BitmapToMat(bmp, rgba);
            return rgba;
        }

        static Mat Gray(int w, int h, Func<int, int, int> value)
        {
            Mat gray = new Mat(), rgba = Image(w, h, (x, y) => unchecked((int) 0xFF000000) | value(x, y) * 0x010101);
            Imgproc.CvtColor(rgba, gray, 11); // COLOR_RGBA2GRAY
            return gray;
        }

        static Mat Rectangle() => Gray(100, 80, (x, y) => x >= 20 && x < 60 && y >= 30 && y < 60 ? 255 : 0);
        static Mat Dot() => Gray(40, 40, (x, y) => x == 20 && y == 20 ? 255 : 0);

        /// <summary>A Java object that the bindings cannot make, made as JNI code does.</summary>
        static T New<T>(string cls, string signature, params JValue[] args) where T : Java.Lang.Object
        {
            IntPtr c = JNIEnv.FindClass(cls);
            fixed (JValue* a = args) return Java.Lang.Object.GetObject<T>(JNIEnv.NewObject(c, JNIEnv.GetMethodID(c, "<init>", signature), a), JniHandleOwnership.TransferLocalRef);
        }

        static Scalar White => New<Scalar>("org/opencv/core/Scalar", "(D)V", new JValue(255.0));

        /// <summary>Mat.get(row, col)[channel] of OpenCV's Java API, through JNI.</summary>
        static double Get(Mat m, int row, int col, int channel = 0)
        {
            IntPtr id = JNIEnv.GetMethodID(JNIEnv.FindClass("org/opencv/core/Mat"), "get", "(II)[D");
            JValue* a = stackalloc JValue[] { new JValue(row), new JValue(col) };
            return ((double[]) JNIEnv.GetArray(JNIEnv.CallObjectMethod(m.Handle, id, a), JniHandleOwnership.TransferLocalRef, typeof(double)))[channel];
        }

        [Fact]
        public void ValueClassesLiveOnTheJavaSide()
        {
            var p = new CvPoint(3, 4);
            p.X = 5;
            var q = p.Clone();
            p.Y = 0;
            var size = new CvSize(q);
            Assert.Equal((5.0, 4.0, 5.0, 4.0), (q.X, q.Y, size.Width, size.Height));
            Assert.Equal(0.0, p.Y);
        }

        [OpenCvFact]
        public void ContoursOfDrawnShapes()
        {
            var contours = new JavaList<MatOfPoint>();
            Imgproc.FindContours(Rectangle(), contours, new Mat(), Imgproc.RetrList, Imgproc.ChainApproxSimple);
            var rect = Assert.Single(contours);
            Assert.Equal(new[] { (20.0, 30.0), (20.0, 59.0), (59.0, 59.0), (59.0, 30.0) }, rect.ToArray().Select(p => (p.X, p.Y)));
            Assert.Equal(39 * 29, Imgproc.ContourArea(rect));
            var curve = new MatOfPoint2f(rect.ToArray());
            Assert.Equal(2 * (39 + 29), Imgproc.ArcLength(curve, true));
            var approx = new MatOfPoint2f();
            Imgproc.ApproxPolyDP(curve, approx, 2, true);
            Assert.Equal(4, approx.ToArray().Length);
            Assert.True(Imgproc.IsContourConvex(rect));

            var l = new MatOfPoint(new CvPoint(0, 0), new CvPoint(40, 0), new CvPoint(40, 10), new CvPoint(10, 10), new CvPoint(10, 40), new CvPoint(0, 40));
            Assert.Equal(40 * 10 + 10 * 30, Imgproc.ContourArea(l));
            Assert.False(Imgproc.IsContourConvex(l));
            var hull = new MatOfInt();
            Imgproc.ConvexHull(l, hull);
            Assert.Equal(5, hull.Height());
            var defects = New<MatOfInt4>("org/opencv/core/MatOfInt4", "()V");
            Imgproc.ConvexityDefects(l, hull, defects);
            Assert.Equal((1, 3), (defects.Height(), (int) Get(defects, 0, 0, 2))); // one defect, deepest at (10,10)

            Mat two = Gray(50, 20, (x, y) => x % 25 < 10 && y > 5 ? 255 : 0), labels = new Mat(), stats = new Mat(), centroids = new Mat();
            Assert.Equal(3, Imgproc.ConnectedComponents(two, labels));
            Assert.Equal(3, Imgproc.ConnectedComponentsWithStats(two, labels, stats, centroids));
            Assert.Equal((10 * 14, 4.5), (Get(stats, 1, 4), Get(centroids, 1, 0))); // area and centre x of the first block
        }

        [OpenCvFact]
        public void ColourConversionDemosaicingAndFiles()
        {
            Mat bgr = new Mat(), gray = new Mat(), bayer = Gray(8, 8, (x, y) => 100), colour = new Mat();
            Imgproc.CvtColor(Image(4, 4, (x, y) => unchecked((int) 0xFFFF0000)), bgr, 3); // COLOR_RGBA2BGR of red
            Assert.Equal((0.0, 0.0, 255.0), (Get(bgr, 1, 1, 0), Get(bgr, 1, 1, 1), Get(bgr, 1, 1, 2)));
            Imgproc.CvtColor(bgr, gray, Imgproc.ColorBgr2gray);
            Assert.Equal(76, Get(gray, 1, 1)); // 0.299 * 255
            Imgproc.Demosaicing(bayer, colour, 46); // COLOR_BayerBG2BGR of an even grey
            Assert.Equal((100.0, 100.0), (Get(colour, 4, 4, 0), Get(colour, 4, 4, 2)));

            string file = System.IO.Path.Combine(System.IO.Path.GetTempPath(), Guid.NewGuid() + ".png");
            Assert.True(Imgcodecs.Imwrite(file, bgr, new MatOfInt()));
            var read = Imgcodecs.Imread(file, 1);
            File.Delete(file);
            Assert.Equal((4, 255.0), (read.Width(), Get(read, 0, 0, 2)));
        }

        [OpenCvFact]
        public void FiltersThresholdAndDilate()
        {
            Mat dot = Dot(), dst = new Mat();
            Imgproc.Blur(dot, dst, new CvSize(3, 3));
            Assert.Equal((28.0, 28.0, 0.0), (Get(dst, 20, 20), Get(dst, 19, 21), Get(dst, 22, 22))); // 255 / 9
            Imgproc.BoxFilter(dot, dst, -1, new CvSize(3, 3), new CvPoint(-1, -1), false);
            Assert.Equal((255.0, 0.0), (Get(dst, 21, 21), Get(dst, 22, 22)));
            Imgproc.MedianBlur(dot, dst, 3);
            Assert.Equal(0, Get(dst, 20, 20));
            Imgproc.BilateralFilter(Gray(40, 40, (x, y) => x < 20 ? 0 : 200), dst, 5, 70, 70);
            Assert.Equal((0.0, 200.0), (Get(dst, 5, 5), Get(dst, 5, 30)));
            Assert.True(Get(dst, 5, 20) - Get(dst, 5, 19) > 150); // the edge stays

            Imgproc.AdaptiveThreshold(Gray(40, 40, (x, y) => x >= 15 && x < 25 && y >= 15 && y < 25 ? 60 : 128), dst, 255, Imgproc.AdaptiveThreshMeanC, Imgproc.ThreshBinary, 15, 15);
            Assert.Equal((0.0, 255.0), (Get(dst, 20, 20), Get(dst, 2, 2)));

            Imgproc.Dilate(dot, dst, new Mat());
            Assert.Equal((255.0, 0.0), (Get(dst, 21, 21), Get(dst, 22, 22)));
            Imgproc.Dilate(dot, dst, new Mat(), new CvPoint(-1, -1), 2);
            Assert.Equal((255.0, 0.0), (Get(dst, 22, 22), Get(dst, 23, 23)));
        }

        [OpenCvFact]
        public void CornersOfTheRectangle()
        {
            Mat rect = Rectangle(), dst = new Mat();
            Imgproc.CornerHarris(rect, dst, 2, 3, 0.04);
            Assert.True(Get(dst, 30, 20) > 0 && Get(dst, 30, 40) < 0);
            Assert.Equal(0, Get(dst, 45, 40));
            Imgproc.CornerMinEigenVal(rect, dst, 3);
            Assert.True(Get(dst, 30, 20) > 10 * Math.Abs(Get(dst, 30, 40)));
            Imgproc.CornerEigenValsAndVecs(rect, dst, 3, 3);
            Assert.True(Get(dst, 30, 40, 0) > 0 && Math.Abs(Get(dst, 30, 40, 1)) < 1e-6); // one strong direction on an edge

            var corners = new MatOfPoint2f(new CvPoint(22, 32));
            var criteria = New<TermCriteria>("org/opencv/core/TermCriteria", "(IID)V", new JValue(3), new JValue(30), new JValue(0.01));
            Imgproc.CornerSubPix(rect, corners, new CvSize(5, 5), new CvSize(-1, -1), criteria);
            var refined = Assert.Single(corners.ToArray());
            Assert.True(Math.Abs(refined.X - 19.5) < 0.5 && Math.Abs(refined.Y - 29.5) < 0.5, $"{refined.X},{refined.Y}");
        }

        [OpenCvFact]
        public void Histograms()
        {
            Mat image = Gray(40, 40, (x, y) => y < 10 ? 50 : 200), hist = new Mat(), back = new Mat(), other = new Mat();
            var images = new JavaList<Mat> { image };
            var ranges = New<MatOfFloat>("org/opencv/core/MatOfFloat", "([F)V", new JValue(JNIEnv.NewArray(new float[] { 0, 256 })));
            Imgproc.CalcHist(images, new MatOfInt(0), new Mat(), hist, new MatOfInt(256), ranges);
            Assert.Equal((400.0, 1200.0, 0.0), (Get(hist, 50, 0), Get(hist, 200, 0), Get(hist, 100, 0)));
            Imgproc.CalcBackProject(images, new MatOfInt(0), hist, back, ranges, 255.0 / 1600);
            Assert.Equal((64.0, 191.0), (Get(back, 0, 0), Get(back, 39, 0))); // a quarter and three quarters of 255
            Assert.Equal(1, Imgproc.CompareHist(hist, hist, 0), 6);
            Imgproc.CalcHist(new JavaList<Mat> { Gray(40, 40, (x, y) => 50) }, new MatOfInt(0), new Mat(), other, new MatOfInt(256), ranges);
            Assert.Equal(400, Imgproc.CompareHist(hist, other, 2)); // HISTCMP_INTERSECT
            Assert.NotNull(Imgproc.CreateCLAHE());
            Assert.NotNull(Imgproc.CreateCLAHE(2, new CvSize(8, 8)));
        }

        [OpenCvFact]
        public void Drawing()
        {
            var img = Gray(60, 60, (x, y) => 0);
            Imgproc.Circle(img, new CvPoint(30, 30), 10, White, -1);
            Assert.Equal((255.0, 255.0, 0.0), (Get(img, 30, 30), Get(img, 30, 39), Get(img, 30, 42)));
            Imgproc.ArrowedLine(img, new CvPoint(5, 5), new CvPoint(50, 5), White);
            Assert.Equal((255.0, 0.0), (Get(img, 5, 20), Get(img, 8, 20)));

            var contours = new JavaList<MatOfPoint>();
            Imgproc.FindContours(Rectangle(), contours, new Mat(), Imgproc.RetrList, Imgproc.ChainApproxSimple);
            CvPoint a = new CvPoint(0, 45), b = new CvPoint(99, 45);
            Assert.True(Imgproc.ClipLine(Imgproc.BoundingRect(contours[0]), a, b));
            Assert.Equal((20.0, 59.0), (a.X, b.X));
        }

        [OpenCvFact]
        public void DistanceMapsAndWindow()
        {
            Mat rect = Rectangle(), dist = new Mat(), map1 = new Mat(), map2 = new Mat(), window = new Mat();
            Imgproc.DistanceTransform(rect, dist, 2, 0); // DIST_L2, DIST_MASK_PRECISE
            Assert.Equal((15.0, 1.0, 0.0), (Get(dist, 45, 40), Get(dist, 30, 40), Get(dist, 10, 10)));
            Imgproc.ConvertMaps(dist, dist, map1, map2, 11); // CV_16SC2: whole parts and a zero fraction
            Assert.Equal((15.0, 15.0, 0.0), (Get(map1, 45, 40, 0), Get(map1, 45, 40, 1), Get(map2, 45, 40)));
            Imgproc.CreateHanningWindow(window, new CvSize(10, 10), 5); // CV_32F
            Assert.Equal(0, Get(window, 0, 0));
            Assert.Equal(0.5 * (1 - Math.Cos(2 * Math.PI * 5 / 9)), Get(window, 5, 5), 5); // sqrt of the product of two equal Hann factors
            Assert.NotNull(Imgproc.CreateLineSegmentDetector());
            Assert.NotNull(Imgproc.CreateLineSegmentDetector(1, 0.8, 0.6, 2, 22.5, 0, 0.7, 1024));
        }

        [OpenCvFact]
        public void ResizeEdgesAndPerspective()
        {
            Mat rect = Rectangle(), small = new Mat(), edges = new Mat(), flat = new Mat();
            Imgproc.Resize(rect, small, new CvSize(50, 40), 0, 0, 0); // INTER_NEAREST
            Assert.Equal((50.0, 40.0, 255.0, 0.0), (small.Size().Width, small.Size().Height, Get(small, 22, 20), Get(small, 5, 5)));
            Imgproc.Resize(rect, small, new CvSize(new CvPoint(200, 160)));
            Assert.Equal((200, 160), (small.Width(), small.Height()));

            Imgproc.Canny(rect, edges, 50, 150, 3, false);
            Assert.Equal((255.0, 0.0), (Math.Max(Get(edges, 45, 19), Get(edges, 45, 20)), Get(edges, 45, 40)));

            var corners = new JavaList<CvPoint> { new CvPoint(20, 30), new CvPoint(60, 30), new CvPoint(60, 60), new CvPoint(20, 60) };
            var target = new JavaList<CvPoint> { new CvPoint(0, 0), new CvPoint(40, 0), new CvPoint(40, 30), new CvPoint(0, 30) };
            Mat m = Imgproc.GetPerspectiveTransform(Converters.Vector_Point2f_to_Mat(corners), Converters.Vector_Point2f_to_Mat(target));
            Assert.Equal(-20, Get(m, 0, 2), 6); // a plain shift
            Imgproc.WarpPerspective(rect, flat, m, new CvSize(40, 30));
            Assert.Equal((40, 30, 255.0, 255.0), (flat.Width(), flat.Height(), Get(flat, 0, 0), Get(flat, 29, 39)));
        }
    }
}
