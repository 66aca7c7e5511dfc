// Stands in for android.graphics.drawable: drawables from the app's resources or files, bitmaps and colours, with their bounds.
using System;
using Android.Content.Res;

namespace Android.Graphics.Drawables
{
    public abstract class Drawable : Java.Lang.Object
    {
        /// <summary>The resource or file it came from ("drawable/Btn_Blue", a path), so a host can show which image a view holds.</summary>
        public string Source { get; internal set; }
        public Rect Bounds { get; set; } = new Rect();
        public virtual int IntrinsicWidth => -1;
        public virtual int IntrinsicHeight => -1;
        public int Alpha { get; set; } = 255;
        public virtual int MinimumWidth => Math.Max(0, IntrinsicWidth);
        public virtual int MinimumHeight => Math.Max(0, IntrinsicHeight);
        public void SetBounds(int left, int top, int right, int bottom) => Bounds = new Rect(left, top, right, bottom);
        public virtual void Draw(Canvas canvas) { }

        /// <summary>An image file as a BitmapDrawable; null when it can't be decoded.</summary>
        public static Drawable CreateFromPath(string pathName)
        {
            var bm = BitmapFactory.DecodeFile(pathName);
            return bm == null ? null : new BitmapDrawable(Resources.App, bm) { Source = pathName };
        }

        /// <summary>A drawable resource: its image file (drawable*/mipmap*), a colour value, or, for XML drawables and art not shipped, a plain one naming it.</summary>
        internal static Drawable FromResource(Resources res, int id)
        {
            var n = ResourceTable.Name(id);
            Drawable d;
            if (n.type == "color") d = new ColorDrawable(res.GetColor(id));
            else
            {
                var file = ResourceTable.File(n.type, n.name);
                var bm = file == null || file.EndsWith(".xml", StringComparison.OrdinalIgnoreCase) ? null : BitmapFactory.DecodeFile(file);
                d = bm != null ? new BitmapDrawable(res, bm) : (Drawable)new ResourceDrawable();
            }
            d.Source = n.type + "/" + n.name;
            return d;
        }

        sealed class ResourceDrawable : Drawable { }
    }

    public class BitmapDrawable : Drawable
    {
        public BitmapDrawable(Resources res, Bitmap bitmap) { Bitmap = bitmap; if (bitmap != null) SetBounds(0, 0, bitmap.Width, bitmap.Height); }
        public Bitmap Bitmap { get; }
        public override int IntrinsicWidth => Bitmap?.Width ?? -1;
        public override int IntrinsicHeight => Bitmap?.Height ?? -1;
        public override void Draw(Canvas canvas) { if (Bitmap != null) canvas.DrawBitmap(Bitmap, null, Bounds, null); }
    }

    public class ColorDrawable : Drawable
    {
        public ColorDrawable(Color color) { Color = color; }
        public Color Color { get; set; }
        public override void Draw(Canvas canvas) => canvas.DrawRect(Bounds, new Paint { Color = Color });
    }
}
