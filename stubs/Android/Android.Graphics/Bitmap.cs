// Stands in for android.graphics.Bitmap, BitmapFactory and YuvImage: ARGB pixels in memory, read and written as PNG or baseline JPEG.
using System;
using System.IO;

namespace Android.Graphics
{
    public sealed class Bitmap : Java.Lang.Object
    {
        internal int[] Pixels;
        Config config;

        Bitmap(int width, int height, Config config) { Width = width; Height = height; this.config = config; Pixels = new int[width * height]; }
        internal static Bitmap FromPixels(int width, int height, int[] pixels, Config config = null) => new Bitmap(width, height, config ?? Config.Argb8888) { Pixels = pixels };

        public int Width { get; }
        public int Height { get; }
        public bool IsRecycled { get; private set; }
        public bool IsMutable { get; private set; } = true;
        public Config GetConfig() => config;
        public void Recycle() { IsRecycled = true; Pixels = new int[0]; }

        internal void CheckAlive() { if (IsRecycled) throw new Java.Lang.IllegalStateException("Can't call on a recycled bitmap"); }

        public int GetPixel(int x, int y) { CheckAlive(); return Pixels[y * Width + x]; }
        public void SetPixel(int x, int y, Color color) { CheckAlive(); Pixels[y * Width + x] = Store(color); }
        public void GetPixels(int[] pixels, int offset, int stride, int x, int y, int width, int height)
        {
            CheckAlive();
            for (int r = 0; r < height; r++) Array.Copy(Pixels, (y + r) * Width + x, pixels, offset + r * stride, width);
        }
        public void SetPixels(int[] pixels, int offset, int stride, int x, int y, int width, int height)
        {
            CheckAlive();
            for (int r = 0; r < height; r++) for (int c = 0; c < width; c++) Pixels[(y + r) * Width + x + c] = Store(pixels[offset + r * stride + c]);
        }
        public void EraseColor(Color color) { CheckAlive(); Array.Fill(Pixels, Store(color)); }
        internal int Store(int argb) => config == Config.Argb8888 ? argb : argb | unchecked((int)0xFF000000);

        public static Bitmap CreateBitmap(int width, int height, Config config)
        {
            if (width <= 0 || height <= 0) throw new Java.Lang.IllegalArgumentException("width and height must be > 0");
            var b = new Bitmap(width, height, config);
            if (config != Config.Argb8888) Array.Fill(b.Pixels, unchecked((int)0xFF000000));
            return b;
        }

        public static Bitmap CreateBitmap(Bitmap source) => CreateBitmap(source, 0, 0, source.Width, source.Height);
        public static Bitmap CreateBitmap(Bitmap source, int x, int y, int width, int height) => CreateBitmap(source, x, y, width, height, null, false);

        /// <summary>The given area of source through the matrix (rotation, scale), as Android draws it into a new bitmap.</summary>
        public static Bitmap CreateBitmap(Bitmap source, int x, int y, int width, int height, Matrix m, bool filter)
        {
            source.CheckAlive();
            if (x < 0 || y < 0 || x + width > source.Width || y + height > source.Height) throw new Java.Lang.IllegalArgumentException("x + width must be <= bitmap.width()");
            var area = new Bitmap(width, height, source.config);
            for (int r = 0; r < height; r++) Array.Copy(source.Pixels, (y + r) * source.Width + x, area.Pixels, r * width, width);
            if (m == null || m.IsIdentity) return area;
            float[] corners = { 0, 0, width, 0, 0, height, width, height };
            m.MapPoints(corners);
            float minX = Math.Min(Math.Min(corners[0], corners[2]), Math.Min(corners[4], corners[6])), minY = Math.Min(Math.Min(corners[1], corners[3]), Math.Min(corners[5], corners[7]));
            float maxX = Math.Max(Math.Max(corners[0], corners[2]), Math.Max(corners[4], corners[6])), maxY = Math.Max(Math.Max(corners[1], corners[3]), Math.Max(corners[5], corners[7]));
            var result = new Bitmap(Math.Max(1, (int)Math.Round(maxX - minX)), Math.Max(1, (int)Math.Round(maxY - minY)), source.config);
            var placed = new Matrix(m);
            placed.PostTranslate(-minX, -minY);
            new Canvas(result).DrawBitmap(area, placed, null);
            return result;
        }

        public static Bitmap CreateScaledBitmap(Bitmap src, int dstWidth, int dstHeight, bool filter)
        {
            src.CheckAlive();
            var m = new Matrix();
            m.SetScale(dstWidth / (float)src.Width, dstHeight / (float)src.Height);
            var b = CreateBitmap(dstWidth, dstHeight, src.config);
            new Canvas(b).DrawBitmap(src, m, null);
            return b;
        }

        public Bitmap Copy(Config config, bool isMutable)
        {
            CheckAlive();
            var b = new Bitmap(Width, Height, config) { IsMutable = isMutable };
            Pixels.CopyTo(b.Pixels, 0);
            return b;
        }

