// Stands in for OpenCV's Java API, packages org.opencv.imgcodecs (Imgcodecs) and org.opencv.utils (Converters), over OpenCvSharp.
using System.Collections;
using System.Linq;
using Java.Interop;
using Cv = OpenCvSharp;

namespace OpenCV.JavaSide
{
    [JavaSide("org/opencv/imgcodecs/Imgcodecs")]
    public static class Imgcodecs
    {
        public static Mat imread(string filename, int flags) => new Mat(Cv.Cv2.ImRead(filename, (Cv.ImreadModes) flags));
        public static bool imwrite(string filename, Mat img, MatOfInt @params) => Cv.Cv2.ImWrite(filename, img.M, @params.Elements<int>());
    }

    [JavaSide("org/opencv/utils/Converters")]
    public static class Converters
    {
        public static Mat vector_Point2f_to_Mat(IList pts) => new MatOfPoint2f(pts.Cast<Point>().ToArray());
    }
}
