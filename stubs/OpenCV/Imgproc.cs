// Stands in for OpenCV's Java API, package org.opencv.imgproc (Imgproc, CLAHE, LineSegmentDetector), over OpenCvSharp.
using System.Collections;
using System.Linq;
using Java.Interop;
using Cv = OpenCvSharp;
using static OpenCvSharp.Cv2;

namespace OpenCV.JavaSide
{
    [JavaSide("org/opencv/imgproc/CLAHE")]
    public class CLAHE
    {
        internal readonly Cv.CLAHE Clahe;
        internal CLAHE(Cv.CLAHE clahe) { Clahe = clahe; }
    }

    [JavaSide("org/opencv/imgproc/LineSegmentDetector")]
    public class LineSegmentDetector
    {
        internal readonly Cv.LineSegmentDetector Detector;
        internal LineSegmentDetector(Cv.LineSegmentDetector detector) { Detector = detector; }
    }

    /// <summary>Java's shorter overloads are the trailing optional parameters, with OpenCV's defaults.</summary>
    [JavaSide("org/opencv/imgproc/Imgproc")]
    public static class Imgproc
    {
        const int BorderDefault = (int) Cv.BorderTypes.Default, CV_32S = 4, CV_32F = 5;

        public static void accumulateWeighted(Mat src, Mat dst, double alpha, Mat mask) => AccumulateWeighted(src.M, dst.M, alpha, mask.M);
        public static void adaptiveThreshold(Mat src, Mat dst, double maxValue, int adaptiveMethod, int thresholdType, int blockSize, double C)
            => AdaptiveThreshold(src.M, dst.M, maxValue, (Cv.AdaptiveThresholdTypes) adaptiveMethod, (Cv.ThresholdTypes) thresholdType, blockSize, C);
        public static void applyColorMap(Mat src, Mat dst, int colormap) => ApplyColorMap(src.M, dst.M, (Cv.ColormapTypes) colormap);
        public static void approxPolyDP(MatOfPoint2f curve, MatOfPoint2f approxCurve, double epsilon, bool closed) => ApproxPolyDP(curve.M, approxCurve.M, epsilon, closed);
        public static double arcLength(MatOfPoint2f curve, bool closed) => ArcLength(curve.M, closed);
        public static void arrowedLine(Mat img, Point pt1, Point pt2, Scalar color, int thickness = 1, int line_type = 8, int shift = 0, double tipLength = 0.1)
            => ArrowedLine(img.M, pt1.ToCv, pt2.ToCv, color.ToCv, thickness, (Cv.LineTypes) line_type, shift, tipLength);
        public static void bilateralFilter(Mat src, Mat dst, int d, double sigmaColor, double sigmaSpace, int borderType = BorderDefault)
            => BilateralFilter(src.M, dst.M, d, sigmaColor, sigmaSpace, (Cv.BorderTypes) borderType);
        public static void blur(Mat src, Mat dst, Size ksize, Point anchor = null, int borderType = BorderDefault)
            => Blur(src.M, dst.M, ksize.ToCv, anchor?.ToCv, (Cv.BorderTypes) borderType);
        public static Rect boundingRect(MatOfPoint points) { var r = BoundingRect(points.M); return new Rect(r.X, r.Y, r.Width, r.Height); }
        public static void boxFilter(Mat src, Mat dst, int ddepth, Size ksize, Point anchor = null, bool normalize = true, int borderType = BorderDefault)
            => BoxFilter(src.M, dst.M, ddepth, ksize.ToCv, anchor?.ToCv, normalize, (Cv.BorderTypes) borderType);
        public static void boxPoints(RotatedRect box, Mat points)
            => BoxPoints(new Cv.RotatedRect(new Cv.Point2f((float) box.center.x, (float) box.center.y), new Cv.Size2f(box.size.width, box.size.height), (float) box.angle), points.M);

