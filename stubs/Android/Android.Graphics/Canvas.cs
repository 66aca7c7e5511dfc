// Stands in for android.graphics.Canvas: draws colours, rectangles, lines, paths, circles and bitmaps into a Bitmap's pixels
// (transform stack as Android's; text is measured by Paint but its glyphs are not drawn).
using System;
using System.Collections.Generic;

namespace Android.Graphics
{
    public class Canvas : Java.Lang.Object
    {
        Bitmap bitmap;
        Matrix matrix = new Matrix();
        readonly Stack<Matrix> saved = new Stack<Matrix>();

        public Canvas() { }
        public Canvas(Bitmap bitmap) { this.bitmap = bitmap; }
        public int Width => bitmap?.Width ?? 0;
        public int Height => bitmap?.Height ?? 0;
        public Matrix Matrix { get => new Matrix(matrix); set => matrix = new Matrix(value); }

        public int Save() { saved.Push(new Matrix(matrix)); return saved.Count; }
        public void Restore() { if (saved.Count > 0) matrix = saved.Pop(); }
        public void Translate(float dx, float dy) => matrix.PreTranslate(dx, dy);
        public void Rotate(float degrees) => matrix.PreRotate(degrees);
        public void Rotate(float degrees, float px, float py) { Translate(px, py); Rotate(degrees); Translate(-px, -py); }
        public void Scale(float sx, float sy) => matrix.PreScale(sx, sy);

        void Plot(int x, int y, int argb)
        {
            if (bitmap == null || x < 0 || y < 0 || x >= bitmap.Width || y >= bitmap.Height) return;
            int a = (argb >> 24) & 255, i = y * bitmap.Width + x;
            if (a == 255) { bitmap.Pixels[i] = argb; return; }
            if (a == 0) return;
            int d = bitmap.Pixels[i];
            int Mix(int s) => (((argb >> s) & 255) * a + ((d >> s) & 255) * (255 - a)) / 255 << s;
            bitmap.Pixels[i] = bitmap.Store(Math.Max(a, (d >> 24) & 255) << 24 | Mix(16) | Mix(8) | Mix(0));
        }

        public void DrawColor(Color color)
        {
            if (bitmap == null) return;
            bitmap.CheckAlive();
            for (int y = 0; y < bitmap.Height; y++) for (int x = 0; x < bitmap.Width; x++) Plot(x, y, color);
        }

        /// <summary>Fills a polygon (device coordinates) by scanlines, even-odd.</summary>
        void FillPolygon(IList<(float x, float y)> pts, int argb)
        {
            if (bitmap == null || pts.Count < 3) return;
            float minY = float.MaxValue, maxY = float.MinValue;
            foreach (var p in pts) { minY = Math.Min(minY, p.y); maxY = Math.Max(maxY, p.y); }
            var xs = new List<float>();
            for (int y = Math.Max(0, (int)Math.Floor(minY)); y <= Math.Min(bitmap.Height - 1, (int)Math.Ceiling(maxY)); y++)
            {
                float cy = y + 0.5f;
                xs.Clear();
                for (int i = 0; i < pts.Count; i++)
                {
                    var a = pts[i]; var b = pts[(i + 1) % pts.Count];
                    if ((a.y <= cy && b.y > cy) || (b.y <= cy && a.y > cy)) xs.Add(a.x + (cy - a.y) / (b.y - a.y) * (b.x - a.x));
                }
                xs.Sort();
                for (int k = 0; k + 1 < xs.Count; k += 2)
                    for (int x = Math.Max(0, (int)Math.Round(xs[k])); x < Math.Min(bitmap.Width, (int)Math.Round(xs[k + 1])); x++) Plot(x, y, argb);
            }
        }

        List<(float, float)> Map(params (float x, float y)[] pts) { var r = new List<(float, float)>(); foreach (var p in pts) r.Add(matrix.Map(p.x, p.y)); return r; }

        /// <summary>A stroke of the paint's width between two points (a thin line when the width is 0), round-ended.</summary>
        void Stroke(float x0, float y0, float x1, float y1, Paint paint)
        {
            var (ax, ay) = matrix.Map(x0, y0); var (bx, by) = matrix.Map(x1, y1);
            float w = Math.Max(1f, paint.StrokeWidth * (float)Math.Sqrt(Math.Abs(matrix.A * matrix.E - matrix.B * matrix.D))) / 2f;
            float len = (float)Math.Sqrt((bx - ax) * (bx - ax) + (by - ay) * (by - ay));
            int steps = Math.Max(1, (int)Math.Ceiling(len));
            for (int s = 0; s <= steps; s++)
            {
                float cx = ax + (bx - ax) * s / steps, cy = ay + (by - ay) * s / steps;
                for (int y = (int)Math.Floor(cy - w); y <= (int)Math.Ceiling(cy + w); y++)
                    for (int x = (int)Math.Floor(cx - w); x <= (int)Math.Ceiling(cx + w); x++)
                        if ((x + 0.5f - cx) * (x + 0.5f - cx) + (y + 0.5f - cy) * (y + 0.5f - cy) <= w * w + 0.25f) Plot(x, y, paint.Color);
            }
        }

