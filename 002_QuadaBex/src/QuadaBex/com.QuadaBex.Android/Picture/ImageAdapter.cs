/*
 * A list adapter that shows each ImageItem as a square, centre-cropped thumbnail. The first time
 * an item is shown, its file is loaded as a scaled bitmap and cached on the item. Later calls
 * reuse the cached bitmap. The adapter holds the caller's own list object, so Count and indexing
 * reflect changes the caller makes. Remove frees an item's bitmap before taking the item out of
 * that list, but it does not notify the view of the change itself.
 */
using System;
using System.Collections.Generic;
using Android.Content;
using Android.Graphics;
using Android.Widget;
using Android.Views;
using com.QuadaBex.Activities;

namespace com.QuadaBex.Picture
{
    public class ImageAdapter : BaseAdapter<ImageItem>
    {
        private List<ImageItem> mbrItems;
        private TsActivity mbrContext;

        /// <summary>
        /// The ref parameter is only read; the adapter keeps the same list object the caller holds.
        /// </summary>
        public ImageAdapter(TsActivity context, ref List<ImageItem> items)
        {
            mbrContext = context;
            mbrItems = items;
        }

        public void Remove(ImageItem item)
        {
            // Recycle releases the bitmap's pixel memory before the item is dropped. The property
            // is then nulled so nothing keeps using the recycled bitmap.
            if (item.Thumbnail != null)
            {
                item.Thumbnail.Recycle();
                item.Thumbnail.Dispose();
                item.Thumbnail = null;
            }

            mbrItems.Remove(item);
        }

        public override long GetItemId(int position)
        {
            // The id is the position, so ids shift after a removal.
            return position;
        }

        public override ImageItem this[int position] {  get { return mbrItems[position]; } }

        public override int Count
        {
            get { return mbrItems.Count; }
        }

        public override View GetView(int position, View convertView, ViewGroup parent)
        {
            ImageView imageView;

            // A recycled view is assumed to be an ImageView made by this method. New views are 95
            // dp square with 2 px padding, while bitmaps are scaled to 90 dp.
            if (convertView != null)
            {
                imageView = (ImageView)convertView;
            }
            else
            {
                int size = Convert.ToInt32(Utils.Converter.convertDpToPixel(95, mbrContext));
                imageView = new ImageView(mbrContext);
				imageView.LayoutParameters = new AbsListView.LayoutParams(size, size);
				imageView.SetScaleType(ImageView.ScaleType.CenterCrop);
                imageView.SetPadding(2, 2, 2, 2);
            }

            ImageItem item = mbrItems[position];
            string fileName = item.PictureBox.ImageName;

            // The thumbnail is loaded once per item and kept on it. Both branches then set the
            // bitmap and store the file name in the view's Tag.
            if (item.Thumbnail == null) // load the thumbnail
            {
                int newSize = Convert.ToInt32(Utils.Converter.convertDpToPixel(90, mbrContext));
                item.Thumbnail = TsPlatform.PlatformImageUtils.ScaledBitmap(new TsPlatform.PlatformFile(fileName, false), newSize, newSize, false);
                imageView.SetImageBitmap(item.Thumbnail);
                imageView.Tag = fileName;
            }
            else
            {
                imageView.SetImageBitmap(item.Thumbnail);
                imageView.Tag = fileName;
            }

            return imageView;
        }
    }

    /// <summary>
    /// Links a picture box to its send and delete buttons and holds the thumbnail cached by
    /// ImageAdapter.
    /// </summary>
    public class ImageItem
    {
        public TelveTix.TsPictureBox PictureBox { get; set; }
        public TelveTix.TsButton SendButton { get; set; }
        public TelveTix.TsButton DeleteButton { get; set; }
        public Bitmap Thumbnail { get; set; }
    }
}