        /// <summary>OpenCvSharp's calcBackProject has no scale: the histogram is scaled first, which saturates alike.</summary>
        public static void calcBackProject(IList images, MatOfInt channels, Mat hist, Mat dst, MatOfFloat ranges, double scale)
        {
            using var scaled = (hist.M * scale).ToMat();
            CalcBackProject(Mats(images), channels.Elements<int>(), scaled, dst.M, Ranges(ranges));
        }

        public static void calcHist(IList images, MatOfInt channels, Mat mask, Mat hist, MatOfInt histSize, MatOfFloat ranges, bool accumulate = false)
        {
            var sizes = histSize.Elements<int>();
            CalcHist(Mats(images), channels.Elements<int>(), mask.M, hist.M, sizes.Length, sizes, Ranges(ranges), true, accumulate);
        }

        public static void Canny(Mat image, Mat edges, double threshold1, double threshold2, int apertureSize = 3, bool L2gradient = false)
            => Cv.Cv2.Canny(image.M, edges.M, threshold1, threshold2, apertureSize, L2gradient);
        public static void circle(Mat img, Point center, int radius, Scalar color, int thickness = 1, int lineType = 8, int shift = 0)
            => Circle(img.M, center.ToCv, radius, color.ToCv, thickness, (Cv.LineTypes) lineType, shift);

        public static bool clipLine(Rect imgRect, Point pt1, Point pt2)
        {
            Cv.Point p1 = pt1.ToCv, p2 = pt2.ToCv;
            bool inside = ClipLine(new Cv.Rect(imgRect.x, imgRect.y, imgRect.width, imgRect.height), ref p1, ref p2);
            (pt1.x, pt1.y, pt2.x, pt2.y) = (p1.X, p1.Y, p2.X, p2.Y);
            return inside;
        }

        public static double compareHist(Mat H1, Mat H2, int method) => CompareHist(H1.M, H2.M, (Cv.HistCompMethods) method);
        public static int connectedComponents(Mat image, Mat labels, int connectivity = 8, int ltype = CV_32S)
            => ConnectedComponents(image.M, labels.M, (Cv.PixelConnectivity) connectivity, ltype);
        public static int connectedComponentsWithStats(Mat image, Mat labels, Mat stats, Mat centroids, int connectivity = 8, int ltype = CV_32S)
            => ConnectedComponentsWithStats(image.M, labels.M, stats.M, centroids.M, (Cv.PixelConnectivity) connectivity, ltype);
        public static double contourArea(Mat contour, bool oriented = false) => ContourArea(contour.M, oriented);
        public static void convertMaps(Mat map1, Mat map2, Mat dstmap1, Mat dstmap2, int dstmap1type, bool nninterpolation = false)
            => ConvertMaps(map1.M, map2.M, dstmap1.M, dstmap2.M, dstmap1type, nninterpolation);
        public static void convexHull(MatOfPoint points, MatOfInt hull, bool clockwise = false) => ConvexHull(points.M, hull.M, clockwise, false);
        public static void convexityDefects(MatOfPoint contour, MatOfInt convexhull, MatOfInt4 convexityDefects) => ConvexityDefects(contour.M, convexhull.M, convexityDefects.M);
        public static void cornerEigenValsAndVecs(Mat src, Mat dst, int blockSize, int ksize, int borderType = BorderDefault)
            => CornerEigenValsAndVecs(src.M, dst.M, blockSize, ksize, (Cv.BorderTypes) borderType);
        public static void cornerHarris(Mat src, Mat dst, int blockSize, int ksize, double k, int borderType = BorderDefault)
            => CornerHarris(src.M, dst.M, blockSize, ksize, k, (Cv.BorderTypes) borderType);
        public static void cornerMinEigenVal(Mat src, Mat dst, int blockSize, int ksize = 3, int borderType = BorderDefault)
            => CornerMinEigenVal(src.M, dst.M, blockSize, ksize, (Cv.BorderTypes) borderType);

