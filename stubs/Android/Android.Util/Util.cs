// Stands in for android.util: Log (to stderr), DisplayMetrics (the stand-in screen), TypedValue, IAttributeSet, FloatMath.
using System;
using System.Collections.Generic;

namespace Android.Util
{

    public static class Log
    {
        static int Write(string level, string tag, string msg, Java.Lang.Throwable tr = null)
        {
            Console.Error.WriteLine(level + "/" + tag + ": " + msg + (tr == null ? "" : Environment.NewLine + tr));
            return msg?.Length ?? 0;
        }
        static string F(string format, object[] args) => args == null || args.Length == 0 ? format : string.Format(format, args);

        public static int Verbose(string tag, string format, params object[] args) => Write("V", tag, F(format, args));
        public static int Debug(string tag, string msg) => Write("D", tag, msg);
        public static int Debug(string tag, string msg, Java.Lang.Throwable tr) => Write("D", tag, msg, tr);
        public static int Debug(string tag, string format, params object[] args) => Write("D", tag, F(format, args));
        public static int Info(string tag, string msg) => Write("I", tag, msg);
        public static int Info(string tag, string msg, Java.Lang.Throwable tr) => Write("I", tag, msg, tr);
        public static int Info(string tag, string format, params object[] args) => Write("I", tag, F(format, args));
        public static int Warn(string tag, string msg) => Write("W", tag, msg);
        public static int Warn(string tag, string msg, Java.Lang.Throwable tr) => Write("W", tag, msg, tr);
        public static int Warn(string tag, string format, params object[] args) => Write("W", tag, F(format, args));
        public static int Error(string tag, string msg) => Write("E", tag, msg);
        public static int Error(string tag, string msg, Java.Lang.Throwable tr) => Write("E", tag, msg, tr);
        public static int Error(string tag, string format, params object[] args) => Write("E", tag, F(format, args));
    }

    public class DisplayMetrics : Java.Lang.Object
    {
        /// <summary>The stand-in device's screen: 720×1280 px at 320 dpi (density 2).</summary>
        internal static readonly DisplayMetrics Screen = new DisplayMetrics { WidthPixels = 720, HeightPixels = 1280, Density = 2f, ScaledDensity = 2f, DensityDpi = 320, Xdpi = 320, Ydpi = 320 };
        public int WidthPixels { get; set; }
        public int HeightPixels { get; set; }
        public float Density { get; set; }
        public float ScaledDensity { get; set; }
        public int DensityDpi { get; set; }
        public float Xdpi { get; set; }
        public float Ydpi { get; set; }
        public void SetTo(DisplayMetrics o) { WidthPixels = o.WidthPixels; HeightPixels = o.HeightPixels; Density = o.Density; ScaledDensity = o.ScaledDensity; DensityDpi = o.DensityDpi; Xdpi = o.Xdpi; Ydpi = o.Ydpi; }
    }

    public enum ComplexUnitType { Px = 0, Dip = 1, Sp = 2, Pt = 3, In = 4, Mm = 5 }

    public class TypedValue : Java.Lang.Object
    {
        public static float ApplyDimension(ComplexUnitType unit, float value, DisplayMetrics metrics) => unit switch
        {
            ComplexUnitType.Dip => value * metrics.Density,
            ComplexUnitType.Sp => value * metrics.ScaledDensity,
            ComplexUnitType.Pt => value * metrics.Xdpi / 72f,
            ComplexUnitType.In => value * metrics.Xdpi,
            ComplexUnitType.Mm => value * metrics.Xdpi / 25.4f,
            _ => value,
        };
    }

    public interface IAttributeSet
    {
        string GetAttributeValue(int index);
        string GetAttributeValue(string namespaceUri, string name);
        bool GetAttributeBooleanValue(string namespaceUri, string attribute, bool defaultValue);
        int GetAttributeIntValue(string namespaceUri, string attribute, int defaultValue);
        float GetAttributeFloatValue(string namespaceUri, string attribute, float defaultValue);
        string IdAttribute { get; }
    }

    /// <summary>The attributes of one layout XML element, by local name (any namespace).</summary>
    internal sealed class XmlAttributeSet : Java.Lang.Object, IAttributeSet
    {
        readonly List<KeyValuePair<string, string>> attrs = new List<KeyValuePair<string, string>>();
        public XmlAttributeSet(System.Xml.Linq.XElement e) { foreach (var a in e.Attributes()) if (!a.IsNamespaceDeclaration) attrs.Add(new KeyValuePair<string, string>(a.Name.LocalName, a.Value)); }
        public string this[string name] { get { foreach (var kv in attrs) if (kv.Key == name) return kv.Value; return null; } }
        public string GetAttributeValue(int index) => attrs[index].Value;
        public string GetAttributeValue(string namespaceUri, string name) => this[name];
        public bool GetAttributeBooleanValue(string namespaceUri, string attribute, bool defaultValue) => bool.TryParse(Android.Content.Res.ResourceTable.Resolve(this[attribute]), out var b) ? b : defaultValue;
        public int GetAttributeIntValue(string namespaceUri, string attribute, int defaultValue) => int.TryParse(Android.Content.Res.ResourceTable.Resolve(this[attribute]), out var i) ? i : defaultValue;
        public float GetAttributeFloatValue(string namespaceUri, string attribute, float defaultValue) =>
            float.TryParse(Android.Content.Res.ResourceTable.Resolve(this[attribute]), System.Globalization.NumberStyles.Float, System.Globalization.CultureInfo.InvariantCulture, out var f) ? f : defaultValue;
        public string IdAttribute => this["id"];
    }

    public static class FloatMath
    {
        public static float Sqrt(float value) => MathF.Sqrt(value);
    }

    public static class Patterns { }
}
