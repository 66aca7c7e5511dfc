// Stands in for android.content.res: Resources, Configuration, AssetManager, read from the app's Resource class and Resources folder.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Xml.Linq;
using Android.App;
using Android.Graphics;
using Android.Graphics.Drawables;
using Android.Util;
using Path = System.IO.Path;

namespace Android.Content.Res
{
    /// <summary>Resource ids by name, from the app's Resource class (named by its [ResourceDesigner] attribute, as Xamarin finds it) and Android.Resource.</summary>
    internal static class ResourceTable
    {
        static readonly Dictionary<int, (string type, string name, string pkg)> byId = new Dictionary<int, (string, string, string)>();
        static readonly Dictionary<(string type, string name), int> byName = new Dictionary<(string, string), int>();
        static readonly Dictionary<string, Dictionary<string, XElement>> values = new Dictionary<string, Dictionary<string, XElement>>();
        static Type resourceClass;
        static bool loaded;
        static int nextId = 0x7f200000;
        static string packageName;

        static readonly Dictionary<string, string> kinds = new Dictionary<string, string>
        {
            ["Animation"] = "anim", ["Animator"] = "animator", ["Array"] = "array", ["Attribute"] = "attr", ["Boolean"] = "bool", ["Color"] = "color",
            ["Dimension"] = "dimen", ["Drawable"] = "drawable", ["Font"] = "font", ["Id"] = "id", ["Integer"] = "integer", ["Layout"] = "layout",
            ["Menu"] = "menu", ["Mipmap"] = "mipmap", ["Plurals"] = "plurals", ["Raw"] = "raw", ["String"] = "string", ["Style"] = "style", ["Xml"] = "xml",
        };

        static void Load()
        {
            lock (byId)
            {
                if (loaded) return;
                loaded = true;
                foreach (var asm in DeviceHost.Assemblies())
                {
                    var attr = asm.GetCustomAttributes<Android.Runtime.ResourceDesignerAttribute>().FirstOrDefault(a => a.IsApplication);
                    if (attr != null) { resourceClass = asm.GetType(attr.FullName); break; }
                }
                Add(typeof(Android.Resource), "android");
                if (resourceClass != null) Add(resourceClass, null);
            }
        }

        static void Add(Type designer, string pkg)
        {
            foreach (var nested in designer.GetNestedTypes())
            {
                if (!kinds.TryGetValue(nested.Name, out var type)) continue;
                foreach (var f in nested.GetFields(BindingFlags.Public | BindingFlags.Static).Where(f => f.FieldType == typeof(int)))
                {
                    int id = (int)f.GetValue(null);
                    byId.TryAdd(id, (type, pkg == null ? f.Name : char.ToLowerInvariant(f.Name[0]) + f.Name.Substring(1), pkg));
                    if (pkg == null) byName[(type, f.Name)] = id;
                }
            }
        }

        internal static Type ResourceClass { get { Load(); return resourceClass; } }

        /// <summary>The app's manifest, beside it or in its Properties folder; null when it has none.</summary>
        internal static XElement Manifest => manifest ??= new[] { Path.Combine(AppContext.BaseDirectory, "AndroidManifest.xml"), Path.Combine(DeviceHost.ResourcesDir, "..", "Properties", "AndroidManifest.xml") }
            .Where(System.IO.File.Exists).Select(XElement.Load).FirstOrDefault();
        static XElement manifest;

        /// <summary>The app's package: the manifest's package when present, else the Resource class's namespace (Xamarin's default).</summary>
        internal static string PackageName => packageName ??= (string)Manifest?.Attribute("package") ?? ResourceClass?.Namespace ?? "app";

        internal static int GetId(string type, string name, bool create = false)
        {
            Load();
            lock (byId)
            {
                if (byName.TryGetValue((type, name), out int id)) return id;
                if (!create) return 0;
                id = nextId++;
                byName[(type, name)] = id;
                byId[id] = (type, name, null);
                return id;
            }
        }

        internal static int FrameworkId(string type, string name)
        {
            Load();
            lock (byId) return byId.FirstOrDefault(kv => kv.Value.pkg == "android" && kv.Value.type == type && kv.Value.name.Equals(name.Replace("_", ""), StringComparison.OrdinalIgnoreCase)).Key;
        }

