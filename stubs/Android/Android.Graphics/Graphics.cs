// Stands in for android.graphics' value types: Color, Rect/RectF, Point/PointF, Matrix, Path, Paint, Typeface and the format enums.
using System;
using System.Collections.Generic;
using System.Globalization;

namespace Android.Graphics
{
    public struct Color
    {
        readonly int argb;
        public Color(int argb) { this.argb = argb; }
        public Color(byte r, byte g, byte b) : this(r, g, b, 255) { }
        public Color(byte r, byte g, byte b, byte a) { argb = (a << 24) | (r << 16) | (g << 8) | b; }
        public byte A => (byte)(argb >> 24);
        public byte R => (byte)(argb >> 16);
        public byte G => (byte)(argb >> 8);
        public byte B => (byte)argb;
        public static implicit operator int(Color c) => c.argb;
        public static bool operator ==(Color a, Color b) => a.argb == b.argb;
        public static bool operator !=(Color a, Color b) => a.argb != b.argb;
        public override bool Equals(object obj) => obj is Color c && c.argb == argb;
        public override int GetHashCode() => argb;
        public override string ToString() => "#" + argb.ToString("X8");

        public static Color Argb(int alpha, int red, int green, int blue) => new Color((byte)red, (byte)green, (byte)blue, (byte)alpha);
        public static Color Rgb(int red, int green, int blue) => Argb(255, red, green, blue);

        static readonly Dictionary<string, Color> names = new Dictionary<string, Color>(StringComparer.OrdinalIgnoreCase)
        {
            ["black"] = new Color(unchecked((int)0xFF000000)), ["white"] = new Color(-1), ["red"] = new Color(unchecked((int)0xFFFF0000)), ["green"] = new Color(unchecked((int)0xFF00FF00)),
            ["blue"] = new Color(unchecked((int)0xFF0000FF)), ["yellow"] = new Color(unchecked((int)0xFFFFFF00)), ["gray"] = new Color(unchecked((int)0xFF888888)), ["grey"] = new Color(unchecked((int)0xFF888888)),
            ["lightgray"] = new Color(unchecked((int)0xFFCCCCCC)), ["darkgray"] = new Color(unchecked((int)0xFF444444)), ["cyan"] = new Color(unchecked((int)0xFF00FFFF)), ["magenta"] = new Color(unchecked((int)0xFFFF00FF)),
        };

        /// <summary>#RGB, #ARGB, #RRGGBB, #AARRGGBB or a colour name.</summary>
        public static Color ParseColor(string colorString)
        {
            var s = colorString?.Trim() ?? throw new Java.Lang.IllegalArgumentException("Unknown color");
            if (!s.StartsWith("#")) return names.TryGetValue(s, out var n) ? n : throw new Java.Lang.IllegalArgumentException("Unknown color");
            s = s.Substring(1);
            if (s.Length == 3 || s.Length == 4) s = string.Concat(Array.ConvertAll(s.ToCharArray(), ch => new string(ch, 2)));
            if (s.Length == 6) s = "FF" + s;
            if (s.Length != 8 || !uint.TryParse(s, NumberStyles.HexNumber, CultureInfo.InvariantCulture, out var v)) throw new Java.Lang.IllegalArgumentException("Unknown color");
            return new Color(unchecked((int)v));
        }

        public static Color Black => names["black"];
        public static Color White => names["white"];
        public static Color Red => names["red"];
        public static Color Green => names["green"];
        public static Color Blue => names["blue"];
        public static Color Yellow => names["yellow"];
        public static Color Gray => names["gray"];
        public static Color LightGray => names["lightgray"];
        public static Color Transparent => new Color(0);
    }

