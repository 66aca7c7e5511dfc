/*
 * Loads, downscales, rotates, compresses and saves image bitmaps and files while recovering from
 * out-of-memory failures. scaleBitmap and scaleBitmapAndSaveToFile retry after each memory error
 * with the target height cut to three quarters. memorySafeScaleAndSave does the same around
 * PlatformImageUtils.CompressImage until the size falls to 400. getBitmap reads only the image
 * bounds first so it can pick a sample size before the real decode. Memory failures go to
 * ReportOutOfMemoryException, which escalates to a diagnostic email only once the height is 1000
 * or below; storeExifData writes a map of values into the EXIF model tag.
 */
using System;
using System.IO;
using Android.App;
using Android.Content;
using Android.OS;
using Android.Views;
using Android.Graphics;
using Android.Media;
using Android.Provider;
using Android.Widget;
using TelveTix;
using TsPlatform;
using System.Collections.Generic; 

namespace com.QuadaBex.Activities
{
    public static class Act_ScanUtils
    {
        /// <summary>
        /// Scales the bitmap so its width is at most maxHeight, keeping the aspect ratio, then
        /// rotates it by the given degrees. A C# or Java out-of-memory error retries with maxHeight
        /// cut to 75%; any other exception is reported and rethrown.
        /// </summary>
        public static Bitmap scaleBitmap(Bitmap theBitmap, int maxHeight, int quality, int rotation)
        {
            bool keepTrying = true;
            int inSampleSize = 1;
            Bitmap result = null; 
            while (keepTrying)
            {
                try
                {
                    Matrix m = new Matrix();
                    BitmapFactory.Options ops = new BitmapFactory.Options();

                    result = theBitmap;
                    ops.InSampleSize = inSampleSize;
                    inSampleSize *= 2;
                    // The width, not the height, is compared with maxHeight. Example: 4000x3000
                    // with maxHeight 2000 gives ratio 2 and a 0.5 scale on both axes, so the
                    // result is 2000x1500; images already within the limit are only rotated.
                    if (result.Width > maxHeight)
                    {
                        float ratio = (float)result.Width / maxHeight;
                        float width = result.Width / ratio;
                        float height = result.Height / ratio;
                        m.PostScale(width / result.Width, height / result.Height);
                    }
                    m.PostRotate(rotation);
                    result = Bitmap.CreateBitmap(result, 0, 0, result.Width, result.Height, m, true);
                    
                    keepTrying = false;
                }
                catch (OutOfMemoryException)
                {
                    keepTrying = true;
                    ReportOutOfMemoryException("scaleBitmap (c# OOM)", "", maxHeight, quality, inSampleSize);

                }
                catch (Java.Lang.OutOfMemoryError)
                {
                    // A Java OutOfMemoryError has been thrown. We need to try again with a smaller maxHeight.
                    keepTrying = true;
                    ReportOutOfMemoryException("scaleBitmap (Java OOM)", "", maxHeight, quality, inSampleSize);

                }
                catch (Exception)
                { keepTrying = true; 
                    ReportOutOfMemoryException("scaleBitmap (c# exception)", "", maxHeight, quality, inSampleSize);
                    throw;
                }

                if (keepTrying)
                {
                    // The cast truncates, so a sequence of failures runs 2000, 1500, 1125, 843.
                    maxHeight = (int)(maxHeight * 0.75);
                }
            }
            return result;
        }