        internal static (string type, string name, string pkg) Name(int id)
        {
            Load();
            lock (byId) return byId.TryGetValue(id, out var n) ? n : throw new Resources.NotFoundException("Unable to find resource ID #0x" + id.ToString("x"));
        }

        internal static string FullName(int id) { var n = Name(id); return (n.pkg ?? PackageName) + ":" + n.type + "/" + n.name; }

        /// <summary>A file of the Resources folder: TYPE*/NAME.* matched without regard to case (folders like drawable-hdpi included).</summary>
        internal static string File(string type, string name)
        {
            var dir = DeviceHost.ResourcesDir;
            if (!Directory.Exists(dir)) return null;
            return Directory.EnumerateDirectories(dir).Where(d => { var n = Path.GetFileName(d); return n.Equals(type, StringComparison.OrdinalIgnoreCase) || n.StartsWith(type + "-", StringComparison.OrdinalIgnoreCase); })
                .OrderBy(d => d.Length).SelectMany(Directory.EnumerateFiles)
                .FirstOrDefault(f => Path.GetFileNameWithoutExtension(f).Equals(name, StringComparison.OrdinalIgnoreCase));
        }

        internal static string File(int id) { var n = Name(id); return File(n.type, n.name); }

        /// <summary>The values/*.xml entries of one kind (string, color, dimen, integer, bool, string-array...).</summary>
        internal static XElement Value(string kind, string name)
        {
            lock (values)
            {
                if (values.Count == 0)
                {
                    values[""] = null;
                    var dir = Path.Combine(DeviceHost.ResourcesDir, "values");
                    if (Directory.Exists(dir))
                        foreach (var e in Directory.EnumerateFiles(dir, "*.xml").SelectMany(f => XElement.Load(f).Elements()))
                        {
                            var k = e.Name.LocalName == "item" ? (string)e.Attribute("type") : e.Name.LocalName;
                            if (!values.TryGetValue(k, out var d)) values[k] = d = new Dictionary<string, XElement>();
                            d[(string)e.Attribute("name")] = e;
                        }
                }
                return values.TryGetValue(kind, out var m) && m.TryGetValue(name, out var v) ? v : null;
            }
        }

        /// <summary>Android string escapes: surrounding quotes, \n, \t, \' and \".</summary>
        internal static string Unescape(string s)
        {
            s = s.Trim();
            if (s.Length > 1 && s[0] == '"' && s[s.Length - 1] == '"') s = s.Substring(1, s.Length - 2);
            return System.Text.RegularExpressions.Regex.Replace(s, @"\\(.)", m => m.Groups[1].Value switch { "n" => "\n", "t" => "\t", var c => c });
        }

        /// <summary>Java's String.format for the %s/%d/%f and %1$s forms string resources use.</summary>
        internal static string Format(string format, object[] args)
        {
            int next = 0;
            return System.Text.RegularExpressions.Regex.Replace(format, @"%(?:(\d+)\$)?([-#+ 0,(]*\d*(?:\.\d+)?)([sdfx%])", m =>
            {
                if (m.Groups[3].Value == "%") return "%";
                var a = args[m.Groups[1].Success ? int.Parse(m.Groups[1].Value) - 1 : next++];
                var prec = m.Groups[2].Value.Contains('.') ? m.Groups[2].Value.Substring(m.Groups[2].Value.IndexOf('.') + 1) : "6";
                return m.Groups[3].Value switch
                {
                    "d" => Convert.ToInt64(a.ToString()).ToString(),
                    "f" => Convert.ToDouble(a.ToString(), System.Globalization.CultureInfo.InvariantCulture).ToString("F" + prec, System.Globalization.CultureInfo.InvariantCulture),
                    "x" => Convert.ToInt64(a.ToString()).ToString("x"),
                    _ => a?.ToString() ?? "null",
                };
            });
        }

        /// <summary>Resolves an attribute value: "@type/name" references to their values, others as written.</summary>
        internal static string Resolve(string value)
        {
            if (value == null || !value.StartsWith("@") || value.StartsWith("@+")) return value;
            var p = value.TrimStart('@').Split('/');
            if (p.Length != 2) return value;
            var kind = p[0].Replace("android:", "");
            var e = Value(kind, p[1]);
            return e == null ? value : Resolve(ResourceTable.Unescape(e.Value));
        }
    }

    public enum Orientation { Undefined = 0, Portrait = 1, Landscape = 2 }