        public static void cornerSubPix(Mat image, MatOfPoint2f corners, Size winSize, Size zeroZone, TermCriteria criteria)
        {
            var refined = CornerSubPix(image.M, corners.Elements<Cv.Point2f>(), winSize.ToCv, zeroZone.ToCv, new Cv.TermCriteria((Cv.CriteriaTypes) criteria.type, criteria.maxCount, criteria.epsilon));
            using var m = Mat.Of(refined);
            m.CopyTo(corners.M);
        }

        public static CLAHE createCLAHE(double clipLimit = 40, Size tileGridSize = null) => new CLAHE(CreateCLAHE(clipLimit, tileGridSize?.ToCv ?? new Cv.Size(8, 8)));
        public static void createHanningWindow(Mat dst, Size winSize, int type) => CreateHanningWindow(dst.M, winSize.ToCv, type);
        public static LineSegmentDetector createLineSegmentDetector(int _refine = 1, double _scale = 0.8, double _sigma_scale = 0.6, double _quant = 2.0,
            double _ang_th = 22.5, double _log_eps = 0, double _density_th = 0.7, int _n_bins = 1024)
            => new LineSegmentDetector(Cv.LineSegmentDetector.Create((Cv.LineSegmentDetectorModes) _refine, _scale, _sigma_scale, _quant, _ang_th, _log_eps, _density_th, _n_bins));
        public static void cvtColor(Mat src, Mat dst, int code, int dstCn = 0) => CvtColor(src.M, dst.M, (Cv.ColorConversionCodes) code, dstCn);
        public static void demosaicing(Mat src, Mat dst, int code, int dstCn = 0) => Demosaicing(src.M, dst.M, (Cv.ColorConversionCodes) code, dstCn);
        public static void dilate(Mat src, Mat dst, Mat kernel, Point anchor = null, int iterations = 1, int borderType = (int) Cv.BorderTypes.Constant, Scalar borderValue = null)
            => Dilate(src.M, dst.M, kernel.M, anchor?.ToCv, iterations, (Cv.BorderTypes) borderType, borderValue?.ToCv);
        public static void distanceTransform(Mat src, Mat dst, int distanceType, int maskSize)
            => DistanceTransform(src.M, dst.M, (Cv.DistanceTypes) distanceType, (Cv.DistanceTransformMasks) maskSize, CV_32F);

        /// <summary>Replaces the list's contents with the contours found, as Java's findContours does.</summary>
        public static void findContours(Mat image, IList contours, Mat hierarchy, int mode, int method, Point offset = null)
        {
            FindContours(image.M, out Cv.Mat[] found, hierarchy.M, (Cv.RetrievalModes) mode, (Cv.ContourApproximationModes) method, offset?.ToCv);
            contours.Clear();
            foreach (var contour in found) contours.Add(new MatOfPoint(contour));
        }

        public static Mat getPerspectiveTransform(Mat src, Mat dst) => new Mat(GetPerspectiveTransform(src.M, dst.M));
        public static bool isContourConvex(MatOfPoint contour) => IsContourConvex(contour.M);
        public static void medianBlur(Mat src, Mat dst, int ksize) => MedianBlur(src.M, dst.M, ksize);
        public static void resize(Mat src, Mat dst, Size dsize, double fx = 0, double fy = 0, int interpolation = (int) Cv.InterpolationFlags.Linear)
            => Resize(src.M, dst.M, dsize.ToCv, fx, fy, (Cv.InterpolationFlags) interpolation);
        public static void warpPerspective(Mat src, Mat dst, Mat M, Size dsize) => WarpPerspective(src.M, dst.M, M.M, dsize.ToCv);

        static Cv.Mat[] Mats(IList images) => images.Cast<Mat>().Select(m => m.M).ToArray();
        static Cv.Rangef[] Ranges(MatOfFloat ranges) => ranges.Elements<float>().Chunk(2).Select(r => new Cv.Rangef(r[0], r[1])).ToArray();
    }
}