        /// <summary>
        /// Decodes the file at path, downsampling images over roughly 1.2 million pixels so the
        /// result has about maxDimension times maxDimension/aspect pixels. A maxDimension of -1, or
        /// one larger than the image's longer side, decodes at full size. Returns null after
        /// logging on any failure.
        /// </summary>
        public static Bitmap getBitmap(string path, int maxDimension)
        {
            Bitmap b = null;
            FileStream fs = null;
            try
            {
                BitmapFactory.Options options = new BitmapFactory.Options();
                // Bounds-only pass: fills OutWidth and OutHeight without allocating pixels, and
                // the stream it reads is closed and reopened below for the real decode.
                options.InJustDecodeBounds = true;
                fs = new FileStream(path, FileMode.Open);
                BitmapFactory.DecodeStream(fs, null, options);
                fs.Close();
                double maxSize = 1200000; // approximately 1200x1000 for a 1280x960 image 
                int inSampleSize = 1;
                if (maxDimension == -1 || maxDimension > Math.Max(options.OutWidth, options.OutHeight))
                {
                    inSampleSize = 1;
                }
                else
                {
                    int largerDimension = Math.Max(options.OutWidth, options.OutHeight);
                    int smallerDimension = Math.Min(options.OutWidth, options.OutHeight);
                    double dimensionRaito = (double)largerDimension / (double)smallerDimension;
                    // Target pixel count is maxDimension along the long side times the matching
                    // short side, plus 10000; inSampleSize is still 1 at this point. Example: a
                    // 4000x3000 image with maxDimension 1600 gives 1600 * 1200 + 10000 = 1930000.
                    maxSize = maxDimension * (maxDimension / dimensionRaito) * (1 / Math.Pow(inSampleSize, 2)) + 10000;
                    // Finds the smallest sample size that brings the pixel count to 1200000 or
                    // less. For 12000000 pixels, 1, 2 and 3 are too large and it stops at 4.
                    // Images already within that count keep 1 and are decoded without scaling,
                    // whatever maxDimension is.
                    while ((options.OutWidth * options.OutHeight) * (1 / Math.Pow(inSampleSize, 2)) > (1200000 /* 1280 x 960 pixels */))
                    {
                        inSampleSize++;
                    }
                }

                fs = new FileStream(path, FileMode.Open);
                if (inSampleSize > 1)
                {
                    // Steps back one so the decoded image stays above the target and is then
                    // scaled down rather than up; in the example it decodes at 3.
                    inSampleSize--;
                    options = new BitmapFactory.Options();
                    options.InSampleSize = inSampleSize;
                    b = BitmapFactory.DecodeStream(fs, null, options);
                    int height = b.Height;
                    int width = b.Width;
                    // Solves x * y = maxSize with x / y equal to the decoded width/height ratio.
                    // For 1.333, y = sqrt(1930000 / 1.333) ≈ 1203 and x ≈ 1604.
                    double y = Math.Sqrt(maxSize / (((double)width) / height));
                    double x = (y / height) * width;

                    Bitmap scaledBitmap = Bitmap.CreateScaledBitmap(b, (int)x, (int)y, true);
                    // The intermediate bitmap is recycled and a collection forced so its memory is
                    // freed before the scaled copy is returned.
                    b.Recycle();
                    b = scaledBitmap;

                    System.GC.Collect();
                }
                else
                {
                    b = BitmapFactory.DecodeStream(fs);
                }
            }
            catch
            {

                // If the app crashed here - then the scan page may not be able to load (depending on the type of crash here)
                TsLogger.LogGeneralLog("Exception in Act_Scan2.getBitmap()");
                

                // Releases whatever was allocated, so callers must handle a null bitmap.
                DisposeBitmap(b);
                DisposeStream(fs);

                return null;
            }
            DisposeStream(fs);

            return b;
        }

        public static void DisposeStream(FileStream stream)
        {
            if (stream != null)
            {
                stream.Flush();
                stream.Close();
                stream.Dispose();
                stream = null;
            }
        }

        public static void DisposeBitmap(Bitmap bmp)
        {
            if (bmp != null)
            {
                bmp.Dispose();
                bmp = null;
            }
        }

        /// <summary>
        /// Compresses the image file through PlatformImageUtils at quality 90. After any exception
        /// it shrinks maxSize to 75% and tries again. Example: 1000, 750, 562, 421, then 315 falls
        /// below the 400 floor and throws.
        /// </summary>
        public static void memorySafeScaleAndSave(string path, int maxSize)
        {
            int quality = 90;
            bool keepTrying = true;
            while (keepTrying)
            {
                keepTrying = false;
                try
                {
                    System.GC.Collect();
                    bool didCompress = false; 
                    PlatformImageUtils.CompressImage(new PlatformFile(path), maxSize, maxSize, ref didCompress, quality); 
                }
                catch
                {
                    TsLogger.LogGeneralLog(string.Format("Exception caught in Act_scan2.memorySafeScaleAndSave| path : {0} | Max Size : {1} | Quality : {2}", path, maxSize, quality)); 
                    System.GC.Collect();
                    maxSize = (int)(maxSize * 0.75);
                    if (maxSize > 400)
                    {
                        keepTrying = true;
                    } 

                }
                
                // This check runs after every pass, including a successful one, so a call that
                // starts at 400 or below throws.
                if (maxSize <= 400)
                {
                    TsLogger.LogGeneralLog(string.Format("Exception - Failed to scale and save {0}. Max size: {1}. Act_scan2.memorySafeScaleAndSave", path, maxSize));

                    throw (new Exception(string.Format("Failed to scale and save {0}. Max size: {1}. Act_scan2.memorySafeScaleAndSave", path, maxSize)));
                }
            }
        }

