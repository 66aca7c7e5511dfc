// Stands in for the image codecs behind BitmapFactory and Bitmap.compress, handing PNG and JPEG to StbImageSharp / StbImageWriteSharp.
using System;
using System.IO;
using StbImageSharp;
using StbImageWriteSharp;

namespace Android.Graphics
{
    internal static class ImageCodec
    {
        internal static (int width, int height, string mime, Bitmap bitmap) Read(byte[] data, int offset, int length, bool boundsOnly)
        {
            string mime = length > 8 && data[offset] == 0x89 && data[offset + 1] == (byte)'P' ? "image/png"
                : length > 4 && data[offset] == 0xFF && data[offset + 1] == 0xD8 ? "image/jpeg" : null;
            if (mime == null) return (-1, -1, null, null);
            try
            {
                using var stream = new MemoryStream(data, offset, length, false);
                if (boundsOnly)
                {
                    var info = ImageInfo.FromStream(stream);
                    return info == null ? (-1, -1, null, null) : (info.Value.Width, info.Value.Height, mime, null);
                }
                var image = ImageResult.FromStream(stream, StbImageSharp.ColorComponents.RedGreenBlueAlpha);
                var px = new int[image.Width * image.Height];
                for (int i = 0; i < px.Length; i++)
                    px[i] = image.Data[i * 4 + 3] << 24 | image.Data[i * 4] << 16 | image.Data[i * 4 + 1] << 8 | image.Data[i * 4 + 2];
                return (image.Width, image.Height, mime, Bitmap.FromPixels(image.Width, image.Height, px));
            }
            catch (Exception e) when (e is InvalidOperationException || e is ArgumentException || e is IndexOutOfRangeException || e is NotSupportedException)
            {
                Android.Util.Log.Debug("skia", "--- decoder->decode returned false: " + e.Message);
                return (-1, -1, null, null);
            }
        }

        internal static Bitmap FromNv21(byte[] yuv, int w, int h)
        {
            var px = new int[w * h];
            for (int y = 0; y < h; y++)
                for (int x = 0; x < w; x++)
                {
                    int Y = yuv[y * w + x] & 255, uv = w * h + (y >> 1) * w + (x & ~1);
                    int V = (yuv[uv] & 255) - 128, U = (yuv[uv + 1] & 255) - 128;
                    px[y * w + x] = Rgb(Y + 1.402 * V, Y - 0.344136 * U - 0.714136 * V, Y + 1.772 * U);
                }
            return Bitmap.FromPixels(w, h, px);
        }

        static int Clamp(double v) => v < 0 ? 0 : v > 255 ? 255 : (int)(v + 0.5);
        static int Rgb(double r, double g, double b) => unchecked((int)0xFF000000) | Clamp(r) << 16 | Clamp(g) << 8 | Clamp(b);

        static byte[] Rgba(Bitmap bm)
        {
            var rgba = new byte[bm.Width * bm.Height * 4];
            for (int i = 0; i < bm.Width * bm.Height; i++)
            {
                int c = bm.Pixels[i];
                rgba[i * 4] = (byte)(c >> 16); rgba[i * 4 + 1] = (byte)(c >> 8); rgba[i * 4 + 2] = (byte)c; rgba[i * 4 + 3] = (byte)(c >> 24);
            }
            return rgba;
        }

        internal static void WritePng(Bitmap bm, Stream s) =>
            new ImageWriter().WritePng(Rgba(bm), bm.Width, bm.Height, StbImageWriteSharp.ColorComponents.RedGreenBlueAlpha, s);

        internal static void WriteJpeg(Bitmap bm, int quality, Stream s) =>
            new ImageWriter().WriteJpg(Rgba(bm), bm.Width, bm.Height, StbImageWriteSharp.ColorComponents.RedGreenBlueAlpha, s, Math.Max(1, Math.Min(100, quality)));
    }
}
