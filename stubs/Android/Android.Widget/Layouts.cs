// Stands in for android.widget's layouts (FrameLayout, LinearLayout, RelativeLayout, ScrollView): their params and a plain measure/layout.
using System;
using System.Collections.Generic;
using System.Linq;
using Android.Content;
using Android.Util;
using Android.Views;

namespace Android.Widget
{
    public enum Orientation { Horizontal = 0, Vertical = 1 }

    public enum LayoutRules
    {
        LeftOf = 0, RightOf = 1, Above = 2, Below = 3, AlignBaseline = 4, AlignLeft = 5, AlignTop = 6, AlignRight = 7, AlignBottom = 8,
        AlignParentLeft = 9, AlignParentTop = 10, AlignParentRight = 11, AlignParentBottom = 12, CenterInParent = 13, CenterHorizontal = 14, CenterVertical = 15,
        StartOf = 16, EndOf = 17, AlignStart = 18, AlignEnd = 19, AlignParentStart = 20, AlignParentEnd = 21,
    }

    public class FrameLayout : ViewGroup
    {
        public FrameLayout(Context context) : base(context) { }
        public FrameLayout(Context context, IAttributeSet attrs) : base(context, attrs) { }
        public FrameLayout(Context context, IAttributeSet attrs, int defStyleAttr) : base(context, attrs) { }

        public new class LayoutParams : MarginLayoutParams
        {
            public LayoutParams(int width, int height) : base(width, height) { }
            public LayoutParams(int width, int height, GravityFlags gravity) : base(width, height) { Gravity = gravity; }
            public LayoutParams(ViewGroup.LayoutParams source) : base(source) { }
            public LayoutParams(Context c, IAttributeSet attrs) : base(c, attrs) { Gravity = LayoutInflater.Gravity(LayoutInflater.Text(attrs, "layout_gravity")); }
            public GravityFlags Gravity { get; set; } = GravityFlags.NoGravity;
        }
    }

    public class LinearLayout : ViewGroup
    {
        Orientation orientation;
        public LinearLayout(Context context) : base(context) { }
        public LinearLayout(Context context, IAttributeSet attrs) : base(context, attrs)
        {
            orientation = LayoutInflater.Text(attrs, "orientation") == "vertical" ? Orientation.Vertical : Orientation.Horizontal;
            Gravity = LayoutInflater.Gravity(LayoutInflater.Text(attrs, "gravity"));
            WeightSum = attrs.GetAttributeFloatValue(null, "weightSum", -1f);
        }
        public LinearLayout(Context context, IAttributeSet attrs, int defStyleAttr) : this(context, attrs) { }

        public Orientation Orientation { get => orientation; set { orientation = value; RequestLayout(); } }
        public GravityFlags Gravity { get; private set; } = GravityFlags.NoGravity;
        public void SetGravity(GravityFlags gravity) { Gravity = gravity; RequestLayout(); }
        public float WeightSum { get; set; } = -1f;

        protected override ViewGroup.LayoutParams GenerateDefaultLayoutParams() =>
            orientation == Orientation.Horizontal ? new LayoutParams(ViewGroup.LayoutParams.WrapContent, ViewGroup.LayoutParams.WrapContent) : new LayoutParams(ViewGroup.LayoutParams.MatchParent, ViewGroup.LayoutParams.WrapContent);