    public class Rect : Java.Lang.Object
    {
        public Rect() { }
        public Rect(int left, int top, int right, int bottom) { Set(left, top, right, bottom); }
        public Rect(Rect r) : this(r.Left, r.Top, r.Right, r.Bottom) { }
        public int Left { get; set; }
        public int Top { get; set; }
        public int Right { get; set; }
        public int Bottom { get; set; }
        public int Width() => Right - Left;
        public int Height() => Bottom - Top;
        public bool IsEmpty => Left >= Right || Top >= Bottom;
        public void Set(int left, int top, int right, int bottom) { Left = left; Top = top; Right = right; Bottom = bottom; }
        public bool Contains(int x, int y) => x >= Left && x < Right && y >= Top && y < Bottom;
        public override string ToString() => $"Rect({Left}, {Top} - {Right}, {Bottom})";
    }

    public class RectF : Java.Lang.Object
    {
        public RectF() { }
        public RectF(float left, float top, float right, float bottom) { Left = left; Top = top; Right = right; Bottom = bottom; }
        public RectF(Rect r) : this(r.Left, r.Top, r.Right, r.Bottom) { }
        public float Left { get; set; }
        public float Top { get; set; }
        public float Right { get; set; }
        public float Bottom { get; set; }
        public float Width() => Right - Left;
        public float Height() => Bottom - Top;
    }

    public class Point : Java.Lang.Object
    {
        public Point() { }
        public Point(int x, int y) { X = x; Y = y; }
        public int X { get; set; }
        public int Y { get; set; }
    }

    public class PointF : Java.Lang.Object
    {
        public PointF() { }
        public PointF(float x, float y) { X = x; Y = y; }
        public float X { get; set; }
        public float Y { get; set; }
    }

    /// <summary>An affine 3×3 matrix (a b c / d e f / 0 0 1), post-concatenated as Android's.</summary>
    public class Matrix : Java.Lang.Object
    {
        internal float A = 1, B, C, D, E = 1, F;
        public Matrix() { }
        public Matrix(Matrix src) { if (src != null) (A, B, C, D, E, F) = (src.A, src.B, src.C, src.D, src.E, src.F); }
        public bool IsIdentity => A == 1 && B == 0 && C == 0 && D == 0 && E == 1 && F == 0;
        public void Reset() => (A, B, C, D, E, F) = (1, 0, 0, 0, 1, 0);
        void Post(float a, float b, float c, float d, float e, float f) => (A, B, C, D, E, F) = (a * A + b * D, a * B + b * E, a * C + b * F + c, d * A + e * D, d * B + e * E, d * C + e * F + f);
        void Pre(float a, float b, float c, float d, float e, float f) => (A, B, C, D, E, F) = (A * a + B * d, A * b + B * e, A * c + B * f + C, D * a + E * d, D * b + E * e, D * c + E * f + F);
        internal void Pre(Matrix o) => Pre(o.A, o.B, o.C, o.D, o.E, o.F);
        static (float cos, float sin) Angle(float degrees)
        {
            var r = degrees * Math.PI / 180;
            return ((float)Math.Round(Math.Cos(r), 6), (float)Math.Round(Math.Sin(r), 6));
        }
        public bool PostRotate(float degrees) { var (c, s) = Angle(degrees); Post(c, -s, 0, s, c, 0); return true; }
        public bool PostRotate(float degrees, float px, float py) { PostTranslate(-px, -py); PostRotate(degrees); return PostTranslate(px, py); }
        public bool PostScale(float sx, float sy) { Post(sx, 0, 0, 0, sy, 0); return true; }
        public bool PostScale(float sx, float sy, float px, float py) { PostTranslate(-px, -py); PostScale(sx, sy); return PostTranslate(px, py); }
        public bool PostTranslate(float dx, float dy) { Post(1, 0, dx, 0, 1, dy); return true; }
        public bool PreRotate(float degrees) { var (c, s) = Angle(degrees); Pre(c, -s, 0, s, c, 0); return true; }
        public bool PreScale(float sx, float sy) { Pre(sx, 0, 0, 0, sy, 0); return true; }
        public bool PreTranslate(float dx, float dy) { Pre(1, 0, dx, 0, 1, dy); return true; }
        public void SetScale(float sx, float sy) { Reset(); PostScale(sx, sy); }
        public void SetScale(float sx, float sy, float px, float py) { Reset(); PostScale(sx, sy, px, py); }
        public void SetTranslate(float dx, float dy) { Reset(); PostTranslate(dx, dy); }
        public void MapPoints(float[] pts)
        {
            for (int i = 0; i + 1 < pts.Length; i += 2) { float x = pts[i], y = pts[i + 1]; pts[i] = A * x + B * y + C; pts[i + 1] = D * x + E * y + F; }
        }
        internal bool Invert(out Matrix inverse)
        {
            float det = A * E - B * D;
            inverse = new Matrix();
            if (det == 0) return false;
            (inverse.A, inverse.B, inverse.D, inverse.E) = (E / det, -B / det, -D / det, A / det);
            inverse.C = -(inverse.A * C + inverse.B * F);
            inverse.F = -(inverse.D * C + inverse.E * F);
            return true;
        }
        internal (float x, float y) Map(float x, float y) => (A * x + B * y + C, D * x + E * y + F);
    }

