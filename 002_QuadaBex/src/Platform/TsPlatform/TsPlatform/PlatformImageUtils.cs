/*
 * Shrinks, re-orients and re-encodes JPEG photos on disk, and can stamp a caption onto one. Every
 * path goes through the private CompressImage. A bounds-only decode reads the original size, and a
 * target size that fits inside maxWidth by maxHeight is derived from it. CalculateInSampleSize
 * picks an integer subsample factor so the real decode uses less memory. The subsampled bitmap is
 * drawn scaled onto a bitmap of exactly the target size, rotated by a forced angle or by the EXIF
 * orientation, and optionally written back over the source file as JPEG. The public wrappers
 * differ in whether the resulting bitmap is handed back or recycled.
 */
using System;
using Android.Graphics;
using System.IO;
using TelveTix;
using Android.Media;
using com.QuadaBex.Activities;

namespace TsPlatform
{
    public class PlatformImageUtils
    {
        public const int IMAGE_MAX_DIMENSION = 1200000;

        /// <summary>
        /// Scales the photo to the communications photo size, which also rewrites the file because
        /// save is true. It then copies the result into a mutable bitmap, draws the text in yellow
        /// serif near the bottom and writes it back as JPEG at quality 90. Returns true when
        /// something went wrong, either an exception or an empty file afterwards, and false on
        /// success; both failure cases queue a diagnostic email.
        /// </summary>
        public static bool DrawTextToBitmap(PlatformFile file, string text)
        {
            try
            {
                // Arguments go in height, width order to match ScaledBitmap. The result is null
                // when decoding fails, in which case the GetConfig call below throws and the catch
                // reports it.
                Bitmap orig = PlatformImageUtils.ScaledBitmap(file, TsCommunications.PhotoHeight, TsCommunications.PhotoWidth, true);
                float scale = TsActivity.CurrentActivity.Resources.DisplayMetrics.Density;

                // GetConfig can return null for bitmaps whose format is not one of the public
                // configs; Argb8888 is then used so Copy has a concrete format.
                Bitmap.Config bitmapConfig = orig.GetConfig();

                if (bitmapConfig == null)
                {
                    bitmapConfig = Bitmap.Config.Argb8888;
                }
                // resource bitmaps are imutable, 
                // so we need to convert it to mutable one
                Bitmap source = orig.Copy(bitmapConfig, true);

                Canvas canvas = new Canvas(source);

                // new antialised Paint
                Paint paint = new Paint(PaintFlags.AntiAlias);
                paint.SetTypeface(Typeface.Serif);    // Font Name
                paint.Color = Color.Yellow;              // Color
                paint.SetShadowLayer(1f, 0f, 1f, Color.White); // Text Overlapping Pattern
                // 14 density-independent pixels converted to real pixels, e.g. 28 px on a
                // density-2 screen.
                paint.TextSize = (int)(14 * scale); // Text Size

                // draw text to the Canvas center
                Rect bounds = new Rect();
                paint.GetTextBounds(text, 0, text.Length, bounds);
                // Centres the text horizontally: a 1200 px wide image with 300 px wide text gives
                // x = 450.
                int x = (source.Width - bounds.Width()) / 2;
                // y is the text baseline, placed one text height plus 14 px above the bottom edge.
                int y = source.Height - bounds.Height() - 14;

                canvas.DrawText(text, x, y, paint);

                // Writes over the same file that the scaling step just produced.
                FileStream fOut = new FileStream(file.GetFullPathName(), System.IO.FileMode.OpenOrCreate);
                source.Compress(Android.Graphics.Bitmap.CompressFormat.Jpeg, 90, fOut);
                DisposeStream(fOut);
                DisposeBitmap(source);

                // An empty file after writing counts as failure even though no exception was
                // thrown.
                if (file.Size() <= 0 )
                {
                    string s = "File: " + file.GetFullPathName() + " failed at DrawTextToBitmap(), size: " + file.Size().ToString();
                    TsLogger.LogGeneralLog(s);
                    TsCommunications.QueueDiagnosticEmail(s);
                    return true;
                }

                return false;
            }
            catch (System.Exception e)
            {
                TsCommunications.QueueDiagnosticEmail(new PlatformException(e, ""));
                return true;
            }
            
        }