        public void DrawLine(float startX, float startY, float stopX, float stopY, Paint paint) { bitmap?.CheckAlive(); Stroke(startX, startY, stopX, stopY, paint); }

        public void DrawRect(float left, float top, float right, float bottom, Paint paint)
        {
            bitmap?.CheckAlive();
            if (paint.GetStyle() != Paint.Style.Stroke) FillPolygon(Map((left, top), (right, top), (right, bottom), (left, bottom)), paint.Color);
            if (paint.GetStyle() != Paint.Style.Fill)
            {
                Stroke(left, top, right, top, paint); Stroke(right, top, right, bottom, paint);
                Stroke(right, bottom, left, bottom, paint); Stroke(left, bottom, left, top, paint);
            }
        }
        public void DrawRect(Rect r, Paint paint) => DrawRect(r.Left, r.Top, r.Right, r.Bottom, paint);
        public void DrawRect(RectF r, Paint paint) => DrawRect(r.Left, r.Top, r.Right, r.Bottom, paint);

        public void DrawPath(Path path, Paint paint)
        {
            bitmap?.CheckAlive();
            foreach (var contour in path.Contours)
            {
                if (paint.GetStyle() != Paint.Style.Stroke)
                {
                    var pts = new List<(float, float)>();
                    foreach (var p in contour) pts.Add(matrix.Map(p.X, p.Y));
                    FillPolygon(pts, paint.Color);
                }
                if (paint.GetStyle() != Paint.Style.Fill)
                {
                    if (contour.Count == 1) Stroke(contour[0].X, contour[0].Y, contour[0].X, contour[0].Y, paint);
                    for (int i = 1; i < contour.Count; i++) Stroke(contour[i - 1].X, contour[i - 1].Y, contour[i].X, contour[i].Y, paint);
                }
            }
        }

        /// <summary>Measured and placed as Android does; glyphs are not rasterised by this stand-in.</summary>
        public void DrawText(string text, float x, float y, Paint paint) { bitmap?.CheckAlive(); }

        /// <summary>Draws src through a transform from its pixels to this canvas (nearest pixel, alpha blended).</summary>
        void Blit(Bitmap src, Matrix toCanvas, Rect srcArea)
        {
            if (bitmap == null) return;
            src.CheckAlive();
            var m = new Matrix(matrix);
            m.Pre(toCanvas);
            if (!m.Invert(out var inv)) return;
            float[] c = { srcArea.Left, srcArea.Top, srcArea.Right, srcArea.Top, srcArea.Left, srcArea.Bottom, srcArea.Right, srcArea.Bottom };
            m.MapPoints(c);
            int x0 = Math.Max(0, (int)Math.Floor(Math.Min(Math.Min(c[0], c[2]), Math.Min(c[4], c[6])))), x1 = Math.Min(bitmap.Width, (int)Math.Ceiling(Math.Max(Math.Max(c[0], c[2]), Math.Max(c[4], c[6]))));
            int y0 = Math.Max(0, (int)Math.Floor(Math.Min(Math.Min(c[1], c[3]), Math.Min(c[5], c[7])))), y1 = Math.Min(bitmap.Height, (int)Math.Ceiling(Math.Max(Math.Max(c[1], c[3]), Math.Max(c[5], c[7]))));
            for (int y = y0; y < y1; y++)
                for (int x = x0; x < x1; x++)
                {
                    var (sx, sy) = inv.Map(x + 0.5f, y + 0.5f);
                    int px = (int)Math.Floor(sx), py = (int)Math.Floor(sy);
                    if (px >= srcArea.Left && py >= srcArea.Top && px < srcArea.Right && py < srcArea.Bottom) Plot(x, y, src.Pixels[py * src.Width + px]);
                }
        }

        public void DrawBitmap(Bitmap bitmap, float left, float top, Paint paint)
        {
            var m = new Matrix(); m.SetTranslate(left, top);
            Blit(bitmap, m, new Rect(0, 0, bitmap.Width, bitmap.Height));
        }
        public void DrawBitmap(Bitmap bitmap, Matrix matrix, Paint paint) => Blit(bitmap, matrix ?? new Matrix(), new Rect(0, 0, bitmap.Width, bitmap.Height));
        public void DrawBitmap(Bitmap bitmap, Rect src, RectF dst, Paint paint)
        {
            src ??= new Rect(0, 0, bitmap.Width, bitmap.Height);
            var m = new Matrix();
            m.SetTranslate(-src.Left, -src.Top);
            m.PostScale(dst.Width() / src.Width(), dst.Height() / src.Height());
            m.PostTranslate(dst.Left, dst.Top);
            Blit(bitmap, m, src);
        }
        public void DrawBitmap(Bitmap bitmap, Rect src, Rect dst, Paint paint) => DrawBitmap(bitmap, src, new RectF(dst), paint);
    }
}
