// Stands in for android.view.ViewGroup and ViewTreeObserver: children, layout params, a plain frame-style measure/layout.
using System;
using System.Collections.Generic;
using System.Linq;
using Android.Content;
using Android.Util;

namespace Android.Views
{
    public abstract class ViewGroup : View, IViewParent
    {
        readonly List<View> children = new List<View>();

        protected ViewGroup(Context context) : base(context) { }
        protected ViewGroup(Context context, IAttributeSet attrs) : base(context, attrs) { }
        protected ViewGroup(Context context, IAttributeSet attrs, int defStyleAttr) : base(context, attrs) { }

        IViewParent IViewParent.Parent => Parent;
        public int ChildCount { get { lock (children) return children.Count; } }
        public View GetChildAt(int index) { lock (children) return index >= 0 && index < children.Count ? children[index] : null; }
        internal List<View> Children { get { lock (children) return children.ToList(); } }

        public virtual void AddView(View child) => AddView(child, -1);
        public virtual void AddView(View child, int index) => AddView(child, index, child.LayoutParameters ?? GenerateDefaultLayoutParams());
        public virtual void AddView(View child, int width, int height) => AddView(child, -1, new LayoutParams(width, height));
        public virtual void AddView(View child, LayoutParams @params) => AddView(child, -1, @params);
        public virtual void AddView(View child, int index, LayoutParams @params)
        {
            if (child.Parent != null) throw new Java.Lang.IllegalStateException("The specified child already has a parent. You must call removeView() on the child's parent first.");
            var own = child.OwnObserver;
            child.OwnObserver = null;
            lock (children) { if (index < 0 || index > children.Count) children.Add(child); else children.Insert(index, child); }
            child.Parent = this;
            child.LayoutParameters = @params;
            own?.MergeInto(ViewTreeObserver);
            RequestLayout();
        }
        public virtual void RemoveView(View view) { lock (children) { if (!children.Remove(view)) return; } Detach(view); }
        public virtual void RemoveAllViews() { foreach (var v in Children) RemoveView(v); }
        void Detach(View view) { view.ClearFocus(); view.Parent = null; RequestLayout(); }
        public void BringChildToFront(View child) { lock (children) { if (!children.Remove(child)) return; children.Add(child); } RequestLayout(); }

        internal override View FindViewTraversal(Predicate<View> match)
        {
            if (match(this)) return this;
            foreach (var c in Children) { var v = c.FindViewTraversal(match); if (v != null) return v; }
            return null;
        }
        public override View FindFocus() => base.FindFocus() ?? Children.Select(c => c.FindFocus()).FirstOrDefault(v => v != null);

        protected virtual LayoutParams GenerateDefaultLayoutParams() => new LayoutParams(LayoutParams.WrapContent, LayoutParams.WrapContent);

        public static int GetChildMeasureSpec(int spec, int padding, int childDimension)
        {
            var mode = MeasureSpec.GetMode(spec);
            int size = Math.Max(0, MeasureSpec.GetSize(spec) - padding);
            if (childDimension >= 0) return MeasureSpec.MakeMeasureSpec(childDimension, MeasureSpecMode.Exactly);
            if (mode == MeasureSpecMode.Unspecified) return MeasureSpec.MakeMeasureSpec(0, MeasureSpecMode.Unspecified);
            if (childDimension == LayoutParams.MatchParent) return MeasureSpec.MakeMeasureSpec(size, mode);
            return MeasureSpec.MakeMeasureSpec(size, MeasureSpecMode.AtMost);
        }

        internal static (int l, int t, int r, int b) Margins(View child) =>
            child.LayoutParameters is MarginLayoutParams m ? (m.LeftMargin, m.TopMargin, m.RightMargin, m.BottomMargin) : (0, 0, 0, 0);

        protected void MeasureChildWithMargins(View child, int parentWidthMeasureSpec, int widthUsed, int parentHeightMeasureSpec, int heightUsed)
        {
            var lp = child.LayoutParameters ?? GenerateDefaultLayoutParams();
            var m = Margins(child);
            child.Measure(GetChildMeasureSpec(parentWidthMeasureSpec, PaddingLeft + PaddingRight + m.l + m.r + widthUsed, lp.Width),
                GetChildMeasureSpec(parentHeightMeasureSpec, PaddingTop + PaddingBottom + m.t + m.b + heightUsed, lp.Height));
        }

        internal IEnumerable<View> Laid => Children.Where(c => c.Visibility != ViewStates.Gone);

        // Frame-style: children overlap, placed by gravity.
        protected override void OnMeasure(int widthMeasureSpec, int heightMeasureSpec)
        {
            int w = 0, h = 0;
            foreach (var c in Laid)
            {
                MeasureChildWithMargins(c, widthMeasureSpec, 0, heightMeasureSpec, 0);
                var m = Margins(c);
                w = Math.Max(w, c.MeasuredWidth + m.l + m.r); h = Math.Max(h, c.MeasuredHeight + m.t + m.b);
            }
            SetMeasuredDimension(ResolveSize(Math.Max(MinimumWidth, w + PaddingLeft + PaddingRight), widthMeasureSpec),
                ResolveSize(Math.Max(MinimumHeight, h + PaddingTop + PaddingBottom), heightMeasureSpec));
        }

