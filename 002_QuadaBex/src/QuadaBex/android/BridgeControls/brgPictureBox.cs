/*
 * Binds an ImageView to a TsPictureBox and loads its image from three sources, tried in order. The
 * first is a drawable resource named after the file, the second is an image file on disk decoded
 * with subsampling, and the last is the "logo_com_quadabex" resource for names containing
 * "logo_com_quadabex_". Taps are passed to the model's HandleMouseDown. decodeFile stores the
 * display size it computes in mbrWidth and mbrHeight, and imageHeight exposes the height.
 */
using Android.App;
using Android.Graphics;
using Android.Graphics.Drawables;
using Android.Views;
using Android.Widget;
using Java.IO;
using System;
using System.IO;
using System.Threading;
using TelveTix;

namespace com.QuadaBex.BridgeControls
{
    class brgPictureBox : ClickableObject
    {
        private ImageView mbrImageView;
        private TsPictureBox mbrPictureBox;
        private int mbrWidth, mbrHeight;

        /// <summary>
        /// A maxWidth of -1 means no limit: resource drawables keep their own bounds and files
        /// decode at full size.
        /// </summary>
        public brgPictureBox(ImageView imageView, ref TsPictureBox pictureBox, int maxWidth = -1) : base(imageView)
        {
            mbrImageView = imageView;
            mbrPictureBox = pictureBox;

            mbrImageView.Visibility = pictureBox.Visible ? ViewStates.Visible : ViewStates.Gone;
            Drawable drawable = GetDrawable(pictureBox.ImageName, maxWidth);
            if (drawable != null)
            {
                mbrImageView.SetImageDrawable(drawable);
            }
            else if (System.IO.File.Exists(mbrPictureBox.ImageName))
            {
                mbrImageView.SetImageBitmap(decodeFile(new Java.IO.File(mbrPictureBox.ImageName), maxWidth));
            }
            else if (pictureBox.ImageName.Contains("logo_com_quadabex_"))
            {
                //bugzilla #1439 - if we don't recognise an mbrImageView, fall back to logo
                mbrImageView.SetImageDrawable(GetDrawable("logo_com_quadabex", maxWidth));
            }

            // The image name is stored in the view's Tag even when no image could be loaded.
            mbrImageView.Tag = mbrPictureBox.ImageName;

            OnClick += (View sender) =>
            {
                mbrPictureBox.HandleMouseDown();
            };
        }


        /// <summary>
        /// Finds a drawable resource by file name. It lower-cases the name, treats / and \ the
        /// same, keeps the last path segment and strips .bmp or .png, so "Images/Logo.PNG" looks up
        /// "logo". It returns null when no resource matches. A scale other than -1 sets square
        /// bounds of scale by scale pixels.
        /// </summary>
        public static Drawable GetDrawable(string filename, int scale = -1)
        {
            String temp;
            Drawable rbrDrawable = null;

            string[] findRes = filename.ToLower().Replace('/', '\\').Split('\\');
            temp = findRes[findRes.Length - 1];
            temp = temp.Replace(".bmp", "").Replace(".png", "");

            int resourceID = Application.Context.Resources.GetIdentifier(temp, "drawable", Application.Context.PackageName);

            if (resourceID != 0)
            {
                rbrDrawable = Application.Context.Resources.GetDrawable(resourceID);
                if (scale != -1)
                {
                    rbrDrawable.SetBounds(0, 0, scale, scale);
                }
            }

            return rbrDrawable;
        }
        /// <summary>
        /// Stays 0 until decodeFile has run, so only images loaded from a file report a height.
        /// </summary>
        public int imageHeight
        {
            get
            {
                return mbrHeight;
            }
        }

