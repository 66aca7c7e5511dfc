/*
 * Finds the largest four-sided outline in a photo and returns its corners, widened slightly, for a
 * scanner debug screen. The constructor checks storage permission, decodes one image from the CV
 * folder on external storage and runs DetectPoints once per file found there. DetectPoints shrinks
 * the image to 300 pixels wide, rotates it, turns it gray, blurs it, finds edges and contours, and
 * keeps the biggest convex quadrilateral. It rejects that shape when it covers less than the
 * areaThreshold percentage of the image, then orders and pads its corners. The thresholds come
 * from a '~'-separated scanner settings string.
 */
using Android.Content;
using Android.Graphics;
using Android.Widget;
using Plugin.CurrentActivity;
using Plugin.Permissions;
using Plugin.Permissions.Abstractions;
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using Math = System.Math;

using OpenCV.Android;
using OpenCV.Core;
using OpenCV.ImgProc;
using OpenCV.Utils;


namespace TelveTix
{
    class frmScannerDebug : TsForm
    {

        public frmScannerDebug(TsForm parentForm) : base(parentForm, "debug")
        {

            var per = new TsPermissionsCheck();
            // Construction ends with nothing scanned if storage permission is not granted.
            if (!per.checkPermission(Permission.Storage, this, "The QR scanner requires it to work")) return;

            var dir = Android.OS.Environment.ExternalStorageDirectory.Path;
            var img = BitmapFactory.DecodeFile(dir + "/CV/1a.jpg");

            foreach (string file in Directory.GetFiles(dir + "/CV/"))
            {

                System.Drawing.Size s = new System.Drawing.Size();

                // Each pass hands over the same decoded bitmap and a fresh size; neither the
                // returned corners nor the size written back are kept.
                DetectPoints("", ref s, ref img);
                
            }
        }

