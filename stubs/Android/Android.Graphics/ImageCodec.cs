// Stands in for the image codecs behind BitmapFactory and Bitmap.compress: PNG (non-interlaced) and baseline JPEG, read and written.
using System;
using System.Collections.Generic;
using System.IO;
using System.IO.Compression;

namespace Android.Graphics
{
    internal static class ImageCodec
    {
        internal static (int width, int height, string mime, Bitmap bitmap) Read(byte[] data, int offset, int length, bool boundsOnly)
        {
            try
            {
                if (length > 8 && data[offset] == 0x89 && data[offset + 1] == (byte)'P') return ReadPng(data, offset, length, boundsOnly);
                if (length > 4 && data[offset] == 0xFF && data[offset + 1] == 0xD8) return new JpegDecoder(data, offset, length).Decode(boundsOnly);
            }
            catch (Exception e) when (e is IndexOutOfRangeException || e is InvalidDataException || e is ArgumentException || e is NotSupportedException)
            {
                Android.Util.Log.Debug("skia", "--- decoder->decode returned false: " + e.Message);
            }
            return (-1, -1, null, null);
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

        // ---------------- PNG
        static readonly uint[] crcTable = BuildCrc();
        static uint[] BuildCrc()
        {
            var t = new uint[256];
            for (uint n = 0; n < 256; n++) { uint c = n; for (int k = 0; k < 8; k++) c = (c & 1) != 0 ? 0xEDB88320 ^ (c >> 1) : c >> 1; t[n] = c; }
            return t;
        }
        static uint Crc(byte[] b, int off, int len, uint c = 0xFFFFFFFF) { for (int i = off; i < off + len; i++) c = crcTable[(c ^ b[i]) & 255] ^ (c >> 8); return c; }
        static int BE(byte[] b, int i) => b[i] << 24 | b[i + 1] << 16 | b[i + 2] << 8 | b[i + 3];

        static (int, int, string, Bitmap) ReadPng(byte[] data, int offset, int length, bool boundsOnly)
        {
            int p = offset + 8, end = offset + length, w = 0, h = 0, depth = 0, type = 0, interlace = 0;
            byte[] palette = null, trns = null;
            var idat = new MemoryStream();
            while (p + 8 <= end)
            {
                int len = BE(data, p); string kind = System.Text.Encoding.ASCII.GetString(data, p + 4, 4); int body = p + 8;
                if (kind == "IHDR") { w = BE(data, body); h = BE(data, body + 4); depth = data[body + 8]; type = data[body + 9]; interlace = data[body + 12]; if (boundsOnly) return (w, h, "image/png", null); }
                else if (kind == "PLTE") palette = data.AsSpan(body, len).ToArray();
                else if (kind == "tRNS") trns = data.AsSpan(body, len).ToArray();
                else if (kind == "IDAT") idat.Write(data, body, len);
                else if (kind == "IEND") break;
                p = body + len + 4;
            }
            if (interlace != 0) throw new NotSupportedException("interlaced PNG");
            int channels = type switch { 0 => 1, 2 => 3, 3 => 1, 4 => 2, 6 => 4, _ => throw new InvalidDataException("PNG colour type " + type) };
            int bpp = Math.Max(1, channels * depth / 8), stride = (w * channels * depth + 7) / 8;
            idat.Position = 0;
            var raw = new MemoryStream();
            using (var z = new ZLibStream(idat, CompressionMode.Decompress)) z.CopyTo(raw);
            byte[] src = raw.ToArray(), prev = new byte[stride], cur = new byte[stride];
            var px = new int[w * h];
            for (int y = 0; y < h; y++)
            {
                int f = src[y * (stride + 1)];
                Array.Copy(src, y * (stride + 1) + 1, cur, 0, stride);
                for (int i = 0; i < stride; i++)
                {
                    int a = i >= bpp ? cur[i - bpp] : 0, b = prev[i], c = i >= bpp ? prev[i - bpp] : 0;
                    int pred = f switch { 1 => a, 2 => b, 3 => (a + b) / 2, 4 => Paeth(a, b, c), _ => 0 };
                    cur[i] = (byte)(cur[i] + pred);
                }
                for (int x = 0; x < w; x++)
                {
                    int Sample(int ch)
                    {
                        if (depth == 16) return cur[(x * channels + ch) * 2];
                        if (depth == 8) return cur[x * channels + ch];
                        int bit = (x * channels + ch) * depth, v = (cur[bit >> 3] >> (8 - depth - (bit & 7))) & ((1 << depth) - 1);
                        return type == 3 ? v : v * 255 / ((1 << depth) - 1);
                    }
                    px[y * w + x] = type switch
                    {
                        0 => unchecked((int)0xFF000000) | Sample(0) * 0x010101,
                        2 => unchecked((int)0xFF000000) | Sample(0) << 16 | Sample(1) << 8 | Sample(2),
                        3 => (trns != null && Sample(0) < trns.Length ? trns[Sample(0)] : 255) << 24 | palette[Sample(0) * 3] << 16 | palette[Sample(0) * 3 + 1] << 8 | palette[Sample(0) * 3 + 2],
                        4 => Sample(1) << 24 | Sample(0) * 0x010101,
                        _ => Sample(3) << 24 | Sample(0) << 16 | Sample(1) << 8 | Sample(2),
                    };
                }
                (prev, cur) = (cur, prev);
            }
            return (w, h, "image/png", Bitmap.FromPixels(w, h, px));
        }

        static int Paeth(int a, int b, int c) { int p = a + b - c, pa = Math.Abs(p - a), pb = Math.Abs(p - b), pc = Math.Abs(p - c); return pa <= pb && pa <= pc ? a : pb <= pc ? b : c; }

        internal static void WritePng(Bitmap bm, Stream s)
        {
            void Chunk(string kind, byte[] body)
            {
                var head = new byte[8];
                head[0] = (byte)(body.Length >> 24); head[1] = (byte)(body.Length >> 16); head[2] = (byte)(body.Length >> 8); head[3] = (byte)body.Length;
                System.Text.Encoding.ASCII.GetBytes(kind, 0, 4, head, 4);
                uint crc = ~Crc(body, 0, body.Length, Crc(head, 4, 4));
                s.Write(head, 0, 8); s.Write(body, 0, body.Length);
                s.Write(new[] { (byte)(crc >> 24), (byte)(crc >> 16), (byte)(crc >> 8), (byte)crc }, 0, 4);
            }
            s.Write(new byte[] { 0x89, 0x50, 0x4E, 0x47, 0x0D, 0x0A, 0x1A, 0x0A }, 0, 8);
            int w = bm.Width, h = bm.Height;
            Chunk("IHDR", new byte[] { (byte)(w >> 24), (byte)(w >> 16), (byte)(w >> 8), (byte)w, (byte)(h >> 24), (byte)(h >> 16), (byte)(h >> 8), (byte)h, 8, 6, 0, 0, 0 });
            var raw = new MemoryStream();
            using (var z = new ZLibStream(raw, CompressionLevel.Optimal, true))
                for (int y = 0; y < h; y++)
                {
                    var row = new byte[w * 4 + 1];
                    for (int x = 0; x < w; x++) { int c = bm.Pixels[y * w + x]; row[1 + x * 4] = (byte)(c >> 16); row[2 + x * 4] = (byte)(c >> 8); row[3 + x * 4] = (byte)c; row[4 + x * 4] = (byte)(c >> 24); }
                    z.Write(row, 0, row.Length);
                }
            Chunk("IDAT", raw.ToArray());
            Chunk("IEND", new byte[0]);
        }

        // ---------------- JPEG (baseline, Huffman, 8-bit)
        static readonly int[] ZigZag = {
            0, 1, 8, 16, 9, 2, 3, 10, 17, 24, 32, 25, 18, 11, 4, 5, 12, 19, 26, 33, 40, 48, 41, 34, 27, 20, 13, 6, 7, 14, 21, 28,
            35, 42, 49, 56, 57, 50, 43, 36, 29, 22, 15, 23, 30, 37, 44, 51, 58, 59, 52, 45, 38, 31, 39, 46, 53, 60, 61, 54, 47, 55, 62, 63 };
        static readonly double[,] Cos = BuildCos();
        static double[,] BuildCos()
        {
            var c = new double[8, 8];
            for (int x = 0; x < 8; x++) for (int u = 0; u < 8; u++) c[x, u] = (u == 0 ? Math.Sqrt(0.125) : 0.5) * Math.Cos((2 * x + 1) * u * Math.PI / 16);
            return c;
        }

        static readonly byte[] LumQ = { 16, 11, 10, 16, 24, 40, 51, 61, 12, 12, 14, 19, 26, 58, 60, 55, 14, 13, 16, 24, 40, 57, 69, 56, 14, 17, 22, 29, 51, 87, 80, 62,
            18, 22, 37, 56, 68, 109, 103, 77, 24, 35, 55, 64, 81, 104, 113, 92, 49, 64, 78, 87, 103, 121, 120, 101, 72, 92, 95, 98, 112, 100, 103, 99 };
        static readonly byte[] ChrQ = { 17, 18, 24, 47, 99, 99, 99, 99, 18, 21, 26, 66, 99, 99, 99, 99, 24, 26, 56, 99, 99, 99, 99, 99, 47, 66, 99, 99, 99, 99, 99, 99,
            99, 99, 99, 99, 99, 99, 99, 99, 99, 99, 99, 99, 99, 99, 99, 99, 99, 99, 99, 99, 99, 99, 99, 99, 99, 99, 99, 99, 99, 99, 99, 99 };
        // Standard Huffman tables (ITU T.81 K.3): code-length counts and symbols.
        static readonly byte[] DcLumBits = { 0, 1, 5, 1, 1, 1, 1, 1, 1, 0, 0, 0, 0, 0, 0, 0 }, DcChrBits = { 0, 3, 1, 1, 1, 1, 1, 1, 1, 1, 1, 0, 0, 0, 0, 0 };
        static readonly byte[] DcVals = { 0, 1, 2, 3, 4, 5, 6, 7, 8, 9, 10, 11 };
        static readonly byte[] AcLumBits = { 0, 2, 1, 3, 3, 2, 4, 3, 5, 5, 4, 4, 0, 0, 1, 0x7d }, AcChrBits = { 0, 2, 1, 2, 4, 4, 3, 4, 7, 5, 4, 4, 0, 1, 2, 0x77 };
        static readonly byte[] AcLumVals = Convert.FromHexString(
            "01020300041105122131410613516107227114328191A1082342B1C11552D1F02433627282090A161718191A25262728292A3435363738393A434445464748494A535455565758595A636465666768696A737475767778797A838485868788898A92939495969798999AA2A3A4A5A6A7A8A9AAB2B3B4B5B6B7B8B9BAC2C3C4C5C6C7C8C9CAD2D3D4D5D6D7D8D9DAE1E2E3E4E5E6E7E8E9EAF1F2F3F4F5F6F7F8F9FA");
        static readonly byte[] AcChrVals = Convert.FromHexString(
            "000102031104052131061241510761711322328108144291A1B1C109233352F0156272D10A162434E125F11718191A262728292A35363738393A434445464748494A535455565758595A636465666768696A737475767778797A82838485868788898A92939495969798999AA2A3A4A5A6A7A8A9AAB2B3B4B5B6B7B8B9BAC2C3C4C5C6C7C8C9CAD2D3D4D5D6D7D8D9DAE2E3E4E5E6E7E8E9EAF2F3F4F5F6F7F8F9FA");

        static (int code, int len)[] Codes(byte[] bits, byte[] vals)
        {
            var t = new (int, int)[256];
            int code = 0, k = 0;
            for (int l = 1; l <= 16; l++) { for (int i = 0; i < bits[l - 1]; i++) t[vals[k++]] = (code++, l); code <<= 1; }
            return t;
        }

        internal static void WriteJpeg(Bitmap bm, int quality, Stream s)
        {
            quality = Math.Max(1, Math.Min(100, quality));
            int scale = quality < 50 ? 5000 / quality : 200 - quality * 2;
            byte[] Q(byte[] b) => Array.ConvertAll(b, v => (byte)Math.Max(1, Math.Min(255, (v * scale + 50) / 100)));
            byte[] lq = Q(LumQ), cq = Q(ChrQ);
            var o = new BinaryWriter(s);
            void Marker(int m, byte[] body) { o.Write((byte)0xFF); o.Write((byte)m); o.Write((byte)((body.Length + 2) >> 8)); o.Write((byte)(body.Length + 2)); o.Write(body); }
            byte[] Cat(params byte[][] parts) { var ms = new MemoryStream(); foreach (var p in parts) ms.Write(p, 0, p.Length); return ms.ToArray(); }
            byte[] ZZ(byte[] q) { var r = new byte[64]; for (int i = 0; i < 64; i++) r[i] = q[ZigZag[i]]; return r; }
            o.Write((byte)0xFF); o.Write((byte)0xD8);
            Marker(0xE0, new byte[] { (byte)'J', (byte)'F', (byte)'I', (byte)'F', 0, 1, 1, 0, 0, 1, 0, 1, 0, 0 });
            Marker(0xDB, Cat(new byte[] { 0 }, ZZ(lq), new byte[] { 1 }, ZZ(cq)));
            int w = bm.Width, h = bm.Height;
            Marker(0xC0, new byte[] { 8, (byte)(h >> 8), (byte)h, (byte)(w >> 8), (byte)w, 3, 1, 0x11, 0, 2, 0x11, 1, 3, 0x11, 1 });
            Marker(0xC4, Cat(new byte[] { 0x00 }, DcLumBits, DcVals, new byte[] { 0x10 }, AcLumBits, AcLumVals, new byte[] { 0x01 }, DcChrBits, DcVals, new byte[] { 0x11 }, AcChrBits, AcChrVals));
            Marker(0xDA, new byte[] { 3, 1, 0x00, 2, 0x11, 3, 0x11, 0, 63, 0 });
            var dcL = Codes(DcLumBits, DcVals); var acL = Codes(AcLumBits, AcLumVals); var dcC = Codes(DcChrBits, DcVals); var acC = Codes(AcChrBits, AcChrVals);
            int acc = 0, nbits = 0;
            void Bits(int code, int len)
            {
                acc = acc << len | (code & ((1 << len) - 1)); nbits += len;
                while (nbits >= 8) { byte b = (byte)(acc >> (nbits - 8)); o.Write(b); if (b == 0xFF) o.Write((byte)0); nbits -= 8; }
                acc &= (1 << nbits) - 1;
            }
            int Size(int v) { v = Math.Abs(v); int n = 0; while (v > 0) { n++; v >>= 1; } return n; }
            void Value(int v, int n) => Bits(v < 0 ? v - 1 : v, n);
            var pred = new int[3];
            var block = new double[64];
            var tmp = new double[64];
            for (int by = 0; by < h; by += 8)
                for (int bx = 0; bx < w; bx += 8)
                    for (int comp = 0; comp < 3; comp++)
                    {
                        for (int y = 0; y < 8; y++)
                            for (int x = 0; x < 8; x++)
                            {
                                int c = bm.Pixels[Math.Min(by + y, h - 1) * w + Math.Min(bx + x, w - 1)];
                                int r = (c >> 16) & 255, g = (c >> 8) & 255, b = c & 255;
                                block[y * 8 + x] = comp switch { 0 => 0.299 * r + 0.587 * g + 0.114 * b - 128, 1 => -0.168736 * r - 0.331264 * g + 0.5 * b, _ => 0.5 * r - 0.418688 * g - 0.081312 * b };
                            }
                        var q = comp == 0 ? lq : cq;
                        var coef = new int[64];
                        for (int y = 0; y < 8; y++) for (int u = 0; u < 8; u++) { double sum = 0; for (int x = 0; x < 8; x++) sum += block[y * 8 + x] * Cos[x, u]; tmp[y * 8 + u] = sum; }
                        for (int v = 0; v < 8; v++) for (int u = 0; u < 8; u++) { double sum = 0; for (int y = 0; y < 8; y++) sum += tmp[y * 8 + u] * Cos[y, v]; coef[v * 8 + u] = (int)Math.Round(sum / q[v * 8 + u]); }
                        var dc = comp == 0 ? dcL : dcC; var ac = comp == 0 ? acL : acC;
                        int diff = coef[0] - pred[comp]; pred[comp] = coef[0];
                        int sz = Size(diff); Bits(dc[sz].code, dc[sz].len); if (sz > 0) Value(diff, sz);
                        int run = 0;
                        for (int i = 1; i < 64; i++)
                        {
                            int v = coef[ZigZag[i]];
                            if (v == 0) { run++; continue; }
                            while (run > 15) { Bits(ac[0xF0].code, ac[0xF0].len); run -= 16; }
                            sz = Size(v); int sym = run << 4 | sz; Bits(ac[sym].code, ac[sym].len); Value(v, sz); run = 0;
                        }
                        if (run > 0) Bits(ac[0].code, ac[0].len);
                    }
            if (nbits > 0) Bits(0x7F, 8 - nbits);
            o.Write((byte)0xFF); o.Write((byte)0xD9);
            o.Flush();
        }

        sealed class JpegDecoder
        {
            readonly byte[] d; int p; readonly int end;
            readonly int[][] qt = new int[4][];
            readonly Dictionary<int, (int[] maxcode, int[] valptr, int[] mincode, byte[] vals)> huff = new Dictionary<int, (int[], int[], int[], byte[])>();
            (int id, int h, int v, int tq, int td, int ta, int[] pixels, int pred)[] comps;
            int width, height, restart, bitBuf, bitCnt;
            public JpegDecoder(byte[] data, int offset, int length) { d = data; p = offset + 2; end = offset + length; }
            int U16(int i) => d[i] << 8 | d[i + 1];

            public (int, int, string, Bitmap) Decode(bool boundsOnly)
            {
                while (p < end)
                {
                    if (d[p] != 0xFF) { p++; continue; }
                    int m = d[p + 1]; p += 2;
                    if (m == 0xD8 || m == 0x01 || (m >= 0xD0 && m <= 0xD7) || m == 0xFF) { if (m == 0xFF) p--; continue; }
                    if (m == 0xD9) break;
                    int len = U16(p), body = p + 2;
                    switch (m)
                    {
                        case 0xDB:
                            for (int i = body; i < p + len;) { int pq = d[i] >> 4, tq = d[i] & 15; var t = new int[64]; for (int k = 0; k < 64; k++) t[ZigZag[k]] = pq == 0 ? d[i + 1 + k] : U16(i + 1 + k * 2); qt[tq] = t; i += 1 + 64 * (pq + 1); }
                            break;
                        case 0xC4:
                            for (int i = body; i < p + len;)
                            {
                                int tc = d[i], count = 0; var bits = new int[17]; for (int k = 1; k <= 16; k++) count += bits[k] = d[i + k];
                                var vals = d.AsSpan(i + 17, count).ToArray();
                                int[] maxcode = new int[18], valptr = new int[17], mincode = new int[17]; int code = 0, kk = 0;
                                for (int l = 1; l <= 16; l++) { valptr[l] = kk; mincode[l] = code; code += bits[l]; kk += bits[l]; maxcode[l] = bits[l] > 0 ? code - 1 : -1; code <<= 1; }
                                maxcode[17] = int.MaxValue;
                                huff[tc] = (maxcode, valptr, mincode, vals); i += 17 + count;
                            }
                            break;
                        case 0xC0: case 0xC1:
                            height = U16(body + 1); width = U16(body + 3);
                            if (boundsOnly) return (width, height, "image/jpeg", null);
                            comps = new (int, int, int, int, int, int, int[], int)[d[body + 5]];
                            for (int c = 0; c < comps.Length; c++) { int b = body + 6 + c * 3; comps[c] = (d[b], d[b + 1] >> 4, d[b + 1] & 15, d[b + 2], 0, 0, null, 0); }
                            break;
                        case 0xC2: case 0xC3: case 0xC5: case 0xC6: case 0xC7: case 0xC9: case 0xCA: case 0xCB: case 0xCD: case 0xCE: case 0xCF:
                            if (boundsOnly) return (U16(body + 3), U16(body + 1), "image/jpeg", null);
                            throw new NotSupportedException("only baseline JPEG is decoded");
                        case 0xDD: restart = U16(body); break;
                        case 0xDA:
                            int ns = d[body];
                            var scan = new int[ns];
                            for (int k = 0; k < ns; k++) { int ci = Array.FindIndex(comps, c => c.id == d[body + 1 + k * 2]); scan[k] = ci; comps[ci].td = d[body + 2 + k * 2] >> 4; comps[ci].ta = d[body + 2 + k * 2] & 15; }
                            p += len;
                            Scan(scan);
                            return (width, height, "image/jpeg", ToBitmap());
                    }
                    p += len;
                }
                throw new InvalidDataException("no image in JPEG");
            }

            int Bit()
            {
                if (bitCnt == 0)
                {
                    int b = d[p++];
                    if (b == 0xFF) { int n = d[p]; if (n == 0) p++; else { p--; b = 0; } }
                    bitBuf = b; bitCnt = 8;
                }
                return (bitBuf >> --bitCnt) & 1;
            }
            int Receive(int n) { int v = 0; for (int i = 0; i < n; i++) v = v << 1 | Bit(); return v; }
            static int Extend(int v, int n) => n == 0 ? 0 : v < 1 << (n - 1) ? v - (1 << n) + 1 : v;
            int Symbol((int[] maxcode, int[] valptr, int[] mincode, byte[] vals) h)
            {
                int code = Bit(), l = 1;
                while (code > h.maxcode[l]) { code = code << 1 | Bit(); if (++l > 16) throw new InvalidDataException("bad Huffman code"); }
                return h.vals[h.valptr[l] + code - h.mincode[l]];
            }

            void Scan(int[] scan)
            {
                int hmax = 1, vmax = 1;
                foreach (var c in comps) { hmax = Math.Max(hmax, c.h); vmax = Math.Max(vmax, c.v); }
                int mcux = (width + 8 * hmax - 1) / (8 * hmax), mcuy = (height + 8 * vmax - 1) / (8 * vmax);
                for (int i = 0; i < comps.Length; i++) comps[i].pixels = new int[mcux * comps[i].h * 8 * mcuy * comps[i].v * 8];
                bool single = scan.Length == 1;
                var c0 = comps[scan[0]];
                int unitsX = single ? (int)Math.Ceiling(Math.Ceiling(width * (double)c0.h / hmax) / 8) : mcux, unitsY = single ? (int)Math.Ceiling(Math.Ceiling(height * (double)c0.v / vmax) / 8) : mcuy;
                int todo = restart;
                var blk = new int[64];
                for (int my = 0; my < unitsY; my++)
                    for (int mx = 0; mx < unitsX; mx++)
                    {
                        if (restart > 0 && todo-- == 0)
                        {
                            bitCnt = 0;
                            while (p + 1 < end && !(d[p] == 0xFF && d[p + 1] >= 0xD0 && d[p + 1] <= 0xD7)) p++;
                            p += 2; todo = restart - 1;
                            for (int i = 0; i < comps.Length; i++) comps[i].pred = 0;
                        }
                        foreach (int ci in scan)
                        {
                            int bw = single ? 1 : comps[ci].h, bh = single ? 1 : comps[ci].v;
                            for (int v = 0; v < bh; v++)
                                for (int u = 0; u < bw; u++)
                                {
                                    Array.Clear(blk, 0, 64);
                                    int t = Symbol(huff[comps[ci].td]);
                                    comps[ci].pred += Extend(Receive(t), t);
                                    var q = qt[comps[ci].tq];
                                    blk[0] = comps[ci].pred * q[0];
                                    for (int k = 1; k < 64;)
                                    {
                                        int rs = Symbol(huff[16 | comps[ci].ta]), r = rs >> 4, s = rs & 15;
                                        if (s == 0) { if (r == 15) { k += 16; continue; } break; }
                                        k += r;
                                        if (k > 63) break;
                                        blk[ZigZag[k]] = Extend(Receive(s), s) * q[ZigZag[k]];
                                        k++;
                                    }
                                    int stride = mcux * comps[ci].h * 8, ox = ((single ? mx : mx * bw) + u) * 8, oy = ((single ? my : my * bh) + v) * 8;
                                    Idct(blk, comps[ci].pixels, oy * stride + ox, stride);
                                }
                        }
                    }
            }

            static void Idct(int[] blk, int[] outp, int off, int stride)
            {
                var tmp = new double[64];
                for (int y = 0; y < 8; y++) for (int u = 0; u < 8; u++) { double s = 0; for (int v = 0; v < 8; v++) s += Cos[y, v] * blk[v * 8 + u]; tmp[y * 8 + u] = s; }
                for (int y = 0; y < 8; y++)
                    for (int x = 0; x < 8; x++)
                    {
                        double s = 0; for (int u = 0; u < 8; u++) s += Cos[x, u] * tmp[y * 8 + u];
                        if (off + y * stride + x < outp.Length) outp[off + y * stride + x] = Clamp(s + 128);
                    }
            }

            Bitmap ToBitmap()
            {
                int hmax = 1, vmax = 1;
                foreach (var c in comps) { hmax = Math.Max(hmax, c.h); vmax = Math.Max(vmax, c.v); }
                int mcux = (width + 8 * hmax - 1) / (8 * hmax);
                int At(int ci, int x, int y) { var c = comps[ci]; return c.pixels[(y * c.v / vmax) * (mcux * c.h * 8) + x * c.h / hmax]; }
                var px = new int[width * height];
                for (int y = 0; y < height; y++)
                    for (int x = 0; x < width; x++)
                    {
                        int Y = At(0, x, y);
                        if (comps.Length < 3) { px[y * width + x] = unchecked((int)0xFF000000) | Y * 0x010101; continue; }
                        int cb = At(1, x, y) - 128, cr = At(2, x, y) - 128;
                        px[y * width + x] = Rgb(Y + 1.402 * cr, Y - 0.344136 * cb - 0.714136 * cr, Y + 1.772 * cb);
                    }
                return Bitmap.FromPixels(width, height, px);
            }
        }
    }
}