        /// <summary>
        /// First reads only the image size, using InJustDecodeBounds, so no pixels are loaded. A
        /// failed open is retried every second, and after eleven failed attempts the last exception
        /// is rethrown.
        /// </summary>
        private Bitmap decodeFile(Java.IO.File f, int maxWidth)
        {
            //Decode image size
            BitmapFactory.Options o = new BitmapFactory.Options();
            o.InJustDecodeBounds = true;
            FileStream stream1;
            int i = 0;
            while (true)
            {
                try
                {
                    stream1 = new FileStream(f.AbsolutePath, FileMode.Open, FileAccess.ReadWrite, FileShare.ReadWrite);
                    BitmapFactory.DecodeStream(stream1, null, o);
                    stream1.Close();

                    break;
                }
                catch (Exception ex)
                {
                    if (i++ >= 10)
                        throw ex;
                    Thread.Sleep(1000);
                }
            }

            // With a maxWidth, the target height keeps the aspect ratio. For example, a 2000x1000
            // image with maxWidth 500 targets 500x250.
            if (maxWidth == -1)
            {
                mbrWidth = o.OutWidth;
                mbrHeight = o.OutHeight;
            }
            else
            {
                double imgScale = Convert.ToDouble(maxWidth) / Convert.ToDouble(o.OutWidth);
                mbrWidth = maxWidth;
                mbrHeight = Convert.ToInt32((Convert.ToDouble(o.OutHeight) * imgScale));
            }

            int scale = 1;
            if (o.OutHeight > mbrHeight || o.OutWidth > mbrWidth)
            {
                // InSampleSize is a power of two, with the exponent rounded in log space. For
                // 2000x1000 to 500x250, the ratio is 500/2000 = 0.25, and log(0.25)/log(0.5) = 2,
                // so scale = 4. A maxWidth wider than the image fails both checks and leaves scale
                // at 1.
                scale = (int)Math.Pow(2, (int)Math.Round(Math.Log(Convert.ToDouble(Math.Max(mbrWidth, mbrHeight)) / (double)Math.Max(o.OutHeight, o.OutWidth)) / Math.Log(0.5)));
            }

            //Decode with inSampleSize
            BitmapFactory.Options o2 = new BitmapFactory.Options();
            o2.InSampleSize = scale;
            stream1 = new FileStream(f.AbsolutePath, FileMode.Open);
            // The bitmap is decoded at the sampled size, not resized exactly to mbrWidth by
            // mbrHeight. For example, a 2000-wide image at scale 4 comes back 500 wide.
            Bitmap boardImage = BitmapFactory.DecodeStream(stream1, null, o2);
            stream1.Close();

            return boardImage;
        }

        /// <summary>
        /// Loads a drawable directly from a file path. Any exception, including one from SetBounds
        /// when nothing was loaded, is logged and null is returned.
        /// </summary>
        public static Drawable GetCustomDrawable(string imagePath, int scale)
        {
            Drawable rbrDrawable = null;
            try
            {
                rbrDrawable = Drawable.CreateFromPath(imagePath);

                if (scale != -1)
                {
                    rbrDrawable.SetBounds(0, 0, scale, scale);
                }
            }
            catch (Exception ex)
            {
                TsLogger.LogException(new TsPlatform.PlatformException(ex, "Exception in GetCustomDrawable() : " + ex.Message + "\nStacktrace : " + ex.StackTrace));
            }

            return rbrDrawable;
        }

        private class OnCoreButton_VisibilityChange : TsPlatform.TsEvent.EventHandler
        {
            private Activity mbrParent;
            private Button mbrAndroidButton;

            public OnCoreButton_VisibilityChange(Activity parent, Button androidButton)
            {
                mbrParent = parent;
                mbrAndroidButton = androidButton;
            }

            /// <summary>
            /// Shows the button when Param2 is true and makes it Invisible otherwise, on the given
            /// activity's UI thread.
            /// </summary>
            public override void EventFired(ref object Param1, ref object Param2)
            {
                base.EventFired(ref Param1);

                bool visible = System.Convert.ToBoolean(Param2);
                this.mbrParent.RunOnUiThread(() =>
                {
                    if (visible)
                        mbrAndroidButton.Visibility = ViewStates.Visible;
                    else mbrAndroidButton.Visibility = ViewStates.Invisible;
                });
            }
        }
    }
}