        /// <summary>Writes the bitmap to the stream as JPEG (baseline, at the quality given) or PNG.</summary>
        public bool Compress(CompressFormat format, int quality, Stream stream)
        {
            CheckAlive();
            if (format == CompressFormat.Jpeg) ImageCodec.WriteJpeg(this, quality, stream);
            else ImageCodec.WritePng(this, stream);
            stream.Flush();
            return true;
        }

        public sealed class Config : Java.Lang.Object
        {
            readonly string name; Config(string n) { name = n; }
            public static readonly Config Alpha8 = new Config("ALPHA_8"), Argb4444 = new Config("ARGB_4444"), Argb8888 = new Config("ARGB_8888"), Rgb565 = new Config("RGB_565");
            public override string ToString() => name;
        }

        public sealed class CompressFormat : Java.Lang.Object
        {
            readonly string name; CompressFormat(string n) { name = n; }
            public static readonly CompressFormat Jpeg = new CompressFormat("JPEG"), Png = new CompressFormat("PNG"), Webp = new CompressFormat("WEBP");
            public override string ToString() => name;
        }
    }

    public class BitmapFactory : Java.Lang.Object
    {
        public class Options : Java.Lang.Object
        {
            public bool InJustDecodeBounds { get; set; }
            public int InSampleSize { get; set; }
            public bool InPurgeable { get; set; }
            public bool InInputShareable { get; set; }
            public byte[] InTempStorage { get; set; }
            public int OutWidth { get; set; }
            public int OutHeight { get; set; }
            public string OutMimeType { get; set; }
        }

        /// <summary>Decodes PNG or baseline JPEG data; null when the data is neither (as Android returns null for undecodable data).</summary>
        public static Bitmap DecodeByteArray(byte[] data, int offset, int length, Options opts)
        {
            var info = ImageCodec.Read(data, offset, length, opts?.InJustDecodeBounds ?? false);
            if (opts != null) { opts.OutWidth = info.width; opts.OutHeight = info.height; opts.OutMimeType = info.mime; }
            if (info.width <= 0 || opts?.InJustDecodeBounds == true || info.bitmap == null) return null;
            var bm = info.bitmap;
            int sample = Math.Max(1, opts?.InSampleSize ?? 1);
            if (sample > 1)
            {
                int s = 1; while (s * 2 <= sample) s *= 2;
                bm = Bitmap.CreateScaledBitmap(bm, Math.Max(1, bm.Width / s), Math.Max(1, bm.Height / s), false);
                if (opts != null) { opts.OutWidth = bm.Width; opts.OutHeight = bm.Height; }
            }
            return bm;
        }
        public static Bitmap DecodeByteArray(byte[] data, int offset, int length) => DecodeByteArray(data, offset, length, null);
        public static Bitmap DecodeStream(Stream @is, Rect outPadding, Options opts)
        {
            var ms = new MemoryStream();
            @is.CopyTo(ms);
            return DecodeByteArray(ms.GetBuffer(), 0, (int)ms.Length, opts);
        }
        public static Bitmap DecodeStream(Stream @is) => DecodeStream(@is, null, null);
        public static Bitmap DecodeFile(string pathName, Options opts)
        {
            if (!File.Exists(pathName)) { Android.Util.Log.Error("BitmapFactory", "Unable to decode stream: java.io.FileNotFoundException: " + pathName); return null; }
            var data = File.ReadAllBytes(pathName);
            return DecodeByteArray(data, 0, data.Length, opts);
        }
        public static Bitmap DecodeFile(string pathName) => DecodeFile(pathName, null);
        /// <summary>An image of the app's Resources folder (drawable*/mipmap*).</summary>
        public static Bitmap DecodeResource(Android.Content.Res.Resources res, int id, Options opts)
        {
            var file = Android.Content.Res.ResourceTable.File(id);
            return file == null ? null : DecodeFile(file, opts);
        }
        public static Bitmap DecodeResource(Android.Content.Res.Resources res, int id) => DecodeResource(res, id, null);
    }

    /// <summary>A camera preview frame (NV21) that can be written out as JPEG.</summary>
    public class YuvImage : Java.Lang.Object
    {
        public YuvImage(byte[] yuv, ImageFormatType format, int width, int height, int[] strides) { YuvData = yuv; YuvFormat = format; Width = width; Height = height; }
        public byte[] YuvData { get; }
        public ImageFormatType YuvFormat { get; }
        public int Width { get; }
        public int Height { get; }

        public bool CompressToJpeg(Rect rectangle, int quality, Stream stream)
        {
            var full = ImageCodec.FromNv21(YuvData, Width, Height);
            var area = Bitmap.CreateBitmap(full, rectangle.Left, rectangle.Top, rectangle.Width(), rectangle.Height());
            return area.Compress(Bitmap.CompressFormat.Jpeg, quality, stream);
        }
    }
}