        protected override void OnLayout(bool changed, int l, int t, int r, int b)
        {
            foreach (var c in Laid)
            {
                var m = Margins(c);
                var g = (c.LayoutParameters as Android.Widget.FrameLayout.LayoutParams)?.Gravity ?? GravityFlags.NoGravity;
                int x = Place(g, true, PaddingLeft + m.l, r - l - PaddingRight - m.r, c.MeasuredWidth);
                int y = Place(g, false, PaddingTop + m.t, b - t - PaddingBottom - m.b, c.MeasuredHeight);
                c.Layout(x, y, x + c.MeasuredWidth, y + c.MeasuredHeight);
            }
        }

        internal static int Place(GravityFlags g, bool horizontal, int start, int end, int size)
        {
            var axis = horizontal ? (g & GravityFlags.HorizontalGravityMask) : (g & GravityFlags.VerticalGravityMask);
            if (axis == (horizontal ? GravityFlags.CenterHorizontal : GravityFlags.CenterVertical)) return start + (end - start - size) / 2;
            if (axis == (horizontal ? GravityFlags.Right : GravityFlags.Bottom)) return end - size;
            return start;
        }

        public class LayoutParams : Java.Lang.Object
        {
            public const int MatchParent = -1, FillParent = -1, WrapContent = -2;
            public LayoutParams(int width, int height) { Width = width; Height = height; }
            public LayoutParams(LayoutParams source) : this(source.Width, source.Height) { }
            public LayoutParams(Context c, IAttributeSet attrs) : this(LayoutInflater.Dimension(attrs, "layout_width", WrapContent), LayoutInflater.Dimension(attrs, "layout_height", WrapContent)) { }
            public int Width { get; set; }
            public int Height { get; set; }
        }

        public class MarginLayoutParams : LayoutParams
        {
            public MarginLayoutParams(int width, int height) : base(width, height) { }
            public MarginLayoutParams(LayoutParams source) : base(source)
            {
                if (source is MarginLayoutParams m) SetMargins(m.LeftMargin, m.TopMargin, m.RightMargin, m.BottomMargin);
            }
            public MarginLayoutParams(Context c, IAttributeSet attrs) : base(c, attrs)
            {
                int all = LayoutInflater.Dimension(attrs, "layout_margin", 0);
                SetMargins(LayoutInflater.Dimension(attrs, "layout_marginLeft", LayoutInflater.Dimension(attrs, "layout_marginStart", all)), LayoutInflater.Dimension(attrs, "layout_marginTop", all),
                    LayoutInflater.Dimension(attrs, "layout_marginRight", LayoutInflater.Dimension(attrs, "layout_marginEnd", all)), LayoutInflater.Dimension(attrs, "layout_marginBottom", all));
            }
            public int LeftMargin { get; set; }
            public int TopMargin { get; set; }
            public int RightMargin { get; set; }
            public int BottomMargin { get; set; }
            public void SetMargins(int left, int top, int right, int bottom) { LeftMargin = left; TopMargin = top; RightMargin = right; BottomMargin = bottom; }
        }
    }

    public sealed class ViewTreeObserver : Java.Lang.Object
    {
        readonly List<IOnGlobalLayoutListener> layout = new List<IOnGlobalLayoutListener>();
        readonly List<IOnScrollChangedListener> scroll = new List<IOnScrollChangedListener>();
        public bool IsAlive => true;
        public event EventHandler GlobalLayout;
        public event EventHandler ScrollChanged;

        public void AddOnGlobalLayoutListener(IOnGlobalLayoutListener listener) { lock (layout) layout.Add(listener); }
        public void RemoveOnGlobalLayoutListener(IOnGlobalLayoutListener victim) { lock (layout) layout.Remove(victim); }
        public void RemoveGlobalOnLayoutListener(IOnGlobalLayoutListener victim) => RemoveOnGlobalLayoutListener(victim);
        public void AddOnScrollChangedListener(IOnScrollChangedListener listener) { lock (scroll) scroll.Add(listener); }

        public void DispatchOnGlobalLayout()
        {
            IOnGlobalLayoutListener[] ls; lock (layout) ls = layout.ToArray();
            foreach (var l in ls) l.OnGlobalLayout();
            GlobalLayout?.Invoke(this, EventArgs.Empty);
        }
        internal void DispatchOnScrollChanged()
        {
            IOnScrollChangedListener[] ls; lock (scroll) ls = scroll.ToArray();
            foreach (var l in ls) l.OnScrollChanged();
            ScrollChanged?.Invoke(this, EventArgs.Empty);
        }
        internal void MergeInto(ViewTreeObserver to)
        {
            if (to == this) return;
            lock (layout) lock (to.layout) to.layout.AddRange(layout);
            lock (scroll) lock (to.scroll) to.scroll.AddRange(scroll);
            to.GlobalLayout += GlobalLayout; to.ScrollChanged += ScrollChanged;
        }

        public interface IOnGlobalLayoutListener { void OnGlobalLayout(); }
        public interface IOnScrollChangedListener { void OnScrollChanged(); }
    }
}