        /// <summary>Children stacked along the orientation; spare room shared by weight when the size is fixed.</summary>
        protected override void OnMeasure(int widthMeasureSpec, int heightMeasureSpec)
        {
            bool vertical = orientation == Orientation.Vertical;
            int mainSpec = vertical ? heightMeasureSpec : widthMeasureSpec;
            int used = 0, cross = 0;
            float weights = 0;
            var kids = Laid.ToList();
            foreach (var c in kids)
            {
                var m = Margins(c);
                var lp = c.LayoutParameters as LayoutParams;
                weights += lp?.Weight ?? 0;
                if (vertical) MeasureChildWithMargins(c, widthMeasureSpec, 0, MeasureSpec.MakeMeasureSpec(0, MeasureSpecMode.Unspecified), 0);
                else MeasureChildWithMargins(c, MeasureSpec.MakeMeasureSpec(0, MeasureSpecMode.Unspecified), 0, heightMeasureSpec, 0);
                if (vertical && c.LayoutParameters?.Height == ViewGroup.LayoutParams.MatchParent && MeasureSpec.GetMode(heightMeasureSpec) != MeasureSpecMode.Unspecified && (lp?.Weight ?? 0) == 0)
                    c.Measure(MeasureSpec.MakeMeasureSpec(c.MeasuredWidth, MeasureSpecMode.Exactly), MeasureSpec.MakeMeasureSpec(Math.Max(0, MeasureSpec.GetSize(heightMeasureSpec) - used - m.t - m.b - PaddingTop - PaddingBottom), MeasureSpecMode.Exactly));
                used += vertical ? c.MeasuredHeight + m.t + m.b : c.MeasuredWidth + m.l + m.r;
                cross = Math.Max(cross, vertical ? c.MeasuredWidth + m.l + m.r : c.MeasuredHeight + m.t + m.b);
            }
            int pad = vertical ? PaddingTop + PaddingBottom : PaddingLeft + PaddingRight;
            if (weights > 0 && MeasureSpec.GetMode(mainSpec) != MeasureSpecMode.Unspecified)
            {
                int spare = MeasureSpec.GetSize(mainSpec) - pad - used;
                float total = WeightSum > 0 ? WeightSum : weights;
                foreach (var c in kids.Where(k => (k.LayoutParameters as LayoutParams)?.Weight > 0))
                {
                    int extra = (int)(spare * ((LayoutParams)c.LayoutParameters).Weight / total);
                    int size = Math.Max(0, (vertical ? c.MeasuredHeight : c.MeasuredWidth) + extra);
                    if (vertical) c.Measure(MeasureSpec.MakeMeasureSpec(c.MeasuredWidth, MeasureSpecMode.Exactly), MeasureSpec.MakeMeasureSpec(size, MeasureSpecMode.Exactly));
                    else c.Measure(MeasureSpec.MakeMeasureSpec(size, MeasureSpecMode.Exactly), MeasureSpec.MakeMeasureSpec(c.MeasuredHeight, MeasureSpecMode.Exactly));
                    used += extra;
                }
            }
            int w = vertical ? cross + PaddingLeft + PaddingRight : used + pad, h = vertical ? used + pad : cross + PaddingTop + PaddingBottom;
            SetMeasuredDimension(ResolveSize(Math.Max(w, MinimumWidth), widthMeasureSpec), ResolveSize(Math.Max(h, MinimumHeight), heightMeasureSpec));
        }

        protected override void OnLayout(bool changed, int l, int t, int r, int b)
        {
            bool vertical = orientation == Orientation.Vertical;
            var kids = Laid.ToList();
            int total = kids.Sum(c => { var m = Margins(c); return vertical ? c.MeasuredHeight + m.t + m.b : c.MeasuredWidth + m.l + m.r; });
            int pos = vertical ? ViewGroup.Place(Gravity, false, PaddingTop, b - t - PaddingBottom, total) : ViewGroup.Place(Gravity, true, PaddingLeft, r - l - PaddingRight, total);
            foreach (var c in kids)
            {
                var m = Margins(c);
                var g = (c.LayoutParameters as LayoutParams)?.Gravity is GravityFlags cg && cg != GravityFlags.NoGravity ? cg : Gravity;
                if (vertical)
                {
                    int x = Place(g, true, PaddingLeft + m.l, r - l - PaddingRight - m.r, c.MeasuredWidth);
                    c.Layout(x, pos + m.t, x + c.MeasuredWidth, pos + m.t + c.MeasuredHeight);
                    pos += c.MeasuredHeight + m.t + m.b;
                }
                else
                {
                    int y = Place(g, false, PaddingTop + m.t, b - t - PaddingBottom - m.b, c.MeasuredHeight);
                    c.Layout(pos + m.l, y, pos + m.l + c.MeasuredWidth, y + c.MeasuredHeight);
                    pos += c.MeasuredWidth + m.l + m.r;
                }
            }
        }

        public new class LayoutParams : MarginLayoutParams
        {
            public LayoutParams(int width, int height) : base(width, height) { }
            public LayoutParams(int width, int height, float weight) : base(width, height) { Weight = weight; }
            public LayoutParams(ViewGroup.LayoutParams p) : base(p) { if (p is LayoutParams l) { Weight = l.Weight; Gravity = l.Gravity; } }
            public LayoutParams(Context c, IAttributeSet attrs) : base(c, attrs)
            {
                Weight = attrs.GetAttributeFloatValue(null, "layout_weight", 0);
                Gravity = LayoutInflater.Gravity(LayoutInflater.Text(attrs, "layout_gravity"));
            }
            public float Weight { get; set; }
            public GravityFlags Gravity { get; set; } = GravityFlags.NoGravity;
        }
    }

    public class RelativeLayout : ViewGroup
    {
        public RelativeLayout(Context context) : base(context) { }
        public RelativeLayout(Context context, IAttributeSet attrs) : base(context, attrs) { }
        public RelativeLayout(Context context, IAttributeSet attrs, int defStyleAttr) : base(context, attrs) { }