    [Flags]
    public enum ScreenLayout { SizeUndefined = 0, SizeSmall = 1, SizeNormal = 2, SizeLarge = 3, SizeXlarge = 4, SizeMask = 15, LongNo = 16, LongYes = 32 }

    public class Configuration : Java.Lang.Object
    {
        public Orientation Orientation { get; set; } = Orientation.Portrait;
        public ScreenLayout ScreenLayout { get; set; } = ScreenLayout.SizeNormal | ScreenLayout.LongYes;
        public int DensityDpi => DisplayMetrics.Screen.DensityDpi;
        public Java.Util.Locale Locale { get; set; } = Java.Util.Locale.Default;
    }

    public class Resources : Java.Lang.Object
    {
        internal static readonly Resources App = new Resources();
        public static Resources System => App;
        public DisplayMetrics DisplayMetrics => DisplayMetrics.Screen;
        public Configuration Configuration { get; } = new Configuration();

        string Value(int id, string kind)
        {
            var n = ResourceTable.Name(id);
            var e = ResourceTable.Value(kind, n.name) ?? throw new NotFoundException("String resource ID #0x" + id.ToString("x"));
            return ResourceTable.Resolve(ResourceTable.Unescape(e.Value));
        }

        public string GetString(int id) => Value(id, "string");
        public string GetString(int id, params Java.Lang.Object[] formatArgs) =>
            ResourceTable.Format(GetString(id), formatArgs);
        public string[] GetStringArray(int id) =>
            (ResourceTable.Value("string-array", ResourceTable.Name(id).name) ?? ResourceTable.Value("array", ResourceTable.Name(id).name))?.Elements("item").Select(i => ResourceTable.Resolve(i.Value)).ToArray()
            ?? throw new NotFoundException("Array resource ID #0x" + id.ToString("x"));
        public Color GetColor(int id) => Color.ParseColor(Value(id, "color"));
        public Color GetColor(int id, Theme theme) => GetColor(id);
        public bool GetBoolean(int id) => bool.Parse(Value(id, "bool"));
        public float GetDimension(int id)
        {
            var n = ResourceTable.Name(id);
            if (n.pkg == "android") return TypedValue.ApplyDimension(ComplexUnitType.Dip, 64, DisplayMetrics);
            return Android.Views.LayoutInflater.ParseDimension(Value(id, "dimen"));
        }
        public Drawable GetDrawable(int id) => Drawable.FromResource(this, id);
        public Drawable GetDrawable(int id, Theme theme) => GetDrawable(id);
        public System.IO.Stream OpenRawResource(int id) =>
            ResourceTable.File(id) is string f ? global::System.IO.File.OpenRead(f) : throw new NotFoundException("File res ID #0x" + id.ToString("x"));

        public int GetIdentifier(string name, string defType, string defPackage)
        {
            var p = name.Split(':');
            var local = p[p.Length - 1];
            var type = defType;
            if (local.Contains('/')) { type = local.Substring(0, local.IndexOf('/')); local = local.Substring(local.IndexOf('/') + 1); }
            string pkg = p.Length > 1 ? p[0] : defPackage;
            return pkg == "android" ? ResourceTable.FrameworkId(type, local) : ResourceTable.GetId(type, local);
        }
        public string GetResourceEntryName(int resid) => ResourceTable.Name(resid).name;

        public class Theme : Java.Lang.Object { }

        public class NotFoundException : Java.Lang.Exception
        {
            public NotFoundException() { }
            public NotFoundException(string name) : base(name) { }
        }
    }

    /// <summary>The app's Assets folder (beside Resources, or QUADABEX_ASSETS).</summary>
    public sealed class AssetManager : Java.Lang.Object
    {
        internal static readonly AssetManager Instance = new AssetManager();
        internal static string Dir => global::System.Environment.GetEnvironmentVariable("QUADABEX_ASSETS") ?? Path.Combine(DeviceHost.ResourcesDir, "..", "Assets");
        public System.IO.Stream Open(string fileName) => System.IO.File.OpenRead(Path.Combine(Dir, fileName));
        public string[] List(string path) { var d = Path.Combine(Dir, path); return Directory.Exists(d) ? Directory.GetFileSystemEntries(d).Select(Path.GetFileName).ToArray() : new string[0]; }
    }
}