    public class Path : Java.Lang.Object
    {
        internal readonly List<List<PointF>> Contours = new List<List<PointF>>();
        List<PointF> Current => Contours.Count == 0 ? null : Contours[Contours.Count - 1];
        public bool IsEmpty => Contours.Count == 0;
        public void Reset() => Contours.Clear();
        public void MoveTo(float x, float y) => Contours.Add(new List<PointF> { new PointF(x, y) });
        public void LineTo(float x, float y) { if (Current == null) MoveTo(0, 0); Current.Add(new PointF(x, y)); }
        public void Close() { if (Current != null && Current.Count > 0) Current.Add(new PointF(Current[0].X, Current[0].Y)); }
    }

    [Flags] public enum PaintFlags { AntiAlias = 1, FilterBitmap = 2, Dither = 4, UnderlineText = 8, StrikeThruText = 16, FakeBoldText = 32 }

    public class PathEffect : Java.Lang.Object { }
    public class CornerPathEffect : PathEffect { public CornerPathEffect(float radius) { Radius = radius; } public float Radius { get; } }

    public class Paint : Java.Lang.Object
    {
        Style style = Style.Fill;
        public Paint() { }
        public Paint(PaintFlags flags) { Flags = flags; }
        public Paint(Paint paint)
        {
            Flags = paint.Flags; Color = paint.Color; style = paint.style; StrokeWidth = paint.StrokeWidth; StrokeJoin = paint.StrokeJoin; StrokeCap = paint.StrokeCap;
            TextSize = paint.TextSize; TextAlign = paint.TextAlign; Typeface = paint.Typeface;
        }
        public PaintFlags Flags { get; set; }
        public Color Color { get; set; } = Color.Black;
        public int Alpha { get => Color.A; set => Color = Color.Argb(value, Color.R, Color.G, Color.B); }
        public bool AntiAlias { get => Flags.HasFlag(PaintFlags.AntiAlias); set => Flags = value ? Flags | PaintFlags.AntiAlias : Flags & ~PaintFlags.AntiAlias; }
        public bool Dither { get => Flags.HasFlag(PaintFlags.Dither); set => Flags = value ? Flags | PaintFlags.Dither : Flags & ~PaintFlags.Dither; }
        public bool FilterBitmap { get => Flags.HasFlag(PaintFlags.FilterBitmap); set => Flags = value ? Flags | PaintFlags.FilterBitmap : Flags & ~PaintFlags.FilterBitmap; }
        public float StrokeWidth { get; set; }
        public Join StrokeJoin { get; set; } = Join.Miter;
        public Cap StrokeCap { get; set; } = Cap.Butt;
        public float TextSize { get; set; } = 12f;
        public Align TextAlign { get; set; } = Align.Left;
        public Typeface Typeface { get; private set; } = Typeface.Default;
        public PathEffect PathEffect { get; private set; }
        public void SetStyle(Style style) => this.style = style;
        public Style GetStyle() => style;
        public Typeface SetTypeface(Typeface typeface) => Typeface = typeface ?? Typeface.Default;
        public PathEffect SetPathEffect(PathEffect effect) => PathEffect = effect;
        public void SetShadowLayer(float radius, float dx, float dy, Color shadowColor) { }

