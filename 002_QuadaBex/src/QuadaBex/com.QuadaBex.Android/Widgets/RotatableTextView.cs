/*
 * A TextView that reports swapped width and height when measuring and draws its text rotated a
 * quarter-turn counter-clockwise, so it reads bottom to top. SetText also makes the view visible;
 * Show and Hide switch between visible and gone.
 */
using Android.Graphics;
using Android.Widget;
using Android.Content;
using Android.Util;
using Android.Text;
using Android.Views;

namespace com.QuadaBex
{
    class RotatableTextView : TextView
    {
        public RotatableTextView(Context ctx) : base(ctx)
        {
        }

        protected override void OnMeasure(int widthMeasureSpec, int heightMeasureSpec)
        {
            // Measures with the specs swapped and then transposes the result. Example: a measure
            // of 280 by 60 is reported as 60 by 280, which suits the rotated drawing.
            base.OnMeasure(heightMeasureSpec, widthMeasureSpec);
            SetMeasuredDimension(this.MeasuredHeight, this.MeasuredWidth);
        }

        protected override void OnDraw(Canvas canvas)
        {
            Paint.Color = Android.Graphics.Color.White;

            Paint.DrawableState = this.GetDrawableState();
            canvas.Save();
            // Moving to the bottom edge and then rotating by -90 degrees turns the layout so lines
            // run upward; the padding shift keeps it inside the rotated bounds.
            canvas.Translate(0, this.Height);
            canvas.Rotate(-90);
            canvas.Translate(this.CompoundPaddingLeft, this.ExtendedPaddingTop);
            this.Layout.Draw(canvas);
            canvas.Restore();
        }

        public void SetText(string text)
        {
            base.SetText(text, TextView.BufferType.Normal);
            this.Show();
        }

        public void Show()
        {
            this.Visibility = Android.Views.ViewStates.Visible;
        }

        public void Hide()
        {
            this.Visibility = Android.Views.ViewStates.Gone;
        }
    }
}