        /// <summary>
        /// Scales and rotates originalBitmap through scaleBitmap, then writes it to filename in the
        /// given format, or JPEG when none is given. An out-of-memory error while scaling or
        /// writing shrinks maxHeight to 75% and repeats; other exceptions go to the caller.
        /// </summary>
        public static void scaleBitmapAndSaveToFile(Bitmap originalBitmap, int maxHeight, int quality, string filename, int rotation, Bitmap.CompressFormat format = null)
        {
            if (format == null)
            {
                format = Bitmap.CompressFormat.Jpeg;
            }
            FileStream outStream = null;
            bool outOfMemory = true;
            while (outOfMemory)
            {
                try
                {
                    Bitmap b = scaleBitmap(originalBitmap, maxHeight, quality, rotation);

                    // if the file exists, we need to truncate it otherwise we will have problems, since the average image size will have reduced from the previous one

                    if (File.Exists(filename))
                    {
                        outStream = new FileStream(filename, FileMode.Truncate);
                    }
                    else
                    {
                        outStream = new FileStream(filename, FileMode.OpenOrCreate);
                    }
                    b.Compress(format, quality, outStream);
                    DisposeBitmap(b);
                    DisposeStream(outStream);
                    outOfMemory = false;
                }
                catch (Exception e) when (e is OutOfMemoryException || e is Java.Lang.OutOfMemoryError)
                {
                    outOfMemory = true;
                    ReportOutOfMemoryException("scaleBitmapAndSaveToFile", filename, maxHeight, quality);
                }

                if (outOfMemory)
                {
                    maxHeight = (int)(maxHeight * 0.75);
                }
            }
        }

        /// <summary>
        /// While maxImageHeight is above 1000 the report is only logged, and only with the
        /// NewScanning debug module enabled. At 1000 or below a diagnostic email is queued. Any
        /// failure while reporting is swallowed so the caller's retry loop carries on.
        /// </summary>
        public static void ReportOutOfMemoryException(string methodName, string filename, int maxImageHeight, int quality, int inSampleSize = -1)
        {
            try
            {
                if (maxImageHeight > 1000)
                {
                    if (TsDebugSettings.DebugEnabled(TsDebugSettings.DebugModule.NewScanning))
                    {
                        TsLogger.LogGeneralLog("Max image Height > 1000. OutOfMemory Exception in ScanActivity (scaleBitmapAndSaveToFile) inSampleSize: " + inSampleSize.ToString() + " maxHeight: " + maxImageHeight.ToString() + " quality: " + quality.ToString() + " filename: " + filename);
                    }
                    return;
                }
                TsCommunications.QueueDiagnosticEmail(new Exception("OutOfMemory Exception in ScanActivity (scaleBitmapAndSaveToFile) inSampleSize: " + inSampleSize.ToString() + " maxHeight: " + maxImageHeight.ToString() + " quality: " + quality.ToString() + " filename: " + filename), "");
            }
            catch
            {

            }
        }

        /// <summary>
        /// Writes every map entry as "key = value; " after a fixed prefix into the EXIF Model tag,
        /// replacing its old value, and saves the file. Example: {a: 1, b: 2} appends "a = 1; b =
        /// 2; " in the dictionary's enumeration order. An empty map leaves only the prefix.
        /// </summary>
        public static void storeExifData(string path, Dictionary<string, string> map)
        {
            ExifInterface exif = new ExifInterface(path);
            string modelVal = "Zenvitec ";
            foreach (var kvp in map)
            {
                modelVal = modelVal + kvp.Key + " = " + map[kvp.Key] + "; ";
            }
            exif.SetAttribute(ExifInterface.TagModel, modelVal);
            exif.SaveAttributes();
        }
    }
}
