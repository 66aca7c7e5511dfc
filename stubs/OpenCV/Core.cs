// Stands in for OpenCV's Java API, package org.opencv.core (Mat and its MatOf forms, the value classes, Core), over OpenCvSharp.
using System.Linq;
using Java.Interop;
using Cv = OpenCvSharp;

namespace OpenCV.JavaSide
{
    [JavaSide("org/opencv/core/Mat")]
    public class Mat
    {
        internal Cv.Mat M;

        public Mat() : this(new Cv.Mat()) { }
        internal Mat(Cv.Mat m) { M = m; }

        public void copyTo(Mat m) => M.CopyTo(m.M);
        public int height() => M.Rows;
        public int width() => M.Cols;
        public void release() => M.Release();
        public Size size() => new Size(M.Cols, M.Rows);
        public Mat t() => new Mat(M.T().ToMat());

        public double[] get(int row, int col)
        {
            using var pixel = new Cv.Mat(M, new Cv.Rect(col, row, 1, 1));
            using var d = new Cv.Mat();
            pixel.ConvertTo(d, 6 + (M.Channels() - 1) * 8); // CV_64FC(channels)
            using var flat = d.Reshape(1);
            flat.GetArray(out double[] v);
            return v;
        }

        /// <summary>A column of elements as the MatOf classes keep them (none: an empty Mat).</summary>
        internal static Cv.Mat Of<T>(T[] a) where T : unmanaged => a.Length == 0 ? new Cv.Mat() : Cv.Mat.FromArray(a);
        internal T[] Elements<T>() where T : unmanaged
        {
            if (M.Empty()) return new T[0];
            M.GetArray(out T[] a);
            return a;
        }
    }

    [JavaSide("org/opencv/core/MatOfPoint")]
    public class MatOfPoint : Mat
    {
        public MatOfPoint(params Point[] a) : base(Of(a.Select(p => new Cv.Point((int) p.x, (int) p.y)).ToArray())) { }
        internal MatOfPoint(Cv.Mat m) : base(m) { }
        public Point[] toArray() => Elements<Cv.Point>().Select(p => new Point(p.X, p.Y)).ToArray();
    }

    [JavaSide("org/opencv/core/MatOfPoint2f")]
    public class MatOfPoint2f : Mat
    {
        public MatOfPoint2f() { }
        public MatOfPoint2f(params Point[] a) : base(Of(a.Select(p => new Cv.Point2f((float) p.x, (float) p.y)).ToArray())) { }
        public Point[] toArray() => Elements<Cv.Point2f>().Select(p => new Point(p.X, p.Y)).ToArray();
    }

    [JavaSide("org/opencv/core/MatOfInt")]
    public class MatOfInt : Mat
    {
        public MatOfInt(params int[] a) : base(Of(a)) { }
    }

    [JavaSide("org/opencv/core/MatOfInt4")]
    public class MatOfInt4 : Mat { }

    [JavaSide("org/opencv/core/MatOfFloat")]
    public class MatOfFloat : Mat
    {
        public MatOfFloat(params float[] a) : base(Of(a)) { }
    }

    [JavaSide("org/opencv/core/Point")]
    public class Point
    {
        public double x, y;
        public Point(double x, double y) { this.x = x; this.y = y; }
        public Point clone() => new Point(x, y);
        internal Cv.Point ToCv => new Cv.Point((int) x, (int) y);
    }

    [JavaSide("org/opencv/core/Size")]
    public class Size
    {
        public double width, height;
        public Size(double width, double height) { this.width = width; this.height = height; }
        public Size(Point p) : this(p.x, p.y) { }
        internal Cv.Size ToCv => new Cv.Size((int) width, (int) height);
    }

    [JavaSide("org/opencv/core/Scalar")]
    public class Scalar
    {
        public double[] val;
        public Scalar(double v0, double v1 = 0, double v2 = 0, double v3 = 0) { val = new[] { v0, v1, v2, v3 }; }
        internal Cv.Scalar ToCv => new Cv.Scalar(val[0], val[1], val[2], val[3]);
    }

    [JavaSide("org/opencv/core/Rect")]
    public class Rect
    {
        public int x, y, width, height;
        public Rect(int x, int y, int width, int height) { this.x = x; this.y = y; this.width = width; this.height = height; }
    }

    [JavaSide("org/opencv/core/RotatedRect")]
    public class RotatedRect
    {
        public Point center;
        public Size size;
        public double angle;
        public RotatedRect(Point center, Size size, double angle) { this.center = center; this.size = size; this.angle = angle; }
    }

    [JavaSide("org/opencv/core/TermCriteria")]
    public class TermCriteria
    {
        public int type, maxCount;
        public double epsilon;
        public TermCriteria(int type, int maxCount, double epsilon) { this.type = type; this.maxCount = maxCount; this.epsilon = epsilon; }
    }

    [JavaSide("org/opencv/core/Core")]
    public static class Core
    {
        public static void flip(Mat src, Mat dst, int flipCode) => Cv.Cv2.Flip(src.M, dst.M, (Cv.FlipMode) flipCode);
        public static void transpose(Mat src, Mat dst) => Cv.Cv2.Transpose(src.M, dst.M);
    }
}
