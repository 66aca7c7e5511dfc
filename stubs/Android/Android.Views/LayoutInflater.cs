// Stands in for android.view.LayoutInflater: builds view trees from the app's Resources/layout XML, ids resolved through its Resource class.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Reflection;
using System.Xml.Linq;
using Android.App;
using Android.Content;
using Android.Content.Res;
using Android.Graphics;
using Android.Util;

namespace Android.Views
{
    public class LayoutInflater : Java.Lang.Object
    {
        static readonly Dictionary<string, Type> tagTypes = new Dictionary<string, Type>();

        LayoutInflater(Context context) { Context = context; }
        public Context Context { get; }
        public static LayoutInflater From(Context context) => new LayoutInflater(context);

        public View Inflate(int resource, ViewGroup root) => Inflate(resource, root, root != null);

        public View Inflate(int resource, ViewGroup root, bool attachToRoot)
        {
            var name = ResourceTable.Name(resource).name;
            var file = ResourceTable.File("layout", name) ?? throw new Resources.NotFoundException("Layout file not found: layout/" + name + " under " + DeviceHost.ResourcesDir);
            var xml = XElement.Load(file);
            if (xml.Name.LocalName == "merge")
            {
                if (root == null || !attachToRoot) throw new InflateException("<merge /> can be used only with a valid ViewGroup root and attachToRoot=true");
                AddChildren(xml, root);
                return root;
            }
            var attrs = new XmlAttributeSet(xml);
            var view = Create(xml, attrs);
            if (view is ViewGroup g) AddChildren(xml, g);
            if (root == null) return view;
            var lp = Params(root, attrs);
            if (attachToRoot) { root.AddView(view, lp); return root; }
            view.LayoutParameters = lp;
            return view;
        }

        void AddChildren(XElement parent, ViewGroup group)
        {
            foreach (var e in parent.Elements())
            {
                if (e.Name.LocalName == "requestFocus") { group.RequestFocus(); continue; }
                if (e.Name.LocalName == "include")
                {
                    var included = Inflate(ResourceRef((string)e.Attribute("layout")) ?? 0, group, false);
                    var ia = new XmlAttributeSet(e);
                    if (ia.IdAttribute != null) included.Id = ResourceRef(ia.IdAttribute) ?? included.Id;
                    if (ia["visibility"] != null) ApplyViewAttributes(included, ia);
                    group.AddView(included, ia["layout_width"] != null ? Params(group, ia) : included.LayoutParameters);
                    continue;
                }
                var attrs = new XmlAttributeSet(e);
                var view = Create(e, attrs);
                if (view is ViewGroup g) AddChildren(e, g);
                group.AddView(view, Params(group, attrs));
            }
        }

        static ViewGroup.LayoutParams Params(ViewGroup parent, IAttributeSet attrs) => parent switch
        {
            Android.Widget.LinearLayout l => new Android.Widget.LinearLayout.LayoutParams(l.Context, attrs),
            Android.Widget.RelativeLayout r => new Android.Widget.RelativeLayout.LayoutParams(r.Context, attrs),
            Android.Widget.FrameLayout f => new Android.Widget.FrameLayout.LayoutParams(f.Context, attrs),
            _ => new ViewGroup.MarginLayoutParams(parent.Context, attrs),
        };

        /// <summary>The view class of a tag: a widget by simple name, an app view by its C# or Java name; else a plain View or FrameLayout.</summary>
        View Create(XElement e, XmlAttributeSet attrs)
        {
            var tag = e.Name.LocalName == "view" ? (string)e.Attribute("class") : e.Name.LocalName;
            Type type;
            lock (tagTypes)
                if (!tagTypes.TryGetValue(tag, out type))
                    tagTypes[tag] = type = tag.Contains('.')
                        ? DeviceHost.AppTypes().Concat(typeof(View).Assembly.GetTypes()).FirstOrDefault(t => typeof(View).IsAssignableFrom(t)
                            && (t.FullName.Equals(tag, StringComparison.OrdinalIgnoreCase) || ComponentName.JavaName(t).Equals(tag, StringComparison.OrdinalIgnoreCase)))
                        : new[] { "Android.Widget.", "Android.Views.", "Android.Webkit." }.Select(ns => typeof(View).Assembly.GetType(ns + tag)).FirstOrDefault(t => t != null && typeof(View).IsAssignableFrom(t) && !t.IsAbstract);
            type ??= e.HasElements ? typeof(Android.Widget.FrameLayout) : typeof(View);
            var withAttrs = type.GetConstructor(BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.Instance, null, new[] { typeof(Context), typeof(IAttributeSet) }, null);
            if (withAttrs != null) return (View)withAttrs.Invoke(new object[] { Context, attrs });
            var view = (View)Activator.CreateInstance(type, BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.Instance, null, new object[] { Context }, null);
            ApplyViewAttributes(view, attrs);
            return view;
        }