        /// <summary>
        /// Reads only the header bounds, so no pixels are decoded; a square image reports false.
        /// </summary>
        public static bool IsPortrait(PlatformFile imagefile)
        {
            int width = 0;
            int height = 0;
            GetImageDimensions(imagefile, ref width, ref height);

            return height > width;
        }

        /// <summary>
        /// Returns the processed bitmap, which the caller owns and must recycle. The corrupt flag
        /// is discarded, so a null return is the only sign of a failed decode. With save true the
        /// file is also rewritten, except when neither scaling nor rotation is needed, because
        /// CompressImage then returns early.
        /// </summary>
        public static Bitmap ScaledBitmap(PlatformFile imageFile, float maxHeight, float maxWidth, bool save = false)
        {
            Bitmap scaledBitmap = null;
            bool imageCorrupt = false;
            PlatformImageUtils.CompressImage(imageFile, maxHeight, maxWidth, save, ref scaledBitmap, ref imageCorrupt);
            return scaledBitmap;
        }

        /// <summary>
        /// Processes the file in place, since save is always true, and then frees the resulting
        /// bitmap, so the only outputs are the rewritten file and imageCorrupt. For forceRotate, -2
        /// follows the EXIF orientation and -1 keeps the current orientation but still re-renders
        /// and saves. A value of 0 or more rotates by that many degrees, and values below -2 are
        /// logged and get no rotation.
        /// </summary>
        public static void CompressImage(PlatformFile imageFile, float maxHeight, float maxWidth, ref bool imageCorrupt, int jpegQuality = 90, int forceRotate = -2)
        {

            Bitmap scaledBitmap = null;
            if (TsDebugSettings.DebugEnabled(TsDebugSettings.DebugModule.CompressImage))
            {
                TsLogger.LogGeneralLog(String.Format("Debug Module = {0} : ImageFile = {1} | maxHeight = {2} | maxWidth = {3} | imageCorrupt = {4}| jpegQuality = {5} | forceRotate = {6}",
                    TsDebugSettings.DebugModule.CompressImage.ToString(), imageFile.GetFullPathName(), maxHeight, maxWidth, imageCorrupt, jpegQuality, forceRotate));
            }
            CompressImage(imageFile, maxHeight, maxWidth, true, ref scaledBitmap, ref imageCorrupt, jpegQuality, forceRotate);

            // Recycled here because nothing outside this method receives the bitmap.
            if (scaledBitmap != null)
            {
                scaledBitmap.Recycle();
                scaledBitmap.Dispose();
                scaledBitmap = null;
            }
        }