        /// <summary>
        /// Writes the rotated working size into scaledSize and throws when no large enough
        /// quadrilateral is found, so callers must expect an exception; bmp is recycled inside and
        /// cannot be drawn afterwards.
        /// </summary>
        private OpenCV.Core.Point[] DetectPoints(string imagePath, ref System.Drawing.Size scaledSize, ref Bitmap bmp)
        {

            Mat initialMat = new Mat();
            Mat kernel = new Mat();

            OpenCV.Android.Utils.BitmapToMat(bmp, initialMat);
            bmp.Recycle();

            int rescale = 300;
            // Width is fixed at 300 and height is scaled by the same ratio: a 1200x1600 photo
            // gives ratio 4 and a 300x400 working image.
            double ratio = (double)initialMat.Width() / (double)rescale;
            Imgproc.Resize(initialMat, initialMat, new OpenCV.Core.Size(new OpenCV.Core.Point(rescale, initialMat.Height() / ratio)));

            // rotate image
            Core.Flip(initialMat.T(), initialMat, 1);

            Mat originalMat = new Mat();
            initialMat.CopyTo(originalMat);

            Imgproc.CvtColor(initialMat, initialMat, Imgproc.ColorBgr2gray);
            // The transpose followed by a horizontal flip turned the image 90 degrees clockwise,
            // so the 300x400 example is now 400 wide and 300 tall, and scaledSize reports that
            // rotated size.
            scaledSize = new System.Drawing.Size(Convert.ToInt32(initialMat.Size().Width), Convert.ToInt32(initialMat.Size().Height));


            // A 9x9 median blur removes speckle so that Canny, with low thresholds of 10 and 20,
            // marks mostly real outlines; dilation then closes small gaps so borders form closed
            // contours.
            Imgproc.MedianBlur(initialMat, initialMat, 9);
            Imgproc.Canny(initialMat, initialMat, 10, 20, 3, false);

            Imgproc.Dilate(initialMat, initialMat, kernel, new OpenCV.Core.Point(-1, -1), 1);

            Mat hierarchy = new Mat();
            MatOfPoint2f approxCurve;
            MatOfPoint res = null;
            double area = -1, arc, atemp;


            MatOfPoint mpThresh;
            IList<MatOfPoint> prevList = new Android.Runtime.JavaList<MatOfPoint>();

            // RetrList returns every contour flat, without nesting, so inner outlines compete with
            // outer ones on area alone.
            Imgproc.FindContours(initialMat, prevList, hierarchy, Imgproc.RetrList, Imgproc.ChainApproxSimple, new OpenCV.Core.Point(0, 0));

            foreach (MatOfPoint mp in prevList)
            {


                MatOfPoint2f pointToApprox = new MatOfPoint2f(mp.ToArray());

                arc = Imgproc.ArcLength(pointToApprox, true);

                approxCurve = new MatOfPoint2f();
                // The tolerance is 2% of the contour's perimeter, so a slightly ragged rectangle
                // collapses to four vertices.
                Imgproc.ApproxPolyDP(pointToApprox, approxCurve, 0.02 * arc, true);

                mpThresh = new MatOfPoint(approxCurve.ToArray());
                atemp = Math.Abs(Imgproc.ContourArea(mpThresh, false));

                // A candidate needs more than 200 pixels of area, exactly four vertices, convexity
                // and more area than the best so far; on ties the earlier contour is kept.
                if (atemp > 200 && approxCurve.ToArray().Length == 4 && Imgproc.IsContourConvex(mpThresh) && atemp > area)
                {
                    area = atemp;
                    res = mpThresh;

                }
            }

            // Turns the winning area into a percentage of the image: 30000 of a 400x300 image's
            // 120000 pixels is 25.
            double percent = (100.0 / ((double)initialMat.Height() * (double)initialMat.Width())) * area;
            Android.Util.Log.Warn("com.Zenvitecmoible", "area: " + percent.ToString());


            // When nothing qualified, area is still -1 and the percentage is negative, so with the
            // default threshold this also throws before res is used.
            if (percent < areaThreshold)
            {
                throw new Exception("Area detected to small");
            }

            double ScaleY = initialMat.Height();
            double ScaleX = initialMat.Width();
            // Both operands are the working height, so the multiple is 1 and the corners keep
            // their working coordinates.
            double multiple = (double)ScaleY / (double)initialMat.Height();

            Android.Runtime.JavaList<MatOfPoint> newKernel = new Android.Runtime.JavaList<MatOfPoint>();
            Android.Runtime.JavaList<OpenCV.Core.Point> points = new Android.Runtime.JavaList<OpenCV.Core.Point>();
            points.Add(new OpenCV.Core.Point(res.ToArray()[0].X * multiple, res.ToArray()[0].Y * multiple));
            points.Add(new OpenCV.Core.Point(res.ToArray()[1].X * multiple, res.ToArray()[1].Y * multiple));
            points.Add(new OpenCV.Core.Point(res.ToArray()[2].X * multiple, res.ToArray()[2].Y * multiple));
            points.Add(new OpenCV.Core.Point(res.ToArray()[3].X * multiple, res.ToArray()[3].Y * multiple));

            Converters.Vector_Point2f_to_Mat(points);

            MatOfPoint yo = new MatOfPoint(points.ToArray());
            newKernel.Add(yo);

            // split the corners into the top pair and the bottom pair
            List<OpenCV.Core.Point> topPoints = new List<OpenCV.Core.Point>();
            List<OpenCV.Core.Point> bottomPoints = new List<OpenCV.Core.Point>();
            int index = 0;
            // Sorting by Y puts the two smallest-Y corners in topPoints and the other two in
            // bottomPoints; within each pair, the smaller X becomes the left corner.
            foreach (OpenCV.Core.Point corner in newKernel.ToArray()[0].ToArray().OrderBy(arg => arg.Y))
            {
                if (index++ >= 2)
                    bottomPoints.Add(corner);
                else
                    topPoints.Add(corner);
            }

            OpenCV.Core.Point topLeft = topPoints[0].X < topPoints[1].X ? topPoints[0] : topPoints[1];
            OpenCV.Core.Point bottomLeft = bottomPoints[0].X < bottomPoints[1].X ? bottomPoints[0] : bottomPoints[1];
            OpenCV.Core.Point bottomRight = bottomPoints[0].X > bottomPoints[1].X ? bottomPoints[0] : bottomPoints[1];
            OpenCV.Core.Point topRight = topPoints[0].X > topPoints[1].X ? topPoints[0] : topPoints[1];

            // widen the detected area by a small margin, kept inside the image
            double marginY = ScaleY * 0.01;
            // Pads by 1% of each dimension and clamps between 1 and the image size: with a height
            // of 300 the margin is 3, so a top corner at Y 2 moves to 1, not -1.
            double marginX = ScaleX * 0.01;
            topLeft.Y = Math.Max(1, topLeft.Y - marginY);
            topRight.Y = Math.Max(1, topRight.Y - marginY);
            bottomRight.Y = Math.Min(ScaleY, bottomRight.Y + marginY);
            bottomLeft.Y = Math.Min(ScaleY, bottomLeft.Y + marginY);
            topLeft.X = Math.Max(1, topLeft.X - marginX);
            bottomLeft.X = Math.Max(1, bottomLeft.X - marginX);
            topRight.X = Math.Min(ScaleX, topRight.X + marginX);
            bottomRight.X = Math.Min(ScaleX, bottomRight.X + marginX);

            // Corners are returned counter-clockwise in image coordinates, starting at the top
            // left.
            return new OpenCV.Core.Point[] { topLeft, bottomLeft, bottomRight, topRight };
        }

        /// <summary>
        /// Reads the second '~'-separated field of the scanner settings as the minimum area
        /// percentage; a missing, null or non-numeric value falls back to 25.
        /// </summary>
        private int areaThreshold
        {
            get
            {
                try
                {
                    return Convert.ToInt32((TelveTix.TsStateSettings.NewScannerParams.Split('~'))[1]);
                }
                catch { return 25; }
            }
        }
        /// <summary>
        /// Reads the third field of the same settings string, falling back to 95 on any parse
        /// failure.
        /// </summary>
        private int whiteThreshold
        {
            get
            {
                try
                {
                    return Convert.ToInt32((TelveTix.TsStateSettings.NewScannerParams.Split('~'))[2]);
                }
                catch { return 95; }
            }
        }
    }
}