        // Text metrics of a plain proportional font: average glyph width 0.55 em (0.6 em bold).
        float Advance => TextSize * (Typeface.IsBold ? 0.6f : 0.55f);
        public float MeasureText(string text) => (text?.Length ?? 0) * Advance;
        public float Ascent() => -0.93f * TextSize;
        public float Descent() => 0.24f * TextSize;
        public float FontSpacing => TextSize * 1.17f;
        public void GetTextBounds(string text, int start, int end, Rect bounds) =>
            bounds.Set(0, (int)Math.Floor(-0.72f * TextSize), (int)Math.Ceiling((end - start) * Advance), (int)Math.Ceiling(0.21f * TextSize));

        public sealed class Style : Java.Lang.Object
        {
            readonly string name; Style(string n) { name = n; }
            public static readonly Style Fill = new Style("FILL"), Stroke = new Style("STROKE"), FillAndStroke = new Style("FILL_AND_STROKE");
            public override string ToString() => name;
        }
        public sealed class Join : Java.Lang.Object
        {
            readonly string name; Join(string n) { name = n; }
            public static readonly Join Miter = new Join("MITER"), Round = new Join("ROUND"), Bevel = new Join("BEVEL");
            public override string ToString() => name;
        }
        public sealed class Cap : Java.Lang.Object
        {
            readonly string name; Cap(string n) { name = n; }
            public static readonly Cap Butt = new Cap("BUTT"), Round = new Cap("ROUND"), Square = new Cap("SQUARE");
            public override string ToString() => name;
        }
        public sealed class Align : Java.Lang.Object
        {
            readonly string name; Align(string n) { name = n; }
            public static readonly Align Left = new Align("LEFT"), Center = new Align("CENTER"), Right = new Align("RIGHT");
            public override string ToString() => name;
        }
    }

    [Flags] public enum TypefaceStyle { Normal = 0, Bold = 1, Italic = 2, BoldItalic = 3 }

    public class Typeface : Java.Lang.Object
    {
        Typeface(string family, TypefaceStyle style) { Family = family; Style = style; }
        internal string Family { get; }
        public TypefaceStyle Style { get; }
        public bool IsBold => Style.HasFlag(TypefaceStyle.Bold);
        public static readonly Typeface Default = new Typeface("sans-serif", TypefaceStyle.Normal), DefaultBold = new Typeface("sans-serif", TypefaceStyle.Bold),
            SansSerif = new Typeface("sans-serif", TypefaceStyle.Normal), Serif = new Typeface("serif", TypefaceStyle.Normal);
        public static Typeface Create(Typeface family, TypefaceStyle style) => new Typeface((family ?? Default).Family, style);
        public static Typeface Create(string familyName, TypefaceStyle style) => new Typeface(familyName ?? "sans-serif", style);
        /// <summary>A font file of the app's Assets folder, named by it.</summary>
        public static Typeface CreateFromAsset(Android.Content.Res.AssetManager mgr, string path) => new Typeface(path, TypefaceStyle.Normal);
    }

    public enum Format { Unknown = 0, Rgba8888 = 1, Rgbx8888 = 2, Rgb888 = 3, Rgb565 = 4, Opaque = -1, Transparent = -2, Translucent = -3 }
    public enum ImageFormatType { Unknown = 0, Rgb565 = 4, Nv16 = 16, Nv21 = 17, Yuy2 = 20, Jpeg = 256, Yv12 = 842094169 }
}
