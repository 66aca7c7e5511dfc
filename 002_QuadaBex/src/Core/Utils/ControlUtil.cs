using System;
using Android.App;
using Android.Content;
using Android.Graphics;
using Android.OS;
using Android.Views;
using Android.Widget;
using com.QuadaBex.Activities;
using Java.Lang;
using Patterns = Android.Util.Patterns;

namespace com.QuadaBex.Utils
{
	/**
	 * Manages common tasks for controls such as truncating */
    public static class ControlUtil
    {
        /// <summary>
        /// With a view, the text is returned unchanged and truncated later, once layout has given
        /// the view a size. Without a view, text over 23 chars becomes its first 20 chars plus
        /// "...". For example, 30 chars become 23.
        /// </summary>
        public static string TruncateText(string text, TextView view = null, Activity parent = null)
        {
            if (view != null)
            {
                view.ViewTreeObserver.AddOnGlobalLayoutListener(new ViewLayoutListener(view, text, parent));
                return text;
            }
            else
            {
                if (text.Length > 23)
                {
                    return text.Substring(0, 20) + "...";
                }
                else return text;
            }
        }


       
    
	
	  /**
	   * Allows the truncateText method to act after views are created so that the correct width and height 
	   * is known */

        private class ViewLayoutListener : Java.Lang.Object, ViewTreeObserver.IOnGlobalLayoutListener
        {
            TextView view;
            string text;
            Activity context;
            public ViewLayoutListener(TextView view, string text, Activity context)
            {
                this.view = view;
                this.text = text;
                this.context = context;
            }
         
            /// <summary>
            /// The listener removes itself first so it runs once per registration. The layout
            /// caused by setting Text below does not run it again.
            /// </summary>
            public void OnGlobalLayout()
            {
                TsActivity.RemoveOnGlobalLayoutListener(view, this);
                var originalText = text;
                //find width and height of text area after padding
                var padding = context != null ? (int)Converter.convertDpToPixel(32, context) : 0;
                var images = view.GetCompoundDrawables();
                // Compound drawable slots are left, top, right and bottom. A drawable's width
                // replaces the padding on its side.
                int leftPadding = images[0] != null ? images[0].MinimumWidth : view.PaddingLeft;
                int rightPadding = images[2] != null ? images[2].MinimumWidth : view.PaddingRight;
                int width = view.Width - leftPadding - rightPadding;
                int height = view.Height - view.PaddingTop - view.PaddingBottom;
                //--

                //check to see if text fits in the width first
                Rect bounds = new Rect();
                view.Paint.GetTextBounds(text, 0, text.Length, bounds);
                // A plain TextView taller than 2.5 text lines keeps its text. Subclasses such as
                // Button never match the exact type check and always go on.
                if (height > bounds.Height() * 2.5 && view.GetType() == typeof(TextView))
                {
                    return;
                }

                // This coarse cut halves the text until it fits in about 2.5 widths, so the fine
                // trim below has fewer passes. It is skipped when the width is 0 or less.
                while (view.Paint.MeasureText(text) > Java.Lang.Math.Max(0, width * 2.5) && width > 0)
                {
                    text = text.Substring(0, text.Length / 2);
                }

                //--

                float textWidth = view.Paint.MeasureText(text);

                //if there's an image is there more than 10 pixels leftover -> expand padding to fit text
                if (images[0] != null && (width - textWidth) > 10)
                {
                    view.SetPadding(view.PaddingLeft, view.PaddingTop, view.PaddingRight + padding, view.PaddingBottom);
                    width -= padding;
                }
                //--

                while (view.Paint.MeasureText(text) > width && text.Length > 3)
                {
                    // Each pass cuts 4 chars and appends 3. After the first pass this removes the
                    // previous "..." plus one char. The loop stops at 3 chars or fewer.
                    text = text.Substring(0, text.Length - 4).Trim() + "...";
                }
                //display original text when the text is truncated and the user long clicks
                if (text.Contains("..."))
                {
                    // Only truncated text gets this handler, and it shows the full text captured
                    // before truncation.
                    view.LongClick += (sender, events) =>
                    {
                        Toast.MakeText(Application.Context, originalText, ToastLength.Long).Show();
                    };
                }
                //--

                view.Text = text;
            }
        }
    }
}