        /// <summary>
        /// Both outputs come back by ref: scaledBitmap stays null on a failed decode, and the
        /// caller owns any bitmap returned.
        /// </summary>
        private static void CompressImage(PlatformFile file, float maxHeight, float maxWidth, bool save, ref Bitmap scaledBitmap, ref bool imageCorrupt, int jpegQuality = 90, int forceRotate = -2)
        {
            bool debugging = TsDebugSettings.DebugEnabled(TsDebugSettings.DebugModule.CompressImage);
            // first decode with inJustDecodeBounds=true to check dimensions
            BitmapFactory.Options options = new BitmapFactory.Options();
            // A bounds-only decode fills OutWidth and OutHeight without allocating pixels; its
            // returned bitmap is ignored.
            options.InJustDecodeBounds = true;
            if (debugging) { TsLogger.LogGeneralLog(String.Format("Stage = Pre Decode File | maxHeight = {0} | maxWidth = {1} | imageCorrupt = {2}| jpegQuality = {3} | forceRotate = {4}",
                    maxHeight, maxWidth, imageCorrupt, jpegQuality, forceRotate)); }
            PlatformImageUtils.DecodeFile(file, options);

            // Calculate inSampleSize from current image dimensions
            int actualHeight = options.OutHeight;
            int actualWidth = options.OutWidth;
            bool scalingRequired = false;
            if (debugging) { TsLogger.LogGeneralLog(String.Format("Stage = Post Decode File | actualWidth = {0} | actualHeight = {1} | maxHeight = {2} | maxWidth = {3}",
                    actualWidth, actualHeight, maxHeight, maxWidth)); }
            // Only shrinks, never enlarges: an image already within both limits keeps its size.
            if (actualHeight > maxHeight || actualWidth > maxWidth)
            {
                float widthRatio = (float)actualWidth / (float)maxWidth;
                float heightRatio = (float)actualHeight / (float)maxHeight;
                // The larger ratio wins, so both sides fit and the aspect ratio is kept. Example:
                // a photo 3000 wide by 4000 high, with maxWidth 1600 and maxHeight 1200, gives
                // ratios 1.875 and 3.333, so the target becomes 900 by 1200.
                float ratio = System.Math.Max(widthRatio, heightRatio);
                if (debugging) { TsLogger.LogGeneralLog(String.Format("Stage = Ratios | widthRatio = {0} | heightRatio = {1} | ratio = {2}",
                    widthRatio, heightRatio, ratio)); }
                // The int cast truncates, so a side can come out a pixel under the exact quotient.
                actualWidth = (int)(actualWidth / ratio);
                actualHeight = (int)(actualHeight / ratio);
                if (debugging) { TsLogger.LogGeneralLog(String.Format("Stage = Post actual height/width update | actualWidth = {0} | actualHeight = {1}",
                    actualWidth, actualHeight)); }
                scalingRequired = true;
            }

            // Setting inSampleSize value allows to load a scaled down version of the original image
            if (debugging) { TsLogger.LogGeneralLog(String.Format("Stage = Setting Sample Size | actualWidth = {0} | actualHeight = {1} ",
                    actualWidth, actualHeight)); }
            // At this point options still holds the original bounds, while actualWidth and
            // actualHeight hold the target size.
            options.InSampleSize = PlatformImageUtils.CalculateInSampleSize(options, actualWidth, actualHeight);
            

            // Decode bitmap with inSampleSize set
            options.InJustDecodeBounds = false;
            options.InPurgeable = true;
            options.InInputShareable = true;
            // Gives the decoder a 16 KB scratch buffer.
            options.InTempStorage = new byte[16 * 1024];
            if (debugging) { TsLogger.LogGeneralLog("Stage = Pre Decode File pt2"); }
            // After this full decode, OutWidth and OutHeight describe the subsampled bitmap rather
            // than the file, and the ratios below rely on that.
            Bitmap unscaledBitmap = PlatformImageUtils.DecodeFile(file, options);
            if (debugging) { TsLogger.LogGeneralLog(String.Format("Stage = Post Decode File pt2 | Is Bitmap null = {0} | scalingRequired = {1} | save = {2}",
                    unscaledBitmap == null, scalingRequired, save)); }

            //Image orientation
            ExifInterface exif = new ExifInterface(file.GetFullPathName());
            // A missing orientation tag is treated as Normal.
            int orientation = exif.GetAttributeInt(ExifInterface.TagOrientation, (int)Android.Media.Orientation.Normal);
            // True when a forced value of -1 or more was passed, or when the EXIF tag asks for a
            // 90, 180 or 270 degree turn; mirrored orientations do not count.
            bool forceRotateAngle = forceRotate >= -1 || (forceRotate <= -2 && (orientation == (int)Android.Media.Orientation.Rotate90 || orientation == (int)Android.Media.Orientation.Rotate180 || orientation == (int)Android.Media.Orientation.Rotate270));
            // Nothing to scale and nothing to save: the decoded bitmap is returned as is, and
            // imageCorrupt is cleared even if the decode returned null.
            if (!scalingRequired && !save)
            {
                imageCorrupt = false;
                scaledBitmap = unscaledBitmap;
                return;
            }
            // Nothing to scale or rotate: the decoded bitmap is returned and the file is left
            // unchanged even when save is true; imageCorrupt keeps the caller's value.
            if (!scalingRequired && !forceRotateAngle)
            {
                scaledBitmap = unscaledBitmap;
                return;
            }

            // Reached only when work remains, so a null decode here is reported as a corrupt image
            // and scaledBitmap stays null.
            if (unscaledBitmap == null)
            {
                imageCorrupt = true;

                TsCommunications.QueueDiagnosticEmail(new PlatformException(new System.Exception("Corrupted image: " + file.GetFileName()), ""));
                return;
            }

            // Here we create the bitmap(of scaled size) onto which we are going to draw the scaled bitmap.
            // Create an empty bitmap of the required size.
            if (debugging) { TsLogger.LogGeneralLog(String.Format("Stage = Creating scaled Bitmap | Actual Width = {0} | Actual Height = {1}", actualWidth, actualHeight)); }
            imageCorrupt = false;
            // The target bitmap is always Argb8888, whatever the source format.
            scaledBitmap = Bitmap.CreateBitmap(actualWidth, actualHeight, Bitmap.Config.Argb8888);
            if (debugging) { TsLogger.LogGeneralLog(String.Format("Stage = Scaled Bitmap | Is Scaled Bitmap null = {0}", unscaledBitmap == null)); }

            // Maps the subsampled bitmap onto the target. Example: a 4000 by 3000 file with target
            // 1600 by 1200 gets inSampleSize 2 and a 2000 by 1500 decode, so both ratios are 0.8.
            float ratioX = actualWidth / (float)options.OutWidth;
            float ratioY = actualHeight / (float)options.OutHeight;
            float middleX = actualWidth / 2.0f;
            float middleY = actualHeight / 2.0f;
            if (debugging)
            {
                TsLogger.LogGeneralLog(String.Format("Stage = Ratio and Middle Calculations | (ratioX) {0} = {1} (actualWidth) / {2} (options.OutWidth) ",
                    ratioX, actualWidth, (float)options.OutWidth) +
                    String.Format("| (ratioY) {0} = {1} (actualWidth) / {2} (options.OutHeight) ",
                    ratioX, actualHeight, (float)options.OutHeight) +
                    String.Format("| middleX = {0} | middleY = {1} ", middleX, middleY));
            }
            

            Matrix scaleMatrix = new Matrix();          // Setup the matrix transform for our drawing
            // Scaling about the centre, combined with drawing the source centred on that same
            // point, makes the scaled image fill the target exactly.
            scaleMatrix.SetScale(ratioX, ratioY, middleX, middleY);
            if (debugging) { TsLogger.LogGeneralLog("Stage = scaleMatrix Set"); }


            Canvas canvas = new Canvas(scaledBitmap);   // Instantiate a new canvas
            if (debugging) { TsLogger.LogGeneralLog("Stage = Canvas Created"); }
            canvas.Matrix = scaleMatrix;                // Apply our transfrom to our canvas.

            // The FilterBitmap paint smooths the downscale. The source is freed straight after,
            // because only the scaled copy is kept.
            canvas.DrawBitmap(unscaledBitmap, middleX - unscaledBitmap.Width / 2f, middleY - unscaledBitmap.Height / 2f,
                new Paint(PaintFlags.FilterBitmap));
            unscaledBitmap.Recycle();
            unscaledBitmap.Dispose();
            unscaledBitmap = null;
            if (debugging) { TsLogger.LogGeneralLog(String.Format("Stage = Bitmap drawn | forceRotate = {0}", forceRotate)); }

            // Forced mode: -1 leaves the matrix as identity so only a copy is made, while 0 or
            // more rotates by that many degrees.
            if (forceRotate >= -1)
            {
                Matrix m = new Matrix();
                if (forceRotate >= 0)
                    m.PostRotate(forceRotate);
                if (debugging) { TsLogger.LogGeneralLog(String.Format("Stage = Create Bitmap | forceRotate = {0} | ScaledBitmap.Width = {1} | ScaledBitmap.Height {2}",
                    forceRotate, scaledBitmap.Width, scaledBitmap.Height)); }
                    // For 90 and 270 degree turns the new bitmap has width and height swapped.
                    Bitmap rotatedBitmap = Bitmap.CreateBitmap(scaledBitmap, 0, 0, scaledBitmap.Width,
                    scaledBitmap.Height, m, true);
                    // The old bitmap is freed only when a different instance came back, since
                    // CreateBitmap may return its source unchanged.
                    if (rotatedBitmap != scaledBitmap) { scaledBitmap.Recycle(); scaledBitmap.Dispose(); }
                    scaledBitmap = rotatedBitmap;

            }
            else
            {
                // If rotation fails here, the failure is reported and the unrotated scaled bitmap
                // is kept and still saved.
                try
                {
                    Matrix m = new Matrix();
                    // EXIF mode maps each rotate tag to the matching clockwise turn; any other tag
                    // leaves the identity matrix.
                    if (forceRotate == -2)
                    {
                        if (orientation == (int)Android.Media.Orientation.Rotate90)
                        {
                            m.PostRotate(90);
                        }
                        else if (orientation == (int)Android.Media.Orientation.Rotate180)
                        {
                            m.PostRotate(180);
                        }
                        else if (orientation == (int)Android.Media.Orientation.Rotate270)
                        {
                            m.PostRotate(270);
                        }
                    }
                    else
                    {
                        TsLogger.LogGeneralLog(String.Format("CompressImage() - Force rotate is less than -2 (Value = {0})", forceRotate));
                    }

                    if (debugging)
                    {
                        TsLogger.LogGeneralLog(String.Format("Stage = 'Else' Create Bitmap | forceRotate = {0} | ScaledBitmap.Width = {1} | ScaledBitmap.Height {2}",
                            forceRotate, scaledBitmap.Width, scaledBitmap.Height));
                    }
                    Bitmap rotatedBitmap = Bitmap.CreateBitmap(scaledBitmap, 0, 0, scaledBitmap.Width,
                        scaledBitmap.Height, m, true);
                    if (rotatedBitmap != scaledBitmap) { scaledBitmap.Recycle(); scaledBitmap.Dispose(); }
                    scaledBitmap = rotatedBitmap;
                }
                catch (System.Exception exception)
                {
                    TsCommunications.QueueDiagnosticEmail(exception, "");
                }
            }

            if (debugging) { TsLogger.LogGeneralLog(String.Format("Stage = Save | Save = {0}", save)); }
            // Save the scaled image to file
            if (save)
            {
                // The file is overwritten in place; FileMode.Create truncates any old content
                // first.
                FileStream f = null;
                string filename = file.GetFullPathName();
                try
                {
                    if (debugging) { TsLogger.LogGeneralLog("Stage = Opening file stream | filename  = " + filename); }
                    f = new FileStream(filename, FileMode.Create);
                    if (debugging) { TsLogger.LogGeneralLog(String.Format("Stage = Compress file output | FileStream.Length = {0}", f.Length)); }
                    scaledBitmap.Compress(Android.Graphics.Bitmap.CompressFormat.Jpeg, jpegQuality, f);
                    if (debugging) { TsLogger.LogGeneralLog(String.Format("Stage = Compressed | FileStream.Length = {0} | filename  = {1} ", f.Length, filename)); }
                }
                catch (Java.Lang.OutOfMemoryError e)
                {
                    // Each failure is logged and queued as a diagnostic, then rethrown to the
                    // caller; f.Dispose below runs only when compression succeeds.
                    TsLogger.LogGeneralLog("OutOfMemory in CompressImage() | Message : " + e.Message + " | Stacktrace : " + e.StackTrace + " ");
                    TsCommunications.QueueDiagnosticEmail("OutOfMemory in CompressImage()  | Messgae : " + e.Message + " | Stacktrace : " + e.StackTrace + " ");
                    throw;
                }
                catch (Java.Lang.Exception e)
                {
                    TsLogger.LogGeneralLog("Java Exception in CompressImage() | Type  : " + e.GetType().ToString() + " | Message : " + e.Message + " | StackTrace = " + e.StackTrace);
                    TsCommunications.QueueDiagnosticEmail("Java Exception in CompressImage() | Type  : " + e.GetType().ToString() + " | Message : " + e.Message + " | StackTrace = " + e.StackTrace);
                    throw;
                }
                catch (System.Exception e)
                {
                    TsLogger.LogGeneralLog("Message : " + e.Message + " | StackTrace : " + e.StackTrace);
                    TsCommunications.QueueDiagnosticEmail(e, "");
                    throw;
                }
                catch
                {
                    // The parameterless catch reports the call's parameter values before
                    // rethrowing.
                    TsCommunications.QueueDiagnosticEmail(new PlatformException(new System.Exception(String.Format("Something has gone very wrong in PlatformImageUtils.CompressImage" +
                        "(PlatformFile file, {0}, {1}, {2}, ref Bitmap scaledBitmap, {3},  {4}, {5}) .....", maxHeight, maxWidth, save, imageCorrupt, jpegQuality, forceRotate)), ""));
                    throw;
                }

                f.Dispose();
            }
        }