        /// <summary>Children placed by their rules: parent edges and centres, and above/below/left/right of siblings already placed.</summary>
        protected override void OnLayout(bool changed, int l, int t, int r, int b)
        {
            int w = r - l, h = b - t;
            foreach (var c in Laid)
            {
                var m = Margins(c);
                var rules = (c.LayoutParameters as LayoutParams)?.GetRules() ?? new int[22];
                bool Has(LayoutRules rule) => rules[(int)rule] != 0;
                View Anchor(LayoutRules rule) => Has(rule) ? FindViewById(rules[(int)rule]) : null;
                int x = PaddingLeft + m.l, y = PaddingTop + m.t;
                if (Has(LayoutRules.AlignParentRight) || Has(LayoutRules.AlignParentEnd)) x = w - PaddingRight - m.r - c.MeasuredWidth;
                if (Has(LayoutRules.CenterInParent) || Has(LayoutRules.CenterHorizontal)) x = (w - c.MeasuredWidth) / 2;
                if (Anchor(LayoutRules.RightOf) is View ro) x = ro.Right + Margins(ro).r + m.l;
                if (Anchor(LayoutRules.LeftOf) is View lo) x = lo.Left - Margins(lo).l - m.r - c.MeasuredWidth;
                if (Has(LayoutRules.AlignParentBottom)) y = h - PaddingBottom - m.b - c.MeasuredHeight;
                if (Has(LayoutRules.CenterInParent) || Has(LayoutRules.CenterVertical)) y = (h - c.MeasuredHeight) / 2;
                if (Anchor(LayoutRules.Below) is View be) y = be.Bottom + Margins(be).b + m.t;
                if (Anchor(LayoutRules.Above) is View ab) y = ab.Top - Margins(ab).t - m.b - c.MeasuredHeight;
                c.Layout(x, y, x + c.MeasuredWidth, y + c.MeasuredHeight);
            }
        }

        public new class LayoutParams : MarginLayoutParams
        {
            readonly int[] rules = new int[22];
            public LayoutParams(int w, int h) : base(w, h) { }
            public LayoutParams(ViewGroup.LayoutParams source) : base(source) { }
            public LayoutParams(Context c, IAttributeSet attrs) : base(c, attrs)
            {
                foreach (LayoutRules rule in Enum.GetValues(typeof(LayoutRules)))
                {
                    var r = rule.ToString();
                    var name = "layout_" + (r.EndsWith("Of") && rule != LayoutRules.AlignBaseline ? "to" + r : char.ToLowerInvariant(r[0]) + r.Substring(1));
                    var v = attrs.GetAttributeValue(null, name);
                    if (v == "true") AddRule(rule);
                    else if (LayoutInflater.ResourceRef(v) is int id) AddRule(rule, id);
                }
            }
            public void AddRule(LayoutRules verb) => rules[(int)verb] = -1;
            public void AddRule(LayoutRules verb, int anchor) => rules[(int)verb] = anchor;
            public int[] GetRules() => (int[])rules.Clone();
        }
    }

    public class ScrollView : FrameLayout
    {
        public ScrollView(Context context) : base(context) { }
        public ScrollView(Context context, IAttributeSet attrs) : base(context, attrs) { }

        protected override void OnMeasure(int widthMeasureSpec, int heightMeasureSpec)
        {
            var child = GetChildAt(0);
            child?.Measure(GetChildMeasureSpec(widthMeasureSpec, PaddingLeft + PaddingRight, ViewGroup.LayoutParams.MatchParent), MeasureSpec.MakeMeasureSpec(0, MeasureSpecMode.Unspecified));
            SetMeasuredDimension(ResolveSize((child?.MeasuredWidth ?? 0) + PaddingLeft + PaddingRight, widthMeasureSpec), ResolveSize((child?.MeasuredHeight ?? 0) + PaddingTop + PaddingBottom, heightMeasureSpec));
        }

        int MaxScroll => Math.Max(0, (GetChildAt(0)?.Height ?? 0) - (Height - PaddingTop - PaddingBottom));

        /// <summary>Scrolls within the child's height, telling scroll listeners.</summary>
        public void ScrollTo(int x, int y)
        {
            int ny = Math.Max(0, Math.Min(y, MaxScroll));
            if (ny == ScrollY) return;
            ScrollY = ny;
            ViewTreeObserver.DispatchOnScrollChanged();
        }
        public void ScrollBy(int x, int y) => ScrollTo(ScrollX + x, ScrollY + y);
    }

}

namespace Android.Views
{
    public enum FocusSearchDirection { Backward = 1, Forward = 2, Left = 17, Up = 33, Right = 66, Down = 130 }
}