        /// <summary>The id an attribute value names: "@+id/x", "@id/x", "@android:id/x", "@drawable/x"...</summary>
        internal static int? ResourceRef(string value)
        {
            if (value == null || !value.StartsWith("@")) return null;
            bool create = value.StartsWith("@+");
            var p = value.TrimStart('@', '+').Split('/');
            if (p.Length != 2) return null;
            if (p[0].StartsWith("android:")) return ResourceTable.FrameworkId(p[0].Substring(8), p[1]);
            return ResourceTable.GetId(p[0], p[1], create || p[0] == "id");
        }

        internal static string Text(IAttributeSet attrs, string name) => ResourceTable.Resolve(attrs?.GetAttributeValue(null, name));

        internal static float ParseDimension(string v)
        {
            var m = System.Text.RegularExpressions.Regex.Match(v.Trim(), @"^(-?[\d.]+)\s*(dp|dip|sp|px|pt|in|mm)?$");
            if (!m.Success) return 0;
            float f = float.Parse(m.Groups[1].Value, CultureInfo.InvariantCulture);
            var unit = m.Groups[2].Value switch { "dp" or "dip" => ComplexUnitType.Dip, "sp" => ComplexUnitType.Sp, "pt" => ComplexUnitType.Pt, "in" => ComplexUnitType.In, "mm" => ComplexUnitType.Mm, _ => ComplexUnitType.Px };
            return TypedValue.ApplyDimension(unit, f, DisplayMetrics.Screen);
        }

        internal static int Dimension(IAttributeSet attrs, string name, int defaultValue)
        {
            var v = Text(attrs, name);
            if (v == null) return defaultValue;
            if (v == "match_parent" || v == "fill_parent") return ViewGroup.LayoutParams.MatchParent;
            if (v == "wrap_content") return ViewGroup.LayoutParams.WrapContent;
            return (int)Math.Round(ParseDimension(v));
        }

        internal static GravityFlags Gravity(string v) => v == null ? GravityFlags.NoGravity :
            v.Split('|').Aggregate(GravityFlags.NoGravity, (g, s) => g | (Enum.TryParse<GravityFlags>(s.Replace("_", ""), true, out var f) ? f : 0));

        internal static Color? ColorValue(IAttributeSet attrs, string name)
        {
            var v = Text(attrs, name);
            return v != null && v.StartsWith("#") ? Color.ParseColor(v) : (Color?)null;
        }

        /// <summary>The attributes every view reads: id, visibility, padding, background, enabled, clickable, tag, minimum size, alpha.</summary>
        internal static void ApplyViewAttributes(View v, IAttributeSet attrs)
        {
            if (attrs == null) return;
            if (ResourceRef(attrs.IdAttribute) is int id && id != 0) v.Id = id;
            switch (attrs.GetAttributeValue(null, "visibility")) { case "gone": v.Visibility = ViewStates.Gone; break; case "invisible": v.Visibility = ViewStates.Invisible; break; }
            int pad = Dimension(attrs, "padding", 0);
            if (pad != 0 || attrs.GetAttributeValue(null, "paddingLeft") != null || attrs.GetAttributeValue(null, "paddingTop") != null || attrs.GetAttributeValue(null, "paddingRight") != null || attrs.GetAttributeValue(null, "paddingBottom") != null)
                v.SetPadding(Dimension(attrs, "paddingLeft", Dimension(attrs, "paddingStart", pad)), Dimension(attrs, "paddingTop", pad),
                    Dimension(attrs, "paddingRight", Dimension(attrs, "paddingEnd", pad)), Dimension(attrs, "paddingBottom", pad));
            var bg = attrs.GetAttributeValue(null, "background");
            if (ColorValue(attrs, "background") is Color c) v.SetBackgroundColor(c);
            else if (ResourceRef(bg) is int res && res != 0) { try { v.SetBackgroundResource(res); } catch (Resources.NotFoundException) { } }
            v.Enabled = attrs.GetAttributeBooleanValue(null, "enabled", true);
            v.Clickable = attrs.GetAttributeBooleanValue(null, "clickable", v.Clickable);
            v.Focusable = attrs.GetAttributeBooleanValue(null, "focusable", v.Focusable);
            if (attrs.GetAttributeValue(null, "tag") != null) v.Tag = new Java.Lang.String(Text(attrs, "tag"));
            v.MinimumHeight = Dimension(attrs, "minHeight", v.MinimumHeight);
            v.MinimumWidth = Dimension(attrs, "minWidth", v.MinimumWidth);
            v.Alpha = attrs.GetAttributeFloatValue(null, "alpha", v.Alpha);
            v.ContentDescription = Text(attrs, "contentDescription") ?? v.ContentDescription;
            v.SoundEffectsEnabled = attrs.GetAttributeBooleanValue(null, "soundEffectsEnabled", v.SoundEffectsEnabled);
        }
    }

    public class InflateException : Java.Lang.RuntimeException
    {
        public InflateException(string message) : base(message) { }
    }
}