        private static Bitmap DecodeFile(PlatformFile file, BitmapFactory.Options options)
        {
            return BitmapFactory.DecodeFile(file.GetFullPathName(), options);
        }

        /// <summary>
        /// Picks the subsample factor for the real decode from the original bounds in options and
        /// the target size. The rounded ratio is a starting point, and the loop raises it until the
        /// subsampled pixel count is at most twice the target's. Example: 4000 by 3000 to 1600 by
        /// 1200 rounds 2.5 to 2 on both axes, because Math.Round rounds halves to even. Then
        /// 12,000,000 / 4 = 3,000,000 is within 3,840,000, so 2 is returned.
        /// </summary>
        private static int CalculateInSampleSize(BitmapFactory.Options options, int reqWidth, int reqHeight)
        {
            // Raw height and width of image
            int height = options.OutHeight;
            int width = options.OutWidth;
            int inSampleSize = 1;

            // An image already within the target keeps factor 1, and the loop below never runs
            // because its pixel count is already under the limit.
            if (height > reqHeight || width > reqWidth)
            {
                int heightRatio = (int) System.Math.Round((float)height / (float)reqHeight);
                int widthRatio = (int) System.Math.Round((float)width / (float)reqWidth);

                // Choose the smallest ratio as inSampleSize value, this will guarantee a final image
                // with both dimensions larger than or equal to the requested height and width.
                inSampleSize = heightRatio < widthRatio ? heightRatio : widthRatio;
            }

            // To keep memory usage down set upper limit
            float totalPixels = width * height;
            float totalResolutionPixels = reqWidth * reqHeight * 2; // Allow twice the resolution to increase the detail in the image


            // Each step adds 1, so the result can be any positive integer, not only a power of
            // two.
            while ((totalPixels / (float)(inSampleSize * inSampleSize)) > totalResolutionPixels)
            {
                inSampleSize++;
            }

            return inSampleSize;
        }

        private static void GetImageDimensions(PlatformFile file, ref int width, ref int height)
        {
            var options = PlatformImageUtils.GetBitmapOptions(file.GetFullPathName());
            width = options.OutWidth;
            height = options.OutHeight;
        }

        /// <summary>
        /// Bounds-only decode: the options come back with OutWidth and OutHeight filled, and no
        /// bitmap is kept.
        /// </summary>
        private static BitmapFactory.Options GetBitmapOptions(string file)
        {
            BitmapFactory.Options options = new BitmapFactory.Options();
            options.InJustDecodeBounds = true;
            BitmapFactory.DecodeFile(file, options);
            return options;
        }

        private static void DisposeStream(FileStream stream)
        {
            if (stream != null)
            {
                stream.Close();
                stream.Dispose();
                stream = null;
            }
        }

        /// <summary>
        /// Disposes the managed wrapper only; unlike the paths in CompressImage, it does not call
        /// Recycle.
        /// </summary>
        private static void DisposeBitmap(Bitmap bmp)
        {
            if (bmp != null)
            {
                bmp.Dispose();
                bmp = null;
            }
        }
    }
}
